/*
 * Holds one saved list of codes and one of roles, under "p1" and "p2" inside the prize record,
 * which itself sits under "p3".
 */
namespace ETModel
{
    public class AreaLuckyCodePrize : AGameplayObject
    {
        public int[] Codes
        {
            get => GetIntArray("p1");
            set => Set("p1", value);
        }

        public string[] Roles
        {
            get => GetStringArray("p2");
            set => Set("p2", value);
        }

        public override string DataKey => "p3";

        public AreaLuckyCodePrize(DDomain domain, DData db) : base(domain, db)
        {
        }
    }
}
