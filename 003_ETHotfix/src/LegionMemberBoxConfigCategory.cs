/*
 * Loads the legion member box table for the game server and groups its rows by Type into
 * LegionMemberBoxGroupConfig objects. OnInitialized fills m_Groups after the base step has loaded
 * dict. Lookups then go by type, and GetBoxBonuNum finds the Amount for one class id within a
 * group. EndInit publishes the category in Instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 成员分组奖励配置组
	/// </summary>
	public class LegionMemberBoxGroupConfig
	{
		/// <summary>
		/// Create sets this from the first row's Type, so it equals the key the group is stored
		/// under in m_Groups.
		/// </summary>
		public int Id { get; private set; }

		private List<LegionMemberBoxConfig> m_Datas = new List<LegionMemberBoxConfig>();

		/// <summary>
		/// Takes only the Type from the row; the caller adds the row itself through Add.
		/// </summary>
		public static LegionMemberBoxGroupConfig Create(LegionMemberBoxConfig config)
		{
			LegionMemberBoxGroupConfig Instance = new LegionMemberBoxGroupConfig();
			Instance.Id = config.Type;
			return Instance;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public List<LegionMemberBoxConfig> GetItems()
		{
			// Returns the live list, so changes made by a caller alter the group.
			return m_Datas;
		}

		public void Add(LegionMemberBoxConfig config)
		{
			m_Datas.Add(config);
		}
	}

	[Config((int)AppType.GameServer)]
	public class LegionMemberBoxConfigCategory : ACategory<LegionMemberBoxConfig>
	{
		/// <summary>
		/// The key is a row's Type, and each group keeps its rows in dict's enumeration order.
		/// </summary>
		private Dictionary<int, LegionMemberBoxGroupConfig> m_Groups = new Dictionary<int, LegionMemberBoxGroupConfig>();
		protected override void OnInitialized()
		{
			base.OnInitialized();

			foreach (var config in dict.Values)
			{

				// For rows with types 1, 1, 2, the first type-1 row creates group 1, the second
				// joins it, and type 2 gets its own group.
				if (!m_Groups.TryGetValue(config.Type, out var item))
				{
					item = LegionMemberBoxGroupConfig.Create(config);
					m_Groups.Add(config.Type, item);
				}
				item.Add(config);
			}
		}

		public LegionMemberBoxGroupConfig GetConfig(int type)
		{
			return CollectionHelper.GetValue(m_Groups, type);
		}

		public Dictionary<int, LegionMemberBoxGroupConfig> GetConfigs()
		{
			// Returns the internal dictionary itself, not a copy.
			return this.m_Groups;
		}

		public bool Exists(int type)
		{
			return m_Groups.ContainsKey(type);
		}


		/// <summary>
		/// 获取箱子分组下配置
		/// </summary>
		public List<LegionMemberBoxConfig> GetBoxBonus(int type)
		{
			if (m_Groups.TryGetValue(type, out var config))
			{
				return config.GetItems();
			}
			// Returns null for a type with no rows, which is the case GetBoxBonuNum checks for.
			return null;
		}

		/// <summary>
		/// 获取箱子分组下配置数量
		/// </summary>
		public int GetBoxBonuNum(int type,int classId)
		{
			var bonusConfigs = GetBoxBonus(type);
			if(bonusConfigs != null)
            {
				// Find returns the first row with that class id, so a second row with the same
				// class id in one group is never reached. An unknown type or class id gives 0.
				var config =  bonusConfigs.Find(a => a.ClassId == classId);
				if(config != null)
                {
					return config.Amount;
                }
			}
			return 0;
		}

		public static LegionMemberBoxConfigCategory Instance;

		public override System.Type ConfigType
		{
			get
			{
				return typeof(LegionMemberBoxConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Legion/LegionMemberBoxConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
