using ETModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Security.Cryptography;
using System.Collections;
using System.Text.Json;

namespace ETHotfix
{
    /// <summary>
    /// Base for store callback services, where a subclass supplies channel, store, secret and reply
    /// reshaping, and the helpers below do the inner-server calls and build replies.
    /// </summary>
    public abstract class HttpEmallService : SdkApiService
    {
        /// <summary>
        /// Builds every reply string the helpers return, so it must be set before any helper runs.
        /// </summary>
        protected Error Response;

        /// <summary>
        /// Delegates bound in the constructor to the abstract ResolveRole and ResolveOrder, so the
        /// query helpers and BuildOrderAsync call the subclass override through these fields.
        /// </summary>
        protected Func<GameServerConfig, DData, DData> RoleResolver;
        protected Func<DData, DData> OrderResolver;

        /// <summary>
        /// Store is sent with product, order and charge requests so the game server can tell which
        /// store a request comes from; Channel is used to format account names.
        /// </summary>
        protected abstract string Channel { get; }
        protected abstract string Store { get; }

        /// <summary>
        /// The appId parameter lets a subclass keep one secret per app; 0 is the default.
        /// </summary>
        protected abstract string GetSecret(int appId = 0);

        protected abstract DData ResolveRole(GameServerConfig config, DData data);
        protected abstract DData ResolveOrder(DData data);

        /// <summary>
        /// Abstract members are bound here through virtual dispatch, so the delegates point at the
        /// subclass implementations even though the subclass constructor has not run yet.
        /// </summary>
        protected HttpEmallService()
        {
            RoleResolver = ResolveRole;
            OrderResolver = ResolveOrder;
        }

        /// <summary>
        /// Queries a role through QueryRoleAsync, passing the reshaping delegate, and wraps the
        /// reshaped reply under resultKey, or maps the error into a reply.
        /// </summary>
        protected async ETTask<string> GetRoleInfoAsync(string role, string resultKey = "data")
        {
            var response = await QueryRoleAsync(role, RoleResolver);
            if (!ErrType.IsSuccess(response))
            {
                var code = ErrType.GetErrorDesc(response);
                // The game server's "User_Player_Not_Found" code becomes the 3002 RoleNotExist
                // reply; every other error text is passed through Failure with code 999.
                if (code == "User_Player_Not_Found") return Response.RoleNotExist;
                return Response.Failure(code);
            }
            return Response.Result(response, resultKey);
        }

        /// <summary>
        /// QueryRoleListAsync returns an object. A DData result is handled as a status reply: a
        /// failure code is mapped as in GetRoleInfoAsync, and any other DData yields UnknowError.
        /// Any result that is not a DData is wrapped as the payload.
        /// </summary>
        protected async ETTask<string> GetRoleListAsync(string account, string resultKey = "data")
        {
            var result = await QueryRoleListAsync(account, RoleResolver);
            if (result is DData response)
            {
                if (!ErrType.IsSuccess(response))
                {
                    var code = ErrType.GetErrorDesc(response);
                    if (code == "User_Player_Not_Found") return Response.RoleNotExist;
                    return Response.Failure(code);
                }
                else
                {
                    return Response.UnknowError;
                }
            }
            return Response.Result(result, resultKey);
        }

        /// <summary>
        /// The owning game server is found from the app id that RadixHelper extracts from the role
        /// string, and the product list request is sent straight to that server.
        /// </summary>
        protected async ETTask<string> GetProductListAsync(string role, string resultKey = "data")
        {
            var config = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(role));

            DData response = await InnerCommand.Send(config.InnerIPPort, (ushort)InnerProtoOpcode.Message_EM_ProductListRequest, new DData()
            {
                {"role", role },
                {"store", Store }
            });

            if (!ErrType.IsSuccess(response))
            {
                var code = ErrType.GetErrorDesc(response);
                if (code == "User_Player_Not_Found") return Response.RoleNotExist;
                return Response.Failure(code);
            }
            // Only the "list" entry of the reply is returned to the caller, wrapped under
            // resultKey.
            var data = response.QueryDataList("list", false);
            return Response.Result(data, resultKey);
        }

