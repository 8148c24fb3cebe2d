/*
 * Shows a pop-up for a found item. Init loads the GUI prefab once and hides it. Show fills its
 * container with the item's prefab and stores the item's upper-cased title. The animation then
 * runs as a chain through one shared task executor: ShowItemIcon fades the container in and tweens
 * it down, and the tween's completion calls ShakeItemContainer. That queues a nudge up and back
 * and then PrintText, which types the title letter by letter and ends by queuing Hide. Hide fades
 * the pop-up out and resets the container so the next Show starts from the same place, and Init
 * must run before Show or Hide.
 */
using App.View;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.TaskManager;
using Assets.Scripts.Item;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    public class FindItemController:MonoBehaviour
    {
        private GameObject _clip;

        private GameObject _itemContainer;

        private TKText _itemTitle;

        /// <summary>
        /// Upper-cased title set by Show and read later by PrintText when the typing starts.
        /// </summary>
        private string _text;

        /// <summary>
        /// Shared by every animation step; StartShowItem cleans it so a new Show drops steps still
        /// queued from an earlier one.
        /// </summary>
        private readonly TaskExecutor _taskExecutor =new TaskExecutor();

        public void Init()
        {
            _clip = GOManager.LoadFromResources("Gui/FoundItem");
            _clip.SetActive(false);
            _itemTitle=new TKText(GOManager.GetChildByName(_clip, "ItemTitle"));
            _itemContainer = GOManager.GetChildByName(_clip, "ItemContainer");
            _itemContainer.SetActive(false);
            SetItemTitle(string.Empty);
            // Parents the pop-up under the game's GUI container, then resets its Z and scale so it
            // does not keep the prefab's own values.
            GOManager.SetParent(GameController.Instance.GuiContainer, _clip);
            GOManager.SetZ(_clip, 0);
            _clip.transform.localScale = Vector3.one;
        }

        private void SetItemTitle(string title)
        {
            _itemTitle.SetText(title.ToUpper());
        }

        public void Show(ItemTemplate.ItemTidE tid)
        {
            _clip.SetActive(true);
            // The item prefab is loaded by the enum value's name under "Items/", centred in the
            // container and pushed slightly forward on Z.
            var itemClip = GOManager.LoadFromResources("Items/" + tid);
            GOManager.SetParent(_itemContainer, itemClip);
            GOManager.SetX(itemClip, 0);
            GOManager.SetY(itemClip, 0);
            GOManager.SetZ(itemClip, -0.0001f);
            // The sprite scale is reset to one only when the prefab has a "Normal" child.
            var normal = GOManager.GetChildByName(itemClip, "Normal");
            if (normal != null)
            {
                var tkSprite = normal.GetComponent<tk2dBaseSprite>();
                tkSprite.scale = Vector3.one;
            }
            // The animation starts only when the template list knows the tid; otherwise the pop-up
            // stays active with the icon container hidden and no title.
            var item=ItemTemplateList.Instance.GetItemByTid(tid);
            if (item!=null)
            {
                _text = item.GetItemTitle().ToUpper();
                StartShowItem();
            }
        }

        public void Hide()
        {
            // Fades from full alpha; the callback runs when the fade-out ends and resets the
            // pop-up state.
            var fade = new Alpha(_clip);
            fade.SetAlpha(1);
            fade.OnFadeOut = () =>
            {
                fade.Destruct();
                if (_clip!=null)
                {
                    _clip.SetActive(false);
                }
                if (_itemContainer != null)
                {
                    // Puts the container back at its start point so that ShowItemIcon's tween to
                    // (0, -40, 0) replays the same drop on the next Show.
                    _itemContainer.transform.localPosition = new Vector3(-112 , 65, 0);
                }
                if (_itemTitle != null)
                {
                    _itemTitle.SetText(string.Empty);
                }
                // Removes the item prefab added by Show so items do not pile up in the container
                // between shows.
                GOManager.DestroyAllChilds(_itemContainer);
            };
            fade.FadeOut(0, 20, 150);
        }

        /// <summary>
        /// Drops the title wrapper and destroys the container before the clip that holds it.
        /// </summary>
        public void Destruct()
        {
            _itemTitle = null;
            GOManager.Destroy(_itemContainer);
            GOManager.Destroy(_clip);
        }

        private void StartShowItem()
        {
            _taskExecutor.Clean();
            _taskExecutor.AddInstantTask(new TaskAction(ShowItemIcon));
        }

        /// <summary>
        /// Types _text one more letter per step: for "KEY" it queues "K", "KE" and "KEY" with a
        /// pause of 5 after each, sets "KEY" once more, pauses 10 and queues Hide. An empty _text
        /// skips the loop and goes straight to the final set and Hide.
        /// </summary>
        public void PrintText()
        {
            _itemTitle.SetText(string.Empty);
            var key = _text;
            _itemTitle.SetMaxChars(key.Length + 1);
            for (var i = 1; i <= key.Length; i++)
            {
                _taskExecutor.AddInstantTask(new TaskAction(SetItemTitle, key.Substring(0, i)));
                _taskExecutor.Pause(5);
            }
            _taskExecutor.AddInstantTask(new TaskAction(SetItemTitle, key));
            _taskExecutor.Pause(10);
            _taskExecutor.AddInstantTask(new TaskAction(Hide));
        }

        /// <summary>
        /// Fades the container in from alpha 0 while HOTween moves it over 0.5 seconds to (0, -40,
        /// 0) with a cubic ease-in; the shake starts only when that move completes.
        /// </summary>
        private void ShowItemIcon()
        {
            _itemContainer.SetActive(true);
            var fade = new Alpha(_itemContainer);
            fade.SetAlpha(0);
            fade.OnFadeIn = () =>
            {
                fade.Destruct();
            };
            fade.FadeIn(1, 15);
            HOTween.To(_itemContainer.transform, 0.5f,
                new TweenParms().Prop("localPosition",new Vector3(0, -40, 0)).Ease(EaseType.EaseInCubic).OnComplete(ShakeItemContainer));
        }

        /// <summary>
        /// With count = 1 the loop queues one up-and-back pair before handing over to PrintText.
        /// </summary>
        private void ShakeItemContainer()
        {
            const int count = 1;
            for (var i = 0; i < count; i++)
            {
                _taskExecutor.AddInstantTask(new TaskAction(TweenTo));
                _taskExecutor.Pause(5);
                _taskExecutor.AddInstantTask(new TaskAction(TweenFro));
                _taskExecutor.Pause(5);
            }
            _taskExecutor.AddInstantTask(new TaskAction(PrintText));
        }

        /// <summary>
        /// Moves the container up by 20f / 10 = 2 units; TweenFro moves it back by the same amount,
        /// so the shake ends where the drop ended.
        /// </summary>
        private void TweenTo()
        {
            _itemContainer.transform.localPosition = new Vector3(_itemContainer.transform.localPosition.x, _itemContainer.transform.localPosition.y + 20f / 10, _itemContainer.transform.localPosition.z);
        }

        private void TweenFro()
        {
            _itemContainer.transform.localPosition = new Vector3(_itemContainer.transform.localPosition.x, _itemContainer.transform.localPosition.y - 20f / 10, _itemContainer.transform.localPosition.z);
        }
    }
}
