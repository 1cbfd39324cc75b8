/*
 * Breaks a list of emblems down into one summed coin reward. A first pass refuses the whole
 * request if any listed emblem is locked. A second pass logs, removes and totals each emblem whose
 * config gives a positive DecomposeCoin.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class CMD_EMBLEM_DECOMPOSE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4233;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var iids = args.QueryLongList("ids");
            var coin = 0;
            // Locks are checked across all ids first, so nothing is removed when a locked emblem
            // appears later in the list.
            foreach (var iid in iids)
            {
                var locked = player.Emblems.Get(iid);
                if (locked != null && locked.Lock)
                {
                    return ResponseUtil.CommonError("Emblem_Cant_CostLock");
                }
            }
            foreach (var iid in iids)
            {
                var emblem = player.Emblems.Get(iid);
                // Ids with no matching emblem are skipped rather than failing the request.
                if (emblem != null)
                {
                    if (emblem.Lock)
                    {
                        return ResponseUtil.CommonError("Emblem_Cant_CostLock");
                    }
                    var config= EmblemConfigCategory.Instance.Get(emblem.ClassId);
                    //检测品质
                    if (config.DecomposeCoin > 0)
                    {
                        // Emblems whose DecomposeCoin is zero or less are kept, not removed: ids
                        // worth 5, 0 and 3 give 8 coin and leave the middle one.
                        coin += config.DecomposeCoin;
                        player.LogEmblem(7,
                         emblem.ClassId, emblem.Index, config.Quality + 1, 0,  emblem.Level, 0, player.Profile.EmblemValue,
                         emblem.GetLogSkills(), null, "纹章分解", "纹章", 0);
                        player.Emblems.Remove(emblem.Index);
                    }
                }
            }
            // A single grant covers the total, and it still runs when coin is 0.
            player.GiveBonus(1431, coin, "纹章分解");
          
            return await ResponseUtil.SuccessTask();
        }
    }
}
