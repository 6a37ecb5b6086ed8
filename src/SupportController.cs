/*
 * Drives the board's two kinds of help: an idle hint that animates a possible swap after ten
 * seconds of play without one, and one-off tutorials that lift a real swap and the match it forms
 * above the rest of the board while a popup explains it. Searches run on a copy made by
 * ItemHandler.CloneToWrapMatrix whose scanned indices sit two higher than those of
 * ItemEventHandler.itemMatrix, so every write back to the live board subtracts 2. Update runs the
 * hint timer, and ResetSuggestion must clear a shown hint before another is searched for.
 * InitInstruction sets the per-level tutorial flags, then CheckToInstruct or InstructMoveMellaNia
 * opens at most one tutorial while the shared instructing flag is false. HideInstruction or
 * HideInstructMoveMellaNia undoes the raised sorting orders recorded in instructedItemList.
 */
using mellania.models;
using mellania;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Scene component reached through the static support field; it reads the board, level and play
/// state from static fields of other classes and keeps only the hint timer, the tutorial flags and
/// the popup placement as its own state.
/// </summary>
public class SupportController : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys that hold the string "true" once the matching tutorial has been shown;
    /// InitInstruction reads MATCH4_KEY, MATCH5_KEY, MATCH6_KEY and MOVE_MELLANIA_KEY back on later
    /// levels.
    /// </summary>
    private const string MATCH3_KEY = "MATCH3_KEY";
    private const string MATCH4_KEY = "MATCH4_KEY";
    private const string MATCH5_KEY = "MATCH5_KEY";
    private const string MATCH6_KEY = "MATCH6_KEY";
    private const string MOVE_MELLANIA_KEY = "MOVE_MELLANIA_KEY";
    /// <summary>
    /// Match sizes passed as the match argument of InstructSwap and InstructAtItem; MATCH6_INDEX
    /// asks for a cross in which both runs through one cell have at least three pieces, not for six
    /// in a row.
    /// </summary>
    private const int MATCH3_INDEX = 3;
    private const int MATCH4_INDEX = 4;
    private const int MATCH5_INDEX = 5;
    private const int MATCH6_INDEX = 6;

    /// <summary>
    /// Sprite sorting orders: tutorial pieces are raised to 7 and their cells to 6, ordinary pieces
    /// sit at 3, plain cells at 0, and the cookie piece returns to 5 after its tutorial, so a
    /// sprite on the same sorting layer with an order from 4 to 5 draws over ordinary pieces but
    /// under raised ones.
    /// </summary>
    private const int orderLayerInstruction = 7;
    private const int orderLayerItem = 3;
    private const int orderLayerCell = 0;
    private const int orderLayerMellaNia = 5;

    /// <summary>
    /// Assigned in Awake; other classes reach the controller through it.
    /// </summary>
    public static SupportController support;//Singleton

    /// <summary>
    /// Seconds of play counted by SuggestSwapListener; it returns to 0 when a search runs and when
    /// ResetSuggestion is called.
    /// </summary>
    private float idleTimer;
    /// <summary>
    /// True while a hint is showing; Update does not count idle time again until ResetSuggestion
    /// sets it back to false.
    /// </summary>
    private bool suggested = false;

    /// <summary>
    /// Tutorial flags filled by InitInstruction: false lets CheckToInstruct (or
    /// InstructMoveMellaNia for the last one) try that tutorial, true skips it, and a tutorial that
    /// is shown sets its flag to true.
    /// </summary>
    private bool instructMatch3;
    private bool instructMatch4;
    private bool instructMatch5;
    private bool instructMatch6;
    private bool instructMoveMellaNia;
    /// <summary>
    /// True while any tutorial popup is open; it pauses the idle hint in Update and keeps
    /// CheckToInstruct and InstructMoveMellaNia from opening a second tutorial.
    /// </summary>
    public bool instructing = false;
    /// <summary>
    /// Set only by the cookie tutorial, which Update closes on release of the "0" button instead of
    /// through HideInstruction.
    /// </summary>
    private bool instructingMoveMellaNia = false;
    /// <summary>
    /// Idle seconds, measured with Time.deltaTime, before a hint search runs.
    /// </summary>
    private float idleDuration = 10;
    /// <summary>
    /// Popup placements: the Right pair is chosen when the taught move lies in the left half of the
    /// board, the Left pair otherwise.
    /// </summary>
    private Vector3 instructDlgPosRight = new Vector3(100, 80, 0);
    private Vector3 instructDlgPosLeft = new Vector3(-100, 80, 0);
    /// <summary>
    /// Assigning a Vector3 to these Vector2 fields keeps only x and y.
    /// </summary>
    private Vector2 instructPeoplePosRight = new Vector3(50, 0, 0);//0 is ignore
    private Vector2 instructPeoplePosLeft = new Vector3(-50, 0, 0);//0 is ignore
    /// <summary>
    /// Last placement worked out by InstructSwap or InstructMoveMellaNia and handed to
    /// PopupController.popup.PopupInstruction; they hold meaningful values only right after a
    /// successful search.
    /// </summary>
    private Vector3 instructDlgPosition = new Vector3();
    private Vector2 instructPeoplePosition = new Vector3();
    private Vector3 arrowPosition = new Vector3();
    /// <summary>
    /// World-space offset added to a piece's position so the arrow sits 0.2 units above it.
    /// </summary>
    private Vector3 arrowDelta = new Vector3(0f, 0.2f, 0f);

    /// <summary>
    /// Live-board coordinates, row in x and column in y, of each cell raised by DisplayItemOnBlur,
    /// read back by HideInstruction; a cell raised twice is listed twice.
    /// </summary>
    private List<Vector2> instructedItemList = new List<Vector2>();

    // Use this for initialization
    void Awake()
    {
        // Both branches assign this, so the instance whose Awake ran last becomes support; an
        // earlier instance is neither destroyed nor disabled here.
        if (support == null)
        {//ensure only one instance existed in application
            support = this;
        }
        else if (support != this)
        {//ensure only one instance existed in application
            support = this;
        }
    }

    void Start()
    {

    }

    void Update()
    {
        // The idle timer only runs during play while no hint is showing and no tutorial is open.
        if (GamePlayController.isPlay && !suggested && !instructing)
        {
            SuggestSwapListener();
        }
        // The cookie tutorial closes on release of the input button named "0"; Input.GetButtonUp
        // throws if the Input Manager has no button with that name.
        if (GamePlayController.isPlay && instructingMoveMellaNia && Input.GetButtonUp("0"))
        {
            HideInstructMoveMellaNia();
        }
    }

    /// <summary>
    /// Members take the default zero-based values, ONE being 0 and FIVE being 4.
    /// </summary>
    enum Indexs
    {
        ONE,
        TWO,
        THREE,
        FOUR,
        FIVE,
    };

    /// <summary>
    /// Fills the five tutorial flags for the current level and must run before CheckToInstruct or
    /// InstructMoveMellaNia, which only read them. The match-4, match-6 and match-5 lessons are
    /// skipped below levels 2, 3 and 4, offered on exactly those levels, and above them offered
    /// again only while their key is not "true"; for example, on level 6 with MATCH5_KEY never
    /// saved, instructMatch5 stays false.
    /// </summary>
    public void InitInstruction()
    {
        //Instruction for move match 3: level 1
        if (InitGamePlay.levelConf.level == 1)
        {
            // On level 1 the match-3 flag depends only on the game mode: arcade or puzzle leaves
            // it false, so CheckToInstruct will try the match-3 lesson, and any other mode sets it
            // true so the lesson is skipped.
            if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.ARCADE) || InitGamePlay.GAME_MODE.Equals(InitGamePlay.PUZZLE))
            {
                instructMatch3 = false;//not show hint in puzzle & arcade mode
            }
            else
            {//daily & school
                instructMatch3 = true;
            }
            // The cookie lesson is always offered on level 1, whatever PlayerPrefs holds.
            instructMoveMellaNia = false;
        }
        else
        {
            //instruction for move match 3: level > 1
            instructMatch3 = true;
            // Only the exact string "true" marks the cookie lesson as done; the "false" default
            // for an absent key, or any other stored value, leaves it offered.
            if (PlayerPrefs.GetString(MOVE_MELLANIA_KEY, "false").Equals("true"))
            {
                instructMoveMellaNia = true;
            }
            else
            {
                instructMoveMellaNia = false;
            }
        }

        //Instruction for move match 4:
        if (InitGamePlay.levelConf.level < 2)
        {
            // Levels below 2 mark the match-4 lesson as done so it cannot appear before its own
            // level.
            instructMatch4 = true;
        }
        else if (InitGamePlay.levelConf.level == 2)
        {
            // Level 2 always offers the match-4 lesson, even if it was already shown on an earlier
            // attempt.
            instructMatch4 = false;
        }
        else if (InitGamePlay.levelConf.level > 2)
        {
            // From level 3 on the lesson returns only while MATCH4_KEY is not "true", for instance
            // when no qualifying match-4 move was found during level 2.
            if (PlayerPrefs.GetString(MATCH4_KEY, "false").Equals("true"))
            {
                instructMatch4 = true;
            }
            else
            {
                instructMatch4 = false;
            }
        }

        //Instruction for move match 6:
        if (InitGamePlay.levelConf.level < 3)
        {
            // Levels below 3 mark the match-6 lesson as done.
            instructMatch6 = true;
        }
        else if (InitGamePlay.levelConf.level == 3)
        {
            instructMatch6 = false;
        }
        else if (InitGamePlay.levelConf.level > 3)
        {
            // Above level 3 the match-6 lesson is offered again only if MATCH6_KEY was never saved
            // as "true".
            if (PlayerPrefs.GetString(MATCH6_KEY, "false").Equals("true"))
            {
                instructMatch6 = true;
            }
            else
            {
                instructMatch6 = false;
            }
        }

        //Instruction for move match 5:
        if (InitGamePlay.levelConf.level < 4)
        {
            // Levels below 4 mark the match-5 lesson as done.
            instructMatch5 = true;
        }
        else if (InitGamePlay.levelConf.level == 4)
        {
            instructMatch5 = false;
        }
        else if (InitGamePlay.levelConf.level > 4)
        {
            // Above level 4 the match-5 lesson is offered again only if MATCH5_KEY was never saved
            // as "true".
            if (PlayerPrefs.GetString(MATCH5_KEY, "false").Equals("true"))
            {
                instructMatch5 = true;
            }
            else
            {
                instructMatch5 = false;
            }
        }
    }

    /// <summary>
    /// Adds frame time until idleDuration is reached, then restarts the count and runs one search;
    /// a search that finds nothing leaves suggested false, so the next try comes another ten
    /// seconds later.
    /// </summary>
    private void SuggestSwapListener()
    {
        if (idleTimer < idleDuration)
        {
            idleTimer += Time.deltaTime;
        }
        else
        {
            idleTimer = 0f;
            // suggested becomes true only when a search animated something, which stops Update
            // from counting until ResetSuggestion.
            suggested = SuggestSwap(ItemEventHandler.itemMatrix);
        }
    }

    /// <summary>
    /// Runs three searches in a fixed priority, a magic piece first, then two adjacent boom or
    /// thunder pieces, then an ordinary three-in-a-line swap, and stops at the first that returns
    /// true; it returns false only when all three find nothing. The searches rearrange nothing,
    /// they only call HandleSuggestSwapItem on the pieces they pick.
    /// </summary>
    public bool SuggestSwap(Cookie[,] items)
    {
        Debug.Log("HintMove");
        // The searches scan indices 2 to length - 3 of this copy and compare cells up to three
        // steps away from a scanned cell.
        Cookie[,] clone = ItemHandler.CloneToWrapMatrix(items);
        int row = clone.GetLength(0);
        int col = clone.GetLength(1);

        if (SuggestMoveMagic(clone, row, col))
        {
            return true;
        }
        if (SuggestBoomThunder(clone, row, col))
        {
            return true;
        }
        if (SuggestMoveValidChain(clone, row, col))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Finds the first piece with CheckMagic true, scanning row by row, animates it, then animates
    /// the first neighbour that has a GameObject and GetCanEat true, tried next column, previous
    /// column, next row, previous row. It returns true as soon as a magic piece is found even when
    /// no neighbour qualifies; then only the magic piece is animated and SuggestSwap skips the
    /// later searches.
    /// </summary>
    private bool SuggestMoveMagic(Cookie[,] items, int row, int col)
    {
        Debug.Log("CheckItemMagic:::::::::::::::::::::::");
        // Matrices with fewer than two rows or columns return false at once; below five, the scan
        // loops do not run and the result is also false.
        if (row < 2 || col < 2)
        {
            return false;
        }
        for (int i = 2; i < (row - 2); i++)
        {
            for (int j = 2; j < (col - 2); j++)
            {
                // The magic piece is animated before any neighbour is checked, so it stays
                // animated whichever branch follows.
                if (items[i, j].CheckMagic())
                {//Medal or MellaNia
                    HandleSuggestSwapItem(items[i, j]);
                    if (items[i, j + 1].GetGameObject() != null && items[i, j + 1].GetCanEat())
                    {//Right
                        HandleSuggestSwapItem(items[i, j + 1]);
                        return true;
                    }
                    else if (items[i, j - 1].GetGameObject() != null && items[i, j - 1].GetCanEat())
                    {//Left
                        HandleSuggestSwapItem(items[i, j - 1]);
                        return true;
                    }
                    else if (items[i + 1, j].GetGameObject() != null && items[i + 1, j].GetCanEat())
                    {//Down
                        HandleSuggestSwapItem(items[i + 1, j]);
                        return true;
                    }
                    else if (items[i - 1, j].GetGameObject() != null && items[i - 1, j].GetCanEat())
                    {//Up
                        HandleSuggestSwapItem(items[i - 1, j]);
                        return true;
                    }
                    // Reached when no neighbour qualifies; the search still reports success.
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Looks for a boom or thunder piece whose next-column or next-row neighbour is also boom or
    /// thunder and animates both; pairs are found from their lower-indexed piece, so the previous
    /// column and row are never checked.
    /// </summary>
    private bool SuggestBoomThunder(Cookie[,] items, int row, int col)
    {
        Debug.Log("HintBoomThunder.....");
        if (row < 2 || col < 2)
        {
            return false;
        }
        for (int i = 2; i < (row - 2); i++)
        {
            for (int j = 2; j < (col - 2); j++)
            {
                // Either kind may pair with either kind, so boom with thunder counts as well as
                // two of the same.
                if (items[i, j].CheckBoom() || items[i, j].CheckThunder())
                {
                    if (items[i, j + 1].CheckBoom() || items[i, j + 1].CheckThunder())
                    {//Right
                        HandleSuggestSwapItem(items[i, j]);
                        HandleSuggestSwapItem(items[i, j + 1]);
                        return true;
                    }
                    else if (items[i + 1, j].CheckBoom() || items[i + 1, j].CheckThunder())
                    {//Up
                        HandleSuggestSwapItem(items[i, j]);
                        HandleSuggestSwapItem(items[i + 1, j]);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Searches for an ordinary swap that completes three in a line, first along each row (second
    /// index) and then in a transposed pass along each column. For a pair of equal tags it tries to
    /// bring a third piece into the cell just past either end, from beside that end cell or from
    /// the cell beyond it; without a pair it tries to fill the middle of a piece-gap-piece triple
    /// from beside the gap. Only the first pattern found is animated, both the moving piece and the
    /// cell it moves into.
    /// </summary>
    private bool SuggestMoveValidChain(Cookie[,] items, int row, int col)
    {
        Debug.Log("HintMoveValidChain");
        if (row < 2 || col < 2)
        {
            return false;
        }
        for (int i = 2; i < (row - 2); i++)
        {
            for (int j = 2; j < (col - 2); j++)
            {
                // Only a piece with a GameObject and GetCanEat true starts a pattern; every other
                // cell is compared by GetGameObjectTagName alone.
                if (items[i, j].GetGameObject() != null && items[i, j].GetCanEat())
                {
                    // Example: tags A A B along the row with an A below the B at (i + 1, j + 2);
                    // swapping that A into (i, j + 2) gives A A A, so those two cells are
                    // animated.
                    if (items[i, j].GetGameObjectTagName().Equals(items[i, j + 1].GetGameObjectTagName()))
                    {
                        //Go right:	- * -
                        //			* - -
                        if (items[i, j + 2].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i + 1, j + 2].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[i + 1, j + 2]);
                            HandleSuggestSwapItem(items[i, j + 2]);
                            return true;
                        }
                        //Go right:	- * -
                        //			- - *
                        else if (items[i, j + 2].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i - 1, j + 2].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[i - 1, j + 2]);
                            HandleSuggestSwapItem(items[i, j + 2]);
                            return true;
                        }
                        //Go right:	- * - *
                        else if (items[i, j + 2].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i, j + 3].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[i, j + 3]);
                            HandleSuggestSwapItem(items[i, j + 2]);
                            return true;
                        }
                        //Go left:	- - *
                        //			* - -
                        else if (items[i, j - 1].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i + 1, j - 1].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[i + 1, j - 1]);
                            HandleSuggestSwapItem(items[i, j - 1]);
                            return true;
                        }
                        //Go left:	- - *
                        //			- * -
                        else if (items[i, j - 1].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i - 1, j - 1].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[i - 1, j - 1]);
                            HandleSuggestSwapItem(items[i, j - 1]);
                            return true;
                        }
                        //Go left:	* - - *
                        else if (items[i, j - 1].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i, j - 2].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[i, j - 2]);
                            HandleSuggestSwapItem(items[i, j - 1]);
                            return true;
                        }
                    }
                    else
                    {
                        //Go right:	* - *
                        //			- - -
                        if (items[i, j + 1].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i, j + 2].GetGameObjectTagName()))
                        {
                            if (items[i, j].GetGameObjectTagName().Equals(items[i + 1, j + 1].GetGameObjectTagName()))
                            {
                                HandleSuggestSwapItem(items[i + 1, j + 1]);
                                HandleSuggestSwapItem(items[i, j + 1]);
                                return true;
                            }
                            //Go right:	- - -
                            //			* - *
                            else if (items[i, j].GetGameObjectTagName().Equals(items[i - 1, j + 1].GetGameObjectTagName()))
                            {
                                HandleSuggestSwapItem(items[i - 1, j + 1]);
                                HandleSuggestSwapItem(items[i, j + 1]);
                                return true;
                            }
                        }
                    }
                }
            }
        }
        // Same patterns with the roles of the indices exchanged: i now walks columns and j rows,
        // so items[j, i] pairs pieces stacked along the first index.
        for (int i = 2; i < (col - 2); i++)
        {
            for (int j = 2; j < (row - 2); j++)
            {
                // Same start rule as the first pass, applied to the transposed position.
                if (items[j, i].GetGameObject() != null && items[j, i].GetCanEat())
                {
                    if (items[j, i].GetGameObjectTagName().Equals(items[j + 1, i].GetGameObjectTagName()))
                    {
                        //Go up:	- * - -
                        //			* - - -
                        if (items[j + 2, i].GetCanSwap() && items[j, i].GetGameObjectTagName().Equals(items[j + 2, i + 1].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[j + 2, i + 1]);
                            HandleSuggestSwapItem(items[j + 2, i]);
                            return true;
                        }
                        //Go up:	- - * -
                        //			- - - *
                        else if (items[j + 2, i].GetCanSwap() && items[j, i].GetGameObjectTagName().Equals(items[j + 2, i - 1].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[j + 2, i - 1]);
                            HandleSuggestSwapItem(items[j + 2, i]);
                            return true;
                        }
                        //Go up:	- - - -
                        //			- * - -
                        ///		    . . . .
                        ///         - - * -
                        else if (items[j + 2, i].GetCanSwap() && items[j, i].GetGameObjectTagName().Equals(items[j + 3, i].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[j + 3, i]);
                            HandleSuggestSwapItem(items[j + 2, i]);
                            return true;
                        }
                        //Go down:	* - - -
                        //			- - * -
                        else if (items[j - 1, i].GetCanSwap() && items[j, i].GetGameObjectTagName().Equals(items[j - 1, i + 1].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[j - 1, i + 1]);
                            HandleSuggestSwapItem(items[j - 1, i]);
                            return true;
                        }
                        //Go down:	- - - -*
                        //			- - - -
                        else if (items[j - 1, i].GetCanSwap() && items[j, i].GetGameObjectTagName().Equals(items[j - 1, i - 1].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[j - 1, i - 1]);
                            HandleSuggestSwapItem(items[j - 1, i]);
                            return true;
                        }
                        //Go down:	* - - - 
                        else if (items[j - 1, i].GetCanSwap() && items[j, i].GetGameObjectTagName().Equals(items[j - 2, i].GetGameObjectTagName()))
                        {
                            HandleSuggestSwapItem(items[j - 2, i]);
                            HandleSuggestSwapItem(items[j - 1, i]);
                            return true;
                        }
                    }
                    else
                    {
                        //Go up:	* - *
                        //			- - -
                        if (items[j + 1, i].GetCanSwap() && items[j, i].GetGameObjectTagName().Equals(items[j + 2, i].GetGameObjectTagName()))
                        {
                            if (items[j, i].GetGameObjectTagName().Equals(items[j + 1, i + 1].GetGameObjectTagName()))
                            {
                                HandleSuggestSwapItem(items[j + 1, i + 1]);
                                HandleSuggestSwapItem(items[j + 1, i]);
                                return true;
                            }
                            //Go up:	- - -
                            //			* - *
                            else if (items[j, i].GetGameObjectTagName().Equals(items[j + 1, i - 1].GetGameObjectTagName()))
                            {
                                HandleSuggestSwapItem(items[j + 1, i - 1]);
                                HandleSuggestSwapItem(items[j + 1, i]);
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Starts the hint animation by setting the Animator bool "isCollect" and sets the piece's hint
    /// flag; a piece with no GameObject or no Animator gets neither, so ResetSuggestion and
    /// UnDisplayItemOnBlur, which look for the flag, leave it alone.
    /// </summary>
    private void HandleSuggestSwapItem(Cookie item)
    {
        GameObject select = item.GetGameObject();
        if (select != null)
        {
            Animator animator = select.GetComponent<Animator>();
            if (animator != null)
            {
                // The flag is what lets ResetSuggestion and UnDisplayItemOnBlur find and stop this
                // animation later.
                item.SetIsHint(true);
                animator.SetBool("isCollect", true);
            }
        }
    }

    /// <summary>
    /// Called when the hint should go: restarts the idle count and, if a hint is showing, stops the
    /// animation and clears the flag on each flagged piece, then lets Update search again. Flags
    /// are looked up on ItemEventHandler.itemMatrix over its InitGamePlay.row by InitGamePlay.col
    /// cells, the unwrapped board.
    /// </summary>
    public void ResetSuggestion()
    {
        idleTimer = 0f;
        if (suggested)
        {
            // Only pieces still flagged are touched, so pieces already reset by
            // UnDisplayItemOnBlur are skipped.
            for (int i = 0; i < InitGamePlay.row; i++)
            {
                for (int j = 0; j < InitGamePlay.col; j++)
                {
                    if (ItemEventHandler.itemMatrix[i, j].GetIsHint())
                    {
                        GameObject goItem = ItemEventHandler.itemMatrix[i, j].GetGameObject();
                        if (goItem != null)
                        {
                            Animator animator = goItem.GetComponent<Animator>();
                            if (animator != null)
                            {
                                animator.SetBool("isCollect", false);
                            }
                        }
                        ItemEventHandler.itemMatrix[i, j].SetIsHint(false);
                    }
                }
            }
            // Cleared last, so Update resumes counting only after the board's hint animations are
            // stopped.
            suggested = false;
        }
    }

    /// <summary>
    /// Measures, on the wrapped matrix, the run of equal tags through (rowIndex, colIndex) along
    /// each index and, if a run reaches the requested size, raises each of its pieces on the live
    /// board (indices minus 2) and returns true. A walk stops at a cell whose GetSelected is true
    /// or whose tag differs; if the starting cell itself reports GetSelected, both runs count 1.
    /// Any exception, for example a walk running past the array, is logged and gives false.
    /// </summary>
    public bool InstructAtItem(Cookie[,] items, int rowIndex, int colIndex, int match)
    {
        try
        {
            // The first offsets start one step before the cell and the last offsets one step
            // after; each loop pushes its end out by one for every matching neighbour, so when it
            // stops it points at the first cell that does not match.
            int firstRowIndex = -1;
            int lastRowIndex = 1;
            int matchRow = 0;

            int firstColIndex = -1;
            int lastColIndex = 1;
            int matchCol = 0;

            //calculate match in row
            while (!items[rowIndex, colIndex].GetSelected() && !items[rowIndex + firstRowIndex, colIndex].GetSelected()//not null
                && items[rowIndex, colIndex].GetGameObjectTagName().Equals(
                    items[rowIndex + firstRowIndex, colIndex].GetGameObjectTagName()))
            {
                firstRowIndex--;
            }

            // Example: one equal piece before the cell and two after; firstRowIndex ends at -2 and
            // lastRowIndex at 3, so the run is 3 - (-2) - 1 = 4 pieces.
            while (!items[rowIndex, colIndex].GetSelected() && !items[rowIndex + lastRowIndex, colIndex].GetSelected()//not null
                && items[rowIndex, colIndex].GetGameObjectTagName().Equals(
                    items[rowIndex + lastRowIndex, colIndex].GetGameObjectTagName()))
            {
                lastRowIndex++;
            }

            //calculate: sum of current match and previous and next match in row
            matchRow = lastRowIndex - firstRowIndex - 1;

            //calculate match in col
            while (!items[rowIndex, colIndex].GetSelected() && !items[rowIndex, colIndex + firstColIndex].GetSelected()//not null
                && items[rowIndex, colIndex].GetGameObjectTagName().Equals(
                    items[rowIndex, colIndex + firstColIndex].GetGameObjectTagName()))
            {
                // Same walk along the second index, giving matchCol from firstColIndex and
                // lastColIndex.
                firstColIndex--;
            }

            while (!items[rowIndex, colIndex].GetSelected() && !items[rowIndex, colIndex + lastColIndex].GetSelected()//not null
                && items[rowIndex, colIndex].GetGameObjectTagName().Equals(
                    items[rowIndex, colIndex + lastColIndex].GetGameObjectTagName()))
            {
                lastColIndex++;
            }

            //calculate: sum of current match and previous and next match in col
            matchCol = lastColIndex - firstColIndex - 1;

            //base on match: match level to display item on blur
            if (match == MATCH6_INDEX)
            {
                // The cross needs three or more along both indices; the shared centre cell is
                // raised by both loops and so is recorded twice in instructedItemList.
                if (matchRow >= 3 && matchCol >= 3)
                {//star shape
                    // i runs from the first to the last matching cell; subtracting 2 turns wrapped
                    // indices into live-board ones.
                    for (int i = (rowIndex + firstRowIndex + 1); i < (rowIndex + lastRowIndex); i++)
                    {
                        DisplayItemOnBlur(i - 2, colIndex - 2);
                    }
                    for (int i = (colIndex + firstColIndex + 1); i < (colIndex + lastColIndex); i++)
                    {
                        DisplayItemOnBlur(rowIndex - 2, i - 2);
                    }
                    return true;
                }
                // A cross request that is not met raises nothing.
                return false;
            }
            else if (match == MATCH5_INDEX)
            {
                // Five or more along the first index is checked before the second index, so a cell
                // in two long runs lifts only the first.
                if (matchRow >= 5)
                {
                    for (int i = (rowIndex + firstRowIndex + 1); i < (rowIndex + lastRowIndex); i++)
                    {
                        DisplayItemOnBlur(i - 2, colIndex - 2);
                    }
                    return true;
                }
                else if (matchCol >= 5)
                {
                    for (int i = (colIndex + firstColIndex + 1); i < (colIndex + lastColIndex); i++)
                    {
                        DisplayItemOnBlur(rowIndex - 2, i - 2);
                    }
                    return true;
                }
                return false;
            }
            else if (match == MATCH4_INDEX)
            {
                // Exactly four: a run of five fails here, while a run of three along the first
                // index with four along the second still passes through the second branch.
                if (matchRow == 4)
                {
                    for (int i = (rowIndex + firstRowIndex + 1); i < (rowIndex + lastRowIndex); i++)
                    {
                        DisplayItemOnBlur(i - 2, colIndex - 2);
                    }
                    return true;
                }
                else if (matchCol == 4)
                {
                    for (int i = (colIndex + firstColIndex + 1); i < (colIndex + lastColIndex); i++)
                    {
                        DisplayItemOnBlur(rowIndex - 2, i - 2);
                    }
                    return true;
                }
                return false;
            }
            else if (match == MATCH3_INDEX)
            {
                // Exactly three, the first index again taking precedence; a run of three along the
                // second index passes even when the first-index run is longer.
                if (matchRow == 3)
                {
                    for (int i = (rowIndex + firstRowIndex + 1); i < (rowIndex + lastRowIndex); i++)
                    {
                        DisplayItemOnBlur(i - 2, colIndex - 2);
                    }
                    return true;
                }
                else if (matchCol == 3)
                {
                    for (int i = (colIndex + firstColIndex + 1); i < (colIndex + lastColIndex); i++)
                    {
                        DisplayItemOnBlur(rowIndex - 2, i - 2);
                    }
                    return true;
                }
                return false;
            }
        }
        catch (Exception e)
        {
            Debug.Log("Errors in CheckAndEatValidChainAtItem");
            Debug.Log(e.Message);
        }
        // Also reached for a match value other than 3 to 6, which raises nothing.
        return false;
    }

    /// <summary>
    /// Takes live-board indices: lifts the piece sprite to order 7 and its cell sprite to 6 so both
    /// draw above ordinary pieces (3) and cells (0 or 1), and records the cell for HideInstruction.
    /// Each GameObject present is expected to carry a SpriteRenderer.
    /// </summary>
    private void DisplayItemOnBlur(int rowIndex, int colIndex)
    {
        GameObject goItem = ItemEventHandler.itemMatrix[rowIndex, colIndex].GetGameObject();
        if (goItem != null)
        {
            goItem.GetComponent<SpriteRenderer>().sortingOrder = orderLayerInstruction;
        }
        // The cell is raised even when the cell holds no piece GameObject, and the position is
        // recorded in either case.
        GameObject goCell = CellEventHandler.cellMatrix[rowIndex, colIndex].GetGameObject();
        if (goCell != null)
        {
            goCell.GetComponent<SpriteRenderer>().sortingOrder = 6;
        }

        //add items to list
        instructedItemList.Add(new Vector2(rowIndex, colIndex));
    }

    /// <summary>
    /// Reverses DisplayItemOnBlur for one live-board cell: the piece goes to layer (3 unless a
    /// caller passes another), any hint animation on it is stopped and its flag cleared, and the
    /// cell goes back to 0, or to 1 for Cell.plate and Cell.platex2 cells. It leaves
    /// instructedItemList alone; callers clear it.
    /// </summary>
    private void UnDisplayItemOnBlur(int rowIndex, int colIndex, int layer = orderLayerItem)
    {
        GameObject goItem = ItemEventHandler.itemMatrix[rowIndex, colIndex].GetGameObject();
        if (goItem != null)
        {
            goItem.GetComponent<SpriteRenderer>().sortingOrder = layer;
            // Tutorial pieces were also animated by HandleSuggestSwapItem, so their hint state is
            // undone here along with the sorting order.
            if (ItemEventHandler.itemMatrix[rowIndex, colIndex].GetIsHint())
            {
                Animator animator = goItem.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.SetBool("isCollect", false);
                }
                ItemEventHandler.itemMatrix[rowIndex, colIndex].SetIsHint(false);
            }
        }
        GameObject goCell = CellEventHandler.cellMatrix[rowIndex, colIndex].GetGameObject();
        if (goCell != null)
        {
            int orderLayerAnimation = orderLayerCell;
            if (CellEventHandler.cellMatrix[rowIndex, colIndex].GetCellType().Equals(Cell.plate)
                || CellEventHandler.cellMatrix[rowIndex, colIndex].GetCellType().Equals(Cell.platex2))
            {
                // Example: a plate cell ends at order 1, a plain cell at 0.
                orderLayerAnimation++;
            }
            goCell.GetComponent<SpriteRenderer>().sortingOrder = orderLayerAnimation;
        }
    }

    /// <summary>
    /// Finds a real swap on the wrapped matrix whose result reaches the requested match size: for
    /// each candidate pattern it performs the swap in the matrix and asks InstructAtItem whether
    /// the moved-into cell now forms the run. On success it locks every piece except the two to be
    /// swapped, raises and animates those two, sets the arrow and popup side, and returns true with
    /// the trial swap left in the matrix; otherwise the swap is undone. Each pattern is a separate
    /// if, so a candidate that forms only a smaller match does not stop the next one being tried.
    /// </summary>
    public bool InstructSwap(Cookie[,] items, int row, int col, int match)
    {
        Debug.Log("InstructSwap");
        // The first pass compares pieces stacked along the first index (i and i + 1), with j in
        // the outer loop.
        for (int j = 2; j < (col - 2); j++)
        {
            for (int i = 2; i < (row - 2); i++)
            {
                if (items[i, j].GetGameObject() != null && items[i, j].GetCanEat())
                {
                    if (items[i, j].GetGameObjectTagName().Equals(items[i + 1, j].GetGameObjectTagName()))
                    {
                        //Go right:	- * -
                        //			* - -
                        if (items[i + 2, j].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i + 2, j + 1].GetGameObjectTagName()))
                        {
                            // Trial swap in the copied matrix; the run is then measured from the
                            // cell the third piece moved into.
                            Cookie tempCookie = items[i + 2, j + 1];
                            items[i + 2, j + 1] = items[i + 2, j];
                            items[i + 2, j] = tempCookie;
                            if (InstructAtItem(items, i + 2, j, match))
                            {
                                // Locks each live piece, then unlocks just the two swap cells
                                // (live index = wrapped index - 2), so only the taught move can be
                                // made.
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i + 2 - 2, j + 1 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i + 2 - 2, j - 2].DisableSelect(false);
                                DisplayItemOnBlur(i + 2 - 2, j + 1 - 2);
                                DisplayItemOnBlur(i + 2 - 2, j - 2);
                                // Both swap cells are animated as well as raised, and
                                // HideInstruction later stops the animation through
                                // UnDisplayItemOnBlur.
                                HandleSuggestSwapItem(items[i + 2, j + 1]);
                                HandleSuggestSwapItem(items[i + 2, j]);
                                // The arrow is placed arrowDelta above a piece next to the swap.
                                arrowPosition = (items[i, j].GetGameObject().transform.position + arrowDelta);
                                // The side test uses InitGamePlay.col, the live width, plus 2 for
                                // the wrap offset. Example: with 8 live columns the threshold is
                                // 6, so wrapped column 5 (live column 3) gets the right-hand
                                // dialog and wrapped column 6 the left-hand one.
                                if (j < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            // Undoes the trial swap so the next pattern sees the matrix as it was.
                            items[i + 2, j] = items[i + 2, j + 1];
                            items[i + 2, j + 1] = tempCookie;//backward move
                        }
                        //Go right:	- * -
                        //			- - *
                        if (items[i + 2, j].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i + 2, j - 1].GetGameObjectTagName()))
                        {
                            // Same trial with the third piece coming from the other side of the
                            // end cell.
                            Cookie tempCookie = items[i + 2, j - 1];
                            items[i + 2, j - 1] = items[i + 2, j];
                            items[i + 2, j] = tempCookie;
                            if (InstructAtItem(items, i + 2, j, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i + 2 - 2, j - 1 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i + 2 - 2, j - 2].DisableSelect(false);
                                DisplayItemOnBlur(i + 2 - 2, j - 1 - 2);
                                DisplayItemOnBlur(i + 2 - 2, j - 2);
                                HandleSuggestSwapItem(items[i + 2, j - 1]);
                                HandleSuggestSwapItem(items[i + 2, j]);
                                arrowPosition = (items[i, j].GetGameObject().transform.position + arrowDelta);
                                if (j < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i + 2, j] = items[i + 2, j - 1];
                            items[i + 2, j - 1] = tempCookie;//backward move
                        }
                        //Go right:	* - - *
                        if (items[i + 2, j].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i + 3, j].GetGameObjectTagName()))
                        {
                            // Third piece from two cells past the pair: swapping it with the end
                            // cell completes a line of three.
                            Cookie tempCookie = items[i + 3, j];
                            items[i + 3, j] = items[i + 2, j];
                            items[i + 2, j] = tempCookie;
                            if (InstructAtItem(items, i + 2, j, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i + 3 - 2, j - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i + 2 - 2, j - 2].DisableSelect(false);
                                DisplayItemOnBlur(i + 3 - 2, j - 2);
                                DisplayItemOnBlur(i + 2 - 2, j - 2);
                                HandleSuggestSwapItem(items[i + 3, j]);
                                HandleSuggestSwapItem(items[i + 2, j]);
                                arrowPosition = (items[i, j].GetGameObject().transform.position + arrowDelta);
                                if (j < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i + 2, j] = items[i + 3, j];
                            items[i + 3, j] = tempCookie;//backward move
                        }
                        //Go left:	- - *
                        //			* - -
                        if (items[i - 1, j].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i - 1, j + 1].GetGameObjectTagName()))
                        {
                            // Patterns at the other end of the pair move a piece into the cell
                            // before i, and the arrow then points at that cell.
                            Cookie tempCookie = items[i - 1, j + 1];
                            items[i - 1, j + 1] = items[i - 1, j];
                            items[i - 1, j] = tempCookie;
                            if (InstructAtItem(items, i - 1, j, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i - 1 - 2, j + 1 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i - 1 - 2, j - 2].DisableSelect(false);
                                DisplayItemOnBlur(i - 1 - 2, j + 1 - 2);
                                DisplayItemOnBlur(i - 1 - 2, j - 2);
                                HandleSuggestSwapItem(items[i - 1, j + 1]);
                                HandleSuggestSwapItem(items[i - 1, j]);
                                // After the trial swap this cell holds the piece that moved in,
                                // which is where the arrow points.
                                arrowPosition = (items[i - 1, j].GetGameObject().transform.position + arrowDelta);
                                if (j < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i - 1, j] = items[i - 1, j + 1];
                            items[i - 1, j + 1] = tempCookie;//backward move
                        }
                        //Go left:	- - *
                        //			- * -
                        if (items[i - 1, j].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i - 1, j - 1].GetGameObjectTagName()))
                        {
                            Cookie tempCookie = items[i - 1, j - 1];
                            items[i - 1, j - 1] = items[i - 1, j];
                            items[i - 1, j] = tempCookie;
                            if (InstructAtItem(items, i - 1, j, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i - 1 - 2, j - 1 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i - 1 - 2, j - 2].DisableSelect(false);
                                DisplayItemOnBlur(i - 1 - 2, j - 1 - 2);
                                DisplayItemOnBlur(i - 1 - 2, j - 2);
                                HandleSuggestSwapItem(items[i - 1, j - 1]);
                                HandleSuggestSwapItem(items[i - 1, j]);
                                arrowPosition = (items[i - 1, j].GetGameObject().transform.position + arrowDelta);
                                if (j < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i - 1, j] = items[i - 1, j - 1];
                            items[i - 1, j - 1] = tempCookie;//backward move
                        }
                        //Go left:	* - - *
                        if (items[i - 1, j].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i - 2, j].GetGameObjectTagName()))
                        {
                            // Third piece from two cells before the pair, swapped into the cell
                            // just before it.
                            Cookie tempCookie = items[i - 2, j];
                            items[i - 2, j] = items[i - 1, j];
                            items[i - 1, j] = tempCookie;
                            if (InstructAtItem(items, i - 1, j, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i - 2 - 2, j - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i - 1 - 2, j - 2].DisableSelect(false);
                                DisplayItemOnBlur(i - 2 - 2, j - 2);
                                DisplayItemOnBlur(i - 1 - 2, j - 2);
                                HandleSuggestSwapItem(items[i - 2, j]);
                                HandleSuggestSwapItem(items[i - 1, j]);
                                arrowPosition = (items[i - 1, j].GetGameObject().transform.position + arrowDelta);
                                if (j < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i - 1, j] = items[i - 2, j];
                            items[i - 2, j] = tempCookie;//backward move
                        }
                    }
                    else
                    {
                        //Go right:	* - *
                        //			- - -
                        if (items[i + 1, j].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i + 2, j].GetGameObjectTagName()))
                        {
                            // Gap case: the middle cell (i + 1, j) is swapped with a same-tag
                            // piece beside it, and the run is measured from the middle.
                            if (items[i, j].GetGameObjectTagName().Equals(items[i + 1, j + 1].GetGameObjectTagName()))
                            {
                                Cookie tempCookie = items[i + 1, j + 1];
                                items[i + 1, j + 1] = items[i + 1, j];
                                items[i + 1, j] = tempCookie;
                                if (InstructAtItem(items, i + 1, j, match))
                                {
                                    SetUnSelectItem(true);
                                    ItemEventHandler.itemMatrix[i + 1 - 2, j + 1 - 2].DisableSelect(false);
                                    ItemEventHandler.itemMatrix[i + 1 - 2, j - 2].DisableSelect(false);
                                    DisplayItemOnBlur(i + 1 - 2, j + 1 - 2);
                                    DisplayItemOnBlur(i + 1 - 2, j - 2);
                                    HandleSuggestSwapItem(items[i + 1, j + 1]);
                                    HandleSuggestSwapItem(items[i + 1, j]);
                                    arrowPosition = (items[i, j].GetGameObject().transform.position + arrowDelta);
                                    if (j < InitGamePlay.col / 2 + 2)
                                    {
                                        instructDlgPosition = instructDlgPosRight;
                                        instructPeoplePosition = instructPeoplePosRight;
                                    }
                                    else
                                    {
                                        instructDlgPosition = instructDlgPosLeft;
                                        instructPeoplePosition = instructPeoplePosLeft;
                                    }
                                    return true;
                                }
                                items[i + 1, j] = items[i + 1, j + 1];
                                items[i + 1, j + 1] = tempCookie;//backward move
                            }
                            //Go right:	- - -
                            //			* - *
                            if (items[i, j].GetGameObjectTagName().Equals(items[i + 1, j - 1].GetGameObjectTagName()))
                            {
                                // Other side of the gap; tried even after the first side failed
                                // its size check.
                                Cookie tempCookie = items[i + 1, j - 1];
                                items[i + 1, j - 1] = items[i + 1, j];
                                items[i + 1, j] = tempCookie;
                                if (InstructAtItem(items, i + 1, j, match))
                                {
                                    SetUnSelectItem(true);
                                    ItemEventHandler.itemMatrix[i + 1 - 2, j - 1 - 2].DisableSelect(false);
                                    ItemEventHandler.itemMatrix[i + 1 - 2, j - 2].DisableSelect(false);
                                    DisplayItemOnBlur(i + 1 - 2, j - 1 - 2);
                                    DisplayItemOnBlur(i + 1 - 2, j - 2);
                                    HandleSuggestSwapItem(items[i + 1, j - 1]);
                                    HandleSuggestSwapItem(items[i + 1, j]);
                                    arrowPosition = (items[i, j].GetGameObject().transform.position + arrowDelta);
                                    if (j < InitGamePlay.col / 2 + 2)
                                    {
                                        instructDlgPosition = instructDlgPosRight;
                                        instructPeoplePosition = instructPeoplePosRight;
                                    }
                                    else
                                    {
                                        instructDlgPosition = instructDlgPosLeft;
                                        instructPeoplePosition = instructPeoplePosLeft;
                                    }
                                    return true;
                                }
                                items[i + 1, j] = items[i + 1, j - 1];
                                items[i + 1, j - 1] = tempCookie;//backward move
                            }
                        }
                    }
                }
            }
        }

        // Second pass: pairs along the second index, scanning row by row.
        for (int i = 2; i < (row - 2); i++)
        {
            for (int j = 2; j < (col - 2); j++)
            {
                if (items[i, j].GetGameObject() != null && items[i, j].GetCanEat())
                {
                    if (items[i, j].GetGameObjectTagName().Equals(items[i, j + 1].GetGameObjectTagName()))
                    {
                        //Go up:	- * - -
                        //			* - - -
                        if (items[i, j + 2].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i + 1, j + 2].GetGameObjectTagName()))
                        {
                            Cookie tempCookie = items[i + 1, j + 2];
                            items[i + 1, j + 2] = items[i, j + 2];
                            items[i, j + 2] = tempCookie;
                            // The run is measured from the end cell (i, j + 2), which now holds
                            // the moved piece.
                            if (InstructAtItem(items, i, j + 2, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i + 1 - 2, j + 2 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i - 2, j + 2 - 2].DisableSelect(false);
                                DisplayItemOnBlur(i + 1 - 2, j + 2 - 2);
                                DisplayItemOnBlur(i - 2, j + 2 - 2);
                                HandleSuggestSwapItem(items[i + 1, j + 2]);
                                HandleSuggestSwapItem(items[i, j + 2]);
                                arrowPosition = (items[i + 1, j + 2].GetGameObject().transform.position + arrowDelta);
                                // In this pass the side test uses j + 1 rather than the swapped
                                // column.
                                if ((j + 1) < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            // Undo the trial swap before the next pattern.
                            items[i, j + 2] = items[i + 1, j + 2];
                            items[i + 1, j + 2] = tempCookie;//backward move
                        }
                        //Go up:	- - * -
                        //			- - - *
                        if (items[i, j + 2].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i - 1, j + 2].GetGameObjectTagName()))
                        {
                            Cookie tempCookie = items[i - 1, j + 2];
                            items[i - 1, j + 2] = items[i, j + 2];
                            items[i, j + 2] = tempCookie;
                            if (InstructAtItem(items, i, j + 2, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i - 1 - 2, j + 2 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i - 2, j + 2 - 2].DisableSelect(false);
                                DisplayItemOnBlur(i - 1 - 2, j + 2 - 2);
                                DisplayItemOnBlur(i - 2, j + 2 - 2);
                                HandleSuggestSwapItem(items[i - 1, j + 2]);
                                HandleSuggestSwapItem(items[i, j + 2]);
                                arrowPosition = (items[i, j + 2].GetGameObject().transform.position + arrowDelta);
                                if ((j + 1) < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i, j + 2] = items[i - 1, j + 2];
                            items[i - 1, j + 2] = tempCookie;//backward move
                        }
                        //Go up:	- - - -
                        //			- * - -
                        ///		    . . . .
                        ///         - - * -
                        if (items[i, j + 2].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i, j + 3].GetGameObjectTagName()))
                        {
                            // Third piece from three cells along: swapping (i, j + 3) into (i, j +
                            // 2) completes the line.
                            Cookie tempCookie = items[i, j + 3];
                            items[i, j + 3] = items[i, j + 2];
                            items[i, j + 2] = tempCookie;
                            if (InstructAtItem(items, i, j + 2, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i - 2, j + 3 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i - 2, j + 2 - 2].DisableSelect(false);
                                DisplayItemOnBlur(i - 2, j + 3 - 2);
                                DisplayItemOnBlur(i - 2, j + 2 - 2);
                                HandleSuggestSwapItem(items[i, j + 3]);
                                HandleSuggestSwapItem(items[i, j + 2]);
                                arrowPosition = (items[i, j + 3].GetGameObject().transform.position + arrowDelta);
                                if ((j + 1) < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i, j + 2] = items[i, j + 3];
                            items[i, j + 3] = tempCookie;//backward move
                        }
                        //Go down:	* - - -
                        //			- - * -
                        if (items[i, j - 1].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i + 1, j - 1].GetGameObjectTagName()))
                        {
                            // Patterns at the start of the pair move a piece into (i, j - 1).
                            Cookie tempCookie = items[i + 1, j - 1];
                            items[i + 1, j - 1] = items[i, j - 1];
                            items[i, j - 1] = tempCookie;
                            if (InstructAtItem(items, i, j - 1, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i + 1 - 2, j - 1 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i - 2, j - 1 - 2].DisableSelect(false);
                                DisplayItemOnBlur(i + 1 - 2, j - 1 - 2);
                                DisplayItemOnBlur(i - 2, j - 1 - 2);
                                HandleSuggestSwapItem(items[i + 1, j - 1]);
                                HandleSuggestSwapItem(items[i, j - 1]);
                                arrowPosition = (items[i + 1, j - 1].GetGameObject().transform.position + arrowDelta);
                                // Patterns on this side test j - 1 for the dialog side.
                                if ((j - 1) < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i, j - 1] = items[i + 1, j - 1];
                            items[i + 1, j - 1] = tempCookie;//backward move
                        }
                        //Go down:	- - - -*
                        //			- - - -
                        if (items[i, j - 1].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i - 1, j - 1].GetGameObjectTagName()))
                        {
                            Cookie tempCookie = items[i - 1, j - 1];
                            items[i - 1, j - 1] = items[i, j - 1];
                            items[i, j - 1] = tempCookie;
                            if (InstructAtItem(items, i, j - 1, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i - 1 - 2, j - 1 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i - 2, j - 1 - 2].DisableSelect(false);
                                DisplayItemOnBlur(i - 1 - 2, j - 1 - 2);
                                DisplayItemOnBlur(i - 2, j - 1 - 2);
                                HandleSuggestSwapItem(items[i - 1, j - 1]);
                                HandleSuggestSwapItem(items[i, j - 1]);
                                arrowPosition = (items[i, j - 1].GetGameObject().transform.position + arrowDelta);
                                if ((j - 1) < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i, j - 1] = items[i - 1, j - 1];
                            items[i - 1, j - 1] = tempCookie;//backward move
                        }
                        //Go down:	* - - - 
                        if (items[i, j - 1].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i, j - 2].GetGameObjectTagName()))
                        {
                            // Third piece from (i, j - 2), swapped into the cell just before the
                            // pair.
                            Cookie tempCookie = items[i, j - 2];
                            items[i, j - 2] = items[i, j - 1];
                            items[i, j - 1] = tempCookie;
                            if (InstructAtItem(items, i, j - 1, match))
                            {
                                SetUnSelectItem(true);
                                ItemEventHandler.itemMatrix[i - 2, j - 2 - 2].DisableSelect(false);
                                ItemEventHandler.itemMatrix[i - 2, j - 1 - 2].DisableSelect(false);
                                DisplayItemOnBlur(i - 2, j - 2 - 2);
                                DisplayItemOnBlur(i - 2, j - 1 - 2);
                                HandleSuggestSwapItem(items[i, j - 2]);
                                HandleSuggestSwapItem(items[i, j - 1]);
                                arrowPosition = (items[i, j - 2].GetGameObject().transform.position + arrowDelta);
                                if ((j - 1) < InitGamePlay.col / 2 + 2)
                                {
                                    instructDlgPosition = instructDlgPosRight;
                                    instructPeoplePosition = instructPeoplePosRight;
                                }
                                else
                                {
                                    instructDlgPosition = instructDlgPosLeft;
                                    instructPeoplePosition = instructPeoplePosLeft;
                                }
                                return true;
                            }
                            items[i, j - 1] = items[i, j - 2];
                            items[i, j - 2] = tempCookie;//backward move
                        }
                    }
                    else
                    {
                        //Go up:	* - *
                        //			- - -
                        if (items[i, j + 1].GetCanSwap() && items[i, j].GetGameObjectTagName().Equals(items[i, j + 2].GetGameObjectTagName()))
                        {
                            // Gap case of the second pass: the middle cell (i, j + 1) is filled
                            // from the next or previous row.
                            if (items[i, j].GetGameObjectTagName().Equals(items[i + 1, j + 1].GetGameObjectTagName()))
                            {
                                Cookie tempCookie = items[i + 1, j + 1];
                                items[i + 1, j + 1] = items[i, j + 1];
                                items[i, j + 1] = tempCookie;
                                if (InstructAtItem(items, i, j + 1, match))
                                {
                                    SetUnSelectItem(true);
                                    ItemEventHandler.itemMatrix[i + 1 - 2, j + 1 - 2].DisableSelect(false);
                                    ItemEventHandler.itemMatrix[i - 2, j + 1 - 2].DisableSelect(false);
                                    DisplayItemOnBlur(i + 1 - 2, j + 1 - 2);
                                    DisplayItemOnBlur(i - 2, j + 1 - 2);
                                    HandleSuggestSwapItem(items[i + 1, j + 1]);
                                    HandleSuggestSwapItem(items[i, j + 1]);
                                    arrowPosition = (items[i + 1, j + 1].GetGameObject().transform.position + arrowDelta);
                                    if ((j + 1) < InitGamePlay.col / 2 + 2)
                                    {
                                        instructDlgPosition = instructDlgPosRight;
                                        instructPeoplePosition = instructPeoplePosRight;
                                    }
                                    else
                                    {
                                        instructDlgPosition = instructDlgPosLeft;
                                        instructPeoplePosition = instructPeoplePosLeft;
                                    }
                                    return true;
                                }
                                items[i, j + 1] = items[i + 1, j + 1];
                                items[i + 1, j + 1] = tempCookie;//backward move
                            }
                            //Go up:	- - -
                            //			* - *
                            if (items[i, j].GetGameObjectTagName().Equals(items[i - 1, j + 1].GetGameObjectTagName()))
                            {
                                Cookie tempCookie = items[i - 1, j + 1];
                                items[i - 1, j + 1] = items[i, j + 1];
                                items[i, j + 1] = tempCookie;
                                if (InstructAtItem(items, i, j + 1, match))
                                {
                                    SetUnSelectItem(true);
                                    ItemEventHandler.itemMatrix[i - 1 - 2, j + 1 - 2].DisableSelect(false);
                                    ItemEventHandler.itemMatrix[i - 2, j + 1 - 2].DisableSelect(false);
                                    DisplayItemOnBlur(i - 1 - 2, j + 1 - 2);
                                    DisplayItemOnBlur(i - 2, j + 1 - 2);
                                    HandleSuggestSwapItem(items[i - 1, j + 1]);
                                    HandleSuggestSwapItem(items[i, j + 1]);
                                    arrowPosition = (items[i, j + 1].GetGameObject().transform.position + arrowDelta);
                                    if ((j + 1) < InitGamePlay.col / 2 + 2)
                                    {
                                        instructDlgPosition = instructDlgPosRight;
                                        instructPeoplePosition = instructPeoplePosRight;
                                    }
                                    else
                                    {
                                        instructDlgPosition = instructDlgPosLeft;
                                        instructPeoplePosition = instructPeoplePosLeft;
                                    }
                                    return true;
                                }
                                items[i, j + 1] = items[i - 1, j + 1];
                                items[i - 1, j + 1] = tempCookie;//backward move
                            }
                        }
                    }
                }
            }
        }
        // No pattern reached the requested size; the matrix is back as it was given.
        return false;
    }

    /// <summary>
    /// Opens at most one swap tutorial per call, the first not yet done in the order match 3, match
    /// 4, match 6, match 5; later ones wait even when their pattern is on the board. When
    /// InstructSwap finds a move the flag is set, the popup opens with that tutorial's number and
    /// the PlayerPrefs key is saved; when none is found nothing changes and a later call tries
    /// again. Exceptions are logged and swallowed.
    /// </summary>
    public void CheckToInstruct()
    {
        try
        {
            // A tutorial only starts during play, before a win or a loss, and while no other
            // tutorial is open.
            if (GamePlayController.isPlay && !GamePlayController.isFail && !GamePlayController.isWin && !instructing)
            {
                //Match 3
                if (!instructMatch3)
                {
                    // A fresh wrapped copy for each search, since InstructSwap leaves its trial
                    // swap in the matrix it is given.
                    Cookie[,] clone = ItemHandler.CloneToWrapMatrix(ItemEventHandler.itemMatrix);
                    int row = clone.GetLength(0);
                    int col = clone.GetLength(1);
                    if (InstructSwap(clone, row, col, MATCH3_INDEX))
                    {
                        instructMatch3 = true;
                        instructing = true;
                        // Popup numbers go 0 for match 3, 1 for match 4, 3 for match 6, 2 for
                        // match 5 and 4 for the cookie lesson.
                        PopupController.popup.PopupInstruction(instructDlgPosition, instructPeoplePosition, arrowPosition, 0, true);
                        PlayerPrefs.SetString(MATCH3_KEY, "true");
                    }
                }
                //Match 4
                else if (!instructMatch4)
                {
                    // Reached only once the match-3 flag is true.
                    Cookie[,] clone = ItemHandler.CloneToWrapMatrix(ItemEventHandler.itemMatrix);
                    int row = clone.GetLength(0);
                    int col = clone.GetLength(1);
                    if (InstructSwap(clone, row, col, MATCH4_INDEX))
                    {
                        instructMatch4 = true;
                        instructing = true;
                        PopupController.popup.PopupInstruction(instructDlgPosition, instructPeoplePosition, arrowPosition, 1, true);
                        // Saved only after the popup opens, so a lesson whose move never appeared
                        // is offered again on later levels.
                        PlayerPrefs.SetString(MATCH4_KEY, "true");
                    }
                }
                //Match 6
                else if (!instructMatch6)
                {
                    // The match-6 lesson comes before match 5, matching the levels InitInstruction
                    // assigns them, 3 and 4.
                    Cookie[,] clone = ItemHandler.CloneToWrapMatrix(ItemEventHandler.itemMatrix);
                    int row = clone.GetLength(0);
                    int col = clone.GetLength(1);
                    if (InstructSwap(clone, row, col, MATCH6_INDEX))
                    {
                        instructMatch6 = true;
                        instructing = true;
                        PopupController.popup.PopupInstruction(instructDlgPosition, instructPeoplePosition, arrowPosition, 3, true);
                        PlayerPrefs.SetString(MATCH6_KEY, "true");
                    }
                }
                //Match 5
                else if (!instructMatch5)
                {
                    Cookie[,] clone = ItemHandler.CloneToWrapMatrix(ItemEventHandler.itemMatrix);
                    int row = clone.GetLength(0);
                    int col = clone.GetLength(1);
                    if (InstructSwap(clone, row, col, MATCH5_INDEX))
                    {
                        instructMatch5 = true;
                        instructing = true;
                        PopupController.popup.PopupInstruction(instructDlgPosition, instructPeoplePosition, arrowPosition, 2, true);
                        // Saved after a successful popup, as for the other lessons.
                        PlayerPrefs.SetString(MATCH5_KEY, "true");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// true disables selection on each live piece, false enables it again, over InitGamePlay.row by
    /// InitGamePlay.col cells of ItemEventHandler.itemMatrix.
    /// </summary>
    private void SetUnSelectItem(bool val)
    {
        for (int i = 0; i < InitGamePlay.row; i++)
        {
            for (int j = 0; j < InitGamePlay.col; j++)
            {
                ItemEventHandler.itemMatrix[i, j].DisableSelect(val);
            }
        }
    }

    /// <summary>
    /// Closes a swap tutorial: restores each recorded cell to piece order 3 and its cell order,
    /// empties the list, unlocks every piece and hides the popup. It does nothing when no tutorial
    /// is open, so a second call is harmless.
    /// </summary>
    public void HideInstruction()
    {
        if (instructing)
        {
            // Cleared first so Update and CheckToInstruct may run again once this returns.
            instructing = false;
            for (int i = 0; i < instructedItemList.Count; i++)
            {
                Vector2 v = instructedItemList[i];
                // Coordinates were stored as floats in a Vector2; rounding recovers the integers.
                int rowIndex = Mathf.RoundToInt(v.x);
                int colIndex = Mathf.RoundToInt(v.y);
                // A cell listed twice, such as a cross centre, is simply restored twice.
                UnDisplayItemOnBlur(rowIndex, colIndex, orderLayerItem);
            }
            instructedItemList.Clear();
            // Runs after the restore loop, so pieces raised for the tutorial are unlocked along
            // with the rest.
            SetUnSelectItem(false);
            PopupController.popup.HideInstruction();
        }
    }

    /// <summary>
    /// Shows the cookie tutorial on the first Cookie.cookie piece found scanning rows then columns
    /// of the live board, lifting it, placing the arrow above it and saving MOVE_MELLANIA_KEY. If
    /// the board has no such piece nothing changes and a later call may try again.
    /// </summary>
    public void InstructMoveMellaNia()
    {
        try
        {
            if (GamePlayController.isPlay && !instructing && !instructMoveMellaNia)
            {
                for (int i = 0; i < InitGamePlay.row; i++)
                {
                    for (int j = 0; j < InitGamePlay.col; j++)
                    {
                        if (ItemEventHandler.itemMatrix[i, j].GetItemType().Equals(Cookie.cookie))
                        {
                            instructMoveMellaNia = true;
                            // instructingMoveMellaNia routes the close to Update's "0" button
                            // check, instructing blocks hints and other tutorials meanwhile.
                            instructingMoveMellaNia = true;
                            instructing = true;
                            // These are live-board indices already, so no offset is subtracted.
                            DisplayItemOnBlur(i, j);
                            arrowPosition = (ItemEventHandler.itemMatrix[i, j].GetGameObject().transform.position + arrowDelta);
                            // The live board is indexed directly here, so the side threshold is
                            // col / 2 with no +2; for example, with 8 columns, column 3 gets the
                            // right-hand dialog and column 4 the left-hand one.
                            if (j < InitGamePlay.col / 2)
                            {
                                instructDlgPosition = instructDlgPosRight;
                                instructPeoplePosition = instructPeoplePosRight;
                            }
                            else
                            {
                                instructDlgPosition = instructDlgPosLeft;
                                instructPeoplePosition = instructPeoplePosLeft;
                            }
                            PopupController.popup.PopupInstruction(instructDlgPosition, instructPeoplePosition, arrowPosition, 4, true);
                            PlayerPrefs.SetString(MOVE_MELLANIA_KEY, "true");
                            // Leaves only the column loop; the check after it stops the row loop.
                            break;
                        }
                    }
                    // Set inside the inner loop only when a cookie piece was found, so this stops
                    // the row scan at that point.
                    if (instructing)
                    {
                        break;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Closes the cookie-star tutorial when Update sees the "0" button released. The first
    /// Cookie.cookie piece goes back to order 5, above normal pieces at 3, rather than to the
    /// normal item order, and the raised-cell list is emptied.
    /// </summary>
    private void HideInstructMoveMellaNia()
    {
        try
        {
            // State is only reset when a Cookie.cookie piece is found on the board; with none
            // found, instructing stays true and the popup stays open.
            if (instructing)
            {
                for (int i = 0; i < InitGamePlay.row; i++)
                {
                    for (int j = 0; j < InitGamePlay.col; j++)
                    {
                        // The first cookie piece in the same scan order as InstructMoveMellaNia is
                        // the one that was raised, as long as the pieces have not moved.
                        if (ItemEventHandler.itemMatrix[i, j].GetItemType().Equals(Cookie.cookie))
                        {
                            instructing = false;
                            instructingMoveMellaNia = false;
                            // Only this one cell was raised by InstructMoveMellaNia, so clearing
                            // the list after restoring it leaves no entries behind.
                            UnDisplayItemOnBlur(i, j, orderLayerMellaNia);
                            instructedItemList.Clear();
                            PopupController.popup.HideInstruction();
                            break;
                        }
                    }
                    // instructing became false inside the inner loop, so this ends the row scan as
                    // well.
                    if (!instructing)
                    {
                        break;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

}//end class
