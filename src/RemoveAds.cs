/*
 * Slide-in panel offering the full-game unlock, driven by static flags and the IAP manager's
 * callbacks. It starts 350 units off to the right. Update slides it in when CanShowUnlockButton is
 * raised while the game is still locked, and bounces it out and deactivates it once the unlock is
 * recorded. Which buttons appear depends on demo mode and publisher. Purchases and restores go
 * through the IAP manager, and Main's BlackMessage overlay serves as the animated waiting and
 * error display.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine.Analytics;
using DG.Tweening;

public class RemoveAds : MonoBehaviour {

    public bool Visible = false;
	public static bool CanShowUnlockButton = false;
    public GameObject btRestorePurchases;
	public GameObject btRemoveAds;
	public GameObject btPurchase;
    /// <summary>
    /// Points at the most recently awakened panel.
    /// </summary>
    public static RemoveAds instance;

    public void Awake()
    {
        instance = this;
    }

	void Start () {
        // Shifts off-screen by the same 350 units the slide-in later subtracts.
        gameObject.transform.Translate(350, 0, 0);
        // A full build that is already unlocked never shows the panel; demo builds keep it
        // regardless of the flag.
        if (Main.main.SaveData.UnlockedGame && !Main.main.MainConfig.Demo)
		    gameObject.SetActive(false);
	}

    public void OnEnable()
    {
		if (!Main.main.MainConfig.Demo) {
			btRemoveAds.gameObject.SetActive (true);
			// The restore button appears only for the iOSFree publisher, matching the Apple
			// extension RestauraAgora uses.
			btRestorePurchases.gameObject.SetActive (Main.main.MainConfig.Publisher == Publisher.iOSFree);	
			btPurchase.gameObject.SetActive (false);
		} else {
			btRemoveAds.gameObject.SetActive (false);
			btRestorePurchases.gameObject.SetActive (false);
			btPurchase.gameObject.SetActive (true);
		}
        Main.main.MyIAPManager.OnPurchaseSucceededEvent += new System.Action<UnityEngine.Purchasing.PurchaseEventArgs>(OnPurchaseSucceededEvent);
        Main.main.MyIAPManager.OnPurchaseFailedEvent += new System.Action<UnityEngine.Purchasing.Product, UnityEngine.Purchasing.PurchaseFailureReason>(OnPurchaseFailedEvent);
    }

    public void OnDisable()
    {
        Main.main.MyIAPManager.OnPurchaseSucceededEvent -= new System.Action<UnityEngine.Purchasing.PurchaseEventArgs>(OnPurchaseSucceededEvent);
        Main.main.MyIAPManager.OnPurchaseFailedEvent -= new System.Action<UnityEngine.Purchasing.Product, UnityEngine.Purchasing.PurchaseFailureReason>(OnPurchaseFailedEvent);
    }


	// Update is called once per frame
	void Update () {
        // Runs once per unlock. Visible is cleared at once so the slide-out isn't restarted next
        // frame, and the panel deactivates when the relative 500-unit move finishes.
        if (Main.main.SaveData.UnlockedGame && !Main.main.MainConfig.Demo && Visible)
        {
            transform.DOMoveX(500, 1f).SetEase(Ease.InBounce).OnComplete(delegate() { gameObject.SetActive(false); }).SetRelative();
            Visible = false;
            CanShowUnlockButton = false;
        }

        // CanShowUnlockButton is consumed here, so each raise triggers at most one slide-in: a
        // 2-second delay, then a 2-second bounce.
        if (!Visible && CanShowUnlockButton && !Main.main.SaveData.UnlockedGame)
        { CanShowUnlockButton = false; 
            transform.DOMoveX(transform.position.x - 350, 2f).SetDelay(2f).SetEase(Ease.OutBounce);
            Visible = true;
        }

	}

    public void Buy()
    {
		if (Main.main.MainConfig.Demo) {
			Application.OpenURL ("http://links.example/full-version");
		} else 
		{
			string Event = "RemoveAds";
			var parameters = new Dictionary<string, object>();
			// Total play time is sent with the analytics event before the purchase starts.
			parameters.Add("PlayTime", Main.main.SaveData.Statistics.TimePlayed);
			Analytics.CustomEvent(Event, parameters);

	        CompraAgora();
		}
    }



	public void BuyFullVersion()
	{
		if (Main.main.MainConfig.Demo) {
			Application.OpenURL ("http://links.example/full-version");
		} else 
		{
			CompraAgora();
		}
	}

    public void AlreadyBought()
    {
        ShowPleaseWait();
        // The restore starts 2 seconds after the waiting overlay appears.
        Invoke("RestauraAgora", 2f);
    }

    public void CompraAgora()
    {
        ShowPleaseWait();
        Main.main.MyIAPManager.controller.InitiatePurchase("unlockalllevels");
    }

    public void RestauraAgora()
    {
        Main.main.MyIAPManager.extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
            {
                if (result)
                {
                    // A zero-delay Invoke defers hiding the overlay to Unity's next invoke pass.
                    Invoke("StopPleaseWait", 0f);
                }
                else
                {
                    // The waiting animation stops first, then the no-purchase message shows for 3
                    // seconds.
                    StopPleaseWait();
                    Main.main.BlackMessage.Show(I2.Loc.LocalizationManager.GetTermTranslation("nopurchase"));
                    Invoke("StopPleaseWait", 3f);
                }
            });
    }

    private void OnPurchaseSucceededEvent(UnityEngine.Purchasing.PurchaseEventArgs args)
    {
        StopPleaseWait();
        Debug.Log("Purchase OK: " + args.purchasedProduct.transactionID);
        // Only the in-memory flag is set here; Update sees it and slides the panel away.
        Main.main.SaveData.UnlockedGame = true;
    }

    private void OnPurchaseFailedEvent(UnityEngine.Purchasing.Product i, UnityEngine.Purchasing.PurchaseFailureReason p)
    {
        StopPleaseWait();
        Debug.Log("Purchase failed: " + i.transactionID + " -" + p.ToString());
        Main.main.BlackMessage.Show(I2.Loc.LocalizationManager.GetTermTranslation("purchasefailed"));
        Invoke("StopPleaseWait", 3f);
    }

    public void ShowPleaseWait()
    {
        Main.main.BlackMessage.Show(string.Empty);
        StartCoroutine("UpdatePleaseWaitLabel");
    }

    public void StopPleaseWait()
    {
        // A very large limit shows the whole label again after the animation trimmed the dots.
        Main.main.BlackMessage.labelBlack.maxVisibleCharacters = 99999;
        Main.main.BlackMessage.Hide();
        StopCoroutine("UpdatePleaseWaitLabel");
    }

    /// <summary>
    /// Same dot cycle as the purchase screen, but on BlackMessage's shared label: with a
    /// 10-character term, 10 to 13 characters are shown in 0.1-second steps.
    /// </summary>
    public IEnumerator UpdatePleaseWaitLabel()
    {
        string text = I2.Loc.LocalizationManager.GetTermTranslation("pleasewait") + "...";
        Main.main.BlackMessage.labelBlack.text = text;
        while (true)
        {
            Main.main.BlackMessage.labelBlack.maxVisibleCharacters = text.Length - 3;
            yield return new WaitForSeconds(0.1f);
            Main.main.BlackMessage.labelBlack.maxVisibleCharacters = text.Length - 2;
            yield return new WaitForSeconds(0.1f);
            Main.main.BlackMessage.labelBlack.maxVisibleCharacters = text.Length - 1;
            yield return new WaitForSeconds(0.1f);
            Main.main.BlackMessage.labelBlack.maxVisibleCharacters = text.Length;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
