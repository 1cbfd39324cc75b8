/*
 * Keeps a role's profit record under "profit": a day number and indexed attribute values stored as
 * ints in one shared fragment descriptor.
 */
namespace ETModel
{
    public class ProfitData : IRoleObject
    {
        public int Day { get { return GetInt("day", 0); } set { SetInt("day", value); } }
        public override string DataKey { get { return "profit"; } }

        private static readonly FragmentValue s_Attrs = new FragmentValue("0v", 21);

        public ProfitData(DDomain domain, DData db) : base(domain, db, true, true) { }

        /// <summary>
        /// With isInt false the value is scaled by 100 first, so 1.25 is stored as 125; GetValue
        /// does not divide it back.
        /// </summary>
        public void SetValue(int index, Fix64 value, bool isInt) { s_Attrs.Set(this, index, isInt ? value.int_value : (value * 100).int_value); }
        public void AddValue(int index, Fix64 value, bool isInt) { s_Attrs.Add(this, index, isInt ? value.int_value : (value * 100).int_value); }
        public void SubValue(int index, Fix64 value, bool isInt) { s_Attrs.Sub(this, index, isInt ? value.int_value : (value * 100).int_value); }
        public Fix64 GetValue(int attr) { return (Fix64)s_Attrs.Get(this, attr); }
        public int GetValueAsInt(int attr){ return s_Attrs.Get(this, attr); }
    }
}
