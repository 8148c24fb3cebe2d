/*
 * Tracks one running kill streak and turns it into combo score. Each AddKill raises the count, may
 * show a milestone plate and achievement, restarts a countdown and shortens the next one. When the
 * countdown runs out, OnComplete pays points times kills if there were at least two kills, then
 * resets the streak. Countdowns live in _timerList and are ticked by ProcessComboTimer, which Init
 * registers on FrameCreator's fixed list and Destruct removes.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Combo
{
    public class ComboBase : MonoBehaviour
    {
        /// <summary>
        /// This is how much the countdown shrinks per kill. It stays 0 here, so a base streak keeps
        /// the full duration on every kill.
        /// </summary>
        protected int comboAddTimeMod;
        protected int timerDuration;
        protected int timerMod;
        protected int points;
        /// <summary>
        /// timerDuration is reset to this value after each finished streak; ComboMultipleKill
        /// overwrites it.
        /// </summary>
        protected int comboAddTime = 100;
        protected int comboAddPoints = 12;
        protected Dictionary<ComboTypeE, string> message = new Dictionary<ComboTypeE, string>();
        protected Dictionary<Weapon.WeaponTypeE, string> weaponTypeSubmessage = new Dictionary<Weapon.WeaponTypeE, string>();
        /// <summary>
        /// Holds at most one timer per key. AddKill always uses the SingleKill key, whatever
        /// comboType is.
        /// </summary>
        protected Dictionary<ComboTypeE, TimerCustom> _timerList = new Dictionary<ComboTypeE, TimerCustom>();
        protected List<ComboTypeE> removeTimerList = new List<ComboTypeE>();
        /// <summary>
        /// Holds the milestone counts (5, 10, 15, 20) already shown in this streak, so each plate
        /// appears once until the list is cleared.
        /// </summary>
        protected List<int> shownComboPlate = new List<int>();
        protected int killCount = 0;
        protected ComboTypeE comboType;
        protected string subtype;

        public enum ComboTypeE
        {
            SingleKill = 0,
            MultipleKill = 1,
            WithoutPolice = 2,
            ByRoom = 3
        }

        /// <summary>
        /// Call this once per instance: the message entries use Dictionary.Add, so a second call
        /// throws on duplicate keys. It also copies the tuning values into the working fields,
        /// which a subclass may overwrite after calling it.
        /// </summary>
        public virtual void Init(ComboTypeE type, string subtype = "")
        {
            timerDuration = comboAddTime;
            timerMod = comboAddTimeMod;
            points = comboAddPoints;
            comboType = type;
            this.subtype = subtype;

            FrameCreator.AddFixed(ProcessComboTimer);
            message.Add(ComboTypeE.SingleKill, " multiple kill");
            message.Add(ComboTypeE.MultipleKill, "mass kill");
            message.Add(ComboTypeE.WithoutPolice, "without police");
            message.Add(ComboTypeE.ByRoom, "in " + subtype);
        }

        /// <summary>
        /// Order matters: the timer starts with the current duration before that duration is
        /// shortened. So the wait after kill n is the duration left by kill n-1.
        /// </summary>
        public void AddKill()
        {
            killCount++;
            ShowComboTable();
            AddTimer(timerDuration, OnComplete, ComboTypeE.SingleKill);
            DecrementTimerDuration();
            GameController.Instance.guiComboController.UpdateComboMult(killCount);
        }

        public void CompleteCombo()
        {
            ClearLists();
            OnComplete();
        }

        /// <summary>
        /// Example: base points of 12 and three kills give 36, labelled "X3 " plus the type's
        /// message. A single kill pays nothing and only resets.
        /// </summary>
        private void OnComplete()
        {
            if (killCount <= 1)
            {
                timerDuration = comboAddTime;
                killCount = 0;
                return;
            }
            int score = points * killCount;
            GameController.Instance.AddComboScore(score, "X" + killCount + " " + message[comboType]);
            timerDuration = comboAddTime;
            shownComboPlate.Clear();
            killCount = 0;
        }

        /// <summary>
        /// A null stype matches any subtype of the given type; otherwise both type and subtype must
        /// be equal.
        /// </summary>
        public bool IsComboByTypeSubType(ComboTypeE type, string stype)
        {
            if (comboType.Equals(type))
            {
                if(subtype.Equals(stype) || stype == null)
                {
                    return true;
                };
            }
            return false;
        }

        public void Destruct()
        {
            FrameCreator.RemoveFixed(ProcessComboTimer);
            ClearLists();
        }

        private void ClearLists()
        {
            _timerList.Clear();
            removeTimerList.Clear();
            shownComboPlate.Clear();
        }

        /// <summary>
        /// Shrinks by timerMod only while the result stays positive, then clamps to a floor of 40.
        /// Example with 2000 and a mod of 20: 1980, 1960 and so on down to 40, where it stays.
        /// </summary>
        private void DecrementTimerDuration()
        {
            if (timerDuration - timerMod > 0)
            {
                timerDuration -= timerMod;
            }
            if (timerDuration <= 40)
            {
                timerDuration = 40;
            }
        }

        /// <summary>
        /// Removals wait for ProcessRemove so the dictionary is not changed while its keys are
        /// being enumerated.
        /// </summary>
        private void ProcessComboTimer()
        {
            foreach (ComboTypeE item in _timerList.Keys)
            {
                _timerList[item].ProcessTimer();
            }
            ProcessRemove();
        }

        private void ProcessRemove()
        {
            foreach (ComboTypeE item in removeTimerList)
            {
                RemoveTimerFromList(item);
            }
            removeTimerList.Clear();
        }

        /// <summary>
        /// Replaces any timer already under this key. It queues the removal and flushes it at once,
        /// so the Add below never meets a duplicate key.
        /// </summary>
        private void AddTimer(int cnt, Action onComplete, ComboTypeE type = ComboTypeE.SingleKill, bool nullAfterComplete = true)
        {
            if (_timerList.ContainsKey(type))
            {
                RemoveTimer(type);
                ProcessRemove();
            }

            AddTimerToList(cnt, onComplete, type, nullAfterComplete);
        }

        private void AddTimerToList(int cnt, Action onComplete, ComboTypeE type = ComboTypeE.SingleKill, bool nullAfterComplete = true)
        {
            TimerCustom timer = new TimerCustom();
            timer.InitTimer(cnt, () => { if (onComplete != null) { onComplete(); } }, nullAfterComplete);
            _timerList.Add(type, timer);
        }

        private void RemoveTimer(ComboTypeE key)
        {
            removeTimerList.Add(key);
        }

        private void RemoveTimerFromList(ComboTypeE key)
        {
            _timerList.Remove(key);
        }

        /// <summary>
        /// Only SingleKill streaks show plates. Kills rise by one per call, so at most one
        /// threshold is newly crossed each time. The 20-kill plate has no achievement call.
        /// </summary>
        private void ShowComboTable()
        {
            if (comboType.Equals(ComboTypeE.SingleKill))
            {
                if (killCount >= 5 && !shownComboPlate.Contains(5))
                {
                    GameController.Instance.ComboTableController.ShowComboTableAnimation(ComboTableController.ComboTableE.Combo);
                    AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.Kill5PeopleInRow);
                    shownComboPlate.Add(5);
                }

                if (killCount >= 10 && !shownComboPlate.Contains(10))
                {
                    GameController.Instance.ComboTableController.ShowComboTableAnimation(ComboTableController.ComboTableE.Combo);
                    AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.Kill10PeopleInRow);
                    shownComboPlate.Add(10);
                }

                if (killCount >= 15 && !shownComboPlate.Contains(15))
                {
                    GameController.Instance.ComboTableController.ShowComboTableAnimation(ComboTableController.ComboTableE.Danger);
                    AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.Kill15PeopleInRow);
                    shownComboPlate.Add(15);
                }

                if (killCount >= 20 && !shownComboPlate.Contains(20))
                {
                    GameController.Instance.ComboTableController.ShowComboTableAnimation(ComboTableController.ComboTableE.Danger);
                    shownComboPlate.Add(20);
                }
            }
        }
    }
}
