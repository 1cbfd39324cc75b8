/*
 * Registers Shape/ShapeScoreConfig as a category and defines its row type. Each row holds a Score
 * value and one bonus, given as an ItemType, a count and an id, all loaded together on the first
 * getter access.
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
    public class ShapeScoreConfigCategory: ACategory<ShapeScoreConfig>
    {
	    public static ShapeScoreConfigCategory Instance;

	    public override Type ConfigType => typeof (ShapeScoreConfig);

        public override string ConfigFile => @"Shape/ShapeScoreConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // Instance is written after base.EndInit, so it is null until this category's setup
	        // has finished.
	        Instance = this;
	    }
    }

    public class ShapeScoreConfig : IConfig
    {
        protected int m_Score;

        protected ItemType m_BonusType1;

        protected int m_BonusNum1;

        protected int m_BonusId1;

        public int Score { get { Initialize(); return m_Score; } protected set { m_Score = value; } }

        public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        /// <summary>
        /// Sets the inherited m_HasBonus to true for all rows of this type.
        /// </summary>
        public ShapeScoreConfig() { m_HasBonus = true; }

        public override bool Initialize()
        {
            // For example, reading Score first loads all four columns, and a later read of
            // BonusId1 stops here and returns m_BonusId1.
            if (m_Initialized) return false;

            Score = base.QueryInt("Score");

            BonusType1 = base.QueryEnum<ItemType>("BonusType1");

            BonusNum1 = base.QueryInt("BonusNum1");

            BonusId1 = base.QueryInt("BonusId1");

            return base.Initialize();
}
    }
}
