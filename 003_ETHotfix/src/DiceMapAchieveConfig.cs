/*
 * Holds one dice-map achievement row: a Group, Level, Type and Args, plus up to three bonus id and
 * amount pairs. The row is loaded lazily the first time any property is read.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class DiceMapAchieveConfig : IConfig
    {
        protected Int32 m_Group;

        protected Int32 m_Level;

        protected Int32 m_Type;

        protected Int32 m_Args;

        protected Int32 m_BonusId1;

        protected Int32 m_BonusNum1;

        protected Int32 m_BonusId2;

        protected Int32 m_BonusNum2;

        protected Int32 m_BonusId3;

        protected Int32 m_BonusNum3;

        public Int32 Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }

        public Int32 Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }

        public Int32 Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }

        public Int32 Args { get { Initialize(); return m_Args; } protected set { m_Args = value; } }

        public Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public Int32 BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }

        public Int32 BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }

        public Int32 BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }

        public Int32 BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        /// <summary>
        /// Setting m_HasBonus to true turns on the base bonus handling for these rows.
        /// </summary>
        public DiceMapAchieveConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// All ten fields are read once in this order. Later calls return false and keep the cached
        /// values.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

            Group = QueryInt("Group");
            Level = QueryInt("Level");
            Type = QueryInt("Type");
            Args = QueryInt("Args");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");

            return base.Initialize();
        }
    }
}
