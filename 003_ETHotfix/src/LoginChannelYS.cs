/*
 * Validates a token with the channel's API by building an MD5 signature over the request fields
 * plus the app secret. It form-posts the fields with that signature but without the secret. On
 * errorCode 0 it syncs the local account from "_user".
 */
using System;
using System.Net.Http;

using ETModel;

namespace ETHotfix
{
	public class LoginChannelYS : ILoginChannel
	{
		public override string Channel { get { return ChannelHelper.Foramt(GameChannel.YS); } }
		protected readonly string URL_LOGIN = "https://prod-api.sdkplatform.com/mix-sdk-api/pass/user/validToken";

		protected readonly string APP_ID = "YOUR_APP_ID";
		protected readonly string APP_SECRET = "YOUR_APP_SECRET";

		/// <summary>
		/// 检测鸭嗨SDK是否正常登录
		/// </summary>
		public override async ETTask<string> CheckLogin(string account, int distId, DData args)
		{
			var token = args.QueryString("token", null);
			var appId = APP_ID;

			var timestamp = DateMgr.Game.GetMillisecond();
			// The nonce is built from a random number plus 100, passed through RadixHelper.UID.
			var nonce = RadixHelper.UID(Math.Abs(RandomX.I.Next()) + 100L);

            #region signSeed = appSecret signature
            /* 	签名算法
                1）将post表单中的所有表单的一级key按照ASCII升序排序，signSeed和signature不参与签名。
                拼接规则为keyspace权值keyspaceskeyspace权值keyspace（也就是在字符串前后都需要拼接空格）拼接，
                signSeed作为固定的key参与签名（此例中用“appSecret”，但实际应该有一个唯一的key），
                如果signSeed对应的value为null则用“-1”（不含双引号）的字符串拼接，签名规则伪代码如下所示。
                2）拼装完成后的字符串需要进行md5加密。后续均对加密后的字符串进行操作。
                3）将加密的字符串全部转换成小写。
                4）在这个过程中signature的值不参与签名。根据最终结果与signature字段做校验，
                如果校验不通过，则提示鉴权不通过。
                5）如果signSeed为空，则签名生成时signSeed上不拼接任何内容。 
            */ 
            #endregion
            var paramDict = new DData();
            paramDict.Set("appId", APP_ID);
            paramDict.Set("nonce", nonce);
            paramDict.Set("signSeed", "appSecret");
            paramDict.Set("timestamp", timestamp);
            paramDict.Set("token", token);
            // The secret enters only the signed set; reqArg below leaves it out and adds signType,
            // which is not signed.
            paramDict.Set("appSecret", APP_SECRET);

            // Computed from paramDict before the request is built, so changing any signed field
            // here means changing it in reqArg too.
            var signature = Security.MD5(paramDict.ToHttpParam());

            var reqArg = new DData();
			reqArg.Set("appId", appId);
			reqArg.Set("signature", signature);
			reqArg.Set("signType", "MD5");
			reqArg.Set("timestamp", timestamp);
			reqArg.Set("signSeed", "appSecret");
			reqArg.Set("nonce", nonce);
			reqArg.Set("token", token);
			var result = await HttpX.PostFormAsync(URL_LOGIN, reqArg.ToHttpParam());
            if (string.IsNullOrEmpty(result))
            {
                Log.Info($"{nameof(CheckLogin)} fail: appId={appId} timestamp={timestamp}\nwith result:{result}");
                return "Server_Login_CheckFailed";
            }

            var result_obj = DData.RestoreJson(result);
            // A missing errorCode counts as 0; a non-zero code returns errorMsg followed by the
            // code in parentheses, such as "invalid token(1002)".
            if (result_obj.QueryInt("errorCode", 0) != 0)
			{
				return $"{result_obj.Query("errorMsg")}({result_obj.Query("errorCode")})";
			}
			var user = args.QueryData("_user");
			// Stores the user back under "_user" in args before the sync.
			args.Set("_user", user);
			return await LoginServerComponentSystem.SyncLocalAccount(SingleComponent<LoginServerComponent>.Instance, account, distId, user);
		}

	}
}
