/*
 * Category for GiftPackFirstFailConfig rows, marked with a Config attribute. Its overrides name
 * the row type and resource path, and EndInit sets the static Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackFirstFailConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackFirstFailConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackFirstFailConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackFirstFailConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
