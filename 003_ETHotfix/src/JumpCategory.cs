/*
 * Packs a category and a sub-id into one JumpType or ItemSourceType value as category × 10000 +
 * id, and splits such values back with integer division and remainder. For example,
 * GetThemeJumpType(5) gives 20005, which reads back as category 2 (Theme) and sub-id 5.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 跳转的分类
    /// </summary>
    public class JumpCategory
    {
        /// <summary>
        /// Sub-ids must stay below 10000, or they spill into the category. Id 10003 in category 1
        /// gives 20003, which reads back as category 2, sub-id 3.
        /// </summary>
        public const int Step = 10000;

        public const int None = 0;         // 不设置
        public const int Activity = 1;         // 活动
        public const int Theme = 2;            // 主题

        public static int GetJumpCategory(JumpType jumpType)
        {
            return (int)jumpType / Step;
        }

        public static int GetJumpCategory(ItemSourceType sourceType)
        {
            return (int)sourceType / Step;
        }

        public static int GetSubType(JumpType jumpType)
        {
            return (int)jumpType % Step;
        }

        public static int GetSubType(ItemSourceType sourceType)
        {
            return (int)sourceType % Step;
        }

        public static JumpType GetJumpType(int category, int id)
        {
            return (JumpType)(category * Step + id);
        }

        public static JumpType GetThemeJumpType(int id)
        {
            return GetJumpType(Theme, id);
        }

        public static ItemSourceType GetSourceType(int category, int id)
        {
            return (ItemSourceType)(category * Step + id);
        }

        public static JumpType ToJumpType(ItemSourceType sourceType)
        {
            // A direct cast keeps the number, so each source type maps to the jump type with the
            // same numeric value.
            return (JumpType)sourceType;
        }
    }
}
