/*
 * Indexes star-reward ids by chapter after loading. It reports whether a player has any reward in
 * a chapter that the chapter's star total reaches and that CheckStaReWardttBit does not flag.
 * EndInit publishes the category as the static Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class TohnoStarRewardConfigCategory : ACategory<TohnoStarRewardConfig>
    {
        /// <summary>
        /// Maps each chapter to the ids of its reward rows, in dictionary enumeration order.
        /// </summary>
        private Dictionary<int, List<int>> m_RewardDic;
        public static TohnoStarRewardConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            this.m_RewardDic = new Dictionary<int, List<int>>();
            DictionaryExtend.Foreach(this.dict, delegate (int key, TohnoStarRewardConfig value)
            {
                if (!this.m_RewardDic.ContainsKey(value.Chapter))
                {
                    this.m_RewardDic.Add(value.Chapter, new List<int>());
                }
                this.m_RewardDic[value.Chapter].Add(value.Id);
            });
        }

        /// <summary>
        /// Returns a copy, so callers can change it without affecting the index. An unknown chapter
        /// gives an empty list.
        /// </summary>
        public List<int> GetChapterRewards(int chapter)
        {
            if (m_RewardDic.ContainsKey(chapter))
                return new List<int>(m_RewardDic[chapter]);
            return new List<int>();
        }
        /// <summary>
        /// Reads the star total once and tests each reward row against it, returning true at the
        /// first match. For example, 15 stars with rows needing 10 (already flagged) and 20 give
        /// false; an unflagged 10-star row would give true.
        /// </summary>
        public bool IsCanReward(int chapter, Player player)
        {
            var star = player.TohnoInfo.GetTohnoStarByChapter(chapter);
            var list = GetChapterRewards(chapter);
            for (var i = 0; i < list.Count; i++)
            {
                var pConfig = Get(list[i]);
                // Rows that Get returns as null are skipped. The bit check comes before the star
                // comparison.
                if (pConfig != null && !player.TohnoInfo.CheckStaReWardttBit(pConfig.Id) && star >= pConfig.NeedStar)
                {
                    return true;
                }
            }
            return false;
        }
        public override Type ConfigType
        {
            get
            {
                return typeof(TohnoStarRewardConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "TohnoStarRewardConfig";
            }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

}
