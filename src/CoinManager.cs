public class CoinManager
{
    /// <summary>
    /// PlayerPrefs key that is nonzero once the player has rated the game.
    /// </summary>
    public static readonly string KEY_RATE = "KEY_RATE";
}
