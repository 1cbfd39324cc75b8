/*
 * Declares the category for the ResonateCostConfig file and its row type, which carries three
 * pairs of int columns: GuardCost/GuardDiamond, ChargerCost/ChargerDiamond and
 * HeroCost/HeroDiamond. The category exposes itself through the static Instance once EndInit has
 * run. Each row fills its fields on the first getter call, through Initialize.
 */
using System;
using ETModel;
namespace ETHotfix
{
    using Fix64 = System.Int64;
    using Fix64Vec2 = ETModel.fntVector2;
    using Fix64Vec3 = ETModel.fntVector3;
    using Fix64Quaternion = ETModel.fntQuaternion;        
    [ConfigAttribute((int)AppType.ClientH | (int)AppType.ClientM | (int)AppType.ClientH | (int)AppType.Robot | (int)AppType.GameServer)]
    public class ResonateCostConfigCategory: ACategory<ResonateCostConfig>
    {
	    public static ResonateCostConfigCategory Instance;

	    public override Type ConfigType => typeof (ResonateCostConfig);

        public override string ConfigFile => "ResonateCostConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // Because this assignment comes after base.EndInit, Instance is never set to a
	        // category whose base setup has not finished.
	        Instance = this;
	    }
    }

    public class ResonateCostConfig : IConfig // 共鸣
    {
        protected int m_GuardCost;

        protected int m_GuardDiamond;

        protected int m_ChargerCost;

        protected int m_ChargerDiamond;

        protected int m_HeroCost;

        protected int m_HeroDiamond;

        /// <summary>
        /// Every getter runs Initialize first, so the first read of any single cost fills all six
        /// fields.
        /// </summary>
        public int GuardCost { get { Initialize(); return m_GuardCost; } protected set { m_GuardCost = value; } }

        public int GuardDiamond { get { Initialize(); return m_GuardDiamond; } protected set { m_GuardDiamond = value; } }

        public int ChargerCost { get { Initialize(); return m_ChargerCost; } protected set { m_ChargerCost = value; } }

        public int ChargerDiamond { get { Initialize(); return m_ChargerDiamond; } protected set { m_ChargerDiamond = value; } }

        public int HeroCost { get { Initialize(); return m_HeroCost; } protected set { m_HeroCost = value; } }

        public int HeroDiamond { get { Initialize(); return m_HeroDiamond; } protected set { m_HeroDiamond = value; } }

        /// <summary>
        /// m_HasBonus is false for this row type.
        /// </summary>
        public ResonateCostConfig() { m_HasBonus = false; }

        public override bool Initialize()
        {
            // The protected setters below write the fields directly and do not call Initialize, so
            // assigning through them here cannot re-enter this method.
            if (m_Initialized) return false;

            GuardCost = base.QueryInt("GuardCost");

            GuardDiamond = base.QueryInt("GuardDiamond");

            ChargerCost = base.QueryInt("ChargerCost");

            ChargerDiamond = base.QueryInt("ChargerDiamond");

            HeroCost = base.QueryInt("HeroCost");

            HeroDiamond = base.QueryInt("HeroDiamond");

            return base.Initialize();
}
    }
}
