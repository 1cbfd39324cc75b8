/*
 * Serves EnemyGrowConfig rows by battle type and level. It loads each battle type's table part the
 * first time that type is asked for and caches it in m_PartConfigs.
 */
namespace ETHotfix
{
    using System;
    using ETModel;
    using System.Collections.Generic;

    [Config(-1073741568)]
    public class EnemyGrowConfigCategory : ACategory<EnemyGrowConfig>
    {
        private Dictionary<int, PartsConfig> m_PartConfigs;
        public static EnemyGrowConfigCategory Instance;
        protected override void OnInitialized()
        {
            // The cache starts empty; parts are added only inside GetConfig.
            m_PartConfigs = new Dictionary<int, PartsConfig>();
            base.OnInitialized();
        }

        public EnemyGrowConfig GetConfig(int battleType, int level)
        {
            // The lock makes the check-and-create below run for one caller at a time, so two calls
            // cannot each build a PartsConfig for the same type.
            lock (m_PartConfigs)
            {
                // PVP and PVPArena share the Pvt table, so both are rewritten to Pvt before the
                // cache lookup.
                if (battleType == (int)BattleType.PVP || battleType == (int)BattleType.PVPArena)
                {
                    battleType = (int)BattleType.Pvt;
                }
                if (!m_PartConfigs.ContainsKey(battleType))
                {
                    m_PartConfigs[battleType] = new PartsConfig();
                    var type = (BattleType)battleType;
                    // The part name joins the class name and the enum name; for example, Pvt gives
                    // "EnemyGrowConfig_Pvt".
                    m_PartConfigs[battleType].Init($"{nameof(EnemyGrowConfig)}_{type}", nameof(EnemyGrowConfig), 200);
                }
                return m_PartConfigs[battleType].Get<EnemyGrowConfig>(level);
            }
        }

        #region 实现接口
        public override Type ConfigType => typeof(EnemyGrowConfig);

        public override string ConfigFile => nameof(EnemyGrowConfig);
        #endregion

        public override void EndInit()
        {
            base.EndInit();
            EnemyGrowConfigCategory.Instance = this;
        }
    }
}
