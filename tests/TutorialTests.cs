/*
 * Checks the tutorials that levels open with, reading the piece matrix, sprite sorting orders and
 * PopupController's instruction dialogs. A tutorial raises the pieces it teaches to a higher
 * sorting order and marks the other pieces selected. Each tutorial shown stores its key in
 * PlayerPrefs as "true", and a level skips tutorials whose keys are already set.
 */
using System.Linq;
using mellania.models;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static Cookie[] Pieces()
    {
        // Vacancies have no game object and are left out.
        return ItemEventHandler.itemMatrix.Cast<Cookie>().Where(piece => piece.GetGameObject() != null).ToArray();
    }

    static int Order(Cookie piece)
    {
        return piece.GetGameObject().GetComponent<SpriteRenderer>().sortingOrder;
    }

    [Fact]
    public void ArcadeLevelOneTeachesAMatch3SwapUntilHidden()
    {
        Game.Level(InitGamePlay.ARCADE, "1_Level0");
        PopupController popup = PopupController.popup;
        Assert.True(SupportController.support.instructing);
        Assert.True(popup.instructionDlgs[0].activeSelf);
        Assert.True(popup.blur.activeSelf);
        Assert.True(popup.arrow.activeSelf);
        // Exactly two pieces stay unselected at order 7, and four pieces in all sit at 7.
        Cookie[] unlocked = Pieces().Where(piece => !piece.GetSelected()).ToArray();
        Assert.Equal(2, unlocked.Length);
        Assert.All(unlocked, piece => Assert.Equal(7, Order(piece)));
        Assert.Equal(4, Pieces().Count(piece => Order(piece) == 7));
        Assert.Equal("true", PlayerPrefs.GetString("MATCH3_KEY", ""));

        // Hiding clears every selection and puts all pieces back at order 3.
        Program.Execute("click SupportController.HideInstruction");
        Assert.False(SupportController.support.instructing);
        Assert.All(Pieces(), piece => Assert.False(piece.GetSelected()));
        Assert.All(Pieces(), piece => Assert.Equal(3, Order(piece)));
        Assert.False(popup.instructionDlgs[0].activeSelf);
        Assert.False(popup.blur.activeSelf);
    }

    [Fact]
    public void CookieStarTutorialShowsOnTheCookieAndClosesOnButton0()
    {
        Game.Level(InitGamePlay.CHALLENGE, "1_Level0");
        Cookie cookie = ItemEventHandler.itemMatrix[1, 5];
        Assert.True(PopupController.popup.instructionDlgs[4].activeSelf);
        // The cookie at [1,5] is raised to 7, above its own cell at 6. The tutorial still holds
        // after 1 s, and button 0 ends it, dropping the cookie to 5.
        Assert.Equal(7, Order(cookie));
        Assert.Equal(6, CellEventHandler.cellMatrix[1, 5].GetGameObject().GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal("true", PlayerPrefs.GetString("MOVE_MELLANIA_KEY", ""));
        Engine.Run(1f);
        Assert.True(SupportController.support.instructing);

        Engine.PressButton("0");
        Engine.Frame();
        Assert.False(SupportController.support.instructing);
        Assert.Equal(5, Order(cookie));
        Assert.False(PopupController.popup.instructionDlgs[4].activeSelf);
        Assert.False(PopupController.popup.blur.activeSelf);
    }

    [Fact]
    public void LaterLevelsTeachWhatTheSavedKeysHaveNotMarkedShown()
    {
        // test_level5 first teaches match-4 on dialog 1 and saves MATCH4_KEY.
        Game.Level(InitGamePlay.ARCADE, "test_level5");
        Assert.True(PopupController.popup.instructionDlgs[1].activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("MATCH4_KEY", ""));

        // With MATCH4 saved and MATCH5 and MATCH6 marked, the next run skips to dialog 4. Once
        // that run has stored its key too, the third run teaches nothing.
        PlayerPrefs.SetString("MATCH5_KEY", "true");
        PlayerPrefs.SetString("MATCH6_KEY", "true");
        Game.Level(InitGamePlay.ARCADE, "test_level5", true);
        Assert.False(PopupController.popup.instructionDlgs[1].activeSelf);
        Assert.True(PopupController.popup.instructionDlgs[4].activeSelf);

        Game.Level(InitGamePlay.ARCADE, "test_level5", true);
        Assert.False(SupportController.support.instructing);
    }
}
