/*
 * Two-step channel: Login exchanges the client's code for the remote token reply, signed with the
 * game id and key, and returns that reply or a failure message. CheckLogin then only syncs the
 * local account from "_user".
 */
using System;
using System.Net.Http;
using ETModel;

namespace ETHotfix
{
	public class LoginChannelRenmeDor : ILoginChannel
	{
		public override string Channel { get { return ChannelHelper.Foramt(GameChannel.RenmeDor); } }

		protected readonly string APP_URL_CHECKUSERINFO = "https://api-hk.publisher-two.example/users/v1.0/tokens";

		private const int GAME_ID = 4;
		private const string SECRET_KEY = "YOUR_SECRET_KEY";

		public override async ETTask<DData> Login(DData args)
		{
			var code = args.QueryString("code", null);
			// Milliseconds are truncated to whole seconds, so 12,345,678 ms gives 12345.
			var ts = (int)(DateMgr.Local.GetMillisecond() / 1000);
			var trace_id = Guid.NewGuid().ToString();
			//sign =md5(code+game_id+trace_id+ts+secret_key)
			var para = new DData();
			para.Set("code", code);
			para.Set("game_id", GAME_ID);
			para.Set("trace_id", trace_id);
			para.Set("ts", ts);
			// The sign covers the four fields already set plus the key, so it must be added last
			// and is not part of its own input.
			para.Set("sign", Security.MD5(para.ToHttpParam() + SECRET_KEY));

            var result = await HttpX.PostJosnAsync(APP_URL_CHECKUSERINFO, para);

            var jsonR = DData.RestoreJson(result);
            if (string.IsNullOrEmpty(result) || !jsonR.TryGetValue("msg", out var msg))
            {
                Log.Info($"{nameof(Login)} fail: {para}\nwith result:{result}");
                return new DData("msg", "Server_Login_CheckFailed");
            }

            // A reply is accepted only when msg is exactly "ok"; otherwise the caller receives msg
            // Server_Login_CheckFailed.
            if (msg.ToString() != "ok")
            {
                Log.Info($"{nameof(Login)} fail: {para}\nwith result:{msg}");
                return new DData("msg", "Server_Login_CheckFailed");
            }
			return jsonR;
		}

		public override async ETTask<string> CheckLogin(string account, int distId, DData args)
		{
			var user = args.QueryData("_user");
			return await LoginServerComponentSystem.SyncLocalAccount(SingleComponent<LoginServerComponent>.Instance, account, distId, user);
		}
	}
}
