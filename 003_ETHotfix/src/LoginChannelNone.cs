/*
 * Default-channel login: unless in stress mode, asks the account server (command 2001) to validate
 * the account, userId and token, and copies the returned user into "_user" before syncing the
 * local account. The Report methods post anti-addiction events only when that feature is enabled.
 */
using System;
using System.Net.Http;
using ETModel;

namespace ETHotfix
{
    public class LoginChannelNone : ILoginChannel
    {
        public override string Channel { get { return ChannelHelper.Foramt(GameChannel.None); } }

        public override async ETTask<string> CheckLogin(string account, int distId, DData args)
        {
            var user = args.QueryData("_user");
            var msg_user = new DData("account", account, "userId", args.Query("userId"), "token", args.QueryString("token", null));
            // In stress mode the account server is skipped and "_user" is used as received.
            if (!App.Options.IsStressMode)
            {
                var reply_user = await InnerCommand.Send(AppType.AccountServer, 2001, msg_user);
                // A failed reply returns its error description and stops before any account sync.
                if (!ErrType.IsSuccess(reply_user)) return ErrType.GetErrorDesc(reply_user);
                user.Copy(reply_user.QueryData("user"));
            }
            args.Set("_user", user);

            //设置登录的账号
            return await LoginServerComponentSystem.SyncLocalAccount(SingleComponent<LoginServerComponent>.Instance, account, distId, user);
        }

        public override void ReportLogin(Player player)
        {
            if (App.EnableAntiAddiction)
            {
                // Posted and not awaited; the method returns at once.
                InnerCommand.Post(AppType.AccountServer, 2002, new DData("account", player.Account, "uid", player.ActorId, "dist", App.DistId));
            }
        }

        public override void ReportLogout(Player player)
        {
            if (App.EnableAntiAddiction)
            {
                InnerCommand.Post(AppType.AccountServer, 2003, new DData("account", player.Account, "uid", player.ActorId));
            }
        }

        public override void ReportCharge(Player player, int amount)
        {
            if (App.EnableAntiAddiction)
            {
                InnerCommand.Post(AppType.AccountServer, 2004, new DData("account", player.Account, "amount", amount));
            }
        }
    }
}
