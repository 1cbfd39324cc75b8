/*
 * Claims chapter rewards from a client-supplied id list against the role's current battle chapter
 * and level. Unknown or already claimed ids are skipped silently, and the call reports success
 * even when nothing is granted.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_CHAPTER_ACHIEVE : RoleCommand
    {
        public override ushort GetMsgID() { return 1218; }
        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int chapter = role.Profile.BattleChapter;
            int level = role.Profile.BattleLevel;
            var list = args.QueryIntList("list", false);
            foreach(var i in list)
            {
                var cfg = ChapterRewardConfigCategory.Instance.Get(i);
                if(cfg == null)
                {
                    continue;
                }
                if (role.Profile.IsGotChapterReward(i))
                {
                    continue;
                }
                // A reward counts as reached in a later chapter, or in the same chapter at or past
                // its level. At chapter 3 level 5, a chapter 2 reward qualifies and a chapter 3
                // level 6 one does not.
                if(chapter > cfg.Chapter ||
                    chapter == cfg.Chapter && level >= cfg.Level)
                {
                    role.Profile.SetGotChapterReward(i, true);
                    role.GiveBonus(cfg.GetBonusInfos(), "冒险嘉奖");
                }
            }
            return ResponseUtil.Success;
        }
    }
}
