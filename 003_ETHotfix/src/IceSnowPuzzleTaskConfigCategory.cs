using System;
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节拼图任务配置类.
    /// </summary>
	[ETModel.Config(-1073741568)]
	public class IceSnowPuzzleTaskConfigCategory : ThemeTaskConfigCategory
	{
        /// <summary>
        /// 实例.
        /// </summary>
        public static IceSnowPuzzleTaskConfigCategory Instance;

		/// <summary>
		/// 当前配置表项类型.
		/// </summary>
		public override Type ConfigType => typeof(IceSnowPuzzleTaskConfig);
		/// <summary>
		/// 当前配置表名.
		/// </summary>
		public override string ConfigFile => "Theme/IceSnowPuzzleTaskConfig";

		/// <summary>
		/// 结束初始化.
		/// 当此方法执行完时已初始化.
		/// </summary>
		public override void EndInit()
		{
			// Instance is set only after base.EndInit has finished.
			base.EndInit();
            Instance = this;
		}
	}
}
