/*
 * Handles message 4211 by passing the player and arguments to
 * EquipEnsExtension.CMD_EQUIP_ALLCOMPOSE and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_ALLCOMPOSE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4211;
		}
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_ALLCOMPOSE(player, args);
		}
	}
}
