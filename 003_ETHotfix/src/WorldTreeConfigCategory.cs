/*
 * Binds WorldTreeConfig rows to the WorldTreeConfig file via ACategory, and publishes the category
 * as Instance after base.EndInit.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class WorldTreeConfigCategory : ETModel.ACategory<WorldTreeConfig>
	{
		public static WorldTreeConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(WorldTreeConfig); } }

		public override string ConfigFile { get { return "WorldTreeConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
