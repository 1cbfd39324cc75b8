namespace ETModel
{
    public class GameWorldProfile : AServerObject
    {
        public override string DataKey => WorldSaveKeys.GameProfile;

        public GameWorldProfile(DDomain domain, DData db) : base(domain, db) { }
    }
}
