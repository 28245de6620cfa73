using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the player builds it, through its typed commands.
/// </summary>
static class Game
{
    // A new game: its own PlayerPrefs file, English, ads filled.
    public static void fresh()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        Environment.SetEnvironmentVariable("ADS_NO_FILL", null);
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Player.start();
    }

    // The player started again over the same PlayerPrefs file.
    public static void relaunch(int credits = -1)
    {
        if (credits >= 0)
            PlayerPrefs.SetInt(Ultility.SAVE_CREDITS, credits);
        Player.start();
    }

    public static string run(params string[] commands) => string.Concat(commands.Select(Player.command));

    public static string scene => SceneManager.GetActiveScene().name;

    public static GameObject find(string name) => Engine.objects.LastOrDefault(obj => obj.name == name && obj.activeInHierarchy);

    public static string text(string name) => find(name).transform.GetComponentInChildren<Text>().text;

    public static int credits => ValueController.instance.getCurrentCredits();

    // Seeds the engine's Random so that the next draws pass the check.
    public static void seed(Func<bool> draws)
    {
        int seed = 0;
        do
            UnityEngine.Random.InitState(++seed);
        while (!draws());
        UnityEngine.Random.InitState(seed);
    }

    // Go, with the light bound for the slot; then the time the light needs.
    public static string spinTo(int slot)
    {
        seed(() => Ultility.getDesireNumber() == slot);
        return run("click goButton", "wait 12");
    }

    public static int slotOf(GameObject light)
    {
        return Enumerable.Range(0, 24).First(i => find("slotItems" + i).transform.position == light.transform.position);
    }
}
