/*
 * Drives the Gameplay scene through Game's typed commands, each test starting from play with its
 * own PlayerPrefs file and credit count. A bet coin is paid from credits when it is placed, and
 * spinning charges nothing more. spinTo seeds Random so the light stops on a named slot. The tests
 * read wins from winCreditsText, light states from the Animator and saved values from PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class GameplayTests
{
    // What one coin on the fruit of each slot pays; the lucky slots (9, 21) pay nothing.
    static readonly int[] SLOT_RATES = { 10, 20, 50, 100, 5, 3, 15, 20, 3, 0, 5, 3, 10, 20, 3, 40, 5, 3, 15, 30, 3, 0, 5, 3 };

    /// <summary>
    /// relaunch writes the credit count into the new PlayerPrefs file and restarts, so the menu
    /// loads it before Play enters the game.
    /// </summary>
    static void play(int credits = 500)
    {
        fresh();
        relaunch(credits);
        run("click playButton");
    }

    static string value(string light, string key) => find(light).GetComponent<Animator>().values[key].ToString();

    [Fact]
    public void Bets_take_a_credit_up_to_the_cap_and_reset_refunds_them()
    {
        play();
        Assert.Contains("sounds: doo", run("click Bet0"));
        Assert.Contains("sounds: dof", run("click Bet7"));
        // With the first Bet0 coin these make eleven clicks, but the slot stops at 10: 500 - 10 -
        // 1 for Bet7 = 489.
        run(Enumerable.Repeat("click Bet0", 10).ToArray());
        Assert.Equal("10", text("betCoinTexts0"));
        Assert.Equal(489, credits);
        Assert.Contains("sounds: doremi", run("click addAllOneButton"));
        Assert.Equal(489, credits);
        // Reset refunds all 11 coins, back to 500, and one coin on each of the eight positions
        // then costs 8, leaving 492.
        run("click resetButton", "click addAllOneButton");
        Assert.Equal(492, credits);
        Assert.Equal("1", text("betCoinTexts0"));
    }

    [Fact]
    public void Out_of_credits_a_bet_offers_the_video()
    {
        play(credits: 8);
        run("click addAllOneButton");
        Assert.Equal(0, credits);
        Assert.Contains("sounds: error", run("click Bet0"));
        Assert.NotNull(find("SaveMeBox"));
    }

    [Fact]
    public void Spin_pays_the_rate_per_coin_of_the_fruit_the_light_stops_on()
    {
        play();
        run("click Bet1", "click Bet1");
        // Two Bet1 coins at 40 each make the 80 shown; SEVEN_S later pays 2 × 3 = 6.
        Assert.Matches("sounds: .*win[123]", spinTo(Ultility.SEVEN_BIG));
        Assert.Equal(Ultility.SEVEN_BIG, slotOf(find("lightPrefab")));
        Assert.Equal("2", value("lightPrefab", "LightState"));
        Assert.Equal("80", text("winCreditsText"));
        run("click goButton", "wait 2");
        spinTo(Ultility.SEVEN_S);
        Assert.Equal("6", text("winCreditsText"));
        run("click goButton", "wait 1", "click resetButton", "click Bet0");
        spinTo(Ultility.BAR_100);
        Assert.Equal("100", text("winCreditsText"));
        run("click goButton", "wait 3");
        spinTo(Ultility.BAR_50);
        Assert.Equal("50", text("winCreditsText"));
    }

    [Fact]
    public void A_loss_keeps_the_bet_a_new_bet_replaces_it_and_Go_repeats_it_when_the_credits_just_cover_it()
    {
        play(credits: 3);
        run("click Bet7");
        // The coin took credits from 3 to 2; the lost stake is not returned and stays on the board
        // as the bet.
        Assert.Contains("loose", spinTo(Ultility.SEVEN_BIG));
        Assert.Equal("1", text("betCoinTexts7"));
        Assert.Equal(2, credits);
        Assert.Equal(2, PlayerPrefs.GetInt(Ultility.SAVE_CREDITS));
        // A new bet clears the kept one rather than adding to it, and its coin takes credits from
        // 2 to 1.
        run("click Bet0");
        Assert.Equal("0", text("betCoinTexts7"));
        Assert.Equal("1", text("betCoinTexts0"));
        spinTo(Ultility.SEVEN_BIG);
        Assert.Equal(1, credits);
        // With exactly one credit left, Go repeats the kept bet with it instead of opening
        // SaveMeBox.
        run("click goButton");
        Assert.Equal(0, credits);
        Assert.Null(find("SaveMeBox"));
        Assert.Equal("1", value("lightPrefab", "LightState"));
    }

    [Fact]
    public void Lucky_lights_run_to_distinct_fruits_every_matching_bet_pays_and_Go_collects()
    {
        play();
        // One coin on each of the eight positions: 500 - 8 = 492, the base of the final credit
        // check.
        run("click addAllOneButton");
        Assert.Matches("sounds: .*luck", spinTo(Ultility.LUCKY_BIG));
        GameObject[] lucky = Engine.objects.Where(obj => obj.name == "lightPrefab").Skip(1).ToArray();
        int[] slots = lucky.Select(slotOf).ToArray();
        Assert.Equal(4, slots.Distinct().Count());
        Assert.All(lucky, light => Assert.Equal("2", light.GetComponent<Animator>().values["LightState"].ToString()));
        int win = slots.Sum(slot => SLOT_RATES[slot]);
        Assert.Equal(win.ToString(), text("winCreditsText"));
        run("click goButton", "wait 20");
        Assert.Equal(492 + win, credits);
        Assert.Single(Engine.objects, obj => obj.name == "lightPrefab");
    }

    [Fact]
    public void Collect_moves_the_win_into_credits_and_BEST_keeps_the_highest()
    {
        play();
        // 499 plus the 100 from BAR_100 is 599; one wait in, the credits are still counting up
        // toward it.
        run("click Bet0");
        spinTo(Ultility.BAR_100);
        run("click goButton", "wait 1");
        Assert.InRange(credits, 500, 598);
        run("wait 2");
        Assert.Equal(599, PlayerPrefs.GetInt(Ultility.SAVE_CREDITS));
        Assert.Equal(599, PlayerPrefs.GetInt(Ultility.SAVE_BEST_CREDITS));
        run(Enumerable.Repeat("click Bet7", 10).ToArray());
        spinTo(Ultility.SEVEN_BIG);
        // Reset after the lost 10-coin stake refunds nothing: 589, then 588 for the Bet7 coin, and
        // a 3-credit grape win gives 591 while BEST stays at 599.
        run("click resetButton", "click Bet7");
        spinTo(Ultility.GRAPE_S);
        run("click goButton", "wait 1");
        Assert.Equal(591, PlayerPrefs.GetInt(Ultility.SAVE_CREDITS));
        Assert.Equal(599, PlayerPrefs.GetInt(Ultility.SAVE_BEST_CREDITS));
    }

    [Fact]
    public void High_low_doubles_a_right_guess_loses_a_wrong_one_and_7_collects()
    {
        play();
        run("click Bet3");
        spinTo(Ultility.MELON_BIG);
        // moreBet moves 20 credits onto the 20 won (499 to 479); lessBet moves one credit back.
        run("click moreBetButton");
        Assert.Equal("40", text("winCreditsText"));
        Assert.Equal(479, credits);
        run("click lessBetButton");
        Assert.Equal("39", text("winCreditsText"));
        // With the first Range(0, 5) draw at 0 the small guess comes out right and the win
        // doubles: 39 × 2 = 78.
        seed(() => UnityEngine.Random.Range(0, 5) == 0);
        run("click smallBetButton", "wait 8");
        Assert.InRange(int.Parse(text("bigSmallText")), 1, 6);
        Assert.Equal("78", text("winCreditsText"));
        // A second draw of 7 ends the round and collects the 78 onto 480.
        seed(() => UnityEngine.Random.Range(0, 5) != 0 && UnityEngine.Random.Range(1, 8) == 7);
        run("click bigBetButton", "wait 10");
        Assert.Equal("7", text("bigSmallText"));
        Assert.Equal(480 + 78, credits);
        // Go repeats the Bet3 coin, 558 to 557; the wrong guess then zeroes the win.
        spinTo(Ultility.MELON_BIG);
        seed(() => UnityEngine.Random.Range(0, 5) != 0);
        Assert.Contains("loose", run("click smallBetButton", "wait 8"));
        Assert.InRange(int.Parse(text("bigSmallText")), 8, 13);
        Assert.Equal("0", text("winCreditsText"));
        Assert.Equal(557, PlayerPrefs.GetInt(Ultility.SAVE_CREDITS));
    }

    [Fact]
    public void Quit_box_in_the_game_returns_to_the_menu_with_or_without_ads()
    {
        play();
        run("click quitButton", "click cancelButton");
        Assert.Null(find("Quitbox"));
        run("key escape", "click yesButton");
        Assert.Equal("MenuScene", scene);
        System.Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        relaunch();
        run("click playButton", "click quitButton", "click yesButton");
        Assert.Equal("MenuScene", scene);
    }
}
