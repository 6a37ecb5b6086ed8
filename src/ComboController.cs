public class ComboController
{
    /// <summary>
    /// True while the combo tutorial runs.
    /// </summary>
    public static bool instructing;
}
