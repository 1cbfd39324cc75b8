using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// A unit's shields, one per shield buff (by buff id), each with what is left of it and the
    /// most it has held. Damage is taken by the oldest shield first.
    /// </summary>
    public class UnitShield
    {
        private readonly List<long> m_Order = new List<long>();
        private readonly Dictionary<long, int> m_Remain = new Dictionary<long, int>();
        private readonly Dictionary<long, int> m_Total = new Dictionary<long, int>();

        public int TotalRemainShield
        {
            get
            {
                int sum = 0;
                foreach (int value in m_Remain.Values)
                {
                    sum += value;
                }
                return sum;
            }
        }

        public int TotalShield
        {
            get
            {
                int sum = 0;
                foreach (int value in m_Total.Values)
                {
                    sum += value;
                }
                return sum;
            }
        }

        public int GetShield(long id)
        {
            return m_Remain.TryGetValue(id, out int value) ? value : 0;
        }

        /// <summary>Adds to the shield of that buff (a new one goes last in line).</summary>
        public void UpdateShields(long id, int value)
        {
            if (!m_Remain.ContainsKey(id))
            {
                m_Order.Add(id);
                m_Remain[id] = 0;
                m_Total[id] = 0;
            }
            m_Remain[id] += value;
            m_Total[id] += value;
        }

        /// <summary>Tops the shield up to the target value; returns what was added.</summary>
        public int FillTargetShield(long id, int target)
        {
            int add = target - GetShield(id);
            if (add <= 0)
            {
                return 0;
            }
            UpdateShields(id, add);
            return add;
        }

        /// <summary>Removes the shield; returns what was left of it.</summary>
        public int RemoveShield(long id)
        {
            int left = GetShield(id);
            m_Order.Remove(id);
            m_Remain.Remove(id);
            m_Total.Remove(id);
            return left;
        }

        public void ClearShields(SubUnit unit)
        {
            m_Order.Clear();
            m_Remain.Clear();
            m_Total.Clear();
        }

        /// <summary>
        /// An attacker holding a ShieldSteal buff takes the buff's Value percent of the shields
        /// left on unit, at most once per the buff's StealShieldInteval: that much is used up here
        /// and given to the attacker as the shared Shield buff, as StealShieldImpact grants a
        /// stolen shield. For example, 300 left and Value 50 moves 150.
        /// </summary>
        public void StealShields(SubUnit unit, SubUnit fromUnit)
        {
            BuffData steal = fromUnit.BuffComponent?.GetBuff(BuffType.ShieldSteal);
            if (steal == null)
            {
                return;
            }
            Fix64 now = unit.BattleField.FrameTimer.FixedTime;
            if (now < steal.LastFixValue)
            {
                return;
            }
            int num = (TotalRemainShield * steal.Value / Fix64.hundred).int_value;
            if (num <= 0)
            {
                return;
            }
            steal.LastFixValue = now + steal.Other.QueryFix64(UnitAttrField.StealShieldInteval);
            CostShield(num, unit, fromUnit, true, 0);
            BuffData shield = SingleComponent<BuffHelper>.Instance.Shield;
            shield.Id = unit.BattleField.IDGenerater.Get();
            shield.Value = num;
            SingleComponent<BuffHelper>.Instance.AddBuff(shield, fromUnit, fromUnit, false);
        }

        /// <summary>
        /// The damage left after the shields take what they can; with isCost false nothing is
        /// used up (a dry run). A used-up shield stays listed at zero until its buff removes it.
        /// </summary>
        public int CostShield(int damage, SubUnit unit, SubUnit fromUnit, bool isCost, long damageType)
        {
            for (int i = 0; i < m_Order.Count && damage > 0; i++)
            {
                long id = m_Order[i];
                int remain = m_Remain[id];
                int taken = remain < damage ? remain : damage;
                damage -= taken;
                if (isCost)
                {
                    m_Remain[id] = remain - taken;
                }
            }
            return damage;
        }
    }
}
