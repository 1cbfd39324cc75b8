using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// One prize in a draw pool: weighted selection, with flags for public display and broadcast.
	/// </summary>
	[Serializable]
	public class ThemeDrawPropConfig : IConfig
    {
		/// <summary>
		/// 档次
		/// </summary>
		public virtual int Group { get; protected set; }

		/// <summary>
		/// 物品
		/// </summary>
		public virtual int ItemId { get; protected set; }

		/// <summary>
		/// 数量
		/// </summary>
		public virtual int Num { get; protected set; }

		/// <summary>
		/// 权重
		/// </summary>
		public virtual int Weight { get; protected set; }

		/// <summary>
		/// 概率
		/// </summary>
		public virtual float Prop { get; protected set; }

		/// <summary>
		/// 是否公示
		/// </summary>
		public virtual bool IsShow { get; protected set; }

		/// <summary>
		/// 是否广播
		/// </summary>
		public virtual bool IsBroadcast { get; protected set; }
    }
}
