/*
 * Represents one equip entity of this kind inside a DContainer, with its level, inject value and
 * flag, and the ids of the units wearing it. OnCreated sets the class id from the container index
 * when that index parses as an int.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 礼咏
    /// </summary>
    public class ThroneEns : EquipEns
    {
        public static ThroneEns Create(DContainer container, string index, DData db, bool isDirty) => new ThroneEns(container, index, db, isDirty);

        /// <summary>
        /// Overrides the base Level with key "lv" and passes 1 as the getter's second argument.
        /// </summary>
        public override int Level { get => GetInt("lv", 1); set => SetInt("lv", value); }

        /// <summary>
        /// 灌注值
        /// </summary>
        public int Inject { get => GetInt("it"); set => SetInt("it", value); }

        /// <summary>
        /// 是否灌注过
        /// </summary>
        public bool Injected { get => GetBoolean("itd"); set => SetBoolean("itd", value); }

        /// <summary>
        /// 装备单位ID，第一个是主角
        /// </summary>
        public List<long> Units { get => GetLongList("us"); set => Set("us", value); }

        /// <summary>
        /// True only when Units exists, is non-empty and its first id is positive: null or [0, 5]
        /// give false, while [7] gives true.
        /// </summary>
        public override bool IsEquip => (this.Units?.Count ?? 0) > 0 && Units[0] > 0;

        public ThroneEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }

        protected override void OnCreated()
        {            
            // Example: index "1203" sets ClassId to 1203, while a non-numeric index leaves ClassId
            // unchanged.
            if (int.TryParse(this.m_Index, out int id))
                this.ClassId = id;
        }
    }
}
