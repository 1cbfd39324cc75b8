/*
 * Groups the lucky-code state into one domain of four parts: a profile, a code table, a prize
 * record and a per-stage board. Import builds every part from the same loaded data, and each
 * part's DataKey equals the SaveKey constant listed for it, "p1" to "p4" in that order.
 */
namespace ETModel
{
    public class AreaLuckyCode : AreaGameplayDomain
    {
        public AreaLuckyCodeProfile Profile;
        public AreaLuckyCodeTable Table;
        public AreaLuckyCodePrize Prize;
        public AreaLuckyCodeBoard Board;

        public class SaveKey
        {
            public const string Profile = "p1";
            public const string Table = "p2";
            public const string Prize = "p3";
            public const string Board = "p4";

            public static readonly string[] All = new string[] { Profile, Table, Prize, Board };
        }

        protected override string[] DataKeys => SaveKey.All;

        public AreaLuckyCode() : base("AreaLuckyCode") { }

        protected override void Import(DData data)
        {
            Profile = AddDObject(new AreaLuckyCodeProfile(this, data));
            Table   = AddDObject(new AreaLuckyCodeTable(this, data));
            Prize   = AddDObject(new AreaLuckyCodePrize(this, data));
            Board   = AddDObject(new AreaLuckyCodeBoard(this, data));
        }
    }
}
