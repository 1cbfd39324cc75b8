/*
 * Category for GiftPackDroneConfig rows. ConfigType and ConfigFile give the row type and resource
 * path, and EndInit publishes this object as Instance once base.EndInit finishes.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackDroneConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackDroneConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackDroneConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackDroneConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
