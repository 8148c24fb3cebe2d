/*
 * Routes kill events to the streak object for a kill type and subtype, creating one on the first
 * kill. The streak list is cleared only by Destruct, so a finished streak object is reused for
 * later kills with the same type and subtype.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Combo
{
    public class ComboController : MonoBehaviour
    {
        public static ComboController Instance { get { return _instance; }}
        private static readonly ComboController _instance = new ComboController();

        private List<ComboBase> _comboList = new List<ComboBase>();

        /// <summary>
        /// Only the first matching streak gets the kill. With the default empty subtype, a streak
        /// created with a non-empty subtype does not match.
        /// </summary>
        public void UpdateCombo(ComboBase.ComboTypeE type, string stype = "")
        {
            foreach (ComboBase combo in _comboList)
            {
                if (combo.IsComboByTypeSubType(type,stype))
                {
                    combo.AddKill();
                    return;
                }
            }

            ComboBase newCombo = CreateComboByType(type);
            newCombo.Init(type, stype);
            newCombo.AddKill();
            _comboList.Add(newCombo);
            
        }

        public void CompleteComboPrematurely(ComboBase.ComboTypeE type, string stype = "")
        {
            foreach (ComboBase combo in _comboList)
            {
                if (combo.IsComboByTypeSubType(type, stype))
                {
                    combo.CompleteCombo();
                }
            }
        }


        public void Destruct()
        {
            foreach(ComboBase item in _comboList)
            {
                item.Destruct();
            }
            _comboList.Clear();
        }

        /// <summary>
        /// MultipleKill gets its own tuned subclass; every other type uses the base settings.
        /// </summary>
        private ComboBase CreateComboByType(ComboBase.ComboTypeE type)
        {
            if (type.Equals(ComboBase.ComboTypeE.MultipleKill))
            {
                return new ComboMultipleKill();
            }

            return new ComboBase();
        }

    }
}
