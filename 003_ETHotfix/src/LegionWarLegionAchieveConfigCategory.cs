/*
 * Registers the category for LegionWarLegionAchieveConfig rows, read from
 * Legion/LegionWarLegionAchieveConfig.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionWarLegionAchieveConfigCategory: ACategory<LegionWarLegionAchieveConfig>
	{
		/// <summary>
		/// Null until EndInit runs, and assigned only after base.EndInit completes.
		/// </summary>
		public static LegionWarLegionAchieveConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionWarLegionAchieveConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionWarLegionAchieveConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionWarLegionAchieveConfigCategory.Instance = this;
		}
	}
}
