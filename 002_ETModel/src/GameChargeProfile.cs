namespace ETModel
{
    /// <summary>
    /// Server-wide purchase counts of the charge activities, stored under "p7" of the world: one
    /// count for the battle pass and one per fund index for each fund. No other file fixes the
    /// keys or widths; these are this file's own (16 bits, up to 65535, per fund index).
    /// </summary>
    public class GameChargeProfile : AServerObject
    {
        /// <summary>
        /// Must equal WorldSaveKeys.ChargeProfile.
        /// </summary>
        public override string DataKey => WorldSaveKeys.ChargeProfile;

        public static readonly FragmentValue FundChapter = new FragmentValue("0a", 16);
        public static readonly FragmentValue FundTower = new FragmentValue("0b", 16);
        public static readonly FragmentValue FundTitle = new FragmentValue("0c", 16);
        public static readonly FragmentValue FundFishing = new FragmentValue("0d", 16);

        public int PassFight { get => GetInt("pass"); set => SetInt("pass", value); }

        public GameChargeProfile(DDomain domain, DData db) : base(domain, db) { }
    }
}
