using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game, run through the example's own scene and typed commands.</summary>
public class JobTests
{
    /// <summary>A fresh start: runs the commands ("; " between them) and returns what was printed.</summary>
    static string Play(string commands)
    {
        PlayerPrefs.DeleteAll();
        var output = new StringWriter();
        Console.SetOut(output);
        Host.Run(new StringReader(commands.Replace("; ", "\n")));
        return output.ToString();
    }

    static int Count(string output, string line) => output.Split('\n').Count(l => l.Trim() == line);

    static UIhandler UI => UIhandler.UiHandlerComponents;

    [Fact]
    public void Job1_Menu()
    {
        string output = Play("");
        int shown = Enumerable.Range(0, 4).Single(i => UI.Bgselection[i].activeSelf);
        Assert.Equal(new[] { shown }, Enumerable.Range(0, 4).Where(i => UI.cameraBg[i].activeSelf));
        Assert.True(UI.MainMenu.activeSelf);
        Assert.Equal("0", UI.totalStartext.text);
        Assert.All(UI.lockbtn, b => Assert.True(b.transform.GetChild(0).gameObject.activeSelf));
        Assert.Equal(1, Count(output, "ad show banner"));
        Assert.Equal(new[] { 0, 0, 0, 1, 0 }, new[] { "Stars", "score", "lock", "santa", "gameoverAds" }.Select(PlayerPrefs.GetInt));
    }
}
