/*
 * One home guard level row. Chapter and RewardIndex let HomeGuardLevelConfigCategory place the row
 * in its chapter's reward slots. The row also carries slot lists, unit level and quality, and two
 * bonus entries, each given as an ItemType, an id and a count. Unlike the other home guard rows,
 * its constructor sets m_HasBonus to true. Getters call Initialize first, so the columns are read
 * once on first access.
 */
using ETModel;

namespace ETHotfix
{
	public class HomeGuardLevelConfig: IConfig
	{
		protected int m_Chapter;
		protected int m_UnlockLevel;
		protected int m_SubId;
		/// <summary>
		/// The 1-based position in the chapter's three reward slots. A value of 0 or less leaves
		/// the row out of the slots, and a value above 3 would fall outside the slot array.
		/// </summary>
		protected int m_RewardIndex;
		protected int[] m_LockSlot;
		protected int m_UnitLevel;
		protected int m_UnitQuality;
		protected ItemType m_BonusType1;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected ItemType m_BonusType2;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int[] m_AddUnit;
		protected int[] m_Slot;

		public int Chapter { get { Initialize(); return m_Chapter; } protected set { m_Chapter = value; } }
		public int UnlockLevel { get { Initialize(); return m_UnlockLevel; } protected set { m_UnlockLevel = value; } }
		public int SubId { get { Initialize(); return m_SubId; } protected set { m_SubId = value; } }
		public int RewardIndex { get { Initialize(); return m_RewardIndex; } protected set { m_RewardIndex = value; } }
		public int[] LockSlot { get { Initialize(); return m_LockSlot; } protected set { m_LockSlot = value; } }
		public int UnitLevel { get { Initialize(); return m_UnitLevel; } protected set { m_UnitLevel = value; } }
		public int UnitQuality { get { Initialize(); return m_UnitQuality; } protected set { m_UnitQuality = value; } }
		public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public ItemType BonusType2 { get { Initialize(); return m_BonusType2; } protected set { m_BonusType2 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int[] AddUnit { get { Initialize(); return m_AddUnit; } protected set { m_AddUnit = value; } }
		public int[] Slot { get { Initialize(); return m_Slot; } protected set { m_Slot = value; } }

		
		public HomeGuardLevelConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized ) 
			{
				return false;
			}
			
			this.Chapter = QueryInt("Chapter");
			this.UnlockLevel = QueryInt("UnlockLevel");
			this.SubId = QueryInt("SubId");
			this.RewardIndex = QueryInt("RewardIndex");
			this.LockSlot = QueryIntArrayS("LockSlot");
			this.UnitLevel = QueryInt("UnitLevel");
			this.UnitQuality = QueryInt("UnitQuality");
			// BonusType1 and BonusType2 are parsed into ItemType by QueryEnum, while the id and
			// count columns next to each stay plain ints.
			this.BonusType1 = QueryEnum<ItemType>("BonusType1");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusType2 = QueryEnum<ItemType>("BonusType2");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.AddUnit = QueryIntArrayS("AddUnit");
			this.Slot = QueryIntArrayS("Slot");
			// Assignments use setters only, since a getter here would call Initialize again.
			return base.Initialize();
		}
	}
}
