/*
 * Shared static helpers and constants: the box tag, PlayerPrefs keys, symbol indices and the bonus
 * interval. It also provides helpers for int arrays, weighted random symbol picks, bet limits,
 * opening store pages, and saving or restoring the next bonus time. The bonus time is stored only
 * as day, hour, minute and second, so reading it back means rebuilding the month and year from the
 * current clock.
 */
using System;
using UnityEngine;

public class Ultility
{
    public static readonly string GAME_URL = "https://play.google.com/store/apps/details?id=raltenor.slotmachinechoice";
    public static readonly string RALTENOR_URL = "https://play.google.com/store/apps/developer?id=Raltenor";
    /// <summary>
    /// Tag carried by every pop-up box; the controllers search for it so that only one box is open
    /// at a time.
    /// </summary>
    public static readonly string TAG_BOX = "messagebox";
    //credits
    public static readonly int DEFAULT_CREDITS = 500;

    public static readonly int LIGHT_IDLE = 0;
    public static readonly int LIGHT_RUN = 1;
    public static readonly int LIGHT_WIN = 2;

    /// <summary>
    /// Symbol positions: each value from 0 to 23 is used by exactly one constant, and
    /// getDesireNumber returns only these.
    /// </summary>
    public static readonly int BAR_50 = 2;
    public static readonly int BAR_100 = 3;
    public static readonly int ORANGE_BIG1 = 0;
    public static readonly int ORANGE_BIG2 = 12;
    public static readonly int ORANGE_S = 11;
    public static readonly int SEVEN_BIG = 15;
    public static readonly int SEVEN_S = 14;
    public static readonly int STAR_BIG = 19;
    public static readonly int STAR_S = 20;
    public static readonly int MELON_BIG = 7;
    public static readonly int MELON_S = 8;
    public static readonly int BELL_BIG1 = 1;
    public static readonly int BELL_BIG2 = 13;
    public static readonly int BELL_S = 23;
    public static readonly int LEMON_BIG1 = 6;
    public static readonly int LEMON_BIG2 = 18;
    public static readonly int LEMON_S = 17;
    public static readonly int GRAPE_BIG1 = 4;
    public static readonly int GRAPE_BIG2 = 10;
    public static readonly int GRAPE_BIG3 = 16;
    public static readonly int GRAPE_BIG4 = 22;
    public static readonly int LUCKY_BIG = 9;
    public static readonly int LUCKY_S = 21;
    public static readonly int GRAPE_S = 5;
    /// <summary>
    /// PlayerPrefs keys. Changing one makes previously saved values unreadable under the new key.
    /// </summary>
    public static readonly string SAVE_CREDITS = "raltenor_slotmachine_save_credits";
    public static readonly string SAVE_BEST_CREDITS = "raltenor_slotmachine_savebest_credits";
    public static readonly string SAVE_PLAYTIMES = "raltenor_slotmachine_playtimes";
    public static readonly string SAVE_DAY = "raltenor_slot_saveday";
    public static readonly string SAVE_HOUR = "raltenor_slot_savehouse";
    public static readonly string SAVE_MINUTES = "raltenor_slot_saveminus";
    public static readonly string SAVE_SECONDS = "raltenor_slot_saveseconds";
    public static readonly string SAVE_VOLUME = "raltenor_slot_savevolume";
    public static readonly string LANG_ENG = "eng";
    public static readonly string LANG_VIET = "viet";
    public static readonly string SAVE_LANG = "raltenor_slot_savelang";
    /// <summary>
    /// Bonus interval in minutes; 180 is three hours.
    /// </summary>
    public static readonly int BONUS_NEXT_TIME = 180;

