/*
 * Rating prompt dialog driven by RateControl. While the dialog is enabled, the Rate Now button
 * pulses, and disabling it stops the tween. Rate Now and No Thanks both record the current version
 * so prompts stop until the version changes; Rate Now also opens the store. Remind Later only
 * closes the dialog, so the counters can prompt again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class formRate : MonoBehaviour
{

    public Button btRateNow;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnEnable()
    {
        // SetRelative makes the 0.15 an amount added to the scale: a button at scale 1 grows to
        // 1.15 and back, with no end to the loop.
        btRateNow.transform.DOScale(Vector3.one * 0.15f, 1f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }

    public void OnDisable()
    {
        btRateNow.transform.DOKill();
    }

    public void RateNow()
    {
        SoundManager.PlaySFX("sfx-click");
        RateControl.instance.DontAsk = true;
        RateControl.instance.LastVersionRated = Main.GameVersion;
        RateControl.instance.Save();
        RateControl.RateNow();
        Close();
    }

    public void RemindLater()
    {
        SoundManager.PlaySFX("sfx-click");
        Close();
    }

    public void NoThanks()
    {
        SoundManager.PlaySFX("sfx-click");
        RateControl.instance.DontAsk = true;
        RateControl.instance.LastVersionRated = Main.GameVersion;
        RateControl.instance.Save();
        Close();
    }

    public void Show()
    {
        // Puts the dialog second to last among its parent's children before it is shown.
        gameObject.transform.SetSiblingIndex(gameObject.transform.parent.childCount - 2);
        GameUtils.ShowDialog(gameObject, 0);
    }

    private void Close()
    {
        GameUtils.CloseDialog(gameObject, 0);
    }
}
