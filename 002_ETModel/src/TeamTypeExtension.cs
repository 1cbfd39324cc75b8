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
            // Values of 101 and above are special; 100 is not.
            return (int)type > 100;
        }

        /// <summary>
        /// 阵型类型即队伍编号
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetTeam(this TeamType type)
        {
            return (int)type;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TeamType GetTeamType(this int teamNo)
        {
            return (TeamType)teamNo;
        }
    }
}
