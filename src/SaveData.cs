/*
 * Defines the serializable save state. GameStatistics counts progress, and SaveData holds options,
 * a player list with an active index, and village entries looked up on the active player. Backup
 * copies the options and the active player's game mode into private fields. Restore writes them
 * back and pushes each one through Main's setters, so screen mode, volumes, cursor and language
 * take effect again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json;

[System.Serializable]
public class GameStatistics
{
    public int LevelsCompleted = 0;
    public float TimePlayed = 0f;

    public int TotalMatchs = 0;
    public int TotalTokens = 0;

    public bool SwapMode = false;
    public bool ChainMode = false;
    public bool PopMode = false;
}


[System.Serializable]
public class SaveData
{
    public GameStatistics Statistics = new GameStatistics();

    public bool CustomCursor = true;
    public bool FullScreen = true;
    public float MusicVolume = 0.7f;
    public float SfxVolume = 0.7f;
    public bool ShowHelp = true;
    public bool ShowHints = true;
    public string GameLanguage = string.Empty;

    public bool UnlockedGame;

    private bool _CustomCursor;
    private bool _FullScreen;
    private GameMode _GameMode;
    private float _MusicVolume;
    private float _SfxVolume;
    private bool _ShowHelp;
    private bool _ShowHints;

    public int ShowEnjoy = 10;
    public string _Language;

    public bool TwoPlayerMode = false;

    public List<Player> playerList;

    /// <summary>
    /// A value of -1 means no player is active, and player then returns null.
    /// </summary>
    public int ActivePlayerIndex = -1;

    public bool ShowGreenLight = true;

    /// <summary>
    /// JsonIgnore keeps this computed value out of serialization; it is derived from playerList and
    /// ActivePlayerIndex.
    /// </summary>
    [JsonIgnore]
    public Player player
    {
        get
        {
            // The index is not compared with Count, so it has to stay below the list size when it
            // is set.
            if (ActivePlayerIndex >= 0 && playerList.Count > 0)
            {
                return playerList[ActivePlayerIndex];
            }
            return null;
        }
    }

    public void Backup()
    {
        _FullScreen = FullScreen;
        _MusicVolume = MusicVolume;
        _SfxVolume = SfxVolume;
        _CustomCursor = CustomCursor;
        _ShowHelp = ShowHelp;
        _ShowHints = ShowHints;
        // Reads the game mode through Main.main.player, so Backup needs an active player; the same
        // holds for Restore.
        _GameMode = Main.main.player.GameMode;
        _Language = GameLanguage;
    }
    public void Restore()
    {
        FullScreen = _FullScreen;
        MusicVolume = _MusicVolume;
        SfxVolume = _SfxVolume;
        CustomCursor = _CustomCursor;
        ShowHelp = _ShowHelp;
        ShowHints = _ShowHints;
        Main.main.player.GameMode = _GameMode;

        // Each setter applies its value right away: screen mode, mixer volumes and cursor
        // visibility.
        Main.main.SetFullScreen(FullScreen);

        Main.main.SetMusicVolume(MusicVolume);

        Main.main.SetSFXVolume(SfxVolume);

        Main.main.SetCustomCursor(CustomCursor);

        GameLanguage = _Language;
        // The language is set again only when it differs, and NeedUpdateTranslation marks the
        // change for other code to act on.
        if (LocalizationManager.CurrentLanguage != GameLanguage)
        {
            LocalizationManager.CurrentLanguage = GameLanguage;
            Main.main.NeedUpdateTranslation = true;
        }
    }

    /// <summary>
    /// Uses an exact, case-sensitive name match and returns false for an empty list.
    /// </summary>
    public bool TemPlayer(string text)
    {
        bool tem = false;
        foreach (Player play in playerList)
        {
            if (play.Name == text)
            {
                tem = true;
                break;
            }
        }
        return tem;
    }

    /// <summary>
    /// Returns the active player's entry for this name, or adds a new hidden one. Repeated calls
    /// with the same name therefore share one entry.
    /// </summary>
    public VillageSave VillageSave(string name)
    {
        foreach (VillageSave item in Main.main.player.VillageSaveList)
        {
            if (item.Objeto == name)
                return item;
        }
        VillageSave sav = new VillageSave();
        sav.Objeto = name;
        sav.Visible = false;
        Main.main.player.VillageSaveList.Add(sav);
        return sav;
    }

    public void CheckAchievements()
    {
        float hours = Statistics.TimePlayed / 60f / 60f;
    }
}
