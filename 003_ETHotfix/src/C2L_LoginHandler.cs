/*
 * Handles a client login request on the login server. It rejects the request, setting a message
 * and replying at once, on an empty account, a blacklisted account, a server that is not in normal
 * state, a failed version check, a blacklisted IP, or a failed state check when the caller is
 * neither a whitelisted IP nor a whitelisted account. Otherwise it traces the attempt and hands
 * off to the login component's Login or Reconnect, which receives the reply callback.
 */
using System;
using System.Net;

namespace ETHotfix
{
    [MessageHandler(AppType.LoginServer)]
    public class C2L_LoginHandler : AMRpcHandler<C2L_Login, L2C_Login>
    {
        protected override async ETTask Run(Session session, C2L_Login request, L2C_Login response, Action reply)
        {
            if (String.IsNullOrEmpty(request.Account))
            {
                response.Message = "Data_Error";
                reply();
                return;
            }

            if (WhiteListSystem.IsBlackUser(SingleComponent<WhiteListComponent>.Instance, request.Account))
            {
                // Only the blocked-account rejection sets a numeric error code; the other early
                // rejections set only Message.
                response.Error = 210003;
                response.Message = "User_Login_Blocked";
                reply();
                return;
            }

            // 服务器状态与版本检查
            if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
            {
                response.Message = "Server_Maintain";
                reply();
                return;
            }

            if (!VersionComponentSystem.CheckLogin(SingleComponent<VersionComponent>.Instance, request.Version, request.Client))
            {
                response.Message = "Server_Version_Update";
                reply();
                return;
            }

            // 登录IP是否已被禁止
            IPAddress ip = session.RemoteAddress.Address;
            if (WhiteListSystem.IsBlackIP(SingleComponent<WhiteListComponent>.Instance, ip))
            {
                response.Message = "User_Ip_Blocked";
                reply();
                return;
            }

            // 服已进入维护状态，且不是白名单IP，不允登录
            if (!SingleComponent<ServerStateComponent>.Instance.CheckState(1))
            {
                // 如果不是白名单只允许管理员登录
                if (!WhiteListSystem.IsWhiteIP(SingleComponent<WhiteListComponent>.Instance, ip) &&
                    !WhiteListSystem.IsWhiteUser(SingleComponent<WhiteListComponent>.Instance, request.Account))
                {
                    // The maintenance tip text from the server state component becomes the
                    // response message.
                    response.Message = ServerStateComponentSystem.GetMaintainTips(SingleComponent<ServerStateComponent>.Instance);
                    reply();
                    return;
                }
            }

            Tracer.Login.Trace(request.Account, "Start login({0}) from {1} to {2}",
                request.Reconnect, session.RemoteAddress, request.DistId);

            // Captured before awaiting, so the lambda passed below lets the login logic check that
            // the session still has the instance id it had when the request arrived.
            long instanceId = session.InstanceId;

            // Extra client data arrives as protobuf bytes and is converted to a DData for the
            // login component.
            var extensions = DData.FromProtoBytes(request.Data);
            if (request.Reconnect)
            {
                Tracer.Login.BeginSample(request.Account);
                await LoginServerComponentSystem.Reconnect(SingleComponent<LoginServerComponent>.Instance, request.Account, request.DistId, extensions, response, reply, () => session.InstanceId == instanceId);
                Tracer.Login.EndSample(request.Account);
            }
            else
            {
                Tracer.Login.BeginSample(request.Account);
                await LoginServerComponentSystem.Login(SingleComponent<LoginServerComponent>.Instance, request.Account, request.DistId, extensions, response, reply, () => session.InstanceId == instanceId);
                Tracer.Login.EndSample(request.Account);
            }

            // Runs after Login or Reconnect has returned and records whatever message and error
            // code they left on the response.
            Tracer.Login.Trace(request.Account, "Login({0}) to {1} with result {2}({3})",
                request.Reconnect, request.DistId, response.Message, response.Error);
        }
    }
}
