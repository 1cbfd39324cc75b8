/*
 * Tracks whether a unit is in a behind state, which hides its bar and changes its selectability,
 * and ends that state once too few teammates remain. EnterBehind sets the state and records its
 * AddCanSelect call in m_CanSelectValue. RefreshUnits counts qualifying teammates and calls
 * ExitBehind when fewer than CheckNum are found. ExitBehind restores the bar, selection and team
 * records.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [HideInHierarchy]
    public class UnitBehindComponent : BattleComponent
    {
        private bool m_InBehind;

        public bool InBehind
        {
            get { return m_InBehind; }
            private set { m_InBehind = value; }
        }

        private bool m_InAnim = false;
        public bool InAnim
        {
            get { return m_InAnim; }
            private set { m_InAnim = value; }
        }
        /// <summary>
        /// The number of qualifying teammates needed to stay behind; it is set by EnterBehind.
        /// </summary>
        public int CheckNum { get; private set; }
        private SubUnit m_Unit;
        private BattleCancellationTokenSource m_Cancel;
        private Action m_ExitAction;
        /// <summary>
        /// How many AddCanSelect calls this component has made, so ExitBehind releases exactly that
        /// amount.
        /// </summary>
        private int m_CanSelectValue = 0;

        protected override void OnAwake()
        {
            // m_Unit is null when the parent's unit is not a SubUnit, and EnterBehind then does
            // nothing.
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_CanSelectValue = 0;
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            Clear();
            m_InBehind = false;
            m_ExitAction = null;
            m_InAnim = false;
            m_CanSelectValue = 0;
        }

        private void Clear()
        {
            if (m_Cancel != null)
            {
                m_Cancel.Cancel();
                m_Cancel = null;
            }
        }

        /// <summary>
        /// Skips dead units, the unit itself, units with another TeamData and the unit's own
        /// summons. Example: with CheckNum 2 and one living teammate plus the unit's own summon,
        /// num stops at 1 and the unit leaves the behind state.
        /// </summary>
        public void RefreshUnits()
        {
            var unitComponent = BattleField?.BattleUnit;
            if (unitComponent == null || !InBehind)
            {
                return;
            }
            int num = 0;
            for (int i = 0; i < BattleUnitComponent.UnitSites.Length; i++)
            {
                var site = BattleUnitComponent.UnitSites[i];
                var ids = unitComponent.GetSiteUnitsByCamp(m_Unit.BattleCamp, site);
                for (int j = 0; j < ids.Length; j++)
                {
                    var unit = unitComponent.Get(ids[j], true);
                    if (unit == null || unit.IsDie || unit == m_Unit || unit.TeamData != m_Unit.TeamData) continue;
                    if (unit.IsSummon)
                    {
                        if (unit.MasterID == m_Unit.Id)
                        {
                            continue;
                        }
                    }
                    num++;
                    // Checked after counting, so with CheckNum 0 or 1 the unit stays behind as
                    // soon as one teammate qualifies.
                    if (num >= CheckNum) {
                        return;
                    }
                }
            }
            ExitBehind();
        }

        public void EnterBehind(int checkNum = 1)
        {
            // A repeated call while already behind is ignored, so m_CanSelectValue rises only once
            // per stay.
            if (InBehind || m_Unit == null || m_Unit.IsDie)
            {
                return;
            }
            BattleField.BattleInfo.AddLog($"{m_Unit.GetName()}  进入幕后", LogLevel.DEV, false, false);
            Clear();
            InBehind = true;
            CheckNum = checkNum;
            m_Unit.TeamData?.RefreshBehindData(m_Unit.Id, true);
            m_Unit.BarComponent?.ShowBar(false);
            m_Unit.AddCanSelect();
            m_CanSelectValue++;
        }

        public void ExitBehind()
        {
            if (!InBehind)
            {
                return;
            }
            InBehind = false;
            BattleField.BattleInfo.AddLog($"{m_Unit.GetName()}  离开幕后", LogLevel.DEV, false, false);
            Clear();
            m_Unit.TeamData?.RefreshBehindData(m_Unit.Id, false);
            if (m_CanSelectValue > 0)
            {
                // Passes the negative of the recorded count.
                m_Unit.ReleaseCanSelect(-m_CanSelectValue);
                m_CanSelectValue = 0;
            }
            if (m_ExitAction != null)
            {
                // Cleared after it runs, so the exit action fires at most once.
                m_ExitAction();
                m_ExitAction = null;
            }
            m_Unit.BarComponent?.ShowBar(true);
        }
    }
}
