/*
 * Base for option submenus that step one string value through a fixed list of choices. InitChilds
 * looks up the Submenu, Buttons, Label and LabelShadow children of the clip. A subclass then fills
 * availableValueList, sets currentIndex and currentValue from the saved options, and builds its
 * buttons. The navigation methods move currentIndex, show the matching entry and call the virtual
 * ApplyChanges so the subclass can store it; the Controll variants wrap around at the ends.
 * SelectButtons and DeselectButtons switch hover and picture state and move the submenu between z
 * 0 and 0.5.
 */
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    public class SubmenuContext
    {
        protected GameObject _clip;
        protected GameObject subMenu;

        /// <summary>
        /// Each navigation method sets currentIndex and currentValue together, so that currentValue
        /// equals availableValueList[currentIndex].
        /// </summary>
        protected string currentValue;
        protected int currentIndex;
        protected int _menuButtonWidth;
        protected int _menuButtonsCount;
        protected GameObject _buttonsContainer;
        protected List<string> availableValueList = new List<string>();

        protected List<GameObject> _menuButtonsGO = new List<GameObject>();
        protected List<GestureButton> _menuButtons = new List<GestureButton>();
        private TKText _label;
        private TKText _labelShadow;

        public SubmenuContext()
        {

        }

        /// <summary>
        /// Scans Button0 to Button9 under Buttons and keeps the ones that exist, in name order. A
        /// missing Button2 is skipped without ending the scan, and _menuButtonsCount counts only
        /// the buttons found.
        /// </summary>
        protected void InitChilds(GameObject clip)
        {
            this._clip = clip;
            this.subMenu = GOManager.GetChildByName(_clip, "Submenu");

            this._menuButtonsGO = new List<GameObject>();

            this._buttonsContainer = GOManager.GetChildByName(this.subMenu, "Buttons");
            for (int i = 0; i < 10; i++)
            {
                GameObject buttonObject = GOManager.GetChildByName(_buttonsContainer, "Button" + i.ToString());
                if (buttonObject == null)
                {
                    continue;
                }

                this._menuButtonsGO.Add(buttonObject);
                ++this._menuButtonsCount;
            }

            // The width needs two buttons: it is the x part of the distance between Button0 and
            // Button1, rounded up, so 2.3 becomes 3. With zero or one button it stays as it was.
            if (this._menuButtonsGO.Count > 1)
            {
                this._menuButtonWidth = Mathf.CeilToInt(GOManager.Distance(_menuButtonsGO[0], _menuButtonsGO[1]).x);
            }

            this._label = new TKText(GOManager.GetChildByName(this.subMenu, "Label"));
            this._labelShadow = new TKText(GOManager.GetChildByName(this.subMenu, "LabelShadow"));

            GOManager.SetZ(this.subMenu, 0.5f);
        }

        protected void DestructChilds()
        {
            this._menuButtonsGO.Clear();
            this._menuButtonsGO = null;
            this._menuButtons.Clear();
            this._menuButtons = null;

            this._buttonsContainer = null;
        }

        #region Navigation functions

        /// <summary>
        /// Stops at the last entry: with 11 entries at index 10, the check 11 &lt;= 10 fails, and
        /// there is no label update, no save and no click.
        /// </summary>
        public void NextValue()
        {
            if (this.currentIndex+1 <= this.availableValueList.Count-1)
            {
                this.currentIndex++;
                
                this.currentValue = this.availableValueList[this.currentIndex];
                this.SetNewLabel(currentValue);

                ApplyChanges();

                AudioController.Instance.PlayAudio(AudioController.Instance.S_GUI_CLICK, AudioController.ChannelTypeE.Effects);
            }
        }

        /// <summary>
        /// Mirror of NextValue: at index 0 the check -1 &gt;= 0 fails and nothing happens.
        /// </summary>
        public void PreviousValue()
        {
            if (this.currentIndex-1 >= 0)
            {
                this.currentIndex--;

                this.currentValue = this.availableValueList[this.currentIndex];
                this.SetNewLabel(currentValue);

                ApplyChanges();

                AudioController.Instance.PlayAudio(AudioController.Instance.S_GUI_CLICK, AudioController.ChannelTypeE.Effects);
            }
        }

        /// <summary>
        /// Wrapping forward: past the last entry it returns to index 0, so with 11 entries index 10
        /// moves to 0. Both branches update the label, apply the change and play the click.
        /// </summary>
        public void NextValueControll()
        {
            if (this.currentIndex+1 <= this.availableValueList.Count-1)
            {
                this.currentIndex++;

                this.currentValue = this.availableValueList[this.currentIndex];
                this.SetNewLabel(currentValue);

                ApplyChanges();

                AudioController.Instance.PlayAudio(AudioController.Instance.S_GUI_CLICK, AudioController.ChannelTypeE.Effects);
            }
            else
            {
                this.currentIndex = 0;

                this.currentValue = this.availableValueList[this.currentIndex];
                this.SetNewLabel(currentValue);

                ApplyChanges();

                AudioController.Instance.PlayAudio(AudioController.Instance.S_GUI_CLICK, AudioController.ChannelTypeE.Effects);
            }
        }

        /// <summary>
        /// Wrapping backward: from index 0 it jumps to Count-1, which is 4 with five entries.
        /// Unlike the other three methods, it plays no click sound.
        /// </summary>
        public void PreviousValueControll()
        {
            if (this.currentIndex-1 >= 0)
            {
                this.currentIndex--;

                this.currentValue = this.availableValueList[this.currentIndex];
                this.SetNewLabel(currentValue);

                ApplyChanges();
            }
            else
            {
                this.currentIndex = this.availableValueList.Count-1;

                this.currentValue = this.availableValueList[this.currentIndex];
                this.SetNewLabel(currentValue);

                ApplyChanges();
            }
        }

        /// <summary>
        /// The entry goes through Lang.Transl before it is upper-cased, and every call also resets
        /// the colors to white text with a Gui.GuiTextBlue shadow.
        /// </summary>
        public void SetNewLabel(string text)
        {
            text = Lang.Transl(text).ToUpper();
            SetLabel(text.ToUpper());
            SetLabelShadow(text.ToUpper());
            SetLableColor(Color.white);
            SetLableShadowColor(Gui.GuiTextBlue);
        }

        public void SetLableColor(Color color)
        {
            this._label.SetColor(color);
        }

        public void SetLableShadowColor(Color color)
        {
            this._labelShadow.SetColor(color);
        }

        public void SetLabel(string label)
        {
            this._label.SetText(label);
            SetLabelShadow(label);
        }

        public void SetLabelShadow(string label)
        {
            this._labelShadow.SetText(label);
        }

        public void OnMouseOverAllButtons()
        {
            this._menuButtons.ForEach(e => e.MouseOver());
        }

        public string GetLabel()
        {
            return this._label.GetText();
        }

        protected virtual void ApplyChanges()
        {

        }

        public virtual void ReadCurrentValueFromGameOptions()
        {

        }

        /// <summary>
        /// Puts every button into hover state with its picture enabled and brings the submenu to z
        /// 0; DeselectButtons undoes both.
        /// </summary>
        public void SelectButtons()
        {
            this._menuButtons.ForEach(e => {
                e.MouseOver();
                e.EnablePict();
            } );

            GOManager.SetZ(this.subMenu, 0);
        }

        public void DeselectButtons()
        {
            this._menuButtons.ForEach(e => {
                e.MouseOut();
                e.DisablePict();
            } );

            GOManager.SetZ(this.subMenu, 0.5f);
        }

        #endregion

        #region Back functions

        protected virtual void Back()
        {

        }

        public void ExitSubmenu()
        {
            Back();
        }

        public virtual void UpdateLabel()
        {

        }

        #endregion
    }
}
