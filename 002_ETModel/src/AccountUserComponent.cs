/*
 * Caches User objects in memory, keyed by account, and loads missing ones from the Account Redis
 * store under a per-account coroutine lock. GetOrLoad checks the cache, takes the lock, checks
 * again, then restores the user and adds it. FlushAsync writes a user back only when it is dirty.
 * Dispatch runs an action under the same lock, so it never overlaps a load for that account.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace ETModel
{
    public class AccountUserComponent : SingleComponent<AccountUserComponent>
    {
        public Scanner Scanner;
        public Dictionary<string, User> Account2Users = new Dictionary<string, User>();

        public User Get(string account) => Account2Users.TryGetValue(account, out var user) ? user : null;

        /// <summary>
        /// Returns null when Redis has no data for the account. A miss is not cached, so the next
        /// call tries the load again.
        /// </summary>
        public async ETTask<User> GetOrLoad(string account)
        {
            User user = Get(account);
            if (user != null)
            {
                return user;
            }

            // The lock key is account.GetHashCode(). Two accounts whose hashes collide therefore
            // wait on each other.
            using(var _ = await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Account, account.GetHashCode(), "anonymous"))
            {
                // Checked again because another waiter may have loaded the user while this one
                // waited. Without this check, Add would throw on the duplicate key.
                user = Get(account);
                if (user != null)
                {
                    return user;
                }

                var data = await Redis.ACCOUNT.LoadDDataAsync(account);
                if (data != null)
                {
                    user = User.Restore(account, data, false);

                    Add(user);
                }
            }

            return user;
        }

        /// <summary>
        /// Keyed by user.Index. Dictionary.Add throws if that key is already present.
        /// </summary>
        public void Add(User user) => Account2Users.Add(user.Index, user);

        public void Remove(string index) => Account2Users.Remove(index);

        public User[] GetAll() => Account2Users.Values.ToArray();

        public async ETTask FlushAsync(User user)
        {
            if (user.IsDirty)
            {
                var data = user.Export();

                await Redis.ACCOUNT.SafeSaveDDataAsync(user.Index, data);
            }
        }

        public async ETTask Dispatch(string account, Func<ETTask> action, int overtime = 60 * 1000)
        {
            // Uses the same lock type and key as GetOrLoad, so the action and a load for the same
            // account run one after the other.
            using (var _ = await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Account, account.GetHashCode(), "anonymous"))
            {
                await action();
            }
        }
    }
}
