/*
 * An options dialog. On enable it copies the stored settings, game mode and language into its
 * controls, then takes a SaveData backup. Volume, fullscreen, cursor, help and hint changes apply
 * as soon as their controls fire. The public methods set the game mode or the language, or open
 * achievements and web pages. OK closes and saves; Cancel restores the backup and closes. The
 * fullscreen and custom-cursor toggles are hidden on mobile platforms.
 */
using UnityEngine;

public class interfaceOptions : MonoBehaviour
{
    public tk2dUIScrollbar MusicVolume;
    public tk2dUIScrollbar SFXVolume;
    public tk2dUIItem SfxSliderButton;
    public tk2dUIItem btCancel;
    public tk2dUIItem btOk;
    public tk2dUIItem btOptions;
    public tk2dUIToggleControl cbCustomCursor;
    public tk2dUIToggleControl cbFullScreen;
    public tk2dUIToggleControl cbShowHelp;
    public tk2dUIToggleControl cbShowHints;
    public tk2dUIToggleButtonGroup GameModeGroup;
    public tk2dUIToggleButtonGroup LanguageGroup;
    public GameObject btAchievements;
    public GameObject btPrivacy;

    /// <summary>
    /// Handlers are added once, in Start. On first activation OnEnable runs before Start, so the
    /// first load of control values happens with no handlers attached.
    /// </summary>
    private void Start()
    {
        SFXVolume.OnScroll += SFXVolume_OnScroll;
        MusicVolume.OnScroll += MusicVolume_OnScroll;
        SfxSliderButton.OnReleaseUIItem += interfaceOptions_OnReleaseUIItem;
        cbFullScreen.gameObject.SetActive(!Application.isMobilePlatform);
        cbCustomCursor.gameObject.SetActive(!Application.isMobilePlatform);
        // These checks test whether the component exists, not whether it is active. The toggles
        // hidden on mobile are still subscribed.
        if (cbFullScreen)
            cbFullScreen.OnToggle += cbFullScreen_OnToggle;
        if (cbCustomCursor)
            cbCustomCursor.OnToggle += cbCustomCursor_OnToggle;
        cbShowHelp.OnToggle += cbShowHelp_OnToggle;
        cbShowHints.OnToggle += cbShowHints_OnToggle;
        btOk.OnReleaseUIItem += btOk_OnReleaseUIItem;
        btCancel.OnReleaseUIItem += btCancel_OnReleaseUIItem;
    }

    private void btCancel_OnReleaseUIItem(tk2dUIItem obj)
    {
        // This returns SaveData to the snapshot taken at the end of OnEnable, discarding changes
        // made while the dialog was open.
        Main.main.SaveData.Restore();
        GameUtils.CloseDialog(gameObject);
    }

    private void OnEnable()
    {
        if (cbCustomCursor)
            cbCustomCursor.IsOn = Main.main.SaveData.CustomCursor;
        if (cbFullScreen)
            cbFullScreen.IsOn = Main.main.SaveData.FullScreen;
        cbShowHelp.IsOn = Main.main.SaveData.ShowHelp;
        cbShowHints.IsOn = Main.main.SaveData.ShowHints;

        SFXVolume.Value = Main.main.SaveData.SfxVolume;
        MusicVolume.Value = Main.main.SaveData.MusicVolume;
        // Relaxed maps to index 0, and every other mode maps to 1.
        if (Main.main.player.GameMode == GameMode.gmRelaxed)
            GameModeGroup.SelectedIndex = 0;
        else
            GameModeGroup.SelectedIndex = 1;
        // The language group is only synced for publishers other than PellaNo.
        if (Main.main.MainConfig.Publisher != Publisher.PellaNo)
        {
            // Matching uses Contains on the stored name, checked in this order. A name that
            // matches none of the nine falls back to index 0, the same index as English.
            if ((Main.main.SaveData.GameLanguage.Contains("English")))
                LanguageGroup.SelectedIndex = 0;
            else if ((Main.main.SaveData.GameLanguage.Contains("French")))
                LanguageGroup.SelectedIndex = 1;
            else if ((Main.main.SaveData.GameLanguage.Contains("Russian")))
                LanguageGroup.SelectedIndex = 2;
            else if ((Main.main.SaveData.GameLanguage.Contains("German")))
                LanguageGroup.SelectedIndex = 3;
            else if ((Main.main.SaveData.GameLanguage.Contains("Polish")))
                LanguageGroup.SelectedIndex = 4;
            else if ((Main.main.SaveData.GameLanguage.Contains("Czech")))
                LanguageGroup.SelectedIndex = 5;
            else if ((Main.main.SaveData.GameLanguage.Contains("Portuguese")))
                LanguageGroup.SelectedIndex = 6;
            else if ((Main.main.SaveData.GameLanguage.Contains("Italian")))
                LanguageGroup.SelectedIndex = 7;
            else if ((Main.main.SaveData.GameLanguage.Contains("Spanish")))
                LanguageGroup.SelectedIndex = 8;
            else
                LanguageGroup.SelectedIndex = 0;
        }
        // The backup is taken after every control has been set. Cancel therefore returns to the
        // settings as they were when the dialog opened.
        Main.main.SaveData.Backup();
    }

