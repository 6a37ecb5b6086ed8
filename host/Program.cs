// The start: builds each scene the way its Unity scene holds it (the objects and the fields the
// Inspector sets, with placeholder sprites and clips that have names and no art), runs the frame
// loop and reads typed commands standing in for taps and keys.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers the scene builders, opens Loading, then feeds each input line to Execute until input
/// ends or a quit line arrives, saving preferences after the loop.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Size comes from the arguments only when at least two are given, so a single argument is
        // ignored and 480 by 854 is used; a non-numeric one makes int.Parse throw before anything
        // loads.
        Screen.width = args.Length > 1 ? int.Parse(args[0]) : 480;
        Screen.height = args.Length > 1 ? int.Parse(args[1]) : 854;
        // Preferences and remote settings are read before the first scene is built, so that
        // scene's components can already read the stored values.
        PlayerPrefs.Load(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
        VGLib.vgLib.LoadSettings(Path.Combine(AppContext.BaseDirectory, "remote_settings.txt"));
        RegisterScenes();
        Engine.LoadScene("Loading");
        string line;
        // The line is trimmed only for this check: "  quit " ends the loop, while "quit now" goes
        // to Execute and prints an unknown-command error.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Execute(line);
        }
        // Preferences are written once, here, after the loop has ended.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs one typed command; an unknown one, or a missing component or method, prints one
    /// error line.
    /// </summary>
    public static void Execute(string line)
    {
        // Repeated spaces are dropped, so words are counted the same however they are spaced; tabs
        // are not separators.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // A blank line maps to the empty case and does nothing, so it never reaches the
            // unknown-command error.
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    return;
                case "wait":
                    // Invariant culture makes "0.5" parse as half a second on any locale; a
                    // missing argument throws IndexOutOfRangeException, which the catch prints.
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return;
                case "click":
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    return;
                case "key":
                    // The name must match a KeyCode member exactly, for example "Escape", because
                    // Enum.Parse<T>(string) is case-sensitive.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    return;
                case "button":
                    Engine.PressButton(words[1]);
                    return;
                case "focus":
                    Engine.Focus(bool.Parse(words[1]));
                    return;
                case "show":
                    Console.Write(Engine.Dump());
                    return;
            }
            Console.WriteLine("error: unknown command: " + line);
        }
        catch (Exception e)
        {
            // Exceptions thrown inside a method that Click invokes arrive wrapped by reflection,
            // so the inner exception's message is printed instead of the wrapper's.
            Console.WriteLine("error: " + line + ": " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// Calls a public method of the active component of that type, as a button's OnClick does; a
    /// GameObject argument names an active GameObject of the loaded scene.
    /// </summary>
    private static void Click(string target, string arg)
    {
        // The first part names the component type and the last names the method, so middle parts
        // are ignored and a word with no dot is used as both.
        string[] parts = target.Split('.');
        Component component = Engine.Find(parts[0]);
        // Overloads are told apart only by having zero or one parameter; among several with the
        // same count, the first one GetMethods returns is taken.
        MethodInfo method = component == null ? null : component.GetType().GetMethods()
            .FirstOrDefault(m => m.Name == parts[parts.Length - 1] && m.GetParameters().Length == (arg == null ? 0 : 1));
        // A missing component and a missing method print the same line.
        if (method == null)
        {
            Console.WriteLine("error: no " + target + " in scene " + Engine.sceneName);
            return;
        }
        Type type = arg == null ? null : method.GetParameters()[0].ParameterType;
        // A GameObject parameter is found by name among active objects only; any other type goes
        // through Convert.ChangeType, so "click CameraMovement.PlayLevel 3" converts "3" to the
        // int 3 and calls PlayLevel(3).
        object[] values = arg == null ? new object[0]
            : type == typeof(GameObject) ? new object[] { Engine.ActiveObjects().FirstOrDefault(o => o.name == arg)
                ?? throw new ArgumentException("no GameObject " + arg + " in scene " + Engine.sceneName) }
            : new[] { Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
        method.Invoke(component, values);
    }

    /// <summary>
    /// Each name is tied to the builder for that scene; the names must match the strings the game
    /// passes when it loads a scene, such as "GamePlay" in CameraMovement.PlayLevel.
    /// </summary>
    public static void RegisterScenes()
    {
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene("Home", BuildHome);
        Engine.RegisterScene("PreHome", BuildPreHome);
        Engine.RegisterScene("GamePlay", BuildGamePlay);
        Engine.RegisterScene("MapScene", BuildMapScene);
    }

    static void BuildLoading()
    {
        AddAudio();
        AddLoading();
        new GameObject("LoadingScene").AddComponent<LoadingScene>();
    }

    /// <summary>
    /// The five menu buttons sit under MenuBar one unit apart from the top: index 0 at y 2, index 4
    /// at y -2, each with an Animator.
    /// </summary>
    static void BuildHome()
    {
        AddAudio();
        AddLoading();
        MenuController menu = new GameObject("MenuController").AddComponent<MenuController>();
        menu.top = Obj("Top", null, 0f, 4f);
        menu.menuBar = Obj("MenuBar", null, 0f, 0f);
        menu.bottom = Obj("Bottom", null, 0f, -4f);
        menu.getCoinBtn = Obj("GetCoinButton", menu.top.transform, 1.5f, 0f, false);
        menu.menuBtns = new[] { "ArcadeButton", "PuzzleButton", "ChallengeButton", "ActionButton", "HomeButton" }
            .Select((name, i) => Obj(name, menu.menuBar.transform, 0f, 2f - i)).ToArray();
        foreach (GameObject button in menu.menuBtns)
        {
            button.AddComponent<Animator>();
        }
        menu.moveOutTime = 0.5f;
        menu.vGAdsController = new GameObject("VGAdsController").AddComponent<VGAdsController>();

        LoadingTopController loadingTop = new GameObject("LoadingTop").AddComponent<LoadingTopController>();
        loadingTop.spiders = Obj("Spiders", loadingTop.transform, 0f, 3f, false);
    }

    static void BuildPreHome()
    {
        AddAudio();
        HomeController home = new GameObject("HomeController").AddComponent<HomeController>();
        home.title = Obj("Title", null, 0f, 3f);
        home.menuBar = Obj("MenuBar", null, 0f, 0f);
        home.bottom = Obj("Bottom", null, 1.5f, -4f);
        // Of the two coin groups under Bottom, the first starts hidden and the second shown.
        home.group1 = Obj("CoinGroup1", home.bottom.transform, 0f, 0f, false);
        home.group2 = Obj("CoinGroup2", home.bottom.transform, 0f, 0f);
        home.vGAdsController = new GameObject("VGAdsController").AddComponent<VGAdsController>();
    }

    static void BuildMapScene()
    {
        AddAudio();
        AddLoading();
        new GameObject("Map").AddComponent<CameraMovement>();
    }

    static void BuildGamePlay()
    {
        AddAudio();
        AddLoading();

        PopupController popup = new GameObject("PopupController").AddComponent<PopupController>();
        // The name order gives the indexes PopupController documents for instructionDlgs, from
        // match 3 at 0 to cookie star at 4.
        popup.instructionDlgs = new[] { "Match3", "Match4", "Match5", "Star", "CookieStar" }
            .Select(name => Obj("Instruction" + name, popup.transform, 0f, 0f, false)).ToArray();
        popup.instructor = Obj("Instructor", popup.transform, 0f, -3f, false);
        popup.arrow = Obj("Arrow", popup.transform, 0f, 0f, false);
        popup.blur = Obj("Blur", popup.transform, 0f, 0f, false);
        // Sorting orders stack as cells 0 or 1, borders 2, pieces 3 and this overlay 5, so the dim
        // layer draws above the board.
        popup.blur.AddComponent<SpriteRenderer>().sortingOrder = 5;

        new GameObject("SupportController").AddComponent<SupportController>();

        TimeController time = new GameObject("TimeController").AddComponent<TimeController>();
        time.bonusTime = 5;
        // All three clocks share one position, and each starts at 60 seconds.
        time.arcadeHandler = Clock<ArcadeHandler>("ArcadeClock");
        time.challengeHandler = Clock<ChallengeHandler>("ChallengeClock");
        time.actionHandler = Clock<ActionHandler>("ActionClock");

        GamePlayController game = new GameObject("GamePlayController").AddComponent<GamePlayController>();
        GameObject dialogs = Obj("Dialogs", null, 0f, 0f);
        game.gamePauseDlg = Obj("PauseDialog", dialogs.transform, 0f, 0f, false);
        game.gameCompleteDlg = Obj("WinDialog", dialogs.transform, 0f, 0f, false);
        game.shareapp = Obj("ShareButton", dialogs.transform, 0f, -3f, false);
        game.gameFailureDlg = Obj("FailureDialog", dialogs.transform, 0f, 0f, false);
        game.inviteDlg = Obj("InviteDialog", dialogs.transform, 0f, 0f, false);
        game.rateDlg = Obj("RateDialog", dialogs.transform, 0f, 0f, false);
        // The win dialog's level line is a child placed one unit above the dialog's own position.
        game.gameCompleteDlg.AddComponent<WinUI>().levelText = Obj("LevelText", game.gameCompleteDlg.transform, 0f, 1f).AddComponent<Text>();
        game.chefWinPrefab = Prefab("ChefWin", "Untagged", 0);
        game.chefFailPrefab = Prefab("ChefFail", "Untagged", 0);

        TopbarController topbar = new GameObject("TopbarController").AddComponent<TopbarController>();
        topbar.topbarBgSources = new[] { new Sprite { name = "topbar_arcade" }, new Sprite { name = "topbar_puzzle" } };
        topbar.topbarBg = Obj("TopbarBg", topbar.transform, 0f, 5f).AddComponent<Image>();
        topbar.topbarBg.sprite = new Sprite { name = "topbar" };

        InitGamePlay init = new GameObject("InitGamePlay").AddComponent<InitGamePlay>();
        init.cellPrefab = Prefab("Cell", "Untagged", 0);
        // Each of the twelve border names becomes a child of the cell prefab with its renderer
        // off, so every instantiated cell carries all twelve, hidden until shown.
        foreach (string border in new[] { InitGamePlay.CORNER1, InitGamePlay.CORNER2, InitGamePlay.CORNER3, InitGamePlay.CORNER4,
            InitGamePlay.BORDER_CORNER1, InitGamePlay.BORDER_CORNER2, InitGamePlay.BORDER_CORNER3, InitGamePlay.BORDER_CORNER4,
            InitGamePlay.BORDER_TOP, InitGamePlay.BORDER_RIGHT, InitGamePlay.BORDER_BOTTOM, InitGamePlay.BORDER_LEFT })
        {
            SpriteRenderer renderer = Obj(border, init.cellPrefab.transform, 0f, 0f).AddComponent<SpriteRenderer>();
            renderer.enabled = false;
            renderer.sortingOrder = 2;
        }
        // Each tag equals the map token for that piece, because InitGamePlay.CreateItem matches
        // prefab.tag against the token; a token with no prefab here becomes an empty slot.
        init.itemPrefabs = new[] { "red", "green", "blue", "yellow", "purple", "medal", "cookie", "boom", "thunder" }
            .Select(tag => Prefab("Item_" + tag, tag, 3)).ToArray();

        new GameObject("FPS").AddComponent<fpsdisplay1>().textui = Obj("FPSText", null, -2f, 6f).AddComponent<Text>();
        Particles<ParticleSystemDialog>("DialogParticles");
        Particles<ParticleSystemItem>("ItemParticles");
    }

    static void Particles<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject particles = new GameObject(name);
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<Renderer>();
        particles.AddComponent<T>();
    }

    /// <summary>
    /// Every scene holds its own copies; the Loading scene's survive and the later ones go.
    /// </summary>
    static void AddAudio()
    {
        // Music and Sound are separate objects, each with its own AudioSource wired into its
        // controller.
        GameObject musicObj = new GameObject("Music");
        MusicController music = musicObj.AddComponent<MusicController>();
        music.audioSource = musicObj.AddComponent<AudioSource>();
        music.musicClips = Clips("music_home", "music_map", "music_gameplay1", "music_gameplay2");

        GameObject soundObj = new GameObject("Sound");
        SoundController sound = soundObj.AddComponent<SoundController>();
        sound.audioSource = soundObj.AddComponent<AudioSource>();
        sound.soundClips = Clips("click");
        sound.swapItemSoundClips = Clips("swap_wrong", "swap_match1", "swap_match2", "swap_match3");
        sound.eatItemSoundClips = Clips("eat_hammer", "eat_boom", "eat_thunder", "eat_magic", "eat_impediment", "eat_coin",
            "eat_time", "eat_double_score", "eat_cookie", "eat_gift", "eat_animal");
        sound.createItemSoundClips = Clips("create_magic", "create_cookie", "create_animal");
        sound.levelSoundClips = Clips("pointer_move", "pointer_time", "level_complete_voice", "level_complete", "level_fail_voice", "level_fail");
        sound.popupSoundClips = Clips("let_go", "star_up", "good", "awesome", "perfect", "great", "magic_time",
            "complete_target_voice", "complete_target", "mission");
    }

    /// <summary>
    /// The fade and the loading panel, whose grandchild is the progress bar.
    /// </summary>
    static void AddLoading()
    {
        LoadingHandler loading = new GameObject("LoadingHandler").AddComponent<LoadingHandler>();
        loading.fade = Obj("Fade", null, 0f, 0f);
        loading.fade.AddComponent<Animator>();
        // The panel starts hidden; its background sits three units below it, and the bar is
        // centred on the background.
        GameObject panel = Obj("LoadingPanel", null, 0f, 0f, false);
        loading.processbar = Obj("ProgressBar", Obj("ProgressBackground", panel.transform, 0f, -3f).transform, 0f, 0f).AddComponent<Image>();
        loading.processbar.sprite = new Sprite { name = "progress_bar" };
    }

    static T Clock<T>(string name) where T : ClockHandler, new()
    {
        // The handler object is named after the clock with a Handler suffix, so "ArcadeClock"
        // gives ArcadeClockHandler beside a top-level ArcadeClock at (2, 5).
        T handler = new GameObject(name + "Handler").AddComponent<T>();
        handler.clock = Obj(name, null, 2f, 5f);
        // SetClockAnimation reads the Animator from this object, so it has to be added here.
        handler.clock.AddComponent<Animator>();
        handler.remainingTime = 60;
        handler.timeText = Obj("Time", handler.clock.transform, 0f, 0f).AddComponent<Text>();
        // The text starts as 60 to match remainingTime, which HandleBonusTime then raises by the
        // bonus and writes back.
        handler.timeText.text = "60";
        return handler;
    }

    /// <summary>
    /// Creates a named object and parents it, places it relative to that parent (or at the top
    /// level when parent is null), and sets it active or hidden last.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x, float y, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, y, 0f);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Makes a tagged asset with a sprite renderer at the given sorting order and an Animator;
    /// InitGamePlay.Start instantiates the cell prefab, enables its renderer for non-vacant cells
    /// and sets order 1 on plate cells.
    /// </summary>
    static GameObject Prefab(string name, string tag, int sortingOrder)
    {
        GameObject prefab = new GameObject(name);
        Engine.MakeAsset(prefab);
        prefab.tag = tag;
        prefab.AddComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        prefab.AddComponent<Animator>();
        return prefab;
    }

    /// <summary>
    /// One AudioClip per name, in the order given, with only its name set.
    /// </summary>
    static AudioClip[] Clips(params string[] names)
    {
        return names.Select(name => new AudioClip { name = name }).ToArray();
    }
}
