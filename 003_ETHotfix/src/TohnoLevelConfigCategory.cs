/*
 * Groups stage rows by chapter after loading and answers per-chapter queries from that map. It
 * gives stage counts, the stage list, the last stage, and whether a stage is open based on the
 * player's stars on its predecessor. Each list keeps the dictionary's enumeration order, and
 * GetMaxConfig depends on that order.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class TohnoLevelConfigCategory : ACategory<TohnoLevelConfig>
    {
        /// <summary>
        /// Each list is created the first time its chapter is seen, so no chapter ever maps to an
        /// empty list.
        /// </summary>
        private Dictionary<int, List<TohnoLevelConfig>> m_LevelDic;
        public static TohnoLevelConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            this.m_LevelDic = new Dictionary<int, List<TohnoLevelConfig>>();
            DictionaryExtend.Foreach(this.dict, delegate (int key, TohnoLevelConfig value)
            {
                if (!this.m_LevelDic.ContainsKey(value.Chapter))
                {
                    this.m_LevelDic.Add(value.Chapter, new List<TohnoLevelConfig>());
                }
                this.m_LevelDic[value.Chapter].Add(value);
            });
        }

        /// <summary>
        /// Returns 0 for a chapter with no rows.
        /// </summary>
        public int GetLevelNum(int chapter)
        {
            if (m_LevelDic.ContainsKey(chapter))
                return m_LevelDic[chapter].Count;
            return 0;
        }
        /// <summary>
        /// For a known chapter this returns the cached list itself, so callers should not modify
        /// it. An unknown chapter gets a new empty list on each call.
        /// </summary>
        public List<TohnoLevelConfig> GetLevel(int chapter)
        {
            if (m_LevelDic.ContainsKey(chapter))
                return m_LevelDic[chapter];
            return new List<TohnoLevelConfig>();
        }
        /// <summary>
        /// "Max" means last in list order, not highest SubId. Lists are never empty, so Count-1 is
        /// a valid index whenever the chapter exists; an unknown chapter gives null.
        /// </summary>
        public TohnoLevelConfig GetMaxConfig(int chapter)
        {
            if (m_LevelDic.ContainsKey(chapter))
            {
                var list = m_LevelDic[chapter];
                return list[list.Count - 1];
            }
            return null;
        }
        /// <summary>
        /// A null config counts as locked. Otherwise a stage is locked only if its chapter has a
        /// stage with SubId one lower and the player has 0 stars on it; for example, SubId 4 needs
        /// stars on SubId 3. A stage with no such predecessor, such as the lowest SubId, is open.
        /// </summary>
        public bool IsUnlock(Player player, TohnoLevelConfig config)
        {
            if (config == null)
                return false;
            var levelList = GetLevel(config.Chapter);
            for (var i = 0; i < levelList.Count; i++)
            {
                if (levelList[i].SubId + 1 == config.SubId)
                {
                    if (player.TohnoInfo.GetTohnoStarByLevel(config.Chapter, levelList[i].SubId) == 0)
                        return false;
                }
            }
            return true;
        }
        public override Type ConfigType
        {
            get
            {
                return typeof(TohnoLevelConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "TohnoLevelConfig";
            }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
