/*
 * Builds and updates the on-screen touch buttons for the player character. The static Init
 * instantiates the TouchGUI prefab and prepares the level objective panel in its hidden state.
 * Start on the component then sets Instance and caches the buttons under TouchGUI/Panel.
 * LateUpdate shows or hides the buttons each frame based on the control type, the open screens and
 * the player's state. It also enables pick-up and use depending on whether a body or a selected
 * object is available. SelectUObject stores the chosen object in the shared _target, which
 * ShowUObjectMenu highlights and, in Touch control, places the movable use button beside. The
 * static helpers use Instance, so they need Start to have run.
 */
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.SceneObjects;
using App.View;
using UnityEngine;
using GameController = Assets.Scripts.Controllers.Game.GameController;

namespace Assets.Scripts.Controllers.Touch
{
  public class TouchGuiController : MonoBehaviour
  {
    /// <summary>
    /// Upward offset added to an object's position for the movable use button. It is divided by
    /// ScaleFactor, so it is 45 at zoom 1 and 22.5 at zoom 2.
    /// </summary>
    private const float SHIFT = 45f;
    public static bool IsGuiSelected { get; set; }
    public static TouchGuiController Instance { get; private set; }

    private GameObject _panel;
    private GameObject _btnShift;
    private GameObject _btnAttack;
    private GameObject _btnRun;
    private GameObject _btnDance;
    private GameObject _btnPickUp;
    private GameObject _btnUse;
    private GameObject _scrnInventory;
    private GameObject _btnUseItem;
    private GameObject _btnUseMoveable;
    private GameObject _btnMenu;
    private UIButton _useButtonComponent;
    private UIButton _pickupButtonComponent;
    private UIButtonColor.State _pickupState;
    private UIButtonColor.State _useTrapState;
    private static NpcBase _killer;
    private static LevelObjectiveController _levelObjectiveController;
    /// <summary>
    /// Stays false until LateUpdate has set the use-item button from the inventory once. HideItem
    /// sets it to true, which skips that first-time show.
    /// </summary>
    private bool _firstShowOriginalItem;
    /// <summary>
    /// Starting position of the movable use button, which HideUObjectMenu restores in Touch
    /// control.
    /// </summary>
    private Vector3 _btnUsePos;
    /// <summary>
    /// Set by HideMenu. While it is true, LateUpdate keeps every button hidden, and within this
    /// class only Start sets it back to false.
    /// </summary>
    private bool _isMessageShow;
    private static UObjectBase _target;

    public static void Init()
    {
      GameObject gui = (GameObject)Instantiate(Resources.Load("Gui/TouchGUI"));
      _levelObjectiveController = GameObject.Find("LevelObjective").GetComponent<LevelObjectiveController>();
      _levelObjectiveController.Init();
      _levelObjectiveController.Hide();
      gui.name = "TouchGUI";
      gui.transform.position = new Vector3(0, 0, 0);
      IsGuiSelected = false;
    }

