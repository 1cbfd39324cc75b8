/*
 * Buys a limited-pass shop entry num times. The purchase count is recorded unless the entry has no
 * limit. Costs are spent and rewards given, scaled by num. The units spent are added to the
 * theme's ProgValue, and the purchase is logged.
 */
namespace ETHotfix
{
	public class Theme_LimitedPassShop : AThemeHandler
	{
		public override string DoShop(ETModel.Role role, int no, int num = 1)
		{
			ETModel.Theme theme = role.GetTheme(Index);
			if (theme == null)
				return "Activity_Expired";

			var shop = theme.GetConfig(no);
			if(!shop.IsNoLimit())
				theme.AddProgress(no, num);

			if (num > 1)
			{
				var itemIds = shop.CostItems;
				var itemNums = shop.CostNums;
				for (int i = 0; i < itemIds.Length; i++)
				{
					// For example, a cost of 10 with num 3 adds 30 to ProgValue and spends 30 of
					// that item.
					theme.ProgValue += itemNums[i] * num;					
					role.Cost(itemIds[i], itemNums[i] * num, Name);
				}

				foreach (var item in shop.GetBonusInfos())
					role.GiveBonus(item.ClassId, item.Amount * num, Name, 0);
			}
			else
			{
				for (int i = 0; i < shop.CostNums.Length; i++)
				{
					theme.ProgValue += shop.CostNums[i];
				}
				role.Cost(shop.CostItems, shop.CostNums, Name);
				role.GiveBonus(shop.GetBonusInfos(), Name, 0);
			}

			LogToDB(role, no, false);

			return null;
		}

	}
}
