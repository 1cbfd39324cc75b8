/*
 * Dispatches role commands that arrive on a session. ProcessCommand turns a request away while the
 * server is not in normal state, or when the session's player does not match request.ActorId.
 * Otherwise ProcessCoreAsync looks up the registered command and replays the stored response for a
 * cookie that was already handled. Any other command runs between player.BeginAction and
 * player.EndAction. Register fills the Names and Commands maps that GetName and the lookup read.
 */
namespace ETHotfix
{
    public static class RoleCommandSystem
    {
        public static async ETModel.ETTask ProcessCommand(this ETModel.CommandComponent self, ETModel.Session session, ushort msgId, ETModel.DData args, ETModel.C2G_Common request, ETModel.G2C_Common response, System.Action reply)
        {
            // The maintenance check runs before any player lookup, so while the server is not
            // normal every request gets the maintenance payload and no error code is set.
            if (!ETModel.SingleComponent<ETModel.ServerStateComponent>.Instance.IsNormal)
            {
                response.Data = ETModel.ResponseUtil.Maintain;
                reply();
                return;
            }
            string msgName = self.GetName(msgId);
            // The player comes from the session's PlayerProxy. A session without one yields null
            // and takes the same not-found branch as an ActorId mismatch.
            ETModel.Player player = session.GetComponent<ETModel.PlayerProxy>()?.Player;
            if (player == null || player.ActorId != request.ActorId)
            {
                ETModel.Log.Warning($"{request.ActorId} 用户不存在 -> 消息{msgName}");
                response.Error = 200102;
                response.Data = ETModel.ResponseUtil.Null;
                reply();
                return;
            }
            // The trace sample opens only once the player is known and closes after reply(), so
            // its span covers both execution and the reply.
            Tracer.Command.BeginSample(player.Guid, msgName);
            await self.ProcessCoreAsync(player, msgId, args, request, response, msgName);
            reply();
            Tracer.Command.EndSample(player.Guid);
        }

        private static async ETModel.ETTask ProcessCoreAsync(this ETModel.CommandComponent self, ETModel.Player player, ushort msgId, ETModel.DData args, ETModel.C2G_Common request, ETModel.G2C_Common response, string msgName)
        {
            // An unknown msgId returns before BeginAction, so no action is opened or ended for it;
            // the caller still replies with error 200101.
            if (!self.TryGetValue(msgId, out var command))
            {
                response.Error = 200101;
                response.Data = ETModel.ResponseUtil.Null;
                return;
            }
            // Tracer sets how much is logged: traced ids log their args, silent ids log nothing,
            // and all others log just the name.
            if (Tracer.Command.IsAvailable(msgId))
                player.LogInfo($"处理指令{msgName}({args})");
            else if (!Tracer.Command.IsSilent(msgId))
                player.LogInfo($"处理指令{msgName}");
            // A cookie that was already handled (the check returns 1, as on a client retry) is not
            // executed again; the player's last stored response is serialized and sent back
            // instead.
            if (player.HasRpcCommandProcessed(request.Cookie, request.Retry) == 1)
            {
                player.LogWarning($"指令{msgName}({args})已经处理");
                response.Data = player.GetLastCommandResponse().ToProtoBytes();
                return;
            }
            string guid = player.Guid;
            ETModel.DData result = null;
            try
            {
                player.BeginAction();
                Tracer.Command.Sample(guid, "BeginAction");

                await player.TryTriggerHeartBeat();
                Tracer.Command.Sample(guid, "CheckHeartBeat");

                result = await command.Execute(player, msgId, args);
                Tracer.Command.Sample(guid, "ProcessCommand");

                // The cookie is marked before PostProcess, and PostProcess has its own catch, so a
                // failure there is only logged and does not turn a successful result into an
                // error.
                player.MarkCommandHasProcessed(request.Cookie, result);
                try { command.PostProcess(player, result); }
                catch (System.Exception e) { ETModel.Log.Error(e); }
            }
            catch (System.Exception e)
            {
                // On failure the common error is still stored under the cookie, so a retry of the
                // same request gets this error back and the command does not run again.
                result = ETModel.ResponseUtil.CommonError();
                player.MarkCommandHasProcessed(request.Cookie, result);
                player.LogError($"指令{msgName}({args})处理异常，错误日志：{e}");
            }
            finally
            {
                player.Role.EndProcess(result);
                Tracer.Command.Sample(guid, "EndProcess");
                try
                {
                    // If serialization throws, the client receives the common error bytes instead,
                    // while the result stored under the cookie is unchanged.
                    response.Data = result.ToProtoBytes();
                    Tracer.Command.Sample(guid, "Command.Serialize");
                }
                catch (System.Exception e)
                {
                    response.Data = ETModel.ResponseUtil.CommonErrorBytes();
                    player.LogError($"指令{msgName}({args})序列化异常，错误日志：{e}");
                }
                try
                {
                    // EndAction failures are only logged; response.Data is already set by this
                    // point, so the reply still goes out.
                    await player.EndAction(true);
                    Tracer.Command.Sample(guid, "EndAction");
                }
                catch (System.Exception e)
                {
                    player.LogError($"指令{msgName}({args})保存异常，错误日志：{e}");
                }
            }
        }

        /// <summary>
        /// Unregistered ids fall back to "&lt;id&gt;/unknow", e.g. msgId 1234 gives "1234/unknow",
        /// so log lines still name the id.
        /// </summary>
        public static string GetName(this ETModel.CommandComponent self, ushort msgId)
        {
            if (self.Names.TryGetValue(msgId, out var msgName))
                return msgName;
            else
                return $"{msgId}/unknow";
        }

        /// <summary>
        /// A RoleCommand must already be stored in Commands under category. msgId is then mapped to
        /// that same RoleCommand in the same dictionary, so category keys and message ids share one
        /// key space.
        /// </summary>
        public static void Register(this ETModel.CommandComponent self, ushort category, ushort msgId, string msgName)
        {
            if (!self.Commands.TryGetValue(category, out var roleCommand))
            {
                ETModel.Log.Error($"{nameof(RoleCommand)} of {category} is not existed when {nameof(Register)} command {msgName}/{msgId}");
                return;
            }
            // A name conflict is only logged; the new name still overwrites the old one below.
            if (self.Names.TryGetValue(msgId, out var name) && name != msgName)
                ETModel.Log.Error($"{nameof(RoleCommand)} of {category} register command {msgId} with different name of {name}/{msgName}");
            self.Names[msgId] = msgName;
            self.Commands[msgId] = roleCommand;
        }
    }
}
