/*
 * Loads the castle stat table of Hp, Atk and Def rows and publishes it through the static Instance
 * once EndInit runs. Each row reads its three values on the first access to any of them.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(PreLoadType.Preload)]
    public class CastleLevelAttrConfigCategory : ACategory<CastleLevelAttrConfig>
    {
        private List<CastleLevelAttrConfig> m_Configs;

        public static CastleLevelAttrConfigCategory Instance;

        /// <summary>
        /// Runs the base initialization first so that dict is filled, then rebuilds m_Configs from
        /// scratch. The list follows dict's enumeration order.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Configs = new List<CastleLevelAttrConfig>();
            dict.Foreach((key, value) =>
            {
                m_Configs.Add(value);
            });
        }

        public override Type ConfigType { get { return typeof (CastleLevelAttrConfig); } }

        public override string ConfigFile { get { return "CastleLevelAttrConfig"; } }

        /// <summary>
        /// Instance is assigned only after base.EndInit returns, so code that reads Instance sees a
        /// category that has finished its base setup.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class CastleLevelAttrConfig : IConfig
    {
        protected Int32 m_Hp;

        protected Int32 m_Atk;

        protected Int32 m_Def;

        public Int32 Hp { get { Initialize(); return m_Hp; } protected set { m_Hp = value; } }

        public Int32 Atk { get { Initialize(); return m_Atk; } protected set { m_Atk = value; } }

        public Int32 Def { get { Initialize(); return m_Def; } protected set { m_Def = value; } }

        public CastleLevelAttrConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// The first call copies Hp, Atk and Def from the row data, and later calls return false
        /// straight away.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

            Hp = QueryInt("Hp");
            Atk = QueryInt("Atk");
            Def = QueryInt("Def");

            return base.Initialize();
        }
    }
}
