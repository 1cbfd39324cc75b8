/*
 * Exposes the manager server's HTTP admin endpoints under /admin/ for login, logout and API
 * dispatch, all delegating to the web admin component. The caller's token is taken from the
 * Authorization header, with an optional Bearer prefix.
 */
using System.Net;

namespace ETHotfix
{
    [HttpHandler((int)AppType.ManagerServer, "/admin/")]
    public class HttpAdminServer : AHttpHandler
    {
        [Get("login")]
        [Post("login")]
        public async ETTask<DData> Login(HttpListenerRequest request, CpuProfiler profiler)
        {
            var data = GetRequestData(request);
            if (data == null)
                return AdminResult.Argument;

            return await WebAdminSystem.Login(SingleComponent<WebAdminComponent>.Instance,
                data.QueryString("account", null),
                data.QueryString("password", null),
                request.RemoteEndPoint.Address.ToString());
        }

        [Get("logout")]
        [Post("logout")]
        public DData Logout(HttpListenerRequest request, CpuProfiler profiler)
        {
            string token = GetToken(request);
            if (!string.IsNullOrEmpty(token))
            {
                var user = WebAdminSystem.GetUserByToken(SingleComponent<WebAdminComponent>.Instance, token);
                if (user != null)
                    WebAdminSystem.Logout(SingleComponent<WebAdminComponent>.Instance, user);
            }

            // Logout reports success even when the token is missing or matches no user.
            return AdminResult.Success();
        }

        [Get("api/")]
        [Post("api/")]
        public async ETTask<DData> Dispatch(string api, HttpListenerRequest request, HttpListenerResponse response, CpuProfiler profiler)
        {
            string token = GetToken(request);
            // A missing or unknown token falls back to the component's Agent user, and Execute
            // receives that user along with the API name.
            AdminUser user = (token != null ? WebAdminSystem.GetUserByToken(SingleComponent<WebAdminComponent>.Instance, token) : null) ?? SingleComponent<WebAdminComponent>.Instance.Agent;
            var result = await WebAdminSystem.Execute(SingleComponent<WebAdminComponent>.Instance, user, api, GetRequestData(request));
            return result;
        }

        protected string GetToken(HttpListenerRequest request)
        {
            // The enum's name yields the header key "Authorization".
            string autho = request.Headers[HttpRequestHeader.Authorization.ToString()];
            if (string.IsNullOrEmpty(autho))
                return null;
            // Strips the Bearer prefix: "Bearer abc" gives "abc", while a bare "abc" is returned
            // unchanged.
            if (autho.StartsWith("Bearer "))
                return autho.Substring("Bearer ".Length);
            return autho;
        }
    }
}
