/*
 * Hook battle record with time, level, state and flag integers, plus nested bonus, team and extra
 * DData, and its Type parsed from the index on creation.
 */
namespace ETModel
{
    public class HookBattleEns : IRoleEntity
    {
        /// <summary>
        /// The battle's state values; State is stored as a plain integer, so nothing here limits it
        /// to these three.
        /// </summary>
        public const int Created = 1;
        public const int Hooking = 2;
        public const int Finished = 3;
        public int Type { get; private set; }
        public int CacheReslut { get; private set; }
        /// <summary>
        /// Times are stored as int here, not as long as in Activity.
        /// </summary>
        public int BeginTime { get => this.GetInt("bt"); set => this.SetInt("bt", value); }
        public int EndTime { get => this.GetInt("et"); set => this.SetInt("et", value); }
        public int Level { get => this.GetInt("lv"); set => this.SetInt("lv", value); }
        public DData Bonus { get => this.GetData("bs"); set => this.SetData("bs", value); }
        public DData Team { get => this.GetData("tm"); set => this.SetData("tm", value); }
        public DData OtherData { get => this.GetData("odt"); set => this.SetData("odt", value); }

        public int State { get => this.GetInt("st"); set => this.SetInt("st", value); }
        public int Flag { get => this.GetInt("fg"); set => this.SetInt("fg", value); }
        /// <summary>
        /// Reads Flag rather than State and compares it with the literal 3, which equals Finished.
        /// </summary>
        public bool IsFinish => this.Flag == 3;

        public static HookBattleEns Create(DContainer container, string index, DData db, bool isDirty)
            => new HookBattleEns(container, index, db, isDirty);

        public HookBattleEns(DContainer container, string index, DData db, bool isDirty)
            : base(container, index, db, isDirty)
        {
        }

        protected override void OnCreated() => this.Type = int.Parse(this.Index);
    }
}
