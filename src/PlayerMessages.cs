/*
 * Stores per-player tutorial and story flags, plus the list of village goals. CreateGoals builds
 * the fixed goal list. CheckGoals runs each goal's CheckGoal and then clears
 * Main.main.NeedUpdateTranslation. ActiveGoals returns the goals whose dialog has shown or that
 * have none. MainMenu.Play sets IntroGame to choose between the intro and the village.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerMessages
{
    public bool FirstBuilding;
    public bool FirstBuildingCompleted;
    public bool FirstBuildingFoiComprada;

    /// <summary>
    /// CreateGoals fills this with exactly 20 entries, and ActiveGoals relies on that count.
    /// </summary>
    public List<PlayerGoals> Goals;

    public bool Group1Completed;

    public bool Group2Completed;

    public bool Group3Completed;
    public bool Group4Completed;
    public bool Group5Completed;

    public int Welcome;

    /// <summary>
    /// Starts true for a new object, unlike the other flags.
    /// </summary>
    public bool NeedSelectGameMode = true;

    public bool IntroGame;
    public bool Ending;


    public bool helpswapmode;
    public bool helppopmode;
    public bool helpchainmode;
    public bool helpgoldentile;
    public bool helprotate;
    public bool helpgoldenchest;
    public bool helpaxe;
    public bool helpbomb;
    public bool helpbow;
    public bool helpmegabomb;
    public bool helpbox;
    public bool helpwood;
    public bool helpboxbomb;
    public bool helprock;
    public bool helpice;
    public bool helpchain;
    public bool helpmetal;
    public bool helpbonuspowerup;
    public bool helpshuffle;
    public bool helptimer;
    public bool helptaskbar;
    public bool helppinchmove;
    public bool helppinchzoom;
    public bool helpmatchmode;
    public bool HelpPower1;
    public bool HelpPower2;
    public bool HelpPower3;
    public bool HelpPower4;


    public bool Group1Ready;
    public bool Group2Ready;
    public bool Group3Ready;
    public bool Group4Ready;
    public bool Group5Ready;

    public List<PlayerGoals> ActiveGoals()
    {
        var activeGoals = new List<PlayerGoals>();
        // Reads indices 0 to 19 only, so Goals needs at least 20 entries; any entries beyond that
        // are ignored.
        for (var i = 0; i < 20; i++)
            if (Goals[i].Active())
                activeGoals.Add(Goals[i]);
        return activeGoals;
    }

    public void CheckGoals()
    {
        foreach (var goal in Goals)
            goal.CheckGoal();
        // Cleared only after every goal has had the chance to fetch its translations again, so one
        // language change refreshes all of them.
        Main.main.NeedUpdateTranslation = false;
    }

    public void CreateGoals()
    {
        // Replaces any existing list, dropping the progress flags it held.
        Goals = new List<PlayerGoals>();
        // goal1 has no dialog, so it is active from the start and completes when buy1 is bought.
        Goals.Add(new PlayerGoals("goal1", 0, string.Empty, GeishaSamuraiDialog.Geisha, "buy1"));
        // Each later goal opens its dialog above its level, so goal2 opens from level 3; the
        // thresholds rise through the list.
        Goals.Add(new PlayerGoals("goal2", 2, "goalfterlevel2", GeishaSamuraiDialog.Samurai, "buy2"));
        Goals.Add(new PlayerGoals("goal3", 4, "goalfterlevel4", GeishaSamuraiDialog.Geisha, "buy3"));
        Goals.Add(new PlayerGoals("goal4", 6, "goalfterlevel6", GeishaSamuraiDialog.Samurai, "buy4"));
        Goals.Add(new PlayerGoals("goal5", 11, "goalfterlevel11", GeishaSamuraiDialog.Geisha, "buy5"));
        Goals.Add(new PlayerGoals("goal6", 13, "goalfterlevel13", GeishaSamuraiDialog.Samurai, "buy6"));
        Goals.Add(new PlayerGoals("goal7", 16, "goalfterlevel16", GeishaSamuraiDialog.Geisha, "buy7"));
        Goals.Add(new PlayerGoals("goal8", 19, "goalfterlevel19", GeishaSamuraiDialog.Samurai, "buy8"));


        Goals.Add(new PlayerGoals("goal9", 31, "goalfterlevel31", GeishaSamuraiDialog.Samurai, "buy9"));
        Goals.Add(new PlayerGoals("goal10", 34, "goalfterlevel34", GeishaSamuraiDialog.Geisha, "buy10"));
        Goals.Add(new PlayerGoals("goal11", 40, "goalfterlevel40", GeishaSamuraiDialog.Samurai, "buy11"));
        Goals.Add(new PlayerGoals("goal12", 44, "goalfterlevel44", GeishaSamuraiDialog.Geisha, "buy12"));
        Goals.Add(new PlayerGoals("goal13", 52, "goalfterlevel52", GeishaSamuraiDialog.Geisha, "buy13"));
        Goals.Add(new PlayerGoals("goal14", 54, "goalfterlevel54", GeishaSamuraiDialog.Samurai, "buy14"));
        Goals.Add(new PlayerGoals("goal15", 59, "goalfterlevel59", GeishaSamuraiDialog.Geisha, "buy15"));
        Goals.Add(new PlayerGoals("goal16", 64, "goalfterlevel64", GeishaSamuraiDialog.Samurai, "buy16"));
        Goals.Add(new PlayerGoals("goal17", 72, "goalfterlevel72", GeishaSamuraiDialog.Geisha, "buy17"));
        Goals.Add(new PlayerGoals("goal18", 76, "goalfterlevel76", GeishaSamuraiDialog.Samurai, "buy18"));
        Goals.Add(new PlayerGoals("goal19", 81, "goalfterlevel81", GeishaSamuraiDialog.Geisha, "buy19"));
        Goals.Add(new PlayerGoals("goal20", 86, "goalfterlevel86", GeishaSamuraiDialog.Samurai, "buy20"));
    }
}
