/*
 * Drives one stage of a five-stage village building progression. Each group owns a set of buy
 * buttons. Its check runs for all five groups on Start, then every physics step while the village
 * allows dialogs. Through the geisha dialog it tells the player when the remaining buildings
 * become affordable and when all of them are bought. Progress lives in the player's per-group
 * Ready and Completed flags, so each message appears only once. Completing a group slides the buy
 * panel down and back while swapping the active group object, and finishing group 5 hides every
 * group and the buy panel.
 */
using UnityEngine;

public class VillageGroup : MonoBehaviour {

    /// <summary>
    /// Buy items for this stage; their Comprado and GoldNeeded values drive every check below.
    /// </summary>
    public VillageBuyItem[] Buttons;
    /// <summary>
    /// Stage number from 1 to 5 that selects which flags and messages apply; any other value makes
    /// both switches do nothing.
    /// </summary>
    public int Group;
    /// <summary>
    /// The five stage groups in order; each group holds its own references and toggles their active
    /// state.
    /// </summary>
    public VillageGroup group1;
    public VillageGroup group2;
    public VillageGroup group3;
    public VillageGroup group4;
    public VillageGroup group5;

	// Use this for initialization
	void Awake () {

	}

	// Use this for initialization
	void Start () {

        // Runs the check on every referenced group, including ones whose objects are inactive and
        // so receive no FixedUpdate.
        group1.VerificaGrupos();
        group2.VerificaGrupos();
        group3.VerificaGrupos();
        group4.VerificaGrupos();
        group5.VerificaGrupos();

	}

	void FixedUpdate () {

        // Polled every physics step, so each message below is guarded by a flag to keep it from
        // repeating.
        if (Village.instance.PodeExibirDialog())
            VerificaGrupos();

	}

