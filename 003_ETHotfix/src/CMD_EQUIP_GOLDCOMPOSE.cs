/*
 * Handles message 4215 by passing the player and arguments to
 * EquipEnsExtension.CMD_EQUIP_GOLDCOMPOSE and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_GOLDCOMPOSE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4215;
		}
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_GOLDCOMPOSE(player, args);
		}
	}
}
