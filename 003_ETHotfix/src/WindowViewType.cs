using ETModel;

namespace ETHotfix
{
    public class WindowViewType
    {
        /// <summary>
        /// None is 1, not 0, so an unset int of 0 matches none of these view types.
        /// </summary>
        public const int None = 1;             // 无
        public const int Chip = 2;
        public const int View = 3;            // 查看
        public const int ViewStar = 4;            // 查看(显示星星)
        public const int ViewOther = 5;   // 查看
        /// <summary>
        /// The draw-view types sit at 30–33, apart from the general views at 1–5.
        /// </summary>
        public const int SingleDrawView = 30;   // 卡池抽奖查看
        public const int SingleDrawViewNew = 31;   // 卡池抽奖查看
        public const int DrawView = 32;   // 卡池抽奖查看
        public const int DrawViewNew = 33;   // 卡池抽奖查看
    }
}
