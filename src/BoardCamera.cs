/*
 * Moves an orthographic camera in response to EasyTouch gestures. Two-finger swipes pan it inside
 * a rectangle, pinches change its orthographic size, and a double tap tweens it back to the origin
 * with DOTween. OnEnable subscribes the handlers and OnDisable removes them. Pinches may push the
 * size up to 0.2 past the zoom limits, and Update clamps it back once no finger touches the
 * screen. Update also recentres the camera when the size is 1.1 or less.
 */
using DG.Tweening;
using UnityEngine;
public class BoardCamera : MonoBehaviour
{
    public Camera selectedCamera;
    public bool UseEasyTouch = true;
    public int UpBound = -194;
    public int DownBound = 130;
    public int RightBound = 120;
    public int LeftBound = -60;
    public float ZoomMax = 2f;
    public float ZoomMin = 1f;
    /// <summary>
    /// Holds the most recently awakened BoardCamera so other code can reach it without a reference.
    /// </summary>
    public static BoardCamera instance;
    /// <summary>
    /// True while the recentring tween started in Update runs, so that tween starts once rather
    /// than every frame.
    /// </summary>
    public bool AnimationPosition;
    public void Awake()
    {
        instance = this;
        selectedCamera = gameObject.GetComponent<Camera>();
    }
    private void OnEnable()
    {
        if (UseEasyTouch)
        {
            EasyTouch.On_PinchIn += ZoomIn;
            EasyTouch.On_PinchOut += ZoomOut;
            EasyTouch.On_DoubleTap += ClearZoom;
            EasyTouch.On_Swipe2Fingers += Swipe;
            AnimationPosition = false;
        }
    }
    public void OnDisable()
    {
        if (UseEasyTouch)
        {
            EasyTouch.On_PinchIn -= ZoomIn;
            EasyTouch.On_PinchOut -= ZoomOut;
            EasyTouch.On_DoubleTap -= ClearZoom;
            EasyTouch.On_Swipe2Fingers -= Swipe;
        }
    }
    private void ClearZoom(Gesture gesture)
    {
        AcabaZoom();
    }
    private void Swipe(Gesture gesture)
    {
        // Moves 10 units against the swipe direction per event, whatever the swipe's length, and
        // always resets z to -10; a rightward swipe from x 0 leaves the camera at x -10.
        selectedCamera.transform.position = new Vector3(selectedCamera.transform.position.x - gesture.swipeVector.normalized.x * 10, selectedCamera.transform.position.y - gesture.swipeVector.normalized.y * 10, -10);
        // UpBound acts as the lowest allowed y and DownBound as the highest, so the defaults keep
        // y in [-194, 130] and x in [-60, 120].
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
    void ZoomOut(Gesture gesture)
    {
        // A pinch-out lowers the size by a fifth of the pinch delta, so a delta of 10 lowers it by
        // 2. The floor sits 0.2 below ZoomMin.
        selectedCamera.orthographicSize -= (gesture.deltaPinch / 5);
        if (selectedCamera.orthographicSize < ZoomMin - 0.2f)
        {
            selectedCamera.orthographicSize = ZoomMin - 0.2f;
        }
    }
    void ZoomIn(Gesture gesture)
    {
        // Mirrors ZoomOut: the size grows by a fifth of the delta, up to 0.2 above ZoomMax.
        selectedCamera.orthographicSize += (gesture.deltaPinch / 5);
        if (selectedCamera.orthographicSize > ZoomMax + 0.2f)
        {
            selectedCamera.orthographicSize = ZoomMax + 0.2f;
        }
    }
    public void AcabaZoom()
    {
        // Both tweens run for one second: back to the origin at the z of -10 kept elsewhere, and
        // out to the widest zoom, ZoomMax.
        selectedCamera.transform.DOMove(new Vector3(0, 0, -10), 1).SetEase(Ease.InOutBack);
        DOTween.To(() => selectedCamera.orthographicSize, x => selectedCamera.orthographicSize = x, ZoomMax, 1);
    }
    private void Update()
    {
        // Fires when the size is 1.1 or less and the camera is off its local origin. Only the
        // tween's completion callback clears the flag.
        if (selectedCamera.orthographicSize <= 1.1f && !AnimationPosition && selectedCamera.transform.localPosition != Vector3.zero)
        {
            AnimationPosition = true;
            selectedCamera.transform.DOLocalMove(Vector3.zero, 2).SetEase(Ease.InOutBack).OnComplete(() => AnimationPosition = false);
        }
        // With no touches, Clamp overrides the per-frame step, so a size outside the range snaps
        // to the nearest limit. With ZoomMax 2, a size of 2.2 minus 0.016 gives 2.184, which
        // clamps to 2.
        if (Input.touchCount == 0)
        {
            if (selectedCamera.orthographicSize > ZoomMax)
            {
                selectedCamera.orthographicSize = Mathf.Clamp(selectedCamera.orthographicSize - (1 * Time.deltaTime), ZoomMin, ZoomMax);
            }
            if (selectedCamera.orthographicSize < ZoomMin)
            {
                selectedCamera.orthographicSize = Mathf.Clamp(selectedCamera.orthographicSize + (1 * Time.deltaTime), ZoomMin, ZoomMax);
            }
        }
    }
}
