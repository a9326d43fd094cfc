/*
 * Additively loaded purchase screen that cycles through six feature slides and lets the player buy
 * or restore the full-game unlock. It zooms in and then fades in a black backdrop; Close reverses
 * this and destroys the object, and PurchaseVisible tracks whether the screen is up. While enabled
 * it subscribes to the IAP manager's success and failure callbacks. It shows an animated "please
 * wait" label during a request and a localized message on failure. In demo builds the buy button
 * opens an external page instead of the store.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Purchase : MonoBehaviour {

    public SpriteRenderer Button1;
    public SpriteRenderer Button2;
    public SpriteRenderer Button3;
    public SpriteRenderer Button4;
    public SpriteRenderer Button5;
    public SpriteRenderer Button6;
    public SpriteRenderer ButtonBig;
    public TMPro.TextMeshPro Text;
    /// <summary>
    /// Seconds left before the slide advances on its own; NextSprite resets it to 5.
    /// </summary>
    public float TimeToNext = 5;
    public SpriteFadeInOut Black;
    /// <summary>
    /// Index 0–5 of the slide on show. It picks both the highlighted button and the entry in
    /// Sprites, so Sprites needs at least six entries.
    /// </summary>
    public int ActiveSprite = 0;
    public List<Sprite> Sprites = new List<Sprite>();
    /// <summary>
    /// Set by ShowPurchase and cleared in Die; it is static so it can be checked without a
    /// reference to the screen.
    /// </summary>
    public static bool PurchaseVisible = false;

    public TMPro.TextMeshPro labelPleaseWait;
    public TMPro.TextMeshPro labelUnlock;
    /// <summary>
    /// Keeps repeated Close calls, such as Escape held across frames, from restarting the close
    /// sequence.
    /// </summary>
    bool Closing = false;

    public GameObject labelAlreadyBought;

    public void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        ChangeSprites();
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        // The backdrop fade starts only when the 1-second zoom completes, and the backdrop begins
        // fully transparent.
        LeanTween.scale(gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutSine).setOnComplete(FadeInBlack);
        Black.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
        // The restore label is hidden in demo builds.
        labelAlreadyBought.gameObject.SetActive(!Main.main.MainConfig.Demo);
        labelUnlock.text = I2.Loc.LocalizationManager.GetTermTranslation(Main.main.MainConfig.Demo? "buy" : "unlock");
    }

    void FadeInBlack()
    {
        Black.FadeIn();
    }

    public void OnEnable()
    {
        // The handlers are added here and removed in OnDisable. Removal with a fresh delegate
        // works because delegates compare by target and method.
        Main.main.MyIAPManager.OnPurchaseSucceededEvent += new System.Action<UnityEngine.Purchasing.PurchaseEventArgs>(OnPurchaseSucceededEvent);
        Main.main.MyIAPManager.OnPurchaseFailedEvent += new System.Action<UnityEngine.Purchasing.Product, UnityEngine.Purchasing.PurchaseFailureReason>(OnPurchaseFailedEvent);
    }

    public void OnDisable()
    {
        Main.main.MyIAPManager.OnPurchaseSucceededEvent -= new System.Action<UnityEngine.Purchasing.PurchaseEventArgs>(OnPurchaseSucceededEvent);
        Main.main.MyIAPManager.OnPurchaseFailedEvent -= new System.Action<UnityEngine.Purchasing.Product, UnityEngine.Purchasing.PurchaseFailureReason>(OnPurchaseFailedEvent);
    }

    public void ChangeSprites()
    {
        Button1.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 0);
        Button2.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 1);
        Button3.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 2);
        Button4.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 3);
        Button5.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 4);
        Button6.transform.GetChild(0).gameObject.SetActive(ActiveSprite == 5);
        ButtonBig.sprite = Sprites[ActiveSprite];
        // The text is collapsed and tweened back, and any running tween on it is cancelled first
        // so quick changes don't overlap.
        Text.transform.localScale = new Vector3(0, 0, 1);
        // Localization terms are 1-based: slide 0 uses "bullet1".
        Text.text = I2.Loc.LocalizationManager.GetTermTranslation("bullet" + (ActiveSprite + 1));
        LeanTween.cancel(Text.gameObject);
        LeanTween.scale(Text.gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutBack);

    }

    public void NextSprite()
    {
        TimeToNext = 5;
        ActiveSprite++;
        if (ActiveSprite > 5)
        {
            ActiveSprite = 0;
        }
        ChangeSprites();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
            Close();
        else
        {
            TimeToNext -= Time.deltaTime;
            if (TimeToNext <= 0)
            {
                NextSprite();
            }
        }
    }

    public void Click(tk2dUIItem item)
    {
        // NextSprite adds one, so the slide shown equals the button's sortingOrder; e.g. order 3
        // gives 2, then 3, and order 6 wraps to 0.
        ActiveSprite = item.GetComponent<SpriteRenderer>().sortingOrder - 1;
        NextSprite();
    }

    public static void ShowPurchase()
    {
        PurchaseVisible = true;
        Application.LoadLevelAdditive("purchase");
    }

    public void Close()
    {
		if (!Closing) {
			Closing = true;
			// The fade-out is followed by ZoomOut and then Die, each started by the previous
			// step's completion callback.
			Black.FadeOut (ZoomOut);
		}
    }

    void ZoomOut()
    {
        LeanTween.scale(gameObject, new Vector3(0, 0, 0), 1f).setEase(LeanTweenType.easeInBack).setOnComplete(Die);
    }

    void Die()
    {
        // SetActive(false) runs OnDisable at once, so the IAP callbacks are removed before the
        // deferred Destroy.
        gameObject.SetActive(false);
        Destroy(gameObject);
        PurchaseVisible = false;
    }

    public void Buy()
    {
        if (Main.main.MainConfig.Demo)
        {
            Application.OpenURL("http://links.example/full-version");
        }
        else
        {
            ShowPleaseWait();
            // The outcome comes back through the callbacks subscribed in OnEnable.
            Main.main.MyIAPManager.controller.InitiatePurchase("unlockalllevels");
        }
    }

    public void AlreadyBought()
    {
        ShowPleaseWait();
        // The restore uses the Apple extension; only a false result is handled inside the
        // callback.
        Main.main.MyIAPManager.extensions.GetExtension<UnityEngine.Purchasing.IAppleExtensions>().RestoreTransactions((result) =>
            {
                if (!result)
                {
                    OnPurchaseFailedRestoredEvent();
                }
            });
    }

    private void OnPurchaseFailedEvent(UnityEngine.Purchasing.Product i, UnityEngine.Purchasing.PurchaseFailureReason p)
    {
        StopPleaseWait();
        Debug.Log("Purchase failed: " + i.transactionID + " -" + p.ToString());
        labelPleaseWait.transform.parent.gameObject.SetActive(true);
		labelPleaseWait.text = I2.Loc.LocalizationManager.GetTermTranslation("purchasefailed");
		// The failure text stays for 3 seconds before StopPleaseWait hides it.
		Invoke("StopPleaseWait", 3f);
    }

    private void OnPurchaseSucceededEvent(UnityEngine.Purchasing.PurchaseEventArgs args)
    {
		StopPleaseWait();
        Debug.Log("Purchase OK: " + args.purchasedProduct.transactionID);
        // The IAP manager has already saved the unlock before raising this event.
        Main.main.SaveData.UnlockedGame = true;
        Close();
    }

    private void OnPurchaseFailedRestoredEvent()
    {
        labelPleaseWait.transform.parent.gameObject.SetActive(true);
		labelPleaseWait.text = I2.Loc.LocalizationManager.GetTermTranslation("nopurchase");
        Invoke("StopPleaseWait", 3f);
    }

    public void ShowPleaseWait()
    {
        labelPleaseWait.transform.parent.gameObject.SetActive(true);
        StartCoroutine("UpdatePleaseWaitLabel");
    }

    public void StopPleaseWait()
    {
        labelPleaseWait.maxVisibleCharacters = -1;
        labelPleaseWait.transform.parent.gameObject.SetActive(false);
        // The coroutine is started and stopped by name, which StopCoroutine(string) needs in order
        // to find it.
        StopCoroutine("UpdatePleaseWaitLabel");
    }

    public IEnumerator UpdatePleaseWaitLabel()
    {
        // The text ends in three dots that are revealed one at a time every 0.1 seconds; e.g. a
        // 10-character term gives 13 characters, shown as 10, 11, 12, 13 and then repeated.
        string text = I2.Loc.LocalizationManager.GetTermTranslation("pleasewait") + "...";
        labelPleaseWait.text = text;
        while (true)
        {
            labelPleaseWait.maxVisibleCharacters = text.Length - 3;
            yield return new WaitForSeconds(0.1f);
            labelPleaseWait.maxVisibleCharacters = text.Length - 2;
            yield return new WaitForSeconds(0.1f);
            labelPleaseWait.maxVisibleCharacters = text.Length - 1;
            yield return new WaitForSeconds(0.1f);
            labelPleaseWait.maxVisibleCharacters = text.Length;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
