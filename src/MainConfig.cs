/*
 * Holds the scene's build flags and handles startup work: it finds the save folder, shows a build
 * and FPS overlay, and offers debug hotkeys. Load fills Main.main.SaveData from the PlayerPrefs
 * copy, save.sav or save.dat, then sets the language and starts ads for locked games. SaveGame
 * writes the same data back. Load and SaveGame share the "SaveGame" key and the SaveFolder field,
 * so Start or Load must set SaveFolder before the first save. LoadPrefabs builds the shared dialog
 * forms under this object. The language comes from external CSV files when ExternalTranslation is
 * on, and otherwise from the saved or forced GameLanguage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using I2.Loc;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

public class MainConfig : MonoBehaviour
{
    [Header("Editor")]
    public TextMeshProUGUI BuildVersion;
    /// <summary>
    /// Start turns this on in debug builds, and it enables the F5 speed toggle in Update.
    /// </summary>
    public bool CheatMode;
    public bool Demo;

    public bool LevelEditor;
    /// <summary>
    /// Copied into SaveData.UnlockedGame only when no usable save is found, so it decides the
    /// unlock state of a fresh install only.
    /// </summary>
    public bool FullGame;
    public bool ExternalTranslation;
    /// <summary>
    /// Selects the CSV file in CheckExternalTranslation and the forced language name in
    /// ConfiguraGameLanguage; AutoDetect keeps the saved or system language.
    /// </summary>
    public GameLanguage GameLanguage;
    public Publisher Publisher;
    public bool VoteForGreenlight;

    [Header("Runtime")]
    public bool ShowBuildVersion;

    /// <summary>
    /// Start sets this and Load sets it again; SaveGame joins it with save.sav, so it must be
    /// filled before the first save.
    /// </summary>
    public string SaveFolder = string.Empty;
    /// <summary>
    /// The fixed part of the overlay, built once in Start; FixedUpdate adds frame timing and device
    /// data to it on every step.
    /// </summary>
    public string BuildVersionText;

    /// <summary>
    /// Smoothed frame time in seconds, written by Update and read by FixedUpdate; it is 0 until the
    /// first Update runs.
    /// </summary>
    private float deltaTime = 0.0f;

    // Use this for initialization
    private void Start()
    {
        if (Debug.isDebugBuild) CheatMode = true;

        // Reports the game start to Unity Analytics, with the configured publisher.
        Analytics.CustomEvent("Game Started", new Dictionary<string, object> {{"Publisher", Publisher.ToString()}});

        SaveFolder = GetSaveFolder();
        Debug.Log("Save Folder : " + SaveFolder);
        if (!Directory.Exists(SaveFolder)) Directory.CreateDirectory(SaveFolder);

        // Backslashes become forward slashes, so the path in the overlay uses one separator style.
        BuildVersionText = "Save Folder : " + SaveFolder.Replace("\\", "/") + "\n";
        BuildVersionText += string.Format("Build {0} {1} - Publisher: {2}", Main.GameVersion, Main.VersionDate, Publisher);
        // The overlay is visible only when ShowBuildVersion is set, but its text is filled either
        // way so Ctrl+Alt+V can show it later.
        BuildVersion.gameObject.SetActive(ShowBuildVersion);

        BuildVersion.text = BuildVersionText;
        Debug.Log(BuildVersionText);
    }

    public void FixedUpdate()
    {
        if (ShowBuildVersion)
        {
            // Converts the smoothed frame time; for example, deltaTime 0.020 gives 20.0 ms and 50
            // fps.
            var frameMs = deltaTime*1000.0f;
            var fps = 1.0f/deltaTime;
            BuildVersion.text = string.Format("{0} FPS:{1} \n ScreenOrientation: {2} Acelleration: {3} ",
                BuildVersionText,
                string.Format("{0:0.0} ms ({1:0.} fps)", frameMs, fps),
                Input.deviceOrientation,
                Input.acceleration);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Exponential moving average: each frame moves the value 10% of the way toward the latest
        // frame time, so 0.020 with a 0.030 frame becomes 0.021.
        deltaTime += (Time.deltaTime - deltaTime)*0.1f;
        // F5 switches between normal and 5x speed; any speed other than 1, including a paused 0,
        // goes back to 1.
        if (CheatMode && Input.GetKeyDown(KeyCode.F5)) Time.timeScale = Time.timeScale == 1 ? 5 : 1;

        // Ctrl+Alt+V toggles the overlay whatever ShowBuildVersion says, but FixedUpdate refreshes
        // the text only while ShowBuildVersion is on.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.V)) BuildVersion.gameObject.SetActive(!BuildVersion.gameObject.activeSelf);
        // Ctrl+Alt+S opens the save folder with the system's default handler.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.S)) Application.OpenURL(SaveFolder);
    }

    /// <summary>
    /// When ExternalTranslation is set, this replaces the first I2 localization source with a CSV
    /// from StreamingAssets and returns true, which makes Load skip ConfiguraGameLanguage.
    /// Otherwise it changes nothing and returns false. File read errors are not caught here and
    /// reach the caller.
    /// </summary>
    public bool CheckExternalTranslation()
    {
        Debug.Log(LocalizationManager.CurrentLanguage);
        if (ExternalTranslation)
        {
            var txt = string.Empty;
            switch (GameLanguage)
            {
                case GameLanguage.AutoDetect:
                    // AutoDetect reads lang.csv through I2's LocalizationReader with UTF-8; every
                    // other case reads one file per language with File.ReadAllText.
                    txt = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/lang.csv", new UTF8Encoding());
                    break;
                case GameLanguage.English:
                    txt = File.ReadAllText(Application.streamingAssetsPath + "/en.csv");
                    break;
                case GameLanguage.Frech:
                    txt = File.ReadAllText(Application.streamingAssetsPath + "/fr.csv");
                    break;
                case GameLanguage.German:
                    txt = File.ReadAllText(Application.streamingAssetsPath + "/de.csv");
                    break;
                case GameLanguage.Portuguese:
                    txt = File.ReadAllText(Application.streamingAssetsPath + "/br.csv");
                    break;
                case GameLanguage.Spanish:
                    txt = File.ReadAllText(Application.streamingAssetsPath + "/es.csv");
                    break;
                case GameLanguage.Italian:
                    txt = File.ReadAllText(Application.streamingAssetsPath + "/it.csv");
                    break;
                case GameLanguage.Dutch:
                    txt = File.ReadAllText(Application.streamingAssetsPath + "/nl.csv");
                    break;
                default:
                    // A GameLanguage value with no case here stops the import with an exception.
                    throw new ArgumentOutOfRangeException();
            }

            // Replace mode discards the source's existing terms, and the CSV must use ';' as its
            // separator.
            LocalizationManager.Sources[0].Import_CSV(string.Empty, txt, eSpreadsheetUpdateMode.Replace, ';');

            // The first language column of the imported CSV becomes the active language whatever
            // GameLanguage says, and LocalizeAll refreshes texts already on screen.
            LocalizationManager.CurrentLanguage = LocalizationManager.Sources[0].mLanguages[0].Name;
            LocalizationManager.LocalizeAll(false);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets the active language from the save. An empty saved name is first filled from the system
    /// language; then any GameLanguage other than AutoDetect overwrites it with a fixed name, so
    /// German gives "German (Standard)". The result is stored in SaveData, so it persists with the
    /// next SaveGame.
    /// </summary>
    public void ConfiguraGameLanguage()
    {
        if (Main.main.SaveData.GameLanguage == string.Empty) Main.main.SaveData.GameLanguage = Application.systemLanguage.ToString();

        switch (GameLanguage)
        {
            case GameLanguage.AutoDetect:
                break;
            case GameLanguage.English:
                Main.main.SaveData.GameLanguage = "English";
                break;
            case GameLanguage.Frech:
                Main.main.SaveData.GameLanguage = "French";
                break;
            case GameLanguage.German:
                Main.main.SaveData.GameLanguage = "German (Standard)";
                break;
            case GameLanguage.Portuguese:
                Main.main.SaveData.GameLanguage = "Portuguese";
                break;
            case GameLanguage.Spanish:
                Main.main.SaveData.GameLanguage = "Spanish";
                break;
            case GameLanguage.Italian:
                Main.main.SaveData.GameLanguage = "Italian";
                break;
            case GameLanguage.Dutch:
                Main.main.SaveData.GameLanguage = "Dutch";
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
    }

    /// <summary>
    /// Creates the options, quit and game-mode dialogs from Resources, parents them under this
    /// object, hides them, and stores each on Main.main for other scripts such as MainMenu to open.
    /// </summary>
    public void LoadPrefabs()
    {
        Debug.Log("Starting Form Options...");
        Main.main.formOptions = (GameObject) Instantiate(Resources.Load("formOptions"));
        Main.main.formOptions.transform.SetParent(transform);
        // Only the options form is centred on its parent; the other forms keep the world position
        // they were created at.
        Main.main.formOptions.transform.localPosition = Vector3.zero;
        Main.main.formOptions.gameObject.SetActive(false);

        Debug.Log("Starting Form Quit Game...");
        Main.main.formQuitGame = (GameObject) Instantiate(Resources.Load("formQuitGame"));
        Main.main.formQuitGame.transform.SetParent(transform);
        Main.main.formQuitGame.gameObject.SetActive(false);

        Debug.Log("Starting FormGameMode...");
        Main.main.formGameMode = (GameObject) Instantiate(Resources.Load("formGameMode"));
        Main.main.formGameMode.transform.SetParent(transform);
        Main.main.formGameMode.gameObject.SetActive(false);

        Debug.Log("Starting Loading...");
        var prefab_loading = (GameObject) Instantiate(Resources.Load("prefab_loading"));
        // Parented here like the forms; it stays active only when its Loading component reports a
        // load in progress.
        prefab_loading.transform.SetParent(transform);
        // Stays up when its Awake resumed a pending load, which hiding it would stop.
        if (!prefab_loading.GetComponent<Loading>().LoadingNow) prefab_loading.gameObject.SetActive(false);
        // Placed last among this object's children. Resetting the scale undoes the scale change
        // that SetParent can make when it keeps the world transform.
        prefab_loading.transform.SetAsLastSibling();
        prefab_loading.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Fills Main.main.SaveData from storage and applies its full-screen and volume settings, then
    /// sets the language and starts ads for a locked game. A parse failure, an empty stored string
    /// or a missing save all go through NoPreviusGameFound instead.
    /// </summary>
    public void Load()
    {
       Debug.Log("Load Game");
        // Unlike Start, this creates the persistent data folder itself if it is missing.
        SaveFolder = GetSaveFolder(true);

        Debug.Log("Persistet Data Path = " + SaveFolder);
        var Save = Path.Combine(SaveFolder, "save.sav");
        // The copy SaveGame keeps in PlayerPrefs when save.sav can't be written is the newer one,
        // so it takes priority, then save.sav, UTF-8 JSON. save.dat, BSON, is read only when
        // neither is there.
        if (File.Exists(Save) || PlayerPrefs.HasKey("SaveGame"))
        {
            var jsonData = string.Empty;
            if (File.Exists(Save) && !PlayerPrefs.HasKey("SaveGame"))
            {
                var bytes = File.ReadAllBytes(Save);
                jsonData = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            else
            {
                jsonData = PlayerPrefs.GetString("SaveGame", string.Empty);
            }

            // An empty PlayerPrefs value counts as no save.
            if (jsonData != string.Empty)
                try
                {
                    // FromJsonOverwrite writes only the fields found in the JSON into the existing
                    // SaveData object, so fields missing from an older save keep their current
                    // values.
                    JsonUtility.FromJsonOverwrite(jsonData, Main.main.SaveData);
                    // These calls are inside the try, so an exception from them also resets to a
                    // new game.
                    Main.main.SetFullScreen(Main.main.SaveData.FullScreen);
                    Main.main.SetMusicVolume(Main.main.SaveData.MusicVolume);
                    Main.main.SetSFXVolume(Main.main.SaveData.SfxVolume);
                }
                catch (Exception e)
                {
                    Debug.LogError("Corrupted Save File : " + e.Message);
                    NoPreviusGameFound();
                }
            else
                NoPreviusGameFound();
        }
        else if (File.Exists(Path.Combine(SaveFolder, "save.dat")))
        {
            try
            {
                var file = Path.Combine(SaveFolder, "save.dat");
                Debug.Log("Save File = " + file);
                var bytes = File.ReadAllBytes(file);
                using (var stream = new MemoryStream(bytes))
                {
                   var serializer = new JsonSerializer();
                    var bsonreader = new BsonReader(stream);
                    // Newtonsoft fills the same SaveData object from BSON, so fields the BSON
                    // lacks also keep their current values.
                    serializer.Populate(bsonreader, Main.main.SaveData);
                }
                
                Main.main.SetFullScreen(Main.main.SaveData.FullScreen);
                Main.main.SetMusicVolume(Main.main.SaveData.MusicVolume);
                Main.main.SetSFXVolume(Main.main.SaveData.SfxVolume);
            }
            catch (Exception e)
            {
                Debug.Log("Corrupted Save File " + e.Message);
                NoPreviusGameFound();
            }
        }
        else
        {
            NoPreviusGameFound();
        }

        //Load External Language
        if (!CheckExternalTranslation())
            ConfiguraGameLanguage();

        // A locked game, whether read from the save or set from FullGame by NoPreviusGameFound,
        // starts the ad service.
        if (!Main.main.SaveData.UnlockedGame)
        {
            Debug.Log("Game not Unlocked - Initializing Ads");
            HeyzapAdsControl.StartAds();
        }

    }

    /// <summary>
    /// Treats the game as new. The unlock state comes from the FullGame flag, and the saved
    /// language is cleared so ConfiguraGameLanguage, when it runs, refills it from the system
    /// language.
    /// </summary>
    private void NoPreviusGameFound()
    {
        Debug.Log("No Previous Game Found...");
        Main.main.SaveData.UnlockedGame = FullGame;
        Main.main.SaveData.GameLanguage = string.Empty;
        LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
    }

    /// <summary>
    /// Writes SaveData as UTF-8 JSON to save.sav, but only when at least one player exists; with an
    /// empty player list nothing is written or timed.
    /// </summary>
    public void SaveGame()
    {
        if (Main.main.SaveData.playerList.Count > 0)
        {
			var stopwatch = new Stopwatch();
            stopwatch.Start();

            var jsonData = JsonUtility.ToJson(Main.main.SaveData);

            var bytes = Encoding.UTF8.GetBytes(jsonData);

            var Save = Path.Combine(SaveFolder, "save.sav");

            try
            {
                File.WriteAllBytes(Save, bytes);
                // A successful write removes the PlayerPrefs copy, because Load would otherwise
                // keep reading that older copy before save.sav.
                PlayerPrefs.DeleteKey("SaveGame");
            }
            catch (Exception e)
            {
                // If writing the file fails, the JSON goes to PlayerPrefs under "SaveGame", which
                // Load reads before save.sav until a later write of the file succeeds.
                Debug.LogError("Save file not written: " + e.Message);
                PlayerPrefs.SetString("SaveGame", jsonData);
            }
			stopwatch.Stop();
           // Logs how long serializing and writing took.
           Debug.Log("Time taken Save Dat: " + stopwatch.Elapsed);
           
        }
    }

    /// <summary>
    /// Returns Unity's persistentDataPath, creating that folder first when asked.
    /// </summary>
    public static string GetSaveFolder(bool CreateIfNotExists = false)
    {
        if (CreateIfNotExists && !Directory.Exists(Application.persistentDataPath)) Directory.CreateDirectory(Application.persistentDataPath);

        return Application.persistentDataPath;
    }
}
