/*
 * Legion war profile object stored under data key Profile, holding a version number and a state,
 * both zero when absent.
 */
using System;

namespace ETModel
{
    public class LegionWarProfile : AGameplayObject
    {
        public long Version
        {
            get => GetLong("p1", 0L);
            set => SetLong("p1", value);
        }
        
        public int State
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        public override string DataKey => LegionWar.SaveKey.Profile;

        public LegionWarProfile(DDomain domain, DData db = null) : base(domain, db)
        {
        }
    }
}
