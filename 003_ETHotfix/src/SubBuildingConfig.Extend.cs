/*
 * Describes a sub building row: its Type and Place, a tip flag, up to three bonus slots each made
 * of a type, an id and a count, and a Disable flag. Each getter calls Initialize first, which
 * reads every column from the row and returns false once m_Initialized is set. The protected
 * setters only store values.
 */
using ETModel;

namespace ETHotfix
{
    public class SubBuildingConfig : IConfig
    {
		/// <summary>
		/// For rows that are not disabled, Type and Place become a key and value pair in
		/// SubBuildingConfigCategory.
		/// </summary>
		protected int m_Type;
		protected int m_Place;
		protected bool m_ExistTip;
		/// <summary>
		/// The three bonus slots share one layout: the ItemType, the item id and the amount, each
		/// read from its numbered column.
		/// </summary>
		protected ItemType m_BonusType1;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected ItemType m_BonusType2;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected ItemType m_BonusType3;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		/// <summary>
		/// When true, SubBuildingConfigCategory leaves this row out of its Type to Place map.
		/// </summary>
		protected bool m_Disable;

		public int Type
		{
			get { Initialize(); return m_Type; }
			protected set { m_Type = value; }
		}
		public int Place
		{
			get { Initialize(); return m_Place; }
			protected set { m_Place = value; }
		}
		public bool ExistTip
		{
			get { Initialize(); return m_ExistTip; }
			protected set { m_ExistTip = value; }
		}
		public ItemType BonusType1
		{
			get { Initialize(); return m_BonusType1; }
			protected set { m_BonusType1 = value; }
		}
		public int BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		public ItemType BonusType2
		{
			get { Initialize(); return m_BonusType2; }
			protected set { m_BonusType2 = value; }
		}
		public int BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		public int BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		public ItemType BonusType3
		{
			get { Initialize(); return m_BonusType3; }
			protected set { m_BonusType3 = value; }
		}
		public int BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		public int BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		public bool Disable
		{
			get { Initialize(); return m_Disable; }
			protected set { m_Disable = value; }
		}

		public SubBuildingConfig()
		{
			// Set true to match the three bonus slots.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Type = QueryInt("Type");
			Place = QueryInt("Place");
			ExistTip = QueryBoolean("ExistTip");
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusType3 = QueryEnum<ItemType>("BonusType3");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			Disable = QueryBoolean("Disable");
			return base.Initialize();
		}
    }
}
