/*
 * Drives the tutorial hint signs. Each instance uses arrowType to fill the TutorialArrow1 or
 * TutorialArrow3 containers, which it finds in the scene by name, with localized, upper-cased
 * instructions that depend on the current control mode. It also shows the matching input-button
 * animation on its InfoSign child. OnEnable caches the control mode and calls EnableArrow for the
 * first setup. Update rewrites the same texts whenever TouchControlsValue.ControlsValue changes,
 * cycles the button animation for Arrow1, and hides all four TutorialArrow containers once the
 * game is won.
 */
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;
namespace Assets.Scripts.SceneObjects
{
    using App.View;
    using Scripts.Controllers.Audio;
    using Scripts.Controllers.Game;
    using Scripts.Controllers.Npc;
    using Scripts.Controllers.Touch;
    using Scripts.Core;
    using Scripts.Core.Localization;
    using Scripts.Npc;
    using UnityEngine;
    using System.Collections.Generic;
    using Scripts.Controllers.InputButton;

    public class TutorialArrowButtonSign : MonoBehaviour
    {

        private GameObject infoSignSelect;
        private tk2dSpriteAnimator infoSignSelectAnimation;
        /// <summary>
        /// Frame at which the current Arrow1 animation cycle began; it starts at 0, so the first
        /// cycle is measured from frame 0 rather than from when the sign was enabled.
        /// </summary>
        private int cycleStartFrame;
        public ArrowTypeE arrowType;
        /// <summary>
        /// Last control mode seen, compared each frame against TouchControlsValue.ControlsValue so
        /// that the texts are rebuilt only when the mode changes.
        /// </summary>
        private string myControllerType;
        /// <summary>
        /// Set the first time a win is seen, so the containers are hidden once rather than searched
        /// for on every later frame.
        /// </summary>
        private bool finishGame;
        /// <summary>
        /// Collects the containers filled by EnableArrow; each OnEnable appends to it again.
        /// </summary>
        private List<GameObject> list = new List<GameObject>();
       
        void OnEnable()
        {
            // Caching here means Update's change check does not fire on the first frame just to
            // repeat what EnableArrow is about to do.
            myControllerType = TouchControlsValue.ControlsValue;
            infoSignSelect = GameObjectManager.GOManager.GetChildByName(gameObject, "InfoSign");
            infoSignSelectAnimation = GameObjectManager.GOManager.GetChildByName(infoSignSelect,"UObjSign").GetComponent<tk2dSpriteAnimator>(); 
            // EnableArrow plays animations on infoSignSelectAnimation, so it must run after the
            // two lookups above have assigned it.
            EnableArrow();
            // The sign starts hidden; only UpdateArrow1 turns it back on, so an Arrow3 sign stays
            // hidden within this class even though its animation is set.
            infoSignSelect.SetActive(false);
        }

