using System;
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节活动礼包配置类.
    /// </summary>
	[ETModel.Config(-1073741568)]
	public class IceSnowGiftConfigCategory : ThemeConfigCategory
	{
        /// <summary>
        /// 实例.
        /// </summary>
        public static IceSnowGiftConfigCategory Instance;

		/// <summary>
		/// 当前配置表项类型.
		/// </summary>
		public override Type ConfigType => typeof(IceSnowGiftConfig);
		/// <summary>
		/// 当前配置表名.
		/// </summary>
		public override string ConfigFile => "Theme/IceSnowGiftConfig";

		/// <summary>
		/// 结束初始化.
		/// 当此方法执行完时已初始化.
		/// </summary>
		public override void EndInit()
		{
			// Instance is set after base.EndInit, so it refers only to a category whose base
			// end-of-init step has run.
			base.EndInit();
            Instance = this;
		}
	}
}
