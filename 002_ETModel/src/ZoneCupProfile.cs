/*
 * Keeps the cup's version, state and a counter, plus int arrays saved under KEY of a number. Score
 * arrays for round r use number 20 plus r, while group arrays use the group number itself, so
 * score round 0 and group 20 address the same stored array. The slot setters change one element of
 * an array that must already have been stored.
 */
namespace ETModel
{
    /// <summary>
    /// 杯赛数据.
    /// 胜者对：0=16强、1=8强、2=4强、3=2强
    /// 败者对：20=16强、21=8强、22=4强
    /// 决赛对：30=1略胜2、31=3略胜4、32=冠亚军决赛
    /// </summary>
    public class ZoneCupProfile : AGameplayObject
    {
        const int SCORE_INDEX = 20;
        
        public override string DataKey => "p1";

        /// <summary>
        /// 活动版本
        /// </summary>
        public long Version
        {
            get => GetLong("p1", 0L);
            set => SetLong("p1", value);
        }

        /// <summary>
        /// 活动状态
        /// </summary>
        public int State
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        /// <summary>
        /// 计数器
        /// </summary>
        public int LastNumber
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }

        public ZoneCupProfile(DDomain domain, DData db=null) : base(domain, db)
        {
        }

        public void SetScoreRound(int round, int[] array) => Set(KEY(SCORE_INDEX + round), array);

        public int[] GetScoreRound(int round) => GetIntArray(KEY(SCORE_INDEX + round));

        /// <summary>
        /// Reads the whole array, changes one element and saves the array back; the array must
        /// exist and slot must be inside its length, or the indexing throws.
        /// </summary>
        public void SetScoreRoundSlot(int round, int slot, int value)
        {
            var key = KEY(SCORE_INDEX + round);
            var array = GetIntArray(key);
            array[slot] = value;
            Set(key, array);
        }

        /// <summary>
        /// Gives 0 when the round has no array, but a slot past the end of an existing array still
        /// throws.
        /// </summary>
        public int GetScoreRoundSlot(int round, int slot)
        {
            var array = GetIntArray(KEY(SCORE_INDEX + round));
            if (array != null) return array[slot];
            return 0;
        }

        public void SetFinalGroup(int group, int[] array) => Set(KEY(group), array);

        public int[] GetFinalGroup(int group) => GetIntArray(KEY(group));

        public void SetFinalGroupSlot(int group, int slot, int value)
        {
            var key = KEY(group);
            var array = GetIntArray(key);
            array[slot] = value;
            Set(key, array);
        }

        public int GetFinalGroupSlot(int group, int slot)
        {
            var array = GetIntArray(KEY(group));
            if (array != null) return array[slot];
            return 0;
        }
    }
}
