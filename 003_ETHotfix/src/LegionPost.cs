/*
 * Legion ranks as ints; LegionPrivilege lets a higher value satisfy a lower requirement through
 * >=.
 */
namespace ETHotfix
{
    /// <summary>
    /// 军团职位
    /// </summary>
    public class LegionPost
    {
        public const int None = 0;
        public const int ViceLeader = 40;
        public const int Leader = 50;

        public static int[] All = new int[] { None, ViceLeader, Leader };
    }
}