        void Update()
        {
            switch (arrowType)
            {
                case ArrowTypeE.Arrow1:
                    {
                        UpdateArrow1();
                        break;
                    }
            }


            // Rebuilds the texts when the player switches control mode mid-tutorial. Unlike
            // EnableArrow, these branches also set TouchHelp and VirtualHelp explicitly in every
            // mode, so a previously shown help object is switched off.
            if (myControllerType != TouchControlsValue.ControlsValue)
            {
                myControllerType = TouchControlsValue.ControlsValue;

                switch (arrowType)
                {
                    case ArrowTypeE.Arrow1:
                        {
                            // The button animation is shown only outside touch-mobile mode; in
                            // that mode the on-screen help objects take its place.
                            infoSignSelectAnimation.Play(InputButtonSignController.Instance.GetHorizontalSelectorButton());
                            infoSignSelectAnimation.gameObject.SetActive(!TouchController.TouchMobileMode);


                            GameObject container1 = GameObject.Find("TutorialArrow1");
                            GameObject container1Active = GameObjectManager.GOManager.GetChildByName(container1, "Active");
                            TKText text1 = new TKText(GameObjectManager.GOManager.GetChildByName(container1Active, "TextMesh"));
                            TKText text1Touch = new TKText(GameObjectManager.GOManager.GetChildByName(container1Active, "TextMeshTouch"));

                            // The mode is compared as a string against the enum names of
                            // TouchController.TouchControllerType. Any value other than Virtual or
                            // Touch falls to the last branch, which shows the same text as Virtual
                            // with both help objects hidden.
                            if (TouchControlsValue.ControlsValue == TouchController.TouchControllerType.Virtual.ToString())
                            {
                                text1Touch.SetText(string.Empty);


                                text1.SetText(Lang.Transl("USE             TO MOVE").ToUpper());

                                GameObject go1 = GameObjectManager.GOManager.GetChildByName(container1Active, "VirtualHelp");
                                go1.SetActive(true);
                                GameObject go2 = GameObjectManager.GOManager.GetChildByName(container1Active, "TouchHelp");
                                go2.SetActive(false);
                            }
                            else if (TouchControlsValue.ControlsValue == TouchController.TouchControllerType.Touch.ToString())
                            {
                                text1.SetText(Lang.Transl("TAP TO MOVE").ToUpper());
                                text1Touch.SetText(Lang.Transl("DOUBLE TAP TO SPRINT").ToUpper());

                                GameObject go1 = GameObjectManager.GOManager.GetChildByName(container1Active, "VirtualHelp");
                                go1.SetActive(false);
                                GameObject go2 = GameObjectManager.GOManager.GetChildByName(container1Active, "TouchHelp");
                                go2.SetActive(true);

                            }
                            else
                            {
                                text1Touch.SetText(string.Empty);
                                text1.SetText(Lang.Transl("USE             TO MOVE").ToUpper());

                                GameObject go1 = GameObjectManager.GOManager.GetChildByName(container1Active, "VirtualHelp");
                                go1.SetActive(false);
                                GameObject go2 = GameObjectManager.GOManager.GetChildByName(container1Active, "TouchHelp");
                                go2.SetActive(false);
                            }


                            break;
                        }

                    case ArrowTypeE.Arrow3:
                        {
                            // Arrow3 shows the use/go button sign instead of the horizontal
                            // selector.
                            infoSignSelectAnimation.Play(InputButtonSignController.Instance.GetUseGoButtonSign().ToString());
                            infoSignSelectAnimation.gameObject.SetActive(!TouchController.TouchMobileMode);

                            GameObject container1 = GameObject.Find("TutorialArrow3");
                            GameObject container1Active = GameObjectManager.GOManager.GetChildByName(container1, "Active");
                            TKText text1 = new TKText(GameObjectManager.GOManager.GetChildByName(container1Active, "TextMesh1"));
                            // The first line is the same in every mode; only the second line and
                            // VirtualHelp depend on the control mode.
                            text1.SetText(Lang.Transl("MOVE TO BBQ TRAP").ToUpper());
                            TKText text1Touch = new TKText(GameObjectManager.GOManager.GetChildByName(container1Active, "TextMesh2"));

                            if (TouchControlsValue.ControlsValue == TouchController.TouchControllerType.Virtual.ToString())
                            {
                                GameObject go1 = GameObjectManager.GOManager.GetChildByName(container1Active, "VirtualHelp");
                                go1.SetActive(true);

                                text1Touch.SetText(Lang.Transl("USE         TO ACTIVATE TRAP").ToUpper());
                            }
                            else if (TouchControlsValue.ControlsValue == TouchController.TouchControllerType.Touch.ToString())
                            {
                                text1Touch.SetText(Lang.Transl("TAP USE TO ACTIVATE TRAP").ToUpper());

                                GameObject go1 = GameObjectManager.GOManager.GetChildByName(container1Active, "VirtualHelp");
                                go1.SetActive(false);

                            }
                            else
                            {
                                text1Touch.SetText(Lang.Transl("USE         TO ACTIVATE TRAP").ToUpper());

                                GameObject go1 = GameObjectManager.GOManager.GetChildByName(container1Active, "VirtualHelp");
                                go1.SetActive(false);
                            }

                            break;
                        }      

                }
            }

            // IsWinGame is polled every frame. GameObject.Find only returns active objects, which
            // is why each container is null-checked and why finishGame stops repeated searches
            // after they have been hidden.
            if (GameController.Instance.IsWinGame && !finishGame)
            {
                finishGame = true;
                GameObject container1 = GameObject.Find("TutorialArrow1");
                GameObject container2 = GameObject.Find("TutorialArrow2");
                GameObject container3 = GameObject.Find("TutorialArrow3");
                GameObject container4 = GameObject.Find("TutorialArrow4");

                if (container1 != null)
                {
                    container1.SetActive(false);
                }

                if (container2 != null)
                {
                    container2.SetActive(false);
                }

                if (container3 != null)
                {
                    container3.SetActive(false);
                }

                if (container4 != null)
                {
                    container4.SetActive(false);
                }

            }

        }

