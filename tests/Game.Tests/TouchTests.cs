/*
 * Plays level 1 through the phone's touch path. The constructor clears what earlier tests left and
 * forces the Android platform, the touch preference and a save slot on level 1. It then loads
 * scene "test2" and steps frames until the level is playable, the fade is gone and the game camera
 * is at zoom 2. Each fact feeds whole finger sets to Input, one frame per set, through Touch, Tap
 * and Finger. It then reads the marker, TouchKiller's flags, the camera controller's statics or
 * npc status. Dispose copies the exceptions EngineLoop recorded, tears the level down, restores
 * the touch controller's statics and only then asserts, so a failing test still leaves the statics
 * as it found them.
 */
using System;
using System.Linq;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Npc;
using UnityEngine;
using Assets.Scripts;
using Xunit;

namespace Game.Tests
{
	// The phone platform: level 1 played on a phone with the touch scheme, fingers given to Input as the
	// phone's touch screen gives them (screen pixels of the 1920x1080 screen, three a native pixel), read by
	// TouchHandler every frame.
	public class TouchTests : IDisposable
	{
		private static GameController Game => GameController.Instance;

		private readonly NpcBase _player;
		/// <summary>
		/// Read in the field initializer, which runs before the constructor body, so Dispose can
		/// restore the scheme a test switches away from.
		/// </summary>
		private readonly TouchController.TouchControllerType _scheme = TouchController.ControllType;

