/*
 * Stores a role's power chip under the data key "powerchip": a level, an upgrading flag, a success
 * time, and per-type science levels and per-index round values kept in two static fragment
 * descriptors shared by every instance.
 */
namespace ETModel
{
    public class PowerChip : IRoleObject
    {
		public override string DataKey { get { return "powerchip"; } }

        public PowerChip(DDomain domain, DData db) : base(domain, db, true, true){}
        public int Level { get { return GetInt("lv"); } set { SetInt("lv", value); } }
        public bool IsUpgrading { get { return GetBoolean("up"); } set { SetBoolean("up", value); } }
        public int SuccessTime { get { return GetInt("st"); } set { SetInt("st", value); } }

        /// <summary>
        /// Each call passes this, so the levels stay on this chip's data.
        /// </summary>
        public void SetScience(int type, int level) => s_Science.Set(this, type, level);
        public int GetScienceLevel(int type) => s_Science.Get(this, type);

        public int GetRound(int index) => s_Rounds.Get(this, index);
        public void SetRound(int index, int level) => s_Rounds.Set(this, index, level);

        private static readonly FragmentValue s_Science = new FragmentValue("0a", 8);
        private static readonly FragmentValue s_Rounds = new FragmentValue("0b", 10);
    }
}