    /// <summary>
    /// Copies the first length elements. length must not exceed the size of either array, or
    /// indexing throws.
    /// </summary>
    public static void CopyIntArray(int[] source, ref int[] destination, int length)
    {
        for (int i = 0; i < length; i++)
        {
            destination[i] = source[i];
        }
    }
    /// <summary>
    /// Sets every element to zero in place; an empty array is left unchanged.
    /// </summary>
    public static void ResetIntArray(ref int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = 0;
        }
    }

    /// <summary>
    /// Returns true at the first non-zero element; an empty array or one of all zeros returns
    /// false.
    /// </summary>
    public static bool isIntArrayNotZero(int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] != 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Plain sum of the elements; an empty array gives 0.
    /// </summary>
    public static int getTotalValueOfArray(int[] array)
    {
        int total = 0;
        for (int i = 0; i < array.Length; i++)
        {
            total += array[i];
        }

        return total;
    }

    /// <summary>
    /// Picks a symbol with fixed weights out of 700 draws: BAR_100 1, BAR_50 3, SEVEN_BIG 6,
    /// STAR_BIG 15, MELON_BIG 25, the bells 40, the lemons 50, the oranges 60, the grapes 80, the
    /// lucky pair 20 and the small symbols 400. Example: rand 45 fails every earlier test and is
    /// below 50, so it gives MELON_BIG.
    /// </summary>
    public static int getDesireNumber()
    {
        int desireNum = 0;
        // Unity's integer Range excludes its upper bound, so this yields 0 to 699.
        int rand = UnityEngine.Random.Range(0, 700);
        if (rand == 0)
        {
            desireNum = Ultility.BAR_100;
        }
        else if (rand == 1 || rand == 2 || rand == 3)
        {
            desireNum = Ultility.BAR_50;
        }
        else if (rand < 10)
        {
            desireNum = Ultility.SEVEN_BIG;
        }
        else if (rand < 25)
        {
            desireNum = Ultility.STAR_BIG;
        }
        else if (rand < 50)
        {
            desireNum = Ultility.MELON_BIG;
        }
        else if (rand < 90)
        {
            // Each two-way split here and below divides its share evenly, for example 20 of 700
            // for each bell.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                desireNum = Ultility.BELL_BIG1;
            }
            else
            {
                desireNum = Ultility.BELL_BIG2;
            }
        }
        else if (rand < 140)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                desireNum = Ultility.LEMON_BIG1;
            }
            else
            {
                desireNum = Ultility.LEMON_BIG2;
            }
        }
        else if (rand < 200)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                desireNum = Ultility.ORANGE_BIG1;
            }
            else
            {
                desireNum = Ultility.ORANGE_BIG2;
            }
        }
        else if (rand < 280)
        {
            int randSubBig = UnityEngine.Random.Range(0, 4);
            if (randSubBig == 0)
            {
                desireNum = Ultility.GRAPE_BIG1;
            }
            else if (randSubBig == 1)
            {
                desireNum = Ultility.GRAPE_BIG2;
            }
            else if (randSubBig == 2)
            {
                desireNum = Ultility.GRAPE_BIG3;
            }
            else
            {
                desireNum = Ultility.GRAPE_BIG4;
            }
        }
        else if (rand < 300)
        {
            // Within the 20 lucky draws, LUCKY_BIG gets 1 in 7 and LUCKY_S the other 6 in 7.
            int randSubLucky = UnityEngine.Random.Range(0, 7);
            if (randSubLucky == 0)
            {
                desireNum = Ultility.LUCKY_BIG;
            }
            else
            {
                desireNum = Ultility.LUCKY_S;
            }
        }
        else
        {
            // The 400 small-symbol draws are split into seven equal parts of 400/7, the last going
            // to BELL_S.
            int randSubEx = UnityEngine.Random.Range(0, 7);
            if (randSubEx == 0)
            {
                desireNum = Ultility.GRAPE_S;
            }
            else if (randSubEx == 1)
            {
                desireNum = Ultility.MELON_S;
            }
            else if (randSubEx == 2)
            {
                desireNum = Ultility.ORANGE_S;
            }
            else if (randSubEx == 3)
            {
                desireNum = Ultility.SEVEN_S;
            }
            else if (randSubEx == 4)
            {
                desireNum = Ultility.LEMON_S;
            }
            else if (randSubEx == 5)
            {
                desireNum = Ultility.STAR_S;
            }
            else
            {
                desireNum = Ultility.BELL_S;
            }
        }
        return desireNum;
    }
    /// <summary>
    /// Fills numOfLuck distinct symbols by redrawing any lucky symbol or repeat. Only 22 non-lucky
    /// symbols exist, so numOfLuck must be at most 22 for every slot to find a value; 0 gives an
    /// empty array.
    /// </summary>
    public static int[] generateLuckynumberList(int numOfLuck)
    {
        int[] numberList = new int[numOfLuck];
        for (int i = 0; i < numOfLuck; i++)
        {
            do
            {
                numberList[i] = getDesireNumber();
            }
            while (numberList[i] == LUCKY_BIG || numberList[i] == LUCKY_S || matchWithPrevious(i, numberList[i], numberList));
        }
        return numberList;
    }
    /// <summary>
    /// Checks only the slots before pos, which are the ones already filled.
    /// </summary>
    public static bool matchWithPrevious(int pos, int num, int[] arr)
    {
        for (int i = 0; i < pos; i++)
        {
            if (num == arr[i])
                return true;
        }
        return false;
    }

    /// <summary>
    /// Bet ceiling by credit band: up to 1000 credits allows raising below 10; 1001 to 4999 allows
    /// below 49; 5000 and above allows below 98. Example: 3000 credits with a bet of 48 returns
    /// true, and with 49 returns false.
    /// </summary>
    public static bool IsStillBetMore(int currentCredits, int currentBet)
    {
        if (currentCredits <= 1000)
        {
            if (currentBet < 10)
            {
                return true;
            }
        }
        else if (currentCredits > 1000 & currentCredits < 5000)
        {
            if (currentBet < 49)
            {
                return true;
            }
        }
        else
        {
            if (currentBet < 98)
            {
                return true;
            }
        }
        return false;
    }

    public static void rateGame()
    {
        // Opens GAME_URL in the platform's URL handler.
        Application.OpenURL(GAME_URL);
    }
    public static void goRaltenor()
    {
        Application.OpenURL(RALTENOR_URL);
    }

    /// <summary>
    /// Saves now plus BONUS_NEXT_TIME minutes, without month or year, for getSaveNextBonusTime to
    /// rebuild.
    /// </summary>
    public static void saveNextBonusTime()
    {
        DateTime time = DateTime.UtcNow.AddMinutes(BONUS_NEXT_TIME);
        PlayerPrefs.SetInt(SAVE_DAY, time.Day);
        PlayerPrefs.SetInt(SAVE_HOUR, time.Hour);
        PlayerPrefs.SetInt(SAVE_MINUTES, time.Minute);
        PlayerPrefs.SetInt(SAVE_SECONDS, time.Second);
    }

    /// <summary>
    /// Rebuilds the time in the current month, or the one before or after; a day of 0 or past the
    /// month's length returns now.
    /// </summary>
    public static DateTime getSaveNextBonusTime()
    {
        int day = PlayerPrefs.GetInt(SAVE_DAY, DateTime.UtcNow.Day);
        int hour = PlayerPrefs.GetInt(SAVE_HOUR, DateTime.UtcNow.Hour);
        int minute = PlayerPrefs.GetInt(SAVE_MINUTES, DateTime.UtcNow.Minute);
        int seconds = PlayerPrefs.GetInt(SAVE_SECONDS, DateTime.UtcNow.Second);
        // Day 0 never comes from a saved DateTime, so it falls back to now.
        if(day ==0 || day > DateTime.DaysInMonth(DateTime.UtcNow.Year, DateTime.UtcNow.Month))
        {
            return DateTime.UtcNow;
        }
        // Milliseconds come from the current clock, since they are not saved.
        DateTime time = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, day, hour, minute, seconds, DateTime.UtcNow.Millisecond);
        // The saved time is at most BONUS_NEXT_TIME minutes ahead of now: one rebuilt further
        // ahead lies in the month before, and one that lies that close in the next month, there.
        if (time > DateTime.UtcNow.AddMinutes(BONUS_NEXT_TIME))
            time = time.AddMonths(-1);
        else if (time.AddMonths(1) <= DateTime.UtcNow.AddMinutes(BONUS_NEXT_TIME))
            time = time.AddMonths(1);
        // Example: at 01:00 on day 1, a saved day 28 at 23:00 first rebuilds to day 28 of this
        // month. That is more than 180 minutes ahead, so it moves back a month and is already
        // past.
        return time;
    }

    public static string displayTime(int hour, int minutes, int seconds)
    {
        return "01:05:30";
    }
}
