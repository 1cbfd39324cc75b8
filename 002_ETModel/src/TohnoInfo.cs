/*
 * Records a role's per-star flags and star reward flags under the data key "tohno", along with a
 * wipe-out count.
 */
namespace ETModel
{
    public class TohnoInfo : IRoleObject
    {
        private static readonly BitFlagValue s_StarBitFlags = new BitFlagValue("0a");
        private static readonly BitFlagValue s_StarReWardtBitFlags = new BitFlagValue("0b");

        public override string DataKey
        {
            get
            {
                return "tohno";
            }
        }

        public int WipeOutCount { get { return GetInt("p1", 0); } set { SetInt("p1", value); } }

        /// <summary>
        /// Packs a star into one flag number: chapter 2, level 5, index 3 gives 2053. Keys stay
        /// distinct only while index is 0 to 9 and level is 0 to 99.
        /// </summary>
        public int GetStarKey(int chapter, int level, int index)
        {
            return chapter * 1000 + level * 10 + index;
        }

        public bool CheckStatBit(int chapter, int level, int star)
        {
            return s_StarBitFlags.Check(this, GetStarKey(chapter,level,star));
        }

        public void SetStatBit(int chapter, int level, int star, bool flag)
        {
            s_StarBitFlags.Set(this, GetStarKey(chapter, level, star), flag);
        }

        /// <summary>
        /// Reward flags use a plain id in a separate descriptor, not GetStarKey.
        /// </summary>
        public bool CheckStaReWardttBit(int id)
        {
            return s_StarReWardtBitFlags.Check(this, id);
        }

        public void SetStaReWardttBit(int id)
        {
            s_StarReWardtBitFlags.Set(this, id, true);
        }

        public TohnoInfo(DDomain domain, DData db) : base(domain, db, true, true) { }
    }
}
