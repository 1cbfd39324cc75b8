/*
 * Holds one zone's cup: a profile, a packed vote per user, a container of numbered members and a
 * container of matches, stored under "p1" to "p4". Import creates all four and then rebuilds the
 * members' lookup by number, a step that needs the member container already filled from the data.
 * IsEmpty means no members are registered.
 */
namespace ETModel
{
    /// <summary>
    /// 杯赛数据
    /// </summary>
    public class ZoneCup : ZoneGameplayDomain
    {
        public class SaveKey
        {
            public const string Profile = "p1";
            public const string Members = "p2";
            public const string VoteUsers = "p3";
            public const string VoteMatchs = "p4";

            public static readonly string[] All = new[] 
            {
                SaveKey.Profile, SaveKey.Members, SaveKey.VoteUsers, SaveKey.VoteMatchs
            };
        }

        public ZoneCupProfile Profile;

        public ZoneCupMemberContainer Members;

        public ZoneCupVoteUsers VoteUsers;

        public ZoneCupMatchContainer VoteMatches;

        public bool IsEmpty => Members.Count == 0;

        protected override string[] DataKeys => SaveKey.All;

        public ZoneCup() : base(nameof(ZoneCup))
        {
        }

        protected override void Import(DData data)
        {
            Profile = AddDObject(new ZoneCupProfile(this, data));
            VoteUsers = AddDObject(new ZoneCupVoteUsers(this, data));
            Members = AddDContainer( new ZoneCupMemberContainer(this, data));
            VoteMatches = AddDContainer( new ZoneCupMatchContainer(this, data));
            Members.RefreshMembers();
        }
    }
}
