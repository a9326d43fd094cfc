/*
 * Decides when to ask the player to rate the game and opens the matching store page. The single
 * instance, set in Awake, creates the hidden rating dialog under the main canvas, restores its
 * counters from PlayerPrefs and counts one start. LogStart and LogEvent bump a counter and call
 * Save, which checks the prompt thresholds and persists the counters. Save only raises
 * NeedShowRateScreen; a coroutine that runs once a second shows the dialog when the active scene
 * allows it. RateNow and ShowMoreGames choose store URLs from the configured Publisher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3Board;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RateControl : MonoBehaviour
{

    public static RateControl instance;
    /// <summary>
    /// Older iOS review URL, used when the parsed major iOS version is below 7; iOSAppID is
    /// appended to it.
    /// </summary>
    private const string kUniRateiOSAppStoreURLFormat = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=";
    private const string kUniRateiOS7AppStoreURLFormat = "itms-apps://itunes.apple.com/app/id";
    private const string kUniRateAndroidMarketURLFormat = "market://details?id=";
    private const string kUniRateAmazonAppstoreURLFormat = "amzn://apps/android?p=";
    [Header("Runtime")]
    public int EventCount;
    public int StartCount;
    public bool DontAsk = false;
    public int ShowCount;
    public formRate formRate;
    public bool NeedShowRateScreen = false;
    [Header("Config")]
    public int EventsToShow = 10;
    public int StartsToShowFirstTime = 3;
    public int StartsToShowSecondTimeTime = 8;
    public List<string> LevelsToIgnore = new List<string>();
    public string iOSAppID = string.Empty;
    public string LastVersionRated = string.Empty;
    public bool UseIgnoreLevelsList = true;

    /// <summary>
    /// Strips the "iPhone OS " prefix and parses the text before the first dot, so "iPhone OS 12.4"
    /// gives 12. If parsing fails, TryParse sets the out value to 0, not -1, so any other OS string
    /// reads as version 0.
    /// </summary>
    private float iOSVersion
    {
        get
        {
            float version = -1;
            string os = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
            float.TryParse(os.Split('.')[0], out version);
            return version;
        }
    }

    private void Awake()
    {
        // Only the first instance initializes. A later copy does nothing here, and the static
        // helpers keep using the first.
        if (!instance)
        {
            instance = this;
            // Loads the "formRate" prefab from Resources. Main.main must already exist, because
            // the dialog is parented to its MainCanvas.
            formRate = ((GameObject)GameObject.Instantiate(Resources.Load("formRate"))).GetComponent<formRate>();
            formRate.transform.SetParent(Main.main.MainCanvas.transform);
            formRate.transform.localScale = Vector3.one;
            formRate.transform.localPosition = Vector3.zero;
            formRate.gameObject.SetActive(false);
            // Puts the hidden dialog first among its siblings; Show moves it again when it opens.
            formRate.GetComponent<RectTransform>().SetAsFirstSibling();
            EventCount = PlayerPrefs.GetInt("EventCount", 0);
            StartCount = PlayerPrefs.GetInt("StartCount", 0);
            DontAsk = PlayerPrefs.GetInt("DontAsk", 0) == 1;
            ShowCount = PlayerPrefs.GetInt("ShowCount", 0);
            LastVersionRated = PlayerPrefs.GetString("LastVersionRated", string.Empty);
            // A stored opt-out only holds for the game version it was recorded under, so a new
            // GameVersion allows prompts again.
            if (LastVersionRated != Main.GameVersion) DontAsk = false;
            // Counts this launch and runs Save, which also writes back the DontAsk value that may
            // have just been reset.
            LogStart();
            StartCoroutine(CheckRateScreen());
        }
    }

    /// <summary>
    /// Polls once a second with no end. A pending prompt waits while the active scene is in
    /// LevelsToIgnore. If UseIgnoreLevelsList is false, the prompt shows in any scene once, and the
    /// list is then turned back on.
    /// </summary>
    private IEnumerator CheckRateScreen()
    {
        while (true)
        {
            if (NeedShowRateScreen)
            {
                if (!LevelsToIgnore.Contains(SceneManager.GetActiveScene().name) || !UseIgnoreLevelsList)
                {
                    UseIgnoreLevelsList = true;
                    formRate.Show();
                    NeedShowRateScreen = false;
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // In the editor, the R key shows the dialog at once, skipping the counters and the scene
        // check.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.R)) formRate.Show();
    }

    /// <summary>
    /// The static entry points do nothing until an instance exists.
    /// </summary>
    internal static void LogStart()
    {
        if (instance)
        {
            instance.StartCount++;
            instance.Save();
        }
    }

    /// <summary>
    /// Each call counts one tracked event; when the count reaches EventsToShow (10 by default),
    /// Save can raise a prompt.
    /// </summary>
    internal static void LogEvent()
    {
        if (instance)
        {
            instance.EventCount++;
            instance.Save();
        }
    }

    /// <summary>
    /// Thresholds are checked only while DontAsk is false, and only the first matching rule fires.
    /// The event rule needs EventCount to equal EventsToShow exactly, and it resets only
    /// EventCount.
    /// </summary>
    public void Save()
    {
        if (!DontAsk)
        {
            if (EventCount == EventsToShow)
            {
                EventCount = 0;
                NeedShowRateScreen = true;
            }
            else if (StartCount >= StartsToShowFirstTime && ShowCount == 0)
            {
                // First start-based prompt: with ShowCount at 0, the third start
                // (StartsToShowFirstTime is 3) resets StartCount and sets ShowCount to 1.
                StartCount = 0;
                ShowCount++;
                NeedShowRateScreen = true;
            }
            else if (StartCount >= StartsToShowSecondTimeTime && ShowCount > 0)
            {
                // Later start-based prompts need StartsToShowSecondTimeTime starts (8) since the
                // last reset; ShowCount keeps growing by one each time.
                StartCount = 0;
                ShowCount++;
                NeedShowRateScreen = true;
            }
        }

        // The counters are written on every call, whether or not a threshold fired.
        PlayerPrefs.SetInt("EventCount", EventCount);
        PlayerPrefs.SetInt("StartCount", StartCount);
        PlayerPrefs.SetInt("DontAsk", DontAsk ? 1 : 0);
        PlayerPrefs.SetInt("ShowCount", ShowCount);
        PlayerPrefs.SetString("LastVersionRated", LastVersionRated);
    }

    /// <summary>
    /// Opens the store page for the configured Publisher. Android stores append
    /// Application.identifier, and a publisher with no URL branch opens no page.
    /// </summary>
    public static void RateNow()
    {
        if (Main.main.MainConfig.Publisher == Publisher.iOSFree || Main.main.MainConfig.Publisher == Publisher.iOSFull)
        {
            // Uses the shorter app URL on iOS 7 or later; any version below 7, including a failed
            // parse that reads as 0, gets the older review URL.
            string url = (instance.iOSVersion >= 7.0f) ? kUniRateiOS7AppStoreURLFormat + instance.iOSAppID : kUniRateiOSAppStoreURLFormat + instance.iOSAppID;
            Debug.Log("Rate iOS - " + url);
            Application.OpenURL(url);
        }

        if (Main.main.MainConfig.Publisher == Publisher.GoogleAndroidFree || Main.main.MainConfig.Publisher == Publisher.GoogleAndroidFull)
        {
            Application.OpenURL(kUniRateAndroidMarketURLFormat + Application.identifier);
        }

        if (Main.main.MainConfig.Publisher == Publisher.AmazonAndroidFree || Main.main.MainConfig.Publisher == Publisher.AmazonAndroidFull)
        {
            Application.OpenURL(kUniRateAmazonAppstoreURLFormat + Application.identifier);
        }

        if (Main.main.MainConfig.Publisher == Publisher.WindowsStore)
        {
        }
        // Marks the current version as rated and saves, which stops prompts until GameVersion
        // changes.
        instance.DontAsk = true;
        instance.LastVersionRated = Main.GameVersion;
        instance.Save();
    }

    /// <summary>
    /// Maps the configured Publisher to a catalog or publisher page; any publisher not listed falls
    /// back to the website.
    /// </summary>
    public static void ShowMoreGames()
    {
        switch (Main.main.MainConfig.Publisher)
        {
            case Publisher.WindowsStore:
                Application.OpenURL("ms-windows-store://publisher/?name=Example Studio");
                break;
            case Publisher.GoogleAndroidFree:
            case Publisher.GoogleAndroidFull:
                Application.OpenURL("market://search?q=pub:Example Studio");
                break;
            case Publisher.AmazonAndroidFree:
            case Publisher.AmazonAndroidFull:
                // Amazon opens this app's own page with showAll=1 added.
                Application.OpenURL(kUniRateAmazonAppstoreURLFormat + Application.identifier + "&showAll=1");
                break;
            case Publisher.iOSFree:
            case Publisher.iOSFull:
			Debug.Log("More Games iOS");
                Application.OpenURL("itms://itunes.apple.com/WebObjects/MZStore.woa/wa/viewArtist?artistId=YOUR_ARTIST_ID");
                break;
            case Publisher.MacAppStore:
                Application.OpenURL("http://appstore.com/mac/examplestudio");
                break;
            default:
                Application.OpenURL("http://www.examplestudio.example");
                break;
        }
    }
}
