/*
 * Indexes chapter stage rows by stage number and by chapter, and keeps one unlock delay per
 * chapter. Navigation moves between rows by Id, so consecutive stages must have consecutive Ids.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class ThemeChapterConfigCategory :ACategory<ThemeChapterConfig>
	{
		public int FirstNo { get; private set; }

		public int LastNo { get; private set; }
		
		// 章节与对应关卡的映射
		protected Dictionary<int, List<ThemeChapterConfig>> m_Chapters;
		// 任务编号与Id的映射
		protected Dictionary<int, int> m_NoDict;
		// 解锁章节附加的延迟时间
		protected Dictionary<int, int> m_Delays;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_NoDict = new Dictionary<int, int>();
			m_Delays = new Dictionary<int, int>();
			m_Chapters = new Dictionary<int, List<ThemeChapterConfig>>();

			foreach (var v in dict.Values)
			{
				// Dictionary.Add throws if two rows share a No. A chapter's delay comes from the
				// first of its rows enumerated here; later rows' Delay values are ignored.
				m_NoDict.Add(v.No, v.Id);
				m_Chapters.Add(v.Chapter, v);
				if (!m_Delays.ContainsKey(v.Chapter))
					m_Delays.Add(v.Chapter, v.Delay);
			}

			// FirstNo comes from row Id 1 and LastNo from the row with the largest Id, not from
			// the smallest or largest No.
			FirstNo = Get(1).No;
			LastNo = Get(MaxId).No;
		}

		public ThemeChapterConfig GetConfig(int no)
		{
			return Get(m_NoDict.GetValue(no));
		}
		
		public List<ThemeChapterConfig> GetChapter(int chapter)
		{
			return m_Chapters.Get(chapter);
		}

		public IEnumerable<int> GetChapters()
		{
			return m_Chapters.Keys;
		}

		public int GetUnlockDelay(int chapter)
		{
			return m_Delays.GetValue(chapter);
		}
		
		// 不管关卡是否解锁, 一直获取下一个关卡, 如果已是最后则返回自身
		public ThemeChapterConfig GetNextConfig(int no)
		{
			if (no < FirstNo) return GetConfig(FirstNo);
			if (no >= LastNo) return GetConfig(LastNo);
			var config = GetConfig(no);
			return Get(config.Id + 1);
		}
	}

	[Serializable]
	public class ThemeChapterConfig : IConfig
	{
		/// <summary>
		/// 章数
		/// </summary>
		public virtual int Chapter { get; protected set; }

		/// <summary>
		/// 难度
		/// </summary>
		public virtual int Level { get; protected set; }

		/// <summary>
		/// 关卡数
		/// </summary>
		public virtual int No { get; protected set; }

		/// <summary>
		/// 关卡名字
		/// </summary>
		public virtual string Name { get; protected set; }

		/// <summary>
		/// 战斗场景地图Id
		/// </summary>
		public virtual int Map { get; protected set; }

		/// <summary>
		/// 战前剧情Id
		/// </summary>
		public virtual int PlotId { get; protected set; }

		/// <summary>
		/// 战后剧情Id
		/// </summary>
		public virtual int PlotId2 { get; protected set; }

		/// <summary>
		/// 能否重复挑战
		/// </summary>
		public virtual bool Repeat { get; protected set; }

		/// <summary>
		/// 延后解锁延迟
		/// </summary>
		public virtual int Delay { get; protected set; }

		/// <summary>
		/// 关卡PVP的Id
		/// </summary>
		public virtual int PvpId { get; protected set; }

		/// <summary>
		/// Steps by stage number (No + 1), while GetNext and GetPrevious step by row Id.
		/// </summary>
		public ThemeChapterConfig GetNextLevel()
		{
			return GetCategory<ThemeChapterConfigCategory>().GetConfig(No + 1);
		}

		public ThemeChapterConfig GetNext()
		{
			return GetCategory<ThemeChapterConfigCategory>().Get(this.Id + 1);
		}

		public ThemeChapterConfig GetPrevious()
		{
			return GetCategory<ThemeChapterConfigCategory>().Get(this.Id - 1);
		}

		/// <summary>
		/// Returns the first bonus.
		/// </summary>
		public BonusInfo GetExtraBonus()
		{
			return GetFirstBonus();
		}
	}
}
