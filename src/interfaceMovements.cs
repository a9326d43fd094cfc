/*
 * Drives the moves display in challenge mode. Each frame it takes the fraction of moves used,
 * pulses the radial when that fraction changes, and eases both radial fills toward it. It also
 * shows the number of moves left. Once moves reach zero and the board is idle and playing, it
 * opens one of two out-of-moves dialogs, depending on the player's extra moves. In other modes it
 * hides the label and empties the first radial.
 */
using Match3Board;
using UnityEngine;

public class interfaceMovements : MonoBehaviour
{
    public TMPro.TextMeshPro labelMoviments;
    public tk2dRadialSprite radial;
    public tk2dRadialSprite radial2;
    public float MovimentAnim;
    public float oldMoviment;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (Main.main.player.GameMode == GameMode.gmChallenge)
        {
            // This is the fraction of moves used: 12 used out of 30 gives 0.4.
            var moviment = (Board.board.Statistics.Movements/(float) Board.board.Info.TotalMovimentos);
            // oldMoviment starts at 0, so no pulse happens until the first move is spent.
            if (oldMoviment != moviment)
            {
                // The radial scales up to 1.1 over 0.3 s, then back to 1 over another 0.3 s after
                // a 0.3 s delay.
                LeanTween.scale(radial.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.3f).setEase(LeanTweenType.easeInOutSine);
                LeanTween.scale(radial.gameObject, new Vector3(1, 1, 1), 0.3f)
                    .setEase(LeanTweenType.easeInOutSine).setDelay(0.3f);
                if ((Board.board.Info.TotalMovimentos - Board.board.Statistics.Movements) < 10)
                    radial2.GetComponent<Glow>().Play(-1);
                else
                    radial2.GetComponent<Glow>().Play(0.6f);
            }
            oldMoviment = moviment;
            // The fill moves at most 1/5 per second toward the target and is clamped so it never
            // passes it. Going from 0 to 1 takes 5 s, and a jump from 0.4 to 0.5 takes 0.5 s.
            if (MovimentAnim < moviment)
                MovimentAnim = Mathf.Clamp(MovimentAnim + Time.deltaTime/5.0f, 0, moviment);
            else if (MovimentAnim > moviment)
                MovimentAnim = Mathf.Clamp(MovimentAnim - Time.deltaTime/5.0f, moviment, MovimentAnim);
            radial.Value = MovimentAnim;
            radial2.Value = MovimentAnim;
            labelMoviments.text = (Board.board.Info.TotalMovimentos - Board.board.Statistics.Movements).ToString();
            labelMoviments.GetComponent<Renderer>().enabled = true;
            // The dialog opens only when no moves remain, ParadoTickCount is at least 2, the board
            // is playing, and GameUtils allows a dialog.
            if ((Board.board.Info.TotalMovimentos - Board.board.Statistics.Movements) <= 0 &&
                Board.board.ParadoTickCount >= 2 &&
                Board.board.isPlaying() && GameUtils.CanShowDialog())
            {
                if (Main.main.player.ExtraMoves <= 0)
                {
                    GameUtils.ShowDialog(LevelInterface.instance.fornNoMovesLeftNoExtraMoves);
                }
                else
                {
                    // The offer is capped at 5. With 8 extra moves the message gets (8, 5), and
                    // with 3 it gets (3, 3).
                    if (Main.main.player.ExtraMoves > 5)
                        LevelInterface.instance.formNoMovesLeftLabel.text =
                            string.Format(I2.Loc.LocalizationManager.GetTermTranslation("outofmovesmessage"),
                                Main.main.player.ExtraMoves, 5);
                    else
                        LevelInterface.instance.formNoMovesLeftLabel.text =
                            string.Format(I2.Loc.LocalizationManager.GetTermTranslation("outofmovesmessage"),
                                Main.main.player.ExtraMoves, Main.main.player.ExtraMoves);
                    GameUtils.ShowDialog(LevelInterface.instance.formNoMovesLeft);
                }
            }
        }
        else
        {
            labelMoviments.GetComponent<Renderer>().enabled = false;
            radial.Value = 0;
        }
    }
}