        /// <summary>
        /// Builds the order arguments, sends them to the role's game server, then reshapes a
        /// successful reply through OrderResolver before wrapping it.
        /// </summary>
        protected async ETTask<string> BuildOrderAsync(string role, string product, string currency,
                                                        int price = 0, int pay = 0, string resultKey = "data")
        {
            var config = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(role));
            var response = await BuildOrderAsync(config, BuildOrderArgs(role, product, currency, price, pay));
            if (!ErrType.IsSuccess(response))
            {
                return BuildOrderErrorResponse(response);
            }
            var data = OrderResolver(response);
            return Response.Result(data, resultKey);
        }

        /// <summary>
        /// Always writes all eight keys, even when orderId or account are null, so the game server
        /// gets a fixed set of fields; price and pay default to 0.
        /// </summary>
        protected DData BuildOrderArgs(string role, string product, string currency,
                                        int price = 0, int pay = 0,
                                        string orderId = null, string account = null)
        {
            var data = new DData(8);
            data.Set("role", role);
            data.Set("store", Store);
            data.Set("product", product);
            data.Set("currency", currency);
            data.Set("price", price);
            data.Set("pay", pay);
            data.Set("orderId", orderId);
            data.Set("account", account);
            return data;
        }

        /// <summary>
        /// Maps order errors to specific replies: missing player gives 3002, "Charge_BadProduct"
        /// gives 3003 and "Charge_BadPrice" gives 2007. Any other code becomes a 999 failure
        /// carrying the code text.
        /// </summary>
        protected string BuildOrderErrorResponse(DData response)
        {
            var code = ErrType.GetErrorDesc(response);
            if (code == "User_Player_Not_Found") return Response.RoleNotExist;
            if (code == "Charge_BadProduct") return Response.ProductNotExist;
            if (code == "Charge_BadPrice") return Response.InvalidPrice;
            return Response.Failure(code);
        }

        /// <summary>
        /// Overload that only does the transport, used by the string-returning BuildOrderAsync and
        /// open to subclasses that build their own order data.
        /// </summary>
        protected ETTask<DData> BuildOrderAsync(GameServerConfig config, DData order)
        {
            var innerIPPort = config.InnerIPPort;
            return InnerCommand.Send(innerIPPort, (ushort)InnerProtoOpcode.Message_EM_ChargeOrderRequest, order);
        }

        /// <summary>
        /// The target server address arrives encrypted; it is decrypted with Security.Decrypt64 and
        /// parsed as "ip:port" before the charge data is forwarded under "data" together with the
        /// store.
        /// </summary>
        protected async ETTask<string> NotifyCharged(string encryptAddress, DData args)
        {
            try
            {
                string address = Security.Decrypt64(encryptAddress);
                IPEndPoint innerIpport = IPEndPoint.Parse(address);
                var param = new DData
                {
                    { "store", Store },
                    { "data", args },
                };
                DData response = await InnerCommand.Send(innerIpport, (ushort)InnerProtoOpcode.Message_EM_SdkChargeRequest, param);
                if (ErrType.IsSuccess(response))
                {
                    // On success the game server's own "result" string is returned verbatim as the
                    // HTTP reply.
                    return response.QueryString("result");
                }
            }
            catch (Exception e)
            {
                // A bad address, a parse failure or a send exception is logged, and the caller
                // gets UnknowError, the same reply as a non-success response.
                Log.Error(e);
            }
            return Response.UnknowError;
        }

        /// <summary>
        /// Recomputes the signature over every argument except the sign key, in sorted key order,
        /// and compares it with the received one. A missing or empty sign fails at once.
        /// </summary>
        protected bool CheckSign(string module, DData args, string secret, string signKey = "sign")
        {
            var sign = args.QueryString(signKey);
            if (string.IsNullOrEmpty(sign)) return false;

            var keys = args.Keys.ToList();
            keys.Remove(signKey);
            // Sorting fixes the parameter order, so the same arguments always give the same string
            // to hash whatever order they arrived in.
            keys.Sort();
            var test = new DData(keys.Count);
            foreach (var key in keys)
            {
                var value = args.Query(key);
                // Values equal to the empty string are left out of the signed set, while null and
                // other values are kept. Example: {b=2, a=1, c="", sign=X} signs only a and b, in
                // that order.
                if (string.Empty.Equals(value)) continue;
                test.Set(key, value);
            }
            var testSign = BuildSign(test, secret);
            if (testSign != sign)
            {
                Log.Info($"{GetType().Name}.{module} not match the sing ({testSign}/{sign})");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Default signature: MD5 of the ToHttpParam text of the arguments, then "&amp;", then the
        /// secret. Subclasses may override it for other schemes.
        /// </summary>
        protected virtual string BuildSign(DData args, string secret)
        {
            return Security.MD5(args.ToHttpParam() + "&" + secret);
        }

        /// <summary>
        /// Only userId and Channel reach FormatAccount; appId and channelId are not used.
        /// </summary>
        protected string BuildAccount(string userId, int appId = 0, string channelId = null)
        {
            return ChannelHelper.FormatAccount(userId, Channel);
        }

        /// <summary>
        /// Wraps the base parsing, logging the parsed arguments under the class and module name
        /// when the Emall HTTP tracer is on.
        /// </summary>
        protected DData GetRequestData(HttpListenerRequest request, string module)
        {
            var args = GetRequestData(request);
            if (Tracer.Http.EnableEmall)
            {
                Log.Info($"{GetType().Name} {module}: {args}");
            }
            return args;
        }

        /// <summary>
        /// Pre-renders the fixed status replies in one language, using caller-chosen JSON key names
        /// for the code and the message.
        /// </summary>
        public class Error
        {
            /// <summary>
            /// Language values are column indexes into each Messages entry: 0 English, 1 Simplified
            /// Chinese, 2 Traditional Chinese.
            /// </summary>
            public const int English = 0;
            public const int SimplifiedChinese = 1;
            public const int TraditionalChinese = 2;

            protected string CodeKey;
            protected string MessageKey;
            protected int Language;

            public string Success { get; protected set; }
            public string UnknowError { get; protected set; }
            public string BadSignature { get; protected set; }
            public string BadArguments { get; protected set; }

            public string InvalidAppId { get; protected set; }
            public string InvalidUserId { get; protected set; }
            public string InvalidDistId { get; protected set; }
            public string InvalidRoleId { get; protected set; }
            public string InvalidChannelId { get; protected set; }
            public string InvalidProductId { get; protected set; }
            public string InvalidPrice { get; protected set; }

            public string DistNotExist { get; protected set; }
            public string RoleNotExist { get; protected set; }
            public string ProductNotExist { get; protected set; }

            /// <summary>
            /// Code groups: 0 success, 1000s request and signature errors, 2000s invalid fields,
            /// 3000s missing entities. Each row holds exactly three messages in the order of the
            /// language constants.
            /// </summary>
            private static readonly Dictionary<int, string[]> Messages = new Dictionary<int, string[]>()
            {
                { 0,        new[]{"Success",            "成功",       "成功"} },
                { 1000,     new[]{"UnknowError",        "未知错误",   "未知錯誤"} },
                { 1001,     new[]{"BadSignature",       "验签失败",   "驗簽失敗"} },
                { 1002,     new[]{"BadArguments",       "参数异常",   "參數异常"} },
                { 2001,     new[]{"InvalidAppId",       "无效的AppId","無效的AppId"} },
                { 2002,     new[]{"InvalidUserId",      "无效的账号", "無效的帳號"} },
                { 2003,     new[]{"InvalidDistId",      "无效的区组", "無效的區組"} },
                { 2004,     new[]{"InvalidRoleId",      "无效的角色", "無效的角色"} },
                { 2005,     new[]{"InvalidChannelId",   "无效的渠道", "無效的渠道"} },
                { 2006,     new[]{"InvalidProductId",   "无效的商品", "無效的商品"} },
                { 2007,     new[]{"InvalidPrice",       "无效的金额", "無效的金額"} },
                { 3001,     new[]{"DistNotExist",       "区组不存在",  "區組不存在"} },
                { 3002,     new[]{"RoleNotExist",       "角色不存在",  "角色不存在"} },
                { 3003,     new[]{"ProductNotExist",    "商品不存在",  "商品不存在"} },
            };

            /// <summary>
            /// Every fixed reply string is built once here, so a language outside 0 to 2 makes the
            /// constructor throw an index error.
            /// </summary>
            public Error(string codeKey, string messageKey, int language)
            {
                CodeKey = codeKey;
                MessageKey = messageKey;
                Language = language;

                Success = GetError(0);
                UnknowError = GetError(1000);
                BadSignature = GetError(1001);
                BadArguments = GetError(1002);

                InvalidAppId = GetError(2001);
                InvalidUserId = GetError(2002);
                InvalidDistId = GetError(2003);
                InvalidRoleId = GetError(2004);
                InvalidChannelId = GetError(2005);
                InvalidProductId = GetError(2006);
                InvalidPrice = GetError(2007);

                DistNotExist = GetError(3001);
                RoleNotExist = GetError(3002);
                ProductNotExist = GetError(3003);
            }

            /// <summary>
            /// Looks up the message by code and language and renders a two-key object; an unknown
            /// code throws a key lookup error.
            /// </summary>
            private string GetError(int code)
            {
                var message = Messages[code][Language];
                return new DData(CodeKey, code,
                                 MessageKey, message).ToString();
            }

            private string GetMessage(int code)
            {
                return Messages[code][Language];
            }

            /// <summary>
            /// Success reply with a payload, serialized with Serializer.JsonText, always code 0
            /// with the localized "Success" message and the data under key.
            /// </summary>
            public string Result(object data, string key = "data")
            {
                return Serializer.JsonText.Serialize(new DData(CodeKey, 0,
                                                               MessageKey, GetMessage(0),
                                                               key, data));
            }

            /// <summary>
            /// Generic failure with code 999 and the caller's message as given, not localized; the
            /// code is outside the Messages table.
            /// </summary>
            public string Failure(string message)
            {
                return new DData(CodeKey, 999,
                                 MessageKey, message).ToString();
            }

            /// <summary>
            /// Reads the code under this instance's CodeKey, so it only fits replies built with the
            /// same key names.
            /// </summary>
            public bool IsSuccess(DData data)
            {
                return data.QueryInt(CodeKey) == 0;
            }
        }
    }

    /// <summary>
    /// Handles the "/hive/" routes on the proxy server for bonus mails, gift codes and district
    /// lookup, each reply a JSON text with a numeric code and a message.
    /// </summary>
    [HttpHandler(AppType.ProxyServer, "/hive/")]
    public class HttpHiveSDKServer : AHttpHandler
    {
        /// <summary>
        /// Replies for the gift code and district routes, where 100 means success and 200 or 201
        /// mean bad input or no data.
        /// </summary>
        protected readonly string SUCCESS = new DData("code", 100, "message", "success").ToString();

        protected readonly string STATE_200 = new DData("code", 200, "message", "No parameter, or invalid parameter name.").ToString();
        protected readonly string STATE_201 = new DData("code", 201, "message", "No data, or invalid cs_code.").ToString();

        /// <summary>
        /// A bonus request must carry this gameIndex and the idCategory below, otherwise
        /// VerifyMailRequest rejects it.
        /// </summary>
        private static readonly int GameIndex = 3066;

        private static readonly string IDCategory = "playerid";

        /// <summary>
        /// Reported as default_lang in the district list, and "ko" is also the template key read
        /// from bonus requests.
        /// </summary>
        private static readonly string DefaultLang = "ko";
        /// <summary>
        /// Bonus status replies: 2xxxx success or duplicate, 4xxxx request format errors, 5xxxx
        /// user or processing errors.
        /// </summary>
        public static readonly string BONUS_STATE_20000 = new DData("code", 20000, "message", "No issues with the request. Processing successful").ToString();
        public static string BONUS_STATE_20001 = new DData("code", 20001, "message", "No issues with the request.Already processed successfully (duplicate request) If a normal processed transactionId already exists").ToString();
        public static string BONUS_STATE_40001 = new DData("code", 40001, "message", "Request JSON error").ToString();
        public static string BONUS_STATE_40002 = new DData("code", 40002, "message", "Hash error").ToString();
        public static string BONUS_STATE_40003 = new DData("code", 40003, "message", "Missing required parameter key").ToString();
        public static string BONUS_STATE_40004 = new DData("code", 40004, "message", "Required parameter key type error").ToString();
        public static string BONUS_STATE_40005 = new DData("code", 40005, "message", "Required parameter value is empty").ToString();
        public static string BONUS_STATE_40006 = new DData("code", 40006, "message", "Invalid required parameter value (e.g. negative)").ToString();
        public static string BONUS_STATE_50001 = new DData("code", 50001, "message", "Non-existent user").ToString();
        public static string BONUS_STATE_50004 = new DData("code", 50004, "message", "DB registration error").ToString();
        public static string BONUS_STATE_50005 = new DData("code", 50005, "message", "Parameter error (e.g. non-existent item code)").ToString();

        [Get("bonus")]
        [Post("bonus")]
        public async ETTask<string> GiveBonus(HttpListenerRequest request, CpuProfiler profiler)//bonus
        {
            // A body that cannot be parsed gives a null args, answered as a JSON error before any
            // hash check.
            var args = this.GetRequestData(request);
            if (args == null) return BONUS_STATE_40001;
            var apiHash = request.Headers["Apihash"];
            // GenerateHash rewrites the template title and body in args into escaped form, and
            // SendBonusMail relies on that state when it decodes them again.
            var hash = GenerateHash(args);
            // Exact string comparison: the header must hold the lowercase hex digest with no
            // separators.
            if (apiHash != hash)
            {
                Log.Error($"请求hash错误： Apihash:[{apiHash}]---hash:[{hash}]");
                return BONUS_STATE_40002;
            }
            return await SendBonusMail(args);
        }

        /// <summary>
        /// Validates the request, finds the district config, asks the login server for the player's
        /// role, rejects banned players, then mails the bonus through the manager server and maps
        /// its answer to a bonus status.
        /// </summary>
        async ETTask<string> SendBonusMail(DData args)
        {
            var valid = VerifyMailRequest(args);
            if (valid != null)
            {
                return valid;
            }
            //用户分配的交易ID，不重复。
            string transactionId = args.QueryString("transactionId");
            if (string.IsNullOrEmpty(transactionId))
            {
                return BONUS_STATE_40003;
            }
            //用户唯一ID
            string playerid = args.QueryString("id");
            string serverId = args.QueryString("serverId");
            // serverId has already been checked as non-empty in VerifyMailRequest; int.Parse
            // throws if it is not numeric.
            int dist = int.Parse(serverId);
            GameServerConfig config = GameServerConfigCategory.Instance.GetDist(dist);
            if (config == null)
            {
                return BONUS_STATE_40006;
            }
            // The external player id is turned into the internal account name of the channel
            // before the login server is asked.
            var account = ChannelHelper.FormatAccount(playerid, GameChannel.Hive);
            //获取用户信息
            var param = new DData
            {
                { "account", account},
                { "dist", serverId},
            };
            var ack = await InnerCommand.Send(config.LoginServer.InnerIPPort, (ushort)InnerProtoOpcode.Message_EM_RoleRequest, param);
            if (!ErrType.IsSuccess(ack))
            {
                return BONUS_STATE_50001;
            }
            // A success status with an empty reply is also treated as an unknown user.
            if ((ack?.Count ?? 0) <= 0)
            {
                return BONUS_STATE_50001;
            }
            var ban = ack.QueryBoolean("ban", false);
            if (ban == true)
            {
                return BONUS_STATE_50005;
            }
            string role = ack.QueryString("role");
            var koData = args.QueryData("templateMessage").QueryData("ko");
            var mailData = new DData(7);
            mailData.Set("role", role);
            mailData.Set("title", GetKoString(koData.QueryString("title")));
            mailData.Set("content", GetKoString(koData.QueryString("body")));
            mailData.Set("attach", BuildMailBonuses(args));
            mailData.Set("log", args.QueryString("reason"));
            mailData.Set("dist", dist);

            //交易id ，接口定制。
            WebAdminApi.SetTransactionId(mailData, transactionId);

            //发送邮件
            var response = await InnerCommand.Send(config.ManagerServer.InnerIPPort, (ushort)InnerProtoOpcode.Message_EM_SendMail, mailData);
            if (!ErrType.IsSuccess(response))
            {
                return BONUS_STATE_50004;
            }
            // The transport can succeed while the admin command fails; admin code 1009 is reported
            // as an already processed transactionId, and any other code as a registration error.
            if (!AdminResult.IsSuccess(response))
            {
                var code = AdminResult.GetCode(response);
                if (code == 1009)
                {
                    return BONUS_STATE_20001;
                }
                return BONUS_STATE_50004;
            }
            return BONUS_STATE_20000;
        }

        string GetKoString(string content)
        {
            return Regex.Replace(content, @"\\u([0-9A-Fa-f]{4})", m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber)).ToString());
        }

        /// <summary>
        /// Returns the first failing status reply in a fixed order, or null when the request is
        /// valid. Checks stop at the first failure.
        /// </summary>
        string VerifyMailRequest(DData data)
        {
            if (data.QueryString("idCategory") != IDCategory)
            {
                return BONUS_STATE_40004;
            }
            int gameIndex = data.QueryInt("gameIndex");
            if (gameIndex != GameIndex)
            {
                return BONUS_STATE_50005;
            }
            if (string.IsNullOrEmpty(data.QueryString("id")))
            {
                return BONUS_STATE_50001;
            }
            if (string.IsNullOrEmpty(data.QueryString("serverId")))
            {
                return BONUS_STATE_40006;
            }
            if (string.IsNullOrEmpty(data.QueryString("reason")))
            {
                return BONUS_STATE_40006;
            }
            // Each detail item needs an allowed action, an assetCode that parses to a positive
            // integer and a positive amount. An unparsable assetCode leaves value at 0 and is
            // rejected.
            var detail = data.QueryDataList("detail");
            if ((detail?.Count ?? 0) <= 0)
            {
                return BONUS_STATE_40005;
            }
            foreach (var ack in detail)
            {
                if (!CheckAction(ack.QueryString("action")))
                    return BONUS_STATE_40006;
                var assetCode = ack.QueryString("assetCode");
                int.TryParse(assetCode, out int value);
                if (value <= 0)
                {
                    return BONUS_STATE_40006;
                }
                int amount = ack.QueryInt("amount");
                if (amount <= 0)
                {
                    return BONUS_STATE_40006;
                }
            }
            return null;
        }


        /// <summary>
        /// Turns each detail item into an attachment {num: amount, id: assetCode as int}. It
        /// assumes VerifyMailRequest passed, so the list exists and the codes parse.
        /// </summary>
        List<DData> BuildMailBonuses(DData data)
        {
            List<DData> result = new List<DData>();
            var box = data.QueryDataList("detail");
            foreach (var ret in box)
            {
                var assetCode = ret.QueryString("assetCode");
                int amount = ret.QueryInt("amount");
                int.TryParse(assetCode, out int value);
                result.Add(new DData("num", amount,
                                     "id", value));
            }
            return result;
        }

        /// <summary>
        /// Only actions "s" and "p" are accepted; "w", "r" and any other value are refused.
        /// </summary>
        bool CheckAction(string action)
        {
            switch (action)
            {
                case "s":
                case "p":
                    return true;
                case "w":
                case "r":
                default:
                    return false;
            }
        }

        //兑换码
        [Get("giftcode")]
        [Post("giftcode")]
        public async ETTask<string> GiftCode(HttpListenerRequest request, CpuProfiler profiler)//giftcode
        {
            // The gift code route only checks that a body was parsed and then always replies with
            // success.
            var args = this.GetRequestData(request);

            if (args == null) return STATE_200;

            return SUCCESS;
        }


        [Get("dist")]
        [Post("dist")]
        public async ETTask<string> QueryDist(HttpListenerRequest request, CpuProfiler profiler)//dist
        {
            try
            {
                DData args = this.GetRequestData(request);
                // The user id arrives as cs_code; a missing one gives STATE_201.
                string userId = args.QueryString("cs_code");
                if (string.IsNullOrEmpty(userId)) return STATE_201;
                IPEndPoint distKey = App.Config.DistServer.InnerIPPort;
                var account = ChannelHelper.FormatAccount(userId, GameChannel.Hive);

                var param = new DData
                {
                    { "account", account},
                };

                //查询分区服
                DData ack = await InnerCommand.Send(distKey, (ushort)InnerProtoOpcode.Message_EM_DistRequest, param);

                if (!ErrType.IsSuccess(ack)) return STATE_201;
                if (ack.Count == 0) return STATE_201;

                // Keeps only districts that have a config and groups them by their login server,
                // so each login server is queried once with all its districts.
                IEnumerable<IGrouping<LoginServerConfig, int>> groups =
                    from v in ack.Keys.Select(v => int.Parse(v))
                    where GameServerConfigCategory.Instance.GetDist(v) != null
                    group v by GameServerConfigCategory.Instance.GetDist(v).LoginServer into vs
                    select vs;
                List<DData> severList = new List<DData>();
                // The per-server queries run together and all append to the shared severList; the
                // list is read only after task.Run has completed.
                using (MultiTask task = MultiTask.Create())
                {
                    foreach (var item in groups)
                    {
                        LoginServerConfig server = item.Key;
                        task.Add(QueryDistRolesAsync(server, severList, new DData() { { "list", item }, { "account", account } }));
                    }
                    await task.Run();
                }
                DData data = BuildUserDistInfo(severList);
                return Success(data);
            }
            catch (Exception e)
            {
                Log.Error("QueryDist:" + e.Message);
                return STATE_200;
            }

        }


        /// <summary>
        /// Wraps the server entries with the default language and extra_display set to 0.
        /// </summary>
        public DData BuildUserDistInfo(List<DData> datas)
        {
            DData data = new DData();
            data.Set("default_lang", DefaultLang);
            data.Set("extra_display", 0);
            data.Set("server_list", datas);

            return data;
        }

        /// <summary>
        /// Success reply using this route's code 100, serialized with Serializer.JsonText instead
        /// of DData.ToString.
        /// </summary>
        private string Success(object data, string key = "data")
        {
            return Serializer.JsonText.Serialize(new DData("code", 100,
                                                           "message", "Success",
                                                           key, data));
        }

        /// <summary>
        /// Sends the district list and account to one login server. The reply maps district ids to
        /// role data, and each district with a known config adds an entry with its id, Korean
        /// display name, nickname, power and region.
        /// </summary>
        internal static async ETTask QueryDistRolesAsync(AServerConfig config, List<DData> datas, DData data)
        {
            var ack = await InnerCommand.Send(config.InnerIPPort, (ushort)InnerProtoOpcode.Message_EM_QueryRole, data);
            if (ErrType.IsSuccess(ack))
            {
                foreach (var val in ack)
                {
                    GameServerConfig item = GameServerConfigCategory.Instance.GetDist(int.Parse(val.Key));
                    if (item != null)
                    {
                        DData dd = val.Value as DData;
                        DData mes = new DData(3);
                        mes.Set("server_id", val.Key);
                        mes.Set("server_display_names", new DData("ko", item?.Name));
                        DData mm = new DData();
                        mm.Set("user_detail", new DData("nickname", dd.QueryString("name"), "power", dd.Query("power")));
                        mm.Set("region", "ASIA");
                        mes.Set("additionalinfo", mm);
                        datas.Add(mes);
                    }
                }
            }
        }

        /// <summary>
        /// SHA1 over a fixed salt prefix followed by the request text from GetUnicodeData, rendered
        /// as 40 lowercase hex digits with the dashes BitConverter adds removed.
        /// </summary>
        private static string GenerateHash(DData rawData)
        {
            using (var sha = SHA1.Create())
            {
                var t = "<HIVE_API_HASH_SALT>" + GetUnicodeData(rawData);


                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(t))).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Returns the text the hash is computed over. Without templateMessage.ko the plain
        /// serialized data is used; otherwise title and body are first escaped in place inside
        /// data.
        /// </summary>
        public static string GetUnicodeData(DData data)
        {
            var templateMessage = data.QueryData("templateMessage");
            if (templateMessage == null)
            {
                return data.ToString();
            }
            var ko = templateMessage.QueryData("ko");
            if (ko == null)
            {
                return data.ToString();
            }
            var ttile = ko.QueryString("title");
            var body = ko.QueryString("body");
            ko.Set("title", ConvertKoToUnicodeEscape(ttile));
            ko.Set("body", ConvertKoToUnicodeEscape(body));
            var result = data.ToString().Replace("\\\\", "\\");
            return result;
        }

        private static string ConvertKoToUnicodeEscape(string input)
        {
            StringBuilder str = new StringBuilder();
            foreach (char c in input)
            {
                if (IsKorean(c))
                {
                    str.Append($"\\u{(int)c:x4}");
                }
                else
                {
                    str.Append(c);
                }
            }
            return str.ToString();
        }
        /// <summary>
        /// Covers three Unicode blocks: Hangul syllables U+AC00 to U+D7AF, Hangul Jamo U+1100 to
        /// U+11FF, and compatibility Jamo U+3130 to U+318F.
        /// </summary>
        public static bool IsKorean(char character)
        {
            return (character >= 0xAC00 && character <= 0xD7AF) || // 韩文音节
                   (character >= 0x1100 && character <= 0x11FF) || // 韩文字母
                   (character >= 0x3130 && character <= 0x318F);   // 韩文兼容字母
        }
    }
}
