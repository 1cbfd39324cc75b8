/*
 * Condition names for tutorial steps. Each value is the same text as its constant name, and string
 * equality is case-sensitive, so a compared string must match exactly.
 */
using ETModel;

namespace ETHotfix
{
    public class TutorialCheckType
    {
        public const string NoCheck = "NoCheck";
        public const string NoRecord = "NoRecord";
        public const string HasUnit = "HasUnit";
        public const string CastleLv = "CastleLv";
        public const string PassLv = "PassLv";
        public const string CurrentLv = "CurrentLv";
        public const string TowerLv = "TowerLv";
        public const string CanUnlock = "CanUnlock";
        public const string ChapterEndLv = "ChapterEndLv";
        public const string HandBookChapter = "HandBookChapter";
        public const string TitleLevel = "TitleLevel";
    }
}
