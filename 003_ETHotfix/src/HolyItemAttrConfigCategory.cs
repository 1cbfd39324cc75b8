/*
 * Loads holy item attribute rows and exposes them as the public HolyItemAttrs dictionary.
 * HolyItemConfigCategory reads that dictionary through Instance during its own initialization, so
 * this category's EndInit must run first.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class HolyItemAttrConfigCategory : ACategory<HolyItemAttrConfig>
    {
        public readonly Dictionary<int, HolyItemAttrConfig> HolyItemAttrs = new Dictionary<int, HolyItemAttrConfig>();

        public static HolyItemAttrConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Clearing instead of replacing keeps the same dictionary object, so a reference held
            // elsewhere stays current, and repeated initialization does not hit duplicate keys on
            // Add.
            this.HolyItemAttrs.Clear();
            base.dict.Foreach<int, HolyItemAttrConfig>(delegate (int key, HolyItemAttrConfig value)
            {
                this.HolyItemAttrs.Add(key, value);
            });
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(HolyItemAttrConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "HolyItem/HolyItemAttrConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
