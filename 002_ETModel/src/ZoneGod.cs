/*
 * Holds one zone's data in four parts, a profile, regions, hosts and blesses, saved under "p1" to
 * "p4". Import creates all four parts and then calls RefreshCache, which asks regions, hosts and
 * blesses to rebuild their cached members from the stored entries.
 */
namespace ETModel
{
    public class ZoneGod : ZoneGameplayDomain
    {
        public class SaveKey
        {
            public const string Profile = "p1";
            public const string Region = "p2";
            public const string Host = "p3";
            public const string Bless = "p4";

            public static readonly string[] All = new[] { Profile, Region, Host, Bless };
        }

        public ZoneGodProfile Profile;

        public ZoneGodRegions Regions;

        public ZoneGodHostContainer Hosts;

        public ZoneGodBlessContainer Blesses;
        
        protected override string[] DataKeys => SaveKey.All;

        public ZoneGod() : base(nameof(ZoneGod))
        {
        }

        protected override void Import(DData data)
        {
            Profile = AddDObject(new ZoneGodProfile(this, data));
            Regions = AddDObject(new ZoneGodRegions(this, data));
            Hosts   = AddDContainer( new ZoneGodHostContainer(this, data));
            Blesses = AddDContainer( new ZoneGodBlessContainer(this, data));
            // Runs last because each part it refreshes must already have been created from the
            // data.
            RefreshCache();
        }

        public void RefreshCache()
        {
            Regions.RefreshMembers();
            Hosts.RefreshMembers();
            Blesses.RefreshMembers();
        }
    }
}
