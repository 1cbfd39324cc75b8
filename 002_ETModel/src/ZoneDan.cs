/*
 * Holds one zone's rank-match data as a profile under "p1" and a member container under "p2", both
 * created from the loaded data in Import; no lookup is rebuilt after loading.
 */
namespace ETModel
{
    /// <summary>
    /// 段位赛数据
    /// </summary>
    public class ZoneDan : ZoneGameplayDomain
    {
        public class SaveKey
        {
            public const string Profile = "p1";
            public const string Members = "p2";

            public static readonly string[] All = new[] { Profile, Members };
        }

        public ZoneDanProfile Profile;

        public ZoneDanMemberContainer Members;

        protected override string[] DataKeys => SaveKey.All;

        public ZoneDan() : base(nameof(ZoneDan))
        {
        }

        protected override void Import(DData data)
        {
            Profile = AddDObject(new ZoneDanProfile(this, data));
            Members = AddDContainer(new ZoneDanMemberContainer(this, data));
        }

    }
}
