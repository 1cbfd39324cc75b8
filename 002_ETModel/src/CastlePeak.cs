/*
 * Defines the castle-peak domain, which saves a profile under p1 and a member container under p2.
 * Import builds both and then rebuilds the container's region-and-score index. The two GetMember
 * methods forward to the container: one finds a member by guid through the stored entities, the
 * other by region and score through that index.
 */
namespace ETModel
{
    public class CastlePeak : DistGameplayDomain
    {
        protected override string[] DataKeys => CastlePeak.SaveKey.All;
        /// <summary>
        /// 玩法副本
        /// </summary>
        public CastlePeakProfile Profile;
        /// <summary>
        /// 参与名单
        /// </summary>
        public CastlePeakMemberContainer Members;

        public class SaveKey
        {
            public const string Profile = "p1";
            public const string Members = "p2";
            public static readonly string[] All = {Profile, Members};
        }

        public CastlePeak() : base(nameof(CastlePeak))
        {
        }

        /// <summary>
        /// RefreshCache reads Members, so it has to follow the assignments.
        /// </summary>
        protected override void Import(DData data)
        {
            Profile = AddDObject(new CastlePeakProfile(this, data));
            Members = AddDContainer(new CastlePeakMemberContainer(this, data));
            RefreshCache();
        }

        public void RefreshCache()
        {
            Members.RefreshMembers();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public CastlePeakMember GetMember(string guid)
        {
            return Members.GetMember(guid);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public CastlePeakMember GetMember(int region, int score)
        {
            return Members.GetMember(region, score);
        }
    }
}
