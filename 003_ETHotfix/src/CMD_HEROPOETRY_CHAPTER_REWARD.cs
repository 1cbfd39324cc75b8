/*
 * Handles message 9004, which pays out a hero poetry chapter reward once, after checking that the
 * chapter config exists, the chapter is finished, its reward bit is still unset and the reward
 * arrays reach that chapter.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_HEROPOETRY_CHAPTER_REWARD : RoleCommand
    {
        public override ushort GetMsgID() => 9004;


        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var cId = args.QueryInt("id");
            var chapter = args.QueryInt("chapter");

            var record = HeroPoetryChapterConfigCategory.Instance.Get(cId);
            if (record == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (!HeroPoetryLevelConfigCategory.Instance.CheckChapterOver(player, cId, chapter))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (player.HeroPoetryInfo.CheckChapterRewardBit(cId, chapter))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // Chapter is 1-based, so chapter 3 reads index 2 and both arrays need a length of at
            // least 3.
            if (record.RewardIds.Length <= chapter - 1 || record.RewardNums.Length <= chapter - 1)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The bit is set before the bonus is given, so a repeat request stops at the
            // reward-bit check above.
            player.HeroPoetryInfo.SetChapterRewardBit(cId, chapter, true);
            player.GiveBonus(record.RewardIds[chapter - 1], record.RewardNums[chapter - 1], "英雄诗篇");
            return ResponseUtil.Success;
        }
    }
}
