/*
 * Runs registered callbacks from Unity's frame loop. Init creates a GameObject under the scene
 * object named EnterPoint and adds FrameCreatorScript, whose Update, FixedUpdate and LateUpdate
 * call the Invoke methods here. Callers put actions into five lists through the Add methods, which
 * do nothing until Init has run, and take them out with the Remove methods. Normal, fixed and late
 * actions can be throttled by a delay in seconds, GUI actions run on every pass, and delayed tasks
 * run once after a number of frames and are then dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Core.FrameManager
{
	public class FrameCreator
	{
        private FrameCreator()
        {
        }

        private static readonly FrameCreator instance = new FrameCreator();

        public static FrameCreator Instance { get { return instance; } }

        /// <summary>
        /// Read by every Invoke method except InvokeLateUpdate; turning it on requires Init to have
        /// run, because the passes then write into the string lists of the script that Init adds.
        /// </summary>
        public static bool DebugList = false; 

		private bool _isInit;
		private readonly List<ActionMethod> _actionListNormal = new List<ActionMethod>();
		private readonly List<ActionMethod> _actionListGUI = new List<ActionMethod>();
		private readonly List<ActionMethod> _actionListFixed = new List<ActionMethod>();
		private readonly List<ActionMethod> _actionListLateUpdate = new List<ActionMethod>();
		private readonly List<DelayedMethod> _actionListDelayed = new List<DelayedMethod>();
		private GameObject _object;
		private GameObject _parent;
		private static FrameCreatorScript _frameCreatorScript;
		private string _parentName = "EnterPoint";
		private string _objectName = "FrameCreator";

		public static void Init()
		{
		    Instance._parent = GameObject.Find(Instance._parentName);
		    Instance._object = new GameObject(Instance._objectName);
		    // SetParent does nothing if EnterPoint is not found, so the object then stays at the
		    // scene root; with a parent it is moved to local position zero.
		    Core.GameObjectManager.GOManager.SetParent(Instance._parent, Instance._object);
			if (Instance._object != null)
			{
                _frameCreatorScript = Instance._object.AddComponent<FrameCreatorScript>();
			    Instance._isInit = true;
			}
		}

		public static void InvokeDelayedActs()
		{
		    if (DebugList)
            {
                _frameCreatorScript.DelayedList.Clear();
            }
		    for (var i = 0; i < Instance._actionListDelayed.Count; i++)
		    {
		        var delayedMethod = Instance._actionListDelayed[i];
                if (DebugList)
                {
                    _frameCreatorScript.DelayedList.Add(delayedMethod.Info + " d:" + (delayedMethod.Delay - Time.frameCount));
                }
                // Delay holds an absolute frame number set by AddDelayedTask, so a task added on
                // frame 100 with delay 3 stores 103 and runs on the first pass where frameCount is
                // 103 or more.
                if (Time.frameCount >= delayedMethod.Delay)
		        {
                    // A throwing task is logged and still removed, so it never runs again and the
                    // rest of the list is still processed.
                    try
			        {
                        delayedMethod.Act.Invoke();
			        }
			        catch (Exception e)
			        {
                        Debug.Log("Can`t invoke: " + delayedMethod.Info + " " + e);
			        }
                    Instance._actionListDelayed.Remove(delayedMethod);
                    // Stepping the index back keeps the entry that shifted into this slot from
                    // being skipped.
                    i--;
		        }
		    }
		}

		public static void InvokeFixed()
		{
            if (DebugList)
            {
                _frameCreatorScript.FixedList.Clear();
            }
            // Each entry adds Time.deltaTime (the fixed step inside FixedUpdate) to CurrDelayCnt
            // and fires once the total reaches Delay, then restarts from 0: with Delay 0.1 and
            // steps of 0.04 the sums run 0.04, 0.08, 0.12, so it fires on the third call and the
            // 0.02 excess is dropped. An exception here is not caught and ends the pass.
            for (var i = 0; i < Instance._actionListFixed.Count; i++) { var act = Instance._actionListFixed[i]; if (DebugList)  _frameCreatorScript.FixedList.Add(act.Act.Method.Name + " c:" + Time.frameCount); act.CurrDelayCnt += Time.deltaTime; if (act.Delay <= act.CurrDelayCnt) { if (act.DoDebug) { Debug.Log("Invoke Method Name:" + act.Act.Method.Name + " Frame:" + Time.frameCount);  } act.Act.Invoke(); act.CurrDelayCnt = 0; } }
		}

		public static void InvokeGui()
		{
            if (DebugList)
            {
                _frameCreatorScript.GuiList.Clear();
            }
            // GUI entries ignore Delay and run on every call.
            for (var i = 0; i < Instance._actionListGUI.Count; i++) { var act = Instance._actionListGUI[i]; if (DebugList) _frameCreatorScript.GuiList.Add(act.Act.Method.Name + ":" + Time.frameCount); act.Act.Invoke(); }
		}

		public static void InvokeNormal()
		{
            if (DebugList)
            {
                _frameCreatorScript.UpdateList.Clear();
            }
            // Same delay counting as InvokeFixed, driven by frame time from Update.
            for (var i = 0; i < Instance._actionListNormal.Count; i++) { var act = Instance._actionListNormal[i]; if (DebugList) _frameCreatorScript.UpdateList.Add(act.Act.Method.Name + " c:" + Time.frameCount);  act.CurrDelayCnt += Time.deltaTime; if (act.Delay <= act.CurrDelayCnt) { if (act.DoDebug) { Debug.Log("Invoke Method Name:" + act.Act.Method.Name + " Frame:" + Time.frameCount);  } act.Act.Invoke(); act.CurrDelayCnt = 0; } }
		}

        public static void InvokeLateUpdate()
        {
            // Same delay counting, but no debug list is filled for this pass.
            for (var i = 0; i < Instance._actionListLateUpdate.Count; i++) { var act = Instance._actionListLateUpdate[i]; act.CurrDelayCnt += Time.deltaTime; if (act.Delay <= act.CurrDelayCnt) { if (act.DoDebug) { Debug.Log("Invoke: " + act.Act.Method.Name + " Frame:" + Time.frameCount);  } act.Act.Invoke(); act.CurrDelayCnt = 0; } }
		}

	    public static void AddFixed(System.Action act, float delay = 0f, bool doDebug = false)
	    {
			if (!Instance._isInit)
			{
				return;
			}
			// Removing first keeps at most one entry per delegate in each list, so adding again
			// replaces the old delay and restarts its counter.
			RemoveFixed(act);
            if (doDebug)
            {
                Debug.Log("AddFixed: " + act.Method.Name + " Frame:" + Time.frameCount);
                Debug.Log("Delay: " + delay + " Frame:" + Time.frameCount);
            }
			Instance._actionListFixed.Add(new ActionMethod(act, delay, doDebug));
	    }

		public static void AddGUI(System.Action act)
		{
			if (!Instance._isInit)
			{
				return;
			}
            RemoveGUI(act);
			Instance._actionListGUI.Add(new ActionMethod(act, 0f, false));
		}

        public static void AddDelayedTask(int delay, string info, System.Action act)
		{
			if (!Instance._isInit)
			{
				return;
			}
            RemoveDelayedTask(act);
            Instance._actionListDelayed.Add(new DelayedMethod(Time.frameCount + delay, info, act));
		}

		public static void AddNormal(System.Action act, float delay = 0f, bool doDebug = false)
		{
			if (!Instance._isInit)
			{
				return;
			}
			RemoveNormal(act);
            if (doDebug)
            {
                Debug.Log("AddNormal: " + act.Method.Name + " Frame:" + Time.frameCount);
                Debug.Log("Delay: " + delay);
            }
            Instance._actionListNormal.Add(new ActionMethod(act, delay, doDebug));
		}

        public static void AddLateUpdate(System.Action act, float delay = 0f, bool doDebug = false)
        {
			if (!Instance._isInit)
			{
				return;
			}
			RemoveLateUpdate(act);
            if (doDebug)
            {
                Debug.Log("AddLateUpdate: " + act.Method.Name + " Frame:" + Time.frameCount);
                Debug.Log("Delay: " + delay);
            }
			Instance._actionListLateUpdate.Add(new ActionMethod(act, delay, doDebug));
		}

		/// <summary>
		/// Remove methods also work before Init and drop every entry whose delegate equals act; an
		/// action that was never added is ignored.
		/// </summary>
		public static void RemoveFixed(System.Action act)
		{
            Instance._actionListFixed.RemoveAll(e => e.Act == act);
		}

		public static void RemoveGUI(System.Action act)
		{
            Instance._actionListGUI.RemoveAll(e => e.Act == act);
		}

		public static void RemoveDelayedTask(System.Action act)
		{
            Instance._actionListDelayed.RemoveAll(e => e.Act == act);
		}

		public static void RemoveNormal(System.Action act)
		{
            Instance._actionListNormal.RemoveAll(e => e.Act == act);
		}

        public static void RemoveLateUpdate(System.Action act)
        {
            Instance._actionListLateUpdate.RemoveAll(e => e.Act == act);
		}
	}
}
