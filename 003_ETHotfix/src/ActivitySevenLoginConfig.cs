/*
 * A row type for the seven-day login activity that lazily reads No, Cond and one bonus id/count
 * pair. For the row with Id 1 it builds a final bonus list once, replacing each entry of type
 * ItemType.MinValue with one unit picked at random from CommonConfig.SevenLoginEquip. Every other
 * row returns its normal bonus list.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class ActivitySevenLoginConfig : ActivityConfig
    {
        /// <summary>
        /// Built on the first GetFinalBonusInfos call for Id 1 and kept afterwards, so the random
        /// pick stays fixed for the life of this instance.
        /// </summary>
        private List<BonusInfo> m_FinalBonus;

        protected int m_No;

        /// <summary>
        /// 该天数需累计达到两个时间段
        /// </summary>
        protected int m_Cond;

        protected int m_BonusId1;
        protected int m_BonusNum1;

        public override List<BonusInfo> GetFinalBonusInfos()
        {
            // Only the row with Id 1 gets the substitution; every other Id falls through to
            // GetBonusInfos.
            if (Id == 1)
            {
                if (m_FinalBonus == null)
                {
                    // Initialize runs first so that m_BonusList is built before the loop copies
                    // it.
                    Initialize();
                    m_FinalBonus = new List<BonusInfo>();
                    foreach (var info in m_BonusList)
                    {
                        // MinValue entries act as placeholders. Each one becomes one Unit built
                        // from equip[index]; for example, with 3 equipment ids, Next(3) picks
                        // index 0, 1 or 2.
                        if (info.Type == ItemType.MinValue)
                        {
                            var equip = CommonConfig.SevenLoginEquip;
                            var index = RandomX.I.Next(equip.Length);
                            m_FinalBonus.Add(BonusInfo.Build(ItemType.Unit, 1, equip[index]));
                        }
                        else
                        {
                            m_FinalBonus.Add(info);
                        }
                    }
                }
                return m_FinalBonus;
            }

            return GetBonusInfos();
        }

        public override int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set
            {
                m_No = value;
            }
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set
            {
                m_BonusId1 = value;
            }
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }

        /// <summary>
        /// Marks the row as carrying bonuses, so the base bonus building fills m_BonusList.
        /// </summary>
        public ActivitySevenLoginConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false on repeat calls. The first call reads No, Cond, BonusId1 and BonusNum1,
        /// then defers to the base.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            return base.Initialize();
        }
    }
}
