/*
 * Exposes signed HTTP POST endpoints under the audit route that turn an external form request into
 * a WebAdminSystem.Audit call: chat and login penalties, IP blocks, filter-word updates, party
 * profiles, role renames and role mail. Each endpoint reads the body through GetFormData into a
 * DData, then runs the same gate in a fixed order: required keys, MD5 signature, timestamp age,
 * repeated timestamp. It then maps the fields onto admin command arguments and reports a
 * success/msg DData. The repeated-timestamp check keeps its state in one field shared by every
 * endpoint of the handler instance. The static Test_ helpers build and sign matching payloads the
 * same way a caller must.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Routes combine this prefix with each method's Post name, so punish is reached at address +
    /// "/audit/punish", as the Test_ helpers post to.
    /// </summary>
    [HttpHandler(AppType.ManagerServer, "/audit/")]
    public class HttpAuditServer : AHttpHandler
    {
        /// <summary>
        /// Prepended to every signature input in BuildSign, so a caller and this server must hold
        /// the same value for any signature to match.
        /// </summary>
        public const string AppSecret = "YOUR_APP_SECRET";

        private const string ErrorLackParam = "参数不匹配";
        private const string ErrorBadSign = "签名不匹配";
        private const string ErrorExpired = "请求已过期";
        private const string ErrorFrequently = "请求过于频繁";
        private const string ErrorNotSupport = "未支持的操作";

        /// <summary>
        /// Timestamp of the last request that passed CheckFrequently, shared across all endpoints;
        /// only CheckFrequently reads or writes it.
        /// </summary>
        private int m_LastOperTime;

        /// <summary>
        /// The four checks run in this order on purpose: CheckFrequently records the timestamp as a
        /// side effect, so it runs last and a request rejected for missing keys, bad sign or age
        /// never uses up a timestamp.
        /// </summary>
        [Post("punish")]
        public async ETTask<DData> Punish(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request);

            if (!CheckArgument(requestData, "serverId", "playerId", "leixing", "time", "remarks", "timestamp", "sign"))
                return Failure(ErrorLackParam);
            if (!CheckSign(requestData, "playerId", "remarks", "time", "timestamp"))
                return Failure(ErrorBadSign);
            if (CheckExpired(requestData))
                return Failure(ErrorExpired);
            if (CheckFrequently(requestData))
                return Failure(ErrorFrequently);

            DData result = null;

            try
            {
                int serverId = requestData.QueryInt("serverId", 0);
                string playerId = requestData.QueryString("playerId", null);
                int type = requestData.QueryInt("leixing", 0);
                int time = requestData.QueryInt("time", 0);
                string remarks = requestData.QueryString("remarks", null);

                // Incoming time is scaled by 60 before it is sent: 5 becomes 300. Zero stays zero
                // and picks the removal command; a negative value is not scaled and still takes
                // the add branch.
                if (time > 0)
                {
                    time *= 60;
                }

                // leixing 0 targets the chat blacklist and 1 the login blacklist; any other value
                // fails before any admin call is made.
                switch (type)
                {
                    case 0: // 聊天惩罚
                        if (time == 0)
                        {
                            result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "DelBlackChatByRole", new DData("dist", serverId, "role", playerId));
                        }
                        else
                        {
                            result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "AddBlackChatByRole", new DData("dist", serverId, "role", playerId, "time", time, "reason", remarks));
                        }
                        break;
                    case 1: // 登录惩罚
                        if (time == 0)
                        {
                            result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "DelBlackUserByRole", new DData("dist", serverId, "role", playerId));
                        }
                        else
                        {
                            result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "AddBlackUserByRole", new DData("dist", serverId, "role", playerId, "time", time, "reason", remarks));
                        }
                        break;
                    default:
                        return Failure(ErrorNotSupport);
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing or the admin call is returned as the failure message,
                // stack trace included, instead of escaping the handler.
                return Failure(ex.ToString());
            }

            // Both switch branches either assign result or return, so result here is always the
            // admin reply.
            if (!AdminResult.IsSuccess(result))
            {
                return Failure(result.ToString());
            }

            return Success();
        }

        /// <summary>
        /// Same gate and time rule as Punish, but keyed by ip with no serverId: time 0 removes the
        /// IP block, any other value adds one with the scaled time and remarks as reason.
        /// </summary>
        [Post("blockip")]
        public async ETTask<DData> Blockip(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request);

            if (!CheckArgument(requestData, "ip", "time", "remarks", "timestamp", "sign"))
                return Failure(ErrorLackParam);
            if (!CheckSign(requestData, "ip", "remarks", "time", "timestamp"))
                return Failure(ErrorBadSign);
            if (CheckExpired(requestData))
                return Failure(ErrorExpired);
            if (CheckFrequently(requestData))
                return Failure(ErrorFrequently);

            DData result = null;

            try
            {
                string ip = requestData.QueryString("ip", null);
                int time = requestData.QueryInt("time", 0);
                string remarks = requestData.QueryString("remarks", null);

                if (time > 0)
                {
                    time *= 60;
                }

                if (time == 0)
                {
                    result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "DelBlackIp", new DData("ip", ip));
                }
                else
                {
                    result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "AddBlackIp", new DData("ip", ip, "time", time, "reason", remarks));
                }
            }
            catch (Exception ex)
            {
                return Failure(ex.ToString());
            }

            if (!AdminResult.IsSuccess(result))
            {
                return Failure(result.ToString());
            }

            return Success();
        }

        /// <summary>
        /// Only the presence of type, regContent and sign and a signature over type alone are
        /// checked here; timestamp is neither required nor tested for age or repeats.
        /// </summary>
        [Post("regexword")]
        public async ETTask<DData> SetFilterWord(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request);

            if (!CheckArgument(requestData, "type", "regContent", "sign"))
                return Failure(ErrorLackParam);
            if (!CheckSign(requestData, "type"))
                return Failure(ErrorBadSign);

            DData result = null;

            try
            {
                string text = requestData.QueryString("regContent", null);

                // When regContent is empty no admin call is made and result stays null for the
                // success check below.
                if (!string.IsNullOrEmpty(text))
                {
                    // type picks which filter list the text is written to: 0 RegexFraud, 1
                    // RegexWords, 2 RegexNames; all three use the same SetFilterWord command.
                    switch (requestData.QueryInt("type", 0))
                    {
                        case 0: // 聊天敏感词
                            result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "SetFilterWord", new DData("type", "RegexFraud", "content", text));
                            break;
                        case 1: // 聊天屏蔽词
                            result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "SetFilterWord", new DData("type", "RegexWords", "content", text));
                            break;
                        case 2: // 角色名字屏蔽词
                            result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "SetFilterWord", new DData("type", "RegexNames", "content", text));
                            break;
                        default:
                            return Failure(ErrorNotSupport);
                    }
                }
            }
            catch (Exception ex)
            {
                return Failure(ex.ToString());
            }

            if (!AdminResult.IsSuccess(result))
            {
                return Failure(result.ToString());
            }

            return Success();
        }

        /// <summary>
        /// bpName, bpNotice and bpEnounce are not in the required list, so any of them may be null
        /// when passed on; playerId is sent as the party argument.
        /// </summary>
        [Post("party")]
        public async ETTask<DData> SetPartyProfile(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request);

            if (!CheckArgument(requestData, "serverId", "playerId", "time", "timestamp", "sign"))
                return Failure(ErrorLackParam);
            if (!CheckSign(requestData, "playerId", "time", "timestamp"))
                return Failure(ErrorBadSign);
            if (CheckExpired(requestData))
                return Failure(ErrorExpired);
            if (CheckFrequently(requestData))
                return Failure(ErrorFrequently);

            try
            {
                int serverId = requestData.QueryInt("serverId", 0);
                string playerId = requestData.QueryString("playerId", null);
                int time = requestData.QueryInt("time", 0);
                string bpName = requestData.QueryString("bpName", null);
                string bpNotice = requestData.QueryString("bpNotice", null);
                string bpEnounce = requestData.QueryString("bpEnounce", null);

                if (time > 0)
                {
                    time *= 60;
                }

                DData result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "SetPartyProfile",
                    new DData("party", playerId, "time", time, "name", bpName, "notice", bpNotice, "slogan", bpEnounce, "dist", serverId));

                // The success check sits inside the try here, so a failure reply and an exception
                // both end in Failure.
                if (!AdminResult.IsSuccess(result))
                {
                    return Failure(result.ToString());
                }
            }
            catch (Exception ex)
            {
                return Failure(ex.ToString());
            }

            return Success();
        }

        /// <summary>
        /// Renames the role given by playerId on serverId; the signature covers playerId,
        /// playerName and timestamp.
        /// </summary>
        [Post("name")]
        public async ETTask<DData> SetRoleName(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request);

            if (!CheckArgument(requestData, "serverId", "playerId", "playerName", "timestamp", "sign"))
                return Failure(ErrorLackParam);
            if (!CheckSign(requestData, "playerId", "playerName", "timestamp"))
                return Failure(ErrorBadSign);
            if (CheckExpired(requestData))
                return Failure(ErrorExpired);
            if (CheckFrequently(requestData))
                return Failure(ErrorFrequently);

            try
            {
                int serverId = requestData.QueryInt("serverId", 0);
                string playerId = requestData.QueryString("playerId", null);
                string playerName = requestData.QueryString("playerName", null);

                DData result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "SetRoleName",
                    new DData("role", playerId, "name", playerName, "dist", serverId));

                if (!AdminResult.IsSuccess(result))
                {
                    return Failure(result.ToString());
                }
            }
            catch (Exception ex)
            {
                return Failure(ex.ToString());
            }

            return Success();
        }

        /// <summary>
        /// Sends one mail to a role; mailTitle and mailContent must be present but only playerId
        /// and timestamp are signed.
        /// </summary>
        [Post("mail")]
        public async ETTask<DData> SendMail(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData requestData = GetRequestData(request);

            if (!CheckArgument(requestData, "serverId", "playerId", "mailTitle", "mailContent", "timestamp", "sign"))
                return Failure(ErrorLackParam);
            if (!CheckSign(requestData, "playerId", "timestamp"))
                return Failure(ErrorBadSign);
            if (CheckExpired(requestData))
                return Failure(ErrorExpired);
            if (CheckFrequently(requestData))
                return Failure(ErrorFrequently);

            try
            {
                int serverId = requestData.QueryInt("serverId", 0);
                string playerId = requestData.QueryString("playerId", null);
                string title = requestData.QueryString("mailTitle", null);
                string content = requestData.QueryString("mailContent", null);
                DData result = await WebAdminSystem.Audit(SingleComponent<WebAdminComponent>.Instance, "SendMailRoleMessage",
                    new DData("role", playerId, "title", title, "content", content, "dist", serverId));

                if (!AdminResult.IsSuccess(result))
                {
                    return Failure(result.ToString());
                }
            }
            catch (Exception ex)
            {
                return Failure(ex.ToString());
            }

            return Success();
        }

        /// <summary>
        /// Parses a URL-encoded body into a DData with one entry per distinct key, logging the raw
        /// text first when HTTP tracing is on.
        /// </summary>
        protected override DData GetFormData(string rawData, Encoding encoding)
        {
            if (Tracer.Http.EnableTrace)
            {
                Log.Info($"[GetFormData]{rawData}");
            }

            // HttpUtility.ParseQueryString decodes with the given encoding; a repeated key such as
            // "a=1&a=2" yields a single entry whose value is "1,2".
            NameValueCollection nvc = System.Web.HttpUtility.ParseQueryString(rawData, encoding);
            DData data = new DData(nvc.Count);

            foreach (object key in nvc.Keys)
            {
                // Segments without '=' are stored by ParseQueryString under a null key; the
                // pattern match drops them.
                if (key is string keyName)
                {
                    data.Set(keyName, nvc[keyName]);
                }
            }

            return data;
        }

        #region 内部函数

        /// <summary>
        /// Returns true when the timestamp equals the last accepted one, else records it and
        /// returns false. Example: requests stamped 100, 100, 101 give false, true, false. Only
        /// back-to-back repeats are caught: 100, 101, 100 all pass.
        /// </summary>
        private bool CheckFrequently(DData request)
        {
            int timestamp = request.QueryInt("timestamp", 0);
            if (timestamp == m_LastOperTime)
            {
                return true;
            }

            m_LastOperTime = timestamp;
            return false;
        }

        /// <summary>
        /// Expired when the timestamp trails DateMgr.Game.Now by more than 15: with Now 1016 a
        /// timestamp of 1000 is expired, 1001 is not. A missing or unparsable timestamp reads as 0
        /// and so is expired.
        /// </summary>
        private bool CheckExpired(DData request)
        {
            if (request.QueryInt("timestamp", 0) + 15 < DateMgr.Game.Now)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests only that each key is present, not that its value is usable; a null request fails.
        /// </summary>
        private bool CheckArgument(DData request, params string[] keys)
        {
            if (request == null)
                return false;

            foreach (string key in keys)
            {
                if (!request.ContainsKey(key))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the signature from the listed keys and compares it to sign ignoring case, so
        /// upper- and lower-case hex digests both match.
        /// </summary>
        private bool CheckSign(DData request, params string[] keys)
        {
            return BuildSign(request, keys).Equals(request.QueryString("sign", null), StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Input is the secret followed by key=value for each key in the given order, with no
        /// separators: keys playerId, time give secret + "playerId=abc" + "time=5". Order matters,
        /// so callers must list keys exactly as the endpoint does.
        /// </summary>
        private static string BuildSign(DData request, params string[] keys)
        {
            StringBuilder sb = Serializer.Text.Take();
            sb.Append(AppSecret);

            foreach (string key in keys)
            {
                sb.Append(key);
                sb.Append('=');
                sb.Append(request.Query(key));
            }

            // The builder is taken from Serializer.Text and handed back to it for conversion to a
            // string before hashing.
            return Security.MD5(Serializer.Text.ToString(sb));
        }

        /// <summary>
        /// Every endpoint answers with this shape: success as a bool and msg as text, empty on
        /// success.
        /// </summary>
        private DData Success()
        {
            return new DData("success", true, "msg", string.Empty);
        }
        private DData Failure(string msg)
        {
            return new DData("success", false, "msg", msg);
        }

        #endregion

        /// <summary>
        /// Unlike the other helpers this one takes the base address as a parameter; the payload
        /// fields and signed keys mirror what Punish checks.
        /// </summary>
        public static ETTask<string> Test_Punish(string address, int type, int time, string memo = "")
        {
            DData payload = new DData();
            payload.Set("serverId", "1");
            payload.Set("playerId", "5rHUzJOXUaD");
            payload.Set("leixing", type);
            payload.Set("time", time);
            payload.Set("remarks", memo);
            // Stamping with DateMgr.Game.Now keeps the request inside CheckExpired's window when
            // sent at once.
            payload.Set("timestamp", DateMgr.Game.Now);
            payload.Set("sign", BuildSign(payload, "playerId", "remarks", "time", "timestamp"));

            return HttpX.PostJsonAsync(address + "/audit/punish", payload);
        }

        public static ETTask<string> Test_Blockip(int time, string memo = "")
        {
            DData payload = new DData();
            payload.Set("ip", "10.0.70.16");
            payload.Set("time", time);
            payload.Set("remarks", memo);
            payload.Set("timestamp", DateMgr.Game.Now);
            payload.Set("sign", BuildSign(payload, "ip", "remarks", "time", "timestamp"));

            return HttpX.PostJsonAsync(App.Config.ManagerServer.HttpAddress + "/audit/blockip", payload);
        }

        public static ETTask<string> Test_Regexword(int type, string text)
        {
            DData payload = new DData();
            payload.Set("type", type);
            payload.Set("regContent", ConfigHelper.GetText(text));
            payload.Set("timestamp", DateMgr.Game.Now);
            // timestamp is sent but only type is signed, matching SetFilterWord's CheckSign call.
            payload.Set("sign", BuildSign(payload, "type"));

            return HttpX.PostJsonAsync(App.Config.ManagerServer.HttpAddress + "/audit/regexword", payload);
        }

        public static ETTask<string> Test_Party(int time, string bpName, string bpNotice, string bpEnounce)
        {
            DData payload = new DData();
            payload.Set("serverId", "1");
            payload.Set("playerId", "5zYYXlsHHuh");
            payload.Set("time", time);
            payload.Set("bpName", bpName);
            payload.Set("bpNotice", bpNotice);
            payload.Set("bpEnounce", bpEnounce);
            payload.Set("timestamp", DateMgr.Game.Now);
            payload.Set("sign", BuildSign(payload, "playerId", "time", "timestamp"));

            return HttpX.PostJsonAsync(App.Config.ManagerServer.HttpAddress + "/audit/party", payload);
        }

        public static ETTask<string> Test_Name(string name)
        {
            DData payload = new DData();
            payload.Set("serverId", "1");
            payload.Set("playerId", "5rHUzJOXUaD");
            payload.Set("playerName", name);
            payload.Set("timestamp", DateMgr.Game.Now);
            payload.Set("sign", BuildSign(payload, "playerId", "playerName", "timestamp"));

            return HttpX.PostJsonAsync(App.Config.ManagerServer.HttpAddress + "/audit/name", payload);
        }

        public static ETTask<string> Test_Mail(string title, string content)
        {
            DData payload = new DData();
            payload.Set("serverId", "1");
            payload.Set("playerId", "5rHUzJOXUaD");
            payload.Set("mailTitle", title);
            payload.Set("mailContent", content);
            payload.Set("timestamp", DateMgr.Game.Now);
            payload.Set("sign", BuildSign(payload, "playerId", "timestamp"));

            return HttpX.PostJsonAsync(App.Config.ManagerServer.HttpAddress + "/audit/mail", payload);
        }
    }
}
