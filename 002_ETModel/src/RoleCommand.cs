/*
 * Base class for role commands that run as a chain: Execute forwards to ProcessCommand with the
 * player, which forwards to the overload that takes the role. Overriding any stage stops the chain
 * there. By default the message id is 0 and the result is an empty DData.
 */
using System;

namespace ETModel
{
    public abstract class RoleCommand
    {
        public string Name => GetType().Name;

        // 序列化协议
        public virtual ushort GetMsgID() => 0;

        public virtual ETTask<DData> Execute(Player player, ushort msgId, DData args)
        {
            return ProcessCommand(player, args);
        }

        public virtual ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return ProcessCommand(player.Role, args);
        }

        public virtual async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            await ETTask.CompletedTask;
            return new DData();
        }

        public virtual void PostProcess(Player player, DData result)
        {
        }
    }
}
