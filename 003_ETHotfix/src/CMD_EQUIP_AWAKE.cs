/*
 * Handles message 4214 by passing the player and arguments to EquipEnsExtension.CMD_EQUIP_AWAKE
 * and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_AWAKE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4214;
		}
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_AWAKE(player, args);
		}
	}
}
