/*
 * Declares the Giftpack/GiftPackArtifactConfig table with its own category and row type. The row
 * overrides the GiftPackConfig members Stage, Rank, Cond, Bonus, Custom and PopupLevel with
 * columns of the same names. Loading is lazy: the first getter call runs Initialize, which reads
 * all six and then defers to base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class GiftPackArtifactConfigCategory : GiftPackConfigCategory
	{
		public static GiftPackArtifactConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (GiftPackArtifactConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Giftpack/GiftPackArtifactConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class GiftPackArtifactConfig : GiftPackConfig
	{
		protected int m_Stage;
		protected int m_Rank;
		protected int m_Cond;
		protected int m_Bonus;
		protected int[] m_Custom;
		protected int m_PopupLevel;
		
		public override int Stage
		{
			get
			{
				Initialize();
				return m_Stage;
			}
			protected set
			{
				m_Stage = value;
			}
		}
		public override int Rank
		{
			get
			{
				Initialize();
				return m_Rank;
			}
			protected set
			{
				m_Rank = value;
			}
		}
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set
			{
				m_Cond = value;
			}
		}
		public override int Bonus
		{
			get
			{
				Initialize();
				return m_Bonus;
			}
			protected set
			{
				m_Bonus = value;
			}
		}
		public override int[] Custom
		{
			get
			{
				Initialize();
				return m_Custom;
			}
			protected set
			{
				m_Custom = value;
			}
		}
		/// <summary>
		/// PopupLevel overrides the base member, so gift pack code using GiftPackConfig gets this
		/// column through virtual dispatch.
		/// </summary>
		public override int PopupLevel
		{
			get
			{
				Initialize();
				return m_PopupLevel;
			}
			protected set
			{
				m_PopupLevel = value;
			}
		}
		/// <summary>
		/// m_HasBonus is false for this row; it is set in the constructor, not loaded from the
		/// table.
		/// </summary>
		public GiftPackArtifactConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Stage = QueryInt("Stage");
			Rank = QueryInt("Rank");
			Cond = QueryInt("Cond");
			Bonus = QueryInt("Bonus");
			Custom = QueryIntArrayS("Custom");
			PopupLevel = QueryInt("PopupLevel");
			return base.Initialize();
		}
	}
}
