/*
 * Converts task-17 completions into the theme's draw item and takes that item back when the theme
 * closes. Both paths read the draw item from entry 1 of the theme's ThemeConfigCategory. If that
 * entry is missing or is not an IThemePresentDrawConfig, nothing is granted or taken.
 */
using ETModel;

namespace ETHotfix
{
    public class ThemeActivePresent : AThemeHandler
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The callback fires for every task completion, so OnTaskFinish filters by task id
            // itself.
            ThemeComponentSystem.Register(SingleComponent<ThemeComponent>.Instance, OnTaskFinish);
        }

        protected override void OnClose(Role role, Theme theme)
        {
            IThemePresentDrawConfig drawConfig = theme?.GetConfig().GetCategory<ThemeConfigCategory>()?.Get(1) as IThemePresentDrawConfig;
            if (drawConfig != null)
            {
                // Costs the role's full current count, so every held draw item is taken back.
                int num = role.GetItemNum(drawConfig.DrawItem);
                role.CostItem(drawConfig.DrawItem, num, "系统收回");
            }
        }

        private void OnTaskFinish(Role role, int taskId, int value, int taskArg)
        {
            // Only task 17 counts. Its reported value becomes the number of draw items added, e.g.
            // a value of 30 adds 30 items.
            if (taskId == 17)
            {
                Theme theme = role.GetTheme(Index);
                IThemePresentDrawConfig drawConfig = theme?.GetConfig().GetCategory<ThemeConfigCategory>()?.Get(1) as IThemePresentDrawConfig;

                if (drawConfig != null)
                {
                    role.AddItem(drawConfig.DrawItem, value, "每日活跃");
                }
            }
        }
    }
}
