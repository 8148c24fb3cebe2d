using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utilites.Debug
{
    /// <summary>
    /// Per-object log kept on the clip, for inspecting what a character did.
    /// </summary>
    public class ObjectLogger : MonoBehaviour
    {
        public List<string> Log = new List<string>();

        public void AddLog(string log)
        {
            Log.Add(Time.frameCount + ": " + log);
        }

        public int GetLogCount()
        {
            return Log.Count;
        }

        public void ClearLog()
        {
            Log.Clear();
        }
    }
}
