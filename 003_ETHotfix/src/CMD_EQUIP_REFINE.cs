/*
 * Handles message 4213 by passing the player and arguments to EquipEnsExtension.CMD_EQUIP_REFINE
 * and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_REFINE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4213;
		}
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_REFINE(player, args);
		}
	}
}
