/*
 * Holds a role's resonance data under the data key "resonance": slot cooldown and slot DData, unit
 * level and related counters, a unit list, and the holy level and items. Unit slot flags and
 * per-index equipment values are kept in static descriptors. ResonanceInfoType lists the same key
 * strings as constants, but the ResonanceInfo properties use their own literals, so a key changed
 * in one place is not changed in the other.
 */
namespace ETModel
{
    public class ResonanceInfoType
    {
        // 英雄共鸣
        public const string SlotCool = "p20";// 栏位的CD
        public const string SlotData = "p21";

        public const string UnitLevel = "p0";
        public const string UnitInjectAmount = "p1";
        public const string UnitLimitLevel = "p2";
        public const string Units = "p3";
        public const string UnitResLevelStep = "p4";
        /// <summary>
        /// EquipGroup names key p5, which ResonanceInfo exposes as GoldEquips.
        /// </summary>
        public const string EquipGroup = "p5";
        public const string HolyLevel = "p6";
        public const string HolyItems = "p7";
        public const string HolyCoreLevel = "p8";
    }

    public class ResonanceInfo : IRoleObject
    {
        public override string DataKey
        {
            get
            {
                return "resonance";
            }
        }

        public DData SlotCool { get { return GetData("p20"); } set { SetData("p20", value); } }
        public DData SlotData { get { return GetData("p21"); } set { SetData("p21", value); } }


        public int UnitLevel { get { return GetInt("p0", 1); } set { SetInt("p0", value); } }
        public int UnitInjectAmount { get { return GetInt("p1", 0); } set { SetInt("p1", value); } }
        public int UnitLimitLevel { get { return GetInt("p2", 0); } set { SetInt("p2", value); } }
        public System.Collections.Generic.List<string> Units { get { return GetStringList("p3"); } set { Set("p3", value); } }
        public int UnitResLevelStep { get { return GetInt("p4", 0); } set { SetInt("p4", value); } }

        // 祝福共鸣
        public DData GoldEquips { get { return GetData("p5"); } set { SetData("p5", value); } }
        /// <summary>
        /// HolyLevel passes -1 as GetInt's second argument, unlike the other counters here, which
        /// pass 0 or 1.
        /// </summary>
        public int HolyLevel { get { return GetInt("p6", -1); } set { SetInt("p6", value); } }
        public System.Collections.Generic.List<int> HolyItems { get { return GetIntList("p7"); } set { Set("p7", value); } }
        public int HolyCoreLevel { get { return GetInt("p8", 0); } set { SetInt("p8", value); } }


        private static readonly BitFlagValue32 s_UnitSlotFlags = new BitFlagValue32("0a");
        public static FragmentValue32 EquipResonanceValue = new FragmentValue32("0f", 32);

        public ResonanceInfo(DDomain domain, DData db) : base(domain, db, true, true) { }

    
        /// <summary>
        /// Counts true flags through TotalTrue with max. SetUnitSlotFlag only ever sets flags to
        /// true, and nothing in this class clears them.
        /// </summary>
        public int GetTotalUnitSlotFlag(int max) { return s_UnitSlotFlags.TotalTrue(this, max); }
        public void SetUnitSlotFlag(int index) { s_UnitSlotFlags.Set(this, index, true); }
        public bool GetUnitSlotFlag(int index) { return s_UnitSlotFlags.Check(this, index); }

        public void SetEquipInfo(int index, int value) { EquipResonanceValue.Set(this,index, value); }
        public int GetEquipValue(int index) { return EquipResonanceValue.Get(this, index); }




    }
}
