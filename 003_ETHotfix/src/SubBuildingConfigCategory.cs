/*
 * Maps each enabled sub building Type to its Place, and GetMainPlace returns that Place for a
 * given unlock kind. Instance is assigned in EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SubBuildingConfigCategory : ACategory<SubBuildingConfig>
    {
        Dictionary<int, int> m_Records;

        public static SubBuildingConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Records = new Dictionary<int, int>();

            dict.Foreach((key, value) =>
            {
                if (value.Disable)
                {
                    return;
                }
                // Uses assignment rather than Add, so a later enabled row with the same Type
                // replaces the earlier Place.
                m_Records[value.Type] = value.Place;
            });
        }
        public int GetMainPlace(int unlockKind)
        {
            // unlockKind 37 gets 0 before any lookup, even when a row maps it.
            if(unlockKind == 37)
            {
                return 0;
            }
            if (m_Records.TryGetValue(unlockKind, out var value))
            {
                return value;
            }
            // An unmapped kind also yields 0, the same result as a row whose Place is 0.
            return 0;
        }
        public override Type ConfigType
        {
            get { return typeof(SubBuildingConfig); }
        }
        public override string ConfigFile
        {
            get { return "SubBuildingConfig"; }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
