/*
 * Logs a client in on the game server. While the server state is not normal, it replies with the
 * Server_Maintain message. Otherwise it hands the session, request, response, reply and the
 * session's InstanceId to LoginComponentSystem.TryLoginAsync. The call is wrapped in a login trace
 * sample keyed by account.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.GameServer)]
    public class C2G_LoginHandler : AMRpcHandler<C2G_Login, G2C_Login>
    {
        protected override async ETTask Run(Session session, C2G_Login request, G2C_Login response, Action reply)
        {
            if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
            {
                response.Message = "Server_Maintain";
                reply();
                return;
            }

            Tracer.Login.BeginSample(request.Account);
            Tracer.Login.Trace(request.Account, "start Login({0}) with key {1}", request.Reconnect, request.Key);
            await LoginComponentSystem.TryLoginAsync(SingleComponent<LoginComponent>.Instance, session, request,
                response, reply, session.InstanceId);
            // This trace runs after the login await, so it reads the Message and Error that
            // TryLoginAsync set.
            Tracer.Login.Trace(request.Account, "Login({0}) with result {1}({2})", request.Reconnect, response.Message,
                response.Error);
            Tracer.Login.EndSample(request.Account);
        }
    }
}
