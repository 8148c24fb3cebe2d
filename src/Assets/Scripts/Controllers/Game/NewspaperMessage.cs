/*
 * Shows a newspaper-style tip card. UpdatePaperToTip fills the title, tip image and item icon for
 * one NewsTipE value. ShowMessage and HideMessage only flip a flag that UpdateMessage reads on
 * each fixed-step callback to fade the card in or out. Init must run first, because it binds the
 * child sprites and registers UpdateMessage with FrameCreator. The two alpha fields carry the fade
 * level between ticks, so a hide that starts during a fade-in continues from the current opacity.
 */
using System;
using System.Linq;
using App.View;
using Assets.Scripts.Core;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.SpriteManager;
using Assets.Scripts.Controllers.Touch;
using Holoville.HOTween.Core;
using UnityEngine;
using Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.Controllers.Game
{
    public class NewspaperMessage
    {



        /// <summary>
        /// Every member name is also used as the sprite name for the tip image, so a renamed member
        /// needs a sprite with the same name; news_no marks that no tip has been applied.
        /// </summary>
        public enum NewsTipE
        {
            news_agents,
            news_copTrap,
            news_crowd,
            news_drunkGuys,
            news_firingRoom,
            news_horse,
            news_ninjahiding,
            news_poisoned,
            news_security,
            news_strongerCops,
            news_telephoneCalls,
            news_teleporting,
            news_unlockableChars,
            news_wallBouncing,
            news_wire,
            news_sprint,
            news_bomb,
            news_spareClothes,
            news_smokeGrenade,
            news_pizza,
            news_sword,
            news_no
        };



        private bool _isInit;
        private bool _isShow;
        /// <summary>
        /// Shadow opacity is tracked apart from content opacity so the shadow can stop near 0.75
        /// while the content goes to full.
        /// </summary>
        private float _alphaShadow;
        private float _alphaContent;
        private GameObject _clip;
        private TKText _titleText;
        private tk2dSprite _iconImage;
        private tk2dSprite _paperBase;
        private tk2dSprite _shadowSprite;
        private tk2dSprite _itemIcon;
        /// <summary>
        /// Starting at news_no means the first real tip always gets drawn.
        /// </summary>
        private NewsTipE _currTip = NewsTipE.news_no;



        /// <summary>
        /// Must run before UpdatePaperToTip, which uses the sprites and text bound here without
        /// checking _isInit.
        /// </summary>
        public void Init(GameObject clip)
        {
            _clip = clip;
            // The clip starts active but fully transparent, so the first ShowMessage fades it in
            // from zero.
            _clip.SetAlpha(0d);
            _clip.SetActive(true);

            _iconImage = _clip.GetChildByName("PaperBaseImage").GetComponent<tk2dSprite>();
            _paperBase = _clip.GetChildByName("PaperBase").GetComponent<tk2dSprite>();
            _titleText = new TKText(_clip.GetChildByName("TitleText"));
            _shadowSprite = _clip.GetChildByName("Shadow").GetComponent<tk2dSprite>();
            _itemIcon = _clip.GetChildByName("ItemIcon").GetComponent<tk2dSprite>();
            // From here on UpdateMessage runs every fixed step, even while the card is hidden,
            // until Destruct removes it.
            FrameCreator.AddFixed(UpdateMessage);
            _isInit = true;
        }

        public void ShowMessage()
        {
            if (!_isInit)
                return;
            _isShow = true;
            _clip.SetActive(true);
        }

        /// <summary>
        /// Only clears the flag; the clip stays active until UpdateMessage has faded the shadow to
        /// zero.
        /// </summary>
        public void HideMessage()
        {
            if (!_isInit)
                return;
            _isShow = false;
        }

        /// <summary>
        /// Deactivation happens only at the end of the fade-out, so this still returns true while
        /// the card is fading away.
        /// </summary>
        public bool IsShowPaper()
        {
            return _clip != null && _clip.activeInHierarchy;
        }

        /// <summary>
        /// The icon is reset to the generic hint sprite, and only the bomb, spare clothes, smoke
        /// grenade, pizza and sword tips replace it. news_no matches no case, so it keeps the old
        /// text.
        /// </summary>
        public void UpdatePaperToTip(NewsTipE tip)
        {
            // An unchanged tip is skipped; Reset makes the same tip apply again.
            if (_currTip == tip)
                return;
            _currTip = tip;
            _itemIcon.SetSprite("item-hint");

            switch (tip)
            {
                case NewsTipE.news_agents:
                    // The English sentence is the lookup key for Lang.Transl, and upper-casing
                    // comes after translation, so the key keeps its casing.
                    _titleText.SetText(Lang.Transl("Killing cops can cause special agents to arrive at the scene").ToUpper());
                    break;
                case NewsTipE.news_strongerCops:
                    _titleText.SetText(Lang.Transl("Whenever you evade a cop, the next one will come back stronger").ToUpper());
                    break;
                case NewsTipE.news_drunkGuys:
                    _titleText.SetText(Lang.Transl("You can carry drunk people").ToUpper());
                    break;
                case NewsTipE.news_ninjahiding:
                    _titleText.SetText(Lang.Transl("You can use certain walls and furniture to hide from sight").ToUpper());
                    break;
                case NewsTipE.news_wallBouncing:
                    _titleText.SetText(Lang.Transl("Use your surroundings wisely").ToUpper());
                    break;
                case NewsTipE.news_firingRoom:
                    _titleText.SetText(Lang.Transl("Know when to get out of there quickly!").ToUpper());
                    break;
                case NewsTipE.news_telephoneCalls:
                    _titleText.SetText(Lang.Transl("Call for special guests").ToUpper());
                    break;
                case NewsTipE.news_poisoned:
                    _titleText.SetText(Lang.Transl("Stay away from poisoned people").ToUpper());
                    break;
                case NewsTipE.news_teleporting:
                    _titleText.SetText(Lang.Transl("Try not to overuse hidden shortcuts").ToUpper());
                    break;
                case NewsTipE.news_unlockableChars:
                    _titleText.SetText(Lang.Transl("Complete achievements to unlock characters").ToUpper());
                    break;
                case NewsTipE.news_crowd:
                    _titleText.SetText(Lang.Transl("It's best not to scare the crowd at the beginning of a level").ToUpper());
                    break;
                case NewsTipE.news_copTrap:
                    _titleText.SetText(Lang.Transl("Use traps to fend off cops").ToUpper());
                    break;
                case NewsTipE.news_security:
                    _titleText.SetText(Lang.Transl("Be smart with the bouncer - hit him with a trap or take him out from the back").ToUpper());
                    break;
                case NewsTipE.news_wire:
                    _titleText.SetText(Lang.Transl("Take the right position").ToUpper());
                    break;
                case NewsTipE.news_horse:
                    _titleText.SetText(Lang.Transl("Horses are majestic beasts, so treat them with respect").ToUpper());
                    break;
                case NewsTipE.news_sprint:
                    // The double-tap wording is for touch control only; every other control type
                    // gets the sprint-button wording.
                    if (TouchController.ControllType == TouchController.TouchControllerType.Touch)
                        _titleText.SetText(Lang.Transl("Use sprint (tap twice) to escape from crime scene").ToUpper());
                    else
                        _titleText.SetText(Lang.Transl("Use sprint button to escape from crime scene").ToUpper());
                    break;
                case NewsTipE.news_bomb:
                    _titleText.SetText(Lang.Transl("It takes time before bomb will explode").ToUpper());
                    _itemIcon.SetSprite("item-bomb2");
                    break;
                case NewsTipE.news_spareClothes:
                    _titleText.SetText(Lang.Transl("Spare clothes help to avoid arrest").ToUpper());
                    _itemIcon.SetSprite("item-clothes");
                    break;
                case NewsTipE.news_smokeGrenade:
                    _titleText.SetText(Lang.Transl("Smoke grenade makes you invisible").ToUpper());
                    _itemIcon.SetSprite("item-smoke-grenade");
                    break;
                case NewsTipE.news_pizza:
                    _titleText.SetText(Lang.Transl("Bring pizza to summon peoples").ToUpper());
                    _itemIcon.SetSprite("item-pizza");
                    break;
                case NewsTipE.news_sword:
                    _titleText.SetText(Lang.Transl("With the sword you can make cleave attacks").ToUpper());
                    _itemIcon.SetSprite("item-sword");
                    break;
            }
            // The limit equals the length of the chosen text, for example 28 for the untranslated
            // USE YOUR SURROUNDINGS WISELY.
            _titleText.SetMaxChars(_titleText.GetText().Count());
            _iconImage.SetSprite(tip.ToString());
        }

        /// <summary>
        /// Each tick moves both opacities by 0.07 with no clamping. From zero, the shadow reaches
        /// 0.77 after 11 ticks and the content reaches 1.05 after 15 ticks.
        /// </summary>
        private void UpdateMessage()
        {
            if (!_isInit || _clip == null)
                return;
            if (_isShow)
            {
                if (_alphaShadow < 0.75f)
                {
                    _alphaShadow += 0.07f;
                    _shadowSprite.SetAlpha(_alphaShadow);
                }
                if (_alphaContent < 1f)
                {
                    _alphaContent += 0.07f;
                    _titleText.GetTextMesh().SetAlpha(_alphaContent);
                    _iconImage.SetAlpha(_alphaContent);
                    _paperBase.SetAlpha(_alphaContent);
                    _itemIcon.SetAlpha(_alphaContent);
                }
            }
            else
            {
                // The clip is deactivated on the first tick after the shadow reaches zero, so the
                // shadow alone decides when the card vanishes.
                if (_alphaShadow > 0.0f)
                {
                    _alphaShadow -= 0.07f;
                    _shadowSprite.SetAlpha(_alphaShadow);
                }
                else
                    _clip.SetActive(false);
                // The content fade runs independently and continues on later ticks even after the
                // clip is inactive.
                if (_alphaContent > 0f)
                {
                    _alphaContent -= 0.07f;
                    _titleText.GetTextMesh().SetAlpha(_alphaContent);
                    _iconImage.SetAlpha(_alphaContent);
                    _paperBase.SetAlpha(_alphaContent);
                    _itemIcon.SetAlpha(_alphaContent);

                }
            }
        }

        /// <summary>
        /// Release all resources.
        /// </summary>
        public void Destruct()
        {
            _titleText = null;
            _iconImage = null;
            // The callback is removed before the clip is destroyed, so no later tick touches it;
            // clearing _isInit turns ShowMessage and HideMessage into no-ops.
            FrameCreator.RemoveFixed(UpdateMessage);
            UnityEngine.Object.Destroy(_clip);
            _clip = null;
            _isInit = false;
        }

        /// <summary>
        /// Reset the current tip.
        /// </summary>
        public void Reset()
        {
            _currTip = NewsTipE.news_no;
        }
    }
}
