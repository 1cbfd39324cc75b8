/*
 * Handles message 4210 by passing the player and arguments to EquipEnsExtension.CMD_EQUIP_COMPOSE
 * and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_COMPOSE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4210;
		}
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_COMPOSE(player, args);
		}
	}
}
