/*
 * Reads account, dist (as an int) and guid from the request and passes them with the single
 * LoginServerComponent to GMRegister, returning that method's reply task.
 */
using ETModel;


namespace ETHotfix {
    public class CMD_G2L_GM_REGISTER : AInnerCommand {
        public override ushort MsgID { get { return IMSGID.CMD_G2L_GM_REGISTER; } }

        public override ETTask<DData> Handle(DData args) {
            return LoginServerComponentSystem.GMRegister(SingleComponent<LoginServerComponent>.Instance,
                    args.QueryString("account"), args.QueryInt("dist"), args.QueryString("guid"));
        }
    }
}
