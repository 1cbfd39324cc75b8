/*
 * Hero equipment and its resonance variant; both count as equipped when Equiper is positive, and
 * each has its own static Create factory.
 */
using System;

namespace ETModel
{
    public class HeroEquipEns : EquipEns
    {
        public static HeroEquipEns Create(DContainer container, string index, DData db, bool isDirty)
            => new HeroEquipEns(container, index, db, isDirty);

        public long Equiper { get => GetLong("er"); set => SetLong("er", value); }
        public override bool IsEquip => Equiper > 0;
        /// <summary>
        /// True only when the index is the empty string.
        /// </summary>
        public bool IsCustom => this.Index == string.Empty;

        public HeroEquipEns(DContainer container, string index, DData db, bool isDirty)
            : base(container, index, db, isDirty)
        {
        }
    }

    public class ResonanceEquipEns : HeroEquipEns
    {
        /// <summary>
        /// The new modifier hides HeroEquipEns.Create, so ResonanceEquipEns.Create builds the
        /// subclass, while a call through HeroEquipEns still builds a HeroEquipEns.
        /// </summary>
        public static new ResonanceEquipEns Create(DContainer container, string index, DData db, bool isDirty)
            => new ResonanceEquipEns(container, index, db,isDirty);

        public ResonanceEquipEns(DContainer container, string index, DData db, bool isDirty) 
            : base(container, index, db, isDirty)
        {
        }
    }
}
