/*
 * Holds one void clash arena record for player challenges, stored as a Theme in a DContainer, with
 * a join count and three slots. Each slot has four ints: new level, max level, new score and max
 * score. They are laid out as p1–p3, p4–p6, p7–p9 and p10–p12, so slot n uses p(n), p(n+3), p(n+6)
 * and p(n+9). Nothing here ties a new value to its max; callers keep them consistent.
 */
namespace ETModel
{
    /// <summary>
    /// 虚空战争竞技场，玩家挑战
    /// </summary>
    public class VoidClashBattle : Theme
    {
        /// <summary>
        /// Sets ProgFragValue right after the base constructor, so every instance uses s_ProgValue8
        /// for progress from construction onward.
        /// </summary>
        public VoidClashBattle(DContainer container, string index, DData db) : base(container, index, db) { this.ProgFragValue = s_ProgValue8; }

        /// <summary>
        /// 挑战次数
        /// </summary>
        public int JoinTimes { get => GetInt("jt"); set => SetInt("jt", value); }

        /// <summary>
        /// 存储挑战到的最高挑战的关卡ID
        /// </summary>

        public int NewLevel1 { get => GetInt("p1"); set => SetInt("p1", value); }
        /// <summary>
        /// Slot 2's new level, stored under p2.
        /// </summary>
        public int NewLevel2 { get => GetInt("p2"); set => SetInt("p2", value); }
        public int NewLevel3 { get => GetInt("p3"); set => SetInt("p3", value); }

        /// <summary>
        /// 存储挑战时的最高历史挑战关卡ID
        /// </summary>
        public int MaxLevel1 { get => GetInt("p4"); set => SetInt("p4", value); }
        /// <summary>
        /// Slot 2's max level is under p5, three keys after its new level.
        /// </summary>
        public int MaxLevel2 { get => GetInt("p5"); set => SetInt("p5", value); }
        public int MaxLevel3 { get => GetInt("p6"); set => SetInt("p6", value); }

        /// <summary>
        /// 存储挑战到的最高分
        /// </summary>
        public int NewScore1 { get => GetInt("p7"); set => SetInt("p7", value); }
        /// <summary>
        /// Slot 2's new score is under p8, following the same stride of three.
        /// </summary>
        public int NewScore2 { get => GetInt("p8"); set => SetInt("p8", value); }
        public int NewScore3 { get => GetInt("p9"); set => SetInt("p9", value); }

        /// <summary>
        /// 存储挑战时的最高分
        /// </summary>
        public int MaxScore1 { get => GetInt("p10"); set => SetInt("p10", value); }
        public int MaxScore2 { get => GetInt("p11"); set => SetInt("p11", value); }
        /// <summary>
        /// Example: slot 3's max score is under p12, which is 3 + 9 and the last key used here.
        /// </summary>
        public int MaxScore3 { get => GetInt("p12"); set => SetInt("p12", value); }
    }

}
