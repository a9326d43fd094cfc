/*
 * Runs the main menu scene. On Start it fades in from black and, for a locked game, shows an
 * interstitial ad or flags one for the village; if no player exists, it forces player creation.
 * OnEnable attaches the button handlers and OnDisable removes them. The handlers open shared
 * dialogs stored on Main.main or load the intro, village or credits scene through Loading.
 * FixedUpdate keeps the welcome text in step with the player name and language and opens the quit
 * dialog on Escape. In builds with the vote flag and one publisher, it shows the green-light form
 * once per run or slides in its button.
 */
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Start, not Awake, so it is null until the menu's first frame.
    /// </summary>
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

    /// <summary>
    /// Static, so once the green-light form has shown it counts as shown for the rest of the
    /// process, across scene reloads.
    /// </summary>
    public static bool ShowedGreenLight;

    public void Awake()
    {
        // Hidden at wake so that the slide-in check in FixedUpdate sees the button inactive.
        btGreenLight.gameObject.SetActive(false);
    }

    private void Start()
    {
        instance = this;
        Black.gameObject.SetActive(true);
        Black.FadeOut();

        // The else below belongs to the inner if. A locked game shows an interstitial when a named
        // player exists and otherwise sets Village.NeedShowAd to -1; an unlocked game does
        // neither.
        if (!Main.main.SaveData.UnlockedGame)
            if (Main.main.player != null && Main.main.player.Name != string.Empty)
                Heyzap.HZInterstitialAd.Show();
            else
                Village.NeedShowAd = -1;

        btMoreGames.gameObject.SetActive(true);
        btQuit.gameObject.SetActive(false);


        // With no named current player and an empty player list, the create-player dialog opens
        // with its cancel button disabled, so a player must be made; if players exist, the first
        // saved one is selected.
        if (Main.main.player == null || Main.main.player.Name == string.Empty)
        {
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


        // Used in FixedUpdate as a format string, with the player name at {0}.
        WelcomeText = LocalizationManager.GetTermTranslation("welcome");
    }

    /// <summary>
    /// Stores the social-platform sign-in result on Main.main and, on success, logs the local
    /// user's details.
    /// </summary>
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

    public void OnEnable()
    {
        // Each += has a matching -= in OnDisable, so re-enabling the menu does not attach a
        // handler twice.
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
        // Two Publisher values get their own extras form; every other value gets the default one.
        if (Main.main.MainConfig.Publisher ==  Publisher.PellaNo || Main.main.MainConfig.Publisher ==  Publisher.Rennetra)
            GameUtils.ShowDialog(formExtrasPellaNo, 0, false, true);
        else
            GameUtils.ShowDialog(formExtras, 0, false, true);
    }

    /// <summary>
    /// Closes whichever extras form is open; both are checked because Extras may have opened either
    /// one.
    /// </summary>
    public void CloseExtras()
    {
        if (formExtras.gameObject.activeSelf)
            GameUtils.CloseDialog(formExtras, 0);

        if (formExtrasPellaNo.gameObject.activeSelf)
            GameUtils.CloseDialog(formExtrasPellaNo, 0);
    }

    private void Play(tk2dUIItem obj)
    {
        // Saves before any scene change. The first play goes to the intro and sets IntroGame, so
        // later plays go straight to the village.
        Main.main.Save();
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
        // The unlock button is offered only when a named player exists.
        RemoveAds.CanShowUnlockButton = Main.main.player != null && Main.main.player.Name != string.Empty;
        // After a language change the welcome format is fetched again; PlayerMessages.CheckGoals
        // clears the flag.
        if (Main.main.NeedUpdateTranslation) WelcomeText = LocalizationManager.GetTermTranslation("welcome");

        if (Main.main.player != null) edWelcome.text = string.Format(WelcomeText, Main.main.player.Name);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameUtils.ShowDialog(Main.main.formQuitGame, 0, false, false);
        }

        // The green-light prompt needs the vote flag, one Publisher value and no other dialog
        // open. When the save asks for it, the form opens once per run; otherwise the button
        // slides in once, while it is still hidden and the form has not shown.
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
        // Closes this menu's own dialog before loading the credits scene.
        GameUtils.CloseDialog(gameObject, 0);
        Loading.instance.LoadLevel("credits");
        
    }

    public void Privacy()
    {
        Application.OpenURL("http://www.garritix.com/policy");
    }

    public void VisitUs()
    {
        // Logs the total play time to Analytics before opening the page.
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
        // Setting the flag also stops FixedUpdate from sliding the button in later.
        ShowedGreenLight = true;
        GameUtils.ShowDialog(formGreenLight, 0, true, true);
    }

    public void ShowBtGreenLight()
    {
        // Jumps 200 units to the right, then tweens the local X back by a relative -200 over 2 s
        // with a bounce, so it ends where it started.
        btGreenLight.gameObject.SetActive(true);
       btGreenLight.transform.Translate(200, 0, 0);
       btGreenLight.transform.DOLocalMoveX(-200, 2f).SetEase(Ease.OutBounce).SetRelative();
    }

 
  

    public void SecretsOfMagic()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.garritix.secretsofmagicthebookofspellsmobile");
    }
}
