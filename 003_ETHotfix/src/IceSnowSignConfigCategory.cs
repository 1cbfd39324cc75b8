using System;
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节签到配置类.
    /// </summary>
	[ETModel.Config(-1073741568)]
	public class IceSnowSignConfigCategory : ThemeConfigCategory
	{
        /// <summary>
        /// 实例.
        /// </summary>
        public static IceSnowSignConfigCategory Instance;

		/// <summary>
		/// 当前配置表项类型.
		/// </summary>
		public override Type ConfigType => typeof(IceSnowSignConfig);
		/// <summary>
		/// 当前配置表名.
		/// </summary>
		public override string ConfigFile => "Theme/IceSnowSignConfig";

		/// <summary>
		/// 结束初始化.
		/// 当此方法执行完时已初始化.
		/// </summary>
		public override void EndInit()
		{
			// Instance is assigned after base.EndInit, so it never points to a category whose base
			// initialization has not run.
			base.EndInit();
            Instance = this;
		}
	}
}
