/*
 * Drives the GamePlay scene through Game.Level and Game.Launch and checks the board built from a
 * map file, the pause rules, the scene changes from the result buttons, the win, rate and failure
 * dialogs, the idle hint, bonus time per mode, the fps text and the particle sorting orders. Every
 * test starts a fresh launch, which resets the engine, clears prefs unless they are kept and
 * resets the static play flags, so no test depends on another. Timing is checked by moving the
 * simulated clock with Engine.Run and Engine.Frame, and audio, ads and VGLib calls are checked
 * through the lines they leave in Engine.log.
 */
using mellania;
using mellania.models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Finds the child named by border under the cell at row i, column j and reports whether its
    /// renderer is enabled. cellMatrix is only filled once a level has loaded, so call this after
    /// Game.Level.
    /// </summary>
    static bool BorderShown(int i, int j, string border)
    {
        GameObject cell = CellEventHandler.cellMatrix[i, j].GetGameObject();
        return Common.GetChildGameObjectByName(cell, border).GetComponent<Renderer>().enabled;
    }

    /// <summary>
    /// The challenge level with its cookie-star tutorial closed by button "0".
    /// </summary>
    static GamePlayController Playing()
    {
        Game.Level(InitGamePlay.CHALLENGE, "1_Level0");
        // This level opens with the cookie-star tutorial on instruction dialog 4. The frame after
        // the press lets the game handle it, so the controller comes back in ordinary play.
        Engine.PressButton("0");
        Engine.Frame();
        return Game.Find<GamePlayController>();
    }

    [Fact]
    public void LevelStartBuildsTheBoardsShowsBordersAndBeginsPlay()
    {
        // In challenge mode, map 1_Level0 is level 1 on a board of 9 rows by 8 columns. Both
        // matrices are indexed [row, column].
        Game.Level(InitGamePlay.CHALLENGE, "1_Level0");
        Assert.Equal(1, InitGamePlay.levelConf.level);
        Assert.Equal(9, InitGamePlay.row);
        Assert.Equal(8, InitGamePlay.col);
        // Cell [0,0] is a vacancy and holds no piece object, [7,2] is a plate, [1,5] holds the
        // cookie that the tutorial points at, and [0,1] holds a piece whose tag is blue.
        Assert.Equal(Cell.vacancy, CellEventHandler.cellMatrix[0, 0].GetCellType());
        Assert.Null(ItemEventHandler.itemMatrix[0, 0].GetGameObject());
        Assert.Equal(Cell.plate, CellEventHandler.cellMatrix[7, 2].GetCellType());
        Assert.Equal(Cookie.cookie, ItemEventHandler.itemMatrix[1, 5].GetItemType());
        Assert.Equal("blue", ItemEventHandler.itemMatrix[0, 1].GetGameObjectTagName());

        // Border pieces are children of each cell. Cells next to the vacancy at [0,0] show the
        // matching corner and top pieces, [4,3] shows two corners but not the first, and the inner
        // cell [2,2] shows no top border.
        Assert.True(BorderShown(0, 0, InitGamePlay.CORNER1));
        Assert.True(BorderShown(0, 1, InitGamePlay.BORDER_CORNER1));
        Assert.True(BorderShown(0, 1, InitGamePlay.BORDER_TOP));
        Assert.True(BorderShown(4, 3, InitGamePlay.CORNER2));
        Assert.True(BorderShown(4, 3, InitGamePlay.CORNER3));
        Assert.False(BorderShown(4, 3, InitGamePlay.CORNER1));
        Assert.True(BorderShown(3, 3, InitGamePlay.BORDER_BOTTOM));
        Assert.False(BorderShown(2, 2, InitGamePlay.BORDER_TOP));

        // Challenge mode uses the plain topbar sprite. The music check stops at music_ because the
        // gameplay track is picked from several clips.
        Assert.Equal("topbar", Game.Find<TopbarController>().topbarBg.sprite.name);
        Assert.True(Game.Logged("Audio Music plays music_"));
        Assert.True(GamePlayController.isPlay);
    }

    [Theory]
    [InlineData("ARCADE", "topbar_arcade")]
    [InlineData("PUZZLE", "topbar_puzzle")]
    public void TopBarShowsTheModesBackground(string mode, string sprite)
    {
        // Arcade and puzzle load map 0_Level0, and each mode has its own topbar sprite.
        Game.Level(mode, "0_Level0");
        Assert.Equal(sprite, Game.Find<TopbarController>().topbarBg.sprite.name);
    }

    [Fact]
    public void EscapePausesAndEscapeAgainContinues()
    {
        GamePlayController game = Playing();
        Animator clock = Game.Animator(TimeController.timeController.challengeHandler.clock);
        // Escape pauses play. After one second the pause dialog sits at y 0 and the challenge
        // clock has stopped animating. The pause also asks for an interstitial and plays the click
        // sound.
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(1f);
        Assert.False(GamePlayController.isPlay);
        Assert.True(game.gamePauseDlg.activeSelf);
        Assert.Equal(0f, game.gamePauseDlg.transform.localPosition.y);
        Assert.False(clock.GetBool("isAnimation"));
        Assert.True(Game.Logged("Admob: show interstitial asked"));
        Assert.True(Game.Logged("Audio Sound plays click"));

        // A second Escape resumes play and restarts the clock. The dialog is still active a second
        // later but has moved to y -20, so the check reads its position, not activeSelf.
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(1f);
        Assert.True(GamePlayController.isPlay);
        Assert.True(clock.GetBool("isAnimation"));
        Assert.True(game.gamePauseDlg.activeSelf);
        Assert.Equal(-20f, game.gamePauseDlg.transform.localPosition.y);
    }

    [Fact]
    public void FocusLossPausesThePlay()
    {
        GamePlayController game = Playing();
        // The play stays paused after focus is lost and then regained, so the return of focus does
        // not resume it.
        Engine.Focus(false);
        Engine.Focus(true);
        Engine.Run(1f);
        Assert.False(GamePlayController.isPlay);
        Assert.True(game.gamePauseDlg.activeSelf);
    }

    [Fact]
    public void PauseIsRefusedWhileATutorialAResultOrAResetIsOn()
    {
        Game.Level(InitGamePlay.CHALLENGE, "1_Level0");
        GamePlayController game = Game.Find<GamePlayController>();
        // Button 0 has not been pressed, so the cookie-star tutorial is still open, and Escape
        // leaves play running.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(GamePlayController.isPlay);

        Engine.PressButton("0");
        Engine.Frame();
        // With the tutorial closed, setting isWin stands in for a shown result, and Escape is
        // refused again.
        GamePlayController.isWin = true;
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(GamePlayController.isPlay);

        GamePlayController.isWin = false;
        // With reseting on, even a direct call to the pause handler keeps play running and the
        // dialog hidden. The interstitial line may come from any of the three attempts, since the
        // log is only cleared at launch.
        ItemEventHandler.reseting = true;
        game.HandleGamePauseBtn();
        Assert.True(GamePlayController.isPlay);
        Assert.False(game.gamePauseDlg.activeSelf);
        Assert.True(Game.Logged("Admob: show interstitial asked"));
    }

    [Fact]
    public void ReplayHomeAndNextLevelButtonsChangeTheScene()
    {
        GamePlayController game = Playing();
        // Program.Execute runs a click by controller and method name, as the host does. Replay
        // shows the loading panel within 0.2 s and has reloaded GamePlay by 0.7 s. The old
        // controller then compares equal to null, as a destroyed Unity object does.
        Program.Execute("click GamePlayController.HandleGameReplayBtn");
        Engine.Run(0.2f);
        Assert.True(LoadingHandler.loading.processbar.transform.parent.parent.gameObject.activeSelf);
        Engine.Run(0.5f);
        Assert.Equal("GamePlay", Engine.sceneName);
        Assert.True(game == null);

        // Next level, clicked in the reloaded scene, opens MapScene with DataLoader.hasPopup set.
        Program.Execute("click GamePlayController.HandleNextLevelBtn");
        Engine.Frame();
        Assert.Equal("MapScene", Engine.sceneName);
        Assert.True(DataLoader.hasPopup);

        // Playing starts a fresh launch on a level, so the Home button can be tried from play.
        Playing();
        Program.Execute("click GamePlayController.HandleHomeBtn");
        Engine.Frame();
        Assert.Equal("Home", Engine.sceneName);
    }

    [Fact]
    public void WinShowsTheChefThenTheWinDialogWithTheLevel()
    {
        GamePlayController game = Playing();
        // A win first spawns a ChefWin clone with its voice. The clone is gone by 2.1 s while the
        // win dialog is still hidden. By 3.1 s the dialog, its share button and the level text are
        // up, and the Win Screen view is logged through VGLib.SendLogScreen.
        game.LoadGameCompleteDlg();
        Assert.NotNull(Game.Named("ChefWin(Clone)"));
        Assert.True(Game.Logged("plays level_complete_voice"));
        Engine.Run(2.1f);
        Assert.Null(Game.Named("ChefWin(Clone)"));
        Assert.False(game.gameCompleteDlg.activeSelf);
        Engine.Run(1f);
        Assert.True(game.gameCompleteDlg.activeSelf);
        Assert.True(game.shareapp.activeSelf);
        Assert.Equal("Level 1", game.gameCompleteDlg.GetComponent<WinUI>().levelText.text);
        Assert.True(Game.Logged("VGLib: screen \"Win Screen\" logged"));
    }

    [Theory]
    [InlineData("RateApp")]
    [InlineData("CloseRate")]
    public void TenthWinWithARateUrlAsksForARatingFirst(string button)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString(MenuController.STARTUP_APP_STATUS_KEY, MenuController.STARTUP_APP_STATUS_MORE);
        // With status MORE and nine passed levels in the kept prefs, this win is the tenth.
        // RateURL is set only after the launch, because Launch replaces VGLib.vgLib with a new
        // instance whose RateURL is empty.
        PlayerPrefs.SetInt("PASSED_NUMBER_KEY", 9);
        Game.Level(InitGamePlay.CHALLENGE, "1_Level0", true);
        VGLib.vgLib.RateURL = "http://localhost/rate";
        GamePlayController game = Game.Find<GamePlayController>();
        game.LoadGameCompleteDlg();
        Engine.Run(3f);
        Assert.True(game.rateDlg.activeSelf);
        Assert.False(game.gameCompleteDlg.activeSelf);
        // The passed count goes back to 0 once the rate dialog shows.
        Assert.Equal(0, PlayerPrefs.GetInt("PASSED_NUMBER_KEY", -1));

        // Either button closes the rate dialog and brings the win dialog back within 1.5 s. Only
        // RateApp sends the Game Play Rating event.
        Program.Execute("click GamePlayController." + button);
        Engine.Run(1.5f);
        Assert.False(game.rateDlg.activeSelf);
        Assert.True(game.gameCompleteDlg.activeSelf);
        Assert.Equal("Level 1", game.gameCompleteDlg.GetComponent<WinUI>().levelText.text);
        Assert.Equal(button == "RateApp", Game.Logged("VGLib: event \"Game Play Rating\""));
    }

    [Fact]
    public void FailureShowsTheChefThenTheFailureDialogAndSwapsWithInvite()
    {
        GamePlayController game = Playing();
        // A failure stops play at once and shows a ChefFail clone. The clone is gone by 4.2 s, and
        // the failure dialog with its level_fail sound is up by 5.2 s.
        game.LoadGameFailureDlg();
        Assert.False(GamePlayController.isPlay);
        Assert.NotNull(Game.Named("ChefFail(Clone)"));
        Engine.Run(4.2f);
        Assert.Null(Game.Named("ChefFail(Clone)"));
        Engine.Run(1f);
        Assert.True(game.gameFailureDlg.activeSelf);
        Assert.True(Game.Logged("plays level_fail"));
        // The invite dialog takes the failure dialog's place, and closing it brings the failure
        // dialog back. The true after the method name is passed to it as a click argument.
        Program.Execute("click GamePlayController.ShowInviteDlg true");
        Assert.True(game.inviteDlg.activeSelf);
        Assert.False(game.gameFailureDlg.activeSelf);
        Program.Execute("click GamePlayController.CloseInviteDgl");
        Assert.False(game.inviteDlg.activeSelf);
        Assert.True(game.gameFailureDlg.activeSelf);
    }

    [Fact]
    public void IdleHintAnimatesTheSwapAfterTenSecondsUntilReset()
    {
        Playing();
        Animator cookie = Game.Animator(ItemEventHandler.itemMatrix[1, 5].GetGameObject());
        // With no move for 10 s, the hint sets isCollect on the cookie at [1,5] and on its swap
        // partner at [1,6]. At 9.5 s it has not yet fired. ResetSuggestion clears both the
        // animation and the hint mark.
        Engine.Run(9.5f);
        Assert.False(cookie.GetBool("isCollect"));
        Engine.Run(1f);
        Assert.True(cookie.GetBool("isCollect"));
        Assert.True(Game.Animator(ItemEventHandler.itemMatrix[1, 6].GetGameObject()).GetBool("isCollect"));
        SupportController.support.ResetSuggestion();
        Assert.False(cookie.GetBool("isCollect"));
        Assert.False(ItemEventHandler.itemMatrix[1, 6].GetIsHint());
    }

    [Theory]
    [InlineData("ARCADE", true)]
    [InlineData("CHALLENGE", true)]
    [InlineData("ACTION", true)]
    [InlineData("PUZZLE", false)]
    public void BonusTimeGoesToTheModesClock(string mode, bool timed)
    {
        Game.Level(mode, "0_Level0");
        TimeController time = TimeController.timeController;
        // PUZZLE falls through to actionHandler, and that clock is checked to stay unchanged. The
        // cast gives all three branches one type.
        ClockHandler handler = mode == "ARCADE" ? time.arcadeHandler : mode == "CHALLENGE" ? time.challengeHandler : (ClockHandler)time.actionHandler;
        GameObject bonus = new GameObject("Bonus");
        // The eat_time sound plays in every mode. In a timed mode the clock swells to scale 1.2
        // within a second. By two seconds the bonus object is destroyed, the shown time goes from
        // 60 to 65, the clock keeps animating and its scale is back to 1.
        time.BonusTime(bonus);
        time.SetClockAnimation(true);
        Assert.True(Game.Logged("plays eat_time"));
        Engine.Run(1f);
        Assert.Equal(timed ? 1.2f : 1f, handler.clock.transform.localScale.x);
        Engine.Run(1f);
        Assert.Equal(timed, bonus == null);
        Assert.Equal(timed ? "65" : "60", handler.timeText.text);
        Assert.Equal(timed, Game.Animator(handler.clock).GetBool("isAnimation"));
        Assert.Equal(1f, handler.clock.transform.localScale.x);
    }

    [Fact]
    public void FpsTextRefreshesTwiceASecond()
    {
        Game.Level(InitGamePlay.ACTION, "0_Level0");
        Text text = Game.Find<fpsdisplay1>().textui;
        // The text is unchanged 0.4 s in, which fits a refresh every half second. The later text,
        // 20.0 ms, matches the frames of Engine.Run, since 1000 / 20 = 50 fps.
        Assert.Equal("2.0 ms (500 fps)", text.text);
        Engine.Run(0.4f);
        Assert.Equal("2.0 ms (500 fps)", text.text);
        Engine.Run(5f);
        Assert.Equal("20.0 ms (50 fps)", text.text);
    }

    [Fact]
    public void ParticlesDrawDialogsAtEightAndItemsAtNine()
    {
        Game.Level(InitGamePlay.ACTION, "0_Level0");
        // Item particles sort above dialog particles, so item effects draw on top.
        Assert.Equal(8, Game.Find<ParticleSystemDialog>().GetComponent<Renderer>().sortingOrder);
        Assert.Equal(9, Game.Find<ParticleSystemItem>().GetComponent<Renderer>().sortingOrder);
    }
}
