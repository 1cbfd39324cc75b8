/*
 * Holds one role record under "enginetalent": a Level int, per-key star levels in a FragmentValue
 * on "0v", and per-id bonus bits in a BitFlagValue32 on "0w". Both helpers are public and static,
 * so code outside this class can read and write the same tables by passing an instance.
 */
namespace ETModel
{
    public class EngineTalentInfo : IRoleObject
    {
        public override string DataKey { get { return "enginetalent"; } }

        public int Level
        {
            get { return GetInt("lv", 0); }
            set { SetInt("lv", value); }
        }

        /// <summary>
        /// Unlike the two-argument constructor, passes no domain and false for both base flags.
        /// </summary>
        public EngineTalentInfo(DData db) : base(null, db, false, false)
        {

        }

        public EngineTalentInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        #region 星团

        public static readonly FragmentValue StarValue = new FragmentValue("0v", 10);

        /// <summary>
        /// Reads the per-key level from "0v". It is unrelated to the Level property, which uses
        /// "lv".
        /// </summary>
        public int GetLevel(int key)
        {
            return StarValue.Get(this, key);
        }

        public void SetLevel(int key, int level)
        {
            StarValue.Set(this, key, level);
        }

        public void AddLevel(int key, int level = 1)
        {
            StarValue.Add(this, key, level);
        }

        #endregion

        #region 加成

        public static readonly BitFlagValue32 EngineTalentFlagValue = new BitFlagValue32("0w", 1);

        public bool CheckEngineTalentBonus(int id)
        {
            return EngineTalentFlagValue.Check(this, id);
        }

        /// <summary>
        /// flag defaults to true, so one call both sets and clears bits depending on the argument.
        /// </summary>
        public void SetEngineTalentBonus(int id, bool flag = true)
        {
            EngineTalentFlagValue.Set(this, id, flag);
        }

        public void ResetEngineTalentBonus(int id)
        {
            EngineTalentFlagValue.Reset(this, id);
        }


        #endregion
    }
}
