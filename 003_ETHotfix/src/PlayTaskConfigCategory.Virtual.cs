/*
 * Holds the overridable task-state logic of PlayTaskConfigCategory. The red-dot and listing
 * helpers walk groups, then the task ids in a group, then levels, and each decision comes down to
 * CanTaskReceive, which combines IsTaskFinish and IsTaskReceived. Derived categories change
 * behaviour by overriding GetTaskLevel, GetTaskProg and IsTaskReceived. The base versions return
 * level 1, progress 0 and not received, so an unmodified category treats a task as finished only
 * when its level-1 Cond is zero or less.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 玩法任务的可重写部分，方便派生自定义用的模块
    /// </summary>
    public partial class PlayTaskConfigCategory
    {
        /// <summary>
        /// 是否显示所有终生任务，默认为false，通过top排序得到最上面的任务显示
        /// </summary>
        public virtual bool IsShowAll => false;

        /// <summary>
        /// 做自身回流的时候需要，检查等级是否发生变化
        /// </summary>
        public virtual bool IsReceiveAllTask => false;

        /// <summary>
        /// 领取任务
        /// </summary>
        /// <param name="player">玩家</param>
        /// <param name="taskId">任务组Id</param>
        /// <param name="level">任务等级</param>
        public virtual void ReceiveTask(Player player, int taskId, int level)
        {

        }

        /// <summary>
        /// 判断是否含有任务红点 向下收集
        /// </summary>
        /// <returns><c>true</c>, if task new was haded, <c>false</c> otherwise.</returns>
        /// <param name="player">Player.</param>
        public virtual bool HasTaskNew(Player player)
        {
            // Stops at the first group with a receivable task, so the result is a yes/no flag, not
            // a count.
            foreach (var group in GetGroups())
            {
                if (HasTaskGroupNew(player, group)) return true;
            }

            return false;
        }

        /// <summary>
        /// 判断某任务分组是否能显示
        /// </summary>
        public virtual bool HasTaskGroupNew(Player player, int group)
        {
            List<int> taskIds = GetTaskIds(group);
            // A null or empty id list means the group has nothing to receive.
            if (taskIds == null || taskIds.Count <= 0) return false;
            for (int i = 0; i < taskIds.Count; i++)
            {
                int taskId = taskIds[i];
                // With IsShowAll, every configured level of the task is tested, so a lower level
                // that was finished but never claimed still lights the red dot. Otherwise only the
                // player's current level counts.
                if (IsShowAll)
                {
                    var tasks = GetTasks(taskId);
                    for (int j = 0; j < tasks.Count; j++)
                    {
                        if (CanTaskReceive(player, taskId, tasks[j].Level)) return true;
                    }
                }
                else
                {
                    int level = GetTaskLevel(player, taskId);
                    if (CanTaskReceive(player, taskId, level)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取所有可显示的分组任务组
        /// 
        /// 主要运用在终生任务中会出现一个任务组多个任务
        /// </summary>
        public virtual List<PlayTaskConfig> GetAllEnableTasks(Player player, int group = 0, bool isAll = true)
        {
            var ret = new List<PlayTaskConfig>();
            List<int> taskIds = GetTaskIds(group);
            if (taskIds == null || taskIds.Count <= 0) return ret;
            for (int i = 0; i < taskIds.Count; i++)
            {
                int taskId = taskIds[i];             
                // isAll works like IsShowAll but is chosen by the caller. It defaults to true, so
                // by default every receivable level of a task is returned as its own entry.
                if(isAll)
                {
                    var tasks = GetTasks(taskId);
                    for (int j = 0; j < tasks.Count; j++)
                    {
                        if (CanTaskReceive(player, taskId, tasks[j].Level)) ret.Add(tasks[j]);
                    }
                }
                else
                {
                    int level = GetTaskLevel(player, taskId);
                    // GetTask returns null for level 0 or for a level past the configured list,
                    // and such tasks are left out.
                    var task = GetTask(taskId, level);
                    if (task != null && CanTaskReceive(player, taskId, level)) ret.Add(task);
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取某个任务并且是对应称号的任务
        /// 玩家当前的任务级别
        /// </summary>
        public virtual int GetTaskLevel(Player player, int taskId) 
        { 
            // By default every task is treated as being at level 1, which is the first row read
            // for its task id.
            return 1; 
        }

        /// <summary>
        /// 任务进度统一接口
        /// </summary>
        public virtual long GetTaskProg(Player player, int taskId) 
        { 
            return 0; 
        }

        /// <summary>
        /// 判断任务是否完成
        /// </summary>
        public virtual bool IsTaskFinish(Player player, int taskId, int level)
        {
            // Example: with Cond 100 and progress 100 the task counts as finished, because the
            // comparison is >=. An unknown task id or an out-of-range level is never finished.
            PlayTaskConfig cfg = GetTask(taskId, level);
            if (cfg == null) return false;
            long cond = cfg.Cond;
            return GetTaskProg(player, taskId) >= cond;
        }

        /// <summary>
        /// 任务是否已领取
        /// </summary>
        public virtual bool IsTaskReceived(Player player, int taskId, int level) 
        { 
            // By default every level is reported as unclaimed.
            return false; 
        }

        /// <summary>
        /// 判断是否可以完成
        /// </summary>
        public virtual bool CanTaskReceive(Player player, int taskId, int level)
        {
            // Receivable means finished and not yet claimed. Both checks are virtual, so
            // overriding either one also changes the red dots and GetAllEnableTasks.
            return IsTaskFinish(player, taskId, level) && !IsTaskReceived(player, taskId, level);
        }

        /// <summary>
        /// 复盘模式下是否屏蔽
        /// </summary>
        public virtual bool HideInReview(Player player, int type)
        {
            // Relies on TaskMainConfigCategory.Instance having been loaded before this is called.
            return TaskMainConfigCategory.Instance.HideInReview(player, type);
        }
    }
}
