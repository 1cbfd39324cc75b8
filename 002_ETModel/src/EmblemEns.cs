/*
 * Emblem variant of EquipEns that adds emblem-specific values, including two list fields, and
 * counts as equipped when its single Equiper id is positive.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class EmblemEns : EquipEns
    {
        /// <summary>
        /// Looks only at Equiper; the Equipers list under "ers" has no effect on IsEquip.
        /// </summary>
        public override bool IsEquip => Equiper > 0;
        public long Equiper { get => GetLong("er"); set => SetLong("er", value); }
        /// <summary>
        /// The list properties are read with GetLongList or GetIntList and written by assigning a
        /// whole list, which Set stores under the key.
        /// </summary>
        public List<long> Equipers { get => GetLongList("ers"); set => this.Set("ers", value); }
        public int RareValue { get => this.GetInt("rv"); set => this.SetInt("rv", value); }
        public int Attr { get => this.GetInt("a"); set => this.SetInt("a", value); }
        public int CD { get => this.GetInt("c"); set => this.SetInt("c", value); }
        public int SkillLevel { get => this.GetInt("sl"); set => this.SetInt("sl", value); }
        public int ExtQuality { get => this.GetInt("q"); set => this.SetInt("q", value); }
        public List<int> Slots { get => GetIntList("s"); set => this.Set("s", value); }
        public List<int> TempSlots { get => GetIntList("ts"); set => this.Set("ts", value); }

        public static EmblemEns Create(DContainer container, string index, DData db, bool isDirty) => new EmblemEns(container, index, db, isDirty);

        public EmblemEns(DContainer container, string index, DData db, bool isDirty)
            : base(container, index, db, isDirty)
        {

        }

    }
}
