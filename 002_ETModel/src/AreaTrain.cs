/*
 * Defines the sacrifice-mode domain, which saves two parts: the profile under p1 and the member
 * container under p2. Import builds both from the loaded data and then rebuilds the members'
 * in-memory views, so lookups work straight after loading.
 */
namespace ETModel
{
    public class AreaTrain : AreaGameplayDomain
    {
        protected override string[] DataKeys => AreaTrain.SaveKey.All;

        /// <summary>
        /// 玩法副本
        /// </summary>
        public AreaTrainProfile Profile;
        /// <summary>
        /// 参与名单
        /// </summary>
        public AreaTrainMemberContainer Members;

        public class SaveKey
        {
            public const string Profile = "p1";
            public const string Members = "p2";
            public static readonly string[] All = new string[] {Profile, Members};
        }

        public AreaTrain() : base(nameof(AreaTrain))
        {
        }

        /// <summary>
        /// RefreshCache has to run last because it reads the Members container assigned on the line
        /// above.
        /// </summary>
        protected override void Import(DData data)
        {
            Profile = AddDObject(new AreaTrainProfile(this, data));
            Members = AddDContainer(new AreaTrainMemberContainer(this, data));
            RefreshCache();
        }

        public void RefreshCache()
        {
            Members.RefreshMembers();
        }
    }
}
