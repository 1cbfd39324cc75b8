/*
 * Handles message 4205 by passing the player and arguments to EquipEnsExtension.CMD_EQUIP_ONEEQUIP
 * and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_ONEEQUIP : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4205;
		}
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_ONEEQUIP(player,args);
		}
	}
}
