/*
 * Serves four signed routes under /zkmall/ for the ZK channel: roles, roleInfo, products and
 * newOrder. One secret serves every request, whatever the app id. Handlers given a role id find
 * that role's server config from the id itself and, when "server_id" is sent, require it to match.
 * Each handler then passes the reply key "data" to an inherited helper. BuildSign hashes the
 * parameter string and the secret with no separator, and ResolveRole and ResolveOrder rename data
 * into this channel's snake_case fields.
 */
using System;
using System.Net;
using ETModel;

namespace ETHotfix
{
    /// <summary> 7ka 手游服务器(Web) </summary>
    [HttpHandler(AppType.ProxyServer, "/zkmall/")]
    public class HttpZKMallService : HttpEmallService
    {
        protected override string Channel => ChannelHelper.Foramt(GameChannel.ZK);
        protected override string Store => "zk";

        /// <summary>
        /// The appId is ignored, so this value never comes back null, and no request here is
        /// rejected for its app id.
        /// </summary>
        protected override string GetSecret(int appId = 0) => "YOUR_ZK_SECRET";

        public HttpZKMallService()
        {
            // Every canned reply the handlers return (Success, BadSignature, InvalidRoleId and the
            // rest) comes from Response, so it is set here before any request is served.
            Response = new Error("ret", "msg", 2);
        }

        #region 请求接口

        /// <summary>
        /// Only the signature and "user_id" are checked. The account is built with appId 0 and a
        /// null channel.
        /// </summary>
        [Get("roles"), Post("roles")]
        public async ETTask<string> GetRoleList(HttpListenerRequest request, CpuProfiler profiler)
        {
            try
            {
                var args = GetRequestData(request, nameof(GetRoleList));
                var secret = GetSecret();
                if (!CheckSign(nameof(GetRoleList), args, secret))
                {
                    return Response.BadSignature;
                }
                var userId = args.QueryString("user_id", null);
                if (string.IsNullOrEmpty(userId))
                {
                    return Response.InvalidUserId;
                }
                var account = BuildAccount(userId, 0, null);
                return await GetRoleListAsync(account, "data");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return Response.UnknowError;
            }
        }

        /// <summary>
        /// Checks the signature and "role_id". The role id must map to a server config, and a
        /// non-zero "server_id" must equal that config's DistId.
        /// </summary>
        [Get("roleInfo"), Post("roleInfo")]
        public async ETTask<string> GetRoleInfo(HttpListenerRequest request, CpuProfiler profiler)
        {
            try
            {
                var args = GetRequestData(request, nameof(GetRoleInfo));
                var secret = GetSecret();
                if (!CheckSign(nameof(GetRoleInfo), args, secret))
                {
                    return Response.BadSignature;
                }
                var roleId = args.QueryString("role_id", null);
                if (string.IsNullOrEmpty(roleId))
                {
                    return Response.InvalidRoleId;
                }
                var cfg = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(roleId));
                if (cfg == null)
                {
                    return Response.InvalidRoleId;
                }
                // A missing server_id reads as 0 and skips the match.
                int distId = args.QueryInt("server_id", 0);
                if (distId > 0 && distId != cfg.DistId)
                {
                    return Response.InvalidDistId;
                }
                return await GetRoleInfoAsync(roleId, "data");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return Response.UnknowError;
            }
        }

        /// <summary>
        /// After the signature check, the role and server checks are the same as in GetRoleInfo.
        /// </summary>
        [Get("products"), Post("products")]
        public async ETTask<string> GetProductList(HttpListenerRequest request, CpuProfiler profiler)
        {
            try
            {
                var args = GetRequestData(request, nameof(GetProductList));
                var secret = GetSecret();
                if (!CheckSign(nameof(GetRoleInfo), args, secret))     // 由于本地测试没有新订单 (Web充值链接只能是已有的商品_Id)，只能复用
                {
                    return Response.BadSignature;
                }
                var roleId = args.QueryString("role_id", null);
                if (string.IsNullOrEmpty(roleId))
                {
                    return Response.InvalidRoleId;
                }
                var cfg = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(roleId));
                if (cfg == null)
                {
                    return Response.InvalidRoleId;
                }
                int distId = args.QueryInt("server_id", 0);
                if (distId > 0 && distId != cfg.DistId)
                {
                    return Response.InvalidDistId;
                }
                return await GetProductListAsync(roleId, "data");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return Response.UnknowError;
            }
        }

        /// <summary>
        /// Only the signature, "role_id" and "product_id" are required. The role is not checked
        /// against a server config here.
        /// </summary>
        [Get("newOrder"), Post("newOrder")]
        public async ETTask<string> BuildOrder(HttpListenerRequest request, CpuProfiler profiler)
        {
            try
            {
                var args = GetRequestData(request, nameof(BuildOrder));
                var secret = GetSecret();
                if (!CheckSign(nameof(GetRoleInfo), args, secret))     // 由于本地测试没有新订单 (Web充值链接只能是已有的商品_Id)，只能复用
                {
                    return Response.BadSignature;
                }
                var roleId = args.QueryString("role_id", null);
                if (string.IsNullOrEmpty(roleId))
                {
                    return Response.InvalidRoleId;
                }
                var productId = args.QueryString("product_id", null);
                if (string.IsNullOrEmpty(productId))
                {
                    return Response.InvalidProductId;
                }
                // A missing price or total_fee reads as 0, and a missing currency becomes "TWD".
                int price = args.QueryInt("price", 0);
                int pay = args.QueryInt("total_fee", 0);
                string currency = args.QueryString("currency", "TWD");
                return await BuildOrderAsync(roleId, productId, currency, price, pay, "data");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return Response.UnknowError;
            }
        }

        #endregion

        /// <summary>
        /// The secret is appended with no separator. For example, "a=1&amp;b=2" and the secret are
        /// hashed as one run of text, "a=1&amp;b=2" followed straight by the secret.
        /// </summary>
        protected override string BuildSign(DData args, string secret)
        {
            var argstr = args.ToHttpParam();
            var content = argstr + secret;
            return Security.MD5(content);
        }

        /// <summary>
        /// Gives server_id as the string form DistIdStr, whereas the QQMall handler gives the
        /// number.
        /// </summary>
        protected override DData ResolveRole(GameServerConfig config, DData data)
        {
            var server = new DData(5);
            server.Set("role_id", data.QueryString("id", null));
            server.Set("role_name", data.QueryString("name", null));
            server.Set("role_level", data.QueryInt("level", 0));
            server.Set("server_id", config.DistIdStr);
            server.Set("server_name", config.Name);
            return server;
        }

        /// <summary>
        /// Maps billNo, notifyUrl and extend from the built order to out_trace_no, callback_url and
        /// callback_params.
        /// </summary>
        protected override DData ResolveOrder(DData data)
        {
            var order = new DData(3);
            order.Set("out_trace_no", data.QueryString("billNo", null));
            order.Set("callback_url", data.QueryString("notifyUrl", null));
            order.Set("callback_params", data.QueryString("extend", null));
            return order;
        }
    }
}
