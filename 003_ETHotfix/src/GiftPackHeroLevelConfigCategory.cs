/*
 * Category for GiftPackHeroLevelConfig rows. ConfigType and ConfigFile name the row type and
 * resource path, and EndInit stores this object as Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackHeroLevelConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackHeroLevelConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackHeroLevelConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackHeroLevelConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
