using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadingShowsThePanelFillsTheBarThenOpensHome()
    {
        Game.Launch("Loading");
        Image bar = LoadingHandler.loading.processbar;
        // Loading shows its panel and starts the fade at once.
        Assert.True(bar.transform.parent.parent.gameObject.activeSelf);
        Assert.True(Game.Animator(LoadingHandler.loading.fade).GetBool("isFadeOut"));
        List<float> fills = new List<float>();
        // The loop steps at most 150 frames while the scene is still Loading and records the bar's
        // fill after each frame. The fill passes 0.6 on the way and reaches 1 by the frame that
        // opens Home.
        for (int frame = 0; frame < 150 && Engine.sceneName == "Loading"; frame++)
        {
            Engine.Frame();
            fills.Add(bar.fillAmount);
        }
        Assert.Contains(0.6f, fills);
        Assert.Equal(1f, fills[fills.Count - 1]);
        Assert.Equal("Home", Engine.sceneName);
        Assert.NotNull(LoadingHandler.loading);
    }

    [Fact]
    public void MenuAsksForTheBannerPlaysHomeMusicAndLogsTheScreen()
    {
        Game.Launch("Home");
        Assert.True(Game.Logged("Admob: show banner asked"));
        Assert.True(Game.Logged("Audio Music plays music_home"));
        Assert.True(Game.Logged("VGLib: screen \"Home Screen\" logged"));
        Program.Execute("click MenuController.HandleMoreApp");
        Assert.True(Game.Logged("VGAds: smart more apps asked"));
    }

    [Fact]
    public void StartupStatusMovesOncePerLaunchAndStaysAtMore()
    {
        string[] expected = { MenuController.STARTUP_APP_STATUS_FIRST, MenuController.STARTUP_APP_STATUS_MORE, MenuController.STARTUP_APP_STATUS_MORE };
        // Prefs are cleared once and then kept, so the status is FIRST after the first launch and
        // MORE after each later one.
        PlayerPrefs.DeleteAll();
        foreach (string status in expected)
        {
            Game.Launch("Home", true);
            Assert.Equal(status, PlayerPrefs.GetString(MenuController.STARTUP_APP_STATUS_KEY, ""));
        }
        // After prefs are cleared again, going to PreHome and loading Home in the same launch
        // still leaves FIRST, so the status only moves on a new launch.
        PlayerPrefs.DeleteAll();
        Game.Launch("Home", true);
        Program.Execute("click MenuController.GotoHome");
        Engine.Frame();
        Application.LoadLevel("Home");
        Engine.Run(0.1f);
        Assert.Equal(MenuController.STARTUP_APP_STATUS_FIRST, PlayerPrefs.GetString(MenuController.STARTUP_APP_STATUS_KEY, ""));
    }

    [Fact]
    public void MenuScalesToA768x1024Screen()
    {
        Game.Launch("Home", false, 768, 1024);
        // Worked example: 1024 / 768 = 1.3333 and 854 / 480 = 1.7792, so the ratio is about
        // 0.7494. The top, bar and bottom take it as their x and z scale, checked to 4 decimals.
        float ratio = 1024f / 768f / (854f / 480f);
        MenuController menu = Game.Find<MenuController>();
        foreach (GameObject part in new[] { menu.top, menu.menuBar, menu.bottom })
        {
            Assert.Equal(ratio, part.transform.localScale.x, 4);
            Assert.Equal(ratio, part.transform.localScale.z, 4);
        }
    }

    [Theory]
    [InlineData("GotoHome", "PreHome")]
    [InlineData("GotoMaps", "MapScene")]
    public void MenuButtonsOpenTheirScenes(string method, string scene)
    {
        // GotoHome opens PreHome, not Home. GotoMaps opens MapScene one frame after the click.
        Game.Launch("Home");
        Program.Execute("click MenuController." + method);
        Engine.Frame();
        Assert.Equal(scene, Engine.sceneName);
    }

    [Fact]
    public void MapButtonsStoreTheModeMoveTheButtonsOutThenOpenTheMap()
    {
        Game.Launch("Home");
        MenuController menu = Game.Find<MenuController>();
        // Button 0 is switched off first, which shows that only active buttons get the moveOut
        // flag.
        menu.menuBtns[0].SetActive(false);
        Program.Execute("click MenuController.GotoPuzzleMap");
        Assert.Equal(CameraMovement.PUZZLE, CameraMovement.GAME_MODE);
        Assert.True(Game.Animator(menu.menuBtns[1]).GetBool("moveOut"));
        Assert.False(Game.Animator(menu.menuBtns[0]).GetBool("moveOut"));
        // The mode is stored at the click. The scene is still Home at 0.4 s while the buttons move
        // out, is MapScene by 0.6 s, and the map music starts one frame later.
        Engine.Run(0.4f);
        Assert.Equal("Home", Engine.sceneName);
        Engine.Run(0.2f);
        Assert.Equal("MapScene", Engine.sceneName);
        Engine.Frame();
        Assert.True(Game.Logged("Audio Music plays music_map"));
    }

    [Fact]
    public void MapLevelButtonStartsThatLevelInTheStoredMode()
    {
        // The stored mode starts as CHALLENGE, which shows that GotoArcadeMap replaces it. The
        // level then opens as arcade level 2 with the arcade topbar and instruction dialog 1.
        InitGamePlay.SetGameMode(InitGamePlay.CHALLENGE);
        Game.Launch("Home");
        Program.Execute("click MenuController.GotoArcadeMap");
        Engine.Run(0.6f);
        Assert.Equal("MapScene", Engine.sceneName);
        Program.Execute("click CameraMovement.PlayLevel 2");
        Assert.Equal("Level2", InitGamePlay.MAP_FILE_NAME);
        Engine.Run(1f);
        Assert.Equal("GamePlay", Engine.sceneName);
        Assert.Equal(InitGamePlay.ARCADE, InitGamePlay.GAME_MODE);
        Assert.Equal(2, InitGamePlay.levelConf.level);
        Assert.Equal("topbar_arcade", Game.Find<TopbarController>().topbarBg.sprite.name);
        Assert.True(PopupController.popup.instructionDlgs[1].activeSelf);
    }

    [Theory]
    [InlineData("PlayChallengeGame", "CHALLENGE", "1_Level0")]
    [InlineData("PlayActionGame", "ACTION", "0_Level0")]
    public void LevelButtonsStoreModeAndMapThenLoadTheLevel(string method, string mode, string map)
    {
        Game.Launch("Home");
        // The mode and map are stored at the click. The loading panel is up by 0.6 s and GamePlay
        // is running by 1.6 s.
        Program.Execute("click MenuController." + method);
        Assert.Equal(mode, InitGamePlay.GAME_MODE);
        Assert.Equal(map, InitGamePlay.MAP_FILE_NAME);
        Engine.Run(0.6f);
        Assert.True(LoadingHandler.loading.processbar.transform.parent.parent.gameObject.activeSelf);
        Engine.Run(1f);
        Assert.Equal("GamePlay", Engine.sceneName);
        Assert.True(GamePlayController.isPlay);
    }

    [Fact]
    public void PreHomeScalesItsPartsToA768x1024Screen()
    {
        Game.Launch("PreHome", false, 768, 1024);
        float ratio = 1024f / 768f / (854f / 480f);
        HomeController home = Game.Find<HomeController>();
        // PreHome uses the same 0.7494 ratio for the title's y scale but keeps the menu bar's z at
        // 1. The bottom moves to x = 1.5 / 0.7494, about 2.0016.
        Assert.Equal(ratio, home.title.transform.localScale.y, 4);
        Assert.Equal(1f, home.menuBar.transform.localScale.z);
        Assert.Equal(1.5f / ratio, home.bottom.transform.localPosition.x, 4);
        Assert.True(Game.Logged("Audio Music plays music_home"));
    }

    [Fact]
    public void PreHomeAppliesTheSavedAudioSetting()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString(AudioSetting.MUSIC, AudioSetting.OFF_STATE);
        PlayerPrefs.SetString(AudioSetting.SOUND, "ON");
        Game.Launch("PreHome", true);
        // With music saved as off, the home track still plays but muted, while the saved sound
        // setting leaves the sound source unmuted.
        Assert.True(Game.Logged("Audio Music plays music_home muted"));
        Assert.False(SoundController.sound.audioSource.mute);
    }

    [Fact]
    public void PreHomeShowsTheCoinGroupOfAPayingVideoAndGoesHome()
    {
        // Online is forced on, and the advert and the 10-coin reward are set after launch, because
        // Launch resets both. Within 1.1 s group1 shows and group2 hides.
        Game.Launch("PreHome", online: true);
        HomeController home = Game.Find<HomeController>();
        Vungle.SetAdvertAvailableForTest(true);
        VGLib.vgLib.rewardInfo.video_reward.coin = 10;
        Engine.Run(1.1f);
        Assert.True(home.group1.activeSelf);
        Assert.False(home.group2.activeSelf);

        // On a fresh launch no advert is ready, so after 31 s group1 is hidden even though it was
        // switched on by hand, and group2 shows.
        Game.Launch("PreHome", online: true);
        Game.Find<HomeController>().group1.SetActive(true);
        Engine.Run(31f);
        Assert.False(Game.Find<HomeController>().group1.activeSelf);
        Assert.True(Game.Find<HomeController>().group2.activeSelf);
        Program.Execute("click HomeController.HandleMoreApp");
        Assert.True(Game.Logged("VGAds: more apps asked"));
        Program.Execute("click HomeController.GotoHome");
        Engine.Frame();
        Assert.Equal("Home", Engine.sceneName);
    }

    [Fact]
    public void MusicKeepsOneInstanceAndPlaysItsClips()
    {
        Game.Launch("Loading");
        MusicController music = MusicController.music;
        // The MusicController made on Loading is the same instance after Home loads.
        Engine.LoadScene("Home");
        Assert.Same(music, MusicController.music);
        music.MusicOff();
        music.PlayOnMap();
        Assert.True(Game.Logged("plays music_map muted"));
        music.MusicOn();
        // Each of the 50 calls picks a gameplay track and must never pick the home track.
        for (int pick = 0; pick < 50; pick++)
        {
            music.PlayOnGamePlay();
            Assert.NotEqual("music_home", music.audioSource.clip.name);
        }
    }

    [Fact]
    public void SoundEffectsPlayTheirClips()
    {
        Game.Launch("Loading");
        SoundController sound = SoundController.sound;
        Engine.LoadScene("Home");
        Assert.Same(sound, SoundController.sound);
        foreach (string clip in new[] { "swap_match2", "swap_match3", "swap_match1" })
        {
            // The log is cleared before each call, so exactly one line is expected. MatchSwap
            // plays swap_match2, swap_match3 and swap_match1 in that order.
            Engine.log.Clear();
            sound.MatchSwap();
            Assert.Equal(new[] { "Audio Sound plays " + clip }, Engine.log);
        }
        sound.SoundOff();
        sound.Click();
        Assert.True(Game.Logged("plays click muted"));
    }

    [Fact]
    public void LoadingTopKeepsOneInstanceAndShowsTheSpiders()
    {
        Game.Launch("Home");
        LoadingTopController first = LoadingTopController.loadingTop;
        // A second LoadingTopController destroys its own object, so copy compares equal to null
        // and the static keeps the first instance.
        GameObject copy = new GameObject("Copy");
        copy.AddComponent<LoadingTopController>();
        Assert.True(copy == null);
        Assert.Same(first, LoadingTopController.loadingTop);
        Program.Execute("click LoadingTopController.EnalbeLoadingTop");
        Assert.True(first.spiders.activeSelf);
        Program.Execute("click LoadingTopController.DisableLoadingTop");
        Assert.False(first.spiders.activeSelf);
    }
}
