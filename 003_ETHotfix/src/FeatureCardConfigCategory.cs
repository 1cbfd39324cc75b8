/*
 * Category that binds the Activity/FeatureCardConfig table to the FeatureCardConfig row type and
 * publishes itself as Instance once EndInit has run its base.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class FeatureCardConfigCategory : ACategory<FeatureCardConfig>
	{
		public static FeatureCardConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (FeatureCardConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/FeatureCardConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
