/*
 * Handles message 4203 by passing the player and arguments to EquipEnsExtension.CMD_EQUIP_TAKEOFF
 * and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_TAKEOFF : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4203;
		}
		
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_TAKEOFF(player, args);
		}
	}
}
