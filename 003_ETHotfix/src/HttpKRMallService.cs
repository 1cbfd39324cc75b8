/*
 * Serves two HTTP routes under /krmall/ for the KRMall channel: a profile lookup that lists a
 * player's characters by server, and a payment notification. The notification checks the type, the
 * app id, the user, the role from the payload and the server. It then verifies the purchase with a
 * remote verify endpoint, using a bearer token, and builds an internal order. It passes that order
 * on through the inherited NotifyCharged overload and reports the transaction as settled.
 * IsSandbox picks the sandbox or live endpoints on each call. Profile replies are built by eno,
 * and notification replies come from Response.
 */
using System;
using System.Net;
using ETModel;

namespace ETHotfix
{
    /// <summary> Hive 网页支付服务器 </summary>
    [HttpHandler(AppType.ProxyServer, "/krmall/")]
    public class HttpKRMallService : HttpEmallService
    {
        /// <summary>
        /// Sent as the bearer token on both the verify post and the item-result post.
        /// </summary>
        protected const string AppSecret = "YOUR_HIVE_IAP_BEARER_TOKEN";

        /// <summary>
        /// These two verify endpoints are chosen between on each call by IsSandbox.
        /// </summary>
        private const string VERIFY_URL = "https://hiveiap-verify.qpyou.cn/api_v4/verify";
        private const string VERIFY_SANDBOX_URL = "https://sandbox-hiveiap-verify.qpyou.cn/api_v4/verify";

        /// <summary>
        /// Used only by SettleProductAsync, once a paid notification has gone through.
        /// </summary>
        private const string RESULT_URL = "https://hiveiap.qpyou.cn/api_v4/item_result";
        private const string RESULT_SANDBOX_URL = "https://sandbox-hiveiap.qpyou.cn/api_v4/item_result";

        protected override string Channel => ChannelHelper.Foramt(GameChannel.KRMall);
        protected override string Store => "hive_web";

        /// <summary>
        /// Compared with the notification's "appid". Any other value, or a missing one, is rejected
        /// with InvalidAppId.
        /// </summary>
        protected string AppId => "YOUR_HIVE_APP_ID";

        public HttpKRMallService()
        {
            // Every canned reply the handlers return (Success, InvalidAppId, InvalidRoleId and the
            // rest) comes from Response, so it is set here before any request is served.
            Response = new Error("result", "result_msg", 0);
        }

        // KRMall verifies its payments with the bearer token above and never calls these two;
        // how it would sign or shape an order is fixed by no file. So they refuse: no secret, so
        // no signature can match, and no order is built, so nothing is ever answered as paid.
        protected override string GetSecret(int appId = 0) => null;

        protected override DData ResolveOrder(DData data) => throw new NotSupportedException(nameof(HttpKRMallService) + " builds no web order");

        /// <summary>
        /// Wraps one role in a server entry that holds one fixed channel (id "0", name "-"), which
        /// holds one character. NotifyCharged later reads the role back through the same data →
        /// channels → characters → character_id path.
        /// </summary>
        protected override DData ResolveRole(GameServerConfig config, DData data)
        {
            var character = new DData(3);
            character.Set("character_id", data.QueryString("id", null));
            character.Set("character_name", data.QueryString("name", null));
            character.Set("character_level", data.QueryString("level", null));

            var channel = new DData(3);
            channel.Set("channel_id", "0");
            channel.Set("channel_name", "-");
            channel.Set("characters", new[] { character });

            var server = new DData(3);
            server.Set("server_id", config.DistIdStr);
            server.Set("server_name", config.Name);
            server.Set("channels", new[] { channel });
            return server;
        }

