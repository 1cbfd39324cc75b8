using System;
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节惊喜道具配置类.
    /// </summary>
	[ETModel.Config(-1073741568)]
	public class IceSnowSurprisePropConfigCategory : ThemeDrawPropConfigCategory
	{
        /// <summary>
        /// 实例.
        /// </summary>
        public static IceSnowSurprisePropConfigCategory Instance;

		/// <summary>
		/// 当前配置表项类型.
		/// </summary>
		public override Type ConfigType => typeof(IceSnowSurprisePropConfig);
		/// <summary>
		/// 当前配置表名.
		/// </summary>
		public override string ConfigFile => "Theme/IceSnowSurprisePropConfig";

		/// <summary>
		/// 结束初始化.
		/// 当此方法执行完时已初始化.
		/// </summary>
		public override void EndInit()
		{
			// Instance is published only once base.EndInit has completed.
			base.EndInit();
            Instance = this;
		}
	}
}
