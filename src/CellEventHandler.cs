using mellania.models;

/// <summary>
/// The live cell board.
/// </summary>
public class CellEventHandler
{
    public static Cell[,] cellMatrix;
}
