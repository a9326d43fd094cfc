/*
 * Level results screen. Enabling it sends an analytics event with the move count, starts the
 * DoTheMagic coroutine and updates the achievement statistics; disabling it saves. DoTheMagic
 * resets the labels and then counts each figure up from zero, about one second per figure and two
 * for gold, playing a capped tick every frame. It then credits the tile gold to the player and
 * pops in the continue button. The score count is skipped when the score is zero, and remaining
 * moves are counted only in challenge mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using TMPro;
using Match3Board;

public class formLevelCompleted : MonoBehaviour {

    public TextMeshPro lbMovements;
    public TextMeshPro lbMovementsRemain;
    public TextMeshPro lbScore;
    public TextMeshPro lbGoldTile;
    public TextMeshPro lbTotalGold;
    public TextMeshPro lbPercenteCompleted;
    public tk2dClippedSprite LevelBar;
    public GameObject btContinue;

    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Saves whenever the dialog is disabled, which also stores the gold credited by DoTheMagic.
    /// </summary>
    public void OnDisable()
    {
        Main.main.Save();
    }

    void OnEnable()
    {

        RateControl.LogEvent();

        // The event name carries the level number, for example "LevelCompleted 7", and the move
        // count is its only parameter.
        string eventID = "LevelCompleted " + Main.main.player.Level.ToString();
        Dictionary<string, object> segments = new Dictionary<string, object>();
        segments.Add("Movements", Board.board.Statistics.Movements);

        Analytics.CustomEvent(eventID, segments);

        StartCoroutine("DoTheMagic");

        //Achievements
        Main.main.SaveData.Statistics.LevelsCompleted++;
        // Records each match mode that has completed a level; unlisted modes set nothing before
        // achievements are checked.
        switch (Main.main.player.MatchMode)
        {
            case MatchMode.mmSwap:
                Main.main.SaveData.Statistics.SwapMode = true;
                break;
            case MatchMode.mmChain:
                Main.main.SaveData.Statistics.ChainMode = true;
                break;
            case MatchMode.mmPop:
                Main.main.SaveData.Statistics.PopMode = true;
                break;
            default:
                break;
        }
        Main.main.SaveData.CheckAchievements();

    }

    public IEnumerator DoTheMagic()
    {        

        lbMovements.text = "0";
        lbMovementsRemain.text = "0";
        lbScore.text = "0";
        lbGoldTile.text = "0";
        lbTotalGold.text = "0";

        // Progress is shown as Level - 1 percent; for example, level 26 shows 25% and clips the
        // bar to a quarter of its width.
        lbPercenteCompleted.text = string.Format("{0:0.##}", Main.main.player.Level - 1) + "%";
        LevelBar.ClipRect = new Rect(0, 0, (Main.main.player.Level - 1) / 100f, 1f);

        // Kept hidden until the gold has been credited at the end of the coroutine.
        btContinue.SetActive(false);
        

        yield return new WaitForSeconds(0.5f);

        float movementsProgress = 0f;
        while (movementsProgress < 1)
        {
            // Progress grows by frame time and is clamped to 1, so the count takes about one
            // second; the last frame writes the exact value instead of a rounded product.
            movementsProgress = Mathf.Clamp(movementsProgress + (Time.deltaTime), 0f, 1f);
            if (movementsProgress < 1)
                lbMovements.text = Mathf.RoundToInt(Board.board.Statistics.Movements * movementsProgress).ToString();
            else
                lbMovements.text = Board.board.Statistics.Movements.ToString();
            SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue, default(Vector3));
            yield return null;
        }

        yield return new WaitForSeconds(0.3f);

        if (Main.main.player.GameMode == GameMode.gmChallenge)
        {
            float movementsRemainProgress = 0f;
            while (movementsRemainProgress < 1)
            {
                movementsRemainProgress = Mathf.Clamp(movementsRemainProgress + (Time.deltaTime), 0f, 1f);
                if (movementsRemainProgress < 1)
                    lbMovementsRemain.text = Mathf.RoundToInt((Board.board.Info.TotalMovimentos - Board.board.Statistics.Movements) * movementsRemainProgress).ToString();
                else
                    lbMovementsRemain.text = (Board.board.Info.TotalMovimentos - Board.board.Statistics.Movements).ToString();
                SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue, default(Vector3));
                yield return null;
            }
        }
        else
        {
            lbMovementsRemain.text = I2.Loc.LocalizationManager.GetTermTranslation("relaxed");
            SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue, default(Vector3));       
        }

        yield return new WaitForSeconds(0.3f);

        // A zero score leaves the label at 0 and skips both the animation and its sound.
        if (Board.board.Statistics.Score > 0)
        {
            float scoreProgress = 0f;
            while (scoreProgress < 1)
            {
                scoreProgress = Mathf.Clamp(scoreProgress + (Time.deltaTime), 0f, 1f);
                if (scoreProgress < 1)
                    lbScore.text = Mathf.RoundToInt(Board.board.Statistics.Score * scoreProgress).ToString();
                else
                    lbScore.text = Board.board.Statistics.Score.ToString();
                SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue, default(Vector3));
                yield return null;
            }
        }



        float goldProgress = 0f;
        while (goldProgress < 1)
        {
            // Advances at half the rate, so the gold figures count up over about two seconds.
            goldProgress = Mathf.Clamp(goldProgress + (Time.deltaTime / 2f), 0f, 1f);
            if (goldProgress < 1)
            {
                lbGoldTile.text = Mathf.RoundToInt(Board.board.Objectives.GoldTile.Needed * goldProgress).ToString();
                // Each gold tile is worth 50 gold; for example, 12 tiles count up to 600.
                lbTotalGold.text = Mathf.RoundToInt((Board.board.Objectives.GoldTile.Needed * 50) * goldProgress).ToString();
            }
            else
            {
                lbGoldTile.text = Mathf.RoundToInt(Board.board.Objectives.GoldTile.Needed).ToString();
                lbTotalGold.text = Mathf.RoundToInt(Board.board.Objectives.GoldTile.Needed * 50).ToString();
            }

            SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue, default(Vector3));
            yield return null;
        }

        SoundManager.PlaySFX(SoundManager.Load("sfx-results-coin-falling"), false, 0, float.MaxValue, float.MaxValue, default(Vector3));
        // Gold is credited once, after the animation. If the dialog's GameObject is deactivated
        // before this point, its coroutine stops and this line is not reached.
        Main.main.player.Gold += Board.board.Objectives.GoldTile.Needed * 50;

        yield return new WaitForSeconds(0.3f);
        btContinue.SetActive(true);
        // Starts at zero scale and grows to full size over half a second with a bounce ease.
        btContinue.transform.localScale = new Vector3(0f, 0f, 1f);
        LeanTween.scale(btContinue, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBounce);
        SoundManager.PlaySFX(SoundManager.Load("sfx-powerup-ready"), false, 0, float.MaxValue, float.MaxValue, default(Vector3));

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
