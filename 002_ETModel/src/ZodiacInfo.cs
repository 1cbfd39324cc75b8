/*
 * Stores one role's zodiac data: a stele level under "lv" and per-key levels that are read and
 * changed through a shared FragmentValue.
 */
namespace ETModel
{
    public class ZodiacInfo : IRoleObject
    {
        public override string DataKey => "zodiac";

        public int SteleLevel
        {
            get => GetInt("lv", 0);
            set => SetInt("lv", value);
        }

        /// <summary>
        /// Builds a copy with no domain and false for both base flags; the domain constructor below
        /// passes true for both.
        /// </summary>
        public ZodiacInfo(DData db) : base(null, db, false, false) { }

        public ZodiacInfo(DDomain domain, DData db) : base(domain, db, true, true) { }

        public static readonly FragmentValue s_StarValue = new FragmentValue("0v", 10);

        public int GetLevel(int key)
        {
            return s_StarValue.Get(this, key);
        }

        public void SetLevel(int key, int level)
        {
            s_StarValue.Set(this, key, level);
        }

        public void AddLevel(int key, int level = 1)
        {
            s_StarValue.Add(this, key, level);
        }
    }
}
