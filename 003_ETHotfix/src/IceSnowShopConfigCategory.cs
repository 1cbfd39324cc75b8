using System;
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节商店配置类.
    /// </summary>
	[ETModel.Config(-1073741568)]
	public class IceSnowShopConfigCategory : ThemeConfigCategory
	{
        /// <summary>
        /// 实例.
        /// </summary>
        public static IceSnowShopConfigCategory Instance;

		/// <summary>
		/// 当前配置表项类型.
		/// </summary>
		public override Type ConfigType => typeof(IceSnowShopConfig);
		/// <summary>
		/// 当前配置表名.
		/// </summary>
		public override string ConfigFile => "Theme/IceSnowShopConfig";

		/// <summary>
		/// 结束初始化.
		/// 当此方法执行完时已初始化.
		/// </summary>
		public override void EndInit()
		{
			// Instance is published only after base.EndInit returns.
			base.EndInit();
            Instance = this;
		}
	}
}
