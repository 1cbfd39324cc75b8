/*
 * Registers the SecretMapArchieveConfig file as a category and defines its row type. Each row
 * holds Chapter, FinishValue and an int-array Rewards column, all filled on the first getter call.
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
    public class SecretMapArchieveConfigCategory: ACategory<SecretMapArchieveConfig>
    {
	    public static SecretMapArchieveConfigCategory Instance;

	    public override Type ConfigType => typeof (SecretMapArchieveConfig);

        public override string ConfigFile => "SecretMapArchieveConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // Instance is assigned only after base.EndInit has returned, so it is null before
	        // then.
	        Instance = this;
	    }
    }

    public class SecretMapArchieveConfig : IConfig // 书架
    {
        protected int m_Chapter;

        protected int m_FinishValue;

        protected int[] m_Rewards;

        public int Chapter { get { Initialize(); return m_Chapter; } protected set { m_Chapter = value; } }

        public int FinishValue { get { Initialize(); return m_FinishValue; } protected set { m_FinishValue = value; } }

        /// <summary>
        /// Returns the array reference held in m_Rewards itself, so a caller that changes its
        /// elements changes the row's stored data.
        /// </summary>
        public int[] Rewards { get { Initialize(); return m_Rewards; } protected set { m_Rewards = value; } }

        public SecretMapArchieveConfig() { m_HasBonus = false; }

        public override bool Initialize()
        {
            if (m_Initialized) return false;

            Chapter = base.QueryInt("Chapter");

            FinishValue = base.QueryInt("FinishValue");

            // Rewards is read with QueryIntArrayS, which yields an int array from this one column
            // rather than a single value.
            Rewards = base.QueryIntArrayS("Rewards");

            return base.Initialize();
}
    }
}
