/*
 * Handles message 4206 by passing the player and arguments to
 * EquipEnsExtension.CMD_EQUIP_ONEDISEQUIP and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_ONEDISEQUIP : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4206;
		}
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_ONEDISEQUIP(player,args);
		}
	}
}
