/*
 * Runs the persistent game controller. The first Main to awake becomes the static main: it sets
 * the frame rate, tween pool and orientation limits, spawns the sound manager and survives scene
 * loads, while any later copy destroys itself. Start loads saved data through MainConfig, loads
 * prefabs and applies the saved cursor setting shortly after. Each frame it records the latest
 * pointer position, toggles full screen on F11 or LeftAlt+End, adds to play time and, outside the
 * editor, runs the achievement check every 60 seconds. Option setters write to SaveData and apply
 * the value at once, and pausing the app saves.
 */
using I2.Loc;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;

public class Main : MonoBehaviour
{
    #region campos

    public static Main main;

    public static string GameVersion = "2.9";

    public static string VersionDate = "May-25-2017";

    public GameCursor GameCursor;

    public bool GameStarted = false;

    public SaveData SaveData;

    [JsonIgnoreAttribute]
    public GameObject formGameMode;

    [JsonIgnoreAttribute]
    public GameObject formOptions;

    [JsonIgnoreAttribute]
    public GameObject formQuitGame;
    public bool GameCenterConnected = false;

    public Vector3 lastTouch;

    public Resolution RunningResolution;

    public BlackMessage BlackMessage;

    public MainConfig MainConfig;

    /// <summary>
    /// Forwards to SaveData.player, so it returns null while no player is active.
    /// </summary>
    public Player player { get { return SaveData.player; } }

    public MyIAPManager MyIAPManager;

    public bool NeedUpdateTranslation = true;

    #endregion campos

    #region Eventos

    private void Awake()
    {
        // Only the first instance runs this setup; a later duplicate is destroyed and leaves main
        // untouched.
        if (main == null)
        {
            main = this;
            Application.targetFrameRate = 60;
            Application.runInBackground = false;
            // Sizes LeanTween for up to 500 tweens running at once.
            LeanTween.init(500);

            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;

            if (MyIAPManager == null)
            {
                MyIAPManager = new MyIAPManager();
            }

            Debug.Log("Save Folder = " + MainConfig.SaveFolder);
            RunningResolution = Screen.currentResolution;
            Global.BeforeLoading();
            Instantiate(Resources.Load("prefab_soundmanager"));
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // StartGame loads the save once through MainConfig.Load. FinishLoading then sets
        // LoadingFinished, which SetFullScreen needs before it starts the macOS resolution
        // coroutine.
        StartGame();
        FinishLoading();

        Debug.Log(string.Format("OS Language : {0}", Application.systemLanguage.ToString()));

        Debug.Log(string.Format("Save Language : {0}\r\nLocalization Language : {1}\r\n", SaveData.GameLanguage, LocalizationManager.CurrentLanguage));

        SoundManager.PlayConnection("loading", false, 0);

        // The saved cursor setting is applied 0.2 s later, after Start has finished loading.
        Invoke("ChangeFirstCursor", 0.2f);
    }

    public void StartGame()
    {
        // GameStarted makes repeated calls do nothing, so the save is never loaded twice.
        if (!GameStarted)
        {
            GameStarted = true;
            Load();
        }
    }

    public int GoldChest = 1500;
    public int GoldSpecialToken = 50;
    public int GoldToken = 2;

    bool LoadingFinished = false;

    public IEnumerator CheckIsAppOnTrial()
    {
        yield return null;
    }

    public float TimeToCheckAchievements = 60f;
    public int ScoreObstaculo = 50;
    public int ScorePorToken = 10;
    public void FinishLoading()
    {
        Debug.Log("Finishing Loading...");

        LoadingFinished = true;

        MainConfig.LoadPrefabs();
    }
    #endregion eventos

    #region Metodos

    public void ChangeFirstCursor()
    {
        SetCustomCursor(SaveData.CustomCursor);
    }

    public void SetCustomCursor(bool customCursor)
    {
        Cursor.visible = true;

        SaveData.CustomCursor = customCursor;
    }


    public void Save()
    {
        MainConfig.SaveGame();
    }
    public void Load()
    {
        MainConfig.Load();
    }

    /// <summary>
    /// Pausing is the point in this class where data is saved; OnApplicationQuit does nothing.
    /// </summary>
    public void OnApplicationPause(bool _Paused)
    {
        if (_Paused)
        {
            Save();
        }
    }
    public void OnApplicationQuit()
    {
    }

    #endregion metodos

    #region Screens 

    public void OnGUI()
    {
    }

    void Update()
    {
        ControlClickTouch();

        // No play time is added and no achievement check runs while Statistics is null.
        if (SaveData.Statistics != null)
        {
            SaveData.Statistics.TimePlayed += Time.deltaTime;

            if (!Application.isEditor)
            {
                // Counts down from 60 s; after each check it resets to 60, so checks run once a
                // minute of real play time.
                TimeToCheckAchievements -= Time.deltaTime;
                if (TimeToCheckAchievements < 0f)
                {
                    SaveData.CheckAchievements();
                    TimeToCheckAchievements = 60f;
                }
            }
        }
    }

    void ControlClickTouch()
    { 

        // F11, or End pressed while LeftAlt is held, flips the saved full-screen flag.
        if ((Input.GetKeyDown(KeyCode.F11)) || (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.End)))
        {
            SetFullScreen(!main.SaveData.FullScreen);
        }

        // A mouse takes priority over touch. Otherwise the last touch in the array is used, and
        // with no touches lastTouch keeps its previous value.
        if (Input.mousePresent)
            lastTouch = Input.mousePosition;
        else
            if (Input.touches.Length > 0)
            lastTouch = Input.touches[Input.touches.Length - 1].position;
    }

    #endregion

    #region Options

    public void SetSFXVolume(float value)
    {
        SaveData.SfxVolume = value;

        SoundManager.SetVolumeSFX(value);
    }

    public void SetMusicVolume(float value)
    {
        SaveData.MusicVolume = value;

        SoundManager.SetVolumeMusic(value);
    }

    public void SetFullScreen(bool _fullScreen)
    {
        SaveData.FullScreen = _fullScreen;
        Screen.fullScreen = _fullScreen;

        NeedChangeResolution = true;

        // On macOS the resolution is set again by a coroutine, and only after FinishLoading has
        // run.
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (LoadingFinished)
            {
                StartCoroutine(ChangeResolutionMac(_fullScreen));
            }
        }
    }

    /// <summary>
    /// Sets the resolution at about 0.2, 0.7 and 1.7 s after the call, then forces windowed mode
    /// once more if the saved setting is windowed.
    /// </summary>
    public IEnumerator ChangeResolutionMac(bool _fullscreen)
    {
        yield return new WaitForSeconds(0.2f);

        ChangeGameResolution();

        yield return new WaitForSeconds(0.5f);

        ChangeGameResolution();

        yield return new WaitForSeconds(1f);

        ChangeGameResolution();

        if (!main.SaveData.FullScreen)
            Screen.fullScreen = false;
    }

    public bool NeedChangeResolution = false;
    private void ChangeGameResolution()
    {
        if (!main.SaveData.FullScreen)
        {
            // Windowed mode uses 80% of the resolution captured in Awake; for example, 1920x1080
            // becomes 1536x864 after the int casts.
            Screen.SetResolution((int)(RunningResolution.width * 0.8f), (int)(RunningResolution.height * 0.8f), false);
        }
        else
        {
            Screen.SetResolution(RunningResolution.width, RunningResolution.height, true);
        }
    }
    #endregion

    public Canvas MainCanvas;
}