    private void Start()
    {
      Instance = this;
      _firstShowOriginalItem = false;
      _panel = GameObject.Find("TouchGUI/Panel");
      _scrnInventory = GameObject.Find("ScreenInventory");
      _isMessageShow = false;
      _btnMenu = GOManager.GetChildByName(_panel, "Menu");
      _btnMenu.SetActive(false);
      var go = GOManager.GetChildByName(_btnMenu, "Label");
      var nt = new NGUITextLabel(go);
      nt.SetText(Lang.Transl("menu").ToUpper());
      _btnUseItem = GOManager.GetChildByName(_panel, "UseItem");
      _btnShift = GOManager.GetChildByName(_panel, "Shift");
      // KillerTouchGui receives the shift and attack buttons from here.
      KillerTouchGui.ShiftButton = _btnShift;
      _btnAttack = GOManager.GetChildByName(_panel, "Attack");
      KillerTouchGui.AttackButton = _btnAttack;
      _btnDance = GOManager.GetChildByName(_panel, "Dance");
      _btnRun = GOManager.GetChildByName(_panel, "Run");
      _btnPickUp = GOManager.GetChildByName(_panel, "PickUp");
      _btnUse = GOManager.GetChildByName(_panel, "Use");
      _pickupButtonComponent = _btnPickUp.GetComponent<UIButton>();
      _useButtonComponent = _btnUse.GetComponent<UIButton>();
      // The use-item button is visible only while the inventory holds an available item, and this
      // is checked again on each click of the button.
      ShowHideItem();
      EventDelegate.Add(_btnUseItem.GetComponent<UIButton>().onClick, ShowHideItem);
      var lbl = GOManager.GetChildByName(_btnUseItem, "Label");
      // Level 0 shows a translated hint on the use-item button, and other levels hide that label.
      if (GameController.Instance.currentLevelNum == 0)
      {
        var nl = new NGUITextLabel(lbl);
        nl.SetText(Lang.Transl("press this to use item").ToUpper());
      }
      else lbl.SetActive(false);
      _btnUseMoveable = GOManager.GetChildByName(_panel, "UseMoveable");
      _btnUsePos = _btnUseMoveable.transform.position;
    }

    public void ShowHideItem()
    {
      _btnUseItem.SetActive(NpcController.GetPlayer().GetInventory().HaveAnyAvaibleItem());
    }

    public void HideItem()
    {
      _firstShowOriginalItem = true;
      _btnUseItem.SetActive(false);
    }

    private void LateUpdate()
    {
      // Buttons are updated only in Touch or Virtual control, with no shadow, win, pause, controls
      // selector or cloud sync screen showing, and only if HideMenu has not been called.
      if (TouchController.ControllType != TouchController.TouchControllerType.Physical && !Gui.Shadow.IsShow() && !Gui.WinScrn.IsShow() && !Gui.GamePauseScrn.IsShow() && !_isMessageShow && !Gui.ControlsSelectorPopUp.IsShow() && !Gui.CloudSynchronizePopUp.IsShow())
      {
        _killer = NpcController.GetPlayer();
        CorrectScreenInventoryPosition();
        if (!_firstShowOriginalItem)
        {
          _firstShowOriginalItem = true;
          _btnUseItem.SetActive(_killer.GetInventory().HaveAnyAvaibleItem());
        }
        // Action buttons need Virtual control, no open news paper and a killer neither stunned nor
        // exhausted.
        bool showActionButtons = !GameController.Instance.NewsTipWindow.IsShowPaper() 
                    && TouchController.ControllType == TouchController.TouchControllerType.Virtual && (!_killer.StatusData.IsStuned && !_killer.StatusData.IsExhausted);
        _btnShift.SetActive(showActionButtons);
        _btnDance.SetActive(showActionButtons);
        _btnAttack.SetActive(showActionButtons);
        _btnRun.SetActive(showActionButtons);
        _btnUse.SetActive(showActionButtons);
        _btnPickUp.SetActive(showActionButtons);
        // Pick-up is enabled when a body is carried or GetBodyToPickUp returns one, and is
        // otherwise set to Disabled. Use is enabled only while an object is selected.
        _pickupState = (_killer.StatusData.CarriedBody != null || NpcController.GetPlayerLogic().GetBodyToPickUp() != null) ? 
                        UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
        _useTrapState = (_target != null) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
        _pickupButtonComponent.SetState(_pickupState, true);
        _useButtonComponent.SetState(_useTrapState, true);
        // The block after this if-else overrides this visibility in Physical and Virtual control,
        // so the movable button can only appear in Touch control.
        _btnUseMoveable.SetActive(!_killer.StatusData.IsStuned && !KillerTouchGui.UsePressed);
        // The menu button is hidden on tutorial levels.
        _btnMenu.SetActive(!LevelManager.CompareToStatus(GameController.Instance.currentLevelNum, LevelManager.LevelStatusE.TutorialLevel));
        ShowUObjectMenu();
      }
      else
      {
        _btnUseMoveable.SetActive(false);
        _btnMenu.SetActive(false);
        _btnUseItem.SetActive(false);
        _btnShift.SetActive(false);
        _btnDance.SetActive(false);
        _btnPickUp.SetActive(false);
        _btnAttack.SetActive(false);
        _btnRun.SetActive(false);
        _btnUse.SetActive(false);
      }

      // Runs after both branches, so it overrides the choices made above.
      if (TouchController.ControllType == TouchController.TouchControllerType.Physical)
      {
        _btnMenu.SetActive(false);
        _btnUseMoveable.SetActive(false);
      }
      else if (TouchController.ControllType == TouchController.TouchControllerType.Virtual)
      {
        _btnUseMoveable.SetActive(false);
      }
    }

