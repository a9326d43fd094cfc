/*
 * One tile in the cross-promotion list. It shows a promoted game's name, an optional discount
 * badge and a new-game marker, and loads the game's icon and banner PNGs from the folder that
 * crosspromotion_games chose. Configure must be called after Game is assigned; it starts both
 * image loads as coroutines. When its banner finishes loading and no avatar is current yet, the
 * tile makes itself current and fades the banner in.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.IO;
using ForieroEngine.Extensions;
using I2.Loc;
using TMPro;

public class crosspromotion_avatar : MonoBehaviour
{
    public cross_game Game;
    public Image GameImage;
    public Sprite BannerSprite;
    public TextMeshProUGUI LabelTitle;
    public RectTransform NewGame;
    public TextMeshProUGUI OffPorcentage;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Configure()
    {
        LabelTitle.text = Game.Name;
        // The localized "discountporcentage" term serves as the format, with the percentage as its
        // argument. The badge's parent is hidden when the discount is zero or less.
        OffPorcentage.SetText(LocalizationManager.GetTermTranslation("discountporcentage"), Game.DiscountPorcentage);
        OffPorcentage.transform.parent.gameObject.SetActive(Game.DiscountPorcentage > 0);
        NewGame.gameObject.SetActive(Game.New);
        StartCoroutine(LoadSprite());
        StartCoroutine(LoadBanner());
    }

    protected IEnumerator LoadSprite()
    {
        string finalPath;
        if (crosspromotion_games.instance.IsRunningOnMobile && crosspromotion_games.instance.CrossFromGameNotInternet)
        {
            finalPath = Path.Combine(crosspromotion_games.instance.Folder, "iconsbanners/") + Game.AvatarImageName + ".png";
        }
        else
        {
            finalPath = "file:///" + Path.Combine(crosspromotion_games.instance.Folder, "iconsbanners/") + Game.AvatarImageName + ".png";
        }

        Debug.Log("Loading Icon from - " + finalPath);
        WWW localFile = new WWW(finalPath);
        yield return localFile;

        Texture2D tx = localFile.texture;

        if (tx != null)
        {
            // Builds a sprite over the whole texture, with a (0,0) pivot at its bottom-left
            // corner.
            GameImage.sprite = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), Vector2.zero);
        }
    }

    protected IEnumerator LoadBanner()
    {
        Debug.Log("LoadBanner - " + Game.Name + " OnMobile = " + crosspromotion_games.instance.IsRunningOnMobile);
        string finalPath;
        if (crosspromotion_games.instance.IsRunningOnMobile && crosspromotion_games.instance.CrossFromGameNotInternet)
        {
            finalPath = Path.Combine(crosspromotion_games.instance.Folder, "iconsbanners/") + Game.BannerImageName + ".png";
        }
        else
        {
            finalPath = "file:///" + Path.Combine(crosspromotion_games.instance.Folder, "iconsbanners/") + Game.BannerImageName + ".png";
        }


        WWW localFile = new WWW(finalPath);
        yield return localFile;

        Texture2D tx = localFile.texture;
        BannerSprite = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), Vector2.zero);

        // After a fixed-update wait, the first avatar whose banner arrives while CurrentAvatar is
        // null calls OpenGameLink, which sets CurrentAvatar, so avatars that finish later skip
        // this block.
        yield return new WaitForFixedUpdate();
        if (null == crosspromotion_games.instance.CurrentAvatar)
        {
            Debug.Log("Fade In Banner - " + Game.Name);
            OpenGameLink();
            crosspromotion_games.instance.Banner.sprite = BannerSprite;
            crosspromotion_games.instance.FadeInBanner();
        }
    }

    /// <summary>
    /// Returns null when the file does not exist. The initial 2x2 size is replaced by the decoded
    /// image's size when LoadImage runs.
    /// </summary>
    public Texture2D LoadPNG(string filePath)
    {
        Texture2D tex = null;

        if (File.Exists(filePath))
        {
            Debug.Log("Load PNG from Disk : " + filePath);
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
        }
        return tex;
    }

    public void OpenGameLink()
    {
        // Makes this tile current by storing its index in Avatars, then refreshes the banner and
        // the buttons.
        crosspromotion_games.instance.CurrentAvatarPos = crosspromotion_games.instance.Avatars.IndexOf(this);
        crosspromotion_games.instance.ShowAvatarsBanner();
    }
}
