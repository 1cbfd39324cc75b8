/*
 * Works out how many items a role can afford from one held currency or item.
 */
using ETModel;

namespace ETHotfix
{
	[HideInHierarchy]
	public class ShopHelper : SingleComponent<ShopHelper>
	{
		/// <summary>
		/// 按持有数量计算最多可购买的数量
		/// </summary>
		public int GetMaxBuyNum(Role role, int itemId, int price)
		{
			long num = 0;
			if (itemId == 1001)
				num = role.Profile.Gold;
			else if (itemId == 1002)
				num = role.Profile.Diamond;
			else
				num = role.GetItemNum(itemId);
			// Integer division truncates: 250 held at price 100 gives 2.
			return (int)(num / price);
		}
	}
}
