/*
 * Runs a red-packet theme: when a role's charged total crosses each multiple of 200, the role gets
 * charge packets, and when the role syncs, RedPacketComponent is asked for its packet list. On
 * stop, the theme's packets are removed, and on the main cross-server dist code 17005 is posted to
 * the default zone with the theme ID. The charge listener is registered at initialization and
 * removed at disposal.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 红包
    /// </summary>
    public class Theme_RedPacket : Theme_Common
    {
        protected override void OnInitialized()
        {
            Game.EventSystem.Register<Role, int>(EventType.RoleCharged, RoleRecordCharged);
        }

        protected override void OnDispose()
        {
            // A new delegate of the same instance method compares equal to the registered one,
            // which lets UnRegister match it.
            Game.EventSystem.UnRegister(EventType.RoleCharged, new System.Action<Role, int>(RoleRecordCharged));
        }

        /// <summary>
        /// The date argument is ignored; the result depends only on whether this dist is the main
        /// one.
        /// </summary>
        public override bool IsZoneFirst(long date = 0)
        {
            return App.Config.CrossServer.IsMainDist(App.DistId);
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            base.OnStop(scheduler);

            SingleComponent<RedPacketComponent>.Instance.TryRemoveByTheme(ID);

            if (IsZoneFirst())
            {
                Api.Zone.PostDefaultZone(17005, new DData("id", ID));
            }
        }

        protected override void SyncModule(Role role)
        {
            Theme theme = role.GetTheme(Index);
            if (theme != null && theme.IsOpening())
            {
                // No packet list is fetched once the role's daily red-packet count reaches 10; the
                // fetch coroutine is started without being awaited.
                if (role.Daily.RedPacketDailyTimes >= 10)
                {
                    return;
                }
                SingleComponent<RedPacketComponent>.Instance.TryGetPacketList(role).Coroutine();
            }
        }

        private void RoleRecordCharged(Role role, int amount)
        {
            Theme theme = role.GetTheme(this.ID);
            if (theme != null && theme.IsOpening())
            {
                ThemeConfigCategory category = theme.GetCategory();

                // The old progress is kept so that crossings can be counted after the amount is
                // added.
                int lastProgress = theme.ProgValue;
                theme.AddProgressValue(amount);

                foreach (int rpId in category.Keys)
                {
                    RedPacketConfig packetConfig = RedPacketConfigCategory.Instance.Get(rpId);
                    if (packetConfig.IsCharge)
                    {
                        // Integer division counts the 200-unit steps reached. For example, with
                        // old progress 350 and a charge of 500, 350/200 is 1 and 850/200 is 4, so
                        // 3 packets are granted.
                        int totalAmount = lastProgress / 200;
                        int curAmount = (lastProgress + amount) / 200;
                        if (curAmount > totalAmount)
                        {
                            role.GiveBonus(packetConfig.Id, (curAmount - totalAmount), "领取红包");
                        }
                        // Only the first charge packet config in the category's key order is used.
                        break;
                    }
                }
            }
        }
    }
}
