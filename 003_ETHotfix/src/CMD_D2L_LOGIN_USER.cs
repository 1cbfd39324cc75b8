/*
 * Routes CMD_D2L_LOGIN_USER to the single LoginServerComponent's handler, passing the raw DData
 * through and returning that handler's task.
 */
using ETModel;


namespace ETHotfix {
	public class CMD_D2L_LOGIN_USER : AInnerCommand {
		public override ushort MsgID { get { return IMSGID.CMD_D2L_LOGIN_USER; } }
		public override ETTask<DData> Handle(DData args) {
			return LoginServerComponentSystem.CMD_D2L_LOGIN_USER(SingleComponent<LoginServerComponent>.Instance, args);
		}
	}
}
