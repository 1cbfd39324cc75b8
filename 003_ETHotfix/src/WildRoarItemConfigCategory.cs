/*
 * Loads WildRoarItemConfig rows from the WildRoarItemConfig file through ACategory and sets the
 * static Instance after base.EndInit.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741056)]
	public class WildRoarItemConfigCategory : ETModel.ACategory<WildRoarItemConfig>
	{
		public static WildRoarItemConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(WildRoarItemConfig); } }

		public override string ConfigFile { get { return "WildRoarItemConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
