/*
 * Loads relic draw rows and groups them by their Group column into RelicDrawGroup objects. Each
 * group takes its Id and Weight from the first row seen for that group. It then collects every row
 * of the group, the first one included, in Datas. GetGroups returns all groups as a list built
 * once at load time, and GetGroup looks one group up by its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
	[Config((int)(ETHotfix.ConfigType.Item | ETHotfix.ConfigType.Data | ETHotfix.ConfigType.Server | ETHotfix.ConfigType.Client | ETHotfix.ConfigType.Robot))]
	public class RelicDrawConfigCategory : ACategory<RelicDrawConfig>
	{
		public static RelicDrawConfigCategory Instance;

		private List<RelicDrawGroup> m_List;
		private Dictionary<int, RelicDrawGroup> m_Groups;

        protected override void OnInitialized()
        {
            base.OnInitialized();
			
			m_Groups = new Dictionary<int, RelicDrawGroup>();
			foreach (var cfg in dict.Values)
			{
				if (!m_Groups.TryGetValue(cfg.Group, out var grp))
				{
					// Only the first row of a group sets the group Weight; the Weight values on
					// later rows of the same group stay on those rows and are not summed into the
					// group.
					grp = RelicDrawGroup.Create(cfg);
					m_Groups[cfg.Group] = grp;
				}
				// This also runs for the row that just created the group, so that row ends up in
				// Datas too.
				grp.Add(cfg);
			}
			
			// Snapshot of the groups in the dictionary's enumeration order; every GetGroups call
			// returns this same list object.
			m_List = m_Groups.Values.ToList();
        }

		public List<RelicDrawGroup> GetGroups()
		{
			return m_List;
		}

		public RelicDrawGroup GetGroup(int group)
		{
			return m_Groups.GetValue(group);
		}

		public override Type ConfigType => typeof(RelicDrawConfig);

		public override string ConfigFile => "RelicDrawConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }

	public class RelicDrawConfig : IConfig
	{
		public const int Relic = 1;

		protected int m_Group;
		protected int m_Weight;
		protected int m_SubWeight;
		protected int m_Item;
		protected int m_Amount;

		public int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set { m_Group = value; }
		}

		public int Weight
		{
			get
			{
				Initialize();
				return m_Weight;
			}
			protected set { m_Weight = value; }
		}

		public int SubWeight
		{
			get
			{
				Initialize();
				return m_SubWeight;
			}
			protected set { m_SubWeight = value; }
		}

		public int Item
		{
			get
			{
				Initialize();
				return m_Item;
			}
			protected set { m_Item = value; }
		}

		public int Amount
		{
			get
			{
				Initialize();
				return m_Amount;
			}
			protected set { m_Amount = value; }
		}

		public RelicDrawConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			Weight = QueryInt("Weight");
			SubWeight = QueryInt("SubWeight");
			Item = QueryInt("Item");
			Amount = QueryInt("Amount");
			return base.Initialize();
		}
	}

	/// <summary>
	/// Collects the draw rows that share one Group value, in the order the category enumerated
	/// them.
	/// </summary>
	public class RelicDrawGroup: IGroupData<RelicDrawConfig>
	{
		private List<RelicDrawConfig> m_Datas = new List<RelicDrawConfig>();
		
		public int Id { get; private set; }
		public int Weight { get; private set; }
		
		public List<RelicDrawConfig> Datas => m_Datas;

		public static RelicDrawGroup Create(RelicDrawConfig config)
		{
			return new RelicDrawGroup(){Id = config.Group, Weight = config.Weight};
		}

		public void Add(RelicDrawConfig config)
		{
			m_Datas.Add(config);
		}
	}
}
