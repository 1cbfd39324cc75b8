/*
 * Serves three signed routes under /webpay/ for the QQMall channel: roles, products and newOrder.
 * Each handler reads the request, looks up the secret for its appId and rejects unknown ids. It
 * checks the signature, then checks the required fields in a fixed order, stopping at the first
 * failure. It then hands off to an inherited helper together with the key its reply should use.
 * BuildSign defines this channel's signature, and ResolveRole and ResolveOrder rename role and
 * order data into this channel's field names.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ETModel;

namespace ETHotfix
{
    /// <summary> QQ 手游服务器 </summary>
    [HttpHandler(AppType.ProxyServer, "/webpay/")]
    public class HttpQQMallService : HttpEmallService
    {
        protected override string Channel => ChannelHelper.Foramt(GameChannel.QQMall);
        protected override string Store => "qqsy";

        protected readonly string DefaultSecret = "YOUR_QQ_DEFAULT_SECRET";
        /// <summary>
        /// Only these three app ids are accepted. Any other id gets null from GetSecret and then
        /// InvalidAppId.
        /// </summary>
        protected readonly Dictionary<int, string> AppSecrets = new Dictionary<int, string>
        {
            { 1417, "YOUR_QQ_1417_SECRET" },
            { 1418, "YOUR_QQ_1418_SECRET" },
            { 1429, "YOUR_QQ_DEFAULT_SECRET" },
        };

        public HttpQQMallService()
        {
            // Every canned reply the handlers return (Success, InvalidAppId, BadSignature and the
            // rest) comes from Response, so it is set here before any request is served.
            Response = new Error("code", "msg", 1);
        }

        #region 请求接口

        /// <summary>
        /// Checks, in order, the appId, the signature, "userId" and "channel". The account is then
        /// built from userId, appId and channel, and the roles are returned under the key "roles".
        /// </summary>
        [Get("roles"), Post("roles")]
        public async ETTask<string> GetRoleList(HttpListenerRequest request, CpuProfiler profiler)
        {
            try
            {
                var args = GetRequestData(request, nameof(GetRoleList));
                int appId = args.QueryInt("appId", 0);
                // A missing appId reads as 0, which is not in AppSecrets, so the request is
                // rejected.
                var secret = GetSecret(appId);
                if (secret == null)
                {
                    return Response.InvalidAppId;
                }

                if (!CheckSign(nameof(GetRoleList), args, secret))
                {
                    return Response.BadSignature;
                }
                var userId = args.QueryString("userId", null);
                if (string.IsNullOrEmpty(userId))
                {
                    return Response.InvalidUserId;
                }
                var channel = args.QueryString("channel", null);
                if (string.IsNullOrEmpty(channel))
                {
                    return Response.InvalidChannelId;
                }
                var account = BuildAccount(userId, appId, channel);
                return await GetRoleListAsync(account, "roles");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return Response.UnknowError;
            }
        }

        /// <summary>
        /// Checks, in order, the appId, the signature, "serverId", which must parse as an int
        /// naming a configured dist, and "roleId". The products are then returned under "products".
        /// </summary>
        [Get("products"), Post("products")]
        public async ETTask<string> GetProductList(HttpListenerRequest request, CpuProfiler profiler)
        {
            try
            {
                var args = GetRequestData(request, nameof(GetProductList));
                int appId = args.QueryInt("appId", 0);
                var secret = GetSecret(appId);
                if (secret == null)
                {
                    return Response.InvalidAppId;
                }

                if (!CheckSign(nameof(GetProductList), args, secret))
                {
                    return Response.BadSignature;
                }
                var sDistId = args.QueryString("serverId", null);
                // For example, a missing serverId or "abc" fails TryParse and is rejected as
                // InvalidDistId.
                if (!int.TryParse(sDistId, out int distId))
                {
                    return Response.InvalidDistId;
                }
                var dist = GameServerConfigCategory.Instance.GetDist(distId);
                if (dist == null)
                {
                    return Response.InvalidDistId;
                }
                var roleId = args.QueryString("roleId", null);
                if (string.IsNullOrEmpty(roleId))
                {
                    return Response.InvalidRoleId;
                }
                return await GetProductListAsync(roleId, "products");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return Response.UnknowError;
            }
        }

        /// <summary>
        /// Runs the same checks as GetProductList, followed by a non-empty "productId".
        /// </summary>
        [Get("newOrder"), Post("newOrder")]
        public async ETTask<string> BuildOrder(HttpListenerRequest request, CpuProfiler profiler)
        {
            try
            {
                var args = GetRequestData(request, nameof(BuildOrder));
                int appId = args.QueryInt("appId", 0);
                var secret = GetSecret(appId);
                if (secret == null)
                {
                    return Response.InvalidAppId;
                }

                if (!CheckSign(nameof(BuildOrder), args, secret))
                {
                    return Response.BadSignature;
                }
                var sDistId = args.QueryString("serverId", null);
                if (!int.TryParse(sDistId, out int distId))
                {
                    return Response.InvalidDistId;
                }
                var dist = GameServerConfigCategory.Instance.GetDist(distId);
                if (dist == null)
                {
                    return Response.InvalidDistId;
                }
                var roleId = args.QueryString("roleId", null);
                if (string.IsNullOrEmpty(roleId))
                {
                    return Response.InvalidRoleId;
                }
                var productId = args.QueryString("productId", null);
                if (string.IsNullOrEmpty(productId))
                {
                    return Response.InvalidProductId;
                }

                // This channel always orders in CNY with price and pay both 0, and the reply is
                // keyed "result".
                return await BuildOrderAsync(roleId, productId, "CNY", 0, 0, "result");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return Response.UnknowError;
            }
        }

        #endregion

        /// <summary>
        /// Unlike the ZK handler, this reply gives serverId as the numeric DistId, not as a string.
        /// </summary>
        protected override DData ResolveRole(GameServerConfig config, DData data)
        {
            var server = new DData(5);
            server.Set("roleId", data.QueryString("id", null));
            server.Set("roleLevel", data.QueryInt("level", 0));
            server.Set("roleName", data.QueryString("name", null));
            server.Set("serverId", config.DistId);
            server.Set("serverName", config.Name);
            return server;
        }

        /// <summary>
        /// Renames the built order's billNo to cpOrderID and its extend value to callBackInfo.
        /// </summary>
        protected override DData ResolveOrder(DData data)
        {
            var order = new DData(2);
            order.Set("cpOrderID", data.QueryString("billNo", null));
            order.Set("callBackInfo", data.QueryString("extend", null));
            return order;
        }

        /// <summary>
        /// Returns the table entry for the appId, or null otherwise. The miss is logged only when
        /// the HTTP tracer's EnableEmall flag is on.
        /// </summary>
        protected override string GetSecret(int appId = 0)
        {
            if (AppSecrets.TryGetValue(appId, out var secret))
                return secret;

            if (Tracer.Http.EnableEmall)
            {
                Log.Info($"{nameof(HttpQQMallService)}.{nameof(GetSecret)}: {appId}");
            }
            return null;
        }

        /// <summary>
        /// If ToHttpParam yields "appId=1417&amp;userId=9", the hashed text is
        /// "appId=1417&amp;userId=9&amp;" followed by the secret.
        /// </summary>
        protected override string BuildSign(DData args, string secret)
        {
            var argstr = args.ToHttpParam();
            var content = argstr + "&" + secret;
            return Security.MD5(content);
        }
    }
}
