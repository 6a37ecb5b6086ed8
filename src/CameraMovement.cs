using UnityEngine;

/// <summary>
/// The map scene. The menu stores the map's mode before loading it, and a level button starts
/// that level in the stored mode.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public static readonly string ARCADE = "ARCADE";
    public static readonly string PUZZLE = "PUZZLE";
    public static string GAME_MODE = ARCADE;

    public static void SetGameMode(string mode)
    {
        GAME_MODE = mode;
    }

    void Start()
    {
        MusicController.music.PlayOnMap();
    }

    /// <summary>
    /// A level button's OnClick: stores the mode and the level's map file, then opens GamePlay
    /// through the loading bar.
    /// </summary>
    public void PlayLevel(int level)
    {
        InitGamePlay.SetGameMode(GAME_MODE);
        InitGamePlay.SetMapFileName("Level" + level);
        StartCoroutine(LoadingHandler.loading.HandleLoading("GamePlay", 0.2f));
    }
}
