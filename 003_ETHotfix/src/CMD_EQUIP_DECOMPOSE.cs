/*
 * Handles message 4208 by passing the player and arguments to
 * EquipEnsExtension.CMD_EQUIP_DECOMPOSE and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_DECOMPOSE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4208;
		}

		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_DECOMPOSE(player, args);
		}
	}
}
