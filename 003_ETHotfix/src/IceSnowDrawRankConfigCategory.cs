using System;
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节抽奖排行配置类.
    /// </summary>
	[ETModel.Config(1073742080)]
	public class IceSnowDrawRankConfigCategory : RankGroupBonusConfigCategory
	{
        /// <summary>
        /// 实例.
        /// </summary>
        public static IceSnowDrawRankConfigCategory Instance;

		/// <summary>
		/// 当前配置表项类型.
		/// </summary>
		public override Type ConfigType => typeof(IceSnowDrawRankConfig);
		/// <summary>
		/// 当前配置表名.
		/// </summary>
		public override string ConfigFile => "Theme/IceSnowDrawRankConfig";

		/// <summary>
		/// 结束初始化.
		/// 当此方法执行完时已初始化.
		/// </summary>
		public override void EndInit()
		{
			// Instance is assigned only after base.EndInit returns. Readers of Instance therefore
			// never see a category whose base initialization has not run; if it throws, the
			// previous Instance stays in place.
			base.EndInit();
            Instance = this;
		}
	}
}
