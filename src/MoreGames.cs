/*
 * Runs the more-games overlay, which is loaded as an additive scene. It zooms in from zero scale
 * and then fades in a black backdrop. Closing reverses this: the backdrop fades out, the overlay
 * zooms to zero, and the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class MoreGames : MonoBehaviour
{
    public static bool ShowingMoreGames = false;
    public SpriteFadeInOut Black;
    /// <summary>
    /// Guards Close so the fade-out and zoom-out start only once.
    /// </summary>
    public bool Closing;

    

    private void Start()
    {
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        LeanTween.scale(gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutSine).setOnComplete(ShowBlack);
        Black.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
    }

    public void ShowBlack()
    {
        Black.FadeIn();
    }

    private void Update()
    {
        // GetKey fires on every frame while Escape is held; the Closing flag limits that to one
        // close.
        if (Input.GetKey(KeyCode.Escape)) {
            Close();
            return;
        }
    }

    public void Close()
    {
        if (!Closing)
        {
            Black.FadeOut(ZoomOut);
            Closing = true;
        }
    }

    private void ZoomOut()
    {
        LeanTween.scale(gameObject, new Vector3(0, 0, 0), 1f).setEase(LeanTweenType.easeInBack).setOnComplete(Die);
    }

    private void Die()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void VisitUs()
    {
            Analytics.CustomEvent("VisitUs", new Dictionary<string, object>
            {
                {"PlayTime", Main.main.SaveData.Statistics.TimePlayed}
            });

            Application.OpenURL("http://www.garritix.com");
    }

    public static void ShowMoreGames()
    {
        // Set here; nothing in this class clears it.
        ShowingMoreGames = true;
        Application.LoadLevelAdditive("moregames");
    }
}
