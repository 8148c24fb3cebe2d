using System;
using App.Core.InputManager;
using App.View;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace App.Core.ButtonsManager
{
	/// <summary>
	/// A menu button on a prefab object: children "Label"/"LabelShadow" (text), "UObjSign" (input
	/// sign animator) and "Pict" (picture). onClick runs on a tap or a confirm; onOver and onOut
	/// run when the button gets or loses the highlight (pointer over it or menu navigation).
	/// </summary>
	public class GestureButton
	{
		private GameObject _clip;
		private Action _onClick;
		private Action _onOver;
		private Action _onOut;

		private TKText _label;
		private TKText _labelShadow;
		private GameObject _pict;
		private tk2dSpriteAnimator _sign;

		private Color _labelColor = Color.white;
		private Color _labelShadowColor = Color.black;
		private Color _activeLabelColor = Color.white;
		private Color _activeLabelShadowColor = Color.black;

		public bool Active { get; private set; }
		public bool Visible { get; set; }
		public bool Selected { get; private set; }

		/// <summary>
		/// Only a button whose object is shown in the scene can take the highlight.
		/// </summary>
		public bool CanBeActive
		{
			get { return _clip != null && _clip.activeInHierarchy; }
		}

		public GestureButton(GameObject clip, Action onClick, Action onOver = null, Action onOut = null)
		{
			_clip = clip;
			_onClick = onClick;
			_onOver = onOver;
			_onOut = onOut;
			Active = true;
			Visible = true;

			_label = new TKText(GOManager.GetChildByName(_clip, "Label"));
			_labelShadow = new TKText(GOManager.GetChildByName(_clip, "LabelShadow"));
			_pict = GOManager.GetChildByName(_clip, "Pict");

			Gestures.AddButton(this);
		}

		public void SetLabel(string text)
		{
			_label.SetText(text);
			_labelShadow.SetText(text);
		}

		/// <summary>
		/// Colours of the label and its shadow; the highlighted label is white over the same shadow
		/// until SetActiveLabelColors gives other colours.
		/// </summary>
		public void SetLabelColors(Color text, Color shadow)
		{
			_labelColor = text;
			_labelShadowColor = shadow;
			_activeLabelShadowColor = shadow;
			UpdateLabelColors();
		}

		public void SetActiveLabelColors(Color text, Color shadow)
		{
			_activeLabelColor = text;
			_activeLabelShadowColor = shadow;
			UpdateLabelColors();
		}

		private void UpdateLabelColors()
		{
			_label.SetColor(Selected ? _activeLabelColor : _labelColor);
			_labelShadow.SetColor(Selected ? _activeLabelShadowColor : _labelShadowColor);
		}

		/// <summary>
		/// Plays the input sign clip (for example "KeyboardBackButton") on the "UObjSign" child.
		/// </summary>
		public void SetAnimation(string signClip)
		{
			if (_sign == null)
			{
				GameObject sign = GOManager.GetChildByName(_clip, "UObjSign");
				if (sign != null) _sign = sign.GetComponent<tk2dSpriteAnimator>();
			}
			if (_sign != null) _sign.Play(signClip);
		}

		public void SetActivate(bool value)
		{
			Active = value;
		}

		public void SetVisible(bool value)
		{
			Visible = value;
			GOManager.SetActive(_clip, value);
		}

		public void MouseOver()
		{
			Selected = true;
			UpdateLabelColors();
			if (_onOver != null) _onOver();
		}

		public void MouseOut()
		{
			Selected = false;
			UpdateLabelColors();
			if (_onOut != null) _onOut();
		}

		/// <summary>
		/// Runs the click action of an active button (tap, confirm, back or forward input).
		/// </summary>
		public void Click()
		{
			if (Active && _onClick != null) _onClick();
		}

		public void EnablePict()
		{
			GOManager.SetActive(_pict, true);
		}

		public void DisablePict()
		{
			GOManager.SetActive(_pict, false);
		}

		/// <summary>
		/// True when the screen point lies in the button's collider (x and y only), seen through the
		/// camera of the button's root (the menus' own camera, which the level never moves), else
		/// through the main camera.
		/// </summary>
		public bool HitTest(Vector3 pointer)
		{
			if (!CanBeActive) return false;
			Collider collider = _clip.GetComponent<Collider>();
			if (collider == null || !collider.enabled) return false;
			Camera camera = _clip.transform.root.GetComponentInChildren<Camera>() ?? Camera.main;
			if (camera == null) return false;
			Vector3 point = camera.ScreenToWorldPoint(pointer);
			Bounds bounds = collider.bounds;
			return point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y;
		}

		public void Destruct()
		{
			Gestures.RemoveButton(this);
			_label.Destruct();
			_labelShadow.Destruct();
			_clip = null;
			_pict = null;
			_sign = null;
			_onClick = null;
			_onOver = null;
			_onOut = null;
		}
	}
}
