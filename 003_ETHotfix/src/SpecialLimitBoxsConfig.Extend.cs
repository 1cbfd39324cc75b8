/*
 * Describes one row of the special limit box table: an item id, a limit type and value, and one
 * bonus slot. Each public getter calls Initialize first, so the columns are read from the row
 * lazily on first access. Once m_Initialized is set, later calls return false without reading
 * again.
 */
using ETModel;

namespace ETHotfix
{
    public class SpecialLimitBoxsConfig : IConfig
    {
		protected int m_ItemId;
		protected int m_LimitType;
		protected int m_LimitValue;
		protected ItemType m_BonusType1;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		public int ItemId
		{
			get { Initialize(); return m_ItemId; }
			protected set { m_ItemId = value; }
		}
		public int LimitType
		{
			get { Initialize(); return m_LimitType; }
			protected set { m_LimitType = value; }
		}
		public int LimitValue
		{
			get { Initialize(); return m_LimitValue; }
			protected set { m_LimitValue = value; }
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

		public SpecialLimitBoxsConfig()
		{
			// Marks the row as having bonus data, which matches its BonusType1, BonusId1 and
			// BonusNum1 columns.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// The protected setters only write the backing fields, so these assignments do not
			// re-enter Initialize.
			ItemId = QueryInt("ItemId");
			LimitType = QueryInt("LimitType");
			LimitValue = QueryInt("LimitValue");
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
    }
}
