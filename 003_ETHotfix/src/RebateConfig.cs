/*
 * Loads rebate rows from config and indexes them by account. After the base category initializes,
 * OnInitialized copies every row into a dictionary keyed by Account. EndInit then publishes the
 * category through the static Instance for GetConfig lookups. Each RebateConfig row loads its
 * columns lazily on first property access.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(4095)]
    public class RebateConfigCategory : ACategory<RebateConfig>
    {
        private Dictionary<string, RebateConfig> m_Configs;
        public static RebateConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Sized to the base Count. Dictionary.Add throws if two rows share an Account.
            m_Configs = new Dictionary<string, RebateConfig>(Count);
            foreach (var config in dict.Values)
            {
                m_Configs.Add(config.Account, config);
            }
        }

        /// <summary>
        /// Returns null for an unknown account. It needs OnInitialized to have built m_Configs
        /// first.
        /// </summary>
        public RebateConfig GetConfig(string account)
        {
            if (m_Configs.TryGetValue(account, out var config))
                return config;
            return null;
        }

        public override System.Type ConfigType => typeof(RebateConfig);

        public override string ConfigFile => "Cluster/Config/RebateConfig";

        public override void EndInit()
        {
            base.EndInit();
            // Instance is assigned only after base.EndInit has completed.
            Instance = this;
        }
    }

    public class RebateConfig : IConfig
    {
        protected string m_Account;
        protected int m_Charged;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;

        private static Dictionary<int, (int, int)> s_Dists = new Dictionary<int, (int, int)>
        {
            {1, (1, 50) },
            {2, (1, 50) },
        };

        /// <summary>
        /// Groups 1 and 2 give true; any other group, for example 3, gives false.
        /// </summary>
        public static bool IsDistSupport(int group, int no)
        {
            if (!s_Dists.TryGetValue(group, out var range))
                return false;
            return true;
        }

        public string Account { get { Initialize(); return m_Account; } protected set => m_Account = value; }
        public int Charged { get { Initialize(); return m_Charged; } protected set => m_Charged = value; }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }

        public RebateConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Uses the same lazy pattern as MailConfig: a second call returns false without reading
        /// the columns again.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Account = QueryString("Account");
            Charged = QueryInt("Charged");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");

            return base.Initialize();
        }
    }
}
