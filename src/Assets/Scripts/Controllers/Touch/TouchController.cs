/*
 * Sets up and drives touch-mode input. Init runs only in touch mobile mode: it applies device
 * quality settings, then initialises the GUI, cameras, police lights and border signs.
 * TouchCamerasValue is initialised before TouchCameraController because the latter reads its
 * camera. TouchUpdate passes each frame to the TouchHandler created by InitTouchHandler, choosing
 * touch or pad handling by ControllType, and with a physical gamepad it turns the bumpers into
 * zoom. TouchControlsValue picks ControllType, saves it and restores it through PlayerPrefs by
 * enum name.
 */
using System;
using Assets.Scripts.Char;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UI;
using BehaviorDesigner.Runtime;
using InControl;
using UnityEngine;

namespace Assets.Scripts.Controllers.Touch
{
  public class TouchController : MonoBehaviour
  {
    public static bool TouchMobileMode { get; set; }
    public static bool TouchEnabled { get; set; }
    public static TouchControllerType ControllType { get; set; }
    /// <summary>
    /// Saved settings store these members by name. If a member is renamed, a saved value matching
    /// no member falls back to Physical when loaded.
    /// </summary>
    public enum TouchControllerType
    { //dont modify this values!!!
      Physical = -1,
      Touch = 0,
      Virtual = 1
    }

    private static InputDevice _gamepad;
    private static TouchHandler _touch;

    private static void DeviceSettings()
    {
      QualitySettings.vSyncCount = 0;
      QualitySettings.antiAliasing = 0;
      QualitySettings.shadowCascades = 0;
      QualitySettings.shadowDistance = 15f;
      // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen from dimming.
      Screen.sleepTimeout = -1;
    }

    public static void Init()
    {
      if (!TouchMobileMode) return;
      DeviceSettings();
      TouchGuiController.Init();
      TouchCamerasValue.Init();
      TouchCameraController.Init();
      PoliceLightsController.Init();
      BorderSignController.Init();
    }

    public static void SetBehOnPlayerSpawner()
    {
      // Gives the player spawner the KillerTargetMoveBeh behaviour as both its default and start
      // behaviour, then marks touch as enabled.
      var bh = (ExternalBehavior)Resources.Load("BehaviorScripts/KillerTargetMoveBeh");
      var spawner = GameObject.Find("AssetRoot/Level/Spawners/Player").GetComponent<SpawnerNpc>();
      spawner.DefaultBehaviour = bh;
      spawner.StartBehaviour = bh;
      TouchEnabled = true;
    }

    public static void InitTouchHandler()
    {
      _touch = new TouchHandler();
    }

    public static void TouchUpdate()
    {
      if (!TouchMobileMode) return;
      // _touch must already exist through InitTouchHandler.
      if (ControllType == TouchControllerType.Touch)
        _touch.TouchUpdate();
      else
      {
        _touch.PadUpdate();
        //zoom camera
        if (ControllType == TouchControllerType.Physical && CharController.CheckGamepad())
        {
          _gamepad = InputManager.ActiveDevice;
          if (_gamepad.LeftBumper.IsPressed || _gamepad.RightBumper.IsPressed)
          {
            float leftBumper = _gamepad.LeftBumper.Value;
            float rightBumper = _gamepad.RightBumper.Value;
            // Equal bumper values, such as both fully pressed, give no zoom.
            if (leftBumper == rightBumper) return;
            // The left bumper wins whenever its value is above 0. A full left press calls
            // SetCameraZoom(1/15, true), lowering ScaleFactor by about 0.067 per call; the right
            // bumper raises it the same way.
            if (leftBumper > 0)
              TouchCameraController.SetCameraZoom(leftBumper/15f, true);
            else
              TouchCameraController.SetCameraZoom(-rightBumper/15f, true);
          }
         }
      }
    }

    public static Vector2 GetTouch()
    {
      // Assumes at least one active touch.
      return UnityEngine.Input.touches[0].position;
    }
  }

  public static class TouchControlsValue 
  {
    private static TouchController.TouchControllerType _controlsValue;
    public static string ControlsValue
    {
      get { return Convert(_controlsValue); }
      set
      {
        // Setting the value also updates TouchController.ControllType and writes it to PlayerPrefs
        // at once.
        _controlsValue = Convert(value);
        TouchController.ControllType = _controlsValue;
        Save();
      }
    }

    private static void Save() 
    {
      PlayerPrefs.SetString("TouchControlsValue", Convert(_controlsValue));
      PlayerPrefs.Save();
    }

    /// <summary>
    /// Init sets ControllType but does not save it.
    /// </summary>
    public static void Init() 
    {
      // First run: Physical when a gamepad is found, otherwise Virtual.
      if (!PlayerPrefs.HasKey("TouchControlsValue"))
      {
        if (CharController.CheckGamepad())
          _controlsValue = TouchController.TouchControllerType.Physical;
        else
          _controlsValue = TouchController.TouchControllerType.Virtual;
      }
      else
      {
        _controlsValue = Convert(PlayerPrefs.GetString("TouchControlsValue"));
        // A saved Physical without a gamepad becomes Virtual, and any connected gamepad forces
        // Physical. A saved Touch or Virtual is kept only when no gamepad is found.
        if (_controlsValue == TouchController.TouchControllerType.Physical && !CharController.CheckGamepad())
          _controlsValue = TouchController.TouchControllerType.Virtual;
        else if (CharController.CheckGamepad())
          _controlsValue = TouchController.TouchControllerType.Physical;
      }
      TouchController.ControllType = _controlsValue;
    }

    private static TouchController.TouchControllerType Convert(string value)
    {
      foreach (object t in Enum.GetValues(typeof(TouchController.TouchControllerType))) 
        if (t.ToString().Equals(value)) return (TouchController.TouchControllerType)t;
      // A name that matches no member falls back to Physical.
      return TouchController.TouchControllerType.Physical;
    }

    private static string Convert(TouchController.TouchControllerType value)
    {
      return value.ToString();
    }
  }
}
