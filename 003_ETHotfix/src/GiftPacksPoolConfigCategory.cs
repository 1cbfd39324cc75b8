/*
 * Groups pool rows by Type when the table is initialised. GetDatas then builds, for one type, a
 * new list of the rows a player currently qualifies for.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class GiftPacksPoolConfigCategory : ACategory<GiftPacksPoolConfig>
	{
		protected Dictionary<int, List<GiftPacksPoolConfig>> m_Type2List;

		public static GiftPacksPoolConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Type2List = new Dictionary<int, List<GiftPacksPoolConfig>>();
            foreach (var data in dict)
            {
                // Files each row under its Type key through the list-valued Add helper, so one
                // type can hold many rows.
                m_Type2List.Add(data.Value.Type, data.Value);
            }
        }

        public List<GiftPacksPoolConfig> GetDatas(int type, Player player)
        {
            var list = new List<GiftPacksPoolConfig>();
            foreach(var config in m_Type2List.Get(type))
            {
                // A row passes when the player level is at least LevelLimit and, if UnlockKind is
                // non-zero, the player has that kind unlocked. For example, LevelLimit 10 is met
                // at level 10 but not at level 9.
                if (player.Level >= config.LevelLimit)
                {
                    if (config.UnlockKind == 0 || player.IsUnlock(config.UnlockKind))
                    {
                        list.Add(config);
                    }
                }
            }
            return list;
        }

        public override System.Type ConfigType { get { return typeof(GiftPacksPoolConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPacksPoolConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
