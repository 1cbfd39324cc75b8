/*
 * Defines a table of rows that each hold an int Type, a string Key and two floats, Value and
 * Score. The category exposes itself as Instance after base.EndInit, and each row loads all four
 * columns the first time any getter runs.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class BossRiseBattleBurdenConfigCategory : ETModel.ACategory<BossRiseBattleBurdenConfig>
    {
        public static BossRiseBattleBurdenConfigCategory Instance;

        public override Type ConfigType => typeof(BossRiseBattleBurdenConfig);
        public override string ConfigFile => "BossRiseBattleBurdenConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class BossRiseBattleBurdenConfig : ETModel.IConfig
    {
        protected int m_Type;
        protected string m_Key;
        /// <summary>
        /// Value and Score are floats read with QueryFloat, not Fix64 as in the attribute table, so
        /// arithmetic on them follows float rounding.
        /// </summary>
        protected float m_Value;
        protected float m_Score;

        public int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
        public string Key { get { Initialize(); return m_Key; } protected set { m_Key = value; } }
        public float Value { get { Initialize(); return m_Value; } protected set { m_Value = value; } }
        public float Score { get { Initialize(); return m_Score; } protected set { m_Score = value; } }

        public BossRiseBattleBurdenConfig()
        {
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized == true)
                return false;

            Type = QueryInt("Type");
            Key = QueryString("Key");
            Value = QueryFloat("Value");
            Score = QueryFloat("Score");

            return base.Initialize();
        }
    }
}
