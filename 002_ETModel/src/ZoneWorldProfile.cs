namespace ETModel
{
    public class ZoneWorldProfile : AServerObject
    {
        public override string DataKey => WorldSaveKeys.ZoneProfile;

        public ZoneWorldProfile(DDomain domain, DData db, bool isReplica) : base(domain, db, isReplica) { }
    }
}
