/*
 * Wraps one gift-pack config row whose getters load the data lazily. Initialize reads the Stage,
 * Rank, Cond, Bonus, Custom and PopupLevel columns into protected fields and returns the base
 * result.
 */
namespace ETHotfix
{
	public class GiftPackHeroAwakenConfig: GiftPackConfig
	{
		protected int m_Stage;
		/// <summary>
		/// Each getter calls Initialize before returning its field. Setters are protected and do
		/// not call Initialize, which keeps the loading writes from recursing.
		/// </summary>
		public override int Stage { get { Initialize(); return this.m_Stage; } protected set { this.m_Stage = value; } }
		protected int m_Rank;
		public override int Rank { get { Initialize(); return this.m_Rank; } protected set { this.m_Rank = value; } }
		protected int m_Cond;
		public override int Cond { get { Initialize(); return this.m_Cond; } protected set { this.m_Cond = value; } }
		protected int m_Bonus;
		public override int Bonus { get { Initialize(); return this.m_Bonus; } protected set { this.m_Bonus = value; } }
		protected int[] m_Custom;
		public override int[] Custom { get { Initialize(); return this.m_Custom; } protected set { this.m_Custom = value; } }
		protected int m_PopupLevel;
		public override int PopupLevel { get { Initialize(); return this.m_PopupLevel; } protected set { this.m_PopupLevel = value; } }
		public GiftPackHeroAwakenConfig() { this.m_HasBonus = false; }
		public override bool Initialize()
		{
			// When m_Initialized is already set, this returns false and the fields stay as loaded.
			if (this.m_Initialized) { return false; } 
			this.Stage = this.QueryInt("Stage");
			this.Rank = this.QueryInt("Rank");
			this.Cond = this.QueryInt("Cond");
			this.Bonus = this.QueryInt("Bonus");
			this.Custom = this.QueryIntArrayS("Custom");
			this.PopupLevel = this.QueryInt("PopupLevel");
			return base.Initialize();
		}
	}
}
