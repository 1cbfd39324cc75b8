/*
 * Handles message 4212 by passing the player and arguments to EquipEnsExtension.CMD_EQUIP_STARUP
 * and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_STARUP : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4212;
		}
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_STARUP(player, args);
		}
	}
}
