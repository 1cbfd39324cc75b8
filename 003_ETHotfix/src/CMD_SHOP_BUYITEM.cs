/*
 * Forwards a shop purchase for the player's role to ShopComponent and returns its result
 * unchanged.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_SHOP_BUYITEM : RoleCommand
	{
		public override ushort GetMsgID() { return 4301; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return ShopComponent.Instance.SHOP_BUYITEM(player.Role, args);
		}
	}
}
