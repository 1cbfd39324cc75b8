/*
 * Looks up, tests for, or creates hero comment entries in their container, keyed by unit id.
 * Creation happens only when create is true and no entry exists; unlike the drone lookup, there is
 * no range check, so any unitId can create an entry. The new entry is keyed by the id as a string
 * and starts from an empty DData.
 */
using ETModel;
using Google.Protobuf.Collections;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    /// <summary>
    /// 英雄评论扩展
    /// </summary>
    public static class HeroCommentEnsExtension
    {
        /// <summary>
        /// 获取英雄评论
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HeroCommentEns GetHeroComment(this HeroCommentContainer self, int unitId, bool create = false)
        {
            HeroCommentEns heroComment = self.Query<HeroCommentEns>(unitId);
            if (heroComment == null && create)
            {
                heroComment = self.New(unitId.ToString(), new DData()) as HeroCommentEns;
            }

            return heroComment;
        }

        /// <summary>
        /// 是否存在英雄评论
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasHeroComment(this HeroCommentContainer self, int unitId)
        {
            return self.Contains(unitId);
        }
    }
}
