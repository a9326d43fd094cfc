using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using DG.Tweening;
using I2.Loc;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

public class MainConfig : MonoBehaviour
{
    [Header("Editor")]
    public TextMeshProUGUI BuildVersion;
    public bool CheatMode;
    public bool Demo;

    public bool LevelEditor;
    public bool FullGame;
    public bool ExternalTranslation;
    public GameLanguage GameLanguage;
    public Publisher Publisher;
    public bool VoteForGreenlight;

    [Header("Runtime")]
    public bool ShowBuildVersion;

    public string SaveFolder = string.Empty;
    public string BuildVersionText;

    private float deltaTime = 0.0f;

    // Use this for initialization
    private void Start()
    {
        if (Debug.isDebugBuild) CheatMode = true;

        Analytics.CustomEvent("Game Started", new Dictionary<string, object> {{"Publisher", Publisher.ToString()}});

        SaveFolder = GetSaveFolder();
        Debug.Log("Save Folder : " + SaveFolder);
        if (!Directory.Exists(SaveFolder)) Directory.CreateDirectory(SaveFolder);

        BuildVersionText = "Save Folder : " + SaveFolder.Replace("\\", "/") + "\n";
        BuildVersionText += string.Format("Build {0} {1} - Publisher: {2}", Main.GameVersion, Main.VersionDate, Publisher);
        BuildVersion.gameObject.SetActive(ShowBuildVersion);

        BuildVersion.text = BuildVersionText;
        Debug.Log(BuildVersionText);
    }

