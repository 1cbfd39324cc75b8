/*
 * Hive-channel login check: reads the client timestamp and the "_user" data, then posts the device
 * id, mapped app id and player id as JSON with the ptoken to the token endpoint, using the sandbox
 * one in test mode. A non-empty reply whose result_code is 0 counts as success, and only then is
 * the account handed to LoginServerComponentSystem.SyncLocalAccount, whose string becomes the
 * login result. Each failed step returns a fixed error key instead.
 */
using System;
using System.Net.Http;
using System.Web;
using ETModel;
using MongoDB.Bson;


namespace ETHotfix {
	public class LoginChannelHive : ILoginChannel {
		/// <summary>
		/// Static, so every instance shares it; false by default, which skips the age check until
		/// it is set to true.
		/// </summary>
		public static bool VerifyTimestamp;

		public override string Channel { get { return ChannelHelper.Foramt(GameChannel.Hive); } }

		protected readonly string APP_SECRET = "YOUR_HIVE_APP_SECRET";
		//国内 AUTH
		protected readonly string APP_URL_CHECKUSER_NORMAL = "https://auth.qpyou.cn/game/token/get-token";
		//国外 AUTH
		protected readonly string APP_URL_CHECKUSER_GLOBAL = "https://auth.globalwithhive.com/game/token/get-token";
		//测试 AUTH
		protected readonly string APP_URL_CHECKUSER_SANDBOX = "https://sandbox-auth.qpyou.cn/game/token/get-token";

		public override async ETTask<string> CheckLogin(string account, int distId, DData args)
		{
            #region //获取 Args
			// 验证时间戳
			var tokent = args.QueryLong("tokent", 0);
			// Rejects when the game clock is more than 86400 past tokent: Now 100000 and tokent
			// 10000 give 90000, so the login is too old. A missing tokent defaults to 0, so with
			// the check on it fails once Now exceeds 86400.
			if (VerifyTimestamp && DateMgr.Game.Now - tokent > 86400)
            {
                return "Server_Login_OverTime";
            }
			// 第三方传递的 TOKEN 和 APPID
			var user = args.QueryData("_user");
			var token = args.QueryString("token", null);
			var channelId = args.QueryString("channelId", null);
			var userId = user.QueryString("userId", null); // Hive 用户名对应玩家账号，而不是 userId
			var pToken = user.QueryString("ptoken", null);
			// A missing or non-numeric appId leaves appId at 0, and an unmapped key leaves hvAppId
			// at its default, which is still sent.
			int.TryParse(user.QueryString("appId", null), out int appId);
			StoreHive.s_Key2AppId.TryGetValue(appId, out var hvAppId);
			#endregion
			#region //取对应渠道 AppSecret
			var data = new DData();
			data.Set("did", user.QueryString("did", null));
			data.Set("appid", hvAppId);
			data.Set("player_id", user.QueryString("userId", null));
			var content = data.ToJson();
            var result = await HttpH.PostJsonAsync(App.Options.IsTestMode ? APP_URL_CHECKUSER_SANDBOX : APP_URL_CHECKUSER_NORMAL, pToken, content);
            if (!string.IsNullOrEmpty(result))
            {
				#region 拿取用户信息
                try
                {
                    var dt = new DData(result);
                    if (dt.QueryInt("result_code", 0) != 0)
                    {
						Log.Error($"{userId}({appId}&{channelId}) {nameof(CheckLogin)}: {result}--【data:{content}】");
                        return "Server_Login_CheckFailed";
                    }
                }
                catch(Exception ex)
                {
					Log.Error($"{userId}({appId}&{channelId}) {nameof(CheckLogin)}: {result}--【data:{content}】--{ex.ToString()}");
                    return "Server_Login_CheckFailed";
                }
				#endregion
			}
            else
            {
                return "Server_Login_CheckFailed";
            }
            return await LoginServerComponentSystem.SyncLocalAccount(SingleComponent<LoginServerComponent>.Instance, account, distId, user);
			#endregion
		}

		/// <summary>
		/// Applies only the timestamp check and makes no remote call before syncing the account
		/// from "_user".
		/// </summary>
		public async ETTask<string> CheckRealLogin(string account, int distId, DData args)
		{
			// 验证时间戳
			var tokent = args.QueryLong("tokent", 0);
			if (VerifyTimestamp && DateMgr.Game.Now - tokent > 86400)
                return "Server_Login_OverTime";
			var token = args.QueryString("token", null);
			var appId = args.QueryString("appId", null);
			var userId = args.QueryString("userId", null); // Hive 用户名对应玩家账号，而不是 userId
			var channelId = args.QueryString("channelId", null);
			var user = args.QueryData("_user");

            return await LoginServerComponentSystem.SyncLocalAccount(SingleComponent<LoginServerComponent>.Instance, account, distId, user);
        }
    }
}
