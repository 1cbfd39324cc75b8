using System;

namespace ETModel
{
    /// <summary>
    /// Base of the handlers that answer a request: Run fills the response and calls reply, which
    /// sends it back under the request's RpcId. A Run that throws answers ERR_RpcFail with the
    /// exception text.
    /// </summary>
    public abstract class AMRpcHandler<Request, Response> : IMHandler where Request : class, IRequest where Response : class, IResponse
    {
        public async ETVoid Handle(Session session, object message)
        {
            Request request = message as Request;
            if (request == null)
            {
                Log.Error($"消息类型转换错误: {message?.GetType().Name} to {typeof (Request).Name}");
                return;
            }
            int rpcId = request.RpcId;
            // A session closed while Run awaits is gone or reused, so the reply is dropped then.
            long instanceId = session.InstanceId;
            Response response = Activator.CreateInstance<Response>();
            void Reply()
            {
                if (session.InstanceId != instanceId)
                {
                    return;
                }
                response.RpcId = rpcId;
                session.Reply(response);
            }

            try
            {
                await this.Run(session, request, response, Reply);
            }
            catch (Exception e)
            {
                Log.Error(e);
                response.Error = ErrorCode.ERR_RpcFail;
                response.Message = e.ToString();
                Reply();
            }
        }

        public Type GetMessageType()
        {
            return typeof(Request);
        }

        protected abstract ETTask Run(Session session, Request request, Response response, Action reply);
    }
}
