/*
 * Runs the scene-change overlay that the splash and menu screens call through the static instance.
 * LoadLevel shows the overlay and fades in its sprites, then a coroutine loads the target scene
 * asynchronously and holds activation until a paced progress value reaches 0.9. The static
 * LevelToLoad and LasttLevelLoaded fields outlive scene changes, so a copy that awakes in the
 * "loading" scene resumes a pending load. While the object is enabled, a coroutine adds trailing
 * dots to the localized label, and Update deactivates the object once LoadingNow turns false.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using static GameUtils;
using I2.Loc;

public class Loading : MonoBehaviour
{

    public static Loading instance;
    public GameObject Background;
    public GameObject Black;

    public tk2dClippedSprite GeishaEyes;

    public bool LoadingNow = false;
    public static string LevelToLoad = string.Empty;
    public static string LasttLevelLoaded = string.Empty;

    public SpriteFadeInOut SpriteFadeInOutBlack;
    public SpriteFadeInOut SpriteFadeInOutLogo;
    public SpriteFadeInOut SpriteFadeInOutGeisha;
    public SpriteFadeInOut SpriteFadeInOutEyes;

    public TMPro.TextMeshPro label;
    public string LoadingText;

    public void Awake()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "loading" && LevelToLoad != string.Empty)
        {
            LoadLevel(LevelToLoad);
        }
        instance = this;
        // Starts hidden unless that load is under way (deactivating would stop its coroutine);
        // LoadLevel reactivates it, and Update hides it again as soon as LoadingNow is false.
        if (!LoadingNow) this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        LoadingText = LocalizationManager.GetTermTranslation("loading");
        label.text = LoadingText + "..." ;
        StartCoroutine("UpdateLabel");
    }
    void OnDisable()
    {
        StopCoroutine("UpdateLabel");
    }

    public void LoadLevel(string _name)
    {
        // UI input stays off until LoadLevelNow finishes and turns it back on.
        tk2dUIManager.Instance.enabled = false;
        ModalDialogs.Clear();
        // The previous target moves into LasttLevelLoaded only when one was set. On the first call
        // LevelToLoad is still empty, so a value that GoToMenu stored just before is kept.
        if (LevelToLoad != string.Empty)
        {
            LasttLevelLoaded = LevelToLoad;
        }
        LevelToLoad = _name;
        
        this.gameObject.SetActive(true);
        Black.SetActive(true);

        SpriteFadeInOutBlack.FadeIn();
        SpriteFadeInOutLogo.FadeIn();
        SpriteFadeInOutGeisha.FadeIn();

        label.transform.gameObject.SetActive(false);
        // The label stays hidden for the same one second that LoadLevelNow waits before it starts
        // the async load.
        Invoke("ShowLabel", 1f);

        LoadingNow = true;
        StartCoroutine(LoadLevelNow(LevelToLoad));
    }
    void ShowLabel()
    {
        label.transform.gameObject.SetActive(true);
    }

    IEnumerator LoadLevelNow(string _name)
    {
        yield return new WaitForSeconds(1f);
        AsyncOperation async = Application.LoadLevelAsync(_name);
        // Holding activation keeps the current scene running, and Unity reports progress only up
        // to 0.9 in that state, so the loop below stops at 0.9.
        async.allowSceneActivation = false;

        float fakeProgress = 0f;
        // fakeProgress climbs 0.01 per 0.01 s tick while it trails async.progress, so even an instant load
        // takes about 90 ticks, roughly 0.9 s after the initial 1 s wait.
        while (fakeProgress < 0.9f) {
            if (fakeProgress < async.progress)
            {
                fakeProgress += 0.010f;
            }
            yield return new WaitForSeconds(0.01f);
        }

        // Once LoadingNow is cleared, the next Update hides this object.
        async.allowSceneActivation = true;
        LoadingNow = false;
        tk2dUIManager.Instance.enabled = true;
    
    }

    /// <summary>
    /// Steps maxVisibleCharacters through the text plus one, two and three dots, then the bare
    /// text. Each step lasts 0.1 s, so one cycle takes 0.4 s. The label always holds the three
    /// dots, and only their visibility changes.
    /// </summary>
    IEnumerator UpdateLabel()
    {
        while(true)
        { 
            label.maxVisibleCharacters = LoadingText.Length+1;
            yield return new WaitForSeconds(0.1f);
            label.maxVisibleCharacters = LoadingText.Length + 2;
            yield return new WaitForSeconds(0.1f);
            label.maxVisibleCharacters = LoadingText.Length + 3;
            yield return new WaitForSeconds(0.1f);
            label.maxVisibleCharacters = LoadingText.Length;
            yield return new WaitForSeconds(0.1f);
        }
    }

	void Update ()
    {
        if (!LoadingNow)
        {
            this.gameObject.SetActive(false);
        }
	}
}
