/*
 * Keeps the admin web accounts, their login sessions and the timed admin tasks in memory. Users is
 * keyed by account and Sessions by token. Accounts are loaded on demand from the Redis "admin"
 * hash and written back there. Login checks a salted MD5 of the password and issues a fresh token,
 * and Scan drops users whose last operation is older than TOKEN_VALID_TIME. Commands go through
 * Proxy as Root, Auditor or a given user. Tasks are paged in from Mongo by Init and then added,
 * updated or dropped with Mongo kept in step.
 */
using System;
using ETModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    public static partial class WebAdminSystem
    {
        /// <summary>
        /// Scan adds this to LastOperTime and compares the sum with DateMgr.Game.Now, so it uses
        /// that clock's unit.
        /// </summary>
        public const int TOKEN_VALID_TIME = 3600;      //授权失效时间

        public static async ETTask Init(this WebAdminComponent self)
        {
            //初始化之前保存的定时任务
            await self.LoadTask<AdminHornTask>();
            await self.LoadTask<AdminRoleMailTask>();
            await self.LoadTask<AdminDistMailTask>();

            // ToArray copies the values first, so the loop does not enumerate Tasks directly while
            // each task runs IsWorking.
            foreach(var task in self.Tasks.Values.ToArray())
			{
                task.IsWorking();
			}
		}

        private static async ETTask LoadTask<T>(this WebAdminComponent self) where T: AdminTask
        {
            // skip counts the rows loaded so far and pages are 800 rows. For example, 1700 stored
            // rows come back as 800, 800 and 100, and the short page ends the loop with skip at
            // 1700. With exactly 1600 rows, a third query returns none and that ends it.
            int skip = 0;
            while (true)
            {
                var tasks = await Mongo.Admin.FindManyAsync<T>(Mongo.Filter<T>().Empty, null, null, 800, skip);
                if (tasks == null || tasks.Count == 0) break;
                skip += tasks.Count;
                foreach (var task in tasks)
                {
                    // A task whose Id is already present replaces the earlier entry.
                    self.Tasks[task.Id] = task;
                    task.Update();
                }

                if (tasks.Count < 800) break;
            }
            Log.Info($"加载{skip}个{typeof(T).Name}定时任务");
        }

        public static async ETTask Unload(this WebAdminComponent self)
        {
            await ETTask.CompletedTask;
        }

        private static void Scan(this WebAdminComponent self)
        {
            List<AdminUser> users = null;
            // Expired users are only collected here and removed afterwards, because removing from
            // Users while enumerating it would throw. For example, LastOperTime 1000 expires once
            // Now passes 4600.
            foreach(var user in self.Users.Values)
            {
                if(user.LastOperTime + TOKEN_VALID_TIME < DateMgr.Game.Now)    //1小时authToken失效
                {
                    if(users == null)
                    {
                        users = new List<AdminUser>();
                    }
                    users.Add(user);
                }
            }
            if(users != null)
            {
                foreach(var user in users)
                {
                    // Removing the user from Users as well means the next GetOrLoad rereads the
                    // account from Redis.
                    self.Users.Remove(user.Account);
                    self.Sessions.Remove(user.Token);
                }
            }
        }

        public static AdminUser GetUser(this WebAdminComponent self, string account)
        {
            AdminUser user;
            // Cached accounts are checked before the built-ins, so an entry in Users whose account
            // equals a built-in account name would be returned instead of that built-in.
            if (self.Users.TryGetValue(account, out user))
            {
                return user;
            }
            if(account == self.Auditor.Account)
			{
                return self.Auditor;
			}
            if (account == self.Agent.Account)
            {
                return self.Agent;
            }
            if(account == self.Root.Account)
			{
                return self.Root;
			}
            return null;
        }

        public static async ETTask<AdminUser> GetOrLoad(this WebAdminComponent self, string account)
        {
            // The lock is keyed by the account's hash, so two loads of the same account never both
            // read Redis and store separate objects. Different accounts whose hashes collide also
            // wait on each other.
            using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Admin, account.GetHashCode(), "anonymous"))
            {
                var user = self.GetUser(account);
                if (user == null)
                {
                    var json = await Redis.GLOBAL.GetHashAsync("admin", account);
                    // A missing account returns null and nothing is cached. The built-in accounts
                    // are never put in Users.
                    if (!string.IsNullOrEmpty(json))
                    {
                        user = AdminUser.Restore(json);
                        self.Users[account] = user;
                    }
                }
                return user;
            }
        }

        public static AdminUser GetUserByToken(this WebAdminComponent self, string token)
        {
            if (self.Sessions.TryGetValue(token, out var user))
            {
                return user;
            }
            return null;
        }

        public static async ETTask<DData> Login(this WebAdminComponent self, string account, string password, string ip = null)
        {
            // Failures map to codes: an empty account or password gives Argument, an unknown
            // account gives 2002 and a wrong password gives 2003.
            if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
            {
                return AdminResult.Argument;
            }

            var user = await self.GetOrLoad(account);
            if (user == null)
            {
                return AdminResult.Error(2002);
            }

            if (!user.CheckPassword(password))
            {
                return AdminResult.Error(2003);
            }

            user.Execute("Login");
            // A successful login always replaces the user's token, so any earlier token stops
            // resolving.
            self.UpdateToken(user);
            return AdminResult.Success(user.ExportForLogin());
        }

        public static void Logout(this WebAdminComponent self, AdminUser user)
        {
            self.Users.Remove(user.Account);
            self.Sessions.Remove(user.Token);
        }

        public static void UpdateToken(this WebAdminComponent self, AdminUser user)
        {
            if (user.Token != null)
            {
                // Removing the old token first keeps at most one live session per user.
                self.Sessions.Remove(user.Token);
            }
            user.BuildToken();
            self.Sessions[user.Token] = user;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<DData> Execute(this WebAdminComponent self, string cmd, DData args)
        {
            // Runs the command as the Root account. Audit below uses Auditor, the three-argument
            // Execute uses the caller's user, and Request passes no user.
            return self.Proxy.Execute(self.Root, cmd, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<DData> Audit(this WebAdminComponent self, string cmd, DData args)
        {
            return self.Proxy.Execute(self.Auditor, cmd, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<DData> Execute(this WebAdminComponent self, AdminUser user, string cmd, DData args)
        {
            return self.Proxy.Execute(user, cmd, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<DData> Request(this WebAdminComponent self, string cmd, DData args)
        {
            return self.Proxy.Execute(cmd, args);
        }

        /// <summary>
        /// The password is Base64-decoded unless base64 is false, prefixed with "admin@" and hashed
        /// with MD5. CheckPassword and SetPassword use the default, so their input must be Base64.
        /// </summary>
        public static string Password(string password, bool base64 = true)
        {
            if(base64)
			{
                password = Security.FromBase64(password);
			}
            return Security.MD5("admin@"+ password);
        }

        public static bool CheckPassword(this AdminUser user, string password)
        {
            return user.Password == Password(password);
        }

        public static ETTask SetPassword(this AdminUser user, string password)
        {
            user.Password = Password(password);
            return user.Save();
        }

        public static ETTask SetName(this AdminUser user, string name)
        {
            user.Name = name;
            return user.Save();
        }

        public static ETTask SetPermission(this AdminUser user, long permission)
        {
            // This extension replaces the whole mask with the given value rather than adding to
            // it, then saves.
            user.Permission = permission;
            return user.Save();
        }

        public static async ETTask Save(this AdminUser user)
        {
            // Writes to the same "admin" hash and account field that GetOrLoad reads.
            await Redis.GLOBAL.SafeSetHashAsync("admin", user.Account, user.ToRedis());
        }

        public static async ETTask<DData> DelTaskAsync<T>(this WebAdminComponent self, long id) where T : AdminTask
        {
            // The task is stopped and forgotten before the Mongo delete. If the delete fails, 1007
            // is returned with the error message, but the task stays out of memory.
            if(self.Tasks.Remove(id, out var task))
            {
                task.Stop();
			}
            try
            {
                await Mongo.Admin.DeleteAsync<T>(v => v.Id == id);
            }
            catch (Exception err)
            {
                return AdminResult.Error(1007, err.Message);
            }
            return AdminResult.Success();
        }

        public static async ETTask<DData> AddTaskAsync<T>(this WebAdminComponent self, T task) where T : AdminTask
        {
            // An Interval of 0 passes and only a negative one is refused with 2309. Limit must be
            // at least 1, or 2310 is returned.
            if (task.Interval < 0)
            {
                return AdminResult.Error(2309);
            }
            if (task.Limit <= 0)
            {
                return AdminResult.Error(2310);
            }
            try
            {
                await Mongo.Admin.ReplaceAsync(v => v.Id == task.Id, task, true);
            }
            catch (Exception err)
            {
                return AdminResult.Error(1007, err.Message);
            }
            // The task is registered and started only after Mongo accepted it, so a failed write
            // leaves memory unchanged.
            self.Tasks[task.Id] = task;
            task.Update();
            return AdminResult.Success();
        }

        public static async ETTask DropTaskAsync(this WebAdminComponent self, AdminTask task)
        {
            // Errors from Drop are swallowed, so the task leaves memory even if its stored copy
            // remains.
            self.Tasks.Remove(task.Id);
            try
            {
                await task.Drop();
            }
            catch (Exception)
            {
            }
        }

        public static async ETTask UpdateTaskAsync(this WebAdminComponent self, AdminTask task)
        {
            task.Update();
            // After Update, IsWorking decides the outcome: a still-working task is saved and any
            // error is logged, while a finished one is removed and dropped.
            if (task.IsWorking())
            {
                try
                {
                    await task.Save();
                }
                catch (Exception err)
                {
                    Log.Error(err);
                }
            }
            else
            {
                self.Tasks.Remove(task.Id);
                try
                {
                    await task.Drop();
                }
                catch (Exception)
                {
                }
            }
        }

        public static int GetTaskCount<T>(this WebAdminComponent self) where T : AdminTask
        {
            int num = 0;
            foreach(var task in self.Tasks.Values)
			{
                // The type test also matches subclasses of T, and ExportTasks filters the same
                // way.
                if(task is T)
				{
                    num += 1;
				}
			}
            return num;
        }

        public static List<DData> ExportTasks<T>(this WebAdminComponent self) where T : AdminTask 
        {
            List<DData> list = new List<DData>();
            foreach (var task in self.Tasks.Values)
            {
                if (task is T)
                {
                    list.Add(task.Export());
                }
            }
            return list;
        }
    }
}
