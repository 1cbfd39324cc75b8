/*
 * Loads UnitLabelConfig rows from a table keyed "UnitLabelConfig". Each row has a Name and a Desc
 * string and a Color int. Any property read calls Initialize, which fills all three fields on its
 * first run. The static Instance is set after the category's EndInit.
 */
namespace ETHotfix
{
	[ETModel.Config]
	public class UnitLabelConfigCategory: ETModel.ACategory<UnitLabelConfig>
	{
		public static UnitLabelConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(UnitLabelConfig); }
		}

		public override string ConfigFile
		{
			get { return "UnitLabelConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class UnitLabelConfig: ETModel.IConfig
	{
		#region Property
		
		public string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}

		public string Desc
		{
			get
			{
				Initialize();
				return m_Desc;
			}
			protected set
			{
				m_Desc = value;
			}
		}

		/// <summary>
		/// Color is read with QueryInt and kept as a plain int.
		/// </summary>
		public int Color
		{
			get
			{
				Initialize();
				return m_Color;
			}
			protected set
			{
				m_Color = value;
			}
		}

		#endregion
		
		protected string m_Name;
		protected string m_Desc;
		protected int m_Color;

		public UnitLabelConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// The two string columns and the int column are loaded together in one call.
			Name = QueryString("Name");
			Desc = QueryString("Desc");
			Color = QueryInt("Color");
			
			return base.Initialize();
		}
	}
}
