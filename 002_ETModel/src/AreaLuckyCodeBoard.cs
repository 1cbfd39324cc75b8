/*
 * Stores an int array of codes and a string array of roles for each stage number, under keys built
 * from the stage, so stage 3 uses "code3" and "role3".
 */
namespace ETModel
{
    public class AreaLuckyCodeBoard : AGameplayObject
    {
        public override string DataKey => "p4";

        public AreaLuckyCodeBoard(DDomain domain, DData db) : base(domain, db)
        {
        }

        public void SetCodes(int stage, int[] codes)
        {
            Set($"code{stage}", codes);
        }

        public void SetRoles(int stage, string[] roles)
        {
            Set($"role{stage}", roles);
        }

        public int[] GetCodes(int stage)
        {
            return GetIntArray($"code{stage}");
        }

        public string[] GetRoles(int stage)
        {
            return GetStringArray($"role{stage}");
        }
    }
}
