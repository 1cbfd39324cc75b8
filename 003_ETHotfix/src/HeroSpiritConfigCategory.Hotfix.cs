/*
 * Builds lookup data over HeroSpiritConfig rows at initialization. Enabled non-skill rows are
 * indexed by each item id in Needs, their GetMaxAchieve values are summed per chapter, the highest
 * chapter is kept in MaxChapter, and every key of Attrs and StarAttrs goes into AttrsList. Skill
 * rows are addressed by id instead, chapter times 1000 plus 1 or 2, and GetSkill rejects rows that
 * are disabled or not skills. GetConfigsByChapter scans every row on each call.
 */
using System.Collections.Generic;

namespace ETHotfix
{
	public partial class HeroSpiritConfigCategory
	{
		/// <summary>
		/// A fixed, ordered list of attribute names. GetAttrByIndex maps a position in it to a
		/// name, separately from AttrsList, which is built from the data.
		/// </summary>
		public static List<string> AttrsFilterList = new List<string>()
		{
			"DrawWish" ,
			"SummonerToDamage",
			"MageToDamage",
			"ArcherToDamage",
			"SupplyToDamage",

			"SummonerFromReduce",
			"MageFromReduce",
			"ArcherFromReduce",
			"SupplyFromReduce",

			"FinalDamageEx",
			"FinalDamageReduceEx",

			"HeroHp",
			"HeroAtk",
			"HeroDefend"
		};

		private Dictionary<int, List<HeroSpiritConfig>> m_ItemConfigs;
		private Dictionary<int, int> m_MaxChapterAchieve;

		/// <summary>
		/// 最大章节
		/// </summary>
		public int MaxChapter
        {
            get;
			private set;
        }

		/// <summary>
		/// 辅灵属性类型
		/// </summary>
		public List<string> AttrsList
        {
            get;
			private set;
        }

        protected override void OnInitialized()
		{
			base.OnInitialized();
			m_ItemConfigs = new Dictionary<int, List<HeroSpiritConfig>>();
			m_MaxChapterAchieve = new Dictionary<int, int>();
			// Starts at 1, so MaxChapter stays 1 even when no enabled non-skill rows exist.
			MaxChapter = 1;
			HashSet<string> attrSet = new HashSet<string>();
			AttrsList = new List<string>();
			dict.Foreach(delegate (int key, HeroSpiritConfig value)
			{
				// Disabled rows and skill rows are left out of the item index, the achieve sums,
				// MaxChapter and AttrsList.
				if (value.Disable || value.IsSkill()) { return; }
				int[] needs = value.Needs;
				int chapter = value.Chapter;
				for (int i = 0; i < needs.Length; i++)
				{
					int item = needs[i];
					// An item listed twice in one row's Needs adds that row to the item's list
					// twice.
					if (!m_ItemConfigs.ContainsKey(item))
					{
						m_ItemConfigs[item] = new List<HeroSpiritConfig>();
					}
					m_ItemConfigs[item].Add(value);
				}
				if (!m_MaxChapterAchieve.ContainsKey(chapter))
				{
					m_MaxChapterAchieve[chapter] = 0;
				}
				m_MaxChapterAchieve[chapter] += value.GetMaxAchieve();
				if(MaxChapter < chapter) { MaxChapter = chapter; }

				foreach(var attr in value.Attrs.Keys)
                {
					attrSet.Add(attr);
                }
				foreach (var attr in value.StarAttrs.Keys)
				{
					attrSet.Add(attr);
				}
			}
			);
			// The order of AttrsList follows HashSet enumeration, not the order of the rows.
			AttrsList.AddRange(attrSet);
		}
		public List<HeroSpiritConfig> GetConfigsByItemId(int itemId)
		{
			if (m_ItemConfigs.TryGetValue(itemId, out var value)) { return value; }
			return null;
		}
		public List<HeroSpiritConfig> GetConfigsByChapter(int chapter, bool containSkill = false)
		{
			List<HeroSpiritConfig> list = new List<HeroSpiritConfig>();
			dict.Foreach(delegate (int key, HeroSpiritConfig value)
			{
				if (value.Disable || value.Chapter != chapter) { return; }
				// Skill rows of the chapter are included only when containSkill is true.
				if(!containSkill && value.IsSkill()) { return; }
				list.Add(value);
			}
			);
			return list;
		}

		public HeroSpiritConfig GetConfigBySkill(int skill)
        {
			// Skill 1234 gives 1234 % 100 = 34, then 34 / 10 = 3, times 1000 = 3000, plus 1234 %
			// 10 = 4, which is row 3004. Only the tens and units digits matter.
			int id = (skill % 100 / 10 * 1000 + skill % 10);
			return Get(id);
		}

		public int GetMaxAchieveByChapter(int chapter)
		{
			if(m_MaxChapterAchieve.TryGetValue(chapter, out var value)) { return value; }
			return 0;
		}

		/// <summary>
		/// 获取组合数量
		/// </summary>
		/// <param name="quality"></param>
		/// <returns></returns>
		public int GetHeroSpiritCompNum(int quality)
        {
			int[] array = CommonConfig.HeroSpiritCompNum;
			// quality is used directly as the index, and a quality past the array's end returns
			// 99.
			if (array.Length > quality)
            {
				return array[quality];
            }
			return 99;
		}

		/// <summary>
		/// 获取指定章节的技能
		/// </summary>
		/// <param name="chapter"></param>
		/// <param name="no">1-2</param>
		/// <returns></returns>
		public HeroSpiritConfig GetSkill(int chapter, int no)
		{
			// Chapter 3, skill 2 gives id 3002.
			int id = chapter * 1000 + no;
			HeroSpiritConfig config = Get(id);
			if (config == null || config.Disable || !config.IsSkill()) { return null; }
			return config;
		}
		/// <summary>
		/// 获取章节内所有技能
		/// </summary>
		/// <param name="chapter"></param>
		/// <returns></returns>
		public List<HeroSpiritConfig> GetSkillList(int chapter)
        {
			List<HeroSpiritConfig> configs = new List<HeroSpiritConfig>();
			// Each chapter holds at most two skills, numbered 1 and 2.
			int count = 2;
			for(int i = 0; i < count; i ++)
            {
				HeroSpiritConfig config = GetSkill(chapter, i + 1);
				if (config != null)
                {
					configs.Add(config);
                }
            }
			return configs;
        }
		/// <summary>
		/// 获取所有技能
		/// </summary>
		/// <returns></returns>
		public List<HeroSpiritConfig> GetAllSkillList()
        {
			List<HeroSpiritConfig> configs = new List<HeroSpiritConfig>();
			// Covers chapters 1 through MaxChapter. Since MaxChapter comes only from non-skill
			// rows, skills in a higher chapter are not returned.
			for (int i = 1; i <= MaxChapter; i ++)
            {
				int count = 2;
				for (int n = 0; n < count; n++)
				{
					HeroSpiritConfig config = GetSkill(i, n + 1);
					if (config != null)
					{
						configs.Add(config);
					}
				}
			}
			return configs;
		}
		/// <summary>
		/// 通过索引查找辅灵属性
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string GetAttrByIndex(int index)
        {
			// An index outside the list returns an empty string.
			if(AttrsFilterList != null && index >= 0 && index < AttrsFilterList.Count)
            {
				return AttrsFilterList[index];
            }
			return string.Empty;
		}
	}
}
