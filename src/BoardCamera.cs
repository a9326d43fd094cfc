/*
 * Gives a tk2dCamera two-finger pan and pinch zoom, plus a double-tap reset, by subscribing to
 * EasyTouch gestures in OnEnable and unsubscribing in OnDisable. Panning and pinching do nothing
 * while Main.main.SaveData.TwoPlayerMode is set. A pinch may push the zoom up to 0.2 past ZoomMin
 * or ZoomMax. Update then eases the zoom back into range once no finger touches the screen, and
 * drifts the camera toward the origin whenever the zoom is at 1.1 or less.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;

public class BoardCamera : MonoBehaviour
{
    private tk2dCamera selectedCamera;
    public static BoardCamera instance;
    public GameObject TabletMode;
    public GameObject NotebookMode;
    public bool NeedShowMode;
    public SlateModeDetect.ConvertibleMode CurrentMode;
    /// <summary>
    /// Pan limits in world units: y is kept between UpBound (-194) and DownBound (130), and x
    /// between LeftBound (-60) and RightBound (120).
    /// </summary>
    public int DownBound = 130;
    public int LeftBound = -60;
    public int RightBound = 120;
    public int UpBound = -194;

    public float ZoomMax = 2f;

    public float ZoomMin = 1f;

    public void Awake()
    {
        // The static instance is simply overwritten, so the last BoardCamera to wake is the one
        // other code reaches.
        instance = this;
    }

    private void OnEnable()
    {
        EasyTouch.On_PinchIn += ZoomIn;
        EasyTouch.On_PinchOut += ZoomOut;
        EasyTouch.On_Swipe2Fingers += Swipe;
        EasyTouch.On_Drag2Fingers += Swipe;
        EasyTouch.On_DoubleTap += RemoveZoom;
        selectedCamera = gameObject.GetComponent<tk2dCamera>();
        // A zero scale hides both mode objects without deactivating them.
        TabletMode.transform.localScale = Vector3.zero;
        NotebookMode.transform.localScale = Vector3.zero;
        CurrentMode = SlateModeDetect.currentMode;
        NeedShowMode = true;
    }

    private void RemoveZoom(Gesture gesture)
    {
        // Tweens the zoom back to ZoomMin and the camera to local zero over one second; unlike
        // pinch and swipe, this is not gated by TwoPlayerMode.
        DOTween.To(() => selectedCamera.ZoomFactor, x => selectedCamera.ZoomFactor = x, ZoomMin, 1f);
        selectedCamera.transform.DOLocalMove(Vector3.zero, 1f);
    }

    private void OnDisable()
    {
        EasyTouch.On_PinchIn -= ZoomIn;
        EasyTouch.On_PinchOut -= ZoomOut;
        EasyTouch.On_Swipe2Fingers -= Swipe;
        EasyTouch.On_Drag2Fingers -= Swipe;
        EasyTouch.On_DoubleTap -= RemoveZoom;
    }

    private void Swipe(Gesture gesture)
    {
        if (Main.main.SaveData.TwoPlayerMode) return;
        // Moves 10 units against the normalized swipe direction, so speed ignores swipe length,
        // and pins z at -10; e.g. x 115 with swipe (-1,0) gives 125, which the x check below
        // clamps to 120.
        selectedCamera.transform.position = new Vector3(selectedCamera.transform.position.x - gesture.swipeVector.normalized.x * 10, selectedCamera.transform.position.y - gesture.swipeVector.normalized.y * 10, -10);
        if (selectedCamera.transform.position.y < UpBound)
        {
            selectedCamera.transform.position = new Vector3(selectedCamera.transform.position.x, UpBound, -10);
        }

        if (selectedCamera.transform.position.y > DownBound)
        {
            selectedCamera.transform.position = new Vector3(selectedCamera.transform.position.x, DownBound, -10);
        }

        if (selectedCamera.transform.position.x < LeftBound)
        {
            selectedCamera.transform.position = new Vector3(LeftBound, selectedCamera.transform.position.y, -10);
        }

        if (selectedCamera.transform.position.x > RightBound)
        {
            selectedCamera.transform.position = new Vector3(RightBound, selectedCamera.transform.position.y, -10);
        }
    }

    private void ZoomOut(Gesture gesture)
    {
        if (Main.main.SaveData.TwoPlayerMode) return;
        // deltaPinch is divided by 500, so a pinch delta of 50 adds 0.1 to the zoom; the cap is
        // ZoomMax + 0.2, i.e. 2.2 by default.
        selectedCamera.ZoomFactor += gesture.deltaPinch / 500;
        if (selectedCamera.ZoomFactor > ZoomMax + .2f)
        {
            selectedCamera.ZoomFactor = ZoomMax + .2f;
        }
    }

    private void ZoomIn(Gesture gesture)
    {
        if (Main.main.SaveData.TwoPlayerMode) return;
        selectedCamera.ZoomFactor -= gesture.deltaPinch / 500;
        // The floor is ZoomMin - 0.2, i.e. 0.8 by default.
        if (selectedCamera.ZoomFactor < ZoomMin - .2f)
        {
            selectedCamera.ZoomFactor = ZoomMin - .2f;
        }
    }
    private void Update()
    {
        DetectTabletSantled();
        // Unity's null check also catches a destroyed component, so the camera is fetched again
        // here.
        if (!selectedCamera)
        {
            selectedCamera = gameObject.GetComponent<tk2dCamera>();

        }
        if (selectedCamera.ZoomFactor <= 1.1f)
        {
            // Lerp by Time.deltaTime moves only a small fraction of the remaining distance each
            // frame, so the return to the origin slows as it nears.
            selectedCamera.transform.position = Vector3.Lerp(selectedCamera.transform.position, Vector3.zero, Time.deltaTime);
        }
        if (Input.touchCount == 0)
        {
            if (selectedCamera.ZoomFactor > ZoomMax)
            {
                // Springs back by one zoom unit per second and the clamp lands exactly on the
                // bound; from 2.2 it takes about 0.2 s to reach 2.
                selectedCamera.ZoomFactor = Mathf.Clamp(selectedCamera.ZoomFactor - Time.deltaTime, ZoomMin, ZoomMax);
            }
            if (selectedCamera.ZoomFactor < ZoomMin)
            {
                selectedCamera.ZoomFactor = Mathf.Clamp(selectedCamera.ZoomFactor + Time.deltaTime, ZoomMin, ZoomMax);
            }
        }
    }

    private void DetectTabletSantled()
    {
    }
}
