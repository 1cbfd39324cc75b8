/*
 * Holds one equipment-set row: four member item ids and two need/skill pairs, all read from the
 * underlying config data through QueryInt. Each property getter calls Initialize first, so values
 * are loaded lazily on first read. Initialize returns early once m_Initialized is set. GetEquip
 * uses the loaded item ids to find the set member that fits a given equip slot.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class EquipGroupSkillConfig: IConfig
	{
		public const int Atk = 1;
		public const int Def = 3;
		protected int m_Item1;

		public List<int> GetItems()
		{
			return new List<int>{Item1, Item2, Item3, Item4};
		}

		/// <summary>
		/// Walks Item1 to Item4 in order and returns the first item whose child type bit matches
		/// equipType, or 0 if none do. ChildType 3, for example, is tested as the mask 1 &lt;&lt; 3
		/// = 8.
		/// </summary>
		public int GetEquip(EquipType equipType)
		{
			foreach (int item in GetItems())
			{
				var itemConfig = ItemConfigCategory.Instance.Get(item);
				// Items with no ItemConfig entry are skipped rather than stopping the search.
				if (itemConfig != null && CompareUtil.Is(equipType, (EquipType)(1 << itemConfig.ChildType)))
				{
					return item;
				}
			}
			return 0;
		}
		
		public int Item1
		{
			get
			{
				this.Initialize();
				return this.m_Item1;
			}
			protected set
			{
				this.m_Item1 = value;
			}
		 }
		 protected int m_Item2;
		public int Item2
		{
			get
			{
				this.Initialize();
				return this.m_Item2;
			}
			protected set
			{
				this.m_Item2 = value;
			}
		 }
		 protected int m_Item3;
		public int Item3
		{
			get
			{
				this.Initialize();
				return this.m_Item3;
			}
			protected set
			{
				this.m_Item3 = value;
			}
		 }
		 protected int m_Item4;
		public int Item4
		{
			get
			{
				this.Initialize();
				return this.m_Item4;
			}
			protected set
			{
				this.m_Item4 = value;
			}
		 }
		 protected int m_Need1;
		public int Need1
		{
			get
			{
				this.Initialize();
				return this.m_Need1;
			}
			protected set
			{
				this.m_Need1 = value;
			}
		 }
		 protected int m_Skill1;
		public int Skill1
		{
			get
			{
				this.Initialize();
				return this.m_Skill1;
			}
			protected set
			{
				this.m_Skill1 = value;
			}
		 }
		 protected int m_Need2;
		public int Need2
		{
			get
			{
				this.Initialize();
				return this.m_Need2;
			}
			protected set
			{
				this.m_Need2 = value;
			}
		 }
		 protected int m_Skill2;
		public int Skill2
		{
			get
			{
				this.Initialize();
				return this.m_Skill2;
			}
			protected set
			{
				this.m_Skill2 = value;
			}
		 }
		public EquipGroupSkillConfig()
		{
			this.m_HasBonus = false;
		}
		/// <summary>
		/// Loads every field at once from QueryInt. It assigns through the protected setters, which
		/// do not call Initialize, so this does not recurse.
		/// </summary>
		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			this.Item1 = base.QueryInt("Item1");
			this.Item2 = base.QueryInt("Item2");
			this.Item3 = base.QueryInt("Item3");
			this.Item4 = base.QueryInt("Item4");
			this.Need1 = base.QueryInt("Need1");
			this.Skill1 = base.QueryInt("Skill1");
			this.Need2 = base.QueryInt("Need2");
			this.Skill2 = base.QueryInt("Skill2");
			// Returns false on a repeat call; the first call returns whatever the base Initialize
			// gives.
			return base.Initialize();
		}
	}
}
