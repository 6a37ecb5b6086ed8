using mellania.models;

namespace mellania
{
    public class ItemHandler
    {
        /// <summary>
        /// Pads the piece board with a two-cell ring of empty pieces on every side, as CellHandler
        /// does for cells. Inner slots hold the same Cookie references, not copies.
        /// </summary>
        public static Cookie[,] CloneToWrapMatrix(Cookie[,] items)
        {
            int Row = items.GetLength(0);
            int Column = items.GetLength(1);
            Cookie[,] items2 = new Cookie[Row + 4, Column + 4];
            for (int i = 0; i < Row + 4; i++)
            {
                for (int j = 0; j < Column + 4; j++)
                {
                    if (i < 2 || i >= Row + 2 || j < 2 || j >= Column + 2)
                    {
                        items2[i, j] = new Cookie(Cookie.empty, null);
                    }
                    else
                    {
                        items2[i, j] = items[i - 2, j - 2];
                    }
                }
            }
            return items2;
        }
    }
}
