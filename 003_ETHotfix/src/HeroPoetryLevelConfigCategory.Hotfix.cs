/*
 * Indexes HeroPoetryLevelConfig rows by MaxId and then ChapterId at initialization. It answers
 * progression questions from this index, the player's clearance bits and HeroPoetryChapterConfig.
 * A chapter counts as over when the last level in its list is cleared. A stage counts as over when
 * its chapter numbered by the chapter count is over. A stage is open when it is stage 1 or when
 * the previous stage is over. IsUnlock combines these rules with the TotalPassLevel each chapter
 * requires.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	public partial class HeroPoetryLevelConfigCategory
	{
		private Dictionary<int, Dictionary<int, List<HeroPoetryLevelConfig>>> m_Dictionary;
        public override System.Type ConfigType { get { return typeof(HeroPoetryLevelConfig); } }
        public override string ConfigFile { get { return "HeroPoetryLevelConfig"; } }
        /// <summary>
        /// Set in EndInit, after the base has finished loading.
        /// </summary>
        public static HeroPoetryLevelConfigCategory Instance ;
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

        protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Dictionary = new Dictionary<int, Dictionary<int, List<HeroPoetryLevelConfig>>>();
			// Levels go into each chapter list in the order this loop visits the rows, and later
			// checks treat the last entry as the chapter's final level.
			dict.Foreach(delegate (int key, HeroPoetryLevelConfig value)
			{
				if (!m_Dictionary.ContainsKey(value.MaxId))
				{
					m_Dictionary.Add(value.MaxId, new Dictionary<int , List<HeroPoetryLevelConfig>>());
				}
				Dictionary<int, List<HeroPoetryLevelConfig>> tmp = m_Dictionary[value.MaxId];
				if (!tmp.ContainsKey(value.ChapterId))
				{
					tmp.Add(value.ChapterId, new List<HeroPoetryLevelConfig>());
				}
				tmp[value.ChapterId].Add(value);
			}
			);
		}

		/// <summary>
		/// Counts the chapters present for the stage. This equals the highest chapter number only
		/// when chapters are numbered from 1 without gaps.
		/// </summary>
		public int GetChapterNum(int id)
		{
			if (m_Dictionary.TryGetValue(id, out var value))
			{
				return value.Count;
			}
			return 0;
		}

		/// <summary>
		/// Never returns null: an unknown stage or chapter gives a new empty list.
		/// </summary>
		public List<HeroPoetryLevelConfig> GetConfigs(int id, int chapter)
		{
			if (m_Dictionary.TryGetValue(id, out var value))
			{
				if (value.TryGetValue(chapter, out var list))
				{
					return list;
				}
				return new List<HeroPoetryLevelConfig>();
			} else
            {
				return new List<HeroPoetryLevelConfig>();
            }
		}

		/// <summary>
		/// 某个诗篇某个章节是否解锁
		/// </summary>
		public bool IsUnlock(Player player, int id, int chapter)
		{
			HeroPoetryChapterConfig chapterConfig = HeroPoetryChapterConfigCategory.Instance.Get(id);
			// UnlockLevel is indexed from 0 for chapter 1. For example, chapter 2 needs
			// UnlockLevel[1], and a chapter past the array's end is locked.
			if (chapterConfig == null || chapterConfig.UnlockLevel.Length <= chapter - 1) { return false; }
			if (player.TotalPassLevel < chapterConfig.UnlockLevel[chapter - 1]) { return false; }
			if (chapter == 1)
			{
				return CheckHeroUnlock(player, id);
			}
			// A later chapter also needs the previous chapter over; chapter 1 instead needs the
			// stage itself unlocked.
			return CheckChapterOver(player, id, chapter - 1);
		}

		/// <summary>
		/// 某个诗篇某个章节全打完了没
		/// </summary>
		public bool CheckChapterOver(Player player, int id, int chapter)
        {
			List<HeroPoetryLevelConfig> list = GetConfigs(id, chapter);
			if (list.Count == 0) { return false; }
			return player.HeroPoetryInfo.CheckClearanceBit(id, chapter, list[list.Count - 1].LevelId);
		}

		/// <summary>
		/// 检查诗篇是否全部通关
		/// </summary>
		/// <param name="player"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool CheckHeroBattleOver(Player player ,int id)
        {
			int chapterNum = GetChapterNum(id);
			return CheckChapterOver(player, id, chapterNum);
        }

		/// <summary>
		/// 获取新的英雄ID
		/// </summary>
		/// <param name="player"></param>
		/// <returns></returns>
		public int GetNewHeroId(Player player)
        {
			// Returns the first stage, counting from 1 up to MaxId, that is not fully cleared, or
			// 1 when all are cleared. GetNewHeroIdEx differs only by returning MaxId in that case.
			int maxID = HeroPoetryChapterConfigCategory.Instance.MaxId;
			for(int i = 1; i <= maxID; i ++)
			{
				if(!CheckHeroBattleOver(player, i))
					return i;
			}
			return 1;
		}
		/// <summary>
		/// 获取已解锁最新诗篇,如果全通关返回最高ID
		/// </summary>
		/// <param name="player"></param>
		/// <returns></returns>
		public int GetNewHeroIdEx(Player player)
        {
			int maxID = HeroPoetryChapterConfigCategory.Instance.MaxId;
			for (int i = 1; i <= maxID; i++)
			{
				if (!CheckHeroBattleOver(player, i))
					return i;
			}
			return maxID;
		}

		public bool CheckHeroUnlock(Player player, int id)
        {
			if(id == 1) { return true; }
			int chapterNum = GetChapterNum(id - 1);
			return CheckChapterOver(player, id - 1 , chapterNum);
		}

		public int GetMap(Player player, int id, int chapter, int level)
        {
			List < HeroPoetryLevelConfig> list = GetConfigs(id, chapter);
			if (list == null) { return 1; }
			// level is 1-based, so level 3 reads list[2].
			return list[level - 1].Map;
        }
	}
}
