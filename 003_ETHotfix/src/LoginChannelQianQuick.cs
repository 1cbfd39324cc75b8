/*
 * Quick-channel login check: posts token, uid and product_code as a form and requires a reply that
 * trims to "1", then syncs the local account from "_user". There is no timestamp check in this
 * channel.
 */
using System;
using System.Net.Http;

using ETModel;

namespace ETHotfix
{
	public class LoginChannelQianQuick : ILoginChannel
	{
		public override string Channel { get { return ChannelHelper.Foramt(GameChannel.QianQuick); } }

		protected readonly string APP_URL_CHECKUSERINFO = "http://qkcheckuser.publisher-one.example/v2/checkUserInfo";

		public override async ETTask<string> CheckLogin(string account, int distId, DData args)
		{
			var token = args.QueryString("token", null);
			var uid = args.QueryString("uid", null);
			var productCode = args.QueryString("product_code", null);
			var channelCode = args.QueryString("channel_code", null);
            var data = new DData();
			data.Set("token", token);
			data.Set("uid", uid);
			data.Set("product_code", productCode);
            var result = await HttpX.PostFormAsync(APP_URL_CHECKUSERINFO, data.ToHttpParam());
            // Anything other than exactly "1" after trimming, including an empty reply, is logged
            // with the uid and product code and rejected.
            if (string.IsNullOrEmpty(result) || result.Trim() != "1")
            {
                Log.Info($"{uid}&{productCode} {nameof(CheckLogin)}: {result}");
				return "Server_Login_CheckFailed";
			}
			var user = args.QueryData("_user");
			return await LoginServerComponentSystem.SyncLocalAccount(SingleComponent<LoginServerComponent>.Instance, account, distId, user);
		}
	}
}
