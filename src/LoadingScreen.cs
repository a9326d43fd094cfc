/*
 * Shows up to three splash images from the streaming assets folder, then hands over to the main
 * menu through Loading. Start clears the black overlay and starts three loader coroutines. Each
 * one builds a Sprite from its jpg, over WWW when the path holds a URL scheme or straight from
 * disk otherwise, and a missing or failed file leaves that sprite null. Update moves to the next
 * splash after each two-second hold while the overlay is clear. It fades black in and swaps the
 * image in the fade callback, and after the last step it loads "mainmenu". A key press after one
 * second cuts the current hold short.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;

public class LoadingScreen : MonoBehaviour
{
    public SpriteFadeInOut Black;
    private float Delay = 0f;
    private bool Completed = false;
    /// <summary>
    /// Number of the splash on screen. It starts at 1, and Update raises it before it picks the
    /// next image.
    /// </summary>
    public int SplashNow = 1;

    public Sprite Splash1;
    public Sprite Splash2;
    public Sprite Splash3;
    string Splash1File;
    string Splash2File;
    string Splash3File;
    public SpriteRenderer SplashSprites;
    public GameObject MainPrefab;
    private ResourceRequest request;

    void Start()
    {
        Black.gameObject.SetActive(true);

        // Alpha 0 is the "overlay clear" state that both the hold timer and the key check wait
        // for.
        Black._sprite.color = new Color(0, 0, 0, 0);

        Splash1File = Path.Combine(Application.streamingAssetsPath, "splash1" + ".jpg");
        Splash2File = Path.Combine(Application.streamingAssetsPath, "splash2" + ".jpg");
        Splash3File = Path.Combine(Application.streamingAssetsPath, "splash3" + ".jpg");

        StartCoroutine("LoadSplash1");
        StartCoroutine("LoadSplash2");
        StartCoroutine("LoadSplash3");
    }
    IEnumerator LoadSplash1()
    {
        // Paths that contain a scheme are fetched with WWW; plain file paths are read with File in
        // the else branch.
        if (Splash2File.Contains("://"))
        {
            WWW www = new WWW(Splash1File);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.texture)
            {

                // The pivot is centered and pixels-per-unit is 1, so one texel maps to one world
                // unit.
                Splash1 = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 1f);
            }
        }
        else
        {
            // The 2x2 size is only a starting value, because LoadImage resizes the texture to fit
            // the decoded image.
            Texture2D texture = new Texture2D(2, 2);
            if (File.Exists(Splash1File))
            {
                texture.LoadImage(File.ReadAllBytes(Splash1File));
                Splash1 = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1f);
            }
        }
        // Only the first splash is assigned here, so it appears as soon as it loads. Splash2 and
        // Splash3 are shown later by the fade callbacks.
        SplashSprites.sprite = Splash1;
    }
    IEnumerator LoadSplash2()
    {

        if (Splash2File.Contains("://"))
        {
            WWW www = new WWW(Splash2File);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.texture)
            {
                Splash2 = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 1f);
            }
        }
        else
        {
            Texture2D texture = new Texture2D(2, 2);
            if (File.Exists(Splash2File))
            {
                texture.LoadImage(File.ReadAllBytes(Splash2File));
                Splash2 = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1f);
            }
        }
    }
    IEnumerator LoadSplash3()
    {

        if (Splash2File.Contains("://"))
        {
            WWW www = new WWW(Splash3File);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.texture)
            {
                Splash3 = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 1f);
            }
        }
        else
        {
            Texture2D texture = new Texture2D(2, 2);
            if (File.Exists(Splash3File))
            {
                texture.LoadImage(File.ReadAllBytes(Splash3File));
                Splash3 = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1f);
            }
        }
    }

    void Update()
    {
        Delay += Time.deltaTime;

        // A step happens only once more than 2 s has passed and the overlay is fully clear. Delay
        // keeps counting during a fade, but the alpha check blocks the step until the fade-out has
        // finished.
        if (Delay > 2f && !Completed)
        {
            if (Black._sprite.color.a == 0f)
            {
                Delay = 0f;
                // Worked trace: from 1, SplashNow becomes 2. If Splash2 is null, the SplashNow ==
                // 3 test also fails (it is 2), so the sequence ends at once, even when Splash3
                // loaded. From 2 with Splash3 present, it becomes 3 and shows Splash3, and the
                // next step makes it 4 and ends.
                SplashNow++;
                if (SplashNow == 2)
                {
                    if (Splash2)
                    {
                        Black.FadeIn(ShowSplash2);
                        return;
                    }
                }
                if (SplashNow == 3)
                {
                    if (Splash3)
                    {
                        Black.FadeIn(ShowSplash3);
                        return;
                    }
                }
                // Completed blocks any further step, so the menu load is requested once.
                Completed = true;
                Black.FadeIn(GoToMenu);
            }
        }

        if (Input.anyKeyDown)
        {
            // Setting Delay to 2 means the next frame's Delay plus deltaTime passes the 2 s test,
            // which ends the hold early. The one-second floor keeps each splash on screen at least
            // that long.
            if (Black._sprite.color.a == 0f && Delay > 1f)
            {
                Delay = 2;
            }
        }
    }
    void ShowSplash3()
    {
        SplashSprites.sprite = Splash3;
        // The overlay fades back to clear, and only then can the next hold end.
        Black.FadeOut();
    }
    void ShowSplash2()
    {
        SplashSprites.sprite = Splash2;
        Black.FadeOut();
    }
    public void GoToMenu()
    {
        // If LevelToLoad is still empty, LoadLevel leaves this value in place.
        Loading.LasttLevelLoaded = "mainmenu";
        Loading.instance.LoadLevel("mainmenu");
    }
}
