/*
 * Commits a pending reset by moving TempSlots into Slots and clearing TempSlots, logging the
 * skills before and after.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_EMBLEM_RESETSAVE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4235;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryLong("id");
            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // A null or empty pending set is refused.
            if ((emblem.TempSlots?.Count ?? 0) <= 0)
            {
                return ResponseUtil.CommonError("Emblem_Reset_Empty");
            }
            // Captured before TempSlots is cleared, so the log can still show them.
            var temps = emblem.GetLogTempSkills();
            emblem.Slots = emblem.TempSlots;
            emblem.TempSlots = null;

            player.LogEmblem(5, emblem.ClassId, emblem.Index,
                          emblem.GetQuality(), 0, emblem.Level, emblem.Level, player.Profile.EmblemValue, temps,
                          emblem.GetLogSkills(), "纹章重置", "纹章", 0);

            return await ResponseUtil.SuccessTask();
        }
    }
}
