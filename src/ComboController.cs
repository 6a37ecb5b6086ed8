public class ComboController
{
    /// <summary>
    /// Read by the pause guard, which refuses Escape while it is true.
    /// </summary>
    public static bool instructing;
}
