/*
 * Loads legion cup win-count attribute rows from Legion/LegionCupWinTimesAttrConfig, each with a
 * single fixed-point Attr value and no rewards; Instance is set after base.EndInit.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionCupWinTimesAttrConfigCategory: ACategory<LegionCupWinTimesAttrConfig>
	{
		public static LegionCupWinTimesAttrConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionCupWinTimesAttrConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionCupWinTimesAttrConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionCupWinTimesAttrConfigCategory.Instance = this;
		}
	}

	public class LegionCupWinTimesAttrConfig : IConfig
	{
		/// <summary>
		/// global:: makes the compiler look up Fix64 from the global namespace rather than from
		/// ETHotfix or ETModel.
		/// </summary>
		protected global::Fix64 m_Attr;

		public global::Fix64 Attr { get{ Initialize(); return m_Attr; } protected set {m_Attr = value;} }

		public LegionCupWinTimesAttrConfig()
		{
			this.m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			this.Attr = this.QueryFix64("Attr");
			return base.Initialize();
		}
	}
}
