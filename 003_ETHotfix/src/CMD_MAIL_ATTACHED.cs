/*
 * Passes the mail attachment request for the player's role to the shared MailComponent and returns
 * its reply.
 */
using ETModel;

#nullable disable
namespace ETHotfix;

public class CMD_MAIL_ATTACHED : RoleCommand
{
  public override ushort GetMsgID() => 2205;

  public override ETTask<DData> ProcessCommand(Player player, DData args)
  {
    return MailComponentSystem.CMD_MAIL_ATTACHED(SingleEntity<MailComponent>.Instance, player.Role, args);
  }
}
