/*
 * Drives a cross-promotion screen: buttons open email, Facebook and Twitter links or close the
 * screen, and a background coroutine refreshes the promotion data. UpdateCrossPromotion downloads
 * games.txt from UpdateUrl and parses it into a cross_games object. It stores the raw file under
 * persistentDataPath/crosspromotion and fetches each game's avatar and banner PNG into
 * iconsbanners. The PlayerPrefs key CrossUpdated is 0 while an update is in progress and 1 once
 * one completes. Close starts a fade of CrossGroup in Update and loads the main menu.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class crosspromotion : MonoBehaviour
{
    [Header("Config")]
    public string UpdateUrl = "http://crosspromotion.example/crosspromotion/";
    [Header("Editor")]
    public CanvasGroup CrossGroup;
    public string Email, FacebookURL, TwitterURL;
    [Header("Runtime")]
    public bool Closing = false;
    // Use this for initialization
    void Start()
    {
        // The coroutine runs on Main.main rather than on this component, so its lifetime follows
        // that object.
        Main.main.StartCoroutine(UpdateCrossPromotion());
    }

    // Update is called once per frame
    void Update()
    {
        // Fades out over half a second, then hides the group once alpha reaches zero.
        if (Closing)
            CrossGroup.alpha -= (Time.deltaTime*2f);
        // This check runs whether or not Closing is set, so a group whose alpha is already 0 is
        // hidden too.
        if(CrossGroup.alpha<=0f)
            CrossGroup.gameObject.SetActive(false);

    }

    public void SendEmail()
    {
        SendMailCrossPlatform.SendEmail(Email, Application.productName, string.Empty);
        SoundManager.PlaySFX("sfx-click");
    }

    public void Facebook()
    {
        Application.OpenURL(this.FacebookURL);
        SoundManager.PlaySFX("sfx-click");
    }

    public void Twitter()
    {
        Application.OpenURL(this.TwitterURL);
        SoundManager.PlaySFX("sfx-click");
    }

    public void Close()
    {
        this.Closing = true;
        SoundManager.PlaySFX("sfx-click");
        Loading.instance.LoadLevel("mainmenu");
    }

    //Cross Promotion
    //We will download all the images and config of the games -> add a cross_game each game
    public IEnumerator UpdateCrossPromotion()
    {
        yield return new WaitForSeconds(1f);

        cross_games GamesUpdate = new cross_games();

        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath,"crosspromotion/"));
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "crosspromotion/iconsbanners"));
        WWW www = new WWW(UpdateUrl + "games.txt");
        yield return www;
        var _loadData = www.text;
        // An empty body or a server 404 page counts as a failed update; CrossUpdated is then left
        // unchanged and the cached files are kept.
        if (_loadData != String.Empty && !_loadData.Contains("404 Not Found"))
        {
            PlayerPrefs.SetInt("CrossUpdated",0);
            Debug.Log("Load Data from Games.txt -" + _loadData);
            // FromJsonOverwrite fills the fresh cross_games instance; the raw bytes are then
            // cached as games.txt.
            JsonUtility.FromJsonOverwrite(_loadData, GamesUpdate);
            string fullPath = Path.Combine(Application.persistentDataPath, "crosspromotion/games.txt");
            File.WriteAllBytes(fullPath, www.bytes);
            string iconsFolder = Path.Combine(Application.persistentDataPath, "crosspromotion/iconsbanners");
            foreach (var item in GamesUpdate.Games)
            {
                string imagePath = Path.Combine(Application.persistentDataPath, "crosspromotion/iconsbanners/" + item.AvatarImageName +".png");
                // Images are downloaded only once, and only when the name resolves to a path
                // inside the iconsbanners folder; a failed download is not kept, so it is tried
                // again on the next update.
                if (IsInsideFolder(imagePath, iconsFolder) && !File.Exists(imagePath))
                {
                    Debug.Log("Downloading - " + UpdateUrl + "/iconsbanners/" + item.AvatarImageName + ".png");
                    var imageDownload = new WWW(UpdateUrl + "/iconsbanners/" + item.AvatarImageName + ".png");
                    yield return imageDownload;
                    if (string.IsNullOrEmpty(imageDownload.error)) File.WriteAllBytes(imagePath, imageDownload.bytes);
                    imageDownload.Dispose();
                }

                imagePath = Path.Combine(Application.persistentDataPath, "crosspromotion/iconsbanners/" + item.BannerImageName + ".png");
                if (IsInsideFolder(imagePath, iconsFolder) && !File.Exists(imagePath))
                {
                    Debug.Log("Downloading - " + UpdateUrl + "/iconsbanners/" + item.BannerImageName + ".png");
                    var imageDownload = new WWW(UpdateUrl + "/iconsbanners/" + item.BannerImageName + ".png");
                    yield return imageDownload;
                    if (string.IsNullOrEmpty(imageDownload.error)) File.WriteAllBytes(imagePath, imageDownload.bytes);
                    imageDownload.Dispose();
                }
            }
            PlayerPrefs.SetInt("CrossUpdated",1);
            Debug.Log("CrossPromotion - Update Completed");
        }
        else
        {
            Debug.Log("CrossPromotion - Update Failed");
        }
        www.Dispose();

    }

    private static bool IsInsideFolder(string path, string folder)
    {
        try
        {
            // The trailing separator stops a sibling such as iconsbanners2 from passing the prefix
            // test. GetFullPath resolves parts like .. first, so
            // crosspromotion/iconsbanners/../games.png resolves outside the folder and the check
            // returns false.
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.Ordinal);
        }
        catch (ArgumentException)
        {
            // A path with invalid characters makes GetFullPath throw ArgumentException, which is
            // treated as being outside the folder.
            return false;
        }
    }

}