        /// <summary>
        /// Reads the player id from "cs_code", with 0 if it is missing. A role list is answered 200
        /// with that list as data. The two not-found codes are answered 204. Any other outcome,
        /// including an exception, falls through to 500.
        /// </summary>
        [Get("webstore-profile"), Post("webstore-profile")]
        public async ETTask<string> GetRoleList(HttpListenerRequest request, CpuProfiler profiler)
        {
            // Declared outside the try so that the 500 reply still echoes the caller's cs_code.
            long userId = 0;
            try
            {
                var args = GetRequestData(request, nameof(GetRoleList));
                userId = args.QueryLong("cs_code", 0);
                // For example, a cs_code of 12345 becomes FormatAccount("12345", KRMall).
                // NotifyCharged builds the account from "vid" in the same way.
                var account = ChannelHelper.FormatAccount(userId.ToString(), GameChannel.KRMall);

                var data = await QueryRoleListAsync(account, RoleResolver);
                // QueryRoleListAsync returns a DData only for an error reply. A role list arrives
                // as a List<DData>, which takes the else branch.
                if (data is DData datas)
                {
                    if (!ErrType.IsSuccess(datas))
                    {
                        var code = ErrType.GetErrorDesc(datas);
                        Tracer.Store.Trace(Store, $"{nameof(GetRoleList)} fail of {account} with result {code}");
                        // The first code is the one QueryRoleListAsync gives when the dist server
                        // reports no roles at all. Other error codes get no special reply and end
                        // as 500.
                        if (code == "User_Login_Role_Not_Exist" || code == "User_Player_Not_Found")
                            return eno(204, "User_Player_Not_Found", userId);
                    }
                }
                else
                {
                    return eno(200, "success", userId, data);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return eno(500, "Server_Error", userId);
        }

        /// <summary>
        /// Each check below returns at its first failure and traces why. Success is returned only
        /// once the order is built, the inherited notify succeeds and settlement has been
        /// attempted.
        /// </summary>
        [Get("webstore-notify"), Post("webstore-notify")]
        public async ETTask<string> NotifyCharged(HttpListenerRequest request, CpuProfiler profiler)
        {
            try
            {
                var args = GetRequestData(request, nameof(NotifyCharged));
                var notification = args.QueryString("type", null);
                // A missing "type" is null, so it also ends here, as Success with no further work.
                if (notification != "paid")
                {
                    // 不处理非付费的通知
                    return Response.Success;
                }
                var appid = args.QueryString("appid", null);
                if (appid != AppId)
                {
                    Tracer.Store.Trace(Store, $"{nameof(NotifyCharged)} bad appid: {appid}");
                    return Response.InvalidAppId;
                }
                var userId = args.QueryString("vid", null);
                if (string.IsNullOrEmpty(userId))
                {
                    Tracer.Store.Trace(Store, $"{nameof(NotifyCharged)} bad userId from uid: {userId}");
                    return Response.InvalidUserId;
                }
                var iap_payload = args.QueryString("iap_payload", null);
                if (string.IsNullOrEmpty(iap_payload))
                {
                    Tracer.Store.Trace(Store, $"{nameof(NotifyCharged)} bad payload with empty iap_payload");
                    // An empty payload is reported as InvalidRoleId because the role id can only
                    // come from inside it.
                    return Response.InvalidRoleId;
                }
                var payload = DData.RestoreJson(iap_payload, 0);
                // If any level of this path is missing, the result is null, and the role is
                // rejected just below.
                var roleId = payload.QueryData("data")?.QueryData("channels")?.QueryData("characters")?.QueryString("character_id", null);
                if (string.IsNullOrEmpty(roleId))
                {
                    Tracer.Store.Trace(Store, $"{nameof(NotifyCharged)} bad roleId from iap_payload: {iap_payload}");
                    return Response.InvalidRoleId;
                }
                // The game server config comes from the role id itself. An id that maps to no
                // config is rejected.
                var cfg = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(roleId));
                if (cfg == null)
                {
                    return Response.InvalidRoleId;
                }
                int distId = args.QueryInt("server_id", 0);
                // "server_id" is optional: a missing id or 0 skips this check. For example, 5
                // against a role whose DistId is 7 is rejected.
                if (distId > 0 && distId != cfg.DistId)
                {
                    Tracer.Store.Trace(Store, $"{nameof(NotifyCharged)} bad server_id: {distId}");
                    return Response.InvalidDistId;
                }

                var purchaseBypassInfo = args.QueryString("purchase_bypass_info", null);
                // The bypass info is sent on unchanged as the only field of the JSON body.
                var verifyArgs = new DData("purchase_bypass_info", purchaseBypassInfo);
                var url = IsSandbox() ? VERIFY_SANDBOX_URL : VERIFY_URL;
                var resultJson = await HttpH.PostJsonBearerAsync(url, AppSecret, verifyArgs.ToString());
                if (string.IsNullOrEmpty(resultJson))
                {
                    Tracer.Store.Trace(Store, $"{nameof(NotifyCharged)} bad verify with empty result");
                    return Response.UnknowError;
                }
                var verifyResult = DData.RestoreJson(resultJson, 0);
                var result = verifyResult.QueryInt("result", 0);
                // Any non-zero "result" (a missing one reads as 0) sends the verify reply back to
                // the caller unchanged.
                if (result != 0)
                {
                    Tracer.Store.Trace(Store, $"{nameof(NotifyCharged)} bad verify with result: {verifyResult.Query("result")}");
                    return resultJson;
                }
                // The paid amount comes from the notification. The price, currency, product and
                // transaction id come from the verify reply, and that transaction id serves as the
                // order id for both the build and the settlement.
                int pay = args.QueryInt("amount", 0);
                int price = verifyResult.QueryInt("hiveiap_price", 0);
                var currency = verifyResult.QueryString("hiveiap_currency", null);
                var product = verifyResult.QueryString("hiveiap_market_pid", null);
                var orderId = verifyResult.QueryString("hiveiap_transaction_id", null);

                var account = ChannelHelper.FormatAccount(userId.ToString(), GameChannel.KRMall);
                // ToLocalProduct cuts the remote product id down to its last dotted segment before
                // the order is built.
                var chgData = await BuildOrderAsync(cfg, BuildOrderArgs(roleId, ToLocalProduct(product), currency, price, pay, orderId, account));
                if (!ErrType.IsSuccess(chgData))
                {
                    var result_code = ErrType.GetErrorDesc(chgData);
                    Tracer.Store.Trace(Store, $"{nameof(NotifyCharged)} fail build order with result {result_code}");
                    return BuildOrderErrorResponse(chgData);
                }

                // Carries the external transaction id together with the billNo of the order just
                // built. With the order's "extend" value it goes to the inherited two-argument
                // NotifyCharged, not to this HTTP handler.
                var internal_args = new DData(4);
                internal_args.Set("pay", pay);
                internal_args.Set("currency", currency);
                internal_args.Set("orderId", orderId);
                internal_args.Set("billNo", chgData.QueryString("billNo", null));

                var notifyResult = await NotifyCharged(chgData.QueryString("extend", null), internal_args);
                // The inherited notify answers in JSON, which is judged by the same Response
                // rules. On failure that JSON text is returned as is.
                var notifyData = DData.RestoreJson(notifyResult, 0);
                if (!Response.IsSuccess(notifyData))
                {
                    Tracer.Store.Trace(Store, $"{nameof(NotifyCharged)} notify fail with result {notifyResult}");
                    return notifyResult;
                }
                // Fix HIVE充值成功后，回复成功但是没更新服务器充值记录
                await SettleProductAsync(userId, orderId);
                // SettleProductAsync only logs its failures, so the caller gets Success whether or
                // not settlement was accepted.
                return Response.Success;
            }
            catch (Exception ex)
            {
                // Parse failures of the payload or of either remote reply also end here as
                // UnknowError.
                Log.Error(ex);
                return Response.UnknowError;
            }
        }

        /// <summary>
        /// Sandbox endpoints are used only when the app runs in test mode and the store tracer's
        /// sandbox flag is on as well.
        /// </summary>
        private static bool IsSandbox()
        {
            return App.Options.IsTestMode && Tracer.Store.EnableSandbox;
        }

        /// <summary>
        /// For example, "com.game.gem60" becomes "gem60". "gem60" stays as it is, and so does
        /// ".gem60", because its dot is at index 0. A null id throws, and NotifyCharged's catch
        /// turns that into UnknowError.
        /// </summary>
        protected static string ToLocalProduct(string remoteProduct)
        {
            var pos = remoteProduct.LastIndexOf('.');
            return pos > 0 ? remoteProduct.Substring(pos + 1) : remoteProduct;
        }

        /// <summary>
        /// Serializes the profile reply as result_code, result_message, cs_code and data. When no
        /// data is given, data becomes an empty array, so the field is always present.
        /// </summary>
        internal static string eno(int code, string msg, long userId, object data = null)
        {
            if (data == null)
                data = Array.Empty<DData>();
            return Serializer.JsonText.Serialize(new DData("result_code", code, "result_message", msg, "cs_code", userId, "data", data), false);
        }

        /// <summary>
        /// Posts result_status 1 for the transaction, with the user given as a player_id. An empty
        /// reply is ignored, and a non-success reply is only logged as a warning, with no retry.
        /// </summary>
        private async ETTask SettleProductAsync(string userId, string orderId)
        {
            var verifyArgs = new DData(4);
            var url = IsSandbox() ? RESULT_SANDBOX_URL : RESULT_URL;
            verifyArgs.Set("hiveiap_transaction_id", orderId);
            verifyArgs.Set("result_status", 1);
            verifyArgs.Set("user_id_type", "player_id");
            verifyArgs.Set("user_id", userId);
            var resultJson = await HttpH.PostJsonBearerAsync(url, AppSecret, verifyArgs.ToString());
            if (!string.IsNullOrEmpty(resultJson))
            {
                var resultArgs = DData.RestoreJson(resultJson, 0);
                if (!Response.IsSuccess(resultArgs))
                {
                    Log.Warning("订单({0})核销失败: {1}", orderId, resultJson);
                }
            }
        }
    }
}
