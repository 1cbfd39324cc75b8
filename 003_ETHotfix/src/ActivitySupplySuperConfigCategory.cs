/*
 * Declares the resource station category: ActivitySupplySuperConfig is its row type, the string
 * gives the table path, and EndInit publishes the object in the static Instance after
 * base.EndInit.
 */
namespace ETHotfix
{
	/// <summary>
	/// 剩余活动-资源站 配置
	/// </summary>
	[ETModel.Config(ETModel.ConfigType.FilterOut)]
	public class ActivitySupplySuperConfigCategory : ActivityConfigCategory
	{
		public static ActivitySupplySuperConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ActivitySupplySuperConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/ActivitySupplySuperConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
