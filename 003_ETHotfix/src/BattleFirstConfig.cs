/*
 * Defines a table whose rows pair an int Power with a Fix64 Percent, loaded for client, server and
 * robot app types. The category publishes itself as Instance after EndInit, and each row reads
 * both columns the first time either getter is called.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class BattleFirstConfigCategory : ETModel.ACategory<BattleFirstConfig>
    {
        public static BattleFirstConfigCategory Instance;

        public override Type ConfigType => typeof(BattleFirstConfig);
        public override string ConfigFile => "BattleFirstConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class BattleFirstConfig : ETModel.IConfig
    {
        protected int m_Power;
        protected Fix64 m_Percent;

        public int Power { get { Initialize(); return m_Power; } protected set { m_Power = value; } }
        public Fix64 Percent { get { Initialize(); return m_Percent; } protected set { m_Percent = value; } }

        public BattleFirstConfig()
        {
            // This row reads no bonus columns, which matches the false flag.
            m_HasBonus = false;
        }
        
        public override bool Initialize()
        {
            if (m_Initialized == true)
                return false;

            Power = QueryInt("Power");
            Percent = QueryFix64("Percent");

            return base.Initialize();
        }
    }
}
