using System;
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节抽奖任务配置类.
    /// </summary>
	[ETModel.Config(-1073741568)]
	public class IceSnowDrawTaskConfigCategory : ThemeTaskConfigCategory
	{
        /// <summary>
        /// 实例.
        /// </summary>
        public static IceSnowDrawTaskConfigCategory Instance;

		/// <summary>
		/// 当前配置表项类型.
		/// </summary>
		public override Type ConfigType => typeof(IceSnowDrawTaskConfig);
		/// <summary>
		/// 当前配置表名.
		/// </summary>
		public override string ConfigFile => "Theme/IceSnowDrawTaskConfig";

		/// <summary>
		/// 结束初始化.
		/// 当此方法执行完时已初始化.
		/// </summary>
		public override void EndInit()
		{
			// The static Instance is published only after base.EndInit has completed.
			base.EndInit();
            Instance = this;
		}
	}
}
