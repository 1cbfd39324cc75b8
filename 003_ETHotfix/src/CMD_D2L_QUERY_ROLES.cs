/*
 * Forwards CMD_D2L_QUERY_ROLES, with its DData left unparsed, to the single LoginServerComponent's
 * handler and returns that handler's task.
 */
using ETModel;

namespace ETHotfix {
	public class CMD_D2L_QUERY_ROLES : AInnerCommand {
		public override ushort MsgID { get { return IMSGID.CMD_D2L_QUERY_ROLES; } }
		public override ETTask<DData> Handle(DData args) {
			return LoginServerComponentSystem.CMD_D2L_QUERY_ROLES(SingleComponent<LoginServerComponent>.Instance, args);
		}
	}
}
