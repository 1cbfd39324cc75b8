/*
 * Handles message 1024, moving the player to the next chapter once the current stage is past the
 * chapter's level count and the chapter is below MaxBattleChapter. Otherwise, or when the chapter
 * has no config, it returns Data_Error.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_ENTER_CHAPTER : RoleCommand
{
    public override ushort GetMsgID() => 1024;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        var chapter = player.Profile.BattleChapter;
        var stage = player.Profile.BattleLevel;
        var config = ChapterConfigCategory.Instance.Get(chapter);
        if (config == null) return ResponseUtil.CommonError("Data_Error");
        var num = SingleComponent<LevelHelper>.Instance.GetLevelNum(chapter);
        if (stage > num && chapter < SingleComponent<LevelHelper>.Instance.MaxBattleChapter)
        {
            // For example, with 10 levels and stage 11, chapter 2 becomes chapter 3 with 1.
            // Reaching chapter 5 grants the app store bonus, then unlocks 5, 4 and 6 run in that
            // order, each awaited.
            player.Profile.SetBattleChapter(chapter + 1, 1, true);
            if (player.Profile.BattleChapter == 5)
            {
                player.Role.GiveAppStoreBonus();
            }
            await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, 5);
            await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, 4);
            await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, 6);
        }
        else
        {
            return ResponseUtil.CommonError("Data_Error");
        }
        return ResponseUtil.Success;
    }
}
