/*
 * Registers the ResonanceDustConfig file as a category and defines its row type. Each row holds
 * two int columns, LevelNeed and ItemNum, which are loaded together on the first property access.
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
    /// Passes the OR of the listed AppType flags to ConfigAttribute as a single int.
    /// </summary>
    [ConfigAttribute((int)AppType.ClientH | (int)AppType.ClientM | (int)AppType.ClientH | (int)AppType.Robot | (int)AppType.GameServer)]
    public class ResonanceDustConfigCategory: ACategory<ResonanceDustConfig>
    {
	    public static ResonanceDustConfigCategory Instance;

	    public override Type ConfigType => typeof (ResonanceDustConfig);

        public override string ConfigFile => "ResonanceDustConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // Instance is published only after base.EndInit returns, so it stays null until the
	        // category's base setup has finished. A later EndInit on another instance replaces it.
	        Instance = this;
	    }
    }

    public class ResonanceDustConfig : IConfig // 共鸣粉
    {
        protected int m_LevelNeed;

        protected int m_ItemNum;

        public int LevelNeed { get { Initialize(); return m_LevelNeed; } protected set { m_LevelNeed = value; } }

        public int ItemNum { get { Initialize(); return m_ItemNum; } protected set { m_ItemNum = value; } }

        public ResonanceDustConfig() { m_HasBonus = false; }

        public override bool Initialize()
        {
            if (m_Initialized) return false;

            LevelNeed = base.QueryInt("LevelNeed");

            ItemNum = base.QueryInt("ItemNum");

            return base.Initialize();
}
    }
}
