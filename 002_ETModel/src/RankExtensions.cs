/*
 * A rank member counts as null when it is missing or its Rank is 0 or below; for example, Rank 0
 * gives true.
 */
using System.Runtime.CompilerServices;

namespace ETModel
{
    public static class RankExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNull(this RankMember member)
        {
            return member == null || member.Rank <= 0;
        }
    }
}
