/*
 * Marks formation types above 100 as special: IsSpecial returns true for 101 and above, false for
 * 100.
 */
using System.Runtime.CompilerServices;

namespace ETModel
{
    public static class TeamTypeExtension
    {
        /// <summary>
        /// 101以及之后阵型表示特殊阵型
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsSpecial(this TeamType type)
        {
            return (int)type > 100;
        }
    }
}
