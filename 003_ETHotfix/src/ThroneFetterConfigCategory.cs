/*
 * Loads the Throne/ThroneFetterConfig table. Each row holds a single integer-array column, Group,
 * which is read on the first property access and published through the category's static Instance
 * after EndInit.
 */
namespace ETHotfix
{
	[ETModel.Config]
	public class ThroneFetterConfigCategory: ETModel.ACategory<ThroneFetterConfig>
	{
		public static ThroneFetterConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ThroneFetterConfig); }
		}

		public override string ConfigFile
		{
			get { return "Throne/ThroneFetterConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThroneFetterConfig: ETModel.IConfig
	{
		#region Property
		
		/// <summary>
		/// The getter returns the stored array reference itself, so a caller that changes its
		/// elements changes the cached row for every other reader.
		/// </summary>
		public int[] Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}

		#endregion
		
		protected int[] m_Group;

		public ThroneFetterConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Group = QueryIntArrayS("Group");
			
			return base.Initialize();
		}
	}
}
