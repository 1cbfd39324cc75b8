/*
 * Holds one equipment levelling row whose values load lazily. Every public getter calls Initialize
 * first, and Initialize fills the backing fields from the row's named columns through the
 * inherited Query helpers, then hands over to base.Initialize. Once m_Initialized is true,
 * Initialize returns false without reading anything again. GetLevelExp depends on that lazily
 * loaded Exp value.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public class EquipLevelConfig : IConfig
	{
		protected EquipType m_EquipType;
		public EquipType EquipType { get { Initialize(); return m_EquipType; } protected set { m_EquipType = value; } }
		protected int m_MinLevel;
		public int MinLevel { get { Initialize(); return m_MinLevel; } protected set { m_MinLevel = value; } }
		protected int m_MaxLevel;
		public int MaxLevel { get { Initialize(); return m_MaxLevel; } protected set { m_MaxLevel = value; } }
		protected int m_BExp;
		public int BExp { get { Initialize(); return m_BExp; } protected set { m_BExp = value; } }
		protected int m_Exp;
		public int Exp { get { Initialize(); return m_Exp; } protected set { m_Exp = value; } }
		protected string m_Attr1;
		public string Attr1 { get { Initialize(); return m_Attr1; } protected set { m_Attr1 = value; } }
		protected Fix64 m_AttrValue1;
		public Fix64 AttrValue1 { get { Initialize(); return m_AttrValue1; } protected set { m_AttrValue1 = value; } }
		protected string m_Attr2;
		public string Attr2 { get { Initialize(); return m_Attr2; } protected set { m_Attr2 = value; } }
		protected Fix64 m_AttrValue2;
		public Fix64 AttrValue2 { get { Initialize(); return m_AttrValue2; } protected set { m_AttrValue2 = value; } }
		protected int m_Item;
		public int Item { get { Initialize(); return m_Item; } protected set { m_Item = value; } }
		protected ItemType m_ItemType;
		public ItemType ItemType { get { Initialize(); return m_ItemType; } protected set { m_ItemType = value; } }
		protected int m_ItemCount;
		public int ItemCount { get { Initialize(); return m_ItemCount; } protected set { m_ItemCount = value; } }
		/// <summary>
		/// Grows linearly with level and ignores BExp: with Exp 20 and level 3 it returns 60, and
		/// level 0 gives 0.
		/// </summary>
		public int GetLevelExp(int level)
		{
			return Exp * level;
		}
		public EquipLevelConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// The protected setters write the fields directly without calling Initialize, so
			// filling them here cannot recurse.
			EquipType = QueryEnum<EquipType>("EquipType");
			MinLevel = QueryInt("MinLevel");
			MaxLevel = QueryInt("MaxLevel");
			BExp = QueryInt("BExp");
			Exp = QueryInt("Exp");
			Attr1 = QueryString("Attr1");
			AttrValue1 = QueryFix64("AttrValue1");
			Attr2 = QueryString("Attr2");
			AttrValue2 = QueryFix64("AttrValue2");
			Item = QueryInt("Item");
			ItemType = QueryEnum<ItemType>("ItemType");
			ItemCount = QueryInt("ItemCount");
			return base.Initialize();
		}
	}
}
