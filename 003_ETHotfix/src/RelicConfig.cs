/*
 * Loads relic item rows and builds a guard ladder from the rows that are enabled and have a
 * positive Guard value. OnInitialized maps each Guard value to its relic Id and keeps those Guard
 * values sorted ascending. The lookup methods walk that ladder from the lowest value and stop at
 * the first relic the given Role does not own. RelicConfig also packs a relic id and a star count
 * into one int.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
	[Config((int)(ETHotfix.ConfigType.Item | ETHotfix.ConfigType.Data | ETHotfix.ConfigType.Server | ETHotfix.ConfigType.Client | ETHotfix.ConfigType.Robot))]
	public class RelicConfigCategory : ACategory<RelicConfig>
	{
		public static RelicConfigCategory Instance;
		private Dictionary<int, int> m_GuardItems;
		private List<int> m_GuardList;
		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_GuardItems = new Dictionary<int, int>();
			foreach(var cfg in dict.Values)
			{
				if(!cfg.Disable && cfg.Guard > 0)
				{
					// Dictionary.Add throws on a duplicate key, so no two enabled relics may share
					// the same Guard value.
					m_GuardItems.Add(cfg.Guard, cfg.Id);
				}
			}
			
			// Sorted ascending so the loops below test the smallest guard first; for example,
			// guards {30, 10, 20} are visited as 10, 20, 30.
			m_GuardList = m_GuardItems.Keys.ToList();
			m_GuardList.Sort();
		}

		/// <summary>
		/// Returns the Guard value of the first relic, in ascending guard order, that the role
		/// lacks; if the role owns all of them, the largest Guard value is returned.
		/// </summary>
		public int GetGuardValue(Role role)
		{
			foreach (var guard in m_GuardList)
			{
				var relicId = m_GuardItems[guard];
				if (!role.HasRelic(relicId))
					return guard;
			}

			return m_GuardList[^1];
		}

		/// <summary>
		/// Same walk as GetGuardValue, but it returns the relic Id; when the role owns every guard
		/// relic, it falls back to the fixed id 1034.
		/// </summary>
		public int BuildGuardItem(Role role)
		{
			int guardItem = 0;
			foreach (var guard in m_GuardList)
			{
				var relicId = m_GuardItems[guard];
				if (!role.HasRelic(relicId))
				{
					guardItem = relicId;
					break;
				}
			}

			if (guardItem == 0)
			{
				guardItem = 1034;
			}

			return guardItem;
		}

		public int GetDrawItem(Role role)
		{
			// The role's stored draw item takes priority; zero means none is set, and then the
			// relic with the smallest Guard value is used.
			int drawItem = role.Profile.RelicDrawItem;
			if (drawItem == 0)
			{
				drawItem = m_GuardItems.GetValue(m_GuardList[0]);
			}
			return drawItem;
		}

		/// <summary>
		/// Relic Ids of the guard ladder in ascending Guard order, built as a new list on each
		/// call.
		/// </summary>
		public List<int> GetGuardItemList()
		{
			List<int> list = new List<int>();
			for (int i = 0; i < m_GuardList.Count; i++)
			{
				list.Add(m_GuardItems[m_GuardList[i]]);
			}
			return list;
		}

		public override Type ConfigType => typeof(RelicConfig);

		public override string ConfigFile => "RelicConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class RelicConfig : IConfig
	{
		public const int MAX_FIGURE = 3;
		public const int DrawToken = 50001;
		public const int Explore = 50002;
		public const int Box = 50003;
		public const int Hammer = 50004;
		
		/// <summary>
		/// The low 16 bits hold the id and the bits above them hold the star, because the shift
		/// binds tighter than the OR; for example, id 5 and star 2 give 5 | 131072 = 131077. An id
		/// must fit in 16 bits or it spills into the star bits.
		/// </summary>
		public static int BuildFigure(int id, int star)
		{
			return id | star << 16;
		}

		/// <summary>
		/// Reverses BuildFigure: 131077 splits into (131077 &amp; 0xffff, 131077 &gt;&gt; 16) = (5,
		/// 2).
		/// </summary>
		public static (int, int) ParseFigure(int figure)
		{
			return (figure & 0xffff, figure >> 16);
		}

		protected string m_Name;
		protected ItemType m_ItemType;
		protected int m_Icon;
		protected int m_Quality;
		protected int m_Guard;
		protected bool m_Disable;

		public string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set { m_Name = value; }
		}

		public ItemType ItemType
		{
			get
			{
				Initialize();
				return m_ItemType;
			}
			protected set { m_ItemType = value; }
		}

		public int Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set { m_Icon = value; }
		}

		public int Quality
		{
			get
			{
				Initialize();
				return m_Quality;
			}
			protected set { m_Quality = value; }
		}

		public int Guard
		{
			get
			{
				Initialize();
				return m_Guard;
			}
			protected set { m_Guard = value; }
		}

		public bool Disable
		{
			get
			{
				Initialize();
				return m_Disable;
			}
			protected set { m_Disable = value; }
		}

		public RelicConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Name = QueryString("Name");
			ItemType = QueryEnum<ItemType>("ItemType");
			Icon = QueryInt("Icon");
			this.Quality = QueryInt("Quality");
			Guard = QueryInt("Guard");
			Disable = QueryBoolean("Disable");
			return base.Initialize();
		}
	}
}