    public void FixedUpdate()
    {
        // This runs on the physics tick, not every frame. The text overwrites the label set in
        // Start, and BuildVersionText stays as the fixed prefix.
        if (ShowBuildVersion)
        {
            // Smoothed frame time converted from seconds to milliseconds for display.
            var frameMs = deltaTime*1000.0f;
            // Frames per second is the reciprocal of the smoothed frame time. At 0.016 s this is
            // 62.5. Before Update has run once, deltaTime is still 0, so this gives infinity.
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
        // Exponential moving average of frame time with weight 0.1. Each frame closes a tenth of
        // the gap, so a jump from 16 ms to 33 ms reads about 17.7 ms after one frame. FixedUpdate
        // reads this smoothed value, not the raw frame time.
        deltaTime += (Time.deltaTime - deltaTime)*0.1f;
        if (CheatMode && Input.GetKeyDown(KeyCode.F5)) Time.timeScale = Time.timeScale == 1 ? 5 : 1;

        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.V)) BuildVersion.gameObject.SetActive(!BuildVersion.gameObject.activeSelf);
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.S)) Application.OpenURL(SaveFolder);
    }

    /// <summary>
    /// Returns true only when ExternalTranslation is set and the CSV for the configured language
    /// was imported and applied. When it returns false, Load falls back to ConfiguraGameLanguage. A
    /// missing file makes File.ReadAllText throw out of this method.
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
                    // Any GameLanguage value without a case here throws. A new enum member needs a
                    // case both here and in ConfiguraGameLanguage.
                    throw new ArgumentOutOfRangeException();
            }

            // Replaces the whole contents of the first localization source with the CSV text,
            // split on semicolons. Any terms that were in that source before are dropped.
            LocalizationManager.Sources[0].Import_CSV(string.Empty, txt, eSpreadsheetUpdateMode.Replace, ';');

            // Switches to the first language column of the imported CSV. The file picked in the
            // switch decides which language that is, so each CSV is expected to have its language
            // in the first column.
            LocalizationManager.CurrentLanguage = LocalizationManager.Sources[0].mLanguages[0].Name;
            LocalizationManager.LocalizeAll(false);

            return true;
        }

        return false;
    }

    public void ConfiguraGameLanguage()
    {
        // An empty saved language, which is the state NoPreviusGameFound leaves, is replaced by
        // the system language name. AutoDetect keeps that value, while any fixed GameLanguage
        // overrides it.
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
                // These strings are assigned to LocalizationManager.CurrentLanguage below, so they
                // must match the language names in the localization source exactly.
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
                // Same rule as CheckExternalTranslation: every enum member needs a case here.
                throw new ArgumentOutOfRangeException();
        }

        LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
    }

    public void LoadPrefabs()
    {
        Debug.Log("Starting Form Options...");
        // Each form is created under this object and hidden. Main keeps the references that
        // MainMenu later opens with GameUtils.ShowDialog.
        Main.main.formOptions = (GameObject) Instantiate(Resources.Load("formOptions"));
        Main.main.formOptions.transform.SetParent(transform);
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
        prefab_loading.transform.SetParent(transform);
        // Stays up when its Awake resumed a pending load, which hiding it would stop.
        if (!prefab_loading.GetComponent<Loading>().LoadingNow) prefab_loading.gameObject.SetActive(false);
        // Placed last among its siblings so it draws above the forms created before it.
        prefab_loading.transform.SetAsLastSibling();
        prefab_loading.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Order matters in this method. Save data is read first, then the language is set, then ads
    /// are started. The ad check reads UnlockedGame, which is either loaded from file or set to
    /// FullGame by NoPreviusGameFound.
    /// </summary>
    public void Load()
    {
       Debug.Log("Load Game");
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

            // An empty save.sav is treated as no save at all.
            if (jsonData != string.Empty)
                try
                {
                    // Overwrites fields on the existing SaveData object. Fields missing from the
                    // JSON keep their current values.
                    JsonUtility.FromJsonOverwrite(jsonData, Main.main.SaveData);
                    Main.main.SetFullScreen(Main.main.SaveData.FullScreen);
                    Main.main.SetMusicVolume(Main.main.SaveData.MusicVolume);
                    Main.main.SetSFXVolume(Main.main.SaveData.SfxVolume);
                }
                catch (Exception e)
                {
                    Debug.LogError("Corrupted Save File : " + e.Message);
                    // A save that fails to parse resets to the new-game state. The corrupt file is
                    // left on disk and is replaced at the next SaveGame.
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
                    // BSON is read with Newtonsoft into the same object, so [JsonIgnore] fields
                    // are skipped here. The JSON path above uses JsonUtility, which does not honor
                    // [JsonIgnore].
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

        // Ads start only for players who have not unlocked the game. This check runs after both
        // the load path and the new-game path have set UnlockedGame.
        if (!Main.main.SaveData.UnlockedGame)
        {
            Debug.Log("Game not Unlocked - Initializing Ads");
            HeyzapAdsControl.StartAds();
        }

    }

    /// <summary>
    /// New-game state: unlocked only if this build is FullGame. The empty language makes
    /// ConfiguraGameLanguage pick the system language later.
    /// </summary>
    private void NoPreviusGameFound()
    {
        Debug.Log("No Previous Game Found...");
        Main.main.SaveData.UnlockedGame = FullGame;
        Main.main.SaveData.GameLanguage = string.Empty;
        LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
    }

    public void SaveGame()
    {
        // Nothing is written while there are no players, so an empty profile list never overwrites
        // an existing save.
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
           Debug.Log("Time taken Save Dat: " + stopwatch.Elapsed);
           
        }
    }

    public static string GetSaveFolder(bool CreateIfNotExists = false)
    {
        // Only Load asks for the folder to be created. Start creates it itself after calling this.
        if (CreateIfNotExists && !Directory.Exists(Application.persistentDataPath)) Directory.CreateDirectory(Application.persistentDataPath);

        return Application.persistentDataPath;
    }
}
public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
    public tk2dUIItem btChangePlayer;
    public tk2dUIItem btOptions;
    public tk2dUIItem btPlay;
    public tk2dUIItem btQuit;
    public tk2dUIItem btMoreGames;
    public tk2dUIItem btQuitOk;
    public TextMeshPro edWelcome;
    public GameObject formCreatePlayer;
    public formError formError;
    public GameObject formPlayers;
    public GameObject formExtras;
    public GameObject formExtrasPellaNo;
    public GameObject btCancelCreatePlayer;
    public SpriteFadeInOut Black;
    public string WelcomeText;

    public GameObject formGreenLight;

    public GameObject btGreenLight;

    public static bool ShowedGreenLight;

    public void Awake()
    {
        btGreenLight.gameObject.SetActive(false);
    }

    private void Start()
    {
        instance = this;
        Black.gameObject.SetActive(true);
        Black.FadeOut();

        // For locked games, an interstitial shows only when a named player is already loaded.
        // Otherwise Village.NeedShowAd is set to -1.
        if (!Main.main.SaveData.UnlockedGame)
            if (Main.main.player != null && Main.main.player.Name != string.Empty)
                Heyzap.HZInterstitialAd.Show();
            else
                Village.NeedShowAd = -1;

        btMoreGames.gameObject.SetActive(true);
        btQuit.gameObject.SetActive(false);


        if (Main.main.player == null || Main.main.player.Name == string.Empty)
        {
            // With no players at all, the cancel button is disabled so the create-player dialog
            // cannot be dismissed. With players but none active, the first player is selected.
            if (Main.main.SaveData.playerList.Count == 0)
            {
                btCancelCreatePlayer.GetComponent<tk2dUIHoverDisabledItem>().Enabled = false;
                GameUtils.ShowDialog(formCreatePlayer, 0, false, true);
            }
            else
            {
                Main.main.SaveData.ActivePlayerIndex = 0;
            }
        }


        WelcomeText = LocalizationManager.GetTermTranslation("welcome");
    }

    private void GameCenterConnected(bool success)
    {
        Main.main.GameCenterConnected = success;
        if (success)
        {
            Debug.Log("Authentication successful");
            var userInfo = "Username: " + Social.localUser.userName +
                           "\nUser ID: " + Social.localUser.id +
                           "\nIsUnderage: " + Social.localUser.underage;
            Debug.Log(userInfo);
        }
        else
        {
            Debug.Log("Authentication failed");
        }
    }

    /// <summary>
    /// Handlers are attached in OnEnable and removed in OnDisable, so re-enabling does not stack
    /// duplicate subscriptions.
    /// </summary>
    public void OnEnable()
    {
        btPlay.OnReleaseUIItem += Play;
        btOptions.OnReleaseUIItem += Options;
        btQuit.OnReleaseUIItem += Quit;
        btChangePlayer.OnReleaseUIItem += ChangePlayer;
    }

    public void OnDisable()
    {
        btPlay.OnReleaseUIItem -= Play;
        btOptions.OnReleaseUIItem -= Options;
        btQuit.OnReleaseUIItem -= Quit;
        btChangePlayer.OnReleaseUIItem -= ChangePlayer;
    }

    private void ShowMoreGames(tk2dUIItem obj)
    {
        RateControl.ShowMoreGames();
       
    }

    private void ChangePlayer(tk2dUIItem obj)
    {
        GameUtils.ShowDialog(formPlayers, 0, false, true);
    }

    private void Quit(tk2dUIItem obj)
    {
        GameUtils.ShowDialog(Main.main.formQuitGame, 0, false, false);
    }

    private void Options(tk2dUIItem obj)
    {
        GameUtils.ShowDialog(Main.main.formOptions, 0, false, true);
    }


    public void Extras()
    {
        if (Main.main.MainConfig.Publisher ==  Publisher.PellaNo || Main.main.MainConfig.Publisher ==  Publisher.Rennetra)
            GameUtils.ShowDialog(formExtrasPellaNo, 0, false, true);
        else
            GameUtils.ShowDialog(formExtras, 0, false, true);
    }

    public void CloseExtras()
    {
        if (formExtras.gameObject.activeSelf)
            GameUtils.CloseDialog(formExtras, 0);

        if (formExtrasPellaNo.gameObject.activeSelf)
            GameUtils.CloseDialog(formExtrasPellaNo, 0);
    }

    private void Play(tk2dUIItem obj)
    {
        Main.main.Save();
        // The first Play goes to the intro and sets the flag. Save runs before the flag is set, so
        // the flag is written on a later save.
        if (!Main.main.player.Messages.IntroGame)
        {
            Main.main.player.Messages.IntroGame = true;
            Loading.instance.LoadLevel("intro");
        }
        else
        {
            Loading.instance.LoadLevel("village");
        }
    }

    public void RateNow()
    {
        Rate.ShowRateDialog();
    }

    private void FixedUpdate()
    {
        // Runs every physics tick, so RemoveAds.CanShowUnlockButton and the welcome text follow
        // player changes without explicit events.
        RemoveAds.CanShowUnlockButton = Main.main.player != null && Main.main.player.Name != string.Empty;
        // The flag is cleared elsewhere, by PlayerMessages.CheckGoals.
        if (Main.main.NeedUpdateTranslation) WelcomeText = LocalizationManager.GetTermTranslation("welcome");

        if (Main.main.player != null) edWelcome.text = string.Format(WelcomeText, Main.main.player.Name);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameUtils.ShowDialog(Main.main.formQuitGame, 0, false, false);
        }

        // The Greenlight prompt applies only to Steam builds with voting enabled and when no
        // dialog blocks. ShowedGreenLight is static, so the dialog shows at most once per session.
        // Otherwise the button slides in once, provided the dialog has not been shown.
        if (Main.main.MainConfig.VoteForGreenlight && Main.main.MainConfig.Publisher ==  Publisher.Steam && GameUtils.CanShowDialog())
        {
            if (Main.main.SaveData.ShowGreenLight && !ShowedGreenLight)
            {
                ShowedGreenLight = true;
               GameUtils.ShowDialog(formGreenLight, 1f, true, true); 
            }
            else
            {
                if ( btGreenLight.gameObject.activeSelf == false && ShowedGreenLight == false)
                    ShowBtGreenLight();
            }
        }
    }

    public void Credits()
    {
        GameUtils.CloseDialog(gameObject, 0);
        Loading.instance.LoadLevel("credits");
        
    }

    public void Privacy()
    {
        Application.OpenURL("http://www.garritix.com/policy");
    }

    public void VisitUs()
    {
        Analytics.CustomEvent("VisitUs", new Dictionary<string, object>
            {
                {"PlayTime", Main.main.SaveData.Statistics.TimePlayed}
            });
        Application.OpenURL("http://tiny.cc/b-garritix");
    }

    public void MoreGames()
    {
        RateControl.ShowMoreGames();
    }


    public void Facebook()
    {
            Analytics.CustomEvent("Facebook", new Dictionary<string, object>
            {
                {"PlayTime", Main.main.SaveData.Statistics.TimePlayed}
            });
            Application.OpenURL("https://www.facebook.com/GarriTix");

    }

    public void Twitter()
    {
        Application.OpenURL("http://tiny.cc/b-garritix");
    }

    public void GreenLight()
    {
        ShowedGreenLight = true;
        GameUtils.ShowDialog(formGreenLight, 0, true, true);
    }

    public void ShowBtGreenLight()
    {
        btGreenLight.gameObject.SetActive(true);
       // Moved 200 right, then tweened relatively back by -200, so the button bounces into its
       // original position.
       btGreenLight.transform.Translate(200, 0, 0);
       btGreenLight.transform.DOLocalMoveX(-200, 2f).SetEase(Ease.OutBounce).SetRelative();
    }

 
  

    public void SecretsOfMagic()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.garritix.secretsofmagicthebookofspellsmobile");
    }
}
public class MoreGames : MonoBehaviour
{
    public static bool ShowingMoreGames = false;
    public SpriteFadeInOut Black;
    public bool Closing;

    

