/*
 * Handles three client requests that merge parts of one quality into parts of a higher quality,
 * driven by merge configs from PartSyntgesisConfigCategory. Each handler looks up its configs and
 * the player's ArmyTeam team, finds a part matching a config's NeedQulaty, and sizes the merge
 * with GetMaxSynthesCount. It then hands the work to player.PartSyntgesis. Afterwards it refreshes
 * the role's part attributes and queues extra message (11, 26) before returning a DData of
 * results. A missing config or team returns a CommonError code.
 */
using ETModel;
using static ETModel.Serializer;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Merges a client-chosen number of times with one config, using the first matching part.
    /// </summary>
    public class CMD_PART_SYNTHESIS : RoleCommand
    {
        public override ushort GetMsgID() { return 6852; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int configId = args.QueryInt("configId");
            int count = args.QueryInt("num");
            var config = PartSyntgesisConfigCategory.Instance.Get(configId);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var units = player.UnitContainer.GetUnitList(config.UnitId);

            if (units == null || units.Count == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // maxCount stays 0 when no unit has the needed quality, so any positive requested
            // count fails the check below.
            int maxCount = 0;
            long targetIID = 0;
            foreach(var iid in units)
            {
                var ens = player.GetUnit(iid);
                if (ens == null)
                    continue;

                // Only the first unit with the needed quality is used; later units of that quality
                // are ignored.
                if (ens.Quality != config.NeedQulaty)
                {
                    continue;
                }
                maxCount = PartSyntgesisConfigCategory.Instance.GetMaxSynthesCount(config, iid, player);
                targetIID = iid;
                break;
                
            }

            // For example, if GetMaxSynthesCount allows 4 and num is 5, the request returns
            // NotEnough_Item and nothing is merged.
            if (maxCount < count)
            {
                return ResponseUtil.CommonError("NotEnough_Item");
            }
            var teamEns = player.Role.GetTeam(TeamType.ArmyTeam);
            if (teamEns == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            player.PartSyntgesis(config, count, targetIID, teamEns);

            // Runs after the merge so derived attributes reflect the new part counts.
            player.Role.CultivateData.RefreshPartAddtionAttr();

            player.AddExtraMessage(11, 26L);

            DData data = new DData();
            // The response maps the config Id, as a string, to the requested count.
            data.SetInt(config.Id.ToString(), count);
            return data;
        }
    }

    /// <summary>
    /// Walks the configs for the requested config's unit in list order, merging the maximum for
    /// each, until it reaches a config Id larger than the requested one.
    /// </summary>
    public class CMD_PART_SYNTHESIS_AUTO : RoleCommand
    {
        public override ushort GetMsgID() { return 6853; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int configId = args.QueryInt("configId");
            var config = PartSyntgesisConfigCategory.Instance.Get(configId);
            if(config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var teamEns = player.Role.GetTeam(TeamType.ArmyTeam);
            if(teamEns == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var configList = PartSyntgesisConfigCategory.Instance.GetConfigs(config.UnitId);
            int path = 0;
            foreach(var item in configList)
            {
                // The break relies on GetConfigs returning configs ordered by Id; nothing after
                // the first larger Id is processed.
                if(item.Id > configId)
                {
                    break;
                }
                // Units are looked up by the requested config's UnitId, and the list is fetched
                // again on every pass.
                var units = player.UnitContainer.GetUnitList(config.UnitId);
                if(units == null || units.Count == 0)
                {
                    continue;
                }

                long target = 0;
                foreach(var iid in units)
                {
                    var ens = player.GetUnit(iid);
                    if(ens == null)
                        continue;

                    if (ens.Quality != item.NeedQulaty)
                    {
                        continue;
                    }
                    // path keeps its last value if no part matches, so target must also be set
                    // before a merge runs.
                    path = PartSyntgesisConfigCategory.Instance.GetMaxSynthesCount(item, iid, player);
                    target = iid;
                    break;
                }
                if (target == 0 || path <= 0)
                    continue;
                player.PartSyntgesis(item, path, target, teamEns);
            }
            player.Role.CultivateData.RefreshPartAddtionAttr();

            player.AddExtraMessage(11, 26L);
            DData data = new DData();
            // path is the count from the last merge sized in the loop, not a total across configs.
            data.SetInt(config.Id.ToString(), path);
            return data;
        }
    }

    /// <summary>
    /// For every unit id in a cell type, runs all of that unit's configs at maximum count and
    /// reports the per-quality changes.
    /// </summary>
    public class CMD_PART_SYNTHESIS_AUTONEW : RoleCommand
    {
        public override ushort GetMsgID() { return 6854; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int type = args.QueryInt("type");
            var synthesisCellUnits = PartSyntgesisConfigCategory.Instance.GetPartSynthesisCellUnits(type);
            if(synthesisCellUnits == null || synthesisCellUnits.Count == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var teamEns = player.Role.GetTeam(TeamType.ArmyTeam);
            if (teamEns == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            DData data = new DData();
            foreach (var unitId in synthesisCellUnits)
            {
                // tempMap holds starting counts, originMap tracks running counts as merges apply,
                // and newMap sums how many parts each quality received.
                Dictionary<Quality, int> tempMap = new Dictionary<Quality, int>();
                Dictionary<Quality, int> originMap = new Dictionary<Quality, int>();
                Dictionary<Quality, int> newMap = new Dictionary<Quality, int>();

                // Seeding every quality with 0 keeps the read-modify-write indexing below from
                // throwing KeyNotFoundException for qualities the player lacks.
                foreach (var val in GlobalConstant.PartQuality)
                {
                    if(!tempMap.ContainsKey((Quality)val))
                    {
                        tempMap.Add((Quality)val, 0);
                    }
                    if (!originMap.ContainsKey((Quality)val))
                    {
                        originMap.Add((Quality)val, 0);
                    }
                    if(!newMap.ContainsKey((Quality)val))
                    {
                        newMap.Add((Quality)val, 0);
                    }

                    var part = player.UnitContainer.GetPart(unitId, val);
                    if(part != null)
                    {
                        tempMap[(Quality)val] = part.Num;
                        originMap[(Quality)val] = part.Num;
                    }
                }

                var configs = PartSyntgesisConfigCategory.Instance.GetConfigs(unitId);
                foreach (var item in configs)
                {
                    // Fetched per config rather than taken from the snapshot, so each config sees
                    // the container's current part.
                    var part = player.UnitContainer.GetPart(unitId, item.NeedQulaty);
                    if(part == null)
                    {
                        continue;
                    }
                    if(part.Num == 0)
                    {
                        continue;
                    }

                    int count = PartSyntgesisConfigCategory.Instance.GetMaxSynthesCount(item, part.IID, player);
                    if (count <= 0)
                        continue;
                    player.PartSyntgesis(item, count, part.IID, teamEns);
                    // Example: 10 parts of the needed quality, NeedPart 3 and count 3 leave 10 - 9
                    // = 1, and 3 is added to the new quality.
                    originMap[(Quality)item.NeedQulaty] -= count * item.NeedPart;
                    originMap[(Quality)item.NewQulaty] += count;
                    newMap[(Quality)item.NewQulaty] += count;
                }
                foreach(var kv in originMap)
                {
                    if(kv.Value > tempMap[kv.Key])
                    {
                        // The key packs unit and quality as unitId * 100 + quality, so unit 12 at
                        // quality 3 gives "1203". The value is the net gain over the starting
                        // count.
                        data.Set((unitId * 100 + (int)kv.Key).ToString(), kv.Value - tempMap[kv.Key]);
                    }
                    else if(kv.Value <= tempMap[kv.Key])
                    {
                        // A quality that did not grow is reported only if its final count is
                        // nonzero and it received new parts. In the example above, the source
                        // quality is left at 1 and was not produced, so it is omitted.
                        if(kv.Value != 0 && newMap[kv.Key] != 0)
                        {
                            data.Set((unitId * 100 + (int)kv.Key).ToString(), kv.Value);
                        }
                    }
                }
            }

            // Attributes are refreshed once, after all units have been merged.
            player.Role.CultivateData.RefreshPartAddtionAttr();
            player.AddExtraMessage(11, 26L);
            return data;
        }
    }
}
