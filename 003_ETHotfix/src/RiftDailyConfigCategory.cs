/*
 * Defines a rank-bonus table category and its row type. The category extends
 * RankGroupBonusConfigCategory and reads the file Theme/RiftDailyConfig. Each row is a
 * RankBonusConfig with Group, Min and Max plus up to three BonusId/BonusNum pairs. Group, Min and
 * Max override base properties, so code written against RankBonusConfig reads them through the
 * same lazy Initialize path as the bonus getters.
 */
using System;
using ETModel;
namespace ETHotfix
{
    using Fix64 = System.Int64;
    using Fix64Vec2 = ETModel.fntVector2;
    using Fix64Vec3 = ETModel.fntVector3;
    using Fix64Quaternion = ETModel.fntQuaternion;        
    /// <summary>
    /// The mask here is an integer literal rather than OR-ed AppType names.
    /// </summary>
    [ConfigAttribute(1073742080)]
    public class RiftDailyConfigCategory: RankGroupBonusConfigCategory
    {
	    public static RiftDailyConfigCategory Instance;

	    public override Type ConfigType => typeof (RiftDailyConfig);

        /// <summary>
        /// The file name includes the Theme subfolder, written as a verbatim string.
        /// </summary>
        public override string ConfigFile => @"Theme/RiftDailyConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        Instance = this;
	    }
    }

    public class RiftDailyConfig : RankBonusConfig // 裂隙每日
    {
        protected int m_Group;

        protected int m_Max;

        protected int m_Min;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        /// <summary>
        /// Overrides a RankBonusConfig property, so access through the base type also triggers the
        /// lazy load.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }

        public override int Max { get { Initialize(); return m_Max; } protected set { m_Max = value; } }

        public override int Min { get { Initialize(); return m_Min; } protected set { m_Min = value; } }

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }

        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }

        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        /// <summary>
        /// m_HasBonus is true for every RiftDailyConfig, whether or not the BonusId columns hold
        /// values.
        /// </summary>
        public RiftDailyConfig() { m_HasBonus = true; }

        public override bool Initialize()
        {
            // Once the row is loaded, this early exit lets repeat getter calls return all nine
            // fields without querying again.
            if (m_Initialized) return false;

            Group = base.QueryInt("Group");

            Max = base.QueryInt("Max");

            Min = base.QueryInt("Min");

            BonusId1 = base.QueryInt("BonusId1");

            BonusNum1 = base.QueryInt("BonusNum1");

            BonusId2 = base.QueryInt("BonusId2");

            BonusNum2 = base.QueryInt("BonusNum2");

            BonusId3 = base.QueryInt("BonusId3");

            BonusNum3 = base.QueryInt("BonusNum3");

            return base.Initialize();
}
    }
}
