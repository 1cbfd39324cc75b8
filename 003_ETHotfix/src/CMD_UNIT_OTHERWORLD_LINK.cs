/*
 * Links a source unit (iid) to a target unit (link). The source is first reset through
 * RebirthUnit. The source then stores the target in Link, and the target stores the source in
 * Linked, so a target accepts only one source and a source holds only one target. Afterwards the
 * per-unit link-level records are raised to the target's quality when they are lower, and the
 * response returns the bonus plus an optional message.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_UNIT_OTHERWORLD_LINK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_UNIT_OTHERWORLD_LINK;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long iid = args.QueryLong("iid");
            long link = args.QueryLong("link");
            // Self-links and units the player does not own are rejected before any state changes.
            if (iid == link) return ResponseUtil.CommonError(Lang.Data_Error);
            if (!player.ContainsUnit(iid) || !player.ContainsUnit(link)) return ResponseUtil.CommonError(Lang.Data_Error);
            UnitEns unitlink = player.GetUnit(link);
            if (unitlink.Linked > 0)
                return ResponseUtil.CommonError(Lang.Unit_Link_Other);
            UnitEns unit = player.GetUnit(iid);
            if (unit.Link > 0)
                return ResponseUtil.CommonError(Lang.Unit_Linked);

            DData result = new DData();
            // The source is reset before Link is assigned, and RefreshGrow then recomputes growth
            // with Link already set.
            player.RebirthUnit(iid, false, true, true);
            unit.Link = link;
            unit.RefreshGrow();
            unitlink.Linked = iid;

            if(player.GetRecord(RecordType.UnitLinkLevel, unit.UnitId).IsQualitySmaller(unitlink.Quality))
            {
                player.SetRecord(RecordType.UnitLinkLevel, unit.UnitId, unitlink.Quality);
            }

            // When LinkMutexUnit returns true, the response carries an extra msg entry alongside
            // the bonus.
            if (player.LinkMutexUnit(unit.IID))
            {
                result.Set("msg", Lang.Unit_Link_Dwon);
            }

            // Guard and Charger units keep separate record types, and the resonance level limit is
            // refreshed only when a record actually rises.
            if(unit.Config().UnitType == UnitType.Guard)
            {
                if (player.GetRecord(RecordType.LinkerLinkLevel, unit.UnitId).IsQualitySmaller(unitlink.Quality))
                {
                    player.SetRecord(RecordType.LinkerLinkLevel, unit.UnitId, unitlink.Quality);
                    player.Role.ResonanceInfo.RefreshLevelLimit();
                }
            }
            else if(unit.Config().UnitType == UnitType.Charger)
            {
                if (player.GetRecord(RecordType.RevivalLinkLevel, unit.UnitId).IsQualitySmaller(unitlink.Quality))
                {
                    player.SetRecord(RecordType.RevivalLinkLevel, unit.UnitId, unitlink.Quality);
                    player.Role.ResonanceInfo.RefreshLevelLimit();
                }
            }

            result.Set("bonus", player.Role.ExportBonus());
            return result;
        }
    }
}
