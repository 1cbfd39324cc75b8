using System;
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节活动通行证配置类.
    /// </summary>
	[ETModel.Config(-1073741568)]
	public class IceSnowPassConfigCategory : ThemeConfigCategory
	{
        /// <summary>
        /// 实例.
        /// </summary>
        public static IceSnowPassConfigCategory Instance;

		/// <summary>
		/// 当前配置表项类型.
		/// </summary>
		public override Type ConfigType => typeof(IceSnowPassConfig);
		/// <summary>
		/// 当前配置表名.
		/// </summary>
		public override string ConfigFile => "Theme/IceSnowPassConfig";

		/// <summary>
		/// 结束初始化.
		/// 当此方法执行完时已初始化.
		/// </summary>
		public override void EndInit()
		{
			// Instance is assigned only after base.EndInit has run.
			base.EndInit();
            Instance = this;
		}
	}
}