    private void Start()
    {
        // Starts at zero scale and grows to full size. The black overlay starts transparent and
        // fades in once the scale tween completes.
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
        if (Input.GetKey(KeyCode.Escape)) {
            Close();
            return;
        }
    }

    public void Close()
    {
        // Closing guards against repeated calls, since Escape is polled with GetKey every frame
        // while held. Closing runs fade out, then shrink, then destroy.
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
        ShowingMoreGames = true;
        Application.LoadLevelAdditive("moregames");
    }
}
[Serializable]
public class Powers
{
    public int DragonPower;

    public string DragonToken;
    public bool DragonUnlocked;
    public int KatanaPower;

    public string KatanaToken;
    public bool KatanaUnlocked;
    public int KunaiPower;

    public string KunaiToken;
    public bool KunaiUnlocked;
    public int ShurikenPower;

    public string ShurikenToken;
    public bool ShurikenUnlocked;
    /// <summary>
    /// Default unlock thresholds per power, applied when no saved value overrides them.
    /// </summary>
    public int DragonToUnlock = 110;

    public int KatanaToUnlock = 40;
    public int KunaiToUnlock = 90;
    public int ShurikenToUnlock = 60;
}
[Serializable]
public class PlayerGoals
{
    public string Goal = string.Empty; 

