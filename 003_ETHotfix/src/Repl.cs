/*
 * Main part of the hotfix Repl command class, derived from ETModel.Repl. It covers account
 * generation, reflection helpers that read, write and invoke members by dotted path, local server
 * state and log level, white list and version reads, text export, and running actions on players'
 * Role objects. Reflection paths start with a type resolved by RGetType from the ETHotfix assembly
 * and then the ETModel assembly, and they walk fields, properties or nested types one segment at a
 * time. Account generation retries in rounds and writes the registered names to a file from
 * App.Options.GetAccountFile.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using NLog;
using ETModel;

namespace ETHotfix
{
    public partial class Repl: ETModel.Repl
    {
        #region Account Command

        // 批量生成公测账号
        public async ETTask GenAccounts(int num, string prefix = "na")
        {
            // Generates up to num random accounts in at most five rounds, each asking only for the
            // shortfall, because duplicates and failed registrations add nothing. Only registered
            // names are written, one per line, to a normal_ file.
            AssertA();
            if (num <= 0)
                return;
            var list = new HashSet<string>();
            for (int i = 0; i < 5; ++i)
            {
                var remain = num - list.Count;
                if (remain <= 0)
                    break;
                await this.InternalGenAccounts(list, remain, prefix);
            }
            if (list.Count > 0)
            {
                string file = App.Options.GetAccountFile($"normal_{DateMgr.Game.NowFormat}.txt");
                await File.WriteAllTextAsync(file, string.Join('\n', list));
                Print($"成功生成{list.Count}个账号，输出路径：{file}");
            }
        }

        private async ETTask InternalGenAccounts(HashSet<string> list, int num, string prefix)
        {
            using (MultiTask task = MultiTask.Create())
            {
                for (int i = 0; i < num; i++)
                {
                    // Each name is prefix plus a value from RandomX.I.Select(100000, 999999), e.g.
                    // na followed by six digits; duplicate names collapse in the HashSet.
                    var account = $"{prefix}{RandomX.I.Select(100000, 999999)}";
                    task.Add(this.InternalGenAccount(list, account));
                }
                await task.Run();
            }
        }

        private async ETTask InternalGenAccount(HashSet<string> list, string account)
        {
            // Uses the fixed shared password; the account is added only when ErrType.IsSuccess
            // accepts the result.
            var err = await AccountServerComponentSystem.Register(SingleComponent<AccountServerComponent>.Instance, account, "123456");
            if (ErrType.IsSuccess(err))
            {
                list.Add(account);
            }
        }

        // 公测账号及注册快速测试
        public async ETTask GenStressAccounts(int num)
        {
            AssertA();
            if (num <= 0)
                return;
            // Names are sequential from st10000 up to st(10000 + num - 1); e.g. num 3 gives
            // st10000, st10001 and st10002, each registered with its own name as the password.
            // Each generated name is written to the file whatever its registration result.
            var list = new List<string>(num);
            using (MultiTask task = MultiTask.Create())
            {
                for (int i = 0; i < num; ++i)
                {
                    var name = $"st{10000 + i}";
                    list.Add(name);
                    task.Add(AccountServerComponentSystem.Register(SingleComponent<AccountServerComponent>.Instance, name, name));
                }
                await task.Run();
            }
            string file = App.Options.GetAccountFile("AccountNone.txt");
            await File.WriteAllTextAsync(file, string.Join('\n', list));
            Print($"成功生成{list.Count}个账号，输出路径：{file}");
        }
        #endregion
        /// <summary>
        /// Passes the context to ETModel.Repl.
        /// </summary>
        public Repl(ReplContext context) : base(context) { }

        #region Reflection
        /// <summary>
        /// Reads a value by a dotted path whose first segment is resolved to a type while target
        /// starts null, so the first member is read statically. Each later segment is tried as a
        /// field, then as a property, then as a nested type named Type+segment, which changes type
        /// without changing target.
        /// </summary>
        public object RGet(string fieldOrProperty)
        {
            var components = fieldOrProperty.Split(".");
            var type = RGetType(components[0]); object target = null;
            for (int i = 1; i < components.Length; ++i)
            {
                var field = ETModel.Reflection.GetFieldInfo(target, components[i], type, ETModel.Reflection.MatchMode.None);
                if (field != null)
                {
                    target = field.GetValue(target);
                    type = field.FieldType;
                    continue;
                }
                var prop = ETModel.Reflection.GetPropertyInfo(target, components[i], type, ETModel.Reflection.MatchMode.None);
                if (prop != null)
                {
                    target = ETModel.Reflection.GetProperty(prop, target, ETModel.Reflection.MatchMode.None);
                    type = prop.PropertyType;
                    continue;
                }
                // Nested types use the + separator in FullName, so Outer.Inner looks up
                // Outer+Inner; an unresolved segment prints a message and returns whatever was
                // read up to that point.
                type = this.RGetType($"{type.FullName}+{components[i]}");
                if (type == null)
                {
                    Print($"Can't find field or property of {fieldOrProperty}");
                    break;
                }
            }
            return target;
        }

        /// <summary>
        /// Like RGet, except that on the last segment it assigns value to the field or property
        /// instead of reading it; if the last segment resolves to a nested type or to nothing, no
        /// assignment happens.
        /// </summary>
        public void RSet(string fieldOrProperty, object value)
        {
            var components = fieldOrProperty.Split(".");
            var type = RGetType(components[0]); object target = null;
            var end = components.Length - 1;
            for (int i = 1; i < components.Length; ++i)
            {
                var field = ETModel.Reflection.GetFieldInfo(target, components[i], type, ETModel.Reflection.MatchMode.None);
                if (field != null)
                {
                    if (i == end)
                        field.SetValue(target, value);
                    else
                    {
                        target = field.GetValue(target);
                        type = field.FieldType;
                    }
                    continue;
                }
                var prop = ETModel.Reflection.GetPropertyInfo(target, components[i], type, ETModel.Reflection.MatchMode.None);
                if (prop != null)
                {
                    if (i == end)
                        ETModel.Reflection.SetProperty(prop, target, value, ETModel.Reflection.MatchMode.None);
                    else
                    {
                        target = ETModel.Reflection.GetProperty(prop, target, ETModel.Reflection.MatchMode.None);
                        type = prop.PropertyType;
                    }
                    continue;
                }
                type = this.RGetType($"{type.FullName}+{components[i]}");
                if (type == null)
                {
                    Print($"Can't find field or property of {fieldOrProperty}");
                    break;
                }
            }
        }

        /// <summary>
        /// Walks every segment except the last as RGet does, then invokes the last segment as a
        /// method on target, which stays null when no member was read, with args and type used for
        /// the lookup; e.g. Foo.Bar.Run reads Bar from Foo and calls Run on it.
        /// </summary>
        public object RInvoke(string typeMethod, object[] args)
        {
            var components = typeMethod.Split(".");
            var type = this.RGetType(components[0]); object target = null;
            var end = components.Length - 1;
            for (int i = 1; i < end; ++i)
            {
                var field = ETModel.Reflection.GetFieldInfo(target, components[i], type, ETModel.Reflection.MatchMode.None);
                if (field != null)
                {
                    target = field.GetValue(target);
                    type = field.FieldType;
                    continue;
                }
                var prop = ETModel.Reflection.GetPropertyInfo(target, components[i], type, ETModel.Reflection.MatchMode.None);
                if (prop != null)
                {
                    target = ETModel.Reflection.GetProperty(prop, target, ETModel.Reflection.MatchMode.None);
                    type = prop.PropertyType;
                    continue;
                }
                type = this.RGetType($"{type.FullName}+{components[i]}");
                if (type == null)
                {
                    Print($"Can't find method of {typeMethod}");
                    break;
                }
            }
            return ETModel.Reflection.Invoke(target, components[end], args, type, ETModel.Reflection.MatchMode.None);
        }

        public Type RGetType(string name)
        {
            // Lookup order: the exact name in the ETHotfix assembly, then the name under this
            // class's namespace, then the exact name in the ETModel assembly, then the name under
            // ReplComponent's namespace. The first hit is returned, and null means none matched.
            Assembly ass = Game.EventSystem.Get("ETHotfix");
            var type = ass.GetType(name);
            if (type == null)
                type = ass.GetType($"{this.GetType().Namespace}.{name}");
            if (type == null)
            {
                ass = Game.EventSystem.Get("ETModel");
                type = ass.GetType(name);
                if (type == null)
                    type = ass.GetType($"{typeof(ReplComponent).Namespace}.{name}");
            }
            return type;
        }

        /// <summary>
        /// Overload taking a name that forwards to RGetType; the parameterless GetType() that
        /// RGetType calls is still the inherited one.
        /// </summary>
        public Type GetType(string name)
        {
            return this.RGetType(name);
        }

        public ETTask Reload()
        {
            return ServerStateComponentSystem.Reload(SingleComponent<ServerStateComponent>.Instance);
        }

        public ETTask Shutdown()
        {
            return ServerStateComponentSystem.Shutdown(SingleComponent<ServerStateComponent>.Instance);
        }

        /// <summary>
        /// Sets this process's own state, unlike the app-id and AppType overloads that go through
        /// AdminServerSystem.
        /// </summary>
        public ETTask SetState(int state)
        {
            return SingleComponent<ServerStateComponent>.Instance.SetState(state);
        }

        public string GetState()
        {
            return ServerState.GetDesc(SingleComponent<ServerStateComponent>.Instance.GetState());
        }

        /// <summary>
        /// Open and Ready set states 1 and 2 without awaiting the returned task.
        /// </summary>
        public void Open()
        {
            this.SetState(1);
        }

        public void Ready()
        {
            this.SetState(2);
        }

        public void SetLogLevel(NLog.LogLevel level)
        {
            // Setting NLog's GlobalThreshold affects every logger in the process.
            LogManager.GlobalThreshold = level;
        }

        public NLog.LogLevel GetLogLevel()
        {
            return LogManager.GlobalThreshold;
        }

        public void SetWhitelist()
        {
            // Each white list command returns null or does nothing when WhiteListComponent has no
            // instance in this process.
            var component = SingleComponent<WhiteListComponent>.Instance;
            if (component == null)
                return;
            WhiteListSystem.Load(component);
        }

        public DData GetWhitelist()
        {
            var component = SingleComponent<WhiteListComponent>.Instance;
            if (component == null)
                return null;
            return WhiteListSystem.GetDetail(component);
        }

        public string GetWhiteIps()
        {
            var component = SingleComponent<WhiteListComponent>.Instance;
            if (component == null)
                return null;
            return WhiteListSystem.GetWhiteIps(component);
        }

        public string GetBlackIps()
        {
            var component = SingleComponent<WhiteListComponent>.Instance;
            if (component == null)
                return null;
            return WhiteListSystem.GetBlackIps(component);
        }

        public string GetWhiteUsers()
        {
            var component = SingleComponent<WhiteListComponent>.Instance;
            if (component == null)
                return null;
            return WhiteListSystem.GetWhiteUsers(component);
        }

        public string GetBlackUsers()
        {
            var component = SingleComponent<WhiteListComponent>.Instance;
            if (component == null)
                return null;
            return WhiteListSystem.GetBlackUsers(component);
        }

        public string GetBlackChats()
        {
            var component = SingleComponent<WhiteListComponent>.Instance;
            if (component == null)
                return null;
            return WhiteListSystem.GetBlackChats(component);
        }

        public DData GetVersion()
        {
            // Returns the loaded Config DData; SetVersion and ReloadVersion reload it.
            return SingleComponent<VersionComponent>.Instance.Config;
        }

        public void SetVersion()
        {
            VersionComponentSystem.Load(SingleComponent<VersionComponent>.Instance);
        }

        public bool Config(string name)
        {
            // Returns the bool from ConfigComponentHelper.Reload for the named config.
            return ConfigComponentHelper.Reload(SingleComponent<ConfigComponent>.Instance, name);
        }

        public void ReloadCluster()
        {
            SingleComponent<ServerConfigComponent>.Instance.Reload();
        }

        public void ReloadVersion()
        {
            VersionComponentSystem.Load(SingleComponent<VersionComponent>.Instance);
            // Config and gift codes are reloaded only on a process whose AppType includes
            // ManagerServer.
            if (AppTypeHelper.Is(App.AppType, AppType.ManagerServer))
            {
                ConfigComponentHelper.Load(SingleComponent<ConfigComponent>.Instance);
                GiftCodeComponentSystem.Load(SingleComponent<GiftCodeComponent>.Instance);
            }
        }

        #endregion

        #region Test

        public async ETTask ExportText(string fileName, DData data)
        {
            if (data != null)
            {
                // Both ExportText forms write fileName.txt in the log folder and do nothing for
                // null input.
                string file = App.Options.GetLogFile(fileName + ".txt");
                await File.WriteAllTextAsync(file, Serializer.JsonText.Serialize(data, true));
                Print("Success export text data to " + file);
            }
        }

        public async ETTask ExportText(string fileName, string content)
        {
            if (content != null)
            {
                string file = App.Options.GetLogFile(fileName + ".txt");
                await File.WriteAllTextAsync(file, content);
                Print("Success export text data to " + file);
            }
        }

        public async ETTask<string> ReadText(string fileName)
        {
            // Returns null when the file does not exist, instead of letting the read throw.
            string file = App.Options.GetLogFile(fileName + ".txt");
            if (!File.Exists(file))
                return null;
            return await File.ReadAllTextAsync(file);
        }

        public virtual async ETTask GetRegistered()
        {
            // Only a game server reports its registration count; elsewhere the call does nothing.
            if (this.IsGameServer)
            {
                int ret = await RoleSystem.GetRegistered();
                Print($"游戏服[{App.DistId}]注册人数：{ret}");
            }
        }

        public async ETTask RUN(string[] guids, Action<Role> action, string actionName = "RUN")
        {
            AssertG();
            // The batch form runs each guid concurrently in one MultiTask; a missing player only
            // prints a message and does not stop the others.
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var uid in guids)
                    task.Add(this.RUN(uid, action, actionName));
                await task.Run();
            }
        }

        public async ETTask RUN(string guid, Action<Role> action, string actionName = "RUN")
        {
            AssertG();
            // guid is converted with RadixHelper.UID and the player is loaded if it is not in
            // memory; the action and actionName are then passed to PlayerSystem.Run.
            var player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(RadixHelper.UID(guid));
            if (player == null)
            {
                Print("Can't find player of " + guid);
                return;
            }

            await PlayerSystem.Run(player, action, actionName);
        }

        /// <summary>
        /// Async-action variant with Func&lt;Role, ETTask&gt;; it follows the same flow as the
        /// Action overloads.
        /// </summary>
        public async ETTask RUN(string[] guids, Func<Role, ETTask> action, string actionName = "RUN")
        {
            AssertG();
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var uid in guids)
                    task.Add(this.RUN(uid, action, actionName));
                await task.Run();
            }
        }
        
        public async ETTask RUN(string guid, Func<Role, ETTask> action, string actionName = "RUN")
        {
            AssertG();
            var player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(RadixHelper.UID(guid));
            if (player == null)
            {
                Print("Can't find player of " + guid);
                return;
            }

            await PlayerSystem.Run(player, action, actionName);
        }
        #endregion
    }
}
