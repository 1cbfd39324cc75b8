/*
 * Verifies a client login for the Qian channel by posting the client's token, app id, user id and
 * channel id as a form to a remote check endpoint. Only a reply that trims to "1" passes, and the
 * login server component then syncs the local account. An optional timestamp check runs first, and
 * a subclass reuses the whole flow.
 */
using System;
using System.Net.Http;

using ETModel;

namespace ETHotfix {
	public class LoginChannelQian : ILoginChannel {
		/// <summary>
		/// Static, so one setting covers every instance and the subclass; while false, the "tokent"
		/// value is never checked.
		/// </summary>
		public static bool VerifyTimestamp;

		public override string Channel { get { return ChannelHelper.Foramt(GameChannel.Qian); } }

		protected readonly string APP_URL_CHECKUSERINFO = "http://serapi.publisher-one.example/apiu/checkUserInfo";
		protected readonly string APP_URL_CHECKREALUSER = "http://serapi.publisher-one.example/apiu/checkRealUser";

		/// <summary>
		/// Virtual so each subclass can supply its own fallback app id.
		/// </summary>
		protected virtual string IOS_APP_ID { get { return "YOUR_IOS_APP_ID"; } }

		public override async ETTask<string> CheckLogin(string account, int distId, DData args)
		{
			// 验证时间戳
			var tokent = args.QueryLong("tokent", 0);
			// A missing "tokent" reads as 0, so while the check is on, a request without it is
			// rejected.
			if (VerifyTimestamp && DateMgr.Game.Now - tokent > 86400)
                return "Server_Login_OverTime";
			var token = args.QueryString("token", null);
			var appId = args.QueryString("appId", null);
			var userId = args.QueryString("userId", null);
			var channelId = args.QueryString("channelId", null);
			// A client that sends no app id is checked against this class's iOS app id instead.
			if (string.IsNullOrEmpty(appId)) appId = IOS_APP_ID;
            var data = new DData();
			data.Set("token", token);
			data.Set("appId", appId);
			data.Set("userId", userId);
			data.Set("channelId", channelId);
            var result = await HttpX.PostFormAsync(APP_URL_CHECKUSERINFO, data.ToHttpParam());
            // A null, empty or any other reply fails; only "1", ignoring surrounding whitespace,
            // passes.
            if (string.IsNullOrEmpty(result) || result.Trim() != "1")
            {
                Log.Info($"{userId}&{appId}&{channelId} {nameof(CheckLogin)}: {result}");
                return "Server_Login_CheckFailed";
			}
			// The "_user" data from the request goes to the account sync, whose result string is
			// returned unchanged.
			var user = args.QueryData("_user");
			return await LoginServerComponentSystem.SyncLocalAccount(SingleComponent<LoginServerComponent>.Instance, account, distId, user);
		}

		/// <summary>
		/// Runs the same flow as CheckLogin, but posts to the real-user endpoint; it is not part of
		/// the interface override.
		/// </summary>
		public async ETTask<string> CheckRealLogin(string account, int distId, DData args)
		{
			// 验证时间戳
			var tokent = args.QueryLong("tokent", 0);
			if (VerifyTimestamp && DateMgr.Game.Now - tokent > 86400)
                return "Server_Login_OverTime";
			var token = args.QueryString("token", null);
			var appId = args.QueryString("appId", null);
			var userId = args.QueryString("userId", null);
			var channelId = args.QueryString("channelId", null);
			if (string.IsNullOrEmpty(appId)) appId = IOS_APP_ID;
            var data = new DData();
			data.Set("token", token);
			data.Set("appId", appId);
			data.Set("userId", userId);
			data.Set("channelId", channelId);
            var result = await HttpX.PostFormAsync(APP_URL_CHECKREALUSER, data.ToHttpParam());
            if (string.IsNullOrEmpty(result) || result.Trim() != "1")
            {
                Log.Info($"{userId}&{appId}&{channelId} {nameof(CheckLogin)}: {result}");
                return "Server_Login_CheckFailed";
			}
			var user = args.QueryData("_user");
			return await LoginServerComponentSystem.SyncLocalAccount(SingleComponent<LoginServerComponent>.Instance, account, distId, user);
		}
	}

	/// <summary>
	/// Keeps the parent's checks and changes only the channel name and the fallback iOS app id.
	/// </summary>
	public class LoginChannelQian2 : LoginChannelQian
	{
		public override string Channel { get { return ChannelHelper.Foramt(GameChannel.Qian2); } }
		protected override string IOS_APP_ID { get { return "YOUR_IOS_APP_ID_2"; } }
	}
}
