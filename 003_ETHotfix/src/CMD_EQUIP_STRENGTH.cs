/*
 * Handles message 4204 by passing the player and arguments to EquipEnsExtension.CMD_EQUIP_STRENGTH
 * and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_STRENGTH : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4204;
		}
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_STRENGTH(player, args);
		}
	}
}
