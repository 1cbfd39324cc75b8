/*
 * Registers the SecretMapInfoConfig file as a category and defines its row type. Each row holds
 * two string columns, MapImage and InfoImage, which QueryString reads on first access.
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
    public class SecretMapInfoConfigCategory: ACategory<SecretMapInfoConfig>
    {
	    public static SecretMapInfoConfigCategory Instance;

	    public override Type ConfigType => typeof (SecretMapInfoConfig);

        public override string ConfigFile => "SecretMapInfoConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // Assigned after base.EndInit completes, so Instance is null until then.
	        Instance = this;
	    }
    }

    public class SecretMapInfoConfig : IConfig // 地图导览
    {
        protected string m_MapImage;

        protected string m_InfoImage;

        public string MapImage { get { Initialize(); return m_MapImage; } protected set { m_MapImage = value; } }

        public string InfoImage { get { Initialize(); return m_InfoImage; } protected set { m_InfoImage = value; } }

        public SecretMapInfoConfig() { m_HasBonus = false; }

        public override bool Initialize()
        {
            // After the first load, both strings are returned from their fields without another
            // QueryString call.
            if (m_Initialized) return false;

            MapImage = base.QueryString("MapImage");

            InfoImage = base.QueryString("InfoImage");

            return base.Initialize();
}
    }
}
