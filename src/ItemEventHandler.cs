using mellania.models;

/// <summary>
/// The live piece board, and whether it is being reset.
/// </summary>
public class ItemEventHandler
{
    public static Cookie[,] itemMatrix;
    public static bool reseting;
}
