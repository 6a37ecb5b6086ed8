/*
 * Tests game rules outside a loaded board: SupportController's swap hint on boards built in
 * memory, and whether a challenge win asks for a rating. The rating depends on the start-up
 * status, the saved rating flag, the passed-level count and the remote rate URL and condition. The
 * rating cases go through Game.Level and a full win, and they set the VGLib values after launch
 * because Launch replaces VGLib.vgLib.
 */
using System.Linq;
using mellania.models;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// A piece board from rows of tokens: colour tags, or medal, boom and thunder.
    /// </summary>
    static Cookie[,] Board(params string[] rows)
    {
        // Rows are split on single spaces, and the first row sets the column count, so every row
        // needs the same number of tokens.
        string[][] tokens = rows.Select(row => row.Split(' ')).ToArray();
        Cookie[,] items = new Cookie[tokens.Length, tokens[0].Length];
        for (int i = 0; i < tokens.Length; i++)
        {
            for (int j = 0; j < tokens[i].Length; j++)
            {
                // Each piece gets an Animator so hints can be read back. Medal, boom and thunder
                // keep their own kind, and any other token becomes a normal piece with that colour
                // tag.
                GameObject piece = new GameObject(tokens[i][j]);
                piece.tag = tokens[i][j];
                piece.AddComponent<Animator>();
                string kind = new[] { Cookie.medal, Cookie.boom, Cookie.thunder }.Contains(tokens[i][j]) ? tokens[i][j] : Cookie.normal;
                items[i, j] = new Cookie(kind, piece);
            }
        }
        return items;
    }

    static string[] Hinted(Cookie[,] items)
    {
        // Cast walks the array row by row, so hinted tags come out in board order.
        return items.Cast<Cookie>().Where(item => item.GetGameObject().GetComponent<Animator>().GetBool("isCollect"))
            .Select(item => item.GetGameObjectTagName()).ToArray();
    }

    [Fact]
    public void HintPrefersMagicThenABoomThunderPairThenAPlainSwap()
    {
        // No level is loaded, and each board goes straight to SuggestSwap.
        Engine.Reset();
        SupportController support = new GameObject("Support").AddComponent<SupportController>();

        // A medal next to a blue piece is hinted before the adjacent boom and thunder pair.
        // Without the medal the pair wins. With neither, red at [1,1] and green at [2,1] are
        // hinted, since that swap makes red red red in the bottom row.
        Cookie[,] magic = Board("green red blue medal", "boom thunder blue yellow", "red green red yellow");
        Assert.True(support.SuggestSwap(magic));
        Assert.Equal(new[] { "blue", "medal" }, Hinted(magic));

        Cookie[,] pair = Board("green red blue green", "boom thunder blue yellow", "red green red yellow");
        Assert.True(support.SuggestSwap(pair));
        Assert.Equal(new[] { "boom", "thunder" }, Hinted(pair));

        Cookie[,] plain = Board("green yellow blue green", "yellow red blue yellow", "red green red yellow");
        Assert.True(support.SuggestSwap(plain));
        Assert.Equal(new[] { "red", "green" }, Hinted(plain));
        Assert.True(plain[1, 1].GetIsHint());

        // A 2x2 board with no move returns false and hints nothing.
        Cookie[,] none = Board("green yellow", "red blue");
        Assert.False(support.SuggestSwap(none));
        Assert.Empty(Hinted(none));
    }

    /// <summary>
    /// Wins the challenge level once with these prefs and remote settings; true when the rate
    /// dialog shows instead of the win dialog.
    /// </summary>
    static bool WinAsksForRating(string status, int rated, int passed, string condition, string url = "http://localhost/rate")
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString(MenuController.STARTUP_APP_STATUS_KEY, status);
        PlayerPrefs.SetInt(CoinManager.KEY_RATE, rated);
        PlayerPrefs.SetInt("PASSED_NUMBER_KEY", passed);
        Game.Level(InitGamePlay.CHALLENGE, "1_Level0", true);
        VGLib.vgLib.RateURL = url;
        VGLib.vgLib.dataInfo.number_level_passed_to_rate.rate_condition = condition;
        GamePlayController game = Game.Find<GamePlayController>();
        game.LoadGameCompleteDlg();
        Engine.Run(3f);
        // Exactly one of the rate and win dialogs must be up after 3 s.
        Assert.NotEqual(game.rateDlg.activeSelf, game.gameCompleteDlg.activeSelf);
        return game.rateDlg.activeSelf;
    }

    [Fact]
    public void RatePromptFollowsTheLaunchTheRatingTheCountAndTheUrl()
    {
        string more = MenuController.STARTUP_APP_STATUS_MORE;
        // A FIRST launch never asks and leaves the count at 9, and a saved rating of 1 never asks.
        // With condition 3, 2 passed makes this the third win and asks, while 1 passed does not
        // and the count becomes 2. With an empty URL nothing is asked even on the tenth win, and
        // the count becomes 10.
        Assert.False(WinAsksForRating(MenuController.STARTUP_APP_STATUS_FIRST, 0, 9, ""));
        Assert.Equal(9, PlayerPrefs.GetInt("PASSED_NUMBER_KEY", -1));
        Assert.False(WinAsksForRating(more, 1, 9, ""));
        Assert.True(WinAsksForRating(more, 0, 2, "3"));
        Assert.False(WinAsksForRating(more, 0, 1, "3"));
        Assert.Equal(2, PlayerPrefs.GetInt("PASSED_NUMBER_KEY", -1));
        Assert.False(WinAsksForRating(more, 0, 9, "", ""));
        Assert.Equal(10, PlayerPrefs.GetInt("PASSED_NUMBER_KEY", -1));

        // Condition 1 asks on this win. After the rate dialog is hidden by hand, a second win in
        // the same scene shows the win dialog instead.
        Assert.True(WinAsksForRating(more, 0, 5, "1"));
        GamePlayController game = Game.Find<GamePlayController>();
        game.rateDlg.SetActive(false);
        game.LoadGameCompleteDlg();
        Engine.Run(3f);
        Assert.False(game.rateDlg.activeSelf);
        Assert.True(game.gameCompleteDlg.activeSelf);
    }
}
