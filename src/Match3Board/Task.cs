/*
 * Shows one board task: a sprite, a progress bar with a halo that follows the bar's fill, a popup
 * with a localized "value of max" label and a completed label. Start scales the sprite in and
 * hides the popup. Each frame, Update reads the public Value and MaxValue to drive the bar and
 * labels and to choose the task or empty sprite. ShowHint (also run on click) briefly pops the
 * popup. Completed switches to the completed look and fades the empty sprite in. Update also runs
 * in the editor.
 */
using UnityEngine;
using DG.Tweening;

namespace Match3Board
{
    [ExecuteInEditMode]
    public class Task : MonoBehaviour
    {
        public tk2dSprite HaloSprite;
        public float MaxValue, Value;
        public BoardObjectiveUpdate Objective;
        public ParticleSystem TaskParticle;
        public tk2dUIProgressBar ProgreesBar;
        public GameObject popProgress;
        public TMPro.TextMeshPro labelObjetiveCompleted;
        public TMPro.TextMeshPro labelProgress;
        public string TaskText;
        private float VisibleTickCount;
        public tk2dSprite emptySprite;
        public tk2dSprite taskSprite;
        private string TagTokensToFill;

        private void Start()
        {
            // The popup starts at zero scale and stays hidden until ShowHint grows it.
            popProgress.transform.localScale = new Vector3(0, 0, 1);
            taskSprite.transform.localScale = new Vector3(0, 0, 1);
            LeanTween.scale(taskSprite.gameObject, Vector3.one, 2.0f).setEase(LeanTweenType.easeOutBack);
            // A localized format string that takes two numbers, filled in by Update.
            TagTokensToFill = I2.Loc.LocalizationManager.GetTermTranslation("tokenstofillvalue");
        }

        private void OnMouseUp()
        {
            ShowHint();
        }

        public void ShowHint()
        {
            VisibleTickCount = 1.0f;
            LeanTween.scale(popProgress, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBounce);
            // Queued at the same time as the grow tween but delayed 2 s, so the popup shows for
            // about 2 s after its 0.5 s grow, then shrinks back.
            LeanTween.scale(popProgress, new Vector3(0, 0, 1), 0.5f).setEase(LeanTweenType.easeInOutBounce).setDelay(2);
            LeanTween.scale(taskSprite.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.3f);
            // The sprite shrinks to 0.9 over 0.3 s, and after 0.4 s grows back to full size,
            // giving a press pulse.
            LeanTween.scale(taskSprite.gameObject, Vector3.one, 0.3f).setDelay(0.4f);
            SoundManager.PlaySFX(SoundManager.Load("sfx-click"));
            // For a gold tile task, every cell on the board glows so the player can find those
            // tiles.
            if (taskSprite.CurrentSprite.name == "gold_tile")
            {
                var tabs = Board.board.Tabs;
                var length = tabs.GetLength(0);
                var height = tabs.GetLength(1);

                for (var x=0; x<length; x++)
                for (var y = 0; y < height; y++)
                {
                    BoardTab cell = tabs[x, y];
                    cell.GlowGoldTile();
                }
            }
        }

        void Update()
        {
            ProgreesBar.Value = Value / MaxValue;
            if (Value < MaxValue)
            {
                HaloSprite.gameObject.SetActive(true);
                labelObjetiveCompleted.gameObject.SetActive(false);
                labelProgress.transform.parent.gameObject.SetActive(true);
                // Both numbers are cut to whole values, so a Value of 2.7 shows as 2.
                labelProgress.SetText(TagTokensToFill, (int) Value, (int) MaxValue);
            }
            else
            {
                labelObjetiveCompleted.gameObject.SetActive(true);
                labelProgress.transform.parent.gameObject.SetActive(false);
            }

            taskSprite.gameObject.SetActive(Objective != null);
            // With an objective and an active halo the task sprite shows; once the halo is off,
            // the empty sprite shows instead.
            emptySprite.gameObject.SetActive(Objective == null || !HaloSprite.gameObject.activeSelf);

            if (emptySprite.gameObject.activeSelf)
            {
                HaloSprite.gameObject.SetActive(false);
                ProgreesBar.gameObject.GetComponent<tk2dClippedSprite>().SetSprite("task_progress_completed");
            }

            // The halo follows the bar's clip width: at 0.5 it sits at x = -35 + 34 = -1; at 0 the
            // result -35 is raised to the floor of -32.
            HaloSprite.transform.localPosition = new Vector3(Mathf.Max(-32, -35 + ProgreesBar.clippedSpriteBar.ClipRect.width*68), HaloSprite.transform.localPosition.y, HaloSprite.transform.localPosition.z);
        }

        public void Completed()
        {
            HaloSprite.gameObject.SetActive(false);
            ProgreesBar.gameObject.GetComponent<tk2dClippedSprite>().SetSprite("task_progress_completed");
            SoundManager.PlaySFX(SoundManager.Load("sfx-task-complete"));
            ShowHint();
            TaskParticle.Play();
            emptySprite.gameObject.SetActive(true);
            emptySprite.color = new Color(1, 1, 1, 0);
            // The empty sprite starts fully transparent and, after a 4 s delay, fades to opaque
            // over 3 s.
            DOTween.ToAlpha(() => emptySprite.color, x => emptySprite.color = x, 1, 3).SetEase(Ease.InOutSine).SetDelay(4);
        }
    }
}