    /// <summary>
    /// Private but [SerializeField], so the JsonUtility save carries it; the Newtonsoft BSON load
    /// does not, and there a loaded goal keeps its default enum value.
    /// </summary>
    [SerializeField] private GeishaSamuraiDialog GeishaSamurai;

    public int LevelRequired;

    public string MessageText;

    public bool DialogDisplayed;

    public bool ObjectiveCompleted;

    public string btBuy = "bt";

    [JsonIgnore] public VillageBuyItem btBuyObject;

    [JsonIgnore] public string GoalTranslation;

    [JsonIgnore] public string GoalMessageTranslation;

    public PlayerGoals()
    {
    }

    public PlayerGoals(string _goal, int _levelrequired, string _messagetext, GeishaSamuraiDialog _geishaSamurai, string _btBuy)
    {
        LevelRequired = _levelrequired;
        MessageText = _messagetext;
        GeishaSamurai = _geishaSamurai;
        btBuy = _btBuy;
        Goal = _goal;
    }

    public void CheckGoal()
    {
        if (Goal == null || MessageText == null)
            return;

        // Translations are fetched again when missing or when a language change is flagged. These
        // fields are [JsonIgnore], but the JsonUtility save still writes them.
        if (GoalTranslation == null || GoalMessageTranslation == null || GoalTranslation == string.Empty ||
            GoalMessageTranslation == string.Empty || Main.main.NeedUpdateTranslation)
        {
            GoalTranslation = LocalizationManager.GetTermTranslation(Goal);
            GoalMessageTranslation = LocalizationManager.GetTermTranslation(MessageText);
        }

        // The buy button is found by GameObject name matching btBuy, and the result is cached. If
        // no button matches, the lookup repeats on every call.
        if (!btBuyObject)
        {
            var gb = (GameObject) null;
            foreach (var tempgb in Village.instance.VillageBuyButtons)
                if (tempgb.name == btBuy)
                {
                    gb = tempgb;
                    break;
                }

            if (gb) btBuyObject = gb.GetComponent<VillageBuyItem>();
        }

        if (Village.instance.PodeExibirDialog() && !ObjectiveCompleted)
            if (!DialogDisplayed && MessageText != string.Empty)
            {
                // Strictly greater than, so a goal with LevelRequired 2 shows its message from
                // player level 3.
                if (Main.main.player.Level > LevelRequired)
                {
                    DialogDisplayed = true;
                    switch (GeishaSamurai)
                    {
                        case GeishaSamuraiDialog.Geisha:
                            Village.instance.formGeisha.Show(string.Format(GoalMessageTranslation, Main.main.player.Name));
                            break;
                        case GeishaSamuraiDialog.Samurai:
                            Village.instance.formSamurai.Show(string.Format(GoalMessageTranslation, Main.main.player.Name));
                            break;
                    }
                }
            }
            else if (!ObjectiveCompleted && btBuyObject != null && btBuyObject.Comprado)
            {
                ObjectiveCompleted = true;
                Village.instance.Hint.hintTitle.text = LocalizationManager.GetTermTranslation("goalcompleted");
                Village.instance.Hint.hintDescription.text = GoalTranslation;
                Village.instance.Hint.hintSprite.SetSprite(btBuyObject.BuySprite);
                GameUtils.ShowDialog(Village.instance.Hint.formHint, 0, true, true);
                Village.instance.formGeishaSamuraiTickCount = 0;
                SoundManager.PlaySFX("sfx-unlocked-awards");
            }
    }

