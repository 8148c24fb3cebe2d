/*
 * Turns two-finger gestures into zoom and pan for the game camera. The results go to a
 * TouchCameraTargetController that Init adds to that camera, and that component does the per-frame
 * easing. ScaleFactor is the zoom level that relative changes build on, and Action records the
 * kind of the last gesture. Init reads GameCamera, so TouchCamerasValue.Init must run first.
 */
using System;
using Assets.Scripts.Controllers.Game;
using UnityEngine;

namespace Assets.Scripts.Controllers.Touch
{
  public static class TouchCameraController
  {
    private const float TOUCH_TOLERANCE = 1.75f;
    private const float ZOOM_SCALE = 17.5f;
    public static float ScaleFactor { get; set; }
    public static bool NoZoom { get; set; }
    public static DoubleTouch Action { get; private set; }

    private static TouchCameraTargetController _zoomControl;
    private static Vector2 _prevPos = Vector2.zero;
    public static bool HasZoom = false;
    public static bool HasShift = false;

    public static void Init()
    {
      _zoomControl = TouchCamerasValue.GameCamera.gameObject.AddComponent<TouchCameraTargetController>();
      TouchCamerasValue.GameCamera.ZoomFactor = 1f;
      ScaleFactor = (int)TouchCamerasValue.GameCamera.ZoomFactor;
      SetCameraZoom(ScaleFactor, false, 1);
      // Starts at zoom 1, then eases to 2 over 75 steps once the shadow screen reports completion.
      App.View.Gui.Shadow.AddOnComplete(() => SetCameraZoom(2f, false, 75));
      HasZoom = false;
      Action = DoubleTouch.No;
    }

    public enum DoubleTouch
    {
      No,
      Zoom,
      Shift
    }

    /// <summary>
    /// Reads touches 0 and 1, so the caller must ensure two touches are present.
    /// </summary>
    public static void ZoomController()
    {
      var touchOne = Input.GetTouch(0);
      var touchTwo = Input.GetTouch(1);

      // Previous finger spacing minus current spacing. It is positive when the fingers pinch
      // together and negative when they spread.
      var touchPreviewMagnitude = (touchOne.position - touchOne.deltaPosition - (touchTwo.position - touchTwo.deltaPosition)).magnitude;
      var touchCurrentMagnitude = (touchOne.position - touchTwo.position).magnitude;
      var delta = touchPreviewMagnitude - touchCurrentMagnitude;
      var deltaAvg = (touchOne.deltaPosition.magnitude + touchTwo.deltaPosition.magnitude) / 2f;

      // If both the average finger movement and the spacing change are under 1.75, the gesture
      // counts as none.
      if (deltaAvg < TOUCH_TOLERANCE && Mathf.Abs(delta) < TOUCH_TOLERANCE)
      {
        Action = DoubleTouch.No;
        return;
      }
      // A spacing change larger than the average finger movement is a zoom. Otherwise the fingers
      // are moving together and the gesture is a pan.
      Action = (Mathf.Abs(delta) > deltaAvg) ? DoubleTouch.Zoom : DoubleTouch.Shift;
      if (Action == DoubleTouch.Zoom)
      {
        HasZoom = true;
        // Example: spreading the fingers by 35 gives delta -35, which becomes -2 here, and
        // SetCameraZoom then raises ScaleFactor by 2, clamped to 3.
        delta = delta / ZOOM_SCALE;
        SetCameraZoom(delta, true, 15);
      }
      if (Action == DoubleTouch.Shift)
      {
        HasShift = true;
        Vector2 vec = touchOne.deltaPosition;
        if (touchOne.deltaPosition.magnitude > 0.075)
          _prevPos = (Vector2)TouchCamerasValue.GameCamera.transform.position - new Vector2(vec.x, vec.y);
        SetCameraTargetPos(_prevPos);
      }
    }

    public static void SetCameraTargetPos(Vector2 pos)
    {
      _zoomControl.SetTargetPos(pos);
    }

    public static void SetCameraZoom(float change, bool shift = false, int steps = 15)
    {
      // With shift the change is relative and subtracted, clamped to 1..3. Without shift the value
      // becomes the new absolute zoom and is only clamped later by the target controller.
      ScaleFactor = shift ? Mathf.Clamp(ScaleFactor - change, 1f, 3f) : change;
      _zoomControl.SetZoomFactor(ScaleFactor, steps);
    }

    public static void UnzoomCamera(float power = 1f, bool withTime = false)
    {
      // The zoom control exists only in touch mode.
      if (GameController.Instance.currentLevelNum == 7 || _zoomControl == null)
        return;
      // Eases back to zoom 1 over 35 steps.
      SetCameraZoom(1f, false, 35);
    }
  }
}
