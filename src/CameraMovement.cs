using UnityEngine;

/// <summary>
/// The map scene. The menu stores the map's mode before loading it.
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
}
