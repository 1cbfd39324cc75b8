/*
 * Keeps the lucky-code version, a state number and an id counter as plain numbers in the record
 * stored under "p1"; each reads back as 0 until set.
 */
namespace ETModel
{
    public class AreaLuckyCodeProfile : AGameplayObject
    {
        public override string DataKey => "p1";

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

        public int IdGenerator
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }

        public AreaLuckyCodeProfile(DDomain domain, DData db) : base(domain, db) { }
    }
}
