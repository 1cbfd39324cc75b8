/*
 * Reads account, dist (as an int) and role from the request and passes them, after the single
 * LoginServerComponent, to the bind-role handler.
 */
using ETModel;


namespace ETHotfix {
	public class CMD_G2L_BIND_ROLE : AInnerCommand {
		public override ushort MsgID { get { return IMSGID.CMD_G2L_BIND_ROLE; } }

		public override ETTask<DData> Handle(DData args) {
			return LoginServerComponentSystem.CMD_G2L_BIND_ROLE(
				SingleComponent<LoginServerComponent>.Instance, 
				args.QueryString("account"), args.QueryInt("dist"), args.QueryString("role"));
		}
	}
}
