/*
 * Declares the seven-day login category: it names ActivitySevenLoginConfig as the row type, gives
 * the table path, and sets the static Instance after base.EndInit.
 */
namespace ETHotfix
{
	/// <summary>
	/// 七日登陆 配置
	/// </summary>
	[ETModel.Config(ETModel.ConfigType.FilterOut)]
	public class ActivitySevenLoginConfigCategory : ActivityConfigCategory
	{
		public static ActivitySevenLoginConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ActivitySevenLoginConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/ActivitySevenLoginConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
