/*
 * Holds one row of the ladder season reward table: a rank band from Min to Max and up to three
 * rewards, each given as an item type, id and count. Every getter calls Initialize first, so the
 * columns are read on first access and then cached in the m_ fields.
 */
using ETModel;

namespace ETHotfix
{
	// 赛季，按名次
	public class LadderSeasonBonusConfig : RankBonusConfig
	{
		protected int m_Max;

		protected int m_Min;

		protected ItemType m_BonusType1;

		protected int m_BonusNum1;

		protected int m_BonusId1;

		protected ItemType m_BonusType2;

		protected int m_BonusNum2;

		protected int m_BonusId2;

		protected ItemType m_BonusType3;

		protected int m_BonusNum3;

		protected int m_BonusId3;

		/// <summary>
		/// Max and Min override the bounds declared by RankBonusConfig, so code holding a
		/// RankBonusConfig reference gets these lazily loaded values through virtual dispatch.
		/// </summary>
		public override int Max { get{ Initialize(); return m_Max; } protected set {m_Max = value;} }

		public override int Min { get{ Initialize(); return m_Min; } protected set {m_Min = value;} }

		public ItemType BonusType1 { get{ Initialize(); return m_BonusType1; } protected set {m_BonusType1 = value;} }

		public int BonusNum1 { get{ Initialize(); return m_BonusNum1; } protected set {m_BonusNum1 = value;} }

		public int BonusId1 { get{ Initialize(); return m_BonusId1; } protected set {m_BonusId1 = value;} }

		public ItemType BonusType2 { get{ Initialize(); return m_BonusType2; } protected set {m_BonusType2 = value;} }

		public int BonusNum2 { get{ Initialize(); return m_BonusNum2; } protected set {m_BonusNum2 = value;} }

		public int BonusId2 { get{ Initialize(); return m_BonusId2; } protected set {m_BonusId2 = value;} }

		public ItemType BonusType3 { get{ Initialize(); return m_BonusType3; } protected set {m_BonusType3 = value;} }

		public int BonusNum3 { get{ Initialize(); return m_BonusNum3; } protected set {m_BonusNum3 = value;} }

		public int BonusId3 { get{ Initialize(); return m_BonusId3; } protected set {m_BonusId3 = value;} }

		public LadderSeasonBonusConfig()
		{
			// Set true here, as in every row type in this document that has Bonus columns; the row
			// types without them set it false.
			this.m_HasBonus = true;
		}

		/// <summary>
		/// Fills the fields from the row's named columns. Once m_Initialized is true it returns
		/// false and reads nothing, so the getters that call it on every access cost only the flag
		/// check.
		/// </summary>
		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// Assignments go through the protected setters, which write the fields directly; a
			// getter here would call Initialize from inside itself. Column keys are string
			// literals, so renaming a property leaves the key unchanged.
			this.Max = this.QueryInt("Max");
			this.Min = this.QueryInt("Min");
			this.BonusType1 = this.QueryEnum<ItemType>("BonusType1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusType2 = this.QueryEnum<ItemType>("BonusType2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusType3 = this.QueryEnum<ItemType>("BonusType3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId3 = this.QueryInt("BonusId3");
			// The base call runs last, after every field is filled, and its result is what this
			// method returns.
			return base.Initialize();
		}
	}
}
