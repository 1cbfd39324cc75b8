/*
 * Replies with a new DData that holds GetRegistered's result for the requested dist under the key
 * num; the call is made directly and nothing is awaited.
 */
using ETModel;


namespace ETHotfix {
    public class CMD_G2L_QUERY_REGISTERED : AInnerCommand {
        public override ushort MsgID { get { return IMSGID.CMD_G2L_QUERY_REGISTERED; } }

        public async override ETTask<DData> Handle(DData args) {
            return new DData("num", LoginServerComponentSystem.GetRegistered(
                SingleComponent<LoginServerComponent>.Instance, args.QueryInt("dist")));
        }
    }
}
