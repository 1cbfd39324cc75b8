/*
 * Loads the task pool table and splits it into daily rows and all other rows. It also answers
 * whether a task should be hidden for a player in review mode, by handing the row's UnlockId to
 * UnlockHelper.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(ConfigSection.StaticConfig)]
    public class TaskPoolConfigCategory : ACategory<TaskPoolConfig>
    {
        private Dictionary<int, TaskPoolConfig> m_DailyTasks;
        private Dictionary<int, TaskPoolConfig> m_HistoryTasks;
        public static TaskPoolConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_DailyTasks = new Dictionary<int, TaskPoolConfig>();
            m_HistoryTasks = new Dictionary<int, TaskPoolConfig>();
            // Each row goes into exactly one map: IsDaily rows into m_DailyTasks, and every other
            // row, weekly ids included, into m_HistoryTasks. Keys are the ids from dict, so Add
            // cannot hit a duplicate.
            foreach (var item in dict)
            {
                if (item.Value.IsDaily)
                {
                    m_DailyTasks.Add(item.Key, item.Value);
                }
                else
                {
                    m_HistoryTasks.Add(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// Returns the internal map itself, as does GetHistoryTasks.
        /// </summary>
        public Dictionary<int, TaskPoolConfig> GetDailyTasks()
        {
            return m_DailyTasks;
        }
        public Dictionary<int, TaskPoolConfig> GetHistoryTasks()
        {
            return m_HistoryTasks;
        }

        public bool HideInReview(Player player, int id)
        {
            return HideInReview(id, player.IsInReviewHide);
        }

        /// <summary>
        /// An id with no pool row is treated as hidden.
        /// </summary>
        private bool HideInReview(int id, bool hideInReview)
        {
            var config = Get(id);
            if (config == null)
                return true;

            return ETModel.SingleComponent<UnlockHelper>.Instance.HideInReview(config.UnlockId, hideInReview);
        }

        public override Type ConfigType => typeof(TaskPoolConfig);
        public override string ConfigFile => "TaskPoolConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
