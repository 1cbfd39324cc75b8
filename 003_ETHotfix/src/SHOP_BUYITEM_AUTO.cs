/*
 * Forwards an automatic shop purchase for the player's role to ShopComponent and returns its
 * reply.
 */
using ETModel;

namespace ETHotfix
{
	public class SHOP_BUYITEM_AUTO : RoleCommand
	{
		public override ushort GetMsgID() { return 4303; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
            return ShopComponent.Instance.SHOP_BUYITEM_AUTO(player.Role, args);
		}
	}
}
