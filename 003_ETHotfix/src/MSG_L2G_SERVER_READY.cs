/*
 * Forwards this message's DData to ServerStateComponentSystem with the single
 * ServerStateComponent, not to the login server, and returns no reply data.
 */
using ETModel;


namespace ETHotfix {
	public class MSG_L2G_SERVER_READY : AInnerMessage {
		public override ushort MsgID { get { return IMSGID.MSG_L2G_SERVER_READY; } }

		protected override ETTask Process(DData args) {
			return ServerStateComponentSystem.MSG_L2G_SERVER_READY(SingleComponent<ServerStateComponent>.Instance, args);
		}
	}
}
