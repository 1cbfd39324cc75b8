/*
 * Resolves the "_role" id to a player and passes its role (null when none matches), the raw id and
 * the nested "args" payload to Process.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class AInnerZoneRoleCommand : AInnerCommand
    {
        public override ETTask<DData> Handle(DData args)
        {
            var _role = args.QueryString("_role");
            var t = args.QueryData("args");
            var player = SingleComponent<PlayerComponent>.Instance.Get(_role);

            return Process(player?.Role, _role, t);
        }

        protected abstract ETTask<DData> Process(Role role, string me, DData args);
    }
}
