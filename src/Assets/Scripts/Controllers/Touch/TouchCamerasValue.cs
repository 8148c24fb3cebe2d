/*
 * Holds the three cameras used in touch mode and converts points between screen, game world, GUI
 * and GameNative layout coordinates. Init finds the cameras by object name and must run before any
 * other member, since every conversion reads them. Game-camera bounds come from adding
 * tk2dCamera.ScreenExtents to the camera position, so they follow both pan and zoom.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Touch
{
  public static class TouchCamerasValue
  {
    private static readonly Vector2 GameNative = new Vector2(640, 360);
    public static tk2dCamera GameCamera { get; private set; }
    public static Camera GuiCamera { get; private set; }
    public static Camera TouchCamera { get; private set; }

    public static void Init()
    {
      GameCamera = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();
      GuiCamera = GameObject.Find("tk2dGuiCamera").GetComponent<Camera>();
      TouchCamera = GameObject.Find("TouchGUI/Camera").GetComponent<Camera>();
    }

    public static Vector2 GetGameCameraMinPoint()
    {
      return GameCamera.transform.position.ToVector2() + GameCamera.ScreenExtents.min;
    }

    public static Vector2 GetGameCameraSize()
    {
      return GameCamera.ScreenExtents.size;
    }

    public static bool PointInVisibleZone(Vector2 point, float shift, out Vector2 min, out Vector2 max)
    {
      min = GameCamera.transform.position.ToVector2() + GameCamera.ScreenExtents.min;
      max = GameCamera.transform.position.ToVector2() + GameCamera.ScreenExtents.max;
      // The comparisons are strict and inset by shift on every side. min and max are filled even
      // when the point is outside.
      if (point.x > min.x +shift && point.x < max.x -shift && point.y > min.y +shift && point.y < max.y -shift) return true;
      return false;
    }

    public static Vector2 TouchToScene(Vector2 touch)
    {
      return GuiCamera.ScreenToWorldPoint(touch);
    }

    public static Vector2 TouchToGui(Vector2 touch)
    {
      // Goes from world to screen through GuiCamera, then from screen to world through
      // TouchCamera, which puts the point on the touch GUI layer.
      return TouchCamera.ScreenToWorldPoint(GuiCamera.WorldToScreenPoint(touch));
    }

    public static Vector2 CorrectClickNormilize(Vector2 click)
    {
      // Divides by the screen size through ScalarDiv2.
      return click.ScalarDiv2(new Vector2(Screen.width, Screen.height));
    }

    public static Vector2 GetGameObjNormalizePos(Vector2 position)
    {
      // Takes the position relative to the camera's lower corner, then applies ScalarDiv2 with the
      // visible size.
      return (position - GetGameCameraMinPoint()).ScalarDiv2(GetGameCameraSize());
    }

    public static Vector2 CorrectLvlBusClick(Vector2 click)
    {
      Vector2 vec = GameCamera.ScreenExtents.size;
      // Returns the midpoint between the click and the extents size. With size (640, 360) and
      // click (0, 0), the result is (320, 180).
      return vec + (click - vec) / 2f;
    }

    public static Vector2 CorrectPosition(Vector2 position)
    {
      // Maps a position given in GameNative layout onto the part of the world the game camera
      // currently shows. CorrectGuiPosition applies the same steps in reverse order.
      Vector2 normalized = position.ScalarDiv2(GameNative);
      Vector2 minCamPos = GetGameCameraMinPoint();
      return minCamPos + normalized.ScalarMult2(GameCamera.ScreenExtents.size);
    }

    public static Vector2 CorrectGuiPosition(Vector2 position)
    {
      Vector2 minCamPos = GetGameCameraMinPoint();
      Vector2 newPos = position - minCamPos;
      Vector2 normalized = newPos.ScalarDiv2(GameCamera.ScreenExtents.size);
      return normalized.ScalarMult2(GameNative);
    }

    public static Vector2 CorrectToGuiCamera(Vector2 position)
    {
      // Unlike the two methods below, this one does not check UICamera.currentCamera for null.
      return UICamera.currentCamera.ScreenToWorldPoint(position);
    }

    public static Vector2 CorrectCameraToGui(Vector2 position)
    {
      // Without an NGUI current camera the position is returned unchanged.
      if (UICamera.currentCamera != null)
      {
        Vector3 screenPoint = GuiCamera.WorldToScreenPoint(position);
        Vector3 convPosition = UICamera.currentCamera.ScreenToWorldPoint(screenPoint);
        return convPosition;
      }
      return position;
    }

    public static Vector2 CorrectShiftButtonPosition(Vector2 position)
    {
      if (UICamera.currentCamera != null)
      {
        var pos = new Vector2(position.x, position.y);
        pos = UICamera.currentCamera.ScreenToWorldPoint(pos);
        return pos;
      }
      return position;
    }
  }
}
