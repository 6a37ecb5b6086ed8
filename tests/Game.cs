using System.Linq;
using UnityEngine;
using Xunit;

// The engine and the game keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the host does: its scenes registered by Program, driven frame by frame.
/// </summary>
static class Game
{
    /// <summary>
    /// A new launch on the named scene, run for one frame; prefs are cleared unless kept, and
    /// online answers online whatever the machine's network state.
    /// </summary>
    public static void Launch(string scene, bool keepPrefs = false, int width = 480, int height = 854, bool online = false)
    {
        Engine.Reset();
        if (!keepPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        Screen.width = width;
        Screen.height = height;
        MenuController.isFirstTime = false;
        GamePlayController.isPlay = GamePlayController.isWin = GamePlayController.isFail = GamePlayController.isShowRate = false;
        ItemEventHandler.reseting = false;
        VGLib.vgLib = new VGLib();
        Vungle.SetAdvertAvailableForTest(false);
        VGLib.SetOnlineForTest(online);
        Program.RegisterScenes();
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// A level as the menu opens it: mode and map file stored, then the GamePlay scene.
    /// </summary>
    public static void Level(string mode, string map, bool keepPrefs = false)
    {
        InitGamePlay.SetGameMode(mode);
        InitGamePlay.SetMapFileName(map);
        Launch("GamePlay", keepPrefs);
    }

    public static T Find<T>() where T : Component
    {
        return (T)Engine.Find(typeof(T).Name);
    }

    public static GameObject Named(string name)
    {
        return Engine.ActiveObjects().FirstOrDefault(o => o.name == name);
    }

    public static bool Logged(string text)
    {
        return Engine.log.Any(line => line.Contains(text));
    }

    public static Animator Animator(GameObject gameObject)
    {
        return gameObject.GetComponent<Animator>();
    }
}
