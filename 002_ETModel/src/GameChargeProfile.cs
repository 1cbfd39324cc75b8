namespace ETModel
{
    public class GameChargeProfile : AServerObject
    {
        public override string DataKey => WorldSaveKeys.ChargeProfile;

        public GameChargeProfile(DDomain domain, DData db) : base(domain, db) { }
    }
}