    public bool Active()
    {
        // Goals without a message, such as goal1, count as active from the start.
        return DialogDisplayed || MessageText == string.Empty;
    }
}
[Serializable]
public class PlayerMessages
{
    public bool FirstBuilding;
    public bool FirstBuildingCompleted;
    public bool FirstBuildingFoiComprada;

    public List<PlayerGoals> Goals;

    public bool Group1Completed;

    public bool Group2Completed;

    public bool Group3Completed;
    public bool Group4Completed;
    public bool Group5Completed;

    public int Welcome;

    public bool NeedSelectGameMode = true;

    public bool IntroGame;
    public bool Ending;


    public bool helpswapmode;
    public bool helppopmode;
    public bool helpchainmode;
    public bool helpgoldentile;
    public bool helprotate;
    public bool helpgoldenchest;
    public bool helpaxe;
    public bool helpbomb;
    public bool helpbow;
    public bool helpmegabomb;
    public bool helpbox;
    public bool helpwood;
    public bool helpboxbomb;
    public bool helprock;
    public bool helpice;
    public bool helpchain;
    public bool helpmetal;
    public bool helpbonuspowerup;
    public bool helpshuffle;
    public bool helptimer;
    public bool helptaskbar;
    public bool helppinchmove;
    public bool helppinchzoom;
    public bool helpmatchmode;
    public bool HelpPower1;
    public bool HelpPower2;
    public bool HelpPower3;
    public bool HelpPower4;


