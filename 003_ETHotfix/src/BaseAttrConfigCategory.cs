/*
 * Abstract base for attribute tables whose rows carry a base value, a growth per level and an item
 * id.
 */
using System.Collections.Generic; using System;
namespace ETHotfix
{
	public abstract class BaseAttrConfigCategory : ETModel.ACategory<BaseAttrConfig>
	{
		protected override void OnInitialized()
		{
			base.OnInitialized();
		}
	}

	public class BaseAttrConfig : ETModel.IConfig
	{
		public virtual string Attr { get; protected set; }
		public virtual Fix64 Value { get; protected set; }
		public virtual Fix64 Grow { get; protected set; }
		public virtual int Item { get; protected set; }

		/// <summary>
		/// Linear in level: with Value 10 and Grow 2, level 3 gives 10 + 2 * 3 = 16, and the
		/// default level 0 returns Value alone.
		/// </summary>
		public virtual Fix64 GetValue(int level = 0) => Value + Grow * level;
	}
}
