/*
 * Eases the game camera's zoom and position toward targets set by TouchCameraController on every
 * LateUpdate. It writes the current zoom back to TouchCameraController.ScaleFactor and to the
 * camera's ZoomFactor. The position is clamped so the view stays inside a fixed area whose bounds
 * shrink or grow with the zoom.
 */
using Assets.Scripts.Controllers.Game;
using UnityEngine; 

namespace Assets.Scripts.Controllers.Touch
{
  public class TouchCameraTargetController : MonoBehaviour
  {
    private Vector2 _targetPos;
    private Vector2 _goalPos;
    private Vector2 _nativeResolution = new Vector2(320, 180);
    private float _zoom = 1.0f;
    private float _zoomTarget = 1.0f;
    private float _zoomStep;
    private readonly float MIN_STEP_VALUE = 33.3f;

    private void Awake()
    {
      _zoom = 1.0f;
      _zoomTarget = 1.0f;
    }

    private void LateUpdate()
    {
      if (_zoomStep != 0.0f)
      {
        // The zoom stays within 1..3 whatever target was set.
        _zoom = Mathf.Clamp(_zoom + _zoomStep, 1.0f, 3.0f);
        TouchCameraController.ScaleFactor = _zoom;
        TouchCamerasValue.GameCamera.ZoomFactor = _zoom;
      }
      TouchCameraController.NoZoom = (_zoom == 1.0f);
      // Stepping stops once the zoom reaches or passes the target in the step's direction.
      if (_zoomStep > 0.0f && _zoom >= _zoomTarget || _zoomStep < 0.0f && _zoom <= _zoomTarget) _zoomStep = 0.0f;

      Vector2 currentPos = transform.position.ToVector2();
      Vector2 targetPos = ClampPosition(_targetPos);
      if (TouchCameraController.HasShift)
      {
        _goalPos = targetPos;
      }
      else
      {
        float distance = Vector2.Distance(currentPos, targetPos);
        // Without a pan the camera moves at most 33.3 units per frame toward the target, while
        // with HasShift it jumps straight there.
        _goalPos = (distance < MIN_STEP_VALUE) ? targetPos : (ClampPosition(currentPos + MIN_STEP_VALUE * (targetPos - currentPos).normalized));
      }

      transform.position = new Vector3(_goalPos.x, _goalPos.y, -10f);
    }

    private Vector2 ClampPosition(Vector2 pos)
    {
      // Each axis is clamped to size/zoom through 2*size - size/zoom. At zoom 1, x is pinned to
      // 320 and y to 180; at zoom 2, x ranges over 160..480 and y over 90..270.
      return new Vector2(Mathf.Clamp(pos.x, _nativeResolution.x / _zoom, _nativeResolution.x + (_nativeResolution.x - (_nativeResolution.x / _zoom))),
                         Mathf.Clamp(pos.y, _nativeResolution.y / _zoom, _nativeResolution.y + (_nativeResolution.y - (_nativeResolution.y / _zoom))));
    }

    public void SetTargetPos(Vector2 pos)
    {
      if (_targetPos == pos) return;
      _targetPos = pos;
    }

    public void SetZoomFactor(float zoom, int steps = 15)
    {
      if (zoom == _zoomTarget) return;
      if (GameController.Instance.currentLevelNum == 7)
        zoom = 2.0f;
      _zoomTarget = zoom;
      // The step is the gap from the camera's current ZoomFactor split over steps. For example,
      // going from 1 to 2 in 75 steps moves about 0.0133 per frame.
      _zoomStep = (_zoomTarget - TouchCamerasValue.GameCamera.ZoomFactor) / steps;
    }
  }
}
