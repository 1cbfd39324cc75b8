/*
 * Caches User records for the account server and keeps anti-addiction state current. Awake starts
 * a repeating scan, and Load points it at this code again after a reload. Each scan with
 * anti-addiction off flushes and drops every cached user. With it on, the scan unloads offline
 * users, and for online users it adds online time, flushes, runs the anti-addiction check and
 * kicks on failure. The account server's report methods use the same UpdateOnline accumulator.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Forwards component creation to AccountUserComponentSystem.Awake.
    /// </summary>
    [ObjectSystem]
    public class AccountUserAwakeSystem : AwakeSystem<AccountUserComponent>
    {
        public override void Awake(AccountUserComponent self)
        {
            AccountUserComponentSystem.Awake(self);
        }
    }

    /// <summary>
    /// Forwards reload to AccountUserComponentSystem.Load.
    /// </summary>
    [ObjectSystem]
    public class AccountUserLoadSystem : LoadSystem<AccountUserComponent>
    {
        public override void Load(AccountUserComponent self)
        {
            AccountUserComponentSystem.Load(self);
        }
    }

    public static class AccountUserComponentSystem
    {
        /// <summary>
        /// The scan unloads offline users and, with anti-addiction on, counts the online ones'
        /// time once a minute.
        /// </summary>
        public static void Awake(this AccountUserComponent self)
        {
            self.Scanner = Scanner.Delay(RandomX.I.Next(10000), 60, self.Scan, nameof(AccountUserComponent));
        }

        /// <summary>
        /// Binds the scan to this hotfix's method after a reload.
        /// </summary>
        public static void Load(this AccountUserComponent self)
        {
            self.Scanner?.Set(self.Scan);
        }

        /// <summary>
        /// Flushes and removes every cached user in parallel and returns only after all have
        /// finished.
        /// </summary>
        public static async ETTask Unload(this AccountUserComponent self)
        {
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var user in self.GetAll())
                {
                    task.Add(self.Unload(user));
                }

                await task.Run();
            }
        }
        /// <summary>
        /// Flushes before removing, so changes made in the cache reach the store first.
        /// </summary>
        public static async ETTask Unload(this AccountUserComponent self, User user)
        {
            await self.FlushAsync(user);
            self.Remove(user.Index);
        }

        /// <summary>
        /// Adds now - LastUpdateTime to DailyOnline only while online; example: LastUpdateTime
        /// 1000, now 1060 adds 60. LastUpdateTime always moves to now, so offline time is never
        /// counted later, and a negative gap adds nothing.
        /// </summary>
        public static void UpdateOnline(this AccountUserComponent self, User user, long now)
        {
            user.Update(now);

            if (user.IsOnline)
            {
                int elapsed = (int)(now - user.LastUpdateTime);
                if (elapsed > 0)
                {
                    user.DailyOnline += elapsed;
                }
            }
            user.LastUpdateTime = now;
        }

        public static void UpdateCharge(this AccountUserComponent self, User user, int amount)
        {
            int now = DateMgr.Game.Now;
            self.UpdateOnline(user, now);
            user.MonthlyCharge += amount;
        }

        /// <summary>
        /// Only removes the cached entry; it does not flush.
        /// </summary>
        public static void Logout(this AccountUserComponent self, string account)
        {
            self.Remove(account);
        }

        private static void Scan(this AccountUserComponent self)
        {
            if (!App.EnableAntiAddiction)
            {
                // Started without being awaited, so the scan returns at once while the flushes
                // run.
                self.Unload().Coroutine();
                return;
            }

            int now = DateMgr.Game.Now;
            // One day start is computed for the whole scan, so every user is checked against the
            // same day.
            int dayStartTime = DateMgr.Game.GetDayStartTime(now);
            foreach (var user in self.GetAll())
            {
                if (!user.IsOnline)
                {
                    self.Unload(user).Coroutine();
                }
                else
                {
                    self.AntiAddiction(user, now, dayStartTime).Coroutine();
                }
            }
        }

        /// <summary>
        /// Time is added and flushed before the check, so the check sees the latest DailyOnline; on
        /// failure the player's dist gets G2M_KickPlayer with the uid and message, and the user
        /// leaves the cache.
        /// </summary>
        private static async ETTask AntiAddiction(this AccountUserComponent self, User user, long now, long dayStartTime)
        {
            self.UpdateOnline(user, now);
            await self.FlushAsync(user);

            string errMsg = AntiAddictionSystem.CheckAntiAddiction(SingleComponent<AntiAddictionComponent>.Instance, user, dayStartTime);
            if (errMsg != null)
            {
                InnerCommand.Post(user.LoginDist, InnerOpcode.G2M_KickPlayer, new DData("uid", user.LoginPlayer, "msg", errMsg));
                self.Logout(user.Index);
            }
        }
    }
}
