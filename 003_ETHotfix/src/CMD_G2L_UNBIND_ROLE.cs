/*
 * Reads account, dist (as an int) and role, and passes them with the single LoginServerComponent
 * to the unbind-role handler, returning that task.
 */
using ETModel;


namespace ETHotfix {
	public class CMD_G2L_UNBIND_ROLE : AInnerCommand {
		public override ushort MsgID { get { return IMSGID.CMD_G2L_UNBIND_ROLE; } }

		public override ETTask<DData> Handle(DData args) {
			return LoginServerComponentSystem.CMD_G2L_UNBIND_ROLE(
				SingleComponent<LoginServerComponent>.Instance, 
				args.QueryString("account"), args.QueryInt("dist"), args.QueryString("role"));
		}
	}
}
