/*
 * Claims the daily rewards of a week card item for every day not yet claimed, up to day 7.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 领取周卡
    /// </summary>
    public class ITEM_WEEK_CARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4105;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            ItemEns item = role.Items.GetItem(args.QueryString("id"));
            if (item == null)
                return ResponseUtil.CommonError("Data_Error");
            ThemeWeekCardConfig config = ThemeWeekCardConfigCategory.Instance.GetConfig(item.ClassId);
            if (config == null)
                return ResponseUtil.CommonError("Data_Error");
            int count = item.GetWeekCardTimes();
            int dayIndex = item.GetWeekCardDayIndex();
            // The day index is capped at 7; if it does not exceed the claimed count there is
            // nothing to claim and the request fails.
            if (dayIndex > 7)
                dayIndex = 7;
            if (dayIndex <= count)
                return ResponseUtil.CommonError("");

            if (dayIndex >= 7)
                role.DropItem(item, "周卡");
            else
                item.SetWeekCardTimes(dayIndex);

            // Each unclaimed day pays once, FirstDay for day 1 and Daily otherwise. Claimed 2 with
            // day index 5 pays Daily for days 3, 4 and 5. Claimed 0 with day index 9 is capped to
            // 7, pays FirstDay once and Daily six times, and the card is dropped.
            for (int i = count + 1; i <= dayIndex; ++i)
            {
                if (i == 1)
                    role.GiveBonus(config.Item, config.FirstDay, "周卡");
                else
                    role.GiveBonus(config.Item, config.Daily, "周卡");
            }

            role.AddExtraMessage(90, item.ClassId);

            return ResponseUtil.Success;
        }
    }
}
