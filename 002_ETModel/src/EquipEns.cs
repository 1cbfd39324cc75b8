/*
 * Equipment item that extends ItemEns with level, experience, star and awakening values, plus an
 * IsEquip check that subclasses override.
 */
namespace ETModel
{
    public class EquipEns : ItemEns
    {
        public static EquipEns Create(DContainer container, string index, DData db, bool isDirty)
           => new EquipEns(container, index, db, isDirty);

        public virtual int Level { get => this.GetInt("lv"); set => this.SetInt("lv", value); }
        public int Exp { get => GetInt("e"); set => SetInt("e", value); }
        public int Star { get => this.GetInt("st"); set => this.SetInt("st", value); }
        public int SLevel { get => this.GetInt("slv"); set => this.SetInt("slv", value); }
        public int Awake { get => this.GetInt("ak"); set => this.SetInt("ak", value); }
        public int AwakeExp { get => this.GetInt("ake"); set => this.SetInt("ake", value); }
        /// <summary>
        /// Uses the same "num" key as ItemEns.Amount, so both properties read one stored count.
        /// </summary>
        public override int Amount { get => GetInt("num"); set => SetInt("num", value); }
        public virtual bool IsEquip { get => false; }
        /// <summary>
        /// True when Star + Level + Exp + Awake + AwakeExp is above 0; Level 2 with the rest at 0
        /// sums to 2, so true, and all five at 0 gives false.
        /// </summary>
        public bool IsUnaided => this.Star + this.Level + this.Exp + this.Awake + this.AwakeExp > 0;

        public EquipEns(DContainer container, string index, DData db, bool isDirty)
                : base(container, index, db, isDirty)
        {
        }
    }
}
