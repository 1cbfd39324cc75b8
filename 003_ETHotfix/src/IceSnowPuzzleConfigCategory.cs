using System;
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节拼图配置类.
    /// </summary>
	[ETModel.Config(-1073741568)]
	public class IceSnowPuzzleConfigCategory : ThemeConfigCategory
	{
        /// <summary>
        /// 实例.
        /// </summary>
        public static IceSnowPuzzleConfigCategory Instance;

		/// <summary>
		/// 当前配置表项类型.
		/// </summary>
		public override Type ConfigType => typeof(IceSnowPuzzleConfig);
		/// <summary>
		/// 当前配置表名.
		/// </summary>
		public override string ConfigFile => "Theme/IceSnowPuzzleConfig";

		/// <summary>
		/// 结束初始化.
		/// 当此方法执行完时已初始化.
		/// </summary>
		public override void EndInit()
		{
			// The static Instance is published after base.EndInit completes.
			base.EndInit();
            Instance = this;
		}
	}
}
