/*
 * Handles message 4207 by passing the player and arguments to
 * EquipEnsExtension.CMD_EQUIP_EQUIPCHANGE and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_EQUIPCHANGE : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4207;
		}
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_EQUIPCHANGE(player,args);
		}
	}
}
