/*
 * Lets the player choose the skill item for slot s by spending RareValue. It checks that the
 * emblem exists, the skill config exists, the slot holds a skill, and RareValue reaches the
 * quality's Epic cost. It then deducts the cost, writes the skill and drops any pending reset.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_EMBLEM_SELECT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4238;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryLong("id");
            var slot = args.QueryInt("s");
            var item = args.QueryInt("item");
            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if (EmblemSkillConfigCategory.Instance.TryGet(item) == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var info = emblem.GetSkillInfo(slot);
            // A slot with no skill cannot be replaced.
            if (info.Item1 <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var quality = emblem.GetQuality();
            var resetItem = EmblemResetConfigCategory.Instance.Get(quality);
            // Example: with Epic 5, RareValue 4 is refused and RareValue 7 leaves 2.
            if (emblem.RareValue < resetItem.Epic)
            {
                return ResponseUtil.CommonError("Emblem_Replace_NotEnough");
            }
            // Captured before the change so the log shows both states.
            var log = emblem.GetLogSkills();

            emblem.RareValue -= resetItem.Epic;
            emblem.AddSkill(slot,item,info.Item2);
            // Drops a pending reset, so a later save finds nothing and returns Emblem_Reset_Empty.
            emblem.TempSlots = null;

            player.LogEmblem(6, emblem.ClassId, emblem.Index,
                          emblem.GetQuality(), 0, emblem.Level, emblem.Level, player.Profile.EmblemValue, log,
                          emblem.GetLogSkills(), "纹章技能选择", "纹章", 0);

            return await ResponseUtil.SuccessTask();
        }
    }
}
