/*
 * Drives the menu scene through Game's typed commands, using fresh launches and relaunches over
 * the same PlayerPrefs file so that saved credits, language, sound, play count and timers carry
 * from one launch to the next. The tests read UI texts, check which boxes are active, and inspect
 * PlayerPrefs, Engine.quit and the "opened" or "sounds:" output of commands. Setting ADS_NO_FILL
 * leaves no ad loaded, which sends Play down its no-ad paths.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void Launch_loads_the_saved_values_counts_it_and_opens_the_menu()
    {
        // fresh is the first launch: no best yet, the starting 500 credits and a play count of 1.
        fresh();
        Assert.Equal("MenuScene", scene);
        Assert.Equal("PLAY", text("playButton"));
        Assert.Equal("BEST:0", text("bestScoreText"));
        Assert.Equal("500", text("currentCreditText"));
        Assert.Equal(1, PlayerPrefs.GetInt(Ultility.SAVE_PLAYTIMES));
        // Values written before a relaunch are what the next launch reads, and the count rises to
        // 2.
        PlayerPrefs.SetInt(Ultility.SAVE_BEST_CREDITS, 900);
        relaunch(credits: 42);
        Assert.Equal("BEST:900", text("bestScoreText"));
        Assert.Equal("42", text("currentCreditText"));
        Assert.Equal(2, PlayerPrefs.GetInt(Ultility.SAVE_PLAYTIMES));
    }

    [Fact]
    public void Launch_takes_the_saved_language_else_the_system_one_else_English()
    {
        fresh();
        // fresh saved no language, since a relaunch under vi-VN turns Vietnamese; a relaunch under
        // fr-FR falls back to English.
        CultureInfo.CurrentUICulture = new CultureInfo("vi-VN");
        relaunch();
        Assert.Equal("CHƠI", text("playButton"));
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        relaunch();
        Assert.Equal("PLAY", text("playButton"));
        // A saved language wins over the fr-FR system culture.
        PlayerPrefs.SetString(Ultility.SAVE_LANG, "Vietnamese");
        relaunch();
        Assert.Equal("TRÒ CHƠI KHÁC", text("gamesButton"));
    }

    [Fact]
    public void Escape_opens_the_quit_box_only_when_no_box_is_open_and_Yes_quits()
    {
        fresh();
        // While GuideBox is open, neither Escape nor the settings button opens another box.
        run("click guideButton", "key escape", "click settingButton");
        Assert.NotNull(find("GuideBox"));
        Assert.Null(find("Quitbox"));
        Assert.Null(find("SettingBox"));
        run("click cancelButton", "key escape");
        Assert.Null(find("GuideBox"));
        Assert.Equal("Do you want to quit?", text("content"));
        run("click cancelButton", "key escape", "click yesButton");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Free_coins_add_100_once_then_count_down_180_minutes_also_after_a_restart()
    {
        fresh();
        Assert.Null(find("freeCoinText"));
        // The second click adds nothing: 500 + 100 = 600, and the countdown from 180 minutes shows
        // 2 h 59 min left.
        run("click coinButton", "click coinButton");
        Assert.Equal("600", text("currentCreditText"));
        Assert.Equal(600, PlayerPrefs.GetInt(Ultility.SAVE_CREDITS));
        Assert.StartsWith("Free coins in 2'59'", text("freeCoinText"));
        // The claim time is saved, so after a restart the button stays hidden and the countdown
        // goes on.
        relaunch();
        Assert.Null(find("coinButton"));
        Assert.StartsWith("Free coins in 2'59'", text("freeCoinText"));
    }

    [Fact]
    public void Play_goes_to_the_game_through_an_interstitial_or_straight_without_ads()
    {
        fresh();
        run("click playButton");
        Assert.Equal("Gameplay", scene);
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        relaunch();
        // With no ad loaded, Play skips the interstitial and still reaches Gameplay.
        Assert.False(AdmobController.instance.isAdLoaded());
        run("click playButton");
        Assert.Equal("Gameplay", scene);
    }

    [Fact]
    public void Without_credits_Play_offers_the_video_which_adds_100_credits()
    {
        fresh();
        relaunch(credits: 0);
        // With 0 credits Play opens SaveMeBox; cancel closes it without leaving the menu.
        run("click playButton", "click cancelButton");
        Assert.Null(find("SaveMeBox"));
        run("click playButton");
        Assert.Equal("Watch a video to get 100 free credits.", text("content"));
        // The reward adds 100 to 0, saves it and keeps the player in the menu.
        run("click watchVideoButton");
        Assert.Null(find("SaveMeBox"));
        Assert.Equal("100", text("currentCreditText"));
        Assert.Equal(100, PlayerPrefs.GetInt(Ultility.SAVE_CREDITS));
        Assert.Equal("MenuScene", scene);
    }

    [Fact]
    public void Without_credits_or_ads_Play_shows_tips_that_Confirm_closes()
    {
        fresh();
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        relaunch(credits: 0);
        run("click playButton");
        Assert.Equal("Take the free coins in the menu every three hours.", text("content"));
        run("click confirmButton");
        Assert.Null(find("TipBox"));
    }

    [Fact]
    public void Other_games_opens_the_developer_page()
    {
        fresh();
        Assert.Contains("opened " + Ultility.RALTENOR_URL, run("click gamesButton"));
    }

    [Fact]
    public void Settings_switch_language_and_sound_and_remember_them()
    {
        fresh();
        run("click settingButton");
        Assert.NotNull(find("englishTick"));
        Assert.Null(find("vietTick"));
        // After the switch the settings title already reads in Vietnamese.
        run("click vietButton", "click settingButton");
        Assert.Equal("CÀI ĐẶT", text("title"));
        Assert.NotNull(find("vietTick"));
        Assert.NotNull(find("soundTick"));
        run("click soundButton");
        Assert.Null(find("soundTick"));
        // With sound off, button clicks give no "sounds:" output.
        Assert.DoesNotContain("sounds:", run("click cancelButton", "click guideButton"));
        // Language and sound are both remembered across the restart.
        relaunch();
        Assert.Equal("CHƠI", text("playButton"));
        run("click settingButton");
        Assert.Null(find("soundTick"));
        Assert.Contains("sounds: button1", run("click soundButton"));
        Assert.NotNull(find("soundTick"));
    }

    [Fact]
    public void Guide_shows_the_instructions_and_closes()
    {
        fresh();
        run("click guideButton");
        Assert.Equal("HOW TO PLAY", text("title"));
        Assert.Equal("Press GO: the light runs round the board and stops on a slot.", text("field2"));
        Assert.StartsWith("LUCKY", text("field5"));
        run("click cancelButton");
        Assert.Null(find("GuideBox"));
        Assert.Equal("MenuScene", scene);
    }

    [Fact]
    public void Privacy_box_opens_and_closes()
    {
        fresh();
        run("click policyButton");
        Assert.Equal("Privacy policy", text("policy"));
        run("click closeButton");
        Assert.Null(find("privacy"));
    }

    [Fact]
    public void Rate_box_shows_every_fourth_launch_until_Rate()
    {
        fresh();
        // fresh was launch 1; each pass checks for no box and then relaunches, so the box first
        // appears on launch 4.
        for (int launch = 2; launch <= 4; launch++)
        {
            Assert.Null(find("Ratebox"));
            relaunch();
        }
        Assert.Equal("RATE US", text("rateTitle"));
        run("click laterButton");
        Assert.Null(find("Ratebox"));
        for (int launch = 5; launch <= 7; launch++)
            relaunch();
        // Rate opens the game page, and after that no launch up to 16 shows the box again.
        Assert.Contains("opened " + Ultility.GAME_URL, run("click rateButton"));
        for (int launch = 8; launch <= 16; launch++)
        {
            relaunch();
            Assert.Null(find("Ratebox"));
        }
    }
}
