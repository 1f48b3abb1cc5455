/*
 * Asks for a store rating. The answers and a count of level starts are kept in PlayerPrefs as JSON.
 * Every tenth level start opens the formRate kept under Main's canvas, unless the player said not
 * to ask again or already rated this version.
 */
using System;
using UnityEngine;

[Serializable]
public class RateControl
{
    const string PrefsKey = "RateControl";
    const int LevelStartsBeforeAsking = 10;
    const string RateUrl = "http://store.example/rate";

    static RateControl loaded;

    /// <summary>Read from PlayerPrefs on first use.</summary>
    public static RateControl instance => loaded ?? (loaded = JsonUtility.FromJson<RateControl>(PlayerPrefs.GetString(PrefsKey, "{}")));

    public bool DontAsk;
    public string LastVersionRated = "";
    public int LevelStarts;

    public void Save()
    {
        PlayerPrefs.SetString(PrefsKey, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
    }

    public static void LogEvent()
    {
        instance.LevelStarts++;
        if (instance.LevelStarts >= LevelStartsBeforeAsking && !instance.DontAsk && instance.LastVersionRated != MainBase.Version)
        {
            // "Remind me later" asks again after another ten level starts.
            instance.LevelStarts = 0;
            Main.main.Canvas.GetComponentInChildren<formRate>(true).Show();
        }
        instance.Save();
    }

    public static void RateNow()
    {
        Application.OpenURL(RateUrl);
    }
}
