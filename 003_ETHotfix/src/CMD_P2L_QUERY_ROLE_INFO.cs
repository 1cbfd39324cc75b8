/*
 * Passes the DData of CMD_P2L_QUERY_ROLE_INFO unparsed to the single LoginServerComponent's
 * role-info handler and returns the resulting reply task.
 */
using ETModel;

namespace ETHotfix {
	public class CMD_P2L_QUERY_ROLE_INFO : AInnerCommand {
		public override ushort MsgID { get { return IMSGID.CMD_P2L_QUERY_ROLE_INFO; } }
		public override ETTask<DData> Handle(DData args) {
			return LoginServerComponentSystem.CMD_P2L_QUERY_ROLE_INFO(
				SingleComponent<LoginServerComponent>.Instance, args);
		}
	}
}
