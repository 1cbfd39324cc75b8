/*
 * Category for GiftPackDateLevelConfig rows under a Config attribute. ConfigType and ConfigFile
 * supply the row type and resource path, and EndInit sets Instance after base.EndInit completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackDateLevelConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackDateLevelConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackDateLevelConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackDateLevelConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