    void VerificaGrupos()
    {

        // Stays true only if every button is bought; an empty Buttons array also counts as all
        // bought.
        bool GruposVazios = true;
        foreach(VillageBuyItem btn in Buttons)
        {
            if (!btn.Comprado)
            {
                GruposVazios = false;
                break;
            }
        }

        if (Main.main.player != null)
        {

            // Any group that is ready but not yet completed keeps the play button hidden until
            // completion calls ShowGuiPlay.
            if (Main.main.player.Messages.Group1Ready &&!Main.main.player.Messages.Group1Completed)
                Village.instance.HideGuiPlay();
            if (Main.main.player.Messages.Group2Ready && !Main.main.player.Messages.Group2Completed)
                Village.instance.HideGuiPlay();
            if (Main.main.player.Messages.Group3Ready && !Main.main.player.Messages.Group3Completed)
                Village.instance.HideGuiPlay();
            if (Main.main.player.Messages.Group4Ready && !Main.main.player.Messages.Group4Completed)
                Village.instance.HideGuiPlay();
            if (Main.main.player.Messages.Group5Ready && !Main.main.player.Messages.Group5Completed)
                Village.instance.HideGuiPlay();

            // Once the final group is done nothing remains to buy, so each check hides every group
            // and the buy panel.
            if ((Main.main.player.Messages.Group5Ready) && (Main.main.player.Messages.Group5Completed))
            {                
                HideAllGroupsNow();
            }



            if (!GruposVazios)
            {
                // Sums GoldNeeded over unbought buttons. For example, two left at 100 and 250 need
                // 350, so the message appears only once Gold reaches 350.
                int remainingCost = 0;
                foreach (VillageBuyItem btn in Buttons)
                {
                    if (!btn.Comprado)
                    {
                        remainingCost += btn.GoldNeeded;
                    }
                }


                if (remainingCost <= Main.main.player.Gold)
                {
                    switch (Group)
                    {
                        case 1:
                            // The Ready flag is set before the dialog opens, so later checks skip
                            // it even while the player already has enough gold.
                            if ((!Main.main.player.Messages.Group1Ready))
                            {
                                Main.main.player.Messages.Group1Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup1"));
                            }
                            break;
                        case 2:
                            if ((!Main.main.player.Messages.Group2Ready))
                            {
                                Main.main.player.Messages.Group2Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup2"));
                            }
                            break;
                        case 3:
                            if ((!Main.main.player.Messages.Group3Ready))
                            {
                                Main.main.player.Messages.Group3Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup3"));
                            }
                            break;
                        case 4:
                            if ((!Main.main.player.Messages.Group4Ready))
                            {
                                Main.main.player.Messages.Group4Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup4"));
                            }
                            break;
                        case 5:
                            if ((!Main.main.player.Messages.Group5Ready))
                            {
                                Main.main.player.Messages.Group5Ready = true;
                                Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("constructgroup5"));
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            if (GruposVazios)
            {
                switch (Group)
                {
                    case 1:
                        // On first completion this sets the flag, shows the message and passes
                        // ShowGroup2 as the dialog's hide callback, so the panel transition starts
                        // when the player dismisses it; later checks take the else branch.
                        if ((!Main.main.player.Messages.Group1Completed))
                        {
                            Main.main.player.Messages.Group1Completed = true;
                            Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("group1completed"),ShowGroup2);
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            // Already completed: the switch is retried on each check, because
                            // ShowGroup2Now does nothing while the buy panel is tweening.
                            ShowGroup2Now();
                        }
                        break;
                    case 2:
                        if ((!Main.main.player.Messages.Group2Completed))
                        {
                            Main.main.player.Messages.Group2Completed = true;
                            Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("group2completed"),ShowGroup3);
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            ShowGroup3Now();
                        }
                        break;
                    case 3:
                        if ((!Main.main.player.Messages.Group3Completed))
                        {
                            Main.main.player.Messages.Group3Completed = true;
                            Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("group3completed"),ShowGroup4);
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            ShowGroup4Now();
                        }
                        break;
                    case 4:
                        if ((!Main.main.player.Messages.Group4Completed))
                        {
                            Main.main.player.Messages.Group4Completed = true;
                            Village.instance.formGeisha.Show(I2.Loc.LocalizationManager.GetTermTranslation("group4completed"),ShowGroup5);
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            ShowGroup5Now();
                        }
                        break;
                    case 5:
                        if ((!Main.main.player.Messages.Group5Completed))
                        {
                            Main.main.player.Messages.Group5Completed = true;
                            // At level 100 or above the flag is still set but no dialog is shown,
                            // and the groups stay visible until the next check hides them; the play
                            // button, hidden while the group was ready, comes back either way.
                            if (Main.main.player.Level < 100)
                            {                                              
                                Village.instance.formGeisha.Show(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("allbuildingscompleted"),Main.main.player.Name),HideAllGroups);
                            }                                  
                            Village.instance.ShowGuiPlay();
                        }
                        else
                        {
                            HideAllGroupsNow();
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Deactivates all five groups and the buy panel at once; a deactivated group stops receiving
    /// FixedUpdate, which ends its polling.
    /// </summary>
    void HideAllGroupsNow()
    {
        group1.gameObject.SetActive(false);
        group2.gameObject.SetActive(false);
        group3.gameObject.SetActive(false);
        group4.gameObject.SetActive(false);
        group5.gameObject.SetActive(false);
        Village.instance.guiBuy.SetActive(false);     
    }

    void HideAllGroups()
    {
        // Slides the buy panel down 150 units over one second; the Invoke by name hides everything
        // as the slide ends.
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150, 1).setEase(LeanTweenType.easeInCirc);
        Invoke("HideAllGroupsNow", 1f);
    }


    void ShowGroup2()
    {
        // The panel drops 150 units and the group swap happens at the bottom. A second tween,
        // delayed one second, raises the panel back to the y value read when this method was
        // called.
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150, 1).setEase(LeanTweenType.easeInCirc).setOnComplete(ShowGroup2Now);
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y, 1).setEase(LeanTweenType.easeInCirc).setDelay(1f);
    }

    void ShowGroup3()
    {
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150, 1).setEase(LeanTweenType.easeInCirc).setOnComplete(ShowGroup3Now);
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y, 1).setEase(LeanTweenType.easeInCirc).setDelay(1f);
    }

    void ShowGroup4()
    {
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150, 1).setEase(LeanTweenType.easeInCirc).setOnComplete(ShowGroup4Now);
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y, 1).setEase(LeanTweenType.easeInCirc).setDelay(1);
    }

    void ShowGroup5()
    {
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150, 1).setEase(LeanTweenType.easeInCirc).setOnComplete(ShowGroup5Now);
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y, 1).setEase(LeanTweenType.easeInCirc).setDelay(1f);
    }

    public void ShowGroup2Now()
    {
        // Skipped while the panel is still moving, and once group 3 is completed, so repeated
        // checks from an earlier group cannot bring group 2 back over a later stage.
        if ((!Main.main.player.Messages.Group3Completed)&&(!LeanTween.isTweening(Village.instance.guiBuy)))
        {
            group1.gameObject.SetActive(false);
            group2.gameObject.SetActive(true);
        } 
    }

    public void ShowGroup3Now()
    {
        if ((!Main.main.player.Messages.Group4Completed) && (!LeanTween.isTweening(Village.instance.guiBuy)))
        {
            group1.gameObject.SetActive(false);
            group2.gameObject.SetActive(false);
            group3.gameObject.SetActive(true);
        }
    }

    public void ShowGroup4Now()
    {
        if ((!Main.main.player.Messages.Group5Completed) && (!LeanTween.isTweening(Village.instance.guiBuy)))
        {
            group1.gameObject.SetActive(false);
            group2.gameObject.SetActive(false);
            group3.gameObject.SetActive(false);
            group4.gameObject.SetActive(true);
        }
    }

    public void ShowGroup5Now()
    {
        // The last stage has no later flag to check, so only the tween guard applies.
        if (!LeanTween.isTweening(Village.instance.guiBuy))
        {
            group1.gameObject.SetActive(false);
            group2.gameObject.SetActive(false);
            group3.gameObject.SetActive(false);
            group4.gameObject.SetActive(false);
            group5.gameObject.SetActive(true);
        }
    }
}
