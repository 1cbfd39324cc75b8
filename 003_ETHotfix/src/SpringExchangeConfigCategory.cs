/*
 * Declares a ThemeConfigCategory for the file Theme/SpringExchangeConfig, whose rows are of type
 * SpringExchangeConfig. The category publishes itself as the static Instance once EndInit has run.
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
    public class SpringExchangeConfigCategory: ThemeConfigCategory
    {
	    public static SpringExchangeConfigCategory Instance;

	    public override Type ConfigType => typeof (SpringExchangeConfig);

        public override string ConfigFile => @"Theme/SpringExchangeConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // Set after base.EndInit, so Instance is null before that point and is replaced if
	        // another instance later runs EndInit.
	        Instance = this;
	    }
    }
}
