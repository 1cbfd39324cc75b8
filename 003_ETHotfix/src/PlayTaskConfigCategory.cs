/*
 * Indexes the loaded play-task rows two ways after base initialization: by task id to the list of
 * its level rows, and by group to the distinct task ids in that group. Level n of a task is the
 * nth row for that task id in the order dict enumerates them. GetCategory finds a category by its
 * type name through the config component. The lookups here back the virtual task-state methods in
 * the other part of the class.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 玩法任务类型
    /// </summary>
    public partial class PlayTaskConfigCategory : ACategory<PlayTaskConfig>
    {
        /// <summary>
        /// 任务ID => 等级任务
        /// 任务Id是同一种任务的不同称号 等级相同
        /// </summary>
        protected Dictionary<int, List<PlayTaskConfig>> m_TaskId2List;

        /// <summary>
        /// 普通任务向上的分组集合
        /// </summary>
        protected Dictionary<int, List<int>> m_Group2List;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_TaskId2List = new Dictionary<int, List<PlayTaskConfig>>();
            m_Group2List = new Dictionary<int, List<int>>();

            foreach (var kv in dict)
            {
                int taskId = kv.Value.TaskId;

                // Rows are appended in enumeration order, and that order is what turns a row's
                // list position into its level number.
                if (!m_TaskId2List.ContainsKey(taskId)) m_TaskId2List[taskId] = new List<PlayTaskConfig>();
                m_TaskId2List[taskId].Add(kv.Value);

                var group = kv.Value.Group;
                if (!m_Group2List.TryGetValue(group, out var list))
                {
                    list = new List<int>();
                    m_Group2List.Add(group, list);
                }

                // Each task has one row per level, so the Contains check keeps a task id only once
                // per group.
                if (!list.Contains(taskId)) list.Add(taskId);
            }
        }

        /// <summary>
        /// Logs an error and returns null when no category is registered under the given type name.
        /// </summary>
        public static PlayTaskConfigCategory GetCategory(string type)
        {
            var ret = ConfigComponentHelper.GetCategory<PlayTaskConfigCategory>(SingleComponent<ConfigComponent>.Instance, type);
            if (ret == null)
            {
                Log.Error("尝试打开不存在的玩法任务类型：" + type);
                return null;
            }

            return ret;
        }

        /// <summary>
        /// 获取组分任务组Id列表
        /// </summary>
        public List<int> GetTaskIds(int group)
        {
            return m_Group2List.GetValue(group);
        }

        /// <summary>
        /// Every task id of the category, in the order their first rows were read.
        /// </summary>
        public List<int> GetTaskIds()
        {
            return new List<int>(m_TaskId2List.Keys);
        }

        /// <summary>
        /// 获取某任务组下的所有等级任务
        /// </summary>
        public List<PlayTaskConfig> GetTasks(int taskId)
        {
            return m_TaskId2List.GetValue(taskId);
        }

        /// <summary>
        /// 获取某任务组下的某个等级任务
        /// </summary>
        public PlayTaskConfig GetTask(int taskId, int level)
        {
            List<PlayTaskConfig> tasks = GetTasks(taskId);
            // Levels are 1-based, so level 1 maps to index 0. Example: a task with three rows has
            // levels 1 to 3, and level 0 or level 4 yields null.
            if (level == 0 || tasks == null || tasks.Count < level) return null;
            return tasks[level - 1];
        }

        /// <summary>
        /// 获取某任务当前应完成的任务
        /// </summary>
        public PlayTaskConfig GetCurTask(Player player, int taskId)
        {
            int level = GetTaskLevel(player, taskId);
            return GetTask(taskId, level);
        }

        /// <summary>
        /// 获取任务类型所有组
        /// </summary>
        public IEnumerable<int> GetGroups()
        {
            // Returns the live key collection, not a copy, unlike the parameterless GetTaskIds.
            return m_Group2List.Keys;
        }

        /// <summary>
        /// 获取任务类型组的个数
        /// </summary>
        public int GetGroupCount()
        {
            return m_Group2List.Count;
        }
    }
}