        /// <summary>
        /// Sets up the sign for its arrowType on enable. Every instance, whatever its type, first
        /// writes the TutorialArrow4 text. In the Arrow1 fallback branch the help objects are left
        /// as they are, and in the Arrow3 Touch branch VirtualHelp is not changed; Update handles
        /// both cases fully only after a mode change.
        /// </summary>
        public void EnableArrow()
        {
            GameObject container4 = GameObject.Find("TutorialArrow4");
            GameObject container4Active = GameObjectManager.GOManager.GetChildByName(container4, "Active");
            TKText text4 = new TKText(GameObjectManager.GOManager.GetChildByName(container4Active, "TextMesh"));
            text4.SetText(Lang.Transl("KILL OTHERS \nITEM WILL HELP YOU").ToUpper());

            // container4 is added for every arrow type, and container1 or container3 is added
            // afterwards for the two known types.
            list.Add(container4);

            switch (arrowType)
            {
                case ArrowTypeE.Arrow1:
                    {

                        infoSignSelectAnimation.Play(InputButtonSignController.Instance.GetHorizontalSelectorButton());
                        infoSignSelectAnimation.gameObject.SetActive(!TouchController.TouchMobileMode);

                        GameObject container1 = GameObject.Find("TutorialArrow1");
                        GameObject container1Active = GameObjectManager.GOManager.GetChildByName(container1, "Active");
                        TKText text1 = new TKText(GameObjectManager.GOManager.GetChildByName(container1Active, "TextMesh"));
                        TKText text1Touch = new TKText(GameObjectManager.GOManager.GetChildByName(container1Active, "TextMeshTouch"));



                        if (TouchControlsValue.ControlsValue == TouchController.TouchControllerType.Virtual.ToString())
                        {
                            text1Touch.SetText(string.Empty);
                            text1.SetText(Lang.Transl("USE             TO MOVE").ToUpper());

                            GameObject go1 = GameObjectManager.GOManager.GetChildByName(container1Active, "VirtualHelp");
                            go1.SetActive(true);
                        }
                        else if (TouchControlsValue.ControlsValue == TouchController.TouchControllerType.Touch.ToString())
                        {
                            text1.SetText(Lang.Transl("TAP TO MOVE").ToUpper());
                            text1Touch.SetText(Lang.Transl("DOUBLE TAP TO SPRINT").ToUpper());

                            GameObject go1 = GameObjectManager.GOManager.GetChildByName(container1Active, "VirtualHelp");
                            go1.SetActive(false);
                            GameObject go2 = GameObjectManager.GOManager.GetChildByName(container1Active, "TouchHelp");
                            go2.SetActive(true);
                        }
                        else
                        {
                            text1Touch.SetText(string.Empty);
                            text1.SetText(Lang.Transl("USE             TO MOVE").ToUpper());
                        }

                        list.Add(container1);

                        break;
                    }

                case ArrowTypeE.Arrow3:
                    {
                        infoSignSelectAnimation.Play(InputButtonSignController.Instance.GetUseGoButtonSign().ToString());
                        infoSignSelectAnimation.gameObject.SetActive(!TouchController.TouchMobileMode);

                        GameObject container1 = GameObject.Find("TutorialArrow3");
                        GameObject container1Active = GameObjectManager.GOManager.GetChildByName(container1, "Active");
                        TKText text1 = new TKText(GameObjectManager.GOManager.GetChildByName(container1Active, "TextMesh1"));
                        text1.SetText(Lang.Transl("MOVE TO BBQ TRAP").ToUpper());
                        TKText text1Touch = new TKText(GameObjectManager.GOManager.GetChildByName(container1Active, "TextMesh2"));

                        if (TouchControlsValue.ControlsValue == TouchController.TouchControllerType.Virtual.ToString())
                        {
                            GameObject go1 = GameObjectManager.GOManager.GetChildByName(container1Active, "VirtualHelp");
                            go1.SetActive(true);

                            text1Touch.SetText(Lang.Transl("USE         TO ACTIVATE TRAP").ToUpper());
                        }
                        else if (TouchControlsValue.ControlsValue == TouchController.TouchControllerType.Touch.ToString())
                        {
                            text1Touch.SetText(Lang.Transl("TAP USE TO ACTIVATE TRAP").ToUpper());
                        }
                        else
                        {
                            text1Touch.SetText(Lang.Transl("USE         TO ACTIVATE TRAP").ToUpper());
                        }

               

                        list.Add(container1);

                        break;
                    }

                // Any other arrowType value gets only the TutorialArrow4 text.
                default:
                    {
                        break;
                    }
            }
        }

        void PrintText()
        {
        }

        /// <summary>
        /// Runs every frame for Arrow1 and alternates the hint between the horizontal and vertical
        /// selector buttons on a 1000-frame cycle. For example, with cycleStartFrame at 1000,
        /// frames 1500 to 1999 play the vertical clip; frame 2000 resets the start to 2000 and
        /// plays the horizontal clip again.
        /// </summary>
        void UpdateArrow1()
        {
            // Re-activated every frame, which undoes the SetActive(false) from OnEnable for Arrow1
            // signs.
            infoSignSelect.SetActive(true);

            if (Time.frameCount - cycleStartFrame >= 500)
            {
                // Past the halfway mark this Play call repeats on every frame until the reset
                // below.
                infoSignSelectAnimation.Play(InputButtonSignController.Instance.GetVerticalSelectorButton());                
            }            

            // Checked after the 500 test so that on the reset frame the horizontal clip is the one
            // that ends up playing.
            if (Time.frameCount - cycleStartFrame >= 1000)
            {
                cycleStartFrame = Time.frameCount;
                infoSignSelectAnimation.Play(InputButtonSignController.Instance.GetHorizontalSelectorButton());
            }


        }
        
        /// <summary>
        /// Only two kinds have per-instance behaviour; the TutorialArrow2 and TutorialArrow4
        /// containers are handled only through the shared code in EnableArrow and Update.
        /// </summary>
        public enum ArrowTypeE
        {
            Arrow1,
            Arrow3,
        }
    }

}
