/*
 * Registers the ladder shop table for the game server, with LadderShopConfig as its row type and
 * Shop/LadderShopConfig as its file. EndInit stores the finished category in the static Instance
 * for global access.
 */
using ETModel;

namespace ETHotfix
{
    [Config((int)(AppType.GameServer))]
    public class LadderShopConfigCategory : PlayShopConfigCategory
    {
        /// <summary>
        /// Only forwards to PlayShopConfigCategory; no extra index is built here.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        public static LadderShopConfigCategory Instance;

        public override System.Type ConfigType
        {
            get
            {
                return typeof(LadderShopConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Shop/LadderShopConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
