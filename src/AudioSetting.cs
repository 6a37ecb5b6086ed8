/// <summary>
/// PlayerPrefs keys of the music and sound switches, and the value that turns one off.
/// </summary>
public class AudioSetting
{
    public static readonly string MUSIC = "MUSIC";
    public static readonly string SOUND = "SOUND";
    public static readonly string OFF_STATE = "OFF";
}
