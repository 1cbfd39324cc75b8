using ETModel;
using System;

namespace ETHotfix
{
	/// <summary>
	/// 搜刮配置表基类
	/// </summary>
	public abstract class LodeConfigCategory : ACategory<LodeConfig>
	{
		/// <summary>
		/// This assumes the Ids run from 1 to MaxId, with the top row not counted as a reachable
		/// level.
		/// </summary>
		public int MaxLevel => MaxId - 1;

		protected override void OnInitialized()
		{
			base.OnInitialized();
		}
	}

	/// <summary>
	/// 搜刮模式配置基类
	/// </summary>
	public class LodeConfig: IConfig
	{
		/// <summary>
		/// 类型
		/// </summary>
		public virtual int Type { get; protected set; }

		/// <summary>
		/// 图片
		/// </summary>
		public virtual string Icon { get; protected set; }

		/// <summary>
		/// 挑战分值
		/// </summary>
		public virtual int Challenge { get; protected set; }

		/// <summary>
		/// 升级条件
		/// </summary>
		public virtual LodeCondType UpgradeType { get; protected set; }

		/// <summary>
		/// 升级值[碎片|关卡ID]
		/// </summary>
		public virtual int UpgradeValue { get; protected set; }
	}
}
