/*
 * Defines the Giftpack/GiftPackActiveConfig table as a GiftPackConfig row type, where Stage, Rank,
 * Cond, Bonus, Custom and PopupLevel all override base members. The category derives from
 * GiftPackConfigCategory and publishes itself as Instance after base.EndInit. Each row fills its
 * fields lazily on the first getter call.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class GiftPackActiveConfigCategory : GiftPackConfigCategory
	{
		public static GiftPackActiveConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (GiftPackActiveConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Giftpack/GiftPackActiveConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class GiftPackActiveConfig : GiftPackConfig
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
		/// <summary>
		/// Custom is an integer array from QueryIntArrayS. The getter returns the stored array, so
		/// element writes by a caller persist for every later reader.
		/// </summary>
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
		public GiftPackActiveConfig()
		{
			m_HasBonus = false;
		}
		
		/// <summary>
		/// All six columns are read before base.Initialize, so the base runs only after this row's
		/// fields are set.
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
			Bonus = QueryInt("Bonus");
			Custom = QueryIntArrayS("Custom");
			PopupLevel = QueryInt("PopupLevel");
			return base.Initialize();
		}
	}
}
