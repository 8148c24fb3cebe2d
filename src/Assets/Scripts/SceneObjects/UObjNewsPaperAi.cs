/*
 * Shows a random newspaper tip while the player reads a paper and closes it on the player's next
 * input. Init picks the tip once with GetTipByLevel and registers a close callback in
 * OnNoPlayerList. Use flips _isShowed; when it turns on, Use clears pending touch-use input and
 * shows the tip through GameController. The callback hides the tip, clears _isShowed and resets
 * the object to its Normal look.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Char;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Npc;
using Assets.Scripts.Controllers.Objects.NeonDancefloor;
using Assets.Scripts.SceneObjects;
using UnityEngine;
using Assets.Scripts.Controllers.Touch;
using static Assets.Scripts.Controllers.Game.NewspaperMessage;

namespace Assets.Scripts.SceneObjects
{
  public class UObjNewsPaperAi : UObjectBase
  {
    private GameObject _NewsPrefab;
    /// <summary>
    /// True while the tip is on screen; Use toggles it and the close callback clears it.
    /// </summary>
    private bool _isShowed;
    private NewsTipE _currtip;

    public UObjNewsPaperAi()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.SuspicionsValueAdd = 0;
      this.Normal.SetActive(true);
      this.HighLight.SetActive(false);
      this.SetInfinityAmmount();
      this.AddTimer(this.RefreshRateSearch, new Action(this.SearchPlayerInRange), false);
      this.OnNoPlayerList.Add(() =>
      {
        // Returns unless the tip is showing and input has arrived: a left click, a touch that has
        // just begun on the virtual controller, or any CharController action flag on the physical
        // controller.
        if (!this._isShowed || !Input.GetMouseButtonDown(0) && (TouchController.ControllType != TouchController.TouchControllerType.Virtual || Input.touchCount <= 0 || Input.touches[0].phase != TouchPhase.Began) && (TouchController.ControllType != TouchController.TouchControllerType.Physical || !CharController.Attack && !CharController.Walk && (!CharController.Dance && !CharController.PickBody) && (!CharController.Sprint && !CharController.Use && !CharController.UseItem)))
          return;
        GameController.Instance.HideNewsPaperTip();
        this._isShowed = false;
        this.Normal.SetActive(true);
        this.HighLight.SetActive(false);
        this.Reset();
      });
      this.StatusBarText = Lang.Transl("READ PAPER");
      this._currtip = this.GetTipByLevel();
    }

    public override void Use()
    {
      base.Use();
      this._isShowed = !this._isShowed;
      if (this._isShowed)
      {
        KillerTouchGui.UsePressed = false;
        TouchKiller.Reset();
        GameController.Instance.SetNewsPaperTip(this._currtip);
        GameController.Instance.ShowNewsPaperTip();
      }
      else
      {
        // _isShowed is always false on this branch, so the tip is hidden only if TouchHandler
        // reports a touch.
        if (this._isShowed || !TouchHandler.HaveTouch)
          return;
        GameController.Instance.HideNewsPaperTip();
      }
    }

    private NewsTipE GetTipByLevel()
    {
      NewsTipE newsTipE = NewsTipE.news_agents;
      List<NewsTipE> newsTipEList = new List<NewsTipE>();
      foreach (NewsTipE newsTipE1 in System.Enum.GetValues(typeof (NewsTipE)))
        newsTipEList.Add(newsTipE1);
      // Integer Random.Range excludes Count, so the index stays in range and every NewsTipE value
      // can be picked.
      newsTipE = newsTipEList[UnityEngine.Random.Range(0, newsTipEList.Count)];
      return newsTipE;
    }

    private void OnDestroy()
    {
      this.Destruct();
    }
  }
}
