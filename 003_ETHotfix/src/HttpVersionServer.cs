/*
 * Answers the client version check. The reply always carries the account server address, plus the
 * encrypted domain proxy for WebGL clients. It then picks one of three answers in priority order:
 * the test build for testing IPs, the review build for packages under review, and otherwise the
 * current client version with its package info.
 */
using System.Net;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// HTTP版本服
    /// </summary>
    [HttpHandler(AppType.DistServer, "/Version/")]
    public class HttpVersionServer: AHttpHandler
    {
        [Get]
        [Post]
        public async ETTask<DData> Check(HttpListenerRequest request, CpuProfiler profiler)
        {
            DData args = await GetRequestDataAsync(request);
            if (args == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if (Tracer.Http.EnableCheckVersion)
            {
                Log.Info($"{"HttpVersionServer"} {"Check"}: {args}");
            }
            int clientType = args.QueryInt("client");
            string appVersion = args.QueryString("appVersion");
            int channelId = args.QueryInt("channelId");
            int appId = args.QueryInt("appId");
            // checkId is always appId here, and it is the id used for the package and review
            // lookups.
            int checkId = appId;
            DData result = new DData(4);
            result.Set("account", App.Config.AccountServer?.OuterAddress);
            if (clientType == (int)ClientType.WebGL)
            {
                result.Set("domain", SingleComponent<VersionComponent>.Instance.EncryptDomainProxy);
            }
            if (SingleComponent<VersionComponent>.Instance.IsTesting)
            {
                string ip = request.RemoteEndPoint.Address.ToString();
                if (Tracer.Http.EnableCheckVersion)
                {
                    Log.Info("HttpVersionServer ip: " + ip + " ");
                }
                // Testing applies only while testing is on and the caller's IP is in the test set.
                // The reply then carries the test version, test server and package, and the review
                // check is skipped.
                if (SingleComponent<VersionComponent>.Instance.IsInTesting(ip))
                {
                    result.Set("testing", true);
                    result.Set("version", SingleComponent<VersionComponent>.Instance.GetTestVersion().Version);
                    result.Set("address", SingleComponent<VersionComponent>.Instance.GetTestServer());
                    result.Set("package", SingleComponent<VersionComponent>.Instance.GetPackageVerssion(clientType, checkId));
                    return result;
                }
            }
            string packageVersion = args.QueryString("version");
            string packageName = args.QueryString("package");
            bool isReview = args.QueryBoolean("review");
            // A client that sends review=true is treated as under review even when its package,
            // client type and app id are not registered for review.
            if (isReview || SingleComponent<VersionComponent>.Instance.IsInReview(packageName, clientType, checkId))
            {
                if (Tracer.Http.EnableCheckVersion)
                {
                    Log.Info($"{"HttpVersionServer"} in review: packageVersion|{packageName} clientType|{clientType} appVersion|{appVersion} channelId|{channelId} appId|{appId} checkId|{checkId} isReview|{isReview} ");
                }
                result.Set("review", true);
                // In review, the client's own reported version is echoed back. The account address
                // set earlier is replaced by the review account server.
                result.Set("version", packageVersion);
                result.Set("address", SingleComponent<VersionComponent>.Instance.GetReviewServer(clientType));
                result.Set("account", SingleComponent<VersionComponent>.Instance.GetReviewAccountServer());
                return result;
            }
            result.Set("version", SingleComponent<VersionComponent>.Instance.GetClientVersion(clientType).Version);
            // 安装包
            string actualPackageName = SingleComponent<VersionComponent>.Instance.GetPackageVerssion(clientType, checkId);
            result.Set("package", actualPackageName);
            // isPackage is worked out from the client's app version against the package name
            // chosen for it.
            result.Set("isPackage", SingleComponent<VersionComponent>.Instance.GetIsPackage(appVersion, actualPackageName));
            return result;
        }
    }
}