		public TouchTests()
		{
			// Runs first so the combo, objects, npcs and loop state of an earlier test in the same
			// process are gone before this level loads.
			Teardown();
			TestSetup.ClearFrameCreator();
			// The screens are singletons that outlive EngineLoop.Reset: one an earlier test showed still
			// counts as shown (hiding the touch buttons), which a fresh start never has.
			var isShow = typeof(App.View.VisualComponent).GetField("_isShow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			// Each Gui field that holds a VisualComponent has its private _isShow flag set to
			// false through reflection.
			foreach (var field in typeof(App.View.Gui).GetFields())
			{
				if (field.GetValue(null) is App.View.VisualComponent screen)
				{
					isShow.SetValue(screen, false);
				}
			}
			// Scene builder, platform and control preference are all set before the load, so the
			// level starts on the phone's touch path.
			Application.SceneLoader = Player.Scenes.Build;
			Application.platform = RuntimePlatform.Android;
			PlayerPrefs.SetString("TouchControlsValue", "Touch");
			// Current and played level are both set to 1 and saved, so the slot that "test2" opens
			// is level 1.
			var data = SaveGameController.Instance.GetSaveGameData();
			data.CurrentLevelNum = data.PlayedLevelNum = 1;
			SaveGameController.Instance.Save(false, false);
			GameController.CurrentPlayerType = NpcStatusData.PlayerTypeE.Common;
			// Cleared so the wait below sees the flag this load raises, not one left on by an
			// earlier test.
			Game.LevelIsPlayable = false;
			Application.LoadLevel("test2");
			// At most 400 frames, ending early once the level is playable and the Shadow screen is
			// hidden; a timeout is not a failure here, the later asserts catch it.
			Frames(400, () => Game.LevelIsPlayable && !App.View.Gui.Shadow.IsShow());
			// The fade over the level ends by hiding (which turns touch input on) and zooming in to 2. The
			// fade is a singleton made once per process: after an earlier test it may hang on that test's
			// fade, and then its end is played here.
			Frames(120, () => TouchCamerasValue.GameCamera.ZoomFactor >= 2);
			// Still short of 2 after the wait: the fade is hidden by hand and the zoom to 2 is
			// requested directly, then waited for again.
			if (TouchCamerasValue.GameCamera.ZoomFactor < 2)
			{
				App.View.Gui.Shadow.Hide();
				TouchCameraController.SetCameraZoom(2f, false, 75);
				Frames(120, () => TouchCamerasValue.GameCamera.ZoomFactor >= 2);
			}
			EngineLoop.RunFrames(2);
			_player = NpcController.GetPlayer();
		}

		public void Dispose()
		{
			// Copied before Teardown runs, so the check covers what this test raised.
			var exceptions = EngineLoop.Exceptions.ToList();
			Teardown();
			PlayerPrefs.DeleteKey("TouchControlsValue");
			TouchController.TouchMobileMode = false;
			TouchController.ControllType = _scheme;
			// Comes after the statics are restored, so a failing assert leaves no touch mode or
			// scheme behind.
			Assert.Empty(exceptions);
		}

		private static void Teardown()
		{
			Game.GetComboController().Destruct();
			UObjectsController.DestroyAllUObject();
			NpcController.DestroyAllNpc();
			EngineLoop.Reset();
		}

		private static void Frames(int max, Func<bool> until)
		{
			// The condition is checked before every frame, so a condition already true runs no
			// frame, and at most max frames run.
			for (var i = 0; i < max && !until(); i++)
			{
				EngineLoop.RunFrames(1);
			}
		}

		// The screen point of a point of the native 640x360 layout.
		private static Vector2 Screen(float x, float y)
		{
			// For example, the native point (504, 96) becomes the screen point (1512, 288).
			return new Vector2(x * 3, y * 3);
		}

		// The screen point of a touch button, seen through the touch GUI's own camera.
		private static Vector2 GuiPoint(GameObject button)
		{
			// Buttons are drawn by the TouchGUI camera; projecting them through the game camera
			// would give a point elsewhere on the screen.
			return GameObject.Find("TouchGUI/Camera").GetComponent<Camera>().WorldToScreenPoint(button.transform.position);
		}

		private static void Touch(params Touch[] touches)
		{
			// Each call is one frame's complete finger set; Touch() with no fingers is the frame
			// in which every finger is lifted.
			Input.SetTouches(touches);
			EngineLoop.RunFrames(1);
		}

		private static Touch Finger(TouchPhase phase, Vector2 position, Vector2 delta = default(Vector2))
		{
			// The delta stays zero unless given, as it is for Began and Ended.
			return new Touch { phase = phase, position = position, deltaPosition = delta };
		}

		private static void Tap(Vector2 position)
		{
			// Two frames, Began then Ended on the same point, with no Moved between them.
			Touch(Finger(TouchPhase.Began, position));
			Touch(Finger(TouchPhase.Ended, position));
		}

		private static GameObject Marker()
		{
			// The marker's visible image; activeSelf tells whether the marker is shown, while its
			// position is read from the root.
			return GameObject.Find("KillerTarget").transform.Find("Img").gameObject;
		}

		[Fact]
		public void TapSetsTheMarkerOnAWalkableCellAndStartsTheKillersWalkThere()
		{
			Tap(Screen(504, 96));
			Assert.True(Marker().activeSelf);
			var first = MarkerPosition();
			// A remainder of 4 on both axes puts the marker on a cell centre of an 8-unit grid,
			// for example x = 508 gives 508 % 8 = 4.
			Assert.Equal(4, first.x % 8);
			Assert.Equal(4, first.y % 8);
			Assert.Equal("KillerTargetMoveBeh", _player.BaseAiComp.BehaviourTree.ExternalBehavior.name);
			// Up to 600 frames for the killer to come within 2 units of the marked cell.
			Frames(600, () => Vector2.Distance(Position(_player), first) <= 2);
			Assert.True(Vector2.Distance(Position(_player), first) <= 2);

			// Once that cell is blocked, a tap on it (the camera followed the killer) puts the marker on the
			// nearest walkable cell.
			AstarPath.active.astarData.gridGraph.GetNodes(node =>
			{
				// Grid node positions are the level coordinates times 1000, so only the node at
				// the marker's cell is made unwalkable and every other node is made walkable.
				node.Walkable = node.position.x != first.x * 1000 || node.position.y != first.y * 1000;
				return true;
			});
			KillerTargetController.AstarRebuilded = true;
			// The normalised screen position of the cell, scaled by 1920x1080 into pixels, lands
			// on the blocked cell wherever the camera has moved.
			Tap(TouchCamerasValue.GetGameObjNormalizePos(first).ScalarMult2(new Vector2(1920, 1080)));
			var second = MarkerPosition();
			Assert.NotEqual(first, second);
			// The replacement cell is at most 12 units away, about one and a half cells.
			Assert.True(Vector2.Distance(first, second) <= 12);
		}

		[Fact]
		public void DoubleTapSprints()
		{
			Tap(Screen(400, 120));
			Assert.False(TouchKiller.Rapid);
			// Two screen pixels and one away from the first tap counts as the second tap of a
			// double tap.
			Tap(Screen(402, 121));
			Assert.True(TouchKiller.Rapid);
			// A tap far from the last one ends the sprint.
			Tap(Screen(200, 250));
			Assert.False(TouchKiller.Rapid);
		}

		[Fact]
		public void TapOnTheKillerDancesInsteadOfMoving()
		{
			var marker = MarkerPosition();
			// The killer's own screen point, found the same way as the blocked cell above.
			var on = TouchCamerasValue.GetGameObjNormalizePos(Position(_player)).ScalarMult2(new Vector2(1920, 1080));
			Touch(Finger(TouchPhase.Began, on));
			// Dancing starts on Began, while the finger is still down.
			Assert.True(TouchKiller.Dance);
			Touch(Finger(TouchPhase.Ended, on));
			// The marker neither moves nor shows, so the tap did not count as a move order.
			Assert.Equal(marker, MarkerPosition());
			Assert.False(Marker().activeSelf);
		}

		[Fact]
		public void HorizontalSwipeAttacksTowardsIt()
		{
			var guest = Guest("Guest");
			var start = Screen(380, 120);
			Touch(Finger(TouchPhase.Began, start));
			// A 60-pixel drag to the right; the killer ends facing right, not flipped.
			Touch(Finger(TouchPhase.Moved, start + new Vector2(60, 0), new Vector2(60, 0)));
			Assert.False(_player.StatusData.IsFlipped);
			// The finger is held down while the strike plays out, for up to 60 frames.
			Frames(60, () => guest.StatusData.IsDead);
			Touch(Finger(TouchPhase.Ended, start + new Vector2(60, 0)));
			Assert.True(guest.StatusData.IsDead);
			Assert.False(Marker().activeSelf);
		}

		[Fact]
		public void VerticalSwipePicksUpTheBodyInReach()
		{
			var guest = Guest("Guest");
			NpcController.KillNpc(guest);
			EngineLoop.RunFrames(40);
			var start = Screen(380, 120);
			Touch(Finger(TouchPhase.Began, start));
			// The same length of drag, but upwards, which asks for a pick-up instead of an attack.
			Touch(Finger(TouchPhase.Moved, start + new Vector2(0, 60), new Vector2(0, 60)));
			Frames(60, () => _player.StatusData.CarriedBody != null);
			Touch(Finger(TouchPhase.Ended, start + new Vector2(0, 60)));
			Assert.Same(guest, _player.StatusData.CarriedBody);
		}

		[Fact]
		public void PinchZoomsTheCameraInAndOut()
		{
			var camera = TouchCamerasValue.GameCamera;
			// The two fingers move apart, 30 pixels each; the scale factor rises above the
			// starting zoom of 2.
			Touch(Finger(TouchPhase.Moved, new Vector2(800, 540), new Vector2(-30, 0)),
				Finger(TouchPhase.Moved, new Vector2(1120, 540), new Vector2(30, 0)));
			Assert.True(TouchCameraController.ScaleFactor > 2);
			Touch();
			// With the fingers lifted, 20 frames let the camera settle at zoom 3, checked to one
			// decimal.
			EngineLoop.RunFrames(20);
			Assert.Equal(3, camera.ZoomFactor, 1);

			// Fingers moving towards each other zoom back out.
			Touch(Finger(TouchPhase.Moved, new Vector2(830, 540), new Vector2(30, 0)),
				Finger(TouchPhase.Moved, new Vector2(1090, 540), new Vector2(-30, 0)));
			Touch();
			EngineLoop.RunFrames(20);
			Assert.True(camera.ZoomFactor < 3);
		}

		[Fact]
		public void TwoFingerDragPansTheCamera()
		{
			var camera = TouchCamerasValue.GameCamera.transform;
			// Sixty frames let the camera's follow movement settle before its position is read.
			EngineLoop.RunFrames(60);
			var before = camera.position;
			// Both fingers move 30 pixels the same way; the camera shifts 30 units the opposite
			// way on x.
			Touch(Finger(TouchPhase.Moved, new Vector2(800, 540), new Vector2(30, 0)),
				Finger(TouchPhase.Moved, new Vector2(1120, 540), new Vector2(30, 0)));
			Assert.True(TouchCameraController.HasShift);
			Assert.Equal(before.x - 30, camera.position.x, 1);
			Touch();
			// Lifting the fingers ends the shift within the same frame.
			Assert.False(TouchCameraController.HasShift);
		}

		[Fact]
		public void TheUseButtonComesNextToTheTrapInReachAndUsesIt()
		{
			var shelf = UObjectsController.GetList().First(u => u.aiType == Assets.Scripts.SceneObjects.UObjectBase.ObjectAiTypeE.Bookshelf);
			var button = GameObject.Find("TouchGUI/Panel/UseMoveable");
			var home = button.transform.position;
			// Beside the level's bookshelf, so the shelf comes into reach and the Use button
			// leaves its home position.
			_player.SetPostion(new Vector3(448, 250, Position(_player).z));
			EngineLoop.RunFrames(20);
			Assert.True(shelf.HighLight.activeSelf);
			Assert.NotEqual(home, button.transform.position);

			// A tap on the button (seen through the touch GUI's own camera) is not a tap in the level.
			Tap(GuiPoint(button));
			// The tap is taken by the touch GUI: no marker appears, and the shelf, once used,
			// can't be used again.
			Assert.True(TouchGuiController.IsGuiSelected);
			Assert.False(Marker().activeSelf);
			Assert.False(shelf.CanBeUsed());
			EngineLoop.RunFrames(20);
			// Twenty frames after use, the button is back at home.
			Assert.Equal(home, button.transform.position);
		}

		[Fact]
		public void TheVirtualSchemeShowsTheActionButtonsAndTheAttackButtonStrikes()
		{
			var attack = GameObject.Find("TouchGUI/Panel").transform.Find("Attack").gameObject;
			// Under the Touch scheme the attack button is hidden; the Virtual value shows it and
			// the Dance button on the next frames.
			Assert.False(attack.activeSelf);
			TouchControlsValue.ControlsValue = "Virtual";
			EngineLoop.RunFrames(2);
			Assert.True(attack.activeSelf);
			Assert.True(attack.transform.parent.Find("Dance").gameObject.activeSelf);

			var guest = Guest("Guest");
			// A finger held on the button.
			Touch(Finger(TouchPhase.Began, GuiPoint(attack)));
			Frames(60, () => guest.StatusData.IsDead);
			Touch(Finger(TouchPhase.Ended, GuiPoint(attack)));
			Assert.True(guest.StatusData.IsDead);
		}

		[Fact]
		public void ArrowsAtTheScreenEdgePointToAPhoningGuestAndToTheCop()
		{
			var caller = Guest("Guest");
			// At x 620 the caller sits off the right side of the view, so its arrow is clamped to
			// the right edge.
			caller.SetPostion(new Vector3(620, 180, Position(caller).z));
			caller.StatusData.IsCallingCops = true;
			BorderSignController.SetSignOwner(caller);
			EngineLoop.RunFrames(5);
			var phone = Arrows().Single();
			Assert.Equal(Color.yellow, phone.GetComponent<tk2dSprite>().color);
			Vector2 min, max;
			// A zero point and zero margin yield the visible area's corners in min and max.
			TouchCamerasValue.PointInVisibleZone(Vector2.zero, 0, out min, out max);
			// The phone arrow's x is the right edge pulled in by SHIFT_AREA_BORDER, to one
			// decimal.
			Assert.Equal(max.x - BorderSignController.SHIFT_AREA_BORDER, phone.transform.position.x, 1);

			var cop = SpawnerNpc.SpawnNpc(Assets.Scripts.Core.GameObjectManager.GOManager.Load("Npc/Cop"), new Vector3(320, 20, 0),
				NpcAiController.NpcAiTypeE.Cop, null, null, null, 0);
			EngineLoop.RunFrames(2);
			// The cop arrow is the second arrow; at y 20 the cop lies below the view, so its arrow
			// is pinned to the bottom edge.
			var copArrow = Arrows().Single(a => a != phone);
			Assert.Equal(min.y + BorderSignController.SHIFT_AREA_BORDER, copArrow.transform.position.y, 1);
			var colour = copArrow.GetComponent<tk2dSprite>().color;
			EngineLoop.RunFrames(40);
			// Forty frames later the cop arrow's colour has changed, so it flashes instead of
			// holding one colour.
			Assert.NotEqual(colour, copArrow.GetComponent<tk2dSprite>().color);
		}

		[Fact]
		public void PoliceLightsFlashBlueAndRedInTurnsUntilStopped()
		{
			var lights = GameObject.Find("TouchGUI/PoliceLights").transform;
			var blue = lights.Find("Blue").gameObject;
			var red = lights.Find("Red").gameObject;
			PoliceLightsController.Play();
			// Play shows blue first; sixty frames later red is on, and Stop turns both off.
			Assert.True(blue.activeSelf);
			Assert.False(red.activeSelf);
			EngineLoop.RunFrames(60);
			Assert.True(red.activeSelf);
			PoliceLightsController.Stop();
			Assert.False(blue.activeSelf);
			Assert.False(red.activeSelf);
		}

		private static GameObject[] Arrows()
		{
			// Arrows are found by their clone name among all live tk2d sprites.
			return UnityEngine.Object.FindObjectsOfType<tk2dSprite>().Select(s => s.gameObject).Where(g => g.name == "SignArrow(Clone)").ToArray();
		}

		private static NpcBase Guest(string name)
		{
			// The first npc whose spawner has that name; throws if there is none.
			return NpcController.GetNpcList().First(n => n.SpawnedSource != null && n.SpawnedSource.name == name);
		}

		private static Vector3 Position(NpcBase npc)
		{
			// The clip's transform stands for the npc's place in the level for both the distance
			// checks and the screen projections.
			return npc.GetNpcCompsData().Clip.transform.position;
		}

		private static Vector2 MarkerPosition()
		{
			return GameObject.Find("KillerTarget").transform.position;
		}
	}
}
