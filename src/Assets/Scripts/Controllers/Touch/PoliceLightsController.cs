/*
 * Runs a looping police-light effect on the touch GUI. Init finds the PoliceLights object, hides
 * its Blue and Red children and allows playing. Play starts each light on an endless chain of
 * callbacks: ShowLight fades a light in, that fade's completion calls HideLight, and HideLight's
 * fade-out calls ShowLight again. Each step checks the shared _canPlay flag, so Stop ends the
 * chain at the next step. Red starts after a TimerCustom delay of _time, so it runs one fade
 * behind Blue. The timers in TimerList only advance in FixedUpdate, which also calls ShowCopArrow
 * for NpcController.GetCop() while playing.
 */
using System; 
using System.Collections.Generic;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.Controllers.Touch
{
  public class PoliceLightsController : MonoBehaviour
  {
    /// <summary>
    /// Length of each fade and also Red's start delay. With 30, a light spends 30 steps fading in
    /// and 30 fading out, and Red begins 30 timer ticks after Blue.
    /// </summary>
    private static int _time = 30;
    private static bool _canPlay = false;
    private static readonly List<TimerCustom> TimerList = new List<TimerCustom>();
    internal static GameObject Blue;
    internal static GameObject Red;
    internal static GameObject Instanse;
    private static bool _completed = false;
    private static float _maxAlpha = 1f;

    public static void Init() 
    {
      Instanse = GameObject.Find("PoliceLights");
      Blue = GOManager.GetChildByName(Instanse, "Blue");
      Blue.SetActive(false);
      Red = GOManager.GetChildByName(Instanse, "Red");
      Red.SetActive(false);
      _canPlay = true;
    }

    public static void Play()
    {
      // Play and Stop do nothing outside touch mobile mode, which is also the only mode in which
      // TouchController.Init calls Init.
      if (!TouchController.TouchMobileMode) return;
      _canPlay = true;
      ShowLight(Blue);
      ShowLight(Red, _time);
    }

    public static void Stop()
    {
      if (!TouchController.TouchMobileMode) return;
      BorderSignController.HideCopArrow();
      _canPlay = false;
      // Clearing the list drops a pending Red start. Fades already running still complete, but the
      // _canPlay checks in ShowLight and HideLight stop the following step.
      TimerList.Clear();
      Blue.SetActive(false);
      Red.SetActive(false);
    }

    private static void ShowLight(GameObject go, int delay = 0)
    {
      if (go == null || !_canPlay) return;
      go.gameObject.SetActive(false);
      // A zero delay makes AddTimer run the callback at once, so every cycle after Red's first
      // restarts without creating a timer.
      AddTimer(delay, (() =>
      {
        FadeIn(go, _time, 0, (() => HideLight(go)));
      }), true);
    }

    private static void HideLight(GameObject go)
    {
      if (!_canPlay) return;
      FadeOut(go, _time, 0, (() => ShowLight(go)));
    }

    public static void FadeIn(GameObject pict, int frame, int delay, Action onFadeIn)
    {
      try
      {
        var alpha = new Alpha(pict);
        alpha.SetAlpha(0.0);
        if (pict != null) pict.SetActive(true);
        alpha.OnFadeOut = (() =>
        {
          if (onFadeIn != null) onFadeIn();
          alpha.Destruct();
        });
        // Alpha.FadeOut is used here to reach _maxAlpha, and OnFadeOut fires once that value is
        // reached. Any exception while setting up the fade is caught and ignored, which ends that
        // light's chain.
        alpha.FadeOut(_maxAlpha, frame, delay);
      }
      catch {}
    }

    public static void FadeOut(GameObject pict, int frame, int delay, Action onFadeOut)
    {
      try
      {
        var alpha = new Alpha(pict);
        alpha.SetAlpha(_maxAlpha);
        pict.SetActive(true);
        alpha.OnFadeOut = (() =>
        {
          if (pict != null) pict.SetActive(false);
          if (onFadeOut != null) onFadeOut();
          alpha.Destruct();
        });
        alpha.FadeOut(0.0, frame, delay);
      }
      catch {}
    }

    /// <summary>
    /// With cnt 0 the callback runs synchronously and no timer is kept. Otherwise the timer goes
    /// into TimerList and only counts down through ProcessTimer in FixedUpdate, which runs while
    /// _canPlay is true.
    /// </summary>
    public static void AddTimer( int cnt, Action onComplete, bool nullAfterComplete = true)
    {
      if (cnt == 0)
      {
        if (onComplete != null) onComplete();
        _completed = true;
        return;
      }
      var tmr = new TimerCustom();
      tmr.InitTimer(cnt, (() =>
      {
        if (onComplete != null) onComplete();
        _completed = true;
      }), nullAfterComplete);
      TimerList.Add(tmr);
    }

    private void FixedUpdate()
    {
      if (!_canPlay) return;
      BorderSignController.ShowCopArrow(NpcController.GetCop());
      for (int i = 0; i < TimerList.Count; i++)
        TimerList[i].ProcessTimer();
    }
  }
}
