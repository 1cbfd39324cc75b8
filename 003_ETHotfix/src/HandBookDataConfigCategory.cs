/*
 * Loads the handbook table. In OnInitialized it picks out the row whose AnimId is 201 and maps
 * each non-zero AnimId to a row as a slot key. Reward lookup builds pooled HandBookRewordInfo
 * entries from a row's second reward columns, and slot checks compare the player's handbook level
 * against the mapped row's Id.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class HandBookDataConfigCategory : ACategory<HandBookDataConfig>
	{
        private HandBookDataConfig m_UnlockLeader;
        private Dictionary<int, HandBookDataConfig> m_SoltDic;

		public static HandBookDataConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_SoltDic = new Dictionary<int, HandBookDataConfig>();
            dict.Foreach((key, value) => {
                // If several rows carry AnimId 201, the last one visited wins, whereas the slot
                // map keeps the first row for each AnimId.
                if (value.AnimId == 201) m_UnlockLeader = value;
                if (value.AnimId != 0)
                {
                    if (!m_SoltDic.ContainsKey(value.AnimId)) { m_SoltDic.Add(value.AnimId, value); }
                }
            });
        }
        /// <summary>
        /// 获取奖励
        /// </summary>
        /// <param name="id">赏图等级表id</param>
        /// <returns></returns>
        public List<HandBookRewordInfo> GetRewordInfos(int id)
        {
            List<HandBookRewordInfo> handBookRewordInfos = new List<HandBookRewordInfo>();
            HandBookDataConfig handBookDataConfig = HandBookDataConfigCategory.Instance.Get(id);
            // Only the second reward column becomes an entry, and only when its type is non-zero;
            // otherwise the list comes back empty.
            if (handBookDataConfig.RewordType2 != 0)
            {
                handBookRewordInfos.Add(HandBookRewordInfo.Create(handBookDataConfig.RewordType2, "", id, handBookDataConfig.Value2[0], handBookDataConfig.Value2[1]));
            }
            return handBookRewordInfos;
        }

        public HandBookDataConfig GetUnlockLeaderConfig()
        {
            return m_UnlockLeader;
        }

        /// <summary>
        /// 是否解锁站位
        /// </summary>
        /// <param name="slotId"></param>
        /// <returns></returns>

        public bool IsUnlockSlot(int slotId,Player player)
        {
            if (m_SoltDic.ContainsKey(slotId))
            {
                // A slot opens once the handbook level reaches the mapped row's Id. If AnimId 3
                // maps to the row with Id 5, levels 5 and above unlock slot 3, and a slot with no
                // mapped row stays locked.
                return player.Profile.HandBookLevel >= m_SoltDic[slotId].Id;
            }
            return false;
        }

        public override System.Type ConfigType { get { return typeof(HandBookDataConfig); } }
        public override string ConfigFile { get { return "HandBookDataConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
