/*
 * Wraps one relic record: each property reads and writes its own short key through the inherited
 * typed getters and setters. ClassId is not stored; it is parsed from the entity's index in
 * OnCreated, and Create only forwards to the constructor.
 */
namespace ETModel
{
    /// <summary>
    /// 神器
    /// </summary>
    public class RelicEns : IRoleEntity
    {
        public int ClassId { get; private set; }
        public int Level { get => GetInt("lv"); set => SetInt("lv", value); }

        /// <summary>
        /// 音符
        /// </summary>
        public int Energy { get => GetInt("v"); set => SetInt("v", value); }

        /// <summary>
        /// 结算时间
        /// </summary>
        public long BalanceTime { get => GetLong("t"); set => SetLong("t", value); }
        public int OldValue1 { get => GetInt("o1"); set => SetLong("o1", value); }
        public int OldValue2 { get => GetInt("o2"); set => SetLong("o2", value); }

        /// <summary>
        /// 计数层数
        /// </summary>
        public int Floors { get => GetInt("fs"); set => SetLong("fs", value); }
        public int FloorsNum { get => GetInt("fn"); set => SetLong("fn", value); }

        public RelicEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }
        public static RelicEns Create(DContainer container, string index, DData db, bool isDirty)
        {
            return new RelicEns(container, index, db, isDirty);
        }

        protected override void OnCreated()
        {
            // The index must be a plain integer string, so index "1005" gives ClassId 1005; any
            // other text makes int.Parse throw.
            ClassId = int.Parse(Index);
        }
    }
}
