/*
 * Runs the cross-promotion screen. Start prefers a downloaded games list when the CrossUpdated
 * pref is 1, falls back to the copy bundled in StreamingAssets, and goes straight to the main menu
 * if neither exists. LoadGames reads the JSON into Games, then creates one avatar prefab, in
 * shuffled order, for each game offered on the configured Publisher. The avatars load their own
 * images, and the first banner to arrive picks the current avatar. Left, Right and avatar taps
 * change the selection, which sets the banner and decides which play button shows.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ForieroEngine.Extensions;
using DG.Tweening;

/// <summary>
/// One store entry for a promoted game: its link there and whether it is free there.
/// </summary>
[Serializable]
public class cross_game_platform
{
    public Publisher GamePlatform = Publisher.GoogleAndroidFree;
    public string Link = "http://br.examplestudio.example";
    public bool Free = true;
}

[Serializable]
public class cross_game
{
    public string AvatarImageName;
    public string DefaultLink = "http://br.examplestudio.example";
    public int DiscountPorcentage;
    public string BannerImageName;

    public string Name;
    public bool New = false;

    public List<cross_game_platform> Platforms = new List<cross_game_platform>();

    public cross_game(string _name, string _avatarimagename, bool _new, int _discountporcentage)
    {
        this.Name = _name;
        this.AvatarImageName = _avatarimagename;
        this.New = _new;
        this.DiscountPorcentage = _discountporcentage;
        // Each game built by this constructor starts with one default platform entry (Google
        // Android, free).
        Platforms.Add(new cross_game_platform());
    }
    /// <summary>
    /// True if any platform entry names the given publisher.
    /// </summary>
    public bool HavePlatform(Publisher _platform)
    {
        foreach (var platform in Platforms)
        {
            if (platform.GamePlatform == _platform) return true;
        }
        return false;
    }
    /// <summary>
    /// The first entry matching the configured Publisher wins; if none matches, DefaultLink is
    /// used.
    /// </summary>
    public string GetLink()
    {
        foreach (var platform in Platforms)
        {
            if (platform.GamePlatform == Main.main.MainConfig.Publisher) return platform.Link;
        }
        return DefaultLink;
    }
    /// <summary>
    /// A game counts as free on any publisher it has no entry for.
    /// </summary>
    public bool IsFree()
    {
        foreach (var platform in Platforms)
        {
            if (platform.GamePlatform == Main.main.MainConfig.Publisher) return platform.Free;
        }
        return true;
    }
}
/// <summary>
/// Top-level object the JSON is read into; its Games array holds the game entries.
/// </summary>
[Serializable]
public class cross_games
{
    public List<cross_game> Games = new List<cross_game>();

    public void Add(cross_game _game)
    {
        Games.Add(_game);
    }
}

public class crosspromotion_games : MonoBehaviour
{

    public static crosspromotion_games instance;
    public string CurrentGameName;
    public Image Banner;
    public RectTransform btMoreInfo;
    public RectTransform btPlayFree;
    public RectTransform btPlayNow;
    public Transform GamesArea;
    public bool CrossFromGameNotInternet = false;
    public bool IsRunningOnMobile;
    public string Folder;

    public crosspromotion_avatar CurrentAvatar;
    [Header("Runtime")]
    public List<crosspromotion_avatar> Avatars = new List<crosspromotion_avatar>();
    public cross_games Games;
    /// <summary>
    /// Stays -1 until an avatar is selected.
    /// </summary>
    public int CurrentAvatarPos = -1;

    public crosspromotion_games()
    {
        // Creates Games here so that FromJsonOverwrite has an object to fill.
        this.Games = new cross_games();
    }

    public void Awake()
    {
        // Each new instance replaces the static reference; avatars read it while their images
        // load.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        string bundledGamesList = Path.Combine(Application.streamingAssetsPath, "crosspromotion/") + "games.txt";
        string downloadedGamesList = Path.Combine(Application.persistentDataPath, "crosspromotion/games.txt");

        // The downloaded list wins only when the CrossUpdated pref is 1 and the file exists. If
        // neither list is usable, the screen loads "mainmenu" instead.
        if (PlayerPrefs.GetInt("CrossUpdated", 0) == 1 && File.Exists(downloadedGamesList))
        {
            Folder = Path.GetDirectoryName(downloadedGamesList);
            CrossFromGameNotInternet = false;
            StartCoroutine(LoadGames(downloadedGamesList));
        }
        else if (File.Exists(bundledGamesList) || bundledGamesList.Contains("://") || bundledGamesList.Contains("jar:"))
        {
            // Where StreamingAssets is a URL ("://" or "jar:"), File.Exists cannot find the file.
            // The URL form of the path is accepted instead, and it marks the run as mobile.
            IsRunningOnMobile = (bundledGamesList.Contains("://") || bundledGamesList.Contains("jar:"));
            CrossFromGameNotInternet = true;
            Folder = Path.GetDirectoryName(bundledGamesList);
            StartCoroutine(LoadGames(bundledGamesList));
        }
        else Loading.instance.LoadLevel("mainmenu");
    }

    public void FadeInBanner()
    {
        // Resets alpha to 0 first, so the one-second DOTween fade always starts from fully
        // transparent.
        Banner.color = new Color(1, 1, 1, 0);
        Banner.DOFade(1, 1f);
    }

    private IEnumerator LoadGames(string gamesList)
    {

        string _loadData;
        // URL-form paths are fetched with WWW; plain paths are read from disk at once.
        if (gamesList.Contains("://") || gamesList.Contains("jar:"))
        {
            WWW www = new WWW(gamesList);
            yield return www;
            _loadData = www.text;
        }
        else _loadData = System.IO.File.ReadAllText(gamesList);

        // Fills the existing Games object from the JSON text instead of creating a new one.
        JsonUtility.FromJsonOverwrite(_loadData, Games);

        CreateGameListAvatars();
    }

    private void CreateGameListAvatars()
    {
        int cont = 0;

        // Reseeds UnityEngine.Random from the current millisecond (0 to 999) before
        // GameUtils.Shuffle reorders the list.
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        GameUtils.Shuffle(Games.Games);

        // Walks the list backwards and inserts each new avatar at index 0, so Avatars keeps the
        // shuffled order. Games without the configured Publisher get no avatar.
        for (int i = Games.Games.Count - 1; i >= 0; i--)
        {
            cross_game game = Games.Games[i];
            if (game.HavePlatform(Main.main.MainConfig.Publisher))
            {
                crosspromotion_avatar avatar = ((GameObject)GameObject.Instantiate(Resources.Load("Avatar"))).GetComponent<crosspromotion_avatar>();
                avatar.name = game.Name;
                avatar.Game = game;
                avatar.transform.SetParent(GamesArea);
                avatar.Configure();
                Avatars.Insert(0, avatar);

                cont++;
            }
            // Resizes GamesArea's width on every pass: 180 per avatar with a minimum of 946. For
            // example, 4 avatars give 946 and 6 give 1080.
            GamesArea.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max(946, (cont * 180)), GamesArea.GetComponent<RectTransform>().sizeDelta.y);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Left()
    {
        // Steps back and wraps from the first index to the last; with 5 avatars, position 0
        // becomes 4.
        CurrentAvatarPos--;
        if (CurrentAvatarPos < 0) CurrentAvatarPos = Avatars.Count - 1;
        ShowAvatarsBanner();
    }
    public void Right()
    {
        // Steps forward and wraps from the last index back to 0.
        CurrentAvatarPos++;
        if (CurrentAvatarPos > Avatars.Count - 1) CurrentAvatarPos = 0;
        ShowAvatarsBanner();
    }

    /// <summary>
    /// Shows the current avatar's banner and exactly one of three buttons. Play Now appears when
    /// the promoted game is this game; otherwise Play Free appears if it is free on this publisher,
    /// and More Info if it is not.
    /// </summary>
    public void ShowAvatarsBanner()
    {
        if (Avatars.Count > 0)
        {
            CurrentAvatar = Avatars[CurrentAvatarPos];
            Banner.sprite = CurrentAvatar.BannerSprite;
            btPlayFree.gameObject.SetActive(!SameName() && CurrentAvatar.Game.IsFree());
            btMoreInfo.gameObject.SetActive(!SameName() && !CurrentAvatar.Game.IsFree());
            btPlayNow.gameObject.SetActive(SameName());
        }
    }

    public bool SameName()
    {
        // Matches the product name as it is, or with " -" turned into ":", so "Game - Part 2" also
        // matches "Game: Part 2".
        return (CurrentAvatar.Game.Name == Application.productName || CurrentAvatar.Game.Name == Application.productName.Replace(" -", ":"));
    }

    public void PlayItFree()
    {
        // Opens the current game's link for the configured publisher; CurrentAvatar must already
        // be set.
        Application.OpenURL(CurrentAvatar.Game.GetLink());
    }
}
