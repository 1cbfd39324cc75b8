/*
 * Activates an owned appellation by id (message 1214). Once the id passes the config, ownership
 * and state checks, its entry gets Type 1, appellation attributes are recomputed and extra message
 * (11, 16) is added.
 */
using System;
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_ACTIVE_APPELLATION : RoleCommand
    {
        public override ushort GetMsgID() { return 1214; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("id");
            var cfg = FigureItemConfigCategory.Instance.Get(id);
            if (cfg == null)
            {
                return ResponseUtil.CommonError("");
            }
            var ens = player.Appellation.GetEns(id);
            if (ens == null)
                return ResponseUtil.CommonError("");
            // Type 1 is the value this handler itself sets, so a repeat request for an entry
            // already switched on errors instead of recomputing again.
            if(ens.Type == 1)
            {
                return ResponseUtil.CommonError("");
            }
            if (!ens.CanAdditive(false))
            {
                return ResponseUtil.CommonError("");
            }
            ens.Type = 1;
            player.Role.CultivateData.RefreshAppellationAddtionAttr();
            player.AddExtraMessage(11, 16);
            return ResponseUtil.Success;
        }
    }
}
