public class DataLoader
{
    /// <summary>
    /// Read by the map: true when it opens after a level, to show its popup.
    /// </summary>
    public static bool hasPopup;
}
