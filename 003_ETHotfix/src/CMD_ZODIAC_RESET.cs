/*
 * Handles message 1752 by awaiting the reset handler on the shared ZodiacHelper instance with the
 * player and arguments.
 */
using MongoDB.Bson;
using ETModel;
namespace ETHotfix
{
	[Message(1752)]
	public class CMD_ZODIAC_RESET : RoleCommand
	{
		public override ushort GetMsgID() => 1752;

        public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
        {
            return await SingleComponent<ZodiacHelper>.Instance.CMD_ZODIAC_RESET(player, args);
        }
    }
}
