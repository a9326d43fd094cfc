/*
 * Describes one village goal: a dialog that unlocks above a player level, and a buy button whose
 * purchase completes the goal. CheckGoal runs for each goal from PlayerMessages.CheckGoals; it
 * refreshes translations, finds the button by name, and moves the goal from its dialog to
 * completion. The cached button and translation fields are marked [JsonIgnore], which affects only
 * Newtonsoft.
 */
using System;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class PlayerGoals
{
    /// <summary>
    /// I2 term key for the goal title shown on completion.
    /// </summary>
    public string Goal = string.Empty; 

    /// <summary>
    /// Private but [SerializeField], so the JsonUtility save carries it; the Newtonsoft BSON load
    /// does not, and there a loaded goal keeps its default enum value.
    /// </summary>
    [SerializeField] private GeishaSamuraiDialog GeishaSamurai;

    public int LevelRequired;

    /// <summary>
    /// I2 term key for the dialog; when it is empty there is no dialog and the goal is active at
    /// once.
    /// </summary>
    public string MessageText;

    public bool DialogDisplayed;

    public bool ObjectiveCompleted;

    /// <summary>
    /// Name of the village buy button that CheckGoal looks for.
    /// </summary>
    public string btBuy = "bt";

    [JsonIgnore] public VillageBuyItem btBuyObject;

    [JsonIgnore] public string GoalTranslation;

    [JsonIgnore] public string GoalMessageTranslation;

    public PlayerGoals()
    {
    }

    public PlayerGoals(string _goal, int _levelrequired, string _messagetext, GeishaSamuraiDialog _geishaSamurai, string _btBuy)
    {
        LevelRequired = _levelrequired;
        MessageText = _messagetext;
        GeishaSamurai = _geishaSamurai;
        btBuy = _btBuy;
        Goal = _goal;
    }

    public void CheckGoal()
    {
        // Returns early when a saved goal lacks either term key.
        if (Goal == null || MessageText == null)
            return;

        // Translations are fetched again when missing or after a language change.
        if (GoalTranslation == null || GoalMessageTranslation == null || GoalTranslation == string.Empty ||
            GoalMessageTranslation == string.Empty || Main.main.NeedUpdateTranslation)
        {
            GoalTranslation = LocalizationManager.GetTermTranslation(Goal);
            GoalMessageTranslation = LocalizationManager.GetTermTranslation(MessageText);
        }

        // The button is searched for by name until found; if no button matches, the search runs
        // again on the next call.
        if (!btBuyObject)
        {
            var gb = (GameObject) null;
            foreach (var tempgb in Village.instance.VillageBuyButtons)
                if (tempgb.name == btBuy)
                {
                    gb = tempgb;
                    break;
                }

            if (gb) btBuyObject = gb.GetComponent<VillageBuyItem>();
        }

        // The else-if below belongs to the inner if, so completion is checked only after the
        // dialog has shown or when there is no dialog.
        if (Village.instance.PodeExibirDialog() && !ObjectiveCompleted)
            if (!DialogDisplayed && MessageText != string.Empty)
            {
                // The test is strictly greater, so LevelRequired 2 shows the dialog from level 3.
                if (Main.main.player.Level > LevelRequired)
                {
                    DialogDisplayed = true;
                    switch (GeishaSamurai)
                    {
                        case GeishaSamuraiDialog.Geisha:
                            Village.instance.formGeisha.Show(string.Format(GoalMessageTranslation, Main.main.player.Name));
                            break;
                        case GeishaSamuraiDialog.Samurai:
                            Village.instance.formSamurai.Show(string.Format(GoalMessageTranslation, Main.main.player.Name));
                            break;
                    }
                }
            }
            else if (!ObjectiveCompleted && btBuyObject != null && btBuyObject.Comprado)
            {
                // Buying the matched button completes the goal once: it shows the hint with the
                // goal title and sprite, resets the village dialog counter and plays a sound.
                ObjectiveCompleted = true;
                Village.instance.Hint.hintTitle.text = LocalizationManager.GetTermTranslation("goalcompleted");
                Village.instance.Hint.hintDescription.text = GoalTranslation;
                Village.instance.Hint.hintSprite.SetSprite(btBuyObject.BuySprite);
                GameUtils.ShowDialog(Village.instance.Hint.formHint, 0, true, true);
                Village.instance.formGeishaSamuraiTickCount = 0;
                SoundManager.PlaySFX("sfx-unlocked-awards");
            }
    }

    public bool Active()
    {
        // True once the dialog has shown, or when the goal has no dialog.
        return DialogDisplayed || MessageText == string.Empty;
    }
}