    private void cbShowHelp_OnToggle(tk2dUIToggleButton obj)
    {
        // Help and hint flags are written straight into SaveData. Cursor and fullscreen go through
        // Main instead.
        Main.main.SaveData.ShowHelp = obj.IsOn;
    }

    private void cbShowHints_OnToggle(tk2dUIToggleButton obj)
    {
        Main.main.SaveData.ShowHints = obj.IsOn;
    }

    private void cbCustomCursor_OnToggle(tk2dUIToggleButton obj)
    {
        Main.main.SetCustomCursor(obj.IsOn);
    }


    private void btOk_OnReleaseUIItem(tk2dUIItem obj)
    {
        // OK keeps every change: it closes, then saves the current SaveData.
        GameUtils.CloseDialog(gameObject);
        Main.main.Save();
    }    

    private void cbFullScreen_OnToggle(tk2dUIToggleButton obj)
    {
        Main.main.SetFullScreen(obj.IsOn);
    }

    private void interfaceOptions_OnReleaseUIItem(tk2dUIItem obj)
    {
        // Plays a click when the SFX slider's button is released.
        SoundManager.PlaySFX(SoundManager.Load("sfx-click"));
    }

    private void SFXVolume_OnScroll(tk2dUIScrollbar obj)
    {
        // The volume is applied on every scroll event while dragging, not only on release.
        Main.main.SetSFXVolume(obj.Value);
    }

    private void MusicVolume_OnScroll(tk2dUIScrollbar obj)
    {
        Main.main.SetMusicVolume(obj.Value);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Relaxed and Challenge set the player's mode directly; OnEnable shows them as group indexes 0
    /// and 1.
    /// </summary>
    public void Relaxed()
    {
        Main.main.player.GameMode = GameMode.gmRelaxed;
    }

    public void Achievements()
    {
       // Opens the platform achievements screen through Unity's Social API.
       Social.ShowAchievementsUI();
    }

    public void Challenge()
    {
        Main.main.player.GameMode = GameMode.gmChallenge;
    }

    public void VisitUs()
    {
        // Opens a fixed web page in the system's default browser.
        Application.OpenURL("http://www.gamestudio.example");
    }

    public void Privacy()
    {
        Application.OpenURL("http://www.gamestudio.example/policy");
    }

    public void French()
    {
        // Every language method follows this pattern. It switches LocalizationManager only when
        // the language differs, and it stores the same name in SaveData.GameLanguage, which
        // OnEnable later matches. It then sets NeedUpdateTranslation.
        if (I2.Loc.LocalizationManager.CurrentLanguage != "French")
            I2.Loc.LocalizationManager.CurrentLanguage = "French";
        Main.main.SaveData.GameLanguage = "French";
        Main.main.NeedUpdateTranslation = true;
    }

    public void English()
    {
        // English is also the index OnEnable selects for any stored language it does not
        // recognise.
        if (I2.Loc.LocalizationManager.CurrentLanguage != "English")
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
        Main.main.SaveData.GameLanguage = "English";
        Main.main.NeedUpdateTranslation = true;
    }

    public void Russian()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "Russian")
            I2.Loc.LocalizationManager.CurrentLanguage = "Russian";
        Main.main.SaveData.GameLanguage = "Russian";
        Main.main.NeedUpdateTranslation = true;
    }

    public void German()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "German")
            I2.Loc.LocalizationManager.CurrentLanguage = "German";
        Main.main.SaveData.GameLanguage = "German";
        Main.main.NeedUpdateTranslation = true;
    }

    public void Polish()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "Polish")
            I2.Loc.LocalizationManager.CurrentLanguage = "Polish";
        Main.main.SaveData.GameLanguage = "Polish";
        Main.main.NeedUpdateTranslation = true;
    }

    public void Czech()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "Czech")
            I2.Loc.LocalizationManager.CurrentLanguage = "Czech";
        Main.main.SaveData.GameLanguage = "Czech";
        Main.main.NeedUpdateTranslation = true;
    }

    public void Portuguese()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "Portuguese")
            I2.Loc.LocalizationManager.CurrentLanguage = "Portuguese";
        Main.main.SaveData.GameLanguage = "Portuguese";
        Main.main.NeedUpdateTranslation = true;
    }

    public void Italian()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "Italian")
            I2.Loc.LocalizationManager.CurrentLanguage = "Italian";
        Main.main.SaveData.GameLanguage = "Italian";
        Main.main.NeedUpdateTranslation = true;
    }

    public void Spanish()
    {
        if (I2.Loc.LocalizationManager.CurrentLanguage != "Spanish")
            I2.Loc.LocalizationManager.CurrentLanguage = "Spanish";
        Main.main.SaveData.GameLanguage = "Spanish";
        Main.main.NeedUpdateTranslation = true;
    }
}
