/*
 * Counts runs in PlayerPrefs and invokes the caller's prompt once the count reaches
 * runsBeforePrompt, then starts counting again. Once UserHasRated sets its flag, the whole check
 * is skipped for good.
 */
using System;
using UnityEngine;

public class RateThisApp
{
    public static int runsBeforePrompt = 5; ///Starts at 5
    const string COUNTER_NAME = "APP_RUN_COUNT";
    const string RATED_FLAG_NAME = "HAS_RATED_APP";
    const string LAST_PROMPT_TICK = "LAST_RATE_PROMPT";

    public static void OpenOrResume(Action ShowRateThisAppPrompt)
    {
        if (PlayerPrefs.GetInt(RATED_FLAG_NAME) == 1)
        {
            return;
        }

        // A missing key reads as 0, and Max clamps a stored negative count to 0.
        var runs = Mathf.Max(0, PlayerPrefs.GetInt(COUNTER_NAME));
        Debug.Log("Run counter = " + runs + "  vs threshold = " + runsBeforePrompt);

        // With the threshold at 5, calls one to five raise the count from 0 to 5 and the sixth
        // call shows the prompt and resets it to 0. The count is saved immediately so a crash does
        // not lose it.
        if (runs >= runsBeforePrompt)
        {
            ShowRateThisAppPrompt();
            runs = 0;
            PlayerPrefs.SetInt(COUNTER_NAME, runs);
            PlayerPrefs.Save();
            return;
        }
        else
        {
            runs++;
            PlayerPrefs.SetInt(COUNTER_NAME, runs);
            PlayerPrefs.Save();
        }
    }

    public static void UserHasRated()
    {
        PlayerPrefs.SetInt(RATED_FLAG_NAME, 1);
        PlayerPrefs.Save();
    }
}
