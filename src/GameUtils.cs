/*
 * Shows and hides modal dialogs as a stack in ModalDialogs, whose last entry is the topmost
 * dialog. ShowDialog and CloseDialog start coroutines on Main.main that turn off tk2d UI input,
 * slide the dialog in or out, toggle its child "Black" overlay and play a sound. By default,
 * opening a dialog hides the ones below it, and closing the top one reshows the dialog beneath it
 * if that dialog is inactive. Small helpers follow: a ranged PingPong, a Vector3 offset and an
 * in-place list shuffle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public static class GameUtils
{
    public static List<GameObject> ModalDialogs = new List<GameObject>();

    public static void ShowDialog(GameObject dialog, float Delay = 0f, bool NotFromMouse = false, bool CloseDialogs = true)
    {
        // A dialog already on top is not shown again, so repeated clicks do not restart its
        // animation.
        if(ModalDialogs.Count>0 && ModalDialogs[ModalDialogs.Count-1]==dialog)
            return;
        
        // The component records where the dialog sits, so each showing can reset its position
        // before the slide-in tween offsets it.
        if(dialog.GetComponent<UISaveOriginalPosition>()==null)
        {
            dialog.AddComponent<UISaveOriginalPosition>();
        }
        Main.main.StartCoroutine(ShowDialogWithBlack(dialog, Delay, NotFromMouse, CloseDialogs));
    }

    public static void CloseDialog(GameObject dialog, float Delay = 0f)
    {
        Main.main.StartCoroutine(CloseDialogWithBlack(dialog, Main.main));
    }

    public static bool CanShowDialog()
    {
        return ModalDialogs.Count==0 && !Loading.instance.LoadingNow;
    }

    static IEnumerator ShowDialogWithBlack(GameObject dialog, float Delay = 0f, bool NotFromMouse = false, bool CloseDialogs = true)
    {
        yield return new WaitForSeconds(Delay);
        // Input stays off while the other dialogs are hidden and this one is positioned, and comes
        // back on once the tweens have started.
        tk2dUIManager.Instance.enabled = false;
        if(CloseDialogs==true)
        {
            foreach (var item in ModalDialogs)
            {
                if(item!=null)
                {
                    var blackObject = item.transform.Find("Black");
                    if (blackObject != null)
                        blackObject.GetComponent<Renderer>().enabled = false;
                    item.SetActive(false);
                }
            }
        }

        // Contains stops a dialog that is still in the list, such as one uncovered by
        // CloseDialogWithBlack, from being pushed twice.
        if (!ModalDialogs.Contains(dialog))
            ModalDialogs.Add(dialog);

        dialog.SetActive(true);
        var originalPosition = dialog.GetComponent<UISaveOriginalPosition>();
        if(originalPosition!=null)
            originalPosition.BackToOriginalPosition();
        
        NotFromMouse = true;

        if(NotFromMouse==true)
        {
            // Dropping the dialog 1000 units and tweening it back up over 0.25 s makes it slide in
            // from below and stop at its saved position.
            dialog.transform.Translate(0, -1000, 0);
            dialog.transform.DOMove(new Vector3(dialog.transform.position.x, dialog.transform.position.y + 1000, dialog.transform.position.z), 0.25f).SetEase(Ease.OutCirc);
        }
        else
        {
            dialog.transform.localScale = new Vector3(0, 0, 1f);
            dialog.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack);
            dialog.transform.DOMove(new Vector3(dialog.transform.position.x, dialog.transform.position.y, dialog.transform.position.z), 0.35f);
            originalPosition.ClickPosition = Camera.main.ScreenToWorldPoint(Main.main.lastTouch);
            dialog.transform.position = originalPosition.ClickPosition;
        }
        FadeInBlack(dialog);
        SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
        tk2dUIManager.Instance.enabled = true;
    }

    public static void FadeInBlack(GameObject dialog)
    {
        var blackObject = dialog.transform.Find("Black");
        tk2dSprite black = null;
        if (blackObject)
        {
            black = blackObject.GetComponent<tk2dSprite>();
            blackObject.GetComponent<Renderer>().enabled = true;
            // Alpha is reset to 0 first so that every showing fades in; the tween to 70% black
            // starts after 0.25 s, as the slide-in ends.
            black.color = new Color(black.color.r, black.color.g, black.color.b, 0f);
        }
        if (black)
            DOTween.To(() => black.color, x => black.color = x, new Color(0f, 0f, 0f, 0.7f), 0.25f).SetDelay(0.25f);
    }

    static IEnumerator CloseDialogWithBlack(GameObject dialog, MonoBehaviour sender, bool OpenDownDialog = true)
    {
        tk2dUIManager.Instance.enabled = false;
        // The dialog is removed before the new top is examined, so the dialog reshown next is the
        // one that was beneath it.
        ModalDialogs.Remove(dialog);

        if (ModalDialogs.Count>0 && OpenDownDialog == true)
        {
            if(ModalDialogs[ModalDialogs.Count-1] != null)
            {
                if (!ModalDialogs[ModalDialogs.Count-1].activeSelf)
                    sender.StartCoroutine(ShowDialogWithBlack(ModalDialogs[ModalDialogs.Count-1], 0.3f, false, true));
            }
            else
            {
                // A destroyed top entry is dropped instead of shown.
                ModalDialogs.RemoveAt(ModalDialogs.Count-1);
            }
        }

        var blackObject = dialog.transform.Find("Black");
        if (blackObject != null)
            blackObject.GetComponent<Renderer>().enabled = false;

        dialog.transform.DOMove(new Vector3(dialog.transform.position.x, dialog.transform.position.y-1000f, dialog.transform.position.z), 0.25f).SetEase(Ease.InCirc);
        SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
        // The 0.3 s wait outlasts the 0.25 s slide-out before the dialog is deactivated.
        yield return new WaitForSeconds(0.3f);
        dialog.SetActive(false);
        tk2dUIManager.Instance.enabled = true;
    }

    public static float PingPong(float aValue, float aMin, float aMax)
    {
        // Example: aValue 3, aMin 1 and aMax 3 give Mathf.PingPong(3, 2) = 1, so the result is 2.
        return Mathf.PingPong(aValue, aMax - aMin) + aMin;
    }

    public static Vector3 Translate(this Vector3 _position, int _x, int _y, int _z)
    {
        return new Vector3(_position.x + _x, _position.y + _y, _position.z + _z);
    }

    //extensions

    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Random.Range with ints excludes its upper bound, so index i swaps with one of
            // positions i to Count - 1, which makes this a Fisher-Yates shuffle.
            list.Swap(i, UnityEngine.Random.Range(i, list.Count));
        }
    }
    
    public static void Swap<T>(this IList<T> list, int i, int j)
    {   
        T temp = list[i];
        list[i] = list[j];
        list[j] = temp;
    }
}
