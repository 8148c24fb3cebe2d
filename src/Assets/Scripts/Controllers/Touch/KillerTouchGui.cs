/*
 * Handles the buttons of the killer's touch controls, turning UI press and release events into
 * TouchKiller input flags. Update copies into TouchGuiController whether the pointer is over the
 * UI. The moveable use, item, dance and pick presses first call ResetPoint, so the destination
 * marker goes back to the player. The shift button works as a virtual stick: ShiftPress records
 * the button's resting spot and the nearest touch, LateUpdate turns the finger's drag into a
 * movement vector each frame, and ShiftRelease zeroes that vector and puts the button back.
 */
using Assets.Scripts.Controllers.Touch;
using UnityEngine;

namespace Assets.Scripts.Controllers.Touch
{
public class KillerTouchGui : MonoBehaviour
{
    public static bool UsePressed;
    private bool _isUseItemPressed ;
    private float SHIFT_SCALE = 0.15f;

    public static bool MenuPressed = false;
    private void Update()
    {
        TouchGuiController.IsGuiSelected = UICamera.isOverUI;
    }

    public void ButtonMenu()
    {
        TouchHandler.HaveTouch = false;
        MenuPressed = true;
    }

    public void UsePress()
    {
        // Sets use and clears it within the same call, giving a one-call pulse, while UsePressed
        // stays set.
        TouchKiller.Set(null, use: true);
        UsePressed = true;
        TouchKiller.Set(null, use: false);
    }
    public void MoveableUsePress()
    {
        Assets.Scripts.Controllers.Touch.KillerTargetController.ResetPoint();
        TouchKiller.Set(null, use: true);
        UsePressed = true;
    }
    public void MoveableUseRelease()
    {
        TouchKiller.Set(null, use: false);

    }
    public void UseItemPress()
    {
        // Repeated press events are ignored until the release clears the flag.
        if(_isUseItemPressed)
            return;
        _isUseItemPressed = true;
        Assets.Scripts.Controllers.Touch.KillerTargetController.ResetPoint();
        TouchKiller.Set(null, useItem: true);
        

    }
    public void UseItemRelease()
    {
        _isUseItemPressed = false;
        TouchKiller.Set(null, useItem: false);
    }



    public static GameObject ShiftButton;
    private bool _isShiftPressed ;

    private Vector2 _shiftStart;
    private Vector2 _shiftCurr;
    private Vector2 _shiftStartPos;
    private Vector2 _nextShiftPos;

    public void ShiftPress()
    {
        if(_isShiftPressed)
            return;

        _isShiftPressed = true;
        _shiftStartPos = ShiftButton.transform.position;
        // The touch nearest the button becomes the stick's origin, and the button jumps to that
        // touch as corrected by CorrectShiftButtonPosition.
        _shiftStart = GetNearestTouch(_shiftStartPos);
		_nextShiftPos = TouchCamerasValue.CorrectShiftButtonPosition(_shiftStart);
		ShiftButton.transform.position = _nextShiftPos;
    }

	public void ShiftRelease()
    {
        _isShiftPressed = false;
        TouchKiller.SetShift(Vector2.zero);
        ShiftButton.transform.position = _shiftStartPos;
    }

    private Vector2 GetNearestTouch(Vector2 pos)
    {
        // With no touches the given position is returned; otherwise minDistance starts above any
        // real distance, so a touch is always chosen.
        if (Input.touchCount > 0)
        {
            var nearestIndex = -1;
            float minDistance = int.MaxValue;

            for (var t = 0; t < Input.touchCount; t++)
            {
                var touchDistance = Vector2.Distance(pos, Input.touches[t].position);
                if (touchDistance < minDistance)
                {
                    minDistance = touchDistance;
                    nearestIndex = t;
                }
            }

            return Input.touches[nearestIndex].position;
        }

        return pos;
    }
    private void LateUpdate()
    {
        // The stick drives movement only in the Virtual control type and only while it is held.
        if (TouchController.ControllType != TouchController.TouchControllerType.Virtual || !_isShiftPressed)
        { 
            return;
        }
        _shiftCurr = GetNearestTouch(_shiftStart);
        // A 75-pixel drag gives full strength: a 150-pixel drag to the right gives (2, 0), which
        // is normalized to (1, 0), and a 30-pixel drag gives (0.4, 0).
        var diff = (_shiftCurr - _shiftStart) / 75;
        diff = diff.magnitude > 1 ? diff.normalized : diff;
        TouchKiller.SetShift(diff);
        TouchCameraController.SetCameraTargetPos(TouchKiller.KillerPosition());
        // The button is drawn offset from its pressed spot by 15 percent of the vector and eased
        // there at 12 times the frame time.
        diff *= SHIFT_SCALE;

        var resPos = new Vector2(_nextShiftPos.x + diff.x, _nextShiftPos.y + diff.y);
        ShiftButton.transform.position = Vector2.Lerp(ShiftButton.transform.position,
            resPos,
            12 * Time.deltaTime);
    }

    public static GameObject AttackButton;
    private bool _isAttackPressed;

    public void AttackPress()
    {
        if(_isAttackPressed)
            return;
        
        _isAttackPressed = true;
        TouchKiller.Set(attack: true);
    }

    public void AttackRelese()
    {
        _isAttackPressed = false;
        TouchKiller.Set(attack: false);
    }

    public void DancePress()
    {
        Assets.Scripts.Controllers.Touch.KillerTargetController.ResetPoint();
        TouchKiller.Set(null, null, true);
    }

    public void DanceRelease()
    {
        TouchKiller.Set(null, null, false);
    }
    public void PickPress()
    {
        Assets.Scripts.Controllers.Touch.KillerTargetController.ResetPoint();
        TouchKiller.Set(null, null, null, null, true);
    }

    public void PickRelease()
    {
        TouchKiller.Set(null, null, null, null, false);
    }
    public void RunPress()
    {
        TouchKiller.Set(rapid: true);
    }

    public void RunRelease()
    {
        TouchKiller.Set(rapid: false);
    }
}
}
