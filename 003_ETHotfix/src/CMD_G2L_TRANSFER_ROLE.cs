/*
 * Reads account, target, dist (as an int) and role, and passes them in that order, after the
 * single LoginServerComponent, to the transfer-role handler, returning its task.
 */
using ETModel;


namespace ETHotfix {
	public class CMD_G2L_TRANSFER_ROLE : AInnerCommand {
		public override ushort MsgID { get { return IMSGID.CMD_G2L_TRANSFER_ROLE; } }

		public override ETTask<DData> Handle(DData args) {
			return LoginServerComponentSystem.CMD_G2L_TRANSFER_ROLE(
				SingleComponent<LoginServerComponent>.Instance, 
				args.QueryString("account"), args.QueryString("target"),
                args.QueryInt("dist"), args.QueryString("role"));
		}
	}
}