    public void HideMenu()
    {
      _isMessageShow = true;
    }

    private void CorrectScreenInventoryPosition()
    {
      if (_scrnInventory != null)
      {
        Vector3 posicion = TouchCamerasValue.CorrectCameraToGui(_scrnInventory.transform.position);
        // The use-item button follows the inventory screen, converted from game-camera to NGUI
        // camera coordinates, with z moved by 0.025.
        posicion.z += 0.025f;
        _btnUseItem.transform.position = posicion;
      }
    }

    public static void SelectUObject(UObjectBase obj)
    {
      _target = obj;
      // Passing null clears the highlight and returns the movable button to its starting position.
      if (_target == null) HideUObjectMenu();
      else
        ShowUObjectMenu();
    }

    public static UObjectBase GetSelectUObject()
    {
      return _target;
    }

    public static void ShowUObjectMenu()
    {
      // Resets the button position and highlight first, so each call starts from the default
      // state. The target is highlighted again below only if it is still usable.
      HideUObjectMenu();
      // No menu is shown for a missing or unusable target or for a PoisonInjection object.
      if (_target == null || !_target.CanBeUsed() || _target.aiType == UObjectBase.ObjectAiTypeE.PoisonInjection) return;
      _target.HighlightState(true);
      // The highlight applies in every control type, but the button is positioned only in Touch
      // control.
      if (TouchController.ControllType != TouchController.TouchControllerType.Touch) return;
      Vector3 newPos = _target.transform.position;
      // Objects with y at or above 320 get no upward offset. Objects with x at or below 25 have x
      // set to 30 divided by ScaleFactor. Other objects get the button SHIFT above them. Each
      // result is converted to layout coordinates and then to touch GUI coordinates.
      if (_target.transform.position.y >= 320 || _target.transform.position.x <= 25f)
      {
        if (_target.transform.position.y >= 320) newPos = TouchCamerasValue.TouchToGui(TouchCamerasValue.CorrectGuiPosition(newPos));
        if (_target.transform.position.x <= 25f)
        {
          newPos.x = 30 / TouchCameraController.ScaleFactor;
          newPos = TouchCamerasValue.TouchToGui(TouchCamerasValue.CorrectGuiPosition(newPos));
        }
      }
      else
        newPos = TouchCamerasValue.TouchToGui(TouchCamerasValue.CorrectGuiPosition(newPos.PlusToY(SHIFT / TouchCameraController.ScaleFactor)));
      Instance._btnUseMoveable.transform.position = newPos;
    }

    public static void HideUObjectMenu()
    {
      if (TouchController.ControllType == TouchController.TouchControllerType.Touch)
      {
        // Requires Instance, which is set in Start.
        Instance._btnUseMoveable.transform.position = Instance._btnUsePos;
      }
      if (_target == null) return;
      _target.HighlightState(false);
    }

    public static void ShowObjectiveText()
    {
      // Needs Init to have set _levelObjectiveController.
      _levelObjectiveController.ShowObjectiveText(Lang.Transl(LevelManager.LevelMessage));
    }
  }
}
