using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts
{
	/// <summary>
	/// Engine side of the "MainMenu" scene, on the "EnterPoint" object: Init brings up the
	/// object and frame hosts, options, save game, control scheme, input signs, behaviour trees
	/// and the device services that live for the whole run.
	/// </summary>
	public class EnterPointMainMenu : MonoBehaviour
	{
		public static DeviceAchievements DeviceAchievementController;
		public static DeviceShaderManager DeviceShaderManager;

		/// <summary>
		/// Debug switch: NPCs write their log when set.
		/// </summary>
		public static bool LogNpc;

		// Set by the platform achievement controller once it has signed in.
		private static bool _initStatus;

		public LevelManager.Levels Level;

		public static void SetInitStatus(bool status)
		{
			_initStatus = status;
		}

		public void Init()
		{
			// GOManager and FrameCreator hang their hosts under this object; the GUI needs both.
			GOManager.Init();
			FrameCreator.Init();

			GameOptionsController.Instance.LoadGameOptions();
			SaveGameController.Instance.Load();

			TouchController.TouchMobileMode = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			// A phone keeps its chosen scheme; keyboard and pad are the physical controls.
			if (TouchController.TouchMobileMode)
			{
				TouchControlsValue.Init();
			}
			else
			{
				TouchController.ControllType = TouchController.TouchControllerType.Physical;
			}
			InputButtonSignController.Instance.Init();
			BehaviourFarm.Init();

			if (DeviceShaderManager == null)
			{
				DeviceShaderManager = new DeviceShaderManager();
			}

			if (DeviceAchievementController == null)
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					DeviceAchievementController = new GPAchievementsController();
				}
				else if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					DeviceAchievementController = new IOSAchievementsController();
				}
				else
				{
					DeviceAchievementController = new DeviceAchievements();
				}
			}
			if (!_initStatus)
			{
				DeviceAchievementController.Init();
			}
		}
	}
}
