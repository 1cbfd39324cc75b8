/*
 * Defines a category for ShapeGuideConfig and its row type. Each row pairs Floor, Level, Time and
 * Drop with two bonus triples of ItemType, count and id. Every getter goes through Initialize, so
 * the first read of any field loads all ten columns at once and later reads return the stored
 * values.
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
    public class ShapeGuideConfigCategory: ACategory<ShapeGuideConfig>
    {
	    public static ShapeGuideConfigCategory Instance;

	    public override Type ConfigType => typeof (ShapeGuideConfig);

        /// <summary>
        /// This file name has no subfolder, unlike the other Shape tables in this set, which use
        /// the Shape/ prefix.
        /// </summary>
        public override string ConfigFile => "ShapeGuideConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        Instance = this;
	    }
    }

    public class ShapeGuideConfig : IConfig // 神器挑战功能介绍
    {
        protected int m_Floor;

        protected int m_Level;

        protected int m_Time;

        protected int m_Drop;

        protected ItemType m_BonusType1;

        protected int m_BonusNum1;

        protected int m_BonusId1;

        protected ItemType m_BonusType2;

        protected int m_BonusNum2;

        protected int m_BonusId2;

        public int Floor { get { Initialize(); return m_Floor; } protected set { m_Floor = value; } }

        public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }

        public int Time { get { Initialize(); return m_Time; } protected set { m_Time = value; } }

        public int Drop { get { Initialize(); return m_Drop; } protected set { m_Drop = value; } }

        public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public ItemType BonusType2 { get { Initialize(); return m_BonusType2; } protected set { m_BonusType2 = value; } }

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }

        /// <summary>
        /// The constructor marks these rows with m_HasBonus set to true.
        /// </summary>
        public ShapeGuideConfig() { m_HasBonus = true; }

        public override bool Initialize()
        {
            if (m_Initialized) return false;

            Floor = base.QueryInt("Floor");

            Level = base.QueryInt("Level");

            Time = base.QueryInt("Time");

            Drop = base.QueryInt("Drop");

            // Each bonus type column is parsed into ItemType, while the number and id that follow
            // are plain ints.
            BonusType1 = base.QueryEnum<ItemType>("BonusType1");

            BonusNum1 = base.QueryInt("BonusNum1");

            BonusId1 = base.QueryInt("BonusId1");

            BonusType2 = base.QueryEnum<ItemType>("BonusType2");

            BonusNum2 = base.QueryInt("BonusNum2");

            BonusId2 = base.QueryInt("BonusId2");

            return base.Initialize();
}
    }
}
