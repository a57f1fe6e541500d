// The host's part: registers the scene "Gameplay", built and wired in code as the Unity scene would
// be (art and sound are blank placeholders), loads it, then reads one command a line, each
// followed by one frame of 1/60 s. No physics runs here: the contact commands deliver the messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One frame covers 1/60 s of unscaled time, so "frames 60" advances the game one second while
    /// Time.timeScale is 1 and adds no game time while a popup holds it at 0.
    /// </summary>
    const float Step = 1 / 60f;
    /// <summary>
    /// Every object made through Panel, in build order; "show" names those still alive and active.
    /// </summary>
    static readonly List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// Set by Build and read by Do and Show; each load replaces them with the new scene's objects.
    /// </summary>
    static GameObject ground, birds, mountains, cameraObj;

    public static void Main() => Run(Console.In);

    public static void Run(TextReader input)
    {
        // Engine and Time are static and outlive a run, so a quit or a popup's zero time scale
        // from an earlier run (tests call Run several times) is reset before loading.
        Engine.quit = false;
        Time.timeScale = 1;
        Engine.scenes["Gameplay"] = Build;
        // Loading kills every live object, runs Build and only then wakes the root objects, so
        // every field Build sets is in place before any Awake.
        Application.LoadLevel("Gameplay");
        Engine.Frame(Step);
        // Quit is checked before each read, so once a command quits, the rest of the input is left
        // unread: "click yes; show" prints no "shown:" line.
        for (string line; !Engine.quit && (line = input.ReadLine()) != null;) Do(line);
    }

    /// <summary>The block that is moving now, if any.</summary>
    public static blockmovement MovingBlock() =>
        Engine.objects.Select(o => o.GetComponent<blockmovement>()).LastOrDefault(b => b && b.stop && b.gameObject.activeInHierarchy);

    /// <summary>Runs one command, then one frame.</summary>
    public static void Do(string line)
    {
        // Splitting drops repeated spaces, and the appended empty word makes words[1] exist for a
        // one-word command: "frames" becomes ["frames", ""], and a blank line becomes [""] and
        // only runs a frame.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        var player = GameObject.FindGameObjectWithTag("Player");
        var block = MovingBlock();
        switch (words[0])
        {
            case "": break;
            case "click": UIhandler.UiHandlerComponents.UIbutton(words[1]); break;
            // Input.held is cleared at the end of Engine.Frame, so a tap or press is seen only by
            // the one frame this command runs.
            case "tap": Input.held.Add("mouse0"); break;
            case "press": Input.held.Add(words[1]); break;
            case "frames":
                // Do adds one frame after every command, so this loop runs one fewer: "frames 10"
                // gives 9 here plus that one, and a missing, unreadable, zero or negative count
                // leaves just the trailing frame.
                for (int i = int.TryParse(words[1], out int n) ? n : 1; i > 1; i--) Engine.Frame(Step);
                break;
            // Cases are tried in order, so this guard catches the contact commands before the
            // cases below can use a null player or block; "fall" needs only the player, and with a
            // player present the missing part must be the block.
            case "land" or "hit" or "drop" or "fall" when !player || (!block && words[0] != "fall"):
                Console.WriteLine(player ? "no moving block" : "no player in play");
                break;
            case "land":
                // The player is put one unit above the block, then each side gets the trigger and
                // collision messages about the other.
                player.transform.position = block.transform.position + new Vector3(0, 1, 0);
                Touch(player, block.gameObject, true);
                Touch(block.gameObject, player, true);
                break;
            // Only the block is told, about the player's first child (the "collider" object Skin
            // makes), with a trigger and no collision.
            case "hit": Touch(block.gameObject, player.transform.GetChild(0).gameObject, false); break;
            case "fall": Touch(player, ground, true); break;
            // Only a collision message, naming the ground, reaches the block; no trigger is sent.
            case "drop": Engine.Send(block.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = ground }); break;
            case "show": Show(player, block); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        Engine.Frame(Step);
    }

    /// <summary>a meets b: a trigger message, then a collision message where asked.</summary>
    static void Touch(GameObject a, GameObject b, bool collision)
    {
        // The trigger argument is b's first Collider2D; everything the commands touch gets one in
        // Build, a CapsuleCollider2D on the block and a BoxCollider2D elsewhere.
        Engine.Send(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
        if (collision) Engine.Send(a, "OnCollisionEnter2D", new Collision2D { gameObject = b });
    }

    static void Show(GameObject player, blockmovement block)
    {
        var prefs = new[] { "Stars", "score", "lock", "santa", "gameoverAds" }.Select(k => k + "=" + PlayerPrefs.GetInt(k));
        // The p check drops destroyed panels and activeInHierarchy drops those under a hidden
        // parent, such as a skin while GamePlay is off.
        Console.WriteLine("shown: " + string.Join(" ", panels.Where(p => p && p.activeInHierarchy).Select(p => p.name))
            + $" | time {Time.timeScale} | stars text {UIhandler.UiHandlerComponents.totalStartext.text} | " + string.Join(" ", prefs));
        var pc = PlayerController.Instance;
        Console.WriteLine("blocks text " + (pc ? pc.Blocktext.text : "-")
            + " | player " + (player ? $"{player.name} {player.transform.position} angle {player.transform.eulerAngles.z:0.##}" : "-")
            + " | block " + (block ? block.transform.position.ToString() : "-")
            + $" | camera y {cameraObj.transform.position.y:0.##} | mountains y {mountains.transform.position.y:0.##} | birds x {birds.transform.position.x:0.##}");
    }

    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent.transform);
        // Wake runs only when the active state changes, so true changes nothing during Build, and
        // false keeps the object and its children out of the load's Wake until something activates
        // it.
        go.SetActive(active);
        return go;
    }

    /// <summary>An object that shows or hides in play, listed by "show".</summary>
    static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        var go = Make(name, parent, active);
        panels.Add(go);
        return go;
    }

    static void Build()
    {
        panels.Clear();
        var canvas = Make("Canvas", null);
        var ui = canvas.AddComponent<UIhandler>();
        ui.MainMenu = Panel("MainMenu", canvas, true);
        ui.shop = Panel("shop", canvas);
        // GamePlay has no parent and starts hidden, so nothing under it, player, block, camera and
        // sounds included, is woken until it is shown.
        ui.GamePlay = Panel("GamePlay", null);
        ui.uperBar = Panel("uperBar", canvas);
        ui.pasuePopup = Panel("pausePopup", canvas);
        ui.GameoverPopup = Panel("GameoverPopup", canvas);
        ui.exitpop = Panel("exitPopup", canvas);
        ui.exitpop.AddComponent<exit>();
        ui.totalStartext = Make("stars", ui.MainMenu).AddComponent<Text>();
        ui.Bgselection = Enumerable.Range(1, 4).Select(i => Panel("background" + i, canvas)).ToArray();
        ui.cameraBg = Enumerable.Range(1, 4).Select(i => Panel("cameraBackground" + i, canvas)).ToArray();
        ui.price = new[] { 500, 1000 };
        // Only the second and third skins can be locked, priced 500 and 1000 in that order; each
        // button's first child is its lock marker, which the tests read as still locked while
        // active.
        ui.lockbtn = new[] { "santa2", "santa3" }.Select(n => Make(n + "Button", ui.shop)).ToArray();
        foreach (var button in ui.lockbtn) Panel(button.name + "Lock", button, true);
        Make("AdsManager", null).AddComponent<AdsManager>();

        var play = ui.GamePlay;
        var pc = Make("PlayerController", play).AddComponent<PlayerController>();
        var sound = Make("SoundController", play).AddComponent<SoundController>();
        sound.jumpUpSound = Make("JumpUp", sound.gameObject).AddComponent<AudioSource>();
        sound.jumpDownSound = Make("JumpDown", sound.gameObject).AddComponent<AudioSource>();
        var background = Make("Background", play).AddComponent<ScrollingBackground>();
        background.scrollSpeed = 1;
        // A disabled behaviour gets Awake on waking but neither OnEnable nor Update until enabled.
        background.enabled = false;
        birds = Make("Birds", play);
        // Birds start at x -5; with speed 2 and distance 10 the tests expect them to move 2 a
        // second and stay between -5 and 5.
        birds.transform.position = new Vector3(-5, 4, 0);
        var flight = birds.AddComponent<birdsmove>();
        flight.scrollSpeed = 2;
        flight.distance = 10;
        mountains = Make("Mountains", play);
        mountains.tag = "DownObjects";
        mountains.AddComponent<Mountians>().speed = 0.5f;
        cameraObj = Make("Camera", play);
        cameraObj.AddComponent<Camerafollow>().enabled = false;
        pc.player = new[] { "santa1", "santa2", "santa3" }.Select(n => Skin(n, play)).ToArray();
        ground = Make("Ground", play);
        ground.tag = "Ground";
        // The ground is at y -4, one unit below the skins and the first block.
        ground.transform.position = new Vector3(0, -4, 0);
        ground.AddComponent<BoxCollider2D>();

        // The block starts inactive, so MovingBlock, which wants an active block, never picks it.
        pc.block = Make("Block", play, false);
        pc.block.tag = "Block";
        pc.block.transform.position = new Vector3(3, -3, 0);
        var mover = pc.block.AddComponent<blockmovement>();
        pc.block.AddComponent<Rigidbody2D>().gravityScale = 0;
        pc.block.AddComponent<CapsuleCollider2D>();
        // The particles sit on the block object itself, so playing them prints "particles Block".
        mover.blockcollisionPartical = pc.block.AddComponent<ParticleSystem>();
        pc.blockHeight = 1;
        pc.cameraObj = cameraObj;
        pc.Gameover = Panel("Gameover", play);
        pc.pausebtn = Panel("pause", play, true);
        pc.tutorial = Panel("tutorial", play, true);
        pc.Highscoretext = Panel("HighScore", play);
        pc.Blocktext = Make("blocks", play).AddComponent<Text>();
        pc.Blocktext.text = "0";
    }

    static GameObject Skin(string name, GameObject play)
    {
        var skin = Panel(name, play);
        skin.tag = "Player";
        skin.transform.position = new Vector3(0, -3, 0);
        // This must stay the skin's first child: "hit" reaches it with GetChild(0).
        var contact = Make("collider", skin);
        contact.tag = "collider";
        contact.AddComponent<BoxCollider2D>();
        var jump = skin.AddComponent<jumpanim>();
        skin.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        skin.AddComponent<BoxCollider2D>();
        skin.AddComponent<Animator>();
        jump.deadpartical = Make("DeathParticles", skin).AddComponent<ParticleSystem>();
        jump.pickitempartical = Make("PickupParticles", skin).AddComponent<ParticleSystem>();
        return skin;
    }
}
