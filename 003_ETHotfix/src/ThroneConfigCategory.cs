/*
 * Points a category of ThroneConfig rows at the Throne/ThroneConfig table and sets the static
 * Instance after EndInit.
 */
namespace ETHotfix
{
	[ETModel.Config]
	public class ThroneConfigCategory: ETModel.ACategory<ThroneConfig>
	{
		public static ThroneConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ThroneConfig); }
		}

		public override string ConfigFile
		{
			get { return "Throne/ThroneConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
