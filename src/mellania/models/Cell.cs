using UnityEngine;

namespace mellania.models
{
    /// <summary>
    /// One board position: its type and the GameObject the level start made for it.
    /// </summary>
    public class Cell
    {
        public const string normal = "normal";
        public const string vacancy = "vacancy";
        public const string plate = "plate";
        public const string platex2 = "platex2";

        private string cellType;
        private GameObject gameObject;

        public Cell(string cellType)
        {
            this.cellType = cellType;
        }

        public string GetCellType()
        {
            return cellType;
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public void SetGameObject(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }
}
