/*
 * Passes the mail read request for the player's role to the shared MailComponent and returns its
 * reply.
 */
using ETModel;

#nullable disable
namespace ETHotfix;

public class CMD_MAIL_REDA : RoleCommand
{
  public override ushort GetMsgID() => 2204;

  public override ETTask<DData> ProcessCommand(Player player, DData args)
  {
    return MailComponentSystem.CMD_MAIL_READ(SingleEntity<MailComponent>.Instance, player.Role, args);
  }
}
