/*
 * Drives a single purchasable village item. It shows a locked or unlocked button according to the
 * player's gold and fills the buy panel when clicked. Buy runs the construction sequence, which
 * deducts gold, adds extra moves, reveals ObjectsToShow and then saves. The item counts as bought
 * when any of its ObjectsToShow is saved as Visible, which Village.Save writes once the objects
 * are active. ComprandoCoisa and the disabled tk2dUICamera block input and dialogs during the
 * animation.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;

public class VillageBuyItem : MonoBehaviour {
    public string BuySprite;
    public GameObject Check;
    public bool Comprado = false;
    public int ExtraMoves;
    public int GoldNeeded;
    public List<GameObject> ObjectsToShow;
    public GameObject btOff;
    public GameObject btOn;
    public string PowerUpToUnlock = string.Empty;

    private void Start() {
        // One visible object is enough to mark the item bought, so the loop stops at the first
        // match.
        foreach (var item in ObjectsToShow) {
            if (Main.main.SaveData.VillageSave(item.name).Visible) {
                ConfiguraBotaoComprado();
                break;
            }
        }
    }

    /// <summary>
    /// Same check as Start, called from Village.Start after the save entries are loaded.
    /// </summary>
    public void Loaded() {
        foreach (var item in ObjectsToShow) {
            if (Main.main.SaveData.VillageSave(item.name).Visible) {
                ConfiguraBotaoComprado();
                break;
            }
        }        
    }

    private void Update() {
        if (!Comprado) {
            // Above level 100, any shortfall is added to gold, raising it to exactly GoldNeeded.
            // For example, 40 gold against a price of 100 adds 60.
            if (Main.main.player.Level > 100) {
                if (Main.main.player.Gold < GoldNeeded) {
                    Main.main.player.Gold += GoldNeeded - Main.main.player.Gold;
                }
            }
            // btOff active is the locked display. The switch to btOn plays the unlock particles
            // and sound once per transition. If gold falls below the price again, the locked
            // display returns and the effect can replay.
            if (btOff.activeSelf == true) {
                if (Main.main.player.Gold >= GoldNeeded) {
                    btOff.SetActive(false);
                    btOn.SetActive(true);
                    var unlockPs = GameObject.Instantiate(Village.instance.UnlockParticleSystem).GetComponent<ParticleSystem>();
                    unlockPs.transform.GetComponent<Renderer>().sortingLayerName = "Interface";
                    // A z of -20 places the particles in front of the village at the item's
                    // position.
                    unlockPs.transform.position = new Vector3(transform.position.x, transform.position.y, -20);
                    unlockPs.Play();
                    // The object is destroyed five seconds after the particle lifetime, leaving
                    // time for the emission to finish.
                    GameObject.Destroy(unlockPs.gameObject, unlockPs.startLifetime + 5);
                    SoundManager.PlaySFX(SoundManager.Load("unlock_power"));
                }
            } else {
                if (Main.main.player.Gold < GoldNeeded) {
                    btOff.SetActive(true);
                    btOn.SetActive(false);
                }
            }

            
        }
    }

    public void OnMouseEnter() {
    }

    private void OnMouseUpAsButton() {
        Village.instance.Buy.BuyTitle.text = LocalizationManager.GetTermTranslation(transform.name + "name");
        Village.instance.Buy.BuyDescription.text = LocalizationManager.GetTermTranslation(transform.name + "text");
        Village.instance.Buy.BuySprite.SetSprite(BuySprite);
        Village.instance.Buy.BuyExtraMovesLabel.text = string.Format(LocalizationManager.GetTermTranslation("buyextramoves"), ExtraMoves);
        Village.instance.Buy.PriceLabel.text = GoldNeeded.ToString();
        // An empty PowerUpToUnlock hides the power row and centres the extra-moves label at x 0.
        // Otherwise the label shifts to x -144 to make room.
        if (PowerUpToUnlock != string.Empty) {
            Village.instance.Buy.BuyExtraMoves.transform.localPosition = new Vector3(-144, -49, 0);
            Village.instance.Buy.UnlockPower.SetActive(true);
            Village.instance.Buy.UnlockPowerLabel.text = LocalizationManager.GetTermTranslation(PowerUpToUnlock);
        }
        else {
            Village.instance.Buy.UnlockPower.SetActive(false);
            Village.instance.Buy.BuyExtraMoves.transform.localPosition = new Vector3(0, -49, 0);
        }
        // The buy button appears only when gold covers the price; otherwise the insufficient-gold
        // notice shows.
        Village.instance.Buy.BuyButton.gameObject.SetActive(Main.main.player.Gold >= GoldNeeded);
        Village.instance.Buy.InssuficientGold.SetActive(!Village.instance.Buy.BuyButton.gameObject.activeSelf);
        // Remembered so Village's buy-button handler knows which item to buy.
        Village.instance.Buy.ActiveButton = this;
        GameUtils.ShowDialog(Village.instance.Buy.formBuy);
    }

    public void Buy() {
        Village.instance.ComprandoCoisa = true;
        // The three panels slide 150 units over 1 second; BuyItens moves them back by the same
        // amounts over 1.5 seconds.
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y - 150, 1).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveY(Village.instance.guiPlay, Village.instance.guiPlay.transform.position.y - 150, 1).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveY(Village.instance.ToolBarUp, Village.instance.ToolBarUp.transform.position.y + 150, 1).setEase(LeanTweenType.easeInCirc);
        GameUtils.CloseDialog(Village.instance.Buy.formBuy);
        StartCoroutine(BuyItens());
        SoundManager.PlaySFX("sfx-building-icon-buy");
        SoundManager.PlaySFX("sfx-frame-show");
        SoundManager.PlaySFX("sfx-collect-gold-tile");

    }

    /// <summary>
    /// Gold and extra moves are applied at once and the item is marked bought before any animation,
    /// so the cost is taken even while the sequence is still playing.
    /// </summary>
    public System.Collections.IEnumerator BuyItens() {
        Village.instance.GetComponent<tk2dUICamera>().enabled = false;
        Main.main.player.Gold -= GoldNeeded;
        Main.main.player.ExtraMoves += ExtraMoves;

        ConfiguraBotaoComprado();

        // The animation is placed over the first of ObjectsToShow, so the list must not be empty.
        Village.instance.AnimationBuilding.transform.localPosition = new Vector3(ObjectsToShow.First().transform.localPosition.x, ObjectsToShow.First().transform.localPosition.y, -10);
        Village.instance.AnimationBuilding.SetActive(true);
        Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
        Village.instance.AnimationBuilding.GetComponentInChildren<ParticleSystem>().Play();
        yield return new WaitForSeconds(.5f);
        SoundManager.PlaySFX(SoundManager.Load("sfx-construction-animation"));
        float time = 0;
        // Over 8 seconds, each object's alpha follows time divided by 8, so at 4 seconds it is
        // 0.5. The animation sprite fades in at one third per second, reaching full after about 3
        // seconds, then is clamped to white.
        while (time <= 8) {
            if (Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a < 1) {
                Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a + Time.deltaTime / 3);
            }
            if (Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a > 1) {
                Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color = Color.white;
            }
            foreach (GameObject item in ObjectsToShow) {
                item.gameObject.SetActive(true);
                item.gameObject.GetComponent<tk2dSprite>().color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, time / 8);
            }
            time = time + Time.deltaTime;
            yield return null;
        }


        Village.instance.AnimationBuilding.GetComponentInChildren<ParticleSystem>().Stop();
        // Fades out at 1 alpha per second, about one second, then waits until every particle has
        // died before hiding.
        while (Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a > 0) {
            Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, Village.instance.AnimationBuilding.GetComponent<tk2dSprite>().color.a - Time.deltaTime);
            yield return null;
        }
        while (Village.instance.AnimationBuilding.GetComponentInChildren<ParticleSystem>().IsAlive()) {
            yield return null;
        }
        Village.instance.AnimationBuilding.SetActive(false);
        Village.instance.GetComponent<tk2dUICamera>().enabled = true;
        LeanTween.moveY(Village.instance.guiBuy, Village.instance.guiBuy.transform.position.y + 150, 1.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.moveY(Village.instance.guiPlay, Village.instance.guiPlay.transform.position.y + 150, 1.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.moveY(Village.instance.ToolBarUp, Village.instance.ToolBarUp.transform.position.y - 150, 1.5f).setEase(LeanTweenType.easeOutCirc);
        SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
        yield return null;
        // Village.Save records the newly active objects, so Start and Loaded mark this item bought
        // after a reload. ComprandoCoisa is cleared only after saving.
        Village.instance.Save();
        Main.main.Save();
        Village.instance.ComprandoCoisa = false;
    }

    /// <summary>
    /// Shows the check and the btOff display and disables the collider, so the buy panel cannot
    /// open again. Comprado also stops Update from toggling the buttons.
    /// </summary>
    private void ConfiguraBotaoComprado() {
        Comprado = true;
        Check.SetActive(true);
        btOff.SetActive(true);
        btOn.SetActive(false);
        GetComponent<Collider>().enabled = false;
        Comprado = true;
    }
}
