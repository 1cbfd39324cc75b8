/*
 * Loads "Unit/UnitQualitySkillConfig", whose row keys are qualities, and inverts it into three
 * tables that map a skill index to the qualities at which that skill levels up. The table used
 * depends on the quality and the unit. Qualities 0 to 2 use the NormalSkill column; higher
 * qualities use CommonSkill for Common-force units and Skill for all others. GetSkillLv and
 * GetSkillNeedQuality share one offset: the entry at position i stands for skill level i + 2.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{

	[ETModel.Config(-1073741568)]
	public class UnitQualitySkillConfigCategory : ETModel.ACategory<UnitQualitySkillConfig>
	{
		private List<int> m_Keys;
		//key：技能等级 value：需求品质
		//公共需求的技能
		Dictionary<int, List<int>> m_SkillDict;
		//被动需求的技能
		Dictionary<int, List<int>> m_CommonSkillDict;
		//手动的技能
		Dictionary<int, List<int>> m_NormalSkillDict;

		public static UnitQualitySkillConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			// The per-skill lists are filled in this key order. GetSkillLv stops at the first
			// entry not yet reached, so its counts are only meaningful if the keys come out in
			// ascending quality order.
			m_Keys = new List<int>(dict.Keys);
			m_SkillDict = new Dictionary<int, List<int>>();
			m_CommonSkillDict = new Dictionary<int, List<int>>();
			m_NormalSkillDict = new Dictionary<int, List<int>>();
			int count = m_Keys.Count;
			for (int i = 0; i < count; i++)
			{
				UnitQualitySkillConfig config = Get(m_Keys[i]);
				int index = config.Skill;
				// A column value of 0 or less means the row upgrades no skill in that column.
				if (index > 0)
				{
					if (!m_SkillDict.ContainsKey(index))
						m_SkillDict[index] = new List<int>();
					m_SkillDict[index].Add(config.Id);
				}
				index = config.NormalSkill;
				if (index > 0)
				{
					if (!m_NormalSkillDict.ContainsKey(index))
						m_NormalSkillDict[index] = new List<int>();
					m_NormalSkillDict[index].Add(config.Id);
				}
				index = config.CommonSkill;
				if (index > 0)
				{
					if (!m_CommonSkillDict.ContainsKey(index))
						m_CommonSkillDict[index] = new List<int>();
					m_CommonSkillDict[index].Add(config.Id);
				}
			}

		}

		/// <summary>
		/// 获取当前技能等级、每个技能需求品质并不相同
		/// </summary>
		public int GetSkillLv(int skillIndex, int quality, int unitid)
		{
			// Counts the leading entries the quality has reached, stopping at the first it falls
			// short of, then adds one if any were reached. Example: reaching the first two entries
			// of a three-entry list counts 2 and returns 3; reaching none returns 0.
			int level = 0;
			Dictionary<int, List<int>> dict;
			if (quality >= 0 && quality <= 2)
			{
				dict = m_NormalSkillDict;
			}
			else
			{
				UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitid);
				dict = unitConfig.GetUnitForce() == UnitForce.Common ? m_CommonSkillDict : m_SkillDict;
			}

			List<int> qualitys;
			if (dict.TryGetValue(skillIndex, out qualitys))
			{
				for (int i = 0; i < qualitys.Count; i++)
				{
					if (QualityExtension.IsQualitySmaller(quality, qualitys[i]))
						break;
					level++;
				}
			}
			if (level > 0)
				level++;
			return level;
		}

		/// <summary>
		/// 获取单位进阶可升级的技能
		/// </summary>
		/// <param name="quality">当前单位进阶品质</param>
		public int GetUpgradeSkillIndex(int unitid, int quality)
		{
			// Column values are one-based, so subtracting one gives a zero-based index; a missing
			// row gives -1.
			var data = Get(quality);
			if (data == null)
				return -1;
			if (quality >= 0 && quality <= 2)
			{
				return data.NormalSkill - 1;
			}
			else
			{
				UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitid);
				return unitConfig.GetUnitForce() == UnitForce.Common ? data.CommonSkill - 1 : data.Skill - 1;
			}
		}

		public int GetUpgradeSkillLv(int unitid, int quality)
		{
			var data = Get(quality);
			// A missing row defaults to skill level 1.
			if (data == null)
				return 1;
			if (quality >= 0 && quality <= 2)
			{
				return data.NormalSkillLv;
			}
			else
			{
				UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitid);
				return unitConfig.GetUnitForce() == UnitForce.Common ? data.CommonSkillLv : data.SkillLv;
			}
		}

		/// <summary>
		/// 根据当前下一技能等级获需求品质
		/// </summary>
		public int GetSkillNeedQuality(int skillIndex, int skillLv, int quality, int unitid)
		{
			List<int> qualitys;
			if (quality >= 0 && quality <= 2)
			{
				m_NormalSkillDict.TryGetValue(skillIndex, out qualitys);
			}
			else
			{
				UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitid);
				if (unitConfig.GetUnitForce() == UnitForce.Common)
					m_CommonSkillDict.TryGetValue(skillIndex, out qualitys);
				else
					m_SkillDict.TryGetValue(skillIndex, out qualitys);
			}

			// skillLv must be at least 2 to match GetSkillLv's offset; a lower value would index
			// before the start of the list. Example: with three entries, skillLv 4 reads the third
			// entry, and skillLv 5 fails the check and returns -1. TryGetValue leaves qualitys
			// null for an unknown skill, which also returns -1.
			if (qualitys != null && qualitys.Count + 1 >= skillLv)
			{
				return qualitys[skillLv - 2];
			}
			else
			{
				return -1;
			}
		}

		public override Type ConfigType
		{
			get { return typeof(UnitQualitySkillConfig); }
		}

		public override string ConfigFile
		{
			get { return "Unit/UnitQualitySkillConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}



}
