/*
 * Builds two lookups from the buff binding rows, keyed by buff type as int: the bound attribute
 * name and the ability tag. Rows with a null attribute or a non-positive ability are left out of
 * the matching map, and a later row for the same buff overwrites an earlier one.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[ETModel.Config(ConfigLocation.Server)]
	public class BuffBindAttrConfigCategory : ETModel.ACategory<BuffBindAttrConfig>
	{
		private Dictionary<int, string> m_Dict;
		private Dictionary<int, AbilityTag> m_TagDict;
		public static BuffBindAttrConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Dict = new Dictionary<int, string>();
			m_TagDict = new Dictionary<int, AbilityTag>();
			foreach (var item in dict)
			{
				if (item.Value.Attr != null) { m_Dict[(int)item.Value.Buff] = item.Value.Attr; }
				if (item.Value.Ability > 0) { m_TagDict[(int)item.Value.Buff] = item.Value.Ability; }
			}
		}
		public string GetAttr(int buffType)
		{
			if (m_Dict != null && m_Dict.ContainsKey(buffType))
			{
				return m_Dict[buffType];
			}
			// Unbound buffs get null here, and 0 from GetAbility, also before OnInitialized has
			// run.
			return null;
		}

		public AbilityTag GetAbility(int buffType)
		{
			if (m_TagDict != null && m_TagDict.ContainsKey(buffType))
			{
				return m_TagDict[buffType];
			}
			return (AbilityTag)0;
		}

		public override Type ConfigType => typeof(BuffBindAttrConfig);

		public override string ConfigFile => "BuffBindAttrConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
