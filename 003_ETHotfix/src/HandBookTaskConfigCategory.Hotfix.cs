/*
 * Indexes HandBookTaskConfig rows by DataId when the category initializes, keeping both the rows
 * and their Type values for each DataId. GetConfig finds one row by DataId and Type. GetRewords
 * filters a DataId's rows through TaskPoolConfigCategory.HideInReview for the given player.
 * IsComplete and GetCompleteNum check those filtered rows against the role's
 * RecordType.HandBookTask records, and IsTaskConform tests a Type against the stored list. Only
 * GetConfig guards against the maps not being built yet; the other lookups assume OnInitialized
 * has run.
 */
using ETModel;
using System.Collections.Generic;
namespace ETHotfix
{
    public partial class HandBookTaskConfigCategory
    {
        /// <summary>
        /// 某个图鉴对应的任务
        /// </summary>
        private Dictionary<int, List<HandBookTaskConfig>> m_AllDatas;
        /// <summary>
        /// 某个图鉴对应的任务类型
        /// </summary>
        private Dictionary<int, List<int>> m_AllDTyps;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_AllDatas = new Dictionary<int, List<HandBookTaskConfig>>();
            m_AllDTyps = new Dictionary<int, List<int>>();
            dict.Foreach(delegate (int key, HandBookTaskConfig value)
            {
                if (!m_AllDatas.ContainsKey(value.DataId))
                {
                    m_AllDatas.Add(value.DataId, new List<HandBookTaskConfig>());
                }
                m_AllDatas[value.DataId].Add(value);
                if (!m_AllDTyps.ContainsKey(value.DataId))
                {
                    m_AllDTyps.Add(value.DataId, new List<int>());
                }
                // Types are appended for each row, so a Type used by two rows of one DataId
                // appears twice. The Contains check in IsTaskConform is unaffected by this.
                m_AllDTyps[value.DataId].Add(value.Type);
            });
        }
        public HandBookTaskConfig GetConfig(int dataId, int type)
        {
            if (m_AllDatas == null || !m_AllDatas.ContainsKey(dataId))
            {
                return null;
            }
            List<HandBookTaskConfig> list = m_AllDatas[dataId];
            // Returns the first row in list order whose Type matches, or null when none does.
            for (int i = 0; i < list.Count; i++)
            {
                HandBookTaskConfig tmp = list[i];
                if (tmp.Type == type)
                {
                    return tmp;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取当前图鉴任务
        /// </summary>
        public List<HandBookTaskConfig> GetRewords(Player player, int dataId)
        {
            // Returns null for an unknown DataId, but returns an empty list when every row is
            // hidden for this player.
            if (!m_AllDatas.ContainsKey(dataId))
            {
                return null;
            }
            List<HandBookTaskConfig> config = m_AllDatas[dataId];
            List<HandBookTaskConfig> list = new List<HandBookTaskConfig>();
            for (int i = 0; i < config.Count; ++i)
            {
                HandBookTaskConfig da = config[i];
                if (TaskPoolConfigCategory.Instance.HideInReview(player, da.Type))
                {
                    continue;
                }
                list.Add(da);
            }
            return list;
        }
        /// <summary>
        /// 某个任务是否在整个图鉴里
        /// </summary>
        public bool IsTaskConform(int dataId, int taskId)
        {
            if (!m_AllDTyps.ContainsKey(dataId))
            {
                return false;
            }
            return m_AllDTyps[dataId].Contains(taskId);
        }
        /// <summary>
        /// 某个图鉴领取奖励里是否全部完成并领取
        /// </summary>
        public bool IsComplete(Role role, int dataId)
        {
            // An unknown DataId counts as incomplete. If every row is hidden, however, the loop
            // sees an empty list and the method returns true.
            List<HandBookTaskConfig> config = GetRewords(role.Player, dataId);
            if (config == null)
            {
                return false;
            }
            foreach (var tmp in config)
            {
                if (!role.HasRecord(RecordType.HandBookTask, tmp.Id))
                {
                    return false;
                }
            }
            return true;
        }
        public int GetCompleteNum(int dataId, Role role)
        {
            int complete = 0;
            // Counts only rows visible to the player. If one of three rows is hidden and both
            // visible rows are recorded, the result is 2.
            List<HandBookTaskConfig> config = GetRewords(role.Player, dataId);
            if (config != null)
            {
                foreach (var tmp in config)
                {
                    if (role.HasRecord(RecordType.HandBookTask, tmp.Id))
                    {
                        complete++;
                    }
                }
            }
            return complete;
        }
    }
}
