namespace mellania.models
{
    /// <summary>
    /// The level a map file describes.
    /// </summary>
    public class LevelConf
    {
        public int level;
    }
}
