/*
 * Binds Giftpack/GiftPackActiveDateConfig to GiftPackActiveDateConfig, a GiftPackConfig row with
 * the same members as the other gift pack rows plus CondArgs. Initialize loads Stage, Rank, Cond,
 * CondArgs, Bonus, Custom and PopupLevel on the first getter call. The category sets Instance
 * after base.EndInit.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class GiftPackActiveDateConfigCategory : GiftPackConfigCategory
	{
		public static GiftPackActiveDateConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (GiftPackActiveDateConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Giftpack/GiftPackActiveDateConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class GiftPackActiveDateConfig : GiftPackConfig
	{
		protected int m_Stage;
		protected int m_Rank;
		protected int m_Cond;
		protected int[] m_CondArgs;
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
		/// <summary>
		/// CondArgs overrides a GiftPackConfig member that the Active and Artifact rows do not
		/// override. Here it is an integer array read from its own column right after Cond.
		/// </summary>
		public override int[] CondArgs
		{
			get
			{
				Initialize();
				return m_CondArgs;
			}
			protected set
			{
				m_CondArgs = value;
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
		public GiftPackActiveDateConfig()
		{
			m_HasBonus = false;
		}
		
		/// <summary>
		/// Returns false on any call after the first. Getters do not check the result; they rely
		/// only on the first call having filled the fields.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Stage = QueryInt("Stage");
			Rank = QueryInt("Rank");
			Cond = QueryInt("Cond");
			CondArgs = QueryIntArrayS("CondArgs");
			Bonus = QueryInt("Bonus");
			Custom = QueryIntArrayS("Custom");
			PopupLevel = QueryInt("PopupLevel");
			return base.Initialize();
		}
	}
}
