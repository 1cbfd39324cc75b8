/*
 * Wish-draw ranking theme: its support flag comes from config at initialization, and opening a
 * supported theme resets the player's remaining draws by days missed. The two subclasses always
 * turn support off.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 命运之钟排行
    /// </summary>
    public class Theme_WishDraw : Theme_Rank
    {
        protected bool m_Support;
        public override bool Support => m_Support;
        protected override int BalanceTime => 0;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Support = WishDrawRankConfigCategory.Instance.IsSupport(ID);
        }

        protected override void OnOpen(ETModel.Role role, ETModel.Theme theme)
        {
            base.OnOpen(role, theme);

            if (m_Support && theme is ThemeWishDraw wish)
            {
                int serverDay = DateMgr.Game.GetLocalDay();
                // A Days value of zero means no day is stored yet, so the theme's start day is
                // used instead.
                int playerDay = wish.Days > 0 ? wish.Days : DateMgr.Game.GetLocalDay(wish.StartTime);

                // 玩家可能会跨天未登录
                if (playerDay < serverDay)
                {
                    // Gives 20 draws per missed day, capped at 140. A 3-day gap gives 60, and a
                    // 10-day gap gives 140. This replaces the old count rather than adding to it.
                    wish.LeftDrawTimes = System.Math.Min((serverDay - playerDay) * 20, 140);
                }
                // Storing today stops a second open on the same day from refilling again.
                wish.Days = serverDay;
            }
        }
    }

    public class Theme_WishDraw2 : Theme_WishDraw
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // This is set after base initialization, so it overrides the config value.
            m_Support = false;
        }
    }

    public class Theme_WishDraw3 : Theme_WishDraw
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Support = false;
        }
    }
}
