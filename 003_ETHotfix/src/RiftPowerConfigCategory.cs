/*
 * Registers the RiftPowerConfig file as a category and defines its row type with two int columns,
 * Power and Level. Initialize loads both together the first time either getter is read.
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
    public class RiftPowerConfigCategory: ACategory<RiftPowerConfig>
    {
	    public static RiftPowerConfigCategory Instance;

	    public override Type ConfigType => typeof (RiftPowerConfig);

        public override string ConfigFile => "RiftPowerConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // Set last, so Instance is null before this category's EndInit and afterwards refers
	        // to the most recent category to complete it.
	        Instance = this;
	    }
    }

    public class RiftPowerConfig : IConfig // 裂隙体力
    {
        protected int m_Power;

        protected int m_Level;

        public int Power { get { Initialize(); return m_Power; } protected set { m_Power = value; } }

        public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }

        public RiftPowerConfig() { m_HasBonus = false; }

        public override bool Initialize()
        {
            // Once loaded, this returns false and skips both queries.
            if (m_Initialized) return false;

            Power = base.QueryInt("Power");

            Level = base.QueryInt("Level");

            return base.Initialize();
}
    }
}
