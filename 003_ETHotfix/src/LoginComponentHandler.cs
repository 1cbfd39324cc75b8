/*
 * Connects inner-server message numbers to static methods on the login and chat systems. Classes
 * that derive from AInnerCommand return ETTask<DData>, a task whose result is the reply data.
 * Classes that derive from AInnerMessage return a plain ETTask and carry back no reply data. Every
 * handler passes the shared component singleton and the incoming DData, unchanged, to exactly one
 * system method. The state these messages touch therefore lives in those components.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// All handlers in this file register on the game server, even those that forward to the chat
    /// component.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_L2G_CREATE_ROLE : AInnerCommand
    {
        public override ushort MsgID => 7001;


        /// <summary>
        /// Handle returns the system method's task directly without awaiting it, so any failure
        /// reaches the caller of Handle through that task.
        /// </summary>
        public override ETTask<DData> Handle(DData args)
        {
            return LoginComponentSystem.CMD_L2G_CREATE_ROLE(SingleComponent<LoginComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_L2G_LOGIN_DIST : AInnerCommand
    {
        public override ushort MsgID => 7002;


        public override ETTask<DData> Handle(DData args)
        {
            return LoginComponentSystem.CMD_L2G_LOGIN_DIST(SingleComponent<LoginComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_L2G_QUERY_ROLE_INFO : AInnerCommand
    {
        public override ushort MsgID => 4008;


        public override ETTask<DData> Handle(DData args)
        {
            return LoginComponentSystem.CMD_L2G_QUERY_ROLE_INFO(SingleComponent<LoginComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_L2G_QUERY_LOGIN_ROLE : AInnerCommand
    {
        public override ushort MsgID => 4011;


        public override ETTask<DData> Handle(DData args)
        {
            // This handler shares its target method with the 3008 handler in the charge handler
            // file, so both message numbers end in the same login-system code.
            return LoginComponentSystem.CMD_L2G_QUERY_LOGIN_ROLE(SingleComponent<LoginComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class MSG_A2G_REPLACE_LOGIN : AInnerMessage
    {
        public override ushort MsgID => 7003;


        /// <summary>
        /// Process is protected and yields no reply data. The task from the system method is handed
        /// back unchanged.
        /// </summary>
        protected override ETTask Process(DData args)
        {
            return LoginComponentSystem.MSG_A2G_REPLACE_LOGIN(SingleComponent<LoginComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class MSG_A2G_ADDICTION_KICKOUT : AInnerMessage
    {
        public override ushort MsgID => 7004;


        protected override ETTask Process(DData args)
        {
            return LoginComponentSystem.MSG_A2G_ADDICTION_KICKOUT(SingleComponent<LoginComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class MSG_L2G_BLOCK_USER : AInnerMessage
    {
        public override ushort MsgID => 7006;


        protected override ETTask Process(DData args)
        {
            // This one still forwards to the login system, unlike the two chat handlers that
            // follow it.
            return LoginComponentSystem.MSG_L2G_BLOCK_USER(SingleComponent<LoginComponent>.Instance, args);
        }
    }

    /// <summary>
    /// This handler is registered with the login ones but routed to the chat component singleton,
    /// not the login component.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class MSG_L2G_BAN_CHAT : AInnerMessage
    {
        public override ushort MsgID => 7007;


        protected override ETTask Process(DData args)
        {
            return ChatComponentSystem.MSG_L2G_BAN_CHAT(SingleComponent<ChatComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class MSG_L2G_UNBAN_CHAT : AInnerMessage
    {
        public override ushort MsgID => 7008;


        protected override ETTask Process(DData args)
        {
            // Like the ban handler above it, this one goes to the chat component singleton with
            // the payload untouched.
            return ChatComponentSystem.MSG_L2G_UNBAN_CHAT(SingleComponent<ChatComponent>.Instance, args);
        }
    }
}