    public bool Group1Ready;
    public bool Group2Ready;
    public bool Group3Ready;
    public bool Group4Ready;
    public bool Group5Ready;

    public List<PlayerGoals> ActiveGoals()
    {
        var activeGoals = new List<PlayerGoals>();
        // Assumes at least 20 goals and reads exactly the first 20. CreateGoals builds exactly 20.
        // A shorter list throws, and extra entries are ignored.
        for (var i = 0; i < 20; i++)
            if (Goals[i].Active())
                activeGoals.Add(Goals[i]);
        return activeGoals;
    }

    public void CheckGoals()
    {
        foreach (var goal in Goals)
            goal.CheckGoal();
        // Cleared after every goal has refreshed its translation, so a language change is applied
        // once.
        Main.main.NeedUpdateTranslation = false;
    }

    public void CreateGoals()
    {
        Goals = new List<PlayerGoals>();
        // Goals are ordered by LevelRequired, and the message key names encode that same level.
        // goal1 has no message, so it is active immediately.
        Goals.Add(new PlayerGoals("goal1", 0, string.Empty, GeishaSamuraiDialog.Geisha, "buy1"));
        Goals.Add(new PlayerGoals("goal2", 2, "goalfterlevel2", GeishaSamuraiDialog.Samurai, "buy2"));
        Goals.Add(new PlayerGoals("goal3", 4, "goalfterlevel4", GeishaSamuraiDialog.Geisha, "buy3"));
        Goals.Add(new PlayerGoals("goal4", 6, "goalfterlevel6", GeishaSamuraiDialog.Samurai, "buy4"));
        Goals.Add(new PlayerGoals("goal5", 11, "goalfterlevel11", GeishaSamuraiDialog.Geisha, "buy5"));
        Goals.Add(new PlayerGoals("goal6", 13, "goalfterlevel13", GeishaSamuraiDialog.Samurai, "buy6"));
        Goals.Add(new PlayerGoals("goal7", 16, "goalfterlevel16", GeishaSamuraiDialog.Geisha, "buy7"));
        Goals.Add(new PlayerGoals("goal8", 19, "goalfterlevel19", GeishaSamuraiDialog.Samurai, "buy8"));


        Goals.Add(new PlayerGoals("goal9", 31, "goalfterlevel31", GeishaSamuraiDialog.Samurai, "buy9"));
        Goals.Add(new PlayerGoals("goal10", 34, "goalfterlevel34", GeishaSamuraiDialog.Geisha, "buy10"));
        Goals.Add(new PlayerGoals("goal11", 40, "goalfterlevel40", GeishaSamuraiDialog.Samurai, "buy11"));
        Goals.Add(new PlayerGoals("goal12", 44, "goalfterlevel44", GeishaSamuraiDialog.Geisha, "buy12"));
        Goals.Add(new PlayerGoals("goal13", 52, "goalfterlevel52", GeishaSamuraiDialog.Geisha, "buy13"));
        Goals.Add(new PlayerGoals("goal14", 54, "goalfterlevel54", GeishaSamuraiDialog.Samurai, "buy14"));
        Goals.Add(new PlayerGoals("goal15", 59, "goalfterlevel59", GeishaSamuraiDialog.Geisha, "buy15"));
        Goals.Add(new PlayerGoals("goal16", 64, "goalfterlevel64", GeishaSamuraiDialog.Samurai, "buy16"));
        Goals.Add(new PlayerGoals("goal17", 72, "goalfterlevel72", GeishaSamuraiDialog.Geisha, "buy17"));
        Goals.Add(new PlayerGoals("goal18", 76, "goalfterlevel76", GeishaSamuraiDialog.Samurai, "buy18"));
        Goals.Add(new PlayerGoals("goal19", 81, "goalfterlevel81", GeishaSamuraiDialog.Geisha, "buy19"));
        Goals.Add(new PlayerGoals("goal20", 86, "goalfterlevel86", GeishaSamuraiDialog.Samurai, "buy20"));
    }
}
