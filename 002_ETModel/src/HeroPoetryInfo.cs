/*
 * Records hero poetry progress as four separate flag sets: level clearances, per-hero rewards,
 * per-chapter rewards and shop unlocks. Each set lives on its own private static BitFlagValue with
 * its own key. Clearance and chapter calls first pack hero, chapter and level into one integer and
 * pass that as the flag number, so each Set and Check pair must build the key the same way.
 */
namespace ETModel
{
    public class HeroPoetryInfo : IRoleObject
    {
        private static readonly BitFlagValue s_ClearanceBitFlags = new BitFlagValue("0a", 1);

        private static readonly BitFlagValue s_HeroBitFlags = new BitFlagValue("0b", 1);

        //英雄章节解锁记录
        private static readonly BitFlagValue s_ChapterRewardBitFlags = new BitFlagValue("0c", 1);

        //商店解锁记录
        private static readonly BitFlagValue s_ShopBitFlags = new BitFlagValue("0d", 1);

        public override string DataKey => "heropoetry";


        /// <summary>
        /// Builds over a bare DData with a null domain and passes false for both base flags. The
        /// domain constructor below passes true for both.
        /// </summary>
        public HeroPoetryInfo(DData db) : base(null, db, false, false)
        {
        }

        public HeroPoetryInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        public int GetClearanceKey(int heroKey, int chapter, int level)
        {
            // Packs the three numbers by place value. Hero 12, chapter 3, level 5 gives 120305.
            // Results stay distinct only while chapter and level stay within 0 to 99; otherwise
            // chapter 1, level 100 collides with chapter 2, level 0.
            return heroKey * 10000 + chapter * 100 + level;
        }

        public bool CheckClearanceBit(int heroKey, int chapter, int level)
        {
            return s_ClearanceBitFlags.Check(this, GetClearanceKey(heroKey, chapter, level));
        }

        public void SetClearanceBit(int heroKey, int chapter, int level, bool flag)
        {
            s_ClearanceBitFlags.Set(this, GetClearanceKey(heroKey, chapter, level), flag);
        }

        public bool CheckHeroRewardBit(int heroKey)
        {
            return s_HeroBitFlags.Check(this, heroKey);
        }

        public void SetHeroRewardBit(int heroKey, bool flag)
        {
            s_HeroBitFlags.Set(this, heroKey, flag);
        }


        public bool CheckChapterRewardBit(int heroKey, int chapter)
        {
            // Chapter keys go to the "0c" helper, not "0a", so a chapter key that equals some
            // clearance key does not share a flag with it.
            return s_ChapterRewardBitFlags.Check(this, GetChapterKey(heroKey, chapter));
        }

        public void SetChapterRewardBit(int heroKey, int chapter, bool flag)
        {
            s_ChapterRewardBitFlags.Set(this, GetChapterKey(heroKey, chapter), flag);
        }

        public int GetChapterKey(int heroKey, int chapter)
        {
            // Hero 12, chapter 3 gives 1203. Keys stay distinct only for chapters 0 to 99.
            return heroKey * 100 + chapter;
        }

        public bool CheckShopBit(int heroKey)
        {
            return s_ShopBitFlags.Check(this, heroKey);
        }

        public void SetShopBit(int heroKey, bool flag)
        {
            s_ShopBitFlags.Set(this, heroKey, flag);
        }
    }
}
