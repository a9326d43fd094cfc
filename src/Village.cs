/*
 * Runs the village scene. At start it restores saved village entries and buy buttons. For a game
 * that is not unlocked, it also counts down to the enjoy dialog and to a video or interstitial ad.
 * Each frame it handles Escape and the cheat keys, then, only while no dialog or purchase is busy,
 * it steps the tutorial messages, unlocks powers for bought items and starts the ending. The
 * static instance set in Awake lets building and buy-item components reach the hint panel, the buy
 * panel and the shared ComprandoCoisa flag.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class Village : MonoBehaviour
{
    /// <summary>
    /// Static, so the count persists across scene loads. Each Start with a locked game decrements
    /// it, and at zero an ad shows and it resets to 3. Counting 3, 2, 1, 0 gives one ad every third
    /// village start.
    /// </summary>
    public static int NeedShowAd = 3;
    public bool guiPlayVisible = true;
    public List<GameObject> VillageBuyButtons = new List<GameObject>();
    public static Village instance;
    public GameObject AnimationBuilding;
    public SpriteFadeInOut ArrowFirstBuilding;
    public SpriteFadeInOut ArrowGoal;
    public SpriteFadeInOut ArrowPlay;
    public Transform[] Buildings;
    public VillageBuy Buy;
    /// <summary>
    /// Set true by VillageBuyItem.Buy and cleared at the end of its BuyItens coroutine. While true,
    /// PodeExibirDialog is false, which blocks tutorial messages and PlayLevel during the
    /// construction animation.
    /// </summary>
    public bool ComprandoCoisa;
    public VillageHint Hint;
    public GameObject ToolBarUp;
    public GameObject UnlockParticleSystem;
    public formGeisha formGeisha;
    public GameObject formGoals;
    /// <summary>
    /// Seconds accumulated in Update since the scene started. PodeExibirDialog requires more than
    /// 0.6, so no tutorial message or level start happens in roughly the first 0.6 seconds.
    /// </summary>
    public float formGeishaSamuraiTickCount;
    public formSamurai formSamurai;
    public GameObject guiBuy;
    public GameObject formEnjoy;
    public GameObject guiPlay;
    public GameObject guiSelectLevel;
    public SpriteFadeInOut Black;
    public VillageEnding Ending;
    public GameObject formMenu;
    public GameObject formMenuMobile;

    private void Awake() {
        instance = this;
        // Every release of the buy panel's button buys whichever item Buy.ActiveButton currently
        // holds; VillageBuyItem sets it when its icon is clicked.
        Buy.ButtonBuy.OnReleaseUIItem += ButtonBuy_OnReleaseUIItem;
        // Passing true includes inactive children, so buildings not yet bought are still collected
        // and Save can record them as hidden. The array also holds the root and any non-building
        // children, which Save filters out by component.
        Buildings = GameObject.Find("Buildings").GetComponentsInChildren<Transform>(true);
    }

    // Use this for initialization
    void Start() {
        // Cleared first, so the unlock button shows only if the ad countdown or the demo branch
        // below turns it back on.
        RemoveAds.CanShowUnlockButton = false;
        Black.gameObject.SetActive(true);
        Black.FadeOut();
        // Saved entries are restored before each buy button compares its ObjectsToShow against
        // save data.
        foreach (var item in Main.main.player.VillageSaveList) {
            item.Loaded();
        }
        Main.main.NeedUpdateTranslation = true;
        foreach (var item in VillageBuyButtons) {
            item.GetComponent<VillageBuyItem>().Loaded();
        }
        
        if (Main.main.MainConfig.Demo) {
            if (Main.main.player.Level > 10)
            {
                Purchase.ShowPurchase();
            }
        }

        if (Main.main.SaveData.UnlockedGame == false) {
            // ShowEnjoy is a countdown kept in save data. When it reaches zero, formEnjoy opens
            // and the counter resets to 5, so the dialog appears on every fifth scene start after
            // that.
            Main.main.SaveData.ShowEnjoy--;
            if (Main.main.SaveData.ShowEnjoy <= 0) {
                GameUtils.ShowDialog(formEnjoy, 2, true);
                Main.main.SaveData.ShowEnjoy = 5;
            }
            NeedShowAd--;
            if (NeedShowAd <= 0) {
                NeedShowAd = 3;
                RemoveAds.CanShowUnlockButton = true;
                // A rewarded video plays when Heyzap reports one ready; otherwise an interstitial
                // is shown instead.
                if (Heyzap.HZVideoAd.IsAvailable()) {
                    Heyzap.HZVideoAd.Show();
                }
                else {
                    Heyzap.HZInterstitialAd.Show();
                }
            }
            if (Main.main.MainConfig.Demo) {
                RemoveAds.CanShowUnlockButton = true;
            }
        }
    }

    /// <summary>
    /// Only transforms carrying VillageBuilding are recorded, keyed by GameObject name. activeSelf
    /// captures whether BuyItens has switched the building on.
    /// </summary>
    public void Save() {
        foreach (var building in Buildings) {
            if (building.GetComponent<VillageBuilding>())
            {
                 var save = Main.main.SaveData.VillageSave(building.name);
                 save.Visible = building.gameObject.activeSelf;
            }
        }
    }

    private void ButtonBuy_OnReleaseUIItem(tk2dUIItem obj) {
        Buy.ActiveButton.Buy();
        Main.main.player.Messages.FirstBuildingFoiComprada = true;
    }

    /// <summary>
    /// True only when neither character form, the hint or the enjoy dialog is open, more than 0.6
    /// seconds have passed, and no purchase is running.
    /// </summary>
    public bool PodeExibirDialog() {
        return !formGeisha.isVisible() && !formSamurai.isVisible() && !Hint.formHint.activeSelf && !formEnjoy.gameObject.activeSelf && formGeishaSamuraiTickCount > .6f && !ComprandoCoisa;
    }

    // Update is called once per frame
    private void Update() {
        formGeishaSamuraiTickCount += Time.deltaTime;
        // GetKey is true every frame the key is held, and the return skips the tutorial and unlock
        // checks for that frame.
        if (Input.GetKey(KeyCode.Escape)) {
            GameUtils.ShowDialog(Main.main.formQuitGame, 0f, false, false);
            return;
        }
        if (Main.main.MainConfig.CheatMode) {
            if (Input.GetKey(KeyCode.H)) {
                HideGuiPlay();
            }
            if (Input.GetKey(KeyCode.S)) {
                ShowGuiPlay();
            }
            if (Input.GetKeyDown(KeyCode.G)){
                Main.main.player.Gold += 500;
            }
            if (Input.GetKeyDown(KeyCode.F))
            {
                GameUtils.ShowDialog(guiSelectLevel);
            }
        }
        // Goal checks run every frame, even while a dialog is open.
        Main.main.player.Messages.CheckGoals();
        if (PodeExibirDialog()) {
            // Welcome is a step counter: each value from 0 to 3 shows one message and advances by
            // one. The return allows only one message per frame. The next step waits until
            // PodeExibirDialog is true again, which means the previous form has closed. A new
            // player sees the geisha welcome, then the samurai welcome, the goal help and the gold
            // help.
            if (Main.main.player.Messages.Welcome == 0) {
                Main.main.player.Messages.Welcome = 1;
                formGeisha.Show(string.Format(LocalizationManager.GetTermTranslation("welcomeplayer"), Main.main.player.Name));
                return;
            } else if (Main.main.player.Messages.Welcome == 1) {
                Main.main.player.Messages.Welcome = 2;
                formSamurai.Show(string.Format(LocalizationManager.GetTermTranslation("welcomeplayer2"), Main.main.player.Name));
                return;
            } else if (Main.main.player.Messages.Welcome == 2) {
                Main.main.player.Messages.Welcome = 3;
                formSamurai.Show(LocalizationManager.GetTermTranslation("helpgoal"));
                ArrowGoal.FadeIn();
                return;
            } else if (Main.main.player.Messages.Welcome == 3) {
                Main.main.player.Messages.Welcome = 4;
                formGeisha.Show(string.Format(LocalizationManager.GetTermTranslation("helpgold"), Main.main.player.Name));
                ArrowPlay.FadeIn();
                return;
            } else if (Main.main.player.Level > 1 && !Main.main.player.Messages.FirstBuilding) {
                Main.main.player.Messages.FirstBuilding = true;
                formGeisha.Show(string.Format(LocalizationManager.GetTermTranslation("firstbuilding"), Main.main.player.Name));
                ArrowFirstBuilding.FadeIn();
            }
            // FirstBuildingFoiComprada is set by ButtonBuy_OnReleaseUIItem.
            if (Main.main.player.Messages.FirstBuildingFoiComprada && !Main.main.player.Messages.FirstBuildingCompleted) {
                Main.main.player.Messages.FirstBuildingCompleted = true;
                formSamurai.Show(string.Format(LocalizationManager.GetTermTranslation("firstbuildingcompleted"), Main.main.player.Name));
            }
            // Bt1 to Bt4 map in order to Katana, Shuriken, Kunai and Dragon. These unlocks are
            // applied only in frames where no dialog is busy.
            if (Buy.Bt1.Comprado && !Main.main.player.Powers.KatanaUnlocked) {
                Main.main.player.Powers.KatanaUnlocked = true;
            }
            if (Buy.Bt2.Comprado && !Main.main.player.Powers.ShurikenUnlocked) {
                Main.main.player.Powers.ShurikenUnlocked = true;
            }
            if (Buy.Bt3.Comprado && !Main.main.player.Powers.KunaiUnlocked) {
                Main.main.player.Powers.KunaiUnlocked = true;
            }
            if (Buy.Bt4.Comprado && !Main.main.player.Powers.DragonUnlocked) {
                Main.main.player.Powers.DragonUnlocked = true;
            }
            // Fires once: the player must be above level 100 with group 5 completed. Saving before
            // Show persists the Ending flag.
            if (!Main.main.player.Messages.Ending && Main.main.player.Level > 100 && Main.main.player.Messages.Group5Completed) {
                Main.main.player.Messages.Ending = true;
                Main.main.Save();
                Ending.Show();
                 Main.main.TimeToCheckAchievements  = 0;
            }
        }
    }

    public void ShowGoals(tk2dUIItem item) {
        GameUtils.ShowDialog(formGoals);
    }

    public void NextEnding() {
        Ending.Next();
    }

    public void PlayLevel() {
        if (PodeExibirDialog()) {
            Main.main.Save();
            // Levels up to 100 load scene1 directly. After the ending, or beyond level 100, the
            // level selector opens instead.
            if (!Main.main.player.Messages.Ending && Main.main.player.Level <= 100) {
                Loading.instance.LoadLevel("scene1");
            } else {
                GameUtils.ShowDialog(guiSelectLevel);
            }
        }
    }

    public void ShowGuiPlay() {
        if (!guiPlayVisible) {
            guiPlayVisible = true;
            // Show shifts local X by -1000 and Hide by +1000. The guiPlayVisible guard keeps the
            // two calls balanced, so repeated calls do not stack offsets. Only Show saves.
            LeanTween.moveLocalX(guiPlay.gameObject, guiPlay.transform.localPosition.x - 1000, 1).setEase(LeanTweenType.easeInOutBounce);
            Main.main.Save();
        }
    }

    public void HideGuiPlay() {
        if (guiPlayVisible) {
            guiPlayVisible = false;
            LeanTween.moveLocalX(guiPlay.gameObject, guiPlay.transform.localPosition.x + 1000, 1).setEase(LeanTweenType.easeInOutBounce);
        }
    }

    public void MainMenu() {
        Main.main.Save();
        Loading.instance.LoadLevel("mainmenu");
    }

    public void Options() {
        GameUtils.ShowDialog(Main.main.formOptions, 0f, false, false);
    }

    public void Menu() {
        
        GameUtils.ShowDialog(formMenuMobile);
    }

    public void Quit() {
        GameUtils.ShowDialog(Main.main.formQuitGame, 0f, false, false);
    }

    public void CloseMenu () {
        GameUtils.CloseDialog(formMenuMobile);
    }
}
