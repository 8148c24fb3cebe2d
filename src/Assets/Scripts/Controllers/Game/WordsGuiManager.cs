using System;
using App.View;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Big end-of-level word ("Gui/Dead", "Gui/Busted"): plays the word's animation clip on the
	/// "Word" child, then calls Oncomplete; a key press or tap after that calls
	/// OncompleteAndPressButton once. The continue text lives in the "ContinueText" child.
	/// </summary>
	public class WordsGuiManager : MonoBehaviour
	{
		public Action Oncomplete;
		public Action OncompleteAndPressButton;

		private bool _completed;
		private bool _completeOnUpdate;
		private bool _pressed;
		private GameObject _camera;
		private Vector3 _cameraPosition;

		public void PlayString(string word)
		{
			_completed = false;
			_camera = GameObject.Find("tk2dCamera");
			if (_camera != null)
			{
				_cameraPosition = _camera.transform.position;
			}
			GameObject continueText = GOManager.GetChildByName(gameObject, "ContinueText");
			if (continueText != null)
			{
				continueText.SetActive(false);
			}
			GameObject wordClip = GOManager.GetChildByName(gameObject, "Word");
			tk2dSpriteAnimator animator = wordClip != null ? wordClip.GetComponent<tk2dSpriteAnimator>() : null;
			if (animator == null)
			{
				// No word to play: complete on the next frame, once the caller has set the actions.
				_completeOnUpdate = true;
				return;
			}
			animator.AnimationCompleted = (a, clip) => Complete();
			animator.Play(word);
		}

		public void SetContinueMessage(string text)
		{
			new TKText(GOManager.GetChildByName(gameObject, "ContinueText")).SetText(text);
		}

		public void RestoreDefaultCameraPosition()
		{
			if (_camera != null)
			{
				_camera.transform.position = _cameraPosition;
			}
		}

		public void Destruct()
		{
			Oncomplete = null;
			OncompleteAndPressButton = null;
			Destroy(gameObject);
		}

		private void Complete()
		{
			_completed = true;
			if (Oncomplete != null)
			{
				Oncomplete();
			}
		}

		void Update()
		{
			if (_completeOnUpdate)
			{
				_completeOnUpdate = false;
				Complete();
				return;
			}
			if (!_completed || _pressed)
			{
				return;
			}
			if (Input.anyKeyDown || Input.GetMouseButtonDown(0))
			{
				_pressed = true;
				if (OncompleteAndPressButton != null)
				{
					OncompleteAndPressButton();
				}
			}
		}
	}
}
