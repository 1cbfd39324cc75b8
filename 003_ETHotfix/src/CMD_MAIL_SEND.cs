/*
 * Passes the mail send request for the player's role to the shared MailComponent and returns its
 * reply.
 */
using ETModel;

#nullable disable
namespace ETHotfix;

public class CMD_MAIL_SEND : RoleCommand
{
  public override ushort GetMsgID() => 2201;

  public override ETTask<DData> ProcessCommand(Player player, DData args)
  {
    return MailComponentSystem.CMD_MAIL_SEND(SingleEntity<MailComponent>.Instance, player.Role, args);
  }
}
