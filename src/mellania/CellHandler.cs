/*
 * Turns on border and corner pieces for each board cell according to which neighbours are vacant.
 * SetCellBorders first pads the grid with two rings of vacancy cells, so neighbour lookups at the
 * edges stay inside the array. It then walks the original cells and calls SetCellBorder with an
 * InitGamePlay child name for each pattern that matches. SetCellBorder finds that named child
 * under the cell's GameObject and enables its renderer. Exceptions in either method are logged,
 * not rethrown.
 */
using mellania.models;
using UnityEngine;

namespace mellania
{
    public class CellHandler
    {
        /// <summary>
        /// Builds a (Row+4) by (Column+4) grid whose two outer rows and columns get new vacancy
        /// cells, with the input copied into the centre. For example, a 3x3 board becomes 7x7 with
        /// the originals at [2..4, 2..4].
        /// </summary>
        private static Cell[,] CloneToWrapMatrix(Cell[,] cells)
        {
            int Row = cells.GetLength(0);
            int Column = cells.GetLength(1);
            Cell[,] cells2 = new Cell[Row + 4, Column + 4];
            for (int i = 0; i < Row + 4; i++)
            {
                for (int j = 0; j < Column + 4; j++)
                {
                    if ((0 <= i && i <= 1) || (Row + 2 <= i && i <= Row + 3) || (0 <= j && j <= 1) || (Column + 2 <= j && j <= Column + 3))
                    {
                        cells2[i, j] = new Cell(Cell.vacancy);
                    }
                }
            }
            for (int i = 0; i < Row; ++i)
            {
                for (int j = 0; j < Column; ++j)
                {
                    cells2[i + 2, j + 2] = cells[i, j];
                }
            }
            return cells2;
        }
        /// <summary>
        /// Undoes the padding by copying the centre into a (Row-4) by (Column-4) grid. Returns null
        /// when either dimension is under 5, because no centre cell would remain.
        /// </summary>
        private static Cell[,] RestoreWrapToOrginalMatrix(Cell[,] wrapCells)
        {
            int Row = wrapCells.GetLength(0);
            int Column = wrapCells.GetLength(1);
            if (Row < 5 || Column < 5)
            {
                return null;
            }
            Cell[,] cells = new Cell[Row - 4, Column - 4];
            for (int i = 2; i < Row - 2; i++)
            {
                for (int j = 2; j < Column - 2; j++)
                {
                    cells[i - 2, j - 2] = wrapCells[i, j];
                }
            }
            return cells;
        }
        public static void SetCellBorders(mellania.models.Cell[,] cells)
        {
            Debug.Log("SetCellBorders");
            // The padding keeps every ±1 neighbour index of an original cell, which sits at index
            // 2 through Row-3, inside the padded array.
            Cell[,] wrapCells = CloneToWrapMatrix(cells);
            try
            {
                int Row = wrapCells.GetLength(0);
                int Column = wrapCells.GetLength(1);
                // These bounds cover only the original cells, so the padding rings never receive
                // borders.
                for (int i = 2; i < Row - 2; ++i)
                {
                    for (int j = 2; j < Column - 2; ++j)
                    {
                        // A vacant cell gets an inner corner wherever two orthogonal neighbours
                        // are both filled: CORNER1 for right and row i+1, CORNER2 for row i+1 and
                        // left, CORNER3 for left and row i-1, CORNER4 for row i-1 and right. If
                        // all four neighbours are filled, all four corners are enabled.
                        if (wrapCells[i, j].GetCellType().Equals(Cell.vacancy))
                        {
                            if ((!wrapCells[i, j + 1].GetCellType().Equals(Cell.vacancy) && !wrapCells[i + 1, j].GetCellType().Equals(Cell.vacancy)))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.CORNER1);
                            }
                            if ((!wrapCells[i + 1, j].GetCellType().Equals(Cell.vacancy) && !wrapCells[i, j - 1].GetCellType().Equals(Cell.vacancy)))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.CORNER2);
                            }
                            if ((!wrapCells[i, j - 1].GetCellType().Equals(Cell.vacancy) && !wrapCells[i - 1, j].GetCellType().Equals(Cell.vacancy)))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.CORNER3);
                            }
                            if ((!wrapCells[i - 1, j].GetCellType().Equals(Cell.vacancy) && !wrapCells[i, j + 1].GetCellType().Equals(Cell.vacancy)))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.CORNER4);
                            }
                        }
                        else
                        {
                            // A filled cell gets an outer corner when both side neighbours and the
                            // diagonal between them are vacant: BORDER_CORNER1 toward row i-1 and
                            // the left, 2 toward row i-1 and the right, 3 toward row i+1 and the
                            // right, 4 toward row i+1 and the left.
                            if (wrapCells[i, j - 1].GetCellType().Equals(Cell.vacancy) && wrapCells[i - 1, j].GetCellType().Equals(Cell.vacancy) && wrapCells[i - 1, j - 1].GetCellType().Equals(Cell.vacancy))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.BORDER_CORNER1);
                            }
                            if (wrapCells[i, j + 1].GetCellType().Equals(Cell.vacancy) && wrapCells[i - 1, j].GetCellType().Equals(Cell.vacancy) && wrapCells[i - 1, j + 1].GetCellType().Equals(Cell.vacancy))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.BORDER_CORNER2);
                            }
                            if (wrapCells[i, j + 1].GetCellType().Equals(Cell.vacancy) && wrapCells[i + 1, j].GetCellType().Equals(Cell.vacancy) && wrapCells[i + 1, j + 1].GetCellType().Equals(Cell.vacancy))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.BORDER_CORNER3);
                            }
                            if (wrapCells[i, j - 1].GetCellType().Equals(Cell.vacancy) && wrapCells[i + 1, j].GetCellType().Equals(Cell.vacancy) && wrapCells[i + 1, j - 1].GetCellType().Equals(Cell.vacancy))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.BORDER_CORNER4);
                            }
                            // Edge checks are independent of the corner checks, so one cell can
                            // enable several children. For example, an isolated filled cell gets
                            // all four corners and all four edges.
                            if (wrapCells[i - 1, j].GetCellType().Equals(Cell.vacancy))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.BORDER_TOP);
                            }
                            if (wrapCells[i, j + 1].GetCellType().Equals(Cell.vacancy))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.BORDER_RIGHT);
                            }
                            if (wrapCells[i + 1, j].GetCellType().Equals(Cell.vacancy))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.BORDER_BOTTOM);
                            }
                            if (wrapCells[i, j - 1].GetCellType().Equals(Cell.vacancy))
                            {
                                SetCellBorder(wrapCells[i, j], InitGamePlay.BORDER_LEFT);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any exception stops the whole pass, so cells after the one that failed get no
                // borders.
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// Cells without a GameObject are skipped. If finding the named child or its renderer
        /// fails, the exception is only logged and that piece stays hidden.
        /// </summary>
        private static void SetCellBorder(Cell cell, string type)
        {
            try
            {
                GameObject cellObj = cell.GetGameObject();
                if (cellObj != null)
                {
                    GameObject borderObj = Common.GetChildGameObjectByName(cellObj, type);
                    borderObj.GetComponent<Renderer>().enabled = true;
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }
    }
}
