/*
 * Handles message 4202 by passing the player and arguments to EquipEnsExtension.CMD_EQUIP_TAKEON
 * and returning its task.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EQUIP_TAKEON : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 4202;
		}
		
		public override ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return EquipEnsExtension.CMD_EQUIP_TAKEON(player, args);
		}
	}
}
