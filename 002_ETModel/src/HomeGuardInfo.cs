/*
 * Holds home guard state for a role: levels, a battle count, three nested DData records for slots,
 * unit levels and equipment, a random seed, an assist level and an endless reward value. Chapter
 * rewards are flags on one private static BitFlagValue, with chapter and index packed into a
 * single number.
 */
namespace ETModel
{
    public class HomeGuardInfo : IRoleObject
    {
        public override string DataKey => "homeguard";

        public int Level
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        public int EndlessLevel
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        public int BattleNum
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }

        public DData Slots
        {
            // Slots, UnitLevel and Equip are whole DData values read with GetData and replaced
            // with SetData. They are not merged.
            get => GetData("p4");
            set => SetData("p4", value);
        }

        public DData UnitLevel
        {
            get => GetData("p5");
            set => SetData("p5", value);
        }

        public DData Equip
        {
            get => GetData("p6");
            set => SetData("p6", value);
        }

        public long RandomSeed
        {
            get => GetLong("p7", 0);
            set => SetLong("p7", value);
        }

        public int AssistLevel
        {
            get => GetInt("p8", 0);
            set => SetInt("p8", value);
        }

        /// <summary>
        /// 无尽模式奖励
        /// </summary>
        public int EndlessReward
        {
            get => GetInt("p10", 0);
            set => SetInt("p10", value);
        }

        private static readonly BitFlagValue s_RewardtBitFlags = new BitFlagValue("0a", 1);

        public bool CheckReward(int chapter, int index)
        {
            // Packs chapter and index as chapter * 10 + index, so chapter 4, index 2 is flag 42.
            // Pairs stay distinct only for index 0 to 9; chapter 1, index 12 and chapter 2, index
            // 2 both give 22. SetReward builds the same number.
            return s_RewardtBitFlags.Check(this, chapter * 10 + index);
        }

        public void SetReward(int chapter, int index, bool flag)
        {
            s_RewardtBitFlags.Set(this, chapter * 10 + index, flag);
        }


        public HomeGuardInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }
    }
}
