/*
 * Indexes the main task table after loading: by task type, by main type, from main type to its
 * distinct task types, and from task type to its sort value. Disabled rows are left out of every
 * index. Each per-type list is ordered by Level. The getters hand out these internal collections
 * directly, so callers must not modify them. Two review-mode helpers decide which main types and
 * task types to hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    [Config(ConfigSection.StaticConfig)]
    public class TaskMainConfigCategory : ACategory<TaskMainConfig>
    {
        private Dictionary<int, List<TaskMainConfig>> m_MainTasks; //任务类型对应任务Configs
        private Dictionary<int, List<TaskMainConfig>> m_MainTypeTasks; // 任务大类对应任务Configs
        private Dictionary<int, List<int>> m_MainTypeToType;//任务大类对应任务小类
        private Dictionary<int, int> m_TypeSorts;   // 任务Type对应sort
        /// <summary>
        /// Main types in first-seen order, excluding 11, with 100 appended at the end.
        /// </summary>
        private List<int> m_NormalMainTaskTypes;
        private List<TaskMainConfig> m_MainTypeTasksConfigs;    // 指定类型的主线任务列表
        public static TaskMainConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_MainTasks = new Dictionary<int, List<TaskMainConfig>>();
            m_MainTypeTasks = new Dictionary<int, List<TaskMainConfig>>();
            m_MainTypeToType = new Dictionary<int, List<int>>();
            m_TypeSorts = new Dictionary<int, int>();
            m_NormalMainTaskTypes = new List<int>();
            m_MainTypeTasksConfigs = new List<TaskMainConfig>();
            foreach (var item in this.dict)
            {
                var config = item.Value;
                if (config.Disable) continue;

                if (!m_MainTasks.TryGetValue(config.Type, out var list))
                {
                    list = new List<TaskMainConfig>();
                    m_MainTasks.Add(config.Type, list);
                    // Only the first enabled row seen for a type sets its sort value; TypeSort on
                    // later rows of the same type is ignored.
                    m_TypeSorts.Add(config.Type, config.TypeSort);
                }
                list.Add(config);

                if (!m_MainTypeTasks.TryGetValue(config.MainType, out var listType))
                {
                    listType = new List<TaskMainConfig>();
                    m_MainTypeTasks.Add(config.MainType, listType);

                    // Main type 11 stays out of the normal list but is still indexed in
                    // m_MainTypeTasks and m_MainTypeToType.
                    if (config.MainType != 11)
                    {
                        m_NormalMainTaskTypes.Add(config.MainType);
                    }
                }
                listType.Add(config);

                
                if (!m_MainTypeToType.TryGetValue(config.MainType, out var typeList))
                {
                    typeList = new List<int>();
                    m_MainTypeToType.Add(config.MainType, typeList);
                }
                // Keeps each task type once per main type, in first-seen order.
                if(!typeList.Contains(config.Type))
                {
                    typeList.Add(config.Type);
                }
                
            }

            foreach (var item in m_MainTasks)
            {
                // 从小到大
                item.Value.SortQ(GetTaskScore);
            }

           
            
            // Added after the loop, so 100 is always last and is present even if no row uses it. A
            // row with MainType 100 would make it appear twice.
            m_NormalMainTaskTypes.Add(100);
        }

        /// <summary>
        /// Sort key for SortQ, built from Level alone through SetSortValueBits(0, 10, ...). Rows
        /// with the same Level get equal keys.
        /// </summary>
        private ulong GetTaskScore(TaskMainConfig config)
        {
            ulong score = 0;
            score.SetSortValueBits(0, 10, config.Level);
            return score;
        }
        
        /// <summary>
        /// Returns 0 for a type with no enabled rows.
        /// </summary>
        public int GetTaskTySort(int type)
        {
            if (m_TypeSorts.ContainsKey(type))
            {
                return m_TypeSorts[type];
            }
            return 0;
        }

        /// <summary>
        /// Returns null, not an empty list, when the type has no enabled rows.
        /// </summary>
        public List<TaskMainConfig> GetMainTaskConfigs(int type)
        {
            if (!m_MainTasks.ContainsKey(type))
            {
                return null;
            }
            return m_MainTasks[type];
        }

        /// <summary>
        /// Returns null when no enabled row has this main type.
        /// </summary>
        public List<TaskMainConfig> GetConfigsByTaskMainType(int type)
        {
            if (!m_MainTypeTasks.ContainsKey(type))
            {
                return null;
            }
            return m_MainTypeTasks[type];
        }

        public Dictionary<int, List<TaskMainConfig>> GetAllMainTaskConfig()
        {
            return m_MainTasks;
        }

        public List<int> GetNormalMainTaskTypes()
        {
            return m_NormalMainTaskTypes;
        }

        /// <summary>
        /// Hides main type 9, and only for players in review-hide mode.
        /// </summary>
        public bool HideInReview(Player player, int type)
        {
            if (!player.IsInReviewHide) return false;

            if (type == 9) return true;
    
            return false;
        }

        /// <summary>
        /// Hides task type 1089 (TaskPoolConfig.TotalSpecialTenDraw), and only for players in
        /// review-hide mode.
        /// </summary>
        public bool HideInReviewType(Player player, int type)
        {
            if (!player.IsInReviewHide) return false;

            if (type == 1089) return true;
    
            return false;
        }

        public override Type ConfigType => typeof(TaskMainConfig);
        public override string ConfigFile => "TaskMainConfig";

        public override void EndInit()
        {
            base.EndInit();
            // Assigned after base.EndInit returns.
            Instance = this;
        }
    }
}
