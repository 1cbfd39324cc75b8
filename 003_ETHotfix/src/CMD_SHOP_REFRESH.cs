/*
 * Forwards a shop refresh for the player's role to ShopComponent and returns its result unchanged.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_SHOP_REFRESH : RoleCommand
	{
		public override ushort GetMsgID() { return 4302; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return ShopComponent.Instance.SHOP_REFRESH(player.Role, args);
		}
	}
}
