/*
 * Resonance level configs keyed by level id. OnInitialized also builds an index from each slot to
 * the lowest level that uses it.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class HolyItemResonanceLvConfigCategory : ACategory<HolyItemResonanceLvConfig>
    {
        /// <summary>
        /// Maps each slot to the smallest config id carrying that slot; if ids 5 and 3 both use
        /// slot 2, the entry is 3.
        /// </summary>
        private Dictionary<int, int> m_SlotMinLv = new Dictionary<int, int>();

        public static HolyItemResonanceLvConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            base.dict.Foreach(delegate (int k, HolyItemResonanceLvConfig v)
            {
                bool flag = this.m_SlotMinLv.ContainsKey(v.Slot);
                if (flag)
                {
                    this.m_SlotMinLv[v.Slot] = Math.Min(this.m_SlotMinLv[v.Slot], v.Id);
                }
                else
                {
                    this.m_SlotMinLv.Add(v.Slot, v.Id);
                }
            });
        }

        /// <summary>
        /// Lowest level for the slot, or 0 when no config uses that slot.
        /// </summary>
        public int GetMinLvBySlot(int slot)
        {
            int result;
            bool flag = this.m_SlotMinLv.TryGetValue(slot, out result);
            if (flag)
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Stat bonuses of one level. An unknown level gets a fresh empty dictionary, and a known
        /// one returns the config's cached dictionary.
        /// </summary>
        public Dictionary<string, Fix64> GetAttrs(int level)
        {
            HolyItemResonanceLvConfig holyItemResonanceLvConfig = base.Get(level);
            bool flag = holyItemResonanceLvConfig != null;
            Dictionary<string, Fix64> result;
            if (flag)
            {
                result = holyItemResonanceLvConfig.GetAttrs();
            }
            else
            {
                result = new Dictionary<string, Fix64>();
            }
            return result;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(HolyItemResonanceLvConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "HolyItem/HolyItemResonanceLvConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
