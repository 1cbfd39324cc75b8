/*
 * Loads the equipment refine table into a category and finds a row by equipment type and refine
 * level. Each EquipRefineConfig row fills its three attribute pairs and three item-and-count pairs
 * lazily on first property read. EndInit runs the base setup before publishing the category
 * through the static Instance, so Instance stays null until loading has finished.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipRefineConfigCategory: ACategory<EquipRefineConfig>
	{
		public static EquipRefineConfigCategory Instance;
		/// <summary>
		/// A fixed cap of 5 that is not read from the table.
		/// </summary>
		public int MaxSLevel => 5;
		public EquipRefineConfig GetConfig(EquipType equipType, int level)
		{
			// Each equipment type owns a block of 100 keys, and level is shifted by one. Type 2 at
			// level 0 gives 201, and at level 4 gives 205. Levels 0 to 99 map to keys 201 through
			// 300, while level 100 would land on type 3's level 0 key.
			var key = (int)equipType * 100 + level + 1;
			return Get(key);
		}
		public override Type ConfigType => typeof(EquipRefineConfig);
		public override string ConfigFile => "Equip/EquipRefineConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class EquipRefineConfig : IConfig
	{
		protected int m_Level;
		public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }
		protected int m_MaxLevel;
		public int MaxLevel { get { Initialize(); return m_MaxLevel; } protected set { m_MaxLevel = value; } }
		protected string m_Attr1;
		public string Attr1 { get { Initialize(); return m_Attr1; } protected set { m_Attr1 = value; } }
		protected Fix64 m_AttrValue1;
		public Fix64 AttrValue1 { get { Initialize(); return m_AttrValue1; } protected set { m_AttrValue1 = value; } }
		protected string m_Attr2;
		public string Attr2 { get { Initialize(); return m_Attr2; } protected set { m_Attr2 = value; } }
		protected Fix64 m_AttrValue2;
		public Fix64 AttrValue2 { get { Initialize(); return m_AttrValue2; } protected set { m_AttrValue2 = value; } }
		protected string m_Attr3;
		public string Attr3 { get { Initialize(); return m_Attr3; } protected set { m_Attr3 = value; } }
		protected Fix64 m_AttrValue3;
		public Fix64 AttrValue3 { get { Initialize(); return m_AttrValue3; } protected set { m_AttrValue3 = value; } }
		protected int m_Item1;
		public int Item1 { get { Initialize(); return m_Item1; } protected set { m_Item1 = value; } }
		protected int m_ItemCount1;
		public int ItemCount1 { get { Initialize(); return m_ItemCount1; } protected set { m_ItemCount1 = value; } }
		protected int m_Item2;
		public int Item2 { get { Initialize(); return m_Item2; } protected set { m_Item2 = value; } }
		protected int m_ItemCount2;
		public int ItemCount2 { get { Initialize(); return m_ItemCount2; } protected set { m_ItemCount2 = value; } }
		protected int m_Item3;
		public int Item3 { get { Initialize(); return m_Item3; } protected set { m_Item3 = value; } }
		protected int m_ItemCount3;
		public int ItemCount3 { get { Initialize(); return m_ItemCount3; } protected set { m_ItemCount3 = value; } }
		public EquipRefineConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Level and MaxLevel are stored as read from the row, but GetConfig does not consult
			// them and relies on the computed key alone.
			Level = QueryInt("Level");
			MaxLevel = QueryInt("MaxLevel");
			Attr1 = QueryString("Attr1");
			AttrValue1 = QueryFix64("AttrValue1");
			Attr2 = QueryString("Attr2");
			AttrValue2 = QueryFix64("AttrValue2");
			Attr3 = QueryString("Attr3");
			AttrValue3 = QueryFix64("AttrValue3");
			Item1 = QueryInt("Item1");
			ItemCount1 = QueryInt("ItemCount1");
			Item2 = QueryInt("Item2");
			ItemCount2 = QueryInt("ItemCount2");
			Item3 = QueryInt("Item3");
			ItemCount3 = QueryInt("ItemCount3");
			return base.Initialize();
		}
	}
}
