/*
 * Drives the game through Host's command reader and checks results through static instances,
 * PlayerPrefs and the console output captured in a StringWriter. Because Engine, Time, Input and
 * PlayerPrefs are static, parallel runs are off, and each Play reloads the scene while prefs carry
 * over within a test. Play starts a fresh run; Then continues the loaded scene through Host.Do,
 * each command still followed by one frame. Count matches whole trimmed lines, so it counts
 * messages such as "sound JumpUp" over the whole test, across repeated Plays.
 */
using System;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each part of the game, run through the example's own scene and typed commands.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this writer holds only the current test's
    /// output.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Prefs outlive loads and tests, so each test starts with none set.
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    /// <summary>Starts the program on the commands ("; " between them).</summary>
    static void Play(string commands) => Host.Run(new StringReader(commands.Replace("; ", "\n")));

    /// <summary>Goes on with the same run.</summary>
    static void Then(string commands)
    {
        // Commands split only on "; ", and each runs through Host.Do with its own trailing frame,
        // in the scene the last Play loaded.
        foreach (var command in commands.Split("; ")) Host.Do(command);
    }

    /// <summary>
    /// Trimming also drops a carriage return, and a line must match in full to count.
    /// </summary>
    int Count(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    static UIhandler UI => UIhandler.UiHandlerComponents;
    static PlayerController PC => PlayerController.Instance;
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    /// <summary>
    /// Child 0 of each lock button is the lock marker Build adds; true means that skin is still
    /// locked.
    /// </summary>
    static bool[] Locks() => UI.lockbtn.Select(b => b.transform.GetChild(0).gameObject.activeSelf).ToArray();
    static int[] Prefs() => new[] { "Stars", "score", "lock", "santa", "gameoverAds" }.Select(PlayerPrefs.GetInt).ToArray();

    [Fact]
    public void Menu()
    {
        Play("");
        int shown = Enumerable.Range(0, 4).Single(i => UI.Bgselection[i].activeSelf);
        Assert.Equal(new[] { shown }, Enumerable.Range(0, 4).Where(i => UI.cameraBg[i].activeSelf));
        Assert.True(UI.MainMenu.activeSelf);
        Assert.Equal("0", UI.totalStartext.text);
        Assert.Equal(new[] { true, true }, Locks());
        Assert.Equal(1, Count("ad show banner"));
        Assert.Equal(new[] { 0, 0, 0, 1, 0 }, Prefs());
    }

    [Fact]
    public void PlayButton()
    {
        Play("click santa2; click play");
        Assert.True(UI.GamePlay.activeSelf && UI.uperBar.activeSelf && !UI.MainMenu.activeSelf);
        Assert.Equal(1, Count("ad hide banner"));
        Assert.Equal("santa2", Player.name);
        // The first block is copied from the template at x 3; ten frames later it must lie between
        // 2 and 2.9, moving in, and after a landing the next one comes in from the left.
        var first = Host.MovingBlock().transform;
        Then("frames 10");
        Assert.InRange(first.position.x, 2, 2.9f);
        Then("land; frames 10");
        Assert.InRange(Host.MovingBlock().transform.position.x, -2.9f, -2);
    }

    [Fact]
    public void Jump()
    {
        Play("click play; tap");
        var body = Player.GetComponent<Rigidbody2D>();
        Assert.False(PC.tutorial.activeSelf);
        // With mass 1 the tap leaves vertical velocity at 50, and nothing changes velocity between
        // frames, so a second tap that jumped again would show 100 and a second JumpUp sound.
        Assert.Equal(50, body.velocity.y);
        Then("frames 30; tap");
        Assert.Equal(50, body.velocity.y);
        Assert.Equal(1, Count("sound JumpUp"));
        Assert.True(ScrollingBackground.backgroundInstance.transform.position.y < 0);
        Then("land");
        Assert.False(ScrollingBackground.backgroundInstance.enabled);
    }

    [Fact]
    public void LandAndScore()
    {
        Play("click play; tap; land");
        Assert.Equal("1", PC.Blocktext.text);
        Assert.Equal(1, Count("particles PickupParticles"));
        Assert.Equal(1, Count("sound JumpDown"));
        // The landed block no longer counts as moving; the next one is at x -3 and y -2, one
        // blockHeight above the first block's y -3.
        Assert.False(PC.stackBlocks[0].GetComponent<blockmovement>().stop);
        var next = Host.MovingBlock().transform.position;
        Assert.Equal((-3f, -2f), (next.x, next.y));
        Assert.Equal(1, PlayerPrefs.GetInt("score"));
        Assert.True(PC.Highscoretext.activeSelf);
        Then("frames 60");
        // Assert.False on the object itself checks that it was destroyed a second later, not
        // merely hidden.
        Assert.False(PC.Highscoretext);
    }

    [Fact]
    public void HighScore_SavedWhenBeaten_BannerOnce()
    {
        // With a saved best of 2, two landings only equal it, the third saves 3 and shows the
        // banner, and once the banner is gone the fourth still saves 4 without it.
        PlayerPrefs.SetInt("score", 2);
        Play("click play; land; land");
        Assert.Equal(2, PlayerPrefs.GetInt("score"));
        Assert.False(PC.Highscoretext.activeSelf);
        Then("land");
        Assert.Equal(3, PlayerPrefs.GetInt("score"));
        Assert.True(PC.Highscoretext.activeSelf);
        Then("frames 60; land");
        Assert.Equal(4, PlayerPrefs.GetInt("score"));
        Assert.False(PC.Highscoretext);
    }

    [Fact]
    public void SixthBlock_StartsCameraAndMountains()
    {
        // Five landings leave camera and mountains still; the sixth turns the follow on and starts
        // the mountains down, after which the camera keeps its height above the player to three
        // decimals.
        Play("click play; land; land; land; land; land");
        var follow = PC.cameraObj.GetComponent<Camerafollow>();
        var mountains = GameObject.FindGameObjectWithTag("DownObjects").transform;
        Then("frames 30");
        Assert.False(follow.enabled);
        Assert.Equal(0, mountains.position.y);
        Then("land; frames 30");
        Assert.True(follow.enabled);
        Assert.True(mountains.position.y < 0);
        float offset = follow.transform.position.y - Player.transform.position.y;
        Then("land");
        Assert.Equal(offset, follow.transform.position.y - Player.transform.position.y, 3);
    }

    [Fact]
    public void KnockedOff()
    {
        // After one second the first block, coming from the right, reaches the player, who is
        // thrown left at x speed -2 and upward, turned 75 degrees, and the game ends.
        Play("click play; frames 60; hit");
        var body = Player.GetComponent<Rigidbody2D>();
        Assert.Equal(-2, body.velocity.x, 3);
        Assert.True(body.velocity.y > 0);
        Assert.Equal(75, Player.transform.eulerAngles.z, 3);
        Assert.Equal(1, Count("particles Block"));
        Assert.True(PC.Gameover.activeSelf);
        Assert.False(PC.pausebtn.activeSelf);
        Then("tap; frames 10; land");
        Assert.Equal(0, Count("sound JumpUp"));
        Assert.Equal(1, Count("no moving block"));

        // This second run adds to the same output; after one landing the block comes from the
        // left, so the throw is mirrored to +2 and -75 degrees.
        Play("click play; land; frames 60; hit");
        Assert.Equal(2, Player.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(-75, Player.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void FallAndDrop()
    {
        Play("click play; fall");
        Assert.Equal(1, Count("particles DeathParticles"));
        Assert.True(PC.Gameover.activeSelf);
        Assert.False(PC.pausebtn.activeSelf);
        Assert.False(Player.GetComponent<jumpanim>().enabled);

        // Dropping the first two moving blocks onto the ground leaves the game running; dropping
        // the third ends it.
        Play("click play; drop; land; drop; land");
        Assert.False(PC.Gameover.activeSelf);
        Assert.NotNull(Host.MovingBlock());
        Then("drop");
        Assert.True(PC.Gameover.activeSelf);
    }

    [Fact]
    public void GameoverPopup()
    {
        Play("click play; hit; click gameover");
        Assert.Equal(0, Time.timeScale);
        Assert.True(UI.GameoverPopup.activeSelf);
        Assert.False(UI.uperBar.activeSelf);
    }

    [Fact]
    public void Restart()
    {
        Play("click play; land; hit; click gameover; click restart");
        Assert.Equal(1, Time.timeScale);
        Assert.True(UI.MainMenu.activeSelf);
        Assert.False(UI.GameoverPopup.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("score"));
        // Interstitials come on every second restart: none after the first, one after the second,
        // one more after the fourth.
        Assert.Equal(0, Count("ad show interstitial"));
        Then("click restart");
        Assert.Equal(1, Count("ad show interstitial"));
        Then("click restart; click restart");
        Assert.Equal(2, Count("ad show interstitial"));
    }

    [Fact]
    public void Pause()
    {
        Play("click play; click pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(UI.pasuePopup.activeSelf);
        Assert.False(UI.uperBar.activeSelf);
        Then("click resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(UI.pasuePopup.activeSelf);
        Assert.True(UI.uperBar.activeSelf);
    }

    [Fact]
    public void Shop()
    {
        Play("click shop");
        Assert.True(UI.shop.activeSelf && !UI.MainMenu.activeSelf);
        Then("click santa2");
        Assert.Equal(new[] { 0, 0, 0, 2 }, Prefs().Take(4));
        Assert.Equal(new[] { true, true }, Locks());
        Then("press space; press space; press space; click santa2; click restart");
        // Each space press adds 500 stars, so three give 1500; buying santa2 for 500 leaves 1000
        // and sets lock to 1, and santa3 then takes the remaining 1000.
        Assert.Equal(new[] { 1000, 0, 1, 2 }, Prefs().Take(4));
        Assert.Equal(new[] { false, true }, Locks());
        Then("click santa3; click restart");
        Assert.Equal(new[] { 0, 0, 2, 3 }, Prefs().Take(4));
        Assert.Equal(new[] { false, false }, Locks());
        Then("click shop; click santa1; click back; click play");
        Assert.Equal("santa1", Player.name);
    }

    [Fact]
    public void Stars()
    {
        // One space press adds 500 stars at once, but the menu label shows them only a frame
        // later.
        Play("press space");
        Assert.Equal(500, PlayerPrefs.GetInt("Stars"));
        Then("frames 1");
        Assert.Equal("500", UI.totalStartext.text);
    }

    [Fact]
    public void ExitPrompt()
    {
        Play("press escape; press escape; press escape");
        Assert.True(UI.exitpop.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Count("ad show interstitial"));
        Then("click no");
        Assert.False(UI.exitpop.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Run stops reading once quit is set, so "show" never runs.
        Play("click yes; show");
        Assert.Equal(1, Count("quit"));
        Assert.DoesNotContain("shown:", output.ToString());
    }

    [Fact]
    public void Links()
    {
        Play("click rate; click more; click policy");
        Assert.Equal(1, Count("open URL https://play.google.com/store/apps/details?id=" + Application.identifier));
        Assert.Equal(3, output.ToString().Split('\n').Count(l => l.StartsWith("open URL https://")));
    }

    [Fact]
    public void Birds()
    {
        Play("click play");
        var birds = Engine.objects.Select(o => o.GetComponent<birdsmove>()).Single(b => b).transform;
        // Each 60-frame second moves the birds 2 to the right, wrapping within the 10-wide span
        // from -5 to 5; Repeat turns a wrap such as 4 to -4, a change of -8, into 2.
        for (int second = 0; second < 6; second++)
        {
            float x = birds.position.x;
            Then("frames 60");
            Assert.InRange(birds.position.x, -5, 5);
            Assert.Equal(2, Mathf.Repeat(birds.position.x - x, 10), 2);
        }
    }

    [Fact]
    public void AdMoments()
    {
        Play("");
        AdsPlacement ads = AdsManager.Instance;
        // All ten moments are called through the AdsPlacement interface and each must show one
        // interstitial, so the load itself shows none.
        foreach (var moment in new Action[] { ads.OnGamePause, ads.OnGameComplete, ads.OnGameFail, ads.OnMoreGames, ads.OnSettings,
            ads.OnReplayButton, ads.OnMainMenuButton, ads.OnNextButton, ads.OnLoadingGameplay, ads.OnExit }) moment();
        Assert.Equal(10, Count("ad show interstitial"));
        AdsManager.Instance.HideBanner();
        Assert.False(Appodeal.bannerShown);
        AdsManager.Instance.ShowBanner();
        Assert.True(Appodeal.bannerShown);
    }
}
