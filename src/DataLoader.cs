public class DataLoader
{
    /// <summary>
    /// Set before the map opens: false from the menu, true after a level.
    /// </summary>
    public static bool hasPopup;
}
