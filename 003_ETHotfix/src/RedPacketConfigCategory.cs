/*
 * Validate only logs errors for red packet rows; it does not throw. A row's id must exist in
 * ItemConfigCategory, and each random count set must list GetCount entries that add up to
 * TotalCount.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int) AppType.AllServer | (int) AppType.Robot)]
	public class RedPacketConfigCategory : ACategory<RedPacketConfig>
	{
		public static RedPacketConfigCategory Instance;

		public override void Validate()
		{
			foreach (var kv in dict)
			{
				if (!ItemConfigCategory.Instance.Contains(kv.Key))
				{
					Log.Error($"*** 道具{kv.Key}为红包类型，但未在{nameof(ItemConfig)}配置数据，请检查配置是否正确 ***");
					continue;
				}

				int totalCount = 0;
				// Sets are keyed "1" to RandomCount.Count. Example: with GetCount 3 and TotalCount
				// 10, the set [2, 3, 5] passes. The set [5, 5] fails the length check, so its sum
				// check is skipped.
				for (int i = 1; i <= kv.Value.RandomCount.Count; i++)
				{
					totalCount = 0;
					var counts = kv.Value.RandomCount.QueryIntArray(i.ToString());
					if (counts.Length != kv.Value.GetCount)
					{
						Log.Error($"*** 红包 {kv.Key} 的随机数量配置 {i} 的可领取数量 {counts.Length} 与红包可领取数量不符 {kv.Value.GetCount} ***");
						continue;
					}

					foreach (var count in counts)
					{
						totalCount += count;
					}

					if (totalCount != kv.Value.TotalCount)
					{
						Log.Error($"*** 红包 {kv.Key} 的随机数量配置 {i} 的总数量 {totalCount} 与红包总数量不符 {kv.Value.TotalCount} ***");
					}
				}
			}
		}

		public override Type ConfigType
		{
			get { return typeof(RedPacketConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/RedPacketConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
