/*
 * Binds inner-server message numbers to static methods of the charge and login systems. Each
 * handler class fixes its number through MsgID. Its Handle passes a process-wide component
 * singleton (ChargeComponent or LoginComponent) and the incoming DData payload, unchanged, to one
 * system method. That method's task becomes the reply. The handlers keep no state of their own, so
 * all shared state lives in those singleton components.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// These two commands and the rest of this file all register on the game server.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
	public class CMD_C2G_NOTIFY_CHARGED : AInnerCommand
	{
		public override ushort MsgID => 7005;


		/// <summary>
		/// The reply task comes straight from the system method, and nothing here awaits it or
		/// inspects its result.
		/// </summary>
		public override ETTask<DData> Handle(DData args)
		{
			return ChargeComponentSystem.CMD_C2G_NOTIFY_CHARGED(SingleComponent<ChargeComponent>.Instance, args);
		}
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_C2G_REQUEST_REWARD : AInnerCommand
    {
        public override ushort MsgID => 7017;


        public override ETTask<DData> Handle(DData args)
        {
            return ChargeComponentSystem.CMD_C2G_REQUEST_REWARD(SingleComponent<ChargeComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_P2G_QUERY_ROLE_INFO : AInnerCommand
    {
        public override ushort MsgID => 3008;


        public override ETTask<DData> Handle(DData args)
        {
            // This handler goes to the login component rather than the charge component. It calls
            // the same system method as the 4011 handler in the login handler file.
            return LoginComponentSystem.CMD_L2G_QUERY_LOGIN_ROLE(SingleComponent<LoginComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_P2G_EMALL_CHECK_CHARGE : AInnerCommand
    {
        public override ushort MsgID => 3003;


        public override ETTask<DData> Handle(DData args)
        {
            return ChargeComponentSystem.CMD_P2G_EMALL_CHECK_CHARGE(SingleComponent<ChargeComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_P2G_EMALL_BUILD_ORDER : AInnerCommand
    {
        public override ushort MsgID => 3004;


        public override ETTask<DData> Handle(DData args)
        {
            return ChargeComponentSystem.CMD_P2G_EMALL_BUILD_ORDER(SingleComponent<ChargeComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_P2G_STORE_REFUND : AInnerCommand
    {
        public override ushort MsgID => 3007;


        public override ETTask<DData> Handle(DData args)
        {
            return ChargeComponentSystem.CMD_P2G_STORE_REFUND(SingleComponent<ChargeComponent>.Instance, args);
        }
    }
}
