using mellania;
using mellania.models;
using UnityEngine;

/// <summary>
/// The level start: reads the map file the menu or the map stored, builds the cell and piece
/// boards, and begins play.
/// </summary>
public class InitGamePlay : MonoBehaviour
{
    public static readonly string ARCADE = "ARCADE";
    public static readonly string PUZZLE = "PUZZLE";
    public static readonly string CHALLENGE = "CHALLENGE";
    public static readonly string ACTION = "ACTION";

    // Names of a cell's border children. CellHandler shows them.
    public static readonly string CORNER1 = "CORNER1";
    public static readonly string CORNER2 = "CORNER2";
    public static readonly string CORNER3 = "CORNER3";
    public static readonly string CORNER4 = "CORNER4";
    public static readonly string BORDER_CORNER1 = "BORDER_CORNER1";
    public static readonly string BORDER_CORNER2 = "BORDER_CORNER2";
    public static readonly string BORDER_CORNER3 = "BORDER_CORNER3";
    public static readonly string BORDER_CORNER4 = "BORDER_CORNER4";
    public static readonly string BORDER_TOP = "BORDER_TOP";
    public static readonly string BORDER_RIGHT = "BORDER_RIGHT";
    public static readonly string BORDER_BOTTOM = "BORDER_BOTTOM";
    public static readonly string BORDER_LEFT = "BORDER_LEFT";

    public static string GAME_MODE = ARCADE;
    public static string MAP_FILE_NAME = "";
    public static LevelConf levelConf;
    public static int row;
    public static int col;

    /// <summary>
    /// The cell prefab, whose children are the twelve border pieces with their renderers off.
    /// </summary>
    public GameObject cellPrefab;
    /// <summary>
    /// One piece prefab per colour or kind, found by its tag.
    /// </summary>
    public GameObject[] itemPrefabs;
    public float cellSize = 0.7f;

    public static void SetGameMode(string mode)
    {
        GAME_MODE = mode;
    }

    public static void SetMapFileName(string fileName)
    {
        MAP_FILE_NAME = fileName;
    }

    /// <summary>
    /// A map holds the level number, then one line per board row with one token per cell: "-"
    /// for a vacancy, else a colour tag or a special kind (medal, cookie, boom, thunder), with
    /// "*" after it on a plate cell and "**" on a double plate.
    /// </summary>
    void Start()
    {
        TextAsset map = Resources.Load<TextAsset>("Maps/" + MAP_FILE_NAME);
        string[] lines = map.text.Trim().Split('\n');
        levelConf = new LevelConf();
        levelConf.level = int.Parse(lines[0].Trim());
        row = lines.Length - 1;
        col = lines[1].Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Length;
        CellEventHandler.cellMatrix = new Cell[row, col];
        ItemEventHandler.itemMatrix = new Cookie[row, col];
        for (int i = 0; i < row; i++)
        {
            string[] tokens = lines[i + 1].Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < col; j++)
            {
                string token = tokens[j].TrimEnd('*');
                string cellType = token == "-" ? Cell.vacancy : tokens[j].EndsWith("**") ? Cell.platex2 : tokens[j].EndsWith("*") ? Cell.plate : Cell.normal;
                Vector3 position = new Vector3((j - (col - 1) / 2f) * cellSize, ((row - 1) / 2f - i) * cellSize, 0f);
                CellEventHandler.cellMatrix[i, j] = new Cell(cellType);

                GameObject cellObj = (GameObject)Instantiate(cellPrefab, position, Quaternion.identity);
                SpriteRenderer cellRenderer = cellObj.GetComponent<SpriteRenderer>();
                cellRenderer.enabled = cellType != Cell.vacancy;
                cellRenderer.sortingOrder = cellType == Cell.plate || cellType == Cell.platex2 ? 1 : 0;
                CellEventHandler.cellMatrix[i, j].SetGameObject(cellObj);

                ItemEventHandler.itemMatrix[i, j] = cellType == Cell.vacancy ? new Cookie(Cookie.empty, null) : CreateItem(token, position);
            }
        }
        CellHandler.SetCellBorders(CellEventHandler.cellMatrix);
        SupportController.support.InitInstruction();
        MusicController.music.PlayOnGamePlay();
        GamePlayController.isPlay = true;
        SupportController.support.CheckToInstruct();
        SupportController.support.InstructMoveMellaNia();
    }

    private Cookie CreateItem(string token, Vector3 position)
    {
        foreach (GameObject prefab in itemPrefabs)
        {
            if (prefab.tag == token)
            {
                GameObject itemObj = (GameObject)Instantiate(prefab, position, Quaternion.identity);
                bool special = token == Cookie.medal || token == Cookie.cookie || token == Cookie.boom || token == Cookie.thunder;
                return new Cookie(special ? token : Cookie.normal, itemObj);
            }
        }
        return new Cookie(Cookie.empty, null);
    }
}
