/*
 * Shows a single splash. The black overlay fades out, the screen holds for four seconds while it
 * is clear, then black fades in and the main menu loads through Loading. A key press after one
 * second ends the hold early.
 */
using UnityEngine;

public class LoadingScreenWindowsStore : MonoBehaviour
{
    public SpriteFadeInOut Black;
    private float Delay = 0f;
    private bool Completed = false;
    public GameObject MainPrefab;
    public bool MainStarted = false;
    private ResourceRequest request;

    void Start()
    {
        Black.gameObject.SetActive(true);
        Black.FadeOut();
    }

    void Update()
    {
        Delay += Time.deltaTime;

        if (Black._sprite.color.a == 0f && !MainStarted)
        {
            MainStarted = true;
        }

        if (Delay > 4f && !Completed)
        {
            // Completed ensures the fade and the menu load are started only once.
            if (Black._sprite.color.a == 0f)
            {
                Delay = 0f;
                Completed = true;
                Black.FadeIn(GoToMenu);
            }
        }

        if (Input.anyKeyDown)
        {
            if (Black._sprite.color.a == 0f && Delay > 1f)
            {
                // With Delay at 4, the next frame's Delay plus deltaTime passes the 4 s test.
                Delay = 4;
            }
        }
    }
    public void GoToMenu()
    {
        Loading.LasttLevelLoaded = "mainmenu";
        Loading.instance.LoadLevel("mainmenu");
    }
}
