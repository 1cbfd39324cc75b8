/*
 * Handles message 4209 by passing the player and arguments to
 * EquipEnsExtension.CMD_EQUIP_ALLDECOMPOSE and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_ALLDECOMPOSE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4209;
		}
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_ALLDECOMPOSE(player, args);
		}
	}
}
