/*
 * Describes the ExerciseRewardConfig table, where each row has a Type and one reward given as an
 * enum type, an id and a count. Rows are filled lazily: any getter calls Initialize, which reads
 * all four columns once and then defers to base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ExerciseRewardConfigCategory : ACategory<ExerciseRewardConfig>
	{
		public static ExerciseRewardConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (ExerciseRewardConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "ExerciseRewardConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ExerciseRewardConfig : IConfig
	{
		/// <summary>
		/// Public named integers on the row type, not loaded from the table. As C# constants they
		/// are copied into calling code when it compiles, so changing one needs a rebuild of those
		/// callers.
		/// </summary>
		public const int Pve = 1;
		public const int Pvp = 3;
		protected int m_Type;
		protected ItemType m_BonusType1;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		
		public int Type
		{
			get
			{
				Initialize();
				return m_Type;
			}
			protected set
			{
				m_Type = value;
			}
		}
		public ItemType BonusType1
		{
			get
			{
				Initialize();
				return m_BonusType1;
			}
			protected set
			{
				m_BonusType1 = value;
			}
		}
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set
			{
				m_BonusId1 = value;
			}
		}
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set
			{
				m_BonusNum1 = value;
			}
		}
		public ExerciseRewardConfig()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// BonusType1 is parsed into the ItemType enum by QueryEnum, while the other three columns
		/// come from QueryInt. All are set before base.Initialize is called.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Type = QueryInt("Type");
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
	}
}
