/*
 * Provides operational console commands for the game's server processes. Its public methods act as
 * commands that write through ExecutionContext.Print or return a result to the caller. The class
 * declares no fields: commands reach process-wide singletons through SingleComponent or
 * SingleEntity at the moment they run. AssertG and AssertM split the commands by process type.
 * Game-server commands act directly on loaded players, mail, chat and coroutine locks, while
 * manager-server commands pack their arguments into a DData and forward them by opcode name to
 * WebAdminApi. Per-role edits go through RUN, and overloads that take time text convert it with
 * Time before reaching the long-typed worker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Inherits AReplCommandProvider and keeps no state of its own, so two commands issued one
    /// after another share only what the singleton instances hold; each command fetches those
    /// instances when it runs.
    /// </summary>
    public class ReplCommandProvider:AReplCommandProvider
    {
        /// <summary>
        /// Wraps the zone merge with start and end messages tagged with the cross-server id. The
        /// end message prints only after Execute completes, so if Execute throws, the console shows
        /// the start line alone.
        /// </summary>
        public async ETTask MergeZone(ExecutionContext context)
        {
            var config = App.Config.CrossServer;
            context.Print($"战区 [{config.Id}] 开始执行合并操作");
            await ZoneMergeComponentSystem.Execute(SingleComponent<ZoneMergeComponent>.Instance);
            context.Print($"战区 [{config.Id}] 结束执行合并操作");
        }

        /// <summary>
        /// Returned to the base provider as this provider's prefix; the usage notes further down
        /// write commands in the form gm.Name.
        /// </summary>
        public override string Name
        {
            get
            {
                return "gm.";
            }
        }

        /// <summary>
        /// Returns the component system's task without awaiting it, so the caller decides when to
        /// wait. Neither Reload nor Shutdown prints anything.
        /// </summary>
        public  ETTask Reload()
        {
            return ServerStateComponentSystem.Reload(SingleComponent<ServerStateComponent>.Instance);
        }
        public  ETTask Shutdown()
        {
            return ServerStateComponentSystem.Shutdown(SingleComponent<ServerStateComponent>.Instance);
        }

        /// <summary>
        /// After the new state is applied, the state is read back through GetState rather than
        /// echoing the argument, so the printed description is what the component holds once
        /// SetState has finished.
        /// </summary>
        public async  ETTask SetState(ExecutionContext context,int state)
        {
            await SingleComponent<ServerStateComponent>.Instance.SetState(state);
            context.Print("服务器[" + App.Name + "]状态@@" + ServerState.GetDesc(SingleComponent<ServerStateComponent>.Instance.GetState()));
        }


        public  void GetState(ExecutionContext context)
        {
            context.Print(ServerState.GetDesc(SingleComponent<ServerStateComponent>.Instance.GetState()));
        }

        /// <summary>
        /// Open waits for the server to reach a normal state before applying state 1, whereas Ready
        /// below applies state 2 at once with no waiting.
        /// </summary>
        public  ETTask Open(ExecutionContext context)
        {
            return SetOpenState(context);
        }

        public  ETTask Ready(ExecutionContext context)
        {
            return SetState(context, 2);
        }

        /// <summary>
        /// Polls once per second for a normal state and gives up after nine failed checks. Trace:
        /// time starts at 0, and each failed check increments it. While time is 8 or less, it
        /// prints progress and waits 1000 ms. The ninth failed check makes it 9, which exceeds 8,
        /// so the timeout message prints without a further wait. The whole wait spans roughly eight
        /// seconds.
        /// </summary>
        protected  async ETTask SetOpenState(ExecutionContext context)
        {
            int time = 0;
            while (true)
            {
                // The state is re-read on every pass, so a state change made elsewhere during a
                // wait is picked up at the next check.
                if (ServerState.IsNormal(SingleComponent<ServerStateComponent>.Instance.GetState()))
                {
                    // State 1 is applied only here, after the normal check succeeds; the timeout
                    // and cancellation exits leave the state as it was.
                    await SetState(context, 1);
                    break;
                }

                time++;
                if (time > 8)
                {
                    // Reached on the ninth failed check; the loop ends without changing the state,
                    // and the awaiting caller completes normally.
                    context.Print("等待服务器[" + App.Name + "]就绪超时!!!");
                    break;
                }

                context.Print($"等待服务器[{App.Name}@{ServerState.GetDesc(SingleComponent<ServerStateComponent>.Instance.GetState())}]就绪{time}");
                // WaitAsync returns a flag. False means the wait did not run to its end, and the
                // loop stops with a cancellation message instead of checking again.
                var next = await TimerComponent.Instance.WaitAsync(1000);
                if (!next) 
                {
                    context.Print($"设置服务器[{App.Name}@{ServerState.GetDesc(SingleComponent<ServerStateComponent>.Instance.GetState())}]对外状态已取消!!!");
                    break;
                }
            }
        }


      
        /// <summary>
        /// Reloads the white list through WhiteListSystem.Load; when no WhiteListComponent instance
        /// exists, the command returns without output.
        /// </summary>
        public void SetWhitelist()
        {
            var whitelist = SingleComponent<WhiteListComponent>.Instance;

            if (whitelist ==null)
            {
                return ;
            }

            WhiteListSystem.Load(whitelist);
        }

        /// <summary>
        /// This and the white-list getters below share one pattern: they return null when no
        /// WhiteListComponent instance exists, otherwise the value from the matching
        /// WhiteListSystem getter, so a null at the console can mean the component is absent.
        /// </summary>
        public DData GetWhitelist()
        {
            var whitelist = SingleComponent<WhiteListComponent>.Instance;

            if (whitelist == null)
            {
                return null;
            }

            return WhiteListSystem.GetDetail(whitelist);
        }

        public string GetWhiteIps()
        {
            var whitelist = SingleComponent<WhiteListComponent>.Instance;

            if (whitelist == null)
            {
                return null;
            }

            return WhiteListSystem.GetWhiteIps(whitelist);
        }

        public string GetBlackIps()
        {
            var whitelist = SingleComponent<WhiteListComponent>.Instance;

            if (whitelist == null)
            {
                return null;
            }

            return WhiteListSystem.GetBlackIps(whitelist);
        }

        public string GetWhiteUsers()
        {
            var whitelist = SingleComponent<WhiteListComponent>.Instance;

            if (whitelist == null)
            {
                return null;
            }

            return WhiteListSystem.GetWhiteUsers(whitelist);
        }

        public string GetBlackUsers()
        {
            var whitelist = SingleComponent<WhiteListComponent>.Instance;

            if (whitelist == null)
            {
                return null;
            }

            return WhiteListSystem.GetBlackUsers(whitelist);
        }

        public string GetBlackChats()
        {
            var whitelist = SingleComponent<WhiteListComponent>.Instance;

            if (whitelist == null)
            {
                return null;
            }

            return WhiteListSystem.GetBlackChats(whitelist);
        }

        /// <summary>
        /// Returns the Config DData currently held by the VersionComponent, as left by the last
        /// VersionComponentSystem.Load.
        /// </summary>
        public DData GetVersion()
        {
            return SingleComponent<VersionComponent>.Instance.Config;
        }

        /// <summary>
        /// Makes the same VersionComponentSystem.Load call as ReloadVersion and the last step of
        /// ReloadConfig.
        /// </summary>
        public void SetVersion()
        {
            var version = SingleComponent<VersionComponent>.Instance;
            VersionComponentSystem.Load(version);
        }

        /// <summary>
        /// Asks the ServerConfigComponent instance to reload itself; nothing is printed or
        /// returned.
        /// </summary>
        public void ReloadCluster()
        {
            var version = SingleComponent<ServerConfigComponent>.Instance;
            version.Reload();
        }

        public  void ReloadVersion()
        {
            var version = SingleComponent<VersionComponent>.Instance;
            VersionComponentSystem.Load(version);
        }

        /// <summary>
        /// Formats the game clock's current time with separators, the same layout Time(long) uses
        /// by default.
        /// </summary>
        public string Now()
        {
            return DateMgr.Game.GetFormatTime("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Parses time text in the compact 14-digit yyyyMMddHHmmss layout (a four-digit year, then
        /// two digits each for month, day, hour, minute and second) into the game's long time
        /// value. Every rank and theme overload that takes string times passes through here, so
        /// those arguments must use this layout.
        /// </summary>
        public long Time(string desc)
        {
            return DateMgr.Game.GetTime(desc, "yyyyMMddHHmmss");
        }


        /// <summary>
        /// Defaults to a readable layout with separators, while FormatTime below defaults to the
        /// compact layout. Rank messages use FormatTime, so the times they print can be pasted back
        /// into the string overloads, which parse the compact layout.
        /// </summary>
        public string Time(long time,string format = "yyyy-MM-dd HH:mm:ss")
        {
            return FormatTime(time, format);
        }

        protected string FormatTime(long time, string format = "yyyyMMddHHmmss")
        {
            return DateMgr.Game.GetTimeDesc(time, format);
        }


        /// <summary>
        /// Prints the Total of four coroutine-lock types on one line, each read through GetTop.
        /// </summary>
        public void Top(ExecutionContext context)
        {
            context.Print($"DB:{GetTop(CoroutineLockType.DB)} || Account:{GetTop(CoroutineLockType.Account)} || " +
                          $"Login:{GetTop(CoroutineLockType.Login)} || Player:{GetTop(CoroutineLockType.Player)}");
        }

        protected int GetTop(CoroutineLockType type)
        {
            // Total is read from the per-type lock collection returned by
            // CoroutineLockComponent.Get for that type.
            return SingleEntity<CoroutineLockComponent>.Instance.Get(type).Total;
        }

        /// <summary>
        /// Player lock queues are keyed by the guid converted with RadixHelper.UID, while the login
        /// queues below use the account string's GetHashCode. The key has to be built the way the
        /// queue was registered; otherwise GetLock finds nothing and the empty-queue message is
        /// shown.
        /// </summary>
        public void PeekPlayerLock( ExecutionContext context ,string guid)
        {
            var player = GetLock(CoroutineLockType.Player, RadixHelper.UID(guid));
            if (player == null)
            {
                context.Print("玩家(" + guid + ")操作队列为空");
                return;
            }

            // Peek shows the operation at the head of the queue without taking it off.
            context.Print($"玩家({guid})当前执行操作为：{player.Peek()}");
        }

        /// <summary>
        /// Prints a header, then one line per entry returned by player.ToArray(); an absent queue
        /// prints only the empty message.
        /// </summary>
        public void ListPlayerLock(ExecutionContext context,string guid)
        {
            var player = GetLock(CoroutineLockType.Player, RadixHelper.UID(guid));

            if (player == null)
            {
                context.Print("玩家(" + guid + ")操作队列为空");
                return;
            }

            context.Print("玩家(" + guid + ")操作队列为：");

            foreach (var info in player.ToArray())
            {
                context.Print($"{info}");
            }
                
        }

        /// <summary>
        /// Release(true) followed by Notify runs only when a queue exists. For an unknown guid
        /// nothing is printed at all, unlike Peek and List, which report the empty queue.
        /// </summary>
        public void ReleasePlayerLock(ExecutionContext context, string guid)
        {
            var player = GetLock(CoroutineLockType.Player, RadixHelper.UID(guid));

            if (player != null)
            {
                player.Release( true);
                player.Notify();
                context.Print("玩家(" + guid + ")操作队列已唤醒");
            }
        }

        /// <summary>
        /// Login locks are keyed by account.GetHashCode(). In .NET Core, string hash codes are
        /// randomized per process, so the key only matches queues registered inside this same
        /// running process.
        /// </summary>
        public void PeekLoginLock(ExecutionContext context, string account)
        {
            var player = GetLock(CoroutineLockType.Login, account.GetHashCode());
            if (player == null)
            {
                context.Print("玩家(" + account + ")登录队列为空");
                return;
            }

            context.Print($"玩家({account})当前执行登录为：{player.Peek()}");
        }

        public void ListLoginLock(ExecutionContext context, string account)
        {
            var player = GetLock(CoroutineLockType.Login, account.GetHashCode());

            if (player == null)
            {
                context.Print("玩家("+account+")登录队列为空");
                return;
            }

            context.Print("玩家(" + account + ")登录队列为：");

            foreach (var info in player.ToArray())
            {
                context.Print($"{info}");
            }
                
        }

        /// <summary>
        /// Same release-then-notify sequence as ReleasePlayerLock, applied to the login queue under
        /// the account's hash key; silent when no queue exists.
        /// </summary>
        public void ReleaseLoginLock(ExecutionContext context, string account)
        {
            var player = GetLock(CoroutineLockType.Login, account.GetHashCode());

            if (player != null)
            {
                player.Release(true);
                player.Notify();
                context.Print("玩家("+account+")登录队列已唤醒");
            }
        }

        /// <summary>
        /// Looks the key up in the per-type lock map and returns null when it is missing; the Peek,
        /// List and Release commands all treat that null as an empty queue. Because it is virtual,
        /// a subclass can change how queues are found.
        /// </summary>
        protected virtual CoroutineLockQueue GetLock(CoroutineLockType type, long key)
        {
            var component = SingleEntity<CoroutineLockComponent>.Instance.Get(type);
           
            if (component.TryGetValue(key, out var queue))
            {
                return queue;
            }

            return null;
        }

        /// <summary>
        /// Initializes ServerResources, then loads the config tables into ConfigComponent. It loads
        /// gift codes only when this process is a ManagerServer and reloads version data last.
        /// </summary>
        public void ReloadConfig()
        {
            ServerResources.Initialize();
            ConfigComponentHelper.Load(SingleComponent<ConfigComponent>.Instance);

            if (AppTypeHelper.Is(App.AppType, AppType.ManagerServer))
            {
                GiftCodeComponentSystem.Load(SingleComponent<GiftCodeComponent>.Instance);
            }

            VersionComponentSystem.Load(SingleComponent<VersionComponent>.Instance);
        }

        /// <summary>
        /// AssertM and AssertG throw InvalidOperationException with the required app type as the
        /// message. A command that calls one first fails before doing any work on the wrong process
        /// type. Commands that check their arguments first, as CopyPlayer does, can print an
        /// argument message even on the wrong process type.
        /// </summary>
        protected void AssertM()
        {
            if (!AppTypeHelper.Is(App.AppType, AppType.ManagerServer))
            {
                throw new InvalidOperationException("ManagerServer");
            }
        }
        protected void AssertG()
        {
            if (!AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
                throw new InvalidOperationException("GameServer");
            }
        }

        /// <summary>
        /// Prints the session count over the loaded player count. For example, 12/40 means 12
        /// PlayerSessionComponent entries against 40 PlayerComponent entries.
        /// </summary>
        public void Total(ExecutionContext context)
        {
            AssertG();
            context.Print($"游戏服[{App.DistId}]当前用户：{SingleComponent<PlayerSessionComponent>.Instance.Count}/{SingleComponent<PlayerComponent>.Instance.Count}");
        }
        /// <summary>
        /// Calls Total first, which also performs the game-server check. It then prints one line
        /// per loaded player with guid, name, the profile's Ip and Address, and IsConnected.
        /// </summary>
        public void Detail(ExecutionContext context)
        {
            Total(context);
            foreach (var player in SingleComponent<PlayerComponent>.Instance.GetAll())
            {
                context.Print($"[{player.Guid}-{player.Name}-{player.Role.Profile.Ip}-{player.Role.Profile.Address}-active:{player.IsConnected}]");
            }
        }

        /// <summary>
        /// Returns the TotalRegister counter held in GameWorld.I.Misc.
        /// </summary>
        public int GetGameRegistered()
        {
            AssertG();
            return GameWorld.I.Misc.TotalRegister;
        }

        /// <summary>
        /// Formats App.OpenTime in the compact layout, the one Time(string) parses.
        /// </summary>
        public string GetOpenTime()
        {
            AssertG();
            return DateMgr.Game.GetTimeDesc(App.OpenTime, "yyyyMMddHHmmss");
        }

        /// <summary>
        /// The int argument is cast to ushort, which keeps only the low 16 bits: 2202 stays 2202,
        /// but 65538 would address message 2. The printed name is looked up with the same cast
        /// value, so it shows which message was affected.
        /// </summary>
        public void Disable(ExecutionContext context, int msgId)
        {
            var command = SingleComponent<CommandComponent>.Instance;
            command.Disable((ushort)msgId);
            context.Print("指令(" +
                          RoleCommandSystem.GetName(command, (ushort)msgId)
                          + ")已屏蔽");
        }

        /// <summary>
        /// Undoes Disable through CommandComponent.Restore, using the same ushort cast and the same
        /// name lookup for the message.
        /// </summary>
        public void Enable(ExecutionContext context, int msgId)
        {
            var command = SingleComponent<CommandComponent>.Instance;
            command.Restore((ushort)msgId);
            context.Print("指令(" +
                          RoleCommandSystem.GetName(command, (ushort)msgId)
                          + ")已启用");
        }

        /// <summary>
        /// Both lookups return the NameComponentSystem task directly after the game-server check;
        /// AddFakeMoney uses GetNameByGuid to confirm a target's name.
        /// </summary>
        public ETTask<string>  GetNameByGuid(string guid)
        {
            AssertG();
            return NameComponentSystem.GetNameByGuid(SingleComponent<NameComponent>.Instance, guid);
        }
        public ETTask<string>  GetGuidByName(string name)
        {
            AssertG();
            return NameComponentSystem.GetGuidByName(SingleComponent<NameComponent>.Instance, name);
        }

        /// <summary>
        /// Starts the kick with .Coroutine() and returns at once, so the command finishes before
        /// the player is disconnected and reports nothing.
        /// </summary>
        public void Kickout(string guid, string prompt)
        {
            AssertG();
            LoginComponentSystem.Kickout(SingleComponent<LoginComponent>.Instance, RadixHelper.UID(guid), prompt)
                .Coroutine();
        }

        /// <summary>
        /// Kicks each current session by its player's ActorId, each as a separate coroutine; prompt
        /// is passed unchanged and may be null.
        /// </summary>
        public void Kickout(string prompt = null)
        {
            AssertG();
            var sessions = SingleComponent<PlayerSessionComponent>.Instance.GetAll();
            foreach (var session in sessions)
            {
                LoginComponentSystem.Kickout(SingleComponent<LoginComponent>.Instance, session.Player.ActorId, prompt)
                    .Coroutine();
            }
        }

        /// <summary>
        /// When name is non-empty, the guid's current name is fetched and must equal it exactly, so
        /// a mistyped guid is caught before anything is pushed. A null or empty name skips this
        /// check. The success line prints right after Push returns.
        /// </summary>
        public async  ETTask AddFakeMoney(ExecutionContext context,string guid, int amount, string name)
        {
            AssertG();

            if (!string.IsNullOrEmpty(name))
            {
                var target = await GetNameByGuid(guid);

                if (target != name)
                {
                    context.Print($"The name of {guid}/{target} not match the target {name}");
                    return;
                }    
            }

            SingleComponent<PlayerComponent>.Instance.Push(guid, "PushFakeMoney", new DData("num",amount));

            context.Print("success");
        }

        /// <summary>
        /// Awaits PlayerComponentSystem.ExportRole and prints whatever text it returns.
        /// </summary>
        public async  ETTask ExportRole(ExecutionContext context,string guid)
        {
            AssertG();
            var result = await PlayerComponentSystem.ExportRole(SingleComponent<PlayerComponent>.Instance, guid);
            context.Print(result);
        }


        /// <summary>
        /// Resolves the name to a guid first and stops with a message when the lookup gives null or
        /// an empty string, so ExportRole never receives an empty guid.
        /// </summary>
        public async  ETTask ExportRoleByName(ExecutionContext context, string name)
        {
            AssertG();

            var guid = await NameComponentSystem.GetGuidByName(SingleComponent<NameComponent>.Instance, name);
            if (string.IsNullOrEmpty(guid))
            {
                context.Print("Can't find player of name " + name);
                return;
            }

            var result = await PlayerComponentSystem.ExportRole(SingleComponent<PlayerComponent>.Instance, guid);
            context.Print(result);
        }

        public async  ETTask ExportRoleCos(ExecutionContext context, string guid)
        {
            AssertG();
            var result = await PlayerComponentSystem.ExportRoleCos(SingleComponent<PlayerComponent>.Instance, guid);
            context.Print(result);
        }

        /// <summary>
        /// Passes the guid and file name to PlayerComponentSystem.ImportRole and prints its result
        /// text.
        /// </summary>
        public async  ETTask ImportRole(ExecutionContext context, string guid,string fileName)
        {
            AssertG();
            var result = await PlayerComponentSystem.ImportRole(SingleComponent<PlayerComponent>.Instance, guid, fileName);
            context.Print(result);
        }

        /// <summary>
        /// Passes the target guid, the source fromGuid and the optional prompt to ImportRoleCos,
        /// then prints its result.
        /// </summary>
        public async  ETTask ImportRoleCos(ExecutionContext context,string guid, string fromGuid,string prompt = null)
        {
            AssertG();
            var result = await PlayerComponentSystem.ImportRoleCos(SingleComponent<PlayerComponent>.Instance, guid,
                fromGuid, prompt);
            context.Print(result);
        }

        /// <summary>
        /// Loads the role by the guid's UID with GetOrLoad and runs the action under
        /// PlayerSystem.Run, labelled with actionName. When the player cannot be found, a message
        /// is printed and the action never runs. Synchronous lambdas bind to this overload.
        /// </summary>
        protected async ETTask RUN(ExecutionContext context,string guid,Action<Role> action, string actionName = "RUN")
        {
            AssertG();

            var player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(RadixHelper.UID(guid));

            if (player == null)
            {
                context.Print("Can't find player of " + guid);
                return;
            }

            await PlayerSystem.Run(player, action, actionName);
        }

        /// <summary>
        /// Async lambdas bind to this overload. C# prefers converting a lambda with a task-like
        /// result to a delegate that returns a value over one that returns void. Callers such as
        /// TransferUser and RefreshMaze therefore hand their ETTask to PlayerSystem.Run instead of
        /// becoming async void.
        /// </summary>
        protected async ETTask RUN(ExecutionContext context, string guid, Func<Role, ETTask> action, string actionName = "RUN")
        {
            AssertG();

            var player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(RadixHelper.UID(guid));

            if (player == null)
            {
                context.Print("Can't find player of " + guid);
                return;
            }

            await PlayerSystem.Run(player, action, actionName);
        }

        /// <summary>
        /// Sends the content through PlayerComponent.ServerHorn, with 0 as the first argument.
        /// </summary>
        public void Horn(string content)
        {
            AssertG();
            SingleComponent<PlayerComponent>.Instance.ServerHorn(0, content);
        }

        /// <summary>
        /// Disables four message ids one after another, printing a line for each. EnableMail
        /// restores the same four, so the two lists must stay identical.
        /// </summary>
        public void DisableMail(ExecutionContext context)
        {
            Disable(context, 2202);
            Disable(context, 2203);
            Disable(context, 2205);
            Disable(context, 2206);
        }

        public void EnableMail(ExecutionContext context)
        {
            Enable(context, 2202);
            Enable(context, 2203);
            Enable(context, 2205);
            Enable(context, 2206);
        }

        /// <summary>
        /// Looks up the MailConfig by id and stops with a message when none exists.
        /// WriteEveryoneAsync is started as a coroutine, so the success line prints before the mail
        /// has been written.
        /// </summary>
        public void SendMail(ExecutionContext context, int id)
        {
            AssertG();

            var config = MailConfigCategory.Instance.Get(id);
            if(config == null)
            {
                context.Print($"没有编号为{id}的{nameof(MailConfig)}配置");
                return;
            }

            MailComponentSystem.WriteEveryoneAsync(SingleEntity<MailComponent>.Instance, config.Export())
                .Coroutine();
            context.Print("发送成功");
        }


        /// <summary>
        /// Writes one config mail to a single guid via WriteMail, passing true as the last
        /// argument; this call is made directly rather than through .Coroutine().
        /// </summary>
        public void SendMail(ExecutionContext context, string guid, int id)
        {
            AssertG();

            var config = MailConfigCategory.Instance.Get(id);
            if (config == null)
            {
                context.Print($"没有编号为{id}的{nameof(MailConfig)}配置");
                return;
            }

            MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, guid, config.Export(), true);
            context.Print("发送成功");
        }

        /// <summary>
        /// Same as the single-guid overload, but hands the whole guid array to one WriteMail call.
        /// </summary>
        public void SendMail(ExecutionContext context, string[] guids, int id)
        {
            AssertG();

            var config = MailConfigCategory.Instance.Get(id);
            if (config == null)
            {
                context.Print($"没有编号为{id}的{nameof(MailConfig)}配置");
                return;
            }

            MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, guids, config.Export(), true);
            context.Print("发送成功");
        }


        /// <summary>
        /// Builds an everyone-mail of type 9 with KeepSendTime and adds CheckRoleCreated when
        /// checkRoleCreated is true, the default. Only a null bonusList takes the plain branch; an
        /// empty array still goes through BonusInfos.ToBonus and SetAttach with the sender "管理员".
        /// No process-type check is made before posting.
        /// </summary>
        public void SendEveryone(string title, string content, int[] bonusList = null, bool checkRoleCreated = true)
        {
            if (bonusList == null)
            {
                var builder = Mail.Everyone.Create(title, content)
                    .SetType(9)
                    .KeepSendTime();

                if (checkRoleCreated)
                {
                    builder.CheckRoleCreated();
                }

                MailComponentSystem.Post(builder);
            }
            else
            {
                var bonus = BonusInfos.ToBonus(bonusList);
                var builder = Mail.Everyone.Create(title, content)
                    .SetType(9)
                    .SetAttach(bonus, "管理员")
                    .KeepSendTime();

                if (checkRoleCreated)
                {
                    builder.CheckRoleCreated();
                }


                MailComponentSystem.Post(builder);
            }
        }

        /// <summary>
        /// Personal mail of type 9 to one guid; the same null-only test chooses between plain and
        /// attached mail. Neither CheckRoleCreated nor KeepSendTime is applied.
        /// </summary>
        public void SendPersonal(string guid, string title, string content, int[] bonusList = null)
        {
            if (bonusList == null)
            {
                MailComponentSystem.Post(Mail.Personal.Create(title, content)
                    .SetType(9), guid);
            }
            else
            {
                var bonus = BonusInfos.ToBonus(bonusList);
                MailComponentSystem.Post(Mail.Personal.Create(title, content)
                    .SetType(9)
                    .SetAttach(bonus, "管理员"), guid);
            }
        }
        /// <summary>
        /// Array form of SendPersonal; the whole guid array goes to a single Post call.
        /// </summary>
        public void SendPersonal(string[] guids, string title,string content,int[] bonusList = null)
        {
            if (bonusList == null)
            {
                MailComponentSystem.Post(Mail.Personal.Create(title, content)
                    .SetType(9), guids);
            }
            else
            {
                var bonus = BonusInfos.ToBonus(bonusList);
                MailComponentSystem.Post(Mail.Personal.Create(title, content)
                    .SetType(9)
                    .SetAttach(bonus, "管理员"), guids);
            }
        }


        /// <summary>
        /// The system overloads fix the role key to "sysrole" and forward to the general method.
        /// </summary>
        public ETTask ReadSystemMail(ExecutionContext context, long fromVersion = 0)
        {
            return ReadMail(context, "sysrole", fromVersion);
        }

        /// <summary>
        /// Reads mail entries after fromVersion and prints the range as fromVersion-result.Version.
        /// Keys are ordered by their value parsed as ulong, so "9" and "10" are placed by number
        /// rather than by text. A key that is not a non-negative integer makes ulong.Parse throw.
        /// When result.Datas is null, only the header prints.
        /// </summary>
        public async ETTask ReadMail(ExecutionContext context, string role, long fromVersion = 0)
        {
            var result = await MailComponentSystem.ReadRangeAsync(SingleEntity<MailComponent>.Instance, role, fromVersion);
            context.Print($"[{App.Name}-{App.DistId}-{role}] 读取邮件数据({fromVersion}-{result.Version})：");
            if (result.Datas != null)
            {
                var keys = result.Datas.Keys.ToArray();
                SortHelper.SortQ(keys, v => ulong.Parse(v), true);
                foreach (var key in keys)
                {
                    context.Print($"{key}=> {result.Datas[key]}");
                }
            }

        }

        
        public ETTask DeleteSystemMail(ExecutionContext context, string index)
        {
            return DeleteMail(context, "sysrole", index);
        }

        /// <summary>
        /// Awaits deletion of one mail index for the role, then prints the index; the message does
        /// not report whether an entry was found.
        /// </summary>
        public async ETTask DeleteMail(ExecutionContext context, string role, string index)
        {
            await MailComponentSystem.DeleteMailAsync(SingleEntity<MailComponent>.Instance, role, index);
            context.Print($"[{App.Name}-{App.DistId}-{role}] 删除邮件数据({index})");
        }

        public ETTask DeleteSystemMail(ExecutionContext context, string[] mails)
        {
            return DeleteMail(context, "sysrole", mails);
        }

        /// <summary>
        /// Deletes several indexes in one call and prints them joined with commas.
        /// </summary>
        public async ETTask DeleteMail(ExecutionContext context, string role, string[] mails)
        {
            await MailComponentSystem.DeleteMailAsync(SingleEntity<MailComponent>.Instance, role, mails);
            context.Print($"[{App.Name}-{App.DistId}-{role}] 删除邮件数据({string.Join(',',mails)})");
        }

        public ETTask DeleteSystemMailByTitle(ExecutionContext context, string title)
        {
            return DeleteMailByTitle(context, "sysrole", title);
        }

        /// <summary>
        /// Prints the count returned by DeleteMailByTitleAsync, which can be 0 when no title
        /// matched.
        /// </summary>
        public async ETTask DeleteMailByTitle(ExecutionContext context, string role, string title)
        {
            var count = await MailComponentSystem.DeleteMailByTitleAsync(SingleEntity<MailComponent>.Instance, role, title);
            context.Print($"[{App.Name}-{App.DistId}-{role}] 删除标题为 {title} 的邮件数据，共{count}封");
        }
        public ETTask ClearSystemMail(ExecutionContext context)
        {
            return ClearMail(context, "sysrole");
        }

        /// <summary>
        /// Awaits ClearAsync for the role key before printing, so the message appears only once the
        /// clear has finished.
        /// </summary>
        public async ETTask ClearMail(ExecutionContext context, string role)
        {
            await MailComponentSystem.ClearAsync(SingleEntity<MailComponent>.Instance, role);
            context.Print($"[{App.Name}-{App.DistId}-{role}] 清除邮件数据");
        }

        /// <summary>
        /// ChatComponentSystem.Clear is used in three forms here: no arguments for all chat data, a
        /// channel, and a channel with a type. ClearChatRole uses Remove with a guid instead.
        /// </summary>
        public void ClearChat(ExecutionContext context)
        {
            ChatComponentSystem.Clear(SingleComponent<ChatComponent>.Instance);
            context.Print($"[{App.Name}-{App.DistId}] 清空所有聊天数据");
        }

        public void ClearChatChannel(ExecutionContext context, int channel)
        {
            ChatComponentSystem.Clear(SingleComponent<ChatComponent>.Instance, channel);
            context.Print($"[{App.Name}-{App.DistId}] 清空聊天频道[{channel}]数据");
        }

        public void ClearChatType(ExecutionContext context, int channel, int type)
        {
            ChatComponentSystem.Clear(SingleComponent<ChatComponent>.Instance, channel, type);
            context.Print($"[{App.Name}-{App.DistId}] 清空聊天频道[{channel}-{type}]数据");
        }

        public void ClearChatRole(ExecutionContext context, string guid)
        {
            ChatComponentSystem.Remove(SingleComponent<ChatComponent>.Instance, guid);
            context.Print($"[{App.Name}-{App.DistId}] 清空指定玩家{guid}的聊天数据");
        }

        /// <summary>
        /// Moves the role to newAccount through LoginComponentSystem.CMD_ACCOUNT_TRANSFER inside
        /// RUN, labelled TransferUser. Both outcomes are printed; a failure includes ErrType's
        /// description of the result code.
        /// </summary>
        public async ETTask TransferUser(ExecutionContext context, string guid, string newAccount)
        {
           await RUN(context, guid, async r =>
            {
                var result = await LoginComponentSystem.CMD_ACCOUNT_TRANSFER(SingleComponent<LoginComponent>.Instance, r, new DData("account",newAccount));
                if (!ErrType.IsSuccess(result))
                {
                    context.Print($"[{App.Name}-{r.Name}-{r.Guid}] 角色转移至账号 {newAccount} 失败: {ErrType.GetErrorDesc(result)}");
                }
                else
                {
                    context.Print($"[{App.Name}-{r.Name}-{r.Guid}] 角色成功转移至账号 {newAccount}");
                }
            }, "TransferUser");
        }

        /// <summary>
        /// Registers one account per member returned by the rank query, named "top" plus the rank
        /// padded to three digits: rank 7 gives top007 and rank 999 gives top999. Registrations are
        /// awaited one at a time with a fixed password. num counts only those that returned a
        /// non-null guid, so the final line shows successes over members returned. A null member
        /// list prints nothing.
        /// </summary>
        public async ETTask CreateTop999(ExecutionContext context)
        {
            AssertG();

            var members = await Api.Rank.QueryMembersAsync(1001,1,999,0);

            if (members != null)
            {
                int num = 0;
                foreach (var member in members)
                {
                    var role = $"top{member.Rank:D3}";
                    var guid = await RoleSystem.RegisterAccount(role, "123456", member.Dist,member.Guid);

                    if (guid != null)
                    {
                        num++;
                    }
                }
                context.Print($"共生成{num}/{members.Length}个账号");
            }
        }

        /// <summary>
        /// Sets a district's state through AdminServerSystem and returns its result text. OpenDist
        /// passes 1 and ReadyDist passes 2, matching Open and Ready for the local process.
        /// </summary>
        public  ETTask<string> SetDistState(int distId,int state)
        {
            AssertM();
           
            return AdminServerSystem.SetDistState(SingleComponent<AdminServerComponent>.Instance,distId,state);
        }

        public  ETTask<string> OpenDist(int distId)
        {
          return  SetDistState(distId, 1);
        }
        public  ETTask<string> ReadyDist(int distId)
        {
            return SetDistState(distId, 2);
        }

        /// <summary>
        /// The manager commands from here on follow one pattern: check for ManagerServer, pack the
        /// arguments into a DData, then call WebAdminApi.Invoke with an opcode name. Batch forms
        /// send the array under the key "list" and use the opcode with a "Batch" suffix.
        /// </summary>
        public ETTask<string> EnableDist(int dist, bool enable = true)
        {
            AssertM();

            return WebAdminApi.Invoke("SetEnableDist", new DData("dist",dist, "active",enable));
        }

        public ETTask<string> EnableDist(int[] dists, bool enable = true)
        {
            AssertM();

            return WebAdminApi.Invoke("SetEnableDistBatch", new DData("list", dists, "active", enable));
        }

        public ETTask<string> SetMaxRegister(int dist,int num)
        {
            AssertM();

            return WebAdminApi.Invoke("SetMaxRegister", new DData("dist", dist, "num", num));
        }

        public ETTask<string> SetMaxRegister(int[] dists, int num)
        {
            AssertM();

            return WebAdminApi.Invoke("SetMaxRegisterBatch", new DData("list", dists, "num", num));
        }

        public ETTask<string> SetDistPriority(int dist,int priority)
        {
            AssertM();

            return WebAdminApi.Invoke("SetDistPriority", new DData("dist",dist,"value", priority));
        }

        public ETTask<string> SetDistPriority(int[] dists, int priority)
        {
            AssertM();

            return WebAdminApi.Invoke("SetDistPriorityBatch", new DData("list", dists, "value", priority));
        }

        /// <summary>
        /// Busy districts are given priority 1.
        /// </summary>
        public ETTask<string> SetDistBusy(int dist)
        {
            return SetDistPriority(dist, 1);
        }

        public ETTask<string> SetDistBusy(int[] dists)
        {
            return SetDistPriority(dists, 1);
        }

        /// <summary>
        /// Maps priority into the recommend range: a negative value becomes 0, otherwise 10 is
        /// added. The default 0 gives 10, 5 gives 15 and -3 gives 0, so recommended districts sit
        /// at 10 or above while SetDistBusy uses 1.
        /// </summary>
        public ETTask<string> SetDistRecommend(int dist,int priority = 0)
        {
            priority = priority < 0 ? 0 : priority + 10;
            return SetDistPriority(dist, priority);
        }

        public ETTask<string> SetDistRecommend(int[] dists, int priority = 0)
        {
            priority = priority < 0 ? 0 : priority + 10;
            return SetDistPriority(dists, priority);
        }

        /// <summary>
        /// Asks AdminServerSystem to reload the servers it manages; ReloadDist narrows this to
        /// distId, whose default is 0.
        /// </summary>
        public  ETTask<string> ReloadAll()
        {
            AssertM();
            return AdminServerSystem.Reload(SingleComponent<AdminServerComponent>.Instance);
        }

        public ETTask<string> ReloadDist(int distId = 0)
        {
            AssertM();
            return AdminServerSystem.ReloadDist(SingleComponent<AdminServerComponent>.Instance, distId);
        }

        /// <summary>
        /// Shuts down the managed servers first. Only after that call completes, and only when self
        /// is true, is this process shut down too; with self false, this process stays up.
        /// </summary>
        public async  ETTask ShutdownAll(bool self = true)
        {
            AssertM();

            await AdminServerSystem.Shutdown(SingleComponent<AdminServerComponent>.Instance);

            if (self)
            {
                await ServerStateComponentSystem.Shutdown(SingleComponent<ServerStateComponent>.Instance);
            }
        }

        public ETTask<string> ShutdownDist(int distId = 0)
        {
            AssertM();
            return AdminServerSystem.ShutdownDist(SingleComponent<AdminServerComponent>.Instance, distId);
        }

        /// <summary>
        /// The queries below return DData or text from ManagerServerSystem, giving the
        /// ManagerServer's view of districts and servers.
        /// </summary>
        public ETTask<DData> GetDisableDists()
        {
            AssertM();
            return ManagerServerSystem.GetDisableDists(SingleComponent<ManagerServerComponent>.Instance);
        }

        public ETTask<string> GetDistState(int dist)
        {
            AssertM();

            return ManagerServerSystem.GetDistState(SingleComponent<ManagerServerComponent>.Instance,dist);
        }

        public ETTask<DData> GetDistState(int[] dists)
        {
            AssertM();

            return ManagerServerSystem.GetDistState(SingleComponent<ManagerServerComponent>.Instance, dists);
        }

        public ETTask<DData> GetDistsOfState(int state)
        {
            AssertM();

            return ManagerServerSystem.GetDistsOfState(SingleComponent<ManagerServerComponent>.Instance, state);
        }

        public ETTask<DData> GetDistsNonState(int state)
        {
            AssertM();

            return ManagerServerSystem.GetDistsNonState(SingleComponent<ManagerServerComponent>.Instance, state);
        }

        public ETTask<DData> GetFailDists()
        {
            AssertM();
            return ManagerServerSystem.GetFailDists(SingleComponent<ManagerServerComponent>.Instance);
        }

        public ETTask<DData> GetFailServers()
        {
            AssertM();
            return ManagerServerSystem.GetFailServers(SingleComponent<ManagerServerComponent>.Instance);
        }
        /// <summary>
        /// Sends the horn text with "list" set to null, the same list value the builder overload of
        /// SendDistMail uses.
        /// </summary>
        public ETTask<string> SendDistHorn(string content)
        {
            AssertM();

            return WebAdminApi.Invoke("SendHornDistBatch", new DData("list", null, "content", content));
        }

        /// <summary>
        /// beginTime must be compact 14-digit text; it is converted to a long before sending.
        /// DData(5) is sized for the five keys set below, including "list" as null.
        /// </summary>
        public ETTask<string> AddHornTask(string content, string beginTime, int interval, int limit)
        {
            AssertM();

            DData data = new DData(5);
            data.Set("begin", DateMgr.Game.GetTime(beginTime, "yyyyMMddHHmmss"));
            data.Set("interval", interval);
            data.Set("limit", limit);
            data.Set("content", content);
            data.Set("list", null);
            return WebAdminApi.Invoke("AddHornTask", data);
        }

        public ETTask<string> DelHornTask(long id)
        {
            AssertM();

            return WebAdminApi.Invoke("DelHornTask", new DData("id",id));
        }

        /// <summary>
        /// Builds the localized maintenance text around time and schedules it. The argument order
        /// changes on the way through: times (default 6) becomes AddHornTask's limit, and interval
        /// (default 600) its interval.
        /// </summary>
        public ETTask<string> AddMaintainHornTask(string time, string startTime, int times = 6, int interval = 600)
        {
           var content = App.JoinLocalize("$Mail_MainNoticeContent", time);

            return AddHornTask(content, startTime, interval, times);
        }

        /// <summary>
        /// Sends the same localized maintenance text once, at once, through SendDistHorn.
        /// </summary>
        public ETTask<string> SendMaintainHorn(string time)
        {
            var content = App.JoinLocalize("$Mail_MainNoticeContent", time);
            return SendDistHorn(content);
        }

        /// <summary>
        /// The title is passed as the localization key itself, while the content is built with
        /// App.JoinLocalize around time. The mail is marked SetRoleCreated and SetKeepMailTime and
        /// sent through the builder overload, which sets "list" to null.
        /// </summary>
        public ETTask<string> SendMaintainMail(string time)
        {
            var title = "$Mail_MainNoticeTitle";
            var content = App.JoinLocalize("$Mail_MainNoticeContent", time);


          var builder  = WebAdminApi.CreateMail(title, content);
            builder.SetRoleCreated().SetKeepMailTime();

            return SendDistMail(builder);
        }
        /// <summary>
        /// Sends mail config id type to district 0 through SendDistMail(int).
        /// </summary>
        public ETTask<string> SendMaintainBonus(int type)
        {
            return SendDistMail(type);
        }

        /// <summary>
        /// Config-mail form: sends mail config id to one role in dist, default 0; the array form
        /// uses the batch opcode.
        /// </summary>
        public ETTask<string> SendRoleMail(string role, int id, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("SendMailRoleConfig",new DData("role",role, "id",id, "dist",dist));
        }


        public ETTask<string> SendRoleMail(string[] roles, int id, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("SendMailRoleConfigBatch", new DData("list", roles, "id", id, "dist", dist));
        }

        /// <summary>
        /// Text-only role mail. The attach forms below convert bonusList with BonusInfos.ToBonus
        /// and send it under "attach".
        /// </summary>
        public ETTask<string> SendRoleMail(string role, string title, string content, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("SendMailRoleMessage", new DData("role", role, "title", title, "content", content, "dist", dist));
        }

        public ETTask<string> SendRoleMail(string[] roles, string title, string content, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("SendMailRoleMessageBatch", new DData("list", roles, "title", title, "content", content, "dist", dist));
        }

        public ETTask<string> SendRoleMail(string role, string title, string content,int[] bonusList,int dist = 0)
        {
            AssertM();

            var bonus = BonusInfos.ToBonus(bonusList);

            return WebAdminApi.Invoke("SendMailRoleAttach", new DData("role", role, "title", title, "content", content, "attach", bonus, "dist", dist));
        }

        public ETTask<string> SendRoleMail(string[] roles, string title, string content, int[] bonusList, int dist = 0)
        {
            AssertM();

            var bonus = BonusInfos.ToBonus(bonusList);

            return WebAdminApi.Invoke("SendMailRoleAttachBatch", new DData("list", roles, "title", title, "content", content, "attach", bonus, "dist", dist));
        }

        /// <summary>
        /// Builds the payload key by key so that "time" and "attach" are included only when given.
        /// The opcode follows the bonus list: null or empty sends SendMailRoleMessage with no
        /// "attach" key, while one or more entries send SendMailRoleAttach. "dist" is set last in
        /// both cases.
        /// </summary>
        public ETTask<string> SendRoleMail(string role, string title, string content, string sendTime, int[] bonusList, int dist = 0)
        {
            AssertM();

            string opcode;
            var data = new DData();

            data.Set("role", role);
            data.Set("title", title);
            data.Set("content", content);
            // Empty or null sendTime leaves out "time" entirely instead of sending a converted
            // empty value.
            if (!string.IsNullOrEmpty(sendTime)) data.Set("time", DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));

            if(bonusList != null && bonusList.Length > 0)
            {
                var bonus = BonusInfos.ToBonus(bonusList);

                data.Set("attach", bonus);

                opcode = "SendMailRoleAttach";
            }
            else
            {
                opcode = "SendMailRoleMessage";
            }

            data.Set("dist", dist);

            return WebAdminApi.Invoke(opcode, data);
        }

        /// <summary>
        /// Batch version of the overload above: roles go under "list", and the opcodes gain the
        /// Batch suffix.
        /// </summary>
        public ETTask<string> SendRoleMail(string[] roles, string title, string content, string sendTime, int[] bonusList, int dist = 0)
        {
            AssertM();

            string opcode;
            var data = new DData();

            data.Set("list", roles);
            data.Set("title", title);
            data.Set("content", content);
            if (!string.IsNullOrEmpty(sendTime)) data.Set("time", DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));

            if (bonusList != null && bonusList.Length > 0)
            {
                var bonus = BonusInfos.ToBonus(bonusList);

                data.Set("attach", bonus);

                opcode = "SendMailRoleAttachBatch";
            }
            else
            {
                opcode = "SendMailRoleMessageBatch";
            }

            data.Set("dist", dist);

            return WebAdminApi.Invoke(opcode, data);
        }


        /// <summary>
        /// 发送充值信息
        /// </summary>
        /// <param name="role">玩家guid</param>
        /// <param name="name">渠道</param>
        /// <param name="sendTime">发送时间</param>
        /// <param name="bonusList">礼包ID</param>
        /// <param name="dist">分区</param>
        /// <returns></returns>
        public ETTask<string> SendRoleChargeMail(string role,string name, string sendTime, int[] bonusList, int dist = 0)
        {
            // Same payload and opcode choice as SendRoleMail with sendTime, except that title and
            // content come from ChargeConfig. The content is built from a fixed first argument and
            // the name parameter.
            AssertM();

            string opcode;
            var data = new DData();

            data.Set("role", role);
            data.Set("title", ChargeConfig.GetMailTitle());
            data.Set("content", ChargeConfig.GetMailContent("test123", name));
            
            if (!string.IsNullOrEmpty(sendTime)) data.Set("time", DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));

            if (bonusList != null && bonusList.Length > 0)
            {
                var bonus = BonusInfos.ToBonus(bonusList);

                data.Set("attach", bonus);

                opcode = "SendMailRoleAttach";
            }
            else
            {
                opcode = "SendMailRoleMessage";
            }

            data.Set("dist", dist);

            return WebAdminApi.Invoke(opcode, data);
        }

        /// <summary>
        /// Attaches the converted bonus list unconditionally and hands the builder to the private
        /// overload, which chooses the attach or message opcode from HasAttach.
        /// </summary>
        public  ETTask<string> SendDistMail(string title, string content, int[] bonusList)
        {
            AssertM();

            var bonus = BonusInfos.ToBonus(bonusList);

            var builder = WebAdminApi.CreateEveryoneMail(title, content).SetAttach(bonus);

            return SendDistMail(builder);
        }

        /// <summary>
        /// Single-district form: the private overload adds "dist" instead of "list".
        /// </summary>
        public ETTask<string> SendDistMail(int dist, string title, string content, int[] bonusList)
        {
            AssertM();

            var bonus = BonusInfos.ToBonus(bonusList);

            var builder = WebAdminApi.CreateEveryoneMail(title, content).SetAttach(bonus);

            return SendDistMail(dist,builder);
        }

        public ETTask<string> SendDistMail(int[] dists, string title, string content, int[] bonusList)
        {
            AssertM();

            var bonus = BonusInfos.ToBonus(bonusList);

            var builder = WebAdminApi.CreateEveryoneMail(title, content).SetAttach(bonus);

            return SendDistMail(dists, builder);
        }

        /// <summary>
        /// The send time and the attachment are both optional here. The send time is set only when
        /// text is given, and SetAttach is called only for a non-empty bonus list, so HasAttach in
        /// the private overload decides the opcode.
        /// </summary>
        public ETTask<string> SendDistMail(int dist, string title, string content, string sendTime, int[] bonusList)
        {
            AssertM();

            var builder = WebAdminApi.CreateEveryoneMail(title, content);

            if (!string.IsNullOrEmpty(sendTime)) builder = builder.SetSendTime(DateMgr.Game.GetTime(sendTime,"yyyyMMddHHmmss"));

            if (bonusList != null && bonusList.Length > 0)
            {
                var bonus = BonusInfos.ToBonus(bonusList);
                builder = builder.SetAttach(bonus);
            }

            return SendDistMail(dist,builder);
        }

        public ETTask<string> SendDistMail(int[] dists, string title, string content, string sendTime, int[] bonusList)
        {
            AssertM();

            var builder = WebAdminApi.CreateEveryoneMail(title, content);

            if (!string.IsNullOrEmpty(sendTime)) builder = builder.SetSendTime(DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));

            if (bonusList != null && bonusList.Length > 0)
            {
                var bonus = BonusInfos.ToBonus(bonusList);
                builder = builder.SetAttach(bonus);
            }

            return SendDistMail(dists, builder);
        }

        /// <summary>
        /// A lone id goes to district 0 through the two-argument overload.
        /// </summary>
        public ETTask<string> SendDistMail(int id)
        {
            return SendDistMail(0, id);
        }

        public ETTask<string> SendDistMail(int dist, int id)
        {
            AssertM();

            return WebAdminApi.Invoke("SendMailDistConfig", new DData("dist",dist, "id", id));
        }

        public ETTask<string> SendDistMail(int[] dists, int id)
        {
            AssertM();

            return WebAdminApi.Invoke("SendMailDistConfigBatch", new DData("list", dists, "id", id));
        }

        /// <summary>
        /// Same opcode as the overload without a time; "time" is added only when sendTime text is
        /// present.
        /// </summary>
        public ETTask<string> SendDistMail(int dist, int id, string sendTime)
        {
            AssertM();

            DData data = new DData();
            data.Set("dist", dist);
            data.Set("id", id);
            if (!string.IsNullOrEmpty(sendTime)) data.Set("time", DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));
            return WebAdminApi.Invoke("SendMailDistConfig", data);
        }

        public ETTask<string> SendDistMail(int[] dists, int id, string sendTime)
        {
            AssertM();

            DData data = new DData();
            data.Set("list", dists);
            data.Set("id", id);
            if (!string.IsNullOrEmpty(sendTime)) data.Set("time", DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));
            return WebAdminApi.Invoke("SendMailDistConfigBatch", data);
        }

        /// <summary>
        /// 发送所有游戏区跨服邮件
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        private ETTask<string> SendDistMail(WebAdminApi.MailBuilder builder)
        {
            // Exports the builder's data and sets "list" to null, then chooses between the message
            // and attach batch opcodes by HasAttach.
            AssertM();

            var data = builder.Export();
            data.Set("list", null);

            if (!builder.HasAttach())
            {
                return WebAdminApi.Invoke("SendMailDistMessageBatch", data);
            }
            else
            {
                return WebAdminApi.Invoke("SendMailDistAttachBatch", data);
            }
        }

        /// <summary>
        /// 发送指定游戏区跨服邮件
        /// </summary>
        /// <param name="dist"></param>
        /// <param name="builder"></param>
        /// <returns></returns>
        private ETTask<string> SendDistMail(int dist, WebAdminApi.MailBuilder builder)
        {
            // Sets "dist" on the exported data and uses the single-district opcodes, again split
            // by HasAttach.
            AssertM();

            var data = builder.Export();
            data.Set("dist", dist);

            if (!builder.HasAttach())
            {
                return WebAdminApi.Invoke("SendMailDistMessage", data);
            }
            else
            {
                return WebAdminApi.Invoke("SendMailDistAttach", data);
            }
        }

        /// <summary>
        /// 发送指定游戏区跨服邮件
        /// </summary>
        /// <param name="dists"></param>
        /// <param name="builder"></param>
        /// <returns></returns>
        private ETTask<string> SendDistMail(int[] dists, WebAdminApi.MailBuilder builder)
        {
            // Sets "list" to the district array and uses the batch opcodes.
            AssertM();

            var data = builder.Export();
            data.Set("list", dists);

            if (!builder.HasAttach())
            {
                return WebAdminApi.Invoke("SendMailDistMessageBatch", data);
            }
            else
            {
                return WebAdminApi.Invoke("SendMailDistAttachBatch", data);
            }
        }

        /// <summary>
        /// Starts one InternalGetRoleFile per role inside a MultiTask and awaits them together.
        /// Each failing call records its result in the shared failure DData under the role key, so
        /// a role listed twice keeps only the last failure. Returns the failure map as JSON when
        /// any role failed, otherwise a serialized success result.
        /// </summary>
        public async ETTask<string> GetRoleFile(ExecutionContext context, string[] roles, int dist = 0)
        {
            AssertM();
            var failure = new DData();
            using (var task = MultiTask.Create())
            {
                foreach (var role in roles)
                {
                    task.Add(InternalGetRoleFile(context, failure, role, dist));
                }

                await task.Run();
            }

            if (failure.Count > 0)
            {
                return Serializer.JsonText.Serialize(failure);
            }
            else
            {
                return Serializer.JsonText.Serialize(AdminResult.Success());
            }
        }

        /// <summary>
        /// Returns the failing result itself as JSON, or a serialized success result; the file is
        /// written inside InternalGetRoleFile.
        /// </summary>
        public async ETTask<string> GetRoleFile(ExecutionContext context, string role, int dist = 0)
        {
            AssertM();
            var result = await InternalGetRoleFile(context, role, dist);

            if (!AdminResult.IsSuccess(result))
            {
                return Serializer.JsonText.Serialize(result);
            }

            return Serializer.JsonText.Serialize(AdminResult.Success());
        }

        /// <summary>
        /// Adapter used by the batch form: successful results are dropped, and failed ones are
        /// stored by role.
        /// </summary>
        private async ETTask InternalGetRoleFile(ExecutionContext context, DData failure, string role, int dist)
        {
            var result = await InternalGetRoleFile(context, role, dist);
            if (!AdminResult.IsSuccess(result))
            {
                failure.Set(role, result);
            }
        }

        /// <summary>
        /// 下载角色数据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="role"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        private async ETTask<DData> InternalGetRoleFile(ExecutionContext context, string role, int dist)
        {
            // Fetches the role data from the web admin side. Only on success is the "data" part
            // written as indented JSON to the role's .txt file and the path printed. The raw
            // result is returned either way, so callers can test it with AdminResult.IsSuccess.
            var result = await WebAdminApi.Call("GetRoleFile", new DData("role", role, "dist", dist));
            if (AdminResult.IsSuccess(result))
            {
                var data = result.QueryData("data");
                var file = App.Options.GetRoleFile(role, ".txt");
                await System.IO.File.WriteAllTextAsync(file, ETModel.Serializer.JsonText.Serialize(data, true));
                context.Print($"Success export role({role}) data to {file}");
            }

            return result;
        }


        /// <summary>
        /// Name-based counterpart of the batch GetRoleFile: failures are keyed by the name rather
        /// than by a role id.
        /// </summary>
        public async ETTask<string> GetRoleFileByName(ExecutionContext context, int dist, string[] names)
        {
            AssertM();
            var failure = new DData();
            using (var task = MultiTask.Create())
            {
                foreach (var name in names)
                {
                    task.Add(InternalGetRoleFileByName(context, failure, name, dist));
                }

                await task.Run();
            }

            if (failure.Count > 0)
            {
                return Serializer.JsonText.Serialize(failure);
            }
            else
            {
                return Serializer.JsonText.Serialize(AdminResult.Success());
            }
        }

        public async ETTask<string> GetRoleFileByName(ExecutionContext context, int dist, string name)
        {
            AssertM();
            var result = await InternalGetRoleFileByName(context, name, dist);

            if (!AdminResult.IsSuccess(result))
            {
                return Serializer.JsonText.Serialize(result);
            }

            return Serializer.JsonText.Serialize(AdminResult.Success());
        }

        private async ETTask InternalGetRoleFileByName(ExecutionContext context, DData failure, string name, int dist)
        {
            var result = await InternalGetRoleFileByName(context, name, dist);
            if (!AdminResult.IsSuccess(result))
            {
                failure.Set(name, result);
            }
        }

        /// <summary>
        /// 下载角色数据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="name"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        private async ETTask<DData> InternalGetRoleFileByName(ExecutionContext context, string name, int dist)
        {
            // Same flow as InternalGetRoleFile, but with the GetRoleFileByName opcode; the file is
            // named after the name passed in.
            var result = await WebAdminApi.Call("GetRoleFileByName", new DData("role", name, "dist", dist));
            if (AdminResult.IsSuccess(result))
            {
                var data = result.QueryData("data");
                var file = App.Options.GetRoleFile(name, ".txt");
                await System.IO.File.WriteAllTextAsync(file, ETModel.Serializer.JsonText.Serialize(data, true));
                context.Print($"Success export role({name}) data to {file}");
            }

            return result;
        }

        public ETTask<string> GetRoleName(string role, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("GetRoleName", new DData("role", role, "dist", dist));
        }

        public ETTask<string> GetRoleName(string[] roles, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("GetRoleNameBatch", new DData("list", roles, "dist", dist));
        }

        public ETTask<string> SetRoleName(string role, string name,int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("SetRoleName", new DData("role", role, "name", name, "dist", dist));
        }

        public ETTask<string> GetRoleGuid(string role, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("GetRoleGuid", new DData("role", role, "dist", dist));
        }

        /// <summary>
        /// Sends fake money to one role, with name sent alongside the amount.
        /// </summary>
        public ETTask<string> SendFakeMoney(string role, int num, string name, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("SendFakeMoney", new DData("role",role, "num",num, "name", name, "dist", dist));
        }

        /// <summary>
        /// string text = "role:name:100+role:name:200+role:name:300"
        /// </summary>
        /// <param name="text"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        public ETTask<string> SendFakeMoney(string text, int dist = 0)
        {
            // Expects entries of the form role:name:num joined by '+'. Empty segments between '+'
            // signs are dropped and each field is trimmed, so "r1:n1:100 + r2 : n2:200" yields two
            // entries with nums 100 and 200. An entry with fewer than three non-empty fields
            // throws IndexOutOfRangeException, and a non-integer num makes int.Parse throw.
            var strs = text.Split('+', StringSplitOptions.RemoveEmptyEntries);
            var list = new DData[strs.Length];

            for (int i = 0; i < strs.Length; i++)
            {
                var ss = strs[i].Split(':',StringSplitOptions.RemoveEmptyEntries|StringSplitOptions.TrimEntries);
                // Fields are taken by position: first role, second name, third num.
                list[i] = new DData("role",ss[0], "name", ss[1], "num", int.Parse(ss[2]));
            }

            return WebAdminApi.Invoke("SendFakeMoneyBatch", new DData("list", list, "dist", dist));
        }

        /// <summary>
        /// White-list user calls take an optional memo and channel; a null channel is still sent,
        /// as a null value under "channel".
        /// </summary>
        public ETTask<string> AddWhiteUser(string account,string memo = "",string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("AddWhiteUser",new DData("account",account,"memo",memo,"channel",channel));
        }
        public ETTask<string> AddWhiteUserBatch(string[] accounts, string memo = "", string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("AddWhiteUserBatch", new DData("list", accounts, "memo", memo, "channel", channel));
        }

        public ETTask<string> DelWhiteUser(string account, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("DelWhiteUser", new DData("account", account, "channel", channel));
        }

        public ETTask<string> DelWhiteUserBatch(string[] accounts, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("DelWhiteUserBatch", new DData("list", accounts, "channel", channel));
        }

        /// <summary>
        /// Blacklist calls send the second parameter under the key "time", with -1 as its default,
        /// and reason defaults to an empty string.
        /// </summary>
        public ETTask<string> AddBlackUser(string account,string reason = "",int second = -1, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackUser", new DData("account", account, "reason",reason,"time",second, "channel", channel));
        }

        public ETTask<string> AddBlackUserBatch(string[] accounts, string reason = "", int second = -1, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackUserBatch", new DData("list", accounts, "reason", reason, "time", second, "channel", channel));
        }

        public ETTask<string> DelBlackUser(string account, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackUser", new DData("account", account, "channel", channel));
        }

        public ETTask<string> DelBlackUserBatch(string[] accounts, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackUserBatch", new DData("list", accounts, "channel", channel));
        }

        /// <summary>
        /// Chat-ban calls mirror the user blacklist calls, with their own opcodes and the same
        /// "time" default.
        /// </summary>
        public ETTask<string> AddBlackChat(string account, string reason = "", int second = -1, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackChat", new DData("account", account, "reason", reason, "time", second, "channel", channel));
        }

        public ETTask<string> AddBlackChatBatch(string[] accounts, string reason = "", int second = -1, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackChatBatch", new DData("list", accounts, "reason", reason, "time", second, "channel", channel));
        }

        public ETTask<string> DelBlackChat(string account, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackChat", new DData("account", account, "channel", channel));
        }

        public ETTask<string> DelBlackChatBatch(string[] accounts, string channel = null)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackChatBatch", new DData("list", accounts, "channel", channel));
        }

        /// <summary>
        /// Role-based forms address a role within dist, default 0, instead of an account and
        /// channel.
        /// </summary>
        public ETTask<string> AddBlackUserByRole(string role, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackUserByRole", new DData("role", role, "reason", reason, "time", second, "dist",dist));
        }

        public ETTask<string> AddBlackUserByRoleBatch(string[] roles, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackUserByRoleBatch", new DData("list", roles, "reason", reason, "time", second, "dist", dist));
        }

        public ETTask<string> DelBlackUserByRole(string role, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackUserByRole", new DData("role", role, "dist", dist));
        }

        public ETTask<string> DelBlackUserByRoleBatch(string[] roles, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackUserByRoleBatch", new DData("list", roles, "dist", dist));
        }

        public ETTask<string> AddBlackChatByRole(string role, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackChatByRole", new DData("role", role, "reason", reason, "time", second, "dist", dist));
        }

        public ETTask<string> AddBlackChatByRoleBatch(string[] roles, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackChatByRoleBatch", new DData("list", roles, "reason", reason, "time", second, "dist", dist));
        }

        public ETTask<string> DelBlackChatByRole(string role, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackChatByRole", new DData("role", role, "dist", dist));
        }

        public ETTask<string> DelBlackChatByRoleBatch(string[] roles, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackChatByRoleBatch", new DData("list", roles, "dist", dist));
        }

        /// <summary>
        /// AddBlackRole and AddBlackRoleChat act on the role itself, alongside the ByRole calls
        /// above that name a role to reach its account.
        /// </summary>
        public ETTask<string> AddBlackRole(string role, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackRole", new DData("role", role, "reason", reason, "time", second, "dist", dist));
        }

        public ETTask<string> AddBlackRoleBatch(string[] roles, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackRoleBatch", new DData("list", roles, "reason", reason, "time", second, "dist", dist));
        }

        public ETTask<string> DelBlackRole(string role, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackRole", new DData("role", role, "dist", dist));
        }

        public ETTask<string> DelBlackRoleBatch(string[] roles, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackRoleBatch", new DData("list", roles, "dist", dist));
        }

        public ETTask<string> AddBlackRoleChat(string role, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackRoleChat", new DData("role", role, "reason", reason, "time", second, "dist", dist));
        }

        public ETTask<string> AddBlackRoleChatBatch(string[] roles, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackRoleChatBatch", new DData("list", roles, "reason", reason, "time", second, "dist", dist));
        }

        public ETTask<string> DelBlackRoleChat(string role, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackRoleChat", new DData("role", role, "dist", dist));
        }

        public ETTask<string> DelBlackRoleChatBatch(string[] roles, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackRoleChatBatch", new DData("list", roles, "dist", dist));
        }


        /// <summary>
        /// IP lists: white entries take a memo, and black entries take a reason and a "time" value.
        /// The Clear calls send an empty DData.
        /// </summary>
        public ETTask<string> AddWhiteIp(string ip,string memo = "")
        {
            AssertM();

            return WebAdminApi.Invoke("AddWhiteIp", new DData("ip", ip, "memo", memo));
        }
        public ETTask<string> AddWhiteIpBatch(string[] ips, string memo = "")
        {
            AssertM();

            return WebAdminApi.Invoke("AddWhiteIpBatch", new DData("list", ips, "memo", memo));
        }

        public ETTask<string> DelWhiteIp(string ip)
        {
            AssertM();

            return WebAdminApi.Invoke("DelWhiteIp", new DData("ip", ip));
        }

        public ETTask<string> DelWhiteIpBatch(string[] ips)
        {
            AssertM();

            return WebAdminApi.Invoke("DelWhiteIpBatch", new DData("list", ips));
        }

        public ETTask<string> ClearWhiteIp()
        {
            AssertM();

            return WebAdminApi.Invoke("ClearWhiteIp", new DData());
        }

        /// <summary>
        /// Sends the maintenance tip text as "content".
        /// </summary>
        public ETTask<string> SetMaintainTips(string content)
        {
            AssertM();

            return WebAdminApi.Invoke("SetMaintainTips", new DData("content", content));
        }


        public ETTask<string> AddBlackIp(string ip,string reason = "",int second = -1)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackIp", new DData("ip", ip, "reason", reason, "time", second));
        }
        public ETTask<string> AddBlackIpBatch(string[] ips, string reason = "", int second = -1)
        {
            AssertM();

            return WebAdminApi.Invoke("AddBlackIpBatch", new DData("list", ips, "reason", reason, "time", second));
        }

        public ETTask<string> DelBlackIp(string ip)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackIp", new DData("ip", ip));
        }

        public ETTask<string> DelBlackIpBatch(string[] ips)
        {
            AssertM();

            return WebAdminApi.Invoke("DelBlackIpBatch", new DData("list", ips));
        }

        public ETTask<string> ClearBlackIp()
        {
            AssertM();

            return WebAdminApi.Invoke("ClearBlackIp", new DData());
        }


        /// <summary>
        /// Party edits address the party by id within dist, default 0.
        /// </summary>
        public ETTask<string> SetPartyName(string party, string name, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("SetPartyName", new DData("party",party,"name",name,"dist",dist));
        }

        public ETTask<string> SetPartyNotice(string party, string notice, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("SetPartyNotice", new DData("party", party, "notice", notice, "dist", dist));
        }

        public ETTask<string> SetPartySlogan(string party, string slogan, int dist = 0)
        {
            AssertM();

            return WebAdminApi.Invoke("SetPartySlogan", new DData("party", party, "slogan", slogan, "dist", dist));
        }


        /// <summary>
        /// Order commands send role and billNo; orderId is optional and is sent as null when
        /// omitted.
        /// </summary>
        public ETTask<string> RefundOrder(string role,string billNo,string orderId = null)
        {
            AssertM();

            return WebAdminApi.Invoke("RefundOrder", new DData("role",role,"billNo",billNo,"orderId",orderId));
        }

        public ETTask<string> RepayOrder(string role, string billNo, string orderId = null)
        {
            AssertM();

            return WebAdminApi.Invoke("RepayOrder", new DData("role", role, "billNo", billNo, "orderId", orderId));
        }

        /// <summary>
        /// The order queries send only the role and differ only by opcode.
        /// </summary>
        public ETTask<string> QueryOrderBuild(string role)
        {
            AssertM();

            return WebAdminApi.Invoke("QueryOrderBuild", new DData("role", role));
        }

        public ETTask<string> QueryOrderPaid(string role)
        {
            AssertM();

            return WebAdminApi.Invoke("QueryOrderPaid", new DData("role", role));
        }

        public ETTask<string> QueryOrderShipped(string role)
        {
            AssertM();

            return WebAdminApi.Invoke("QueryOrderShipped", new DData("role", role));
        }

        public ETTask<string> QueryOrderRefund(string role)
        {
            AssertM();

            return WebAdminApi.Invoke("QueryOrderRefund", new DData("role", role));
        }

        public ETTask<string> QueryOrderConsumed(string role)
        {
            AssertM();

            return WebAdminApi.Invoke("QueryOrderConsumed", new DData("role", role));
        }


      

        #region Rank


        /// <summary>
        /// Rank commands begin with the same guard: the rank type must exist in RankConfigCategory,
        /// and a rank whose config IsDist must be handled on a GameServer. Here the returned
        /// deletion flag is printed with the rank date in compact form; the default rankDate 0
        /// prints as FormatTime of 0.
        /// </summary>
        public async ETTask RankDelete(ExecutionContext context, int type, int subType, string guid, long rankDate = 0)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }

            if (config.IsDist && !AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
                context.Print($"指定排行类型 [{config.Name}-{config.Id}] 为本服排行，必须在游戏服操作");
                return;
            }

            var flag = await Api.Rank.DeleteAsync(type, subType, guid, rankDate);
            context.Print($"[{App.Name}]删除指定玩家的[{guid}]排行[{config.Name}-{config.Id}-{subType}-{FormatTime(rankDate)}]记录({flag})");
        }

        /// <summary>
        /// These overloads default subType to 0, and the string forms parse the date with Time, so
        /// all four variants reach the worker above.
        /// </summary>
        public ETTask RankDelete(ExecutionContext context, int type,string guid, long rankDate = 0)
        {
            return RankDelete(context, type, 0, guid, rankDate);
        }
        public ETTask RankDelete(ExecutionContext context, int type, int subType, string guid, string rankDate)
        {
            return RankDelete(context, type, subType, guid, Time(rankDate));
        }

        public ETTask RankDelete(ExecutionContext context, int type, string guid, string rankDate)
        {
            return RankDelete(context, type, 0, guid, Time(rankDate));
        }




        /// <summary>
        /// Truncates the rank to capacity records and prints the number TruncateAsync returns next
        /// to the requested capacity.
        /// </summary>
        public async ETTask RankTruncate(ExecutionContext context, int type, int subType, int capacity, long rankDate)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }
            if (config.IsDist && !AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
                context.Print($"指定排行类型 [{config.Name}-{config.Id}] 为本服排行，必须在游戏服操作");
                return;
            }

            var num = await Api.Rank.TruncateAsync(type, subType, capacity, rankDate);
            context.Print($"[{App.Name}]截断排行[{config.Name}-{config.Id}-{subType}-{FormatTime(rankDate)}]记录为{capacity}条({num})");
        }

        public ETTask RankTruncate(ExecutionContext context, int type, int capacity, long rankDate)
        {
            return RankTruncate(context, type, 0, capacity, rankDate);
        }
        public ETTask RankTruncate(ExecutionContext context, int type, int subType, int capacity, string rankDate)
        {
            return RankTruncate(context, type, subType, capacity, Time(rankDate));
        }

        public ETTask RankTruncate(ExecutionContext context, int type, int capacity, string rankDate)
        {
            return RankTruncate(context, type, 0, capacity, Time(rankDate));
        }


        /// <summary>
        /// Drops a whole rank for the given subType and date, printing the returned count.
        /// </summary>
        public async ETTask RankDrop(ExecutionContext context, int type, int subType, long rankDate)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }
            if (config.IsDist && !AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
                context.Print($"指定排行类型 [{config.Name}-{config.Id}] 为本服排行，必须在游戏服操作");
                return;
            }

            var num = await Api.Rank.DropAsync(type, subType, rankDate);
            context.Print($"[{App.Name}]删除排行[{config.Name}-{config.Id}-{subType}-{FormatTime(rankDate)}]记录({num})");
        }

        public ETTask RankDrop(ExecutionContext context, int type, long rankDate)
        {
            return RankDrop(context, type, 0, rankDate);
        }
        public ETTask RankDrop(ExecutionContext context, int type, int subType, string rankDate)
        {
            return RankDrop(context, type, subType, Time(rankDate));
        }

        public ETTask RankDrop(ExecutionContext context, int type, string rankDate)
        {
            return RankDrop(context, type, 0, Time(rankDate));
        }



        /// <summary>
        /// Returns 0 when a guard rejects the request; the printed message is the only sign of that
        /// rejection.
        /// </summary>
        public async ETTask<int> RankQueryCount(ExecutionContext context, int type, int subType, long rankDate = 0)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return 0;
            }
            if (config.IsDist && !AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
                context.Print($"指定排行类型 [{config.Name}-{config.Id}] 为本服排行，必须在游戏服操作");
                return 0;
            }

            return await Api.Rank.CountAsync(type, subType, rankDate);
        }

        public ETTask<int> RankQueryCount(ExecutionContext context, int type, long rankDate = 0)
        {
            return RankQueryCount(context, type, 0, rankDate);
        }

        public ETTask<int> RankQueryCount(ExecutionContext context, int type, int subType, string rankDate)
        {
            return RankQueryCount(context, type, subType, Time(rankDate));
        }

        public ETTask<int> RankQueryCount(ExecutionContext context, int type, string rankDate)
        {
            return RankQueryCount(context, type, 0, Time(rankDate));
        }



        /// <summary>
        /// Also returns 0 when a guard rejects the request, with the reason printed.
        /// </summary>
        public async ETTask<int> RankQueryIndex(ExecutionContext context, int type, int subType, string guid, long rankDate = 0)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return 0;
            }
            if (config.IsDist && !AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
                context.Print($"指定排行类型 [{config.Name}-{config.Id}] 为本服排行，必须在游戏服操作");
                return 0;
            }

            return await Api.Rank.QueryIndexAsync(type, subType, guid, rankDate);
        }
        public ETTask<int> RankQueryIndex(ExecutionContext context, int type, string guid, long rankDate = 0)
        {
            return RankQueryIndex(context, type, 0, guid, rankDate);
        }
        public ETTask<int> RankQueryIndex(ExecutionContext context, int type, int subType, string guid, string rankDate)
        {
            return RankQueryIndex(context, type, subType, guid, Time(rankDate));
        }
        public ETTask<int> RankQueryIndex(ExecutionContext context, int type, string guid, string rankDate)
        {
            return RankQueryIndex(context, type, 0, guid, Time(rankDate));
        }



        /// <summary>
        /// Passes true as the last argument to QueryAsync and casts with as. Any result that is not
        /// a RankMember, including null, is reported as not ranked. Score uses N0 grouping, so
        /// 1234567 prints as 1,234,567 under an English culture.
        /// </summary>
        public async ETTask RankQuery(ExecutionContext context, int type, int subType, string guid, long rankDate = 0)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }
            if (config.IsDist && !AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
                context.Print($"指定排行类型 [{config.Name}-{config.Id}] 为本服排行，必须在游戏服操作");
                return;
            }

            var record = await Api.Rank.QueryAsync(type, subType, guid, rankDate,true) as RankMember;
            if (record == null)
            {
                context.Print($"玩家 [{guid}] 在排行 [{config.Name}-{config.Id}] 暂未上榜");
            }
            else
            {
                context.Print($"玩家 [{guid}-{record.Name}] 在排行 [{config.Name}-{config.Id}-{subType}-{FormatTime(rankDate)}] 的排名为第{record.Rank}名，积分为{record.Score:N0}");
            }
        }

        public ETTask RankQuery(ExecutionContext context, int type, string guid, long rankDate = 0)
        {
            return RankQuery(context, type, 0, guid, rankDate);
        }

        public ETTask RankQuery(ExecutionContext context, int type, int subType, string guid, string rankDate)
        {
            return RankQuery(context, type, subType, guid, Time(rankDate));
        }

        public ETTask RankQuery(ExecutionContext context, int type, string guid, string rankDate)
        {
            return RankQuery(context, type, 0, guid, Time(rankDate));
        }




        /// <summary>
        /// A null member list means no records. Otherwise the header names the requested count even
        /// if fewer members come back, followed by one line per member.
        /// </summary>
        public async ETTask RankQueryTop(ExecutionContext context, int type, int subType, int count, long rankDate = 0)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }
            if (config.IsDist && !AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
                context.Print($"指定排行类型 [{config.Name}-{config.Id}] 为本服排行，必须在游戏服操作");
                return;
            }

            var members = await Api.Rank.QueryTopMembersAsync(type, subType, count, rankDate);
            if (members == null)
            {
                context.Print($"指定排行 [{config.Name}-{config.Id}-{subType}-{FormatTime(rankDate)}] 暂无玩家上榜记录");
                return;
            }

            context.Print($"指定排行 [{config.Name}-{config.Id}-{subType}-{FormatTime(rankDate)}] 的前{count}排名如下");
            foreach (var member in members)
            {
                context.Print($"[{member.Rank}] {member.Guid}-{member.Name} {member.Score:N0}");
            }
        }

        public ETTask RankQueryTop(ExecutionContext context, int type, int count, long rankDate = 0)
        {
            return RankQueryTop(context, type, 0, count, rankDate);
        }

        public ETTask RankQueryTop(ExecutionContext context, int type, int subType, int count, string rankDate)
        {
            return RankQueryTop(context, type, subType, count, Time(rankDate));
        }

        public ETTask RankQueryTop(ExecutionContext context, int type, int count, string rankDate)
        {
            return RankQueryTop(context, type, 0, count, Time(rankDate));
        }


        /// <summary>
        /// Rebuilds a rank by reading its own top records and passing them back through
        /// TryInsertAsync. If the first read returns null, nothing is inserted or printed.
        /// </summary>
        public async ETTask RankRepair(ExecutionContext context, int type, int subType, long rankDate)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }
            if (config.IsDist && !AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
                context.Print($"指定排行类型 [{config.Name}-{config.Id}] 为本服排行，必须在游戏服操作");
                return;
            }

            var size = 1000;

            Dictionary<string, long> map = null;
            RankRecord[] records;
            // Top records are read with a doubling size, starting at 1000, until a read comes
            // back short. The map is keyed by guid, so a record returned more than once keeps a
            // single entry with the last score seen.
            do
            {
                // Loop trace: size 1000 reads up to 1000 records and then becomes 2000. If 1000
                // came back, 1000 >= 2000/2, so the next pass reads 2000. If that pass returns
                // 1500, size is now 4000 and 1500 < 2000, which ends the loop. Each pass rereads
                // from the top, so records repeat between passes.
                records = await Api.Rank.QueryTopRecordsAsync(type, subType, size, rankDate);
                size *= 2;
                if (records != null)
                {
                    if (map == null)
                    {
                        map = new Dictionary<string, long>(records.Length);
                    }

                    foreach (var record in records)
                    {
                        // The stored value is Score reinterpreted as unsigned and shifted right by
                        // 30 bits, which drops the low 30 bits: a Score of (3 << 30) + 5 is stored
                        // as 3.
                        map[record.Guid] = (long)((ulong)record.Score >> 30);
                    }
                }
            } while (records != null && records.Length >= size / 2);

            if (map != null)
            {
                await Api.Rank.TryInsertAsync(type, subType, map, rankDate);

                context.Print($"完成排行 [{config.Name}-{type}-{subType}] 修复，共 {map.Count} 条数据");
            }
        }

        public ETTask RankRepair(ExecutionContext context, int type, int subType, string rankDate)
        {
            return RankRepair(context, type, subType, Time(rankDate));
        }


        /// <summary>
        /// The allowed process type follows the config: zone ranks must run on a CrossServer,
        /// district ranks on a GameServer, and any other type is refused. IsZone is tested first,
        /// so a config flagged both ways is treated as a zone rank. Start and end messages bracket
        /// the awaited BalanceRankAsync call.
        /// </summary>
        public async ETTask RankBalance(ExecutionContext context, int type, int subType, long rankDate, long bonusTime,int balanceType = 0)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }

            string desc = null;

            if (config.IsZone)
            {
                desc = "跨服";
                if (!AppTypeHelper.Is(App.AppType, AppType.CrossServer))
                {
                    context.Print($"指定排行类型 [{config.Name}-{config.Id}] 不是{desc}排行");
                    return;
                }
            }
            else if (config.IsDist)
            {
                desc = "本服";
                if (!AppTypeHelper.Is(App.AppType, AppType.GameServer))
                {
                    context.Print($"指定排行类型 [{config.Name}-{config.Id}] 不是{desc}排行");
                    return;
                }
            }
            else
            {
                context.Print("不支持结算该排行类型");
                return;
            }

            context.Print($"[{App.Name}]通知结算{desc}排行[{config.Name}-{config.Id}-{subType}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");

            await Api.Rank.BalanceRankAsync(type, subType, rankDate, bonusTime,balanceType);

            context.Print($"[{App.Name}]完成结算{desc}排行[{config.Name}-{config.Id}-{subType}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");
        }

        /// <summary>
        /// String form: both times are parsed with Time before balancing.
        /// </summary>
        public ETTask RankBalance(ExecutionContext context, int type, int subType, string rankDate, string bonusTime, int balanceType = 0)
        {
            return RankBalance(context, type, subType, Time(rankDate), Time(bonusTime), balanceType);
        }


        /// <summary>
        /// Balances a zone rank for one district. The district must be known to
        /// App.Config.CrossServer, and unlike RankBalance no app-type check is made.
        /// </summary>
        public async ETTask RankBalanceTo(ExecutionContext context, int distId, int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }

            if (!config.IsZone)
            {
                context.Print($"指定排行类型 [{config.Name}-{config.Id}] 不是跨服排行");
                return;
            }

            var game = App.Config.CrossServer.GetDist(distId);
            if (game == null)
            {
                context.Print($"指定游戏服 [{distId}] 不存在");
                return;
            }
            context.Print($"通知区组[{game.Name}-{distId}]结算跨服排行[{config.Name}-{config.Id}-{subType}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");
            await Api.Rank.BalanceRankToAsync(distId, type, subType, rankDate, bonusTime, balanceType);
            context.Print($"完成区组[{game.Name}-{distId}]结算跨服排行[{config.Name}-{config.Id}-{subType}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");
        }
        public ETTask RankBalanceTo(ExecutionContext context, int distId, int type, int subType, string rankDate, string bonusTime, int balanceType = 0)
        {
            return RankBalanceTo(context, distId, type, subType, Time(rankDate), Time(bonusTime), balanceType);
        }



        /// <summary>
        /// Checks the district before the rank type and accepts any existing rank type, with no
        /// IsDist or IsZone test.
        /// </summary>
        public async ETTask RankBalanceDist(ExecutionContext context, int distId, int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
        {
            var game = App.Config.CrossServer.GetDist(distId);
            if (game == null)
            {
                context.Print($"指定游戏服 [{distId}] 不存在");
                return;
            }

            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }

            context.Print($"通知区组[{game.Name}-{distId}]结算本服排行[{config.Name}-{config.Id}-{subType}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");
            await Api.Rank.BalanceDistRankAsync(distId, type, subType, rankDate, bonusTime, balanceType);
            context.Print($"完成区组[{game.Name}-{distId}]结算本服排行[{config.Name}-{config.Id}-{subType}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");
        }

        public ETTask RankBalanceDist(ExecutionContext context, int distId, int type, int subType, string rankDate, string bonusTime, int balanceType = 0)
        {
            return RankBalanceDist(context, distId, type, subType, Time(rankDate), Time(bonusTime), balanceType);
        }

        /// <summary>
        /// Notifies the districts together through BalanceDistsRankAsync; only the rank type's
        /// existence is checked.
        /// </summary>
        public async ETTask RankBalanceDists(ExecutionContext context, int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
        {
            var config = RankConfigCategory.Instance.Get(type);
            if (config == null)
            {
                context.Print($"指定排行类型 [{type}] 不存在");
                return;
            }

            context.Print($"通知结算本服排行[{config.Name}-{config.Id}-{subType}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");
            await Api.Rank.BalanceDistsRankAsync(type, subType, rankDate, bonusTime,balanceType);
            context.Print($"完成结算本服排行[{config.Name}-{config.Id}-{subType}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");
        }


        public ETTask RankBalanceDists(ExecutionContext context, int type, int subType, string rankDate, string bonusTime, int balanceType = 0)
        {
            return RankBalanceDists(context, type, subType, Time(rankDate), Time(bonusTime), balanceType);
        }
        #endregion Rank

        #region Theme

        /// <summary>
        /// Theme balancing is allowed only on a CrossServer and only when the theme's RankType is a
        /// zone rank. The shorter overloads pass a threshold of 0.
        /// </summary>
        public async  ETTask RankBalanceTheme(ExecutionContext context,int themeId, long rankDate, long bonusTime, int threshold)
        {
            var config = ThemesConfigCategory.Instance.Get(themeId);
            if (config == null)
            {
                context.Print($"指定活动类型 [{themeId}] 不存在");
                return;
            }

            if (!AppTypeHelper.Is(App.AppType, AppType.CrossServer) || !RankConfig.IsZoneRank(config.Theme.RankType))
            {
                context.Print($"活动[{themeId}-{config.Name}]排行结算仅支持战区结算");
                return;
            }

            await ZoneThemeComponentSystem.BalanceRank(SingleComponent<ZoneThemeComponent>.Instance,themeId, rankDate, bonusTime,threshold);

            context.Print($"完成结算活动排行[{config.Id}-{config.Name}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");
        }

        public ETTask RankBalanceTheme(ExecutionContext context, int themeId, long rankDate, long bonusTime)
        {
            return RankBalanceTheme(context, themeId,  rankDate, bonusTime,0);
        }

        public ETTask RankBalanceTheme(ExecutionContext context, int themeId, string rankDate, string bonusTime, int threshold)
        {
            return RankBalanceTheme(context, themeId, Time(rankDate), Time(bonusTime),threshold);
        }

        public ETTask RankBalanceTheme(ExecutionContext context, int themeId, string rankDate, string bonusTime)
        {
            return RankBalanceTheme(context, themeId, Time(rankDate), Time(bonusTime),0);
        }


        /// <summary>
        /// District-targeted form: the district is checked first, then the theme, then the same
        /// cross-server and zone-rank requirement.
        /// </summary>
        public async  ETTask RankBalanceThemeTo(ExecutionContext context, int distId, int themeId, long rankDate, long bonusTime,int threshold)
        {
            var game = App.Config.CrossServer.GetDist(distId);
            if (game == null)
            {
                context.Print($"指定游戏服 [{distId}] 不存在");
                return;
            }

            var config = ThemesConfigCategory.Instance.Get(themeId);
            if (config == null)
            {
                context.Print($"指定活动类型 [{themeId}] 不存在");
                return;
            }

            if (!AppTypeHelper.Is(App.AppType, AppType.CrossServer) || !RankConfig.IsZoneRank(config.Theme.RankType))
            {
                context.Print($"活动[{themeId}-{config.Name}]排行结算仅支持战区结算");
                return;
            }

            await ZoneThemeComponentSystem.BalanceRank(SingleComponent<ZoneThemeComponent>.Instance, distId, themeId, rankDate, bonusTime,threshold);

            context.Print($"完成结算指定区组[{game.Name}-{distId}]活动排行[{config.Id}-{config.Name}]奖励[{FormatTime(rankDate)}-{FormatTime(bonusTime)}]");
        }


        public ETTask RankBalanceThemeTo(ExecutionContext context, int distId, int themeId, long rankDate, long bonusTime)
        {
            return RankBalanceThemeTo(context, distId, themeId, rankDate, bonusTime,0);
        }

        public ETTask RankBalanceThemeTo(ExecutionContext context, int distId, int themeId, string rankDate, string bonusTime,int threshold)
        {
            return RankBalanceThemeTo(context, distId, themeId, Time(rankDate), Time(bonusTime),threshold);
        }

        public ETTask RankBalanceThemeTo(ExecutionContext context, int distId, int themeId, string rankDate, string bonusTime)
        {
            return RankBalanceThemeTo(context, distId, themeId, Time(rankDate), Time(bonusTime),0);
        }

        #endregion

        #region Example

        /// <summary>
        /// Shows how command arguments bind to parameter types: a string, a long, an int, and an
        /// optional bool that is true when omitted.
        /// </summary>
        public  void Example(ExecutionContext context,string @string,long @long,int @int,bool @bool = true)
        {
            context.Print($"This is a {nameof(Example)}, with args: {@string}, {@long}, {@int}, {@bool}");
        }

        /// <summary>
        /// Prints an int array and, below, a DData through context.Print's overloads for those
        /// types.
        /// </summary>
        public void ExampleArray(ExecutionContext context, int[] array)
        {
            context.Print("This is a ExampleArray, with args:");
            context.Print(array);
        }

        public void ExampleDData(ExecutionContext context,DData data)
        {
            context.Print("This is a ExampleDData, with args:");
            context.Print(data);
        }
        #endregion

        /// <summary>
        /// Copies one source role onto freshly registered accounts. The count is checked before
        /// AssertG. copyName is tried as a name and otherwise used directly as a guid, and the
        /// source is loaded with GetOrLoad before any account is created.
        /// </summary>
        public async  ETTask CopyPlayer(ExecutionContext context, int num, string copyName,string prefix = "sa")
        {
            if (num <= 0)
            {
                context.Print("请填写数量");
                return;
            }
            AssertG();

            // accounts and roles are filled by the concurrent registrations; as sets, they hold
            // each successful account and role once.
            HashSet<string> accounts = new HashSet<string>();

            var guid = await NameComponentSystem.GetGuidByName(SingleComponent<NameComponent>.Instance, copyName);

            if (guid == null)
            {
                guid = copyName;
            }

            var player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(RadixHelper.UID(guid));

            if (player == null)
            {
                context.Print("Can't find role with guid " + copyName);
                return;
            }
            HashSet<string> roles = new HashSet<string>();

            // At most five rounds run, and each asks only for the shortfall. With num 10, a first
            // round that registers 8 leaves a surplus of 2 for the second round; once the surplus
            // reaches 0, the loop ends early.
            for (int i = 0; i < 5; i++)
            {
                var surplus = num - accounts.Count;
                if (surplus <= 0)
                {
                    break;
                }

                await RegisterAccount(accounts, roles, surplus, prefix);
            }

            var count = accounts.Count;
            if (count > 0)
            {
                int index = 0;
                // One name value is requested per created account, and each copy takes the next
                // value in the order the roles set is enumerated, producing names of the form
                // "指挥官" plus that value.
                var values = NameComponentSystem.GetValues(SingleComponent<NameComponent>.Instance,count);
                using (var task = MultiTask.Create())
                {
                    foreach (var role in roles)
                    {
                        string name = $"指挥官{values[index++]}";
                        task.Add( RoleSystem.CopyRole(player, role,name));
                    }

                    // The CopyRole calls run together and are all awaited before the source player
                    // is offered for recycling with RecycleIfInactive(false).
                    await task.Run();
                }

                player.RecycleIfInactive(false);
            }


            if (accounts.Count > 0)
            {
                // The account list is written one per line to a file whose name carries the
                // current time, and only when at least one account was created.
                var file = App.Options.GetAccountFile("super_" + DateMgr.Game.NowFormat + ".txt", ".txt");
                await File.WriteAllTextAsync(file, string.Join('\n', accounts));
                context.Print($"成功生成{accounts.Count}个高级账号，输出路径：{file}");
            }
        }

        /// <summary>
        /// Launches num registrations at once, each with prefix plus a random number drawn between
        /// 100000 and 999999. An account that fails to register is not added, and the caller's next
        /// round asks for the difference.
        /// </summary>
        async ETTask RegisterAccount(HashSet<string> accounts, HashSet<string> roles, int num, string prefix)
        {
            using (var task = MultiTask.Create())
            {
                for (int i = 0; i < num; i++)
                {
                    string account = $"{prefix}{RandomX.I.Select(100000, 999999)}";
                    task.Add(RegisterAccount(accounts, roles, account));
                }


                await task.Run();
            }
        }

        /// <summary>
        /// Adds to both sets only when RegisterAccount returns a role.
        /// </summary>
        async ETTask RegisterAccount( HashSet<string> accounts, HashSet<string> roles,string account)
        {
            var role = await RoleSystem.RegisterAccount(account, "123456");

            if (role != null)
            {
                accounts.Add(account);
                roles.Add(role);
            }
        }


        /// <summary>
        /// Loads the battle record list for battleType and group. It then fetches each record in
        /// the "p" array with power true and each in the "t" array with power false, and writes
        /// them all to one JSON file in the Error folder under the log path.
        /// </summary>
        public  async ETTask ExportBattleRecord(ExecutionContext context,int battleType,long group)
        {
            AssertG();

            // The load request stores both values as int, while the per-record queries below keep
            // group as the original long.
            var data = new DData
            {
                ["type"] = (int)(battleType),
                ["group"] = (int)(group)
            };

            var list = await BattleRecordSystem.CMD_LOAD_BATTLE_RECORD(SingleComponent<BattleRecordComponent>.Instance, data);
            if (list != null && list.Count > 0)
            {

                var findData = new DData
                {
                    ["type"] = battleType,
                    ["group"] = group
                };

                var allData = new DData();

                // indx runs on across both arrays: two "p" records and three "t" records are
                // stored under keys "1" to "5". A null query result is skipped without using up an
                // index.
                var indx = 1;
                var array = list.QueryDataArray("p");
                if (array != null)
                {
                    foreach (var item in array)
                    {
                        var id = item.QueryString("id");
                        findData["id"] = id;
                        findData["power"] = true;
                        var temp = await BattleRecordSystem.CMD_QUERY_BATTLE_RECORD(
                            SingleComponent<BattleRecordComponent>.Instance, null, findData);
                        if (temp != null)
                        {
                            DData battle;
                            // A record carries its battle either as DData under "d" or as bytes
                            // under "b", which DData.FromBytes decodes. When neither is present,
                            // the entry is stored as null.
                            if (temp.ContainsKey("d"))
                            {
                                battle = temp.QueryData("d");
                            }
                            else
                            {
                                var bytes = temp.QueryByteArray("b", false);
                                battle = bytes == null ? null : DData.FromBytes(bytes);
                            }
                            var log = battle?.QueryData("r");
                            // The "stat" section of the battle's "r" data is removed before
                            // export; the null-conditional calls leave a battle without "r"
                            // unchanged.
                            log?.Remove("stat");
                            allData.SetData(indx.ToString(), battle);
                            indx++;
                        }
                    }
                }

                array = list.QueryDataArray("t");
                if (array != null)
                {
                    foreach (var item in array)
                    {
                        var id = item.QueryString("id");
                        findData["id"] = id;
                        findData["power"] = false;
                        var temp = await BattleRecordSystem.CMD_QUERY_BATTLE_RECORD(
                            SingleComponent<BattleRecordComponent>.Instance, null, findData);
                        if (temp != null)
                        {
                            DData battle;
                            if (temp.ContainsKey("d"))
                            {
                                battle = temp.QueryData("d");
                            }
                            else
                            {
                                var bytes = temp.QueryByteArray("b", false);
                                battle = bytes == null ? null : DData.FromBytes(bytes);
                            }
                            var log = battle?.QueryData("r");
                            log?.Remove("stat");
                            allData.SetData(indx.ToString(), battle);
                            indx++;
                        }
                    }
                }

                // The Error directory is created when missing, so the later WriteAllTextAsync has
                // a folder to write into.
                var dir = App.Options.GetLogFile("Error");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                var file = App.Options.GetLogFile($"Error/BattleRecord_{battleType}-{group}_{DateMgr.Game.NowFormat}.txt");
                
                await File.WriteAllTextAsync(file, Serializer.JsonText.Serialize(allData, true));
                context.Print($"Success export battleRecord data to {file}");
            }
        }
        /// <summary>
        /// gm.ExportPlayerBattleRecord 1 11 &lt;guid&gt;
        /// </summary>
        /// <param name="context"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public async  ETTask ExportPlayerBattleRecord(ExecutionContext context, int battleType, string logType,string guid)
        {
            // Loads the player's log records of logType. For each entry in their "data" section,
            // it fetches the battle whose id sits in the entry's "p5" field, using the guid's UID
            // as group and power false.
            AssertG();
          
            var list = await LogRecordComponentSystem.LoadRecordsByGuid(SingleComponent<LogRecordComponent>.Instance, guid, logType);
            if (list != null && list.Count > 0)
            {
                var findData = new DData
                {
                    ["type"] = battleType,
                    ["group"] = RadixHelper.UID(guid)
                };

                var allData = new DData();
                var data = list.QueryData("data");
                if (data != null)
                {
                    foreach (var kv in data)
                    {
                        var temp = kv.Value as DData;
                        var id = temp.QueryString("p5");
                        findData["id"] = id;
                        findData["power"] = false;
                        
                        var result = await BattleRecordSystem.CMD_QUERY_BATTLE_RECORD(
                            SingleComponent<BattleRecordComponent>.Instance, null, findData);
                        if (result != null)
                        {
                            DData battle;
                            if (result.ContainsKey("d"))
                            {
                                battle = result.QueryData("d");
                            }
                            else
                            {
                                var bytes = result.QueryByteArray("b", false);
                                battle = bytes == null ? null : DData.FromBytes(bytes);
                            }
                            var log = battle?.QueryData("r");
                            log?.Remove("stat");
                            // Both "stat" and "LadderInfo" are stripped from the battle log. The
                            // original log entry is attached as "baseLog", so the export keeps the
                            // record that pointed to the battle.
                            log?.Remove("LadderInfo");
                            battle.SetData("baseLog",temp);
                            // Entries are keyed by the source data's keys rather than by a running
                            // index as in ExportBattleRecord.
                            allData.SetData(kv.Key, battle);
                        }
                    }
                }

                var dir = App.Options.GetLogFile("Error");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                var file = App.Options.GetLogFile($"Error/PlayerBattleRecord_{guid}_{battleType}-{logType}_{DateMgr.Game.NowFormat}.txt");

                await File.WriteAllTextAsync(file, Serializer.JsonText.Serialize(allData, true));
                context.Print($"Success export battleRecord data to {file}");
            }
           
        }




        /// <summary>
        /// 回收道具
        /// </summary>
        /// <param name="context"></param>
        /// <param name="guid"></param>
        /// <param name="classId"></param>
        /// <param name="amount"></param>
        /// <param name="price"></param>
        /// <param name="currency"></param>
        /// <returns></returns>
        public async  ETTask RollbackItem(ExecutionContext context,string guid,int classId,int amount,int price = 0,int currency = 1002)
        {
            // A non-positive amount is rejected before RUN, so no player is loaded for it.
            if (amount <= 0)
            {
                context.Print($"回退{guid}的{classId}道具时，输入数量不正确：{amount}");
                return;
            }

           await RUN(context,guid, r =>
            {
                var num = r.GetItemNum(classId);

                // A role holding none of classId gets a message and no change.
                if (num <= 0)
                {
                    context.Print($"{App.Name}-{r.Name}-{r.Guid}不存在指定的道具: {classId}");
                    return;
                }


                // Clamps the request to what the role holds: asking for 10 when 4 are held removes
                // 4.
                amount = Math.Min(amount, num);
                if (amount <= 0)
                {
                    return;
                }

                r.CostItem(classId, amount, "GM",true);

                context.Print($"{App.Name}-{r.Name}-{r.Guid}扣除{amount}个{classId}道具");

                // The refund is price times the removed amount, paid in currency: price 5 with 4
                // removed gives 20. With the default price 0, gain is 0 and the action ends after
                // the removal.
                int gain = price * amount;

                if (gain <= 0)
                {
                    return;
                }

                r.GiveBonus(currency, gain, "GM");

                context.Print($"{App.Name}-{r.Name}-{r.Guid}返还{gain}个{currency}道具");

            },"RollbackItem");
        }
        /// <summary>
        /// 补偿道具
        /// </summary>
        /// <param name="context"></param>
        /// <param name="guid"></param>
        /// <param name="classId"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public async ETTask GiveBonus(ExecutionContext context, string guid, int classId, int amount,int magicType = 0)
        {
            // A non-positive amount is rejected; otherwise amount of classId is granted, with
            // magicType passed through to GiveBonus.
            if (amount <= 0)
            {
                context.Print($"补偿{guid}的{classId}道具时，输入数量不正确：{amount}");
                return;
            }

            await RUN(context, guid, r =>
            {
                r.GiveBonus(classId, amount, "GM",magicType);

                context.Print($"{App.Name}-{r.Name}-{r.Guid}补偿{amount}个{classId}道具");

            }, "GiveBonus");
        }


        /// <summary>
        /// 扣除道具
        /// </summary>
        /// <param name="context"></param>
        /// <param name="guid"></param>
        /// <param name="classId"></param>
        /// <param name="amount"></param>
        /// <param name="checkNum"></param>
        /// <returns></returns>
        public async  ETTask CostItem(ExecutionContext context, string guid, int classId, int amount, bool checkNum = true) 
        {
            // Same amount check; the removal then runs through RUN under its default label.
            if (amount <= 0)
            {
                context.Print($"扣除{guid}的{classId}道具时，输入数量不正确：{amount}");
                return;
            }

            await RUN(context, guid, r =>
            {
                // With checkNum true, a non-null CheckCostX result stops the action and is
                // printed; with false, CostItem is called without that check.
                if (checkNum)
                {
                    var error = r.CheckCostX(classId, amount);
                    if(error != null)
                    {
                        context.Print($"{App.Name}-{r.Name}-{r.Guid}扣除{amount}个{classId}道具失败：{error}");
                        return;
                    }
                }

                r.CostItem(classId, amount, "GM",true);

                context.Print($"{App.Name}-{r.Name}-{r.Guid}扣除{amount}个{classId}道具");

            });

        }
        /// <summary>
        /// 修复今日限定商店次数
        /// </summary>
        /// <param name="context"></param>
        /// <param name="guid"></param>
        /// <param name="item"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public async  ETTask FixShopLimit(ExecutionContext context, string guid, int item, int amount)
        {
            // Trims a holding down to amount: holding 7 with amount 3 removes 4 and leaves 3.
            // Holding fewer than amount changes nothing, and holding exactly amount removes 0.
            await RUN(context, guid, r =>
            {
                var num = r.GetItemNum(item);

                if (num >= amount)
                {
                    r.CostItem(item, num - amount, "GM", true);
                }

            }, "FixShopLimit");
        }


        public async ETTask AddDiamond(ExecutionContext context, string guid, int amount)
        {
            // Adds amount diamonds with reason "GM", labelled AddDiamondEx.
            await RUN(context, guid, r =>
            {
                r.AddDiamond(amount, "GM");
            }, "AddDiamondEx");
        }

        /// <summary>
        /// 修复道具
        /// </summary>
        /// <param name="context"></param>
        /// <param name="guid"></param>
        /// <param name="item"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public async ETTask FixItem(ExecutionContext context, string guid, int item, int amount)
        {
            // Removes up to amount, clamped to what is held, and warns but continues when the
            // holding is short. Item 1002 is read from Profile.Diamond and spent with UseDiamond;
            // other items use GetItemNum and CostItem. For example, with 50 held and 80 requested,
            // the shortage is printed and then 50 are removed.
            await RUN(context, guid, r =>
            {
                if (item == 1002)
                {
                    if (r.Profile.Diamond < amount)
                    {
                        context.Print($"{App.Name}-{r.Name}-{r.Guid}钻石不足，当前拥有 {r.Profile.Diamond} ！！！");
                    }

                    var num = Math.Min(amount, (int)r.Profile.Diamond);
                    r.UseDiamond(num, "GM");

                    context.Print($"{App.Name}-{r.Name}-{r.Guid}扣除钻石完成，实际扣除{num}，当前拥有 {r.Profile.Diamond}");
                }
                else
                {
                    var num = r.GetItemNum(item);
                    if (amount > num)
                    {
                        context.Print($"{App.Name}-{r.Name}-{r.Guid}扣除道具{item}不足，当前拥有 {num} ！！！");
                    }

                    var cost = (int)Math.Min(amount, num);
                    r.CostItem(item, cost, "GM",true);

                    context.Print($"{App.Name}-{r.Name}-{r.Guid}扣除道具{item}完成，实际扣除{cost}，当前拥有 {r.GetItemNum(item)}");
                }
            }, "FixItemEx");
        }


        /// <summary>
        /// For the emblem with this uid, takes it off each equiper first, then removes it from the
        /// container by Index; an unknown uid changes nothing.
        /// </summary>
        public async ETTask FixEmblem(ExecutionContext context, string guid, string uid)
        {
            await RUN(context, guid, r =>
            {
                var emblem = r.Emblems.Get(uid);
                if (emblem != null)
                {
                    if (emblem.Equipers != null && emblem.Equipers.Count > 0)
                    {
                        foreach (var equiper in emblem.Equipers)
                        {
                            r.Player.TakeOffEmblem(emblem.IID, equiper, false);
                        }
                    }
                    r.Emblems.Remove(emblem.Index);
                }
               
            }, "FixEmblemEx");
        }


        public async ETTask FixReturnGift(ExecutionContext context, string guid,int level, int voucher)
        {
            // This command only runs under the NormeTo app id. Elsewhere it returns silently.
            if (App.AppId != (int)Relevance.NormeTo)
            {
                return;
            }

            // items is a flat list of id and count pairs for BonusInfo.Export. A voucher of 3 adds
            // 1019 with 30 and 1010 with 3, and levels 1 to 4 each add three more pairs.
            var items = new List<int>();

            if (voucher > 0)
            {
                items.Add(1019);
                items.Add(voucher * 10);
                items.Add(1010);
                items.Add(voucher);
            }

            switch (level)
            {
                case 1:
                    items.AddRange(new[]
                    {
                        1201, 10,
                        1950, 1,
                        6801, 1
                    });
                    break;
                case 2:
                    items.AddRange(new[]
                    {
                        1201, 15,
                        1951, 1,
                        6802, 1
                    });
                    break;
                case 3:
                    items.AddRange(new[]
                    {
                        1201, 20,
                        1952, 1,
                        6803, 1
                    });
                    break;
                case 4:
                    items.AddRange(new[]
                    {
                        1201, 40,
                        1952, 2,
                        6804, 1
                    });
                    break;
                // Any other level clears the list, including the voucher pairs, so no mail is sent
                // even when voucher is positive.
                default:
                    items.Clear();
                    break;
            }

            if (items.Count <= 0)
            {
                context.Print($"{App.AppId}-{App.DistId}找不到指定档位，发送失败: {level}");
                return;
            }

            var bonus = BonusInfo.Export(items.ToArray());

            // The mail is marked important, and false is passed as the third SetAttach argument.
            MailComponentSystem.Post(
                Mail.Personal.Create("回归福利", "感谢您在游戏经历了更换发行公司后对《进击的堡垒》这款产品的不离不弃。这是您的回归福利，请查收！")
                .SetAttach(bonus,"管理员",false)
                .SetImportant(),guid);

            context.Print($"{App.AppId}-{App.DistId} 发送邮件成功: 档次|{level} 代金券|{voucher}");

        }

        public async ETTask FixGloryJourney(ExecutionContext context, string guid)
        {
            // Reads guid-to-count pairs from the file; an empty result ends the command after the
            // file messages, without mailing anything.
            var map = GetFixFile(context, "Other/FixGloryJourney");
            if (map == null || map.Count <= 0)
            {
                return;
            }

            var list = new List<string>();
            // When a guid is given, only that entry is mailed, and it must be present in the file.
            // Without one, every guid in the file is mailed.
            if (!string.IsNullOrEmpty(guid))
            {
                if (!map.ContainsKey(guid))
                {
                    context.Print($"{App.AppId}-{App.DistId} {guid} 不存在修复数量");
                    return;
                }
                
                list.Add(guid);
            }
            else
            {
                // Mailing every guid in the file is limited to the NormeTo app id.
                if (App.AppId != (int)Relevance.NormeTo)
                {
                    return;
                }
                list.AddRange(map.Keys);
            }

            var success = 0;
            for (int i = 0; i < list.Count; i++)
            {
                var role = list[i];
                if (!map.TryGetValue(role, out var count))
                {
                    context.Print($"{App.AppId}-{App.DistId} {guid} 不存在");
                    continue;
                }

                // Each role receives item 1274 in the count read from the file, as a type 9
                // personal mail; success counts the mails posted.
                var bonus = BonusInfo.Export(new[] { 1274, count });
                var builder = Mail.Personal.Create("海岛奇兵奖励异常补偿", "我们已在上一次的更新中修复了海岛奇兵玩法通过自动碾压功能获取奖励异常的问题，对于此次问题带来的不便，我们深感愧疚，向您致以诚挚的歉意。\n" +
                                                                     "<color=#00000000>空格</color>现针对异常期间获取的夺宝币奖励差值进行补发，并且为方便大家的兑换，我们对海岛商店部分商品的限购次数进行了提升，请及时查收兑换，感谢您的理解和支持！")
                    .SetAttach(bonus, "GM", false).SetType(9);
                MailComponentSystem.Post(builder,role);

                success++;
            }
            context.Print($"{App.AppId}-{App.DistId} 修复海岛邮件发送成功: 总数量|{success}");
        }

        /// <summary>
        /// Parses tab-separated text into a guid-to-count map. Lines are split on CR and LF with
        /// empty entries removed, and more than one line must remain. Parsing starts at fromLine,
        /// default 1, so the first line is skipped as a header. Example: "guid\tcnt\nabc\t5" gives
        /// {abc: 5}. A later line for the same guid overwrites the earlier count.
        /// </summary>
        public Dictionary<string, int> GetFixFile(ExecutionContext context, string filePath, int fromLine = 1)
        {
            Dictionary<string, int> fixMap = new Dictionary<string, int>();
            try
            {
                context.Print($"开始读取修复文件: {filePath}");

                var text = ConfigHelper.GetText(filePath, ".txt");
                if (string.IsNullOrEmpty(text))
                {
                    context.Print($"读取文件为空: {filePath}");
                    return fixMap;
                }
                // 按行读取
                string[] lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // This line-count test does not depend on fromLine, so a one-line file is rejected
                // even when fromLine is 0.
                if (lines.Length <= 1)
                {
                    context.Print($"文件没有数据行: {filePath}");
                    return fixMap;
                }

                for (int i = fromLine; i < lines.Length; i++)
                {
                    var line = lines[i].Trim();

                    // 跳过空行
                    if (string.IsNullOrEmpty(line))
                        continue;

                    // 按制表符（tab）分割数据
                    var parts = line.Split('\t');
                    if (parts.Length < 2)
                    {
                        // The reported number is i + 1 among the non-empty lines, so it can differ
                        // from the line number in the file when blank lines are present.
                        context.Print($"第{i + 1}行格式不正确，要以tab隔开: {line}");
                        continue;
                    }
                    // 第一列是guid，第二列是cnt
                    if (int.TryParse(parts[1].Trim(), out var count))
                    {
                        // Both the guid column and the count text are trimmed, so stray spaces
                        // around a tab do not change the key or the count.
                        fixMap[parts[0].Trim()] = count;
                    }
                    else
                    {
                        context.Print($"第{i + 1}行数据解析失败: {line}");
                    }
                }

                context.Print($"成功解析文件，共{fixMap.Count}条数据");
            }
            catch (Exception ex)
            {
                // An exception is printed, and the entries parsed before it are still returned.
                context.Print($"下载或解析文件异常: {ex}");
            }

            return fixMap;
        }

        public void FixChatShare(ExecutionContext context)
        {
            // 属于分享的消息类型
            var types = ChatType.GetShareType();
            // Clears each share type on channel 1, then type 13 on channel 3, printing one line
            // per ClearChatType call.
            foreach (var type in types)
            {
                ClearChatType(context, 1, type);
            }

            ClearChatType(context, 3, 13);
        }


        /// <summary>
        /// For each legion, draws a new bargain gift from the configs for its level, sets BuyCost
        /// from that config's Price and empties the bargain data. A draw of 0 falls back to gift 1
        /// and logs an error with the level.
        /// </summary>
        public void FixLegionBargain(ExecutionContext context)
        {
            var legions = LegionSystem.GetAll(SingleComponent<LegionComponent>.Instance);

            foreach (var legion in legions)
            {
                var map = LegionBargainConfigCategory.Instance.GetKeysByLevel(legion.Level);
                legion.BargainInfo.GiftId = RandomX.I.Select(map);
                if (legion.BargainInfo.GiftId == 0)
                {
                    legion.BargainInfo.GiftId = 1;
                    Log.Error($"随机错误id，等级{legion.Level}");
                }

                var legionBargainConfig = LegionBargainConfigCategory.Instance.Get(legion.BargainInfo.GiftId);

                legion.BargainInfo.BuyCost = legionBargainConfig.Price;

                // 重置

                if (legion.BargainInfo.BargainData == null)
                {
                    legion.BargainInfo.BargainData = new DData();
                }
                else
                {
                    legion.BargainInfo.BargainData.Clear();
                    // 触发改变
                    legion.BargainInfo.BargainData = legion.BargainInfo.BargainData;
                }
            }
            
            context.Print($"{App.AppId}-{App.DistId} 修复军团游商成功");
        }

        //gm.DebugWildData
        public void DebugWildData(ExecutionContext context)
        {
            // Prints each legion that has weekly members, listing them one per line after the
            // legion guid.
            var legions = SingleComponent<LegionComponent>.Instance.Legions.Values;
            foreach(var legion in legions)
            {
                if(legion.LegionWildRoarInfo.WeeklyMembers!=null && legion.LegionWildRoarInfo.WeeklyMembers.Count>0)
                {
                    string result = string.Empty;
                    foreach (var guid in legion.LegionWildRoarInfo.WeeklyMembers)
                    {
                        result += guid + "\n";
                    }
                    context.Print($"{legion.Guid}-{result}");
                }
            }
        }

        //gm.FixHolyEquip
        public async ETTask FixHolyEquip(ExecutionContext context, string guid, string eqUid)
        {
            await RUN(context, guid, r =>
            {
                
                // Checks in order that the uid text is a UID, that the equip exists and that its
                // quality is not below Gold; any failure prints a message and leaves the role
                // unchanged.
                if (!RadixHelper.IsUID(eqUid))
                {
                    context.Print($"输入装备UID错误：{eqUid}");
                    return;
                }

                var eq = r.HeroEquips.Get(RadixHelper.UID(eqUid));
                if (eq == null)
                {
                    context.Print($"不存在装备：{eqUid}");
                    return;
                }
                if (eq.GetQuality().IsQualitySmaller(Quality.Gold))
                {
                    context.Print($"装备不是神装：{eq.GetQuality()}---{eqUid}");
                    return;
                }
                var equipType = ItemConfigCategory.Instance.GetEquipType(eq.ClassId);
                // The decompose reward is computed while the equip is still in place, before it is
                // unequipped and removed.
                var reward = EquipHelper.GetEquipDecompose(eq, equipType, false);

                if (eq.IsEquip)
                {

                    var eType = ItemConfigCategory.Instance.GetEquipType(eq.ClassId);
                    // 如果穿戴，判断脱掉
                    UnitEns unitEn = r.Player.GetUnit(eq.Equiper);
                    // If the wearing unit exists, its slot for this equip type is cleared and
                    // message 23 is queued with the unit's IID. Equiper is reset to 0 whether or
                    // not the unit was found.
                    if (unitEn != null)
                    {
                        unitEn.SetEquip(eType, 0);

                        // 通知脱掉装备消息
                        r.Player.AddExtraMessage(23, unitEn.IID);
                    }
                    eq.Equiper = 0;
                }
                // Removes the equip by Index, then grants the decompose reward and one of item
                // 8400.
                r.Player.HeroEquips.Remove(eq.Index);

                r.Player.GiveBonus(reward, "GM");
                r.GiveBonus(8400, 1, "GM");
                context.Print($"神装扣除成功：{eq.ClassId}");

            }, "FixHolyEquipFun");
        }


        //gm.FixHolyEquip2
        public async ETTask FixHolyEquip2(ExecutionContext context, string guid, int classId)
        {
            await RUN(context, guid, r =>
            {
                    // First tries a direct bag lookup with a key derived from classId through
                    // RadixHelper.UID applied twice. If that finds nothing, it scans Equips and
                    // handles only the first equip with that ClassId.
                    var eq = r.Player.GetBagEquip(RadixHelper.UID(RadixHelper.UID(classId)));

                    if (eq != null)
                    {
                        context.Print($"直接扣除：{classId}");
                        this.DoFixHolyEquip(context, r, eq);
                    }
                    else
                    {
                        context.Print($"背包遍历扣除：{classId}");
                        foreach (EquipEns equip in r.Player.Equips.Values)
                        {
                            if (equip.ClassId == classId)
                            {
                                this.DoFixHolyEquip(context, r, equip);
                                break;
                            }
                        }
                    }
               

            }, "FixHolyEquipFun");
        }
       
        /// <summary>
        /// Computes the decompose reward from the equip before CostEquip takes one from its index,
        /// then grants that reward and one of item 8400.
        /// </summary>
        private void DoFixHolyEquip(ExecutionContext context, Role r, EquipEns equip)
        {
            var equipType = ItemConfigCategory.Instance.GetEquipType(equip.ClassId);
            var reward = EquipHelper.GetEquipDecompose(equip, equipType, false);
            r.Player.CostEquip(equip.Index, 1, "GM");
            r.Player.GiveBonus(reward, "GM");
            r.GiveBonus(8400, 1, "GM");
            context.Print($"神装扣除成功：{equip.ClassId}");
        }

        //gm.FixLegionReplica
        public async ETTask FixLegionReplica(ExecutionContext context, string guid)
        {
            // Drops the stored replica before fetching, so GetReplicaAsync cannot hand back the
            // entry that was just removed. The printed line reports whether a replica came back.
            LegionSystem.RemoveReplica(SingleComponent<LegionComponent>.Instance, guid);

            var replica = await LegionSystem.GetReplicaAsync(SingleComponent<LegionComponent>.Instance, guid);

            if (replica != null)
            {
                context.Print($"{App.AppId}-{App.DistId} 军团修复同步成功{replica.Guid},{replica.Name}");
            }
            else
            {
                context.Print($"{App.AppId}-{App.DistId} 军团修复同步失败{guid}");
            }
        }

        //gm.FixRoleDailyChargeHero <guid> 1003
        public async ETTask FixRoleDailyChargeHero(ExecutionContext context, string guid, int classId)
        {
            // Selects the first unit of classId with Quality 3 and Level 1, then repeats the
            // quality, level and awaken checks on it before anything changes.
            await RUN(context, guid, r =>
            {
                var unit = r.GetUnitList(classId);
                if (unit == null)
                {
                    context.Print($"英雄不存在，无法回收：{classId}");
                    return;
                }
                UnitEns unit1 = null;
                foreach (var id  in unit)
                {
                    UnitEns unitEns = r.GetUnit(id);
                    if(unitEns.Quality == 3 && unitEns.Level == 1)
                    {
                       unit1 = unitEns;
                        break;
                    }
                }
                if(unit1 == null)
                {
                    context.Print($"英雄不存在，无法回收：{unit1}");
                    return;
                }
                if (unit1.Quality.IsQualityGreater(Quality.Orange))
                {
                    context.Print($"英雄未初始化，无法回收：{unit1.Quality}");
                    return;
                }
                if (unit1.Level > 1)
                {
                    context.Print($"英雄等级未初始化，无法回收：{unit1.Level}");
                    return;
                }
                if (unit1.Awaken > 1)
                {
                    context.Print($"英雄觉醒未初始化，无法回收：{unit1.Level}");
                    return;
                }

                // Searches the activity 40 shop configs for the one whose BonusId1 is this hero's
                // piece id. On a match, the unit is removed and that config's Price of its
                // CostItem is granted; otherwise failure is printed and the unit stays.
                var item = SingleComponent<ItemHelper>.Instance.GetUnitPieceID(classId);

                foreach (var config in r.GetActivity<ActivityShop>(40).GetConfigs())
                {
                    var res = (config.Value as ActivityDailyChargeShopConfig);
                    if (res.BonusId1 == item)
                    {
                        r.Player.RemoveUnit(unit1.IID, "GM");
                        r.GiveBonus(res.CostItem, res.Price, "GM");
                        context.Print($"[{r.Guid}|]英雄回收成功");
                        return;
                    }
                }
                context.Print($"[{r.Guid}|]英雄回收失败");
            }, "FixRoleDailyChargeHero");
        }

        //gm.FixRoleEmblem <guid> <iid> 205 201
        public async ETTask FixRoleEmblem(ExecutionContext context, string guid, string iid,int lSkill,int rSkill)
        {
            // Replaces the skill ids in slots 0 and 1 of an unequipped emblem while keeping each
            // slot's current level, taken from Item2 of GetSkillInfo.
            await RUN(context, guid, r =>
            {
                var emblem = r.Emblems.Get(RadixHelper.UID(iid));
                if (emblem == null)
                {
                    context.Print($"不存在纹章：{iid}");
                    return;
                }

                if (emblem.IsEquip)
                {
                    context.Print($"穿戴无法修改：{emblem.ClassId}");
                    return;
                }

                var left = emblem.GetSkillInfo(0);
                var right = emblem.GetSkillInfo(1);

                emblem.AddSkill(0, lSkill, left.Item2);
                emblem.AddSkill(1, rSkill, right.Item2);
                context.Print($"替换成功：{emblem.ClassId}");
            }, "FixRoleEmblem");
        }
        //gm.FixRoleEmblem2 <guid> <iid> 205 2 201 1
        public async ETTask FixRoleEmblem2(ExecutionContext context, string guid, string iid, int lSkill, int lLevel, int rSkill, int rLevel)
        {
            // Same as FixRoleEmblem, but both levels are set from the arguments instead of kept.
            await RUN(context, guid, r =>
            {
                var emblem = r.Emblems.Get(RadixHelper.UID(iid));
                if (emblem == null)
                {
                    context.Print($"不存在纹章：{iid}");
                    return;
                }

                if (emblem.IsEquip)
                {
                    context.Print($"穿戴无法修改：{emblem.ClassId}");
                    return;
                }

                var left = emblem.GetSkillInfo(0);
                var right = emblem.GetSkillInfo(1);

                emblem.AddSkill(0, lSkill, lLevel);
                emblem.AddSkill(1, rSkill, rLevel);
                context.Print($"替换成功：{emblem.ClassId}");
            }, "FixRoleEmblem2");
        }


        //gm.FixThrone guid 1092 1101
        public async ETTask FixThrone(ExecutionContext context, string guid, int from, int to)
        {
            // Converts throne from into pieces or another item for the role. If the role owns it,
            // the throne is taken apart step by step: units off, inject links cleared both ways,
            // star and level reset with their costs returned, fetter level reset, and the throne
            // removed. freeStar collects the pieces owed and items the other rewards, and the
            // result is mailed.
            await RUN(context, guid, r =>
            {
                context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] 开始转换契物：{from} -> {to}");

                var items = new List<int>();
                var freeStar = 0;

                var p = r.Player;
                var from2Ins = ItemHelper.GetPieceId(from);

                var fromConfig = ThroneConfigCategory.Instance.Get(from);
                if (fromConfig == null)
                {
                    context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] 输入契物ID错误，不存在指定的契物：{from}");
                    return;
                }

                var fromThrone = p.Thrones.Get(from);
                if (fromThrone != null)
                {
                    // 脱契物英雄
                    var ls = fromThrone.Units;
                    // Units are taken off only when ThroneHelper reports slot 0 of this throne as
                    // unlocked; ids of 0 or less and units that cannot be found are skipped.
                    if (ls != null && ls.Count > 0 && SingleComponent<ThroneHelper>.Instance.CheckThroneSlotUnlock(p, from, 0))
                    {
                        for (int i = 0; i < ls.Count; i++)
                        {
                            var id = ls[i];
                            if (id <= 0)
                            {
                                continue;
                            }

                            var u = p.GetUnit(id);
                            if (u == null) continue;

                            // The position is read before TakeOffThrone, so the off log records
                            // the slot the unit held.
                            var pos = fromThrone.GetUnitPos(id);

                            p.TakeOffThrone(from, id, false);
                            u.RefreshThrone();

                            // 记录契物脱下
                            TA.LogThroneOff(fromThrone, id, pos);

                            context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] * 脱下契物：{ SingleComponent<UnitHelper>.Instance.GetUnitTopName(u.UnitId) }");
                        }
                    }

                    // 卸下注能
                    if (fromThrone.Inject > 0)
                    {
                        // Inject on this throne names the throne it feeds, so clearing it also
                        // resets Injected on that target. Injected means another throne feeds this
                        // one; that source is found through GetInjectThrone below.
                        var toId = fromThrone.Inject;
                        var toThrone = p.Thrones.Get(toId);
                        if (toThrone != null)
                        {
                            toThrone.Injected = false;
                        }
                        fromThrone.Inject = 0;
                        context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] * 卸下注能：{toId}");
                    }
                    // 卸下被注能
                    if (fromThrone.Injected)
                    {
                        var inject = p.Thrones.GetInjectThrone(from);
                        if (inject != null)
                        {
                            inject.Inject = 0;
                            fromThrone.Injected = false;
                            inject.RefreshThroneAttr();
                            context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] * 卸下被注能：{inject.ClassId}");
                        }
                        
                    }
                    
                    // 当前星级
                    if (fromThrone.Star > 0)
                    {
                        // Returns the chips spent on each star: star 3 adds
                        // GetStarChipNum(quality, 1) + (quality, 2) + (quality, 3) to freeStar
                        // before the star is reset to 0.
                        var star = fromThrone.Star;
                        int totalCost = 0;
                        int quality = fromThrone.Config().Quality;
                        for (int j = 1; j <= star; j++)
                        {
                            int singleCost = ThroneStarConfigCategory.Instance.GetStarChipNum(quality, j);
                            totalCost += singleCost;
                        }
                        freeStar += totalCost;
                        fromThrone.Star = 0;
                        
                        context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] * 重置星级：{star}星");
                    }
                    
                    // 当前等级
                    if (fromThrone.Level > 1)
                    {
                        var tempStar = fromThrone.Star;
                        var tempLevel = fromThrone.Level;
                        var totalGold = 0L;
                        var totalStone = 0L;
                        var pieceQuality = fromThrone.Config().Quality;


                        // Sums the level costs for levels 1 to Level - 1: a level 4 throne adds
                        // the costs of levels 1, 2 and 3. Both totals are scaled by
                        // ThroneRebirthPec and added as 1001 and 1085 pairs.
                        for (var lv = 1; lv < fromThrone.Level; lv++)
                        {
                            var levelConfig = ThroneLevelConfigCategory.Instance.GetConfig(pieceQuality, lv);
                            totalGold += levelConfig.CostGold;
                            totalStone += levelConfig.CostStone;
                        }
                        var gold = ((float)totalGold * CommonConfig.ThroneRebirthPec).int_value;
                        var stone = ((float)totalStone * CommonConfig.ThroneRebirthPec).int_value;

                        items.Add(1001);
                        items.Add(gold);
                        items.Add(1085);
                        items.Add(stone);

                        fromThrone.Level = 1;

                        // 记录契物重生
                        TA.LogThroneRebirth(fromThrone, tempLevel, tempStar);


                        context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] * 重生：{tempLevel}级  金币|{gold}  契约之石|{stone}");
                    }
                    
                    // 契物羁绊
                    int fetterId = 0;
                    // The fetter is the first ThroneFetterConfig whose Group contains from; when
                    // none matches, fetterId stays 0 and the player's level for id 0 is read.
                    foreach (var ca in ThroneFetterConfigCategory.Instance.GetAll())
                    {
                        ThroneFetterConfig fetterCfg = ca as ThroneFetterConfig;
                        if (fetterCfg.Group.Contains(from))
                        {
                            fetterId = fetterCfg.Id;
                            break;
                        }
                    }
                    var cfgLevel = p.Profile.GetThroneFetterLevel(fetterId);
                    if (cfgLevel > 0)
                    {
                        p.Profile.SetThroneFetterLevel(fetterId, 0);
                        p.Role.CultivateData.RefreshThroneFetter();
                        p.AddExtraMessage(11, 39L);
                        context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] * 重置羁绊：{cfgLevel}级");
                    }

                    // 还原碎片
                    var pi = ThroneConfigCategory.Instance.Get(from);
                    // Adds the compose count for the throne's quality to freeStar, then removes
                    // the throne from the container.
                    var num = (int)(ThroneStarConfigCategory.Instance.GetComposeNum(pi.Quality));
                    freeStar += num;

                    p.Thrones.Remove(fromThrone.Index);
                    context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] * 还原碎片：{num}");

                    fromThrone.RefreshThroneAttr();
                    
                }
                else
                {
                    context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] 玩家契物未激活：{from}");
                }

                // 转换至道具
                if (to <= 0)
                {
                    // With to of 0 or less, the pieces of from are mailed in the count freeStar,
                    // along with any level rewards. When the role did not own the throne, freeStar
                    // is 0.
                    items.Add(from2Ins);
                    items.Add(freeStar);

                    // 邮件通知玩家补偿道具
                    var bonus = BonusInfo.Export(items.ToArray());
                    MailComponentSystem.Post(Mail.Personal.Create("异常问题补偿", "您的补偿奖励已发放，敬请查收。")
                            .SetAttach(bonus, "管理员").SetImportant(),
                        r.Guid);

                    context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] 转换契物碎片完成");
                    return;
                }

                // Otherwise the freed pieces are first given to the player, and then every piece
                // of from the player holds is taken back: freeStar 50 plus 10 already held gives a
                // cost of 60. That cost is mailed as pieces of to when to is a throne id, or as
                // item to otherwise.
                p.GiveBonus(from2Ins, freeStar, "GM", 1);

                var cost = (int)p.GetItemNum(from2Ins);
                if (cost <= 0)
                {
                    context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] 不存在契物碎片：{from2Ins}  数量|{cost}");
                    return;
                }
                context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] 扣除契物碎片：{from2Ins}  数量：{cost}");
                p.CostItem(from2Ins, cost, "GM", true);

                ThroneConfig toConfig = ThroneConfigCategory.Instance.Get(to);

                // 转换至契物碎片
                if (toConfig != null)
                {
                    // 获得转换碎片
                    var toSlice = ItemHelper.GetPieceId(to);
                    context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] 添加契物碎片：{toSlice}  数量：{cost}");
                    items.Add(toSlice);
                    items.Add(cost);
                }
                else
                {
                    context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] 转换道具：{to}  数量：{cost}");
                    items.Add(to);
                    items.Add(cost);
                }

                // 邮件通知玩家补偿道具
                var arr = BonusInfo.Export(items.ToArray());
                MailComponentSystem.Post(Mail.Personal.Create("异常问题补偿", "您的补偿奖励已发放，敬请查收。")
                        .SetAttach(arr, "管理员").SetImportant(),
                    r.Guid);

                context.Print($"[{r.DistId}-{r.Guid}-{r.Name}] 转换契物碎片完成");
            }, "FixThroneFun");
        }


        //gm.RefreshMaze <guid>
        //gm.FixRoleErrorEmblem <guid>
        //gm.FixRoleRepeatEmblem <guid>
        //gm.FixRoleEmptyEmblem <guid>
        public async ETTask RefreshMaze(ExecutionContext context, string guid)
        {
            // Drops team 49, recopies it from the PVE team and awaits MazeInfo.RefreshData; being
            // an async lambda, it binds to the ETTask overload of RUN.
            await RUN(context, guid, async r =>
            {
                r.Teams.Drop(49);
                r.Teams.CopyFromPve(49, true);
                await r.MazeInfo.RefreshData(r.Player);
                
                context.Print($"占星玩法重置：{ r.Guid}:{r.Name}");
            }, "RefreshMazeEx");
        }


        /// <summary>
        /// 英雄脱下错误的纹章
        /// </summary>
        /// <param name="context"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public async ETTask FixRoleErrorEmblem(ExecutionContext context, string guid)
        {
            await RUN(context, guid, r =>
            {
                // Only emblem slot 0 is examined. A slot whose emblem no longer exists is cleared,
                // and an existing emblem has its Equiper set to the unit's IID so both sides name
                // each other.
                foreach (UnitEns unit in r.UnitContainer.Values)
                {
                    if (unit.GetEmblem(0) > 0)
                    {
                        var iid = unit.GetEmblem(0);
                        var emblem = r.Emblems.Get(iid);
                        if (emblem == null)
                        {
                            unit.SetEmblem(0, 0);

                            context.Print($"设置错误纹章成功：{ unit.UnitId}");
                            continue;
                        }
                        emblem.Equiper = unit.IID;
                        context.Print($"修复错误纹章成功：{emblem.ClassId}");
                    }
                }
            }, "FixRoleErrorEmblem");
        }


        /// <summary>
        /// 英雄脱下重复的纹章
        /// </summary>
        /// <param name="context"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public async ETTask FixRoleRepeatEmblem(ExecutionContext context, string guid)
        {
            await RUN(context, guid, r =>
            {
                Dictionary<long, List<(long Iid, long Power, int Module)>> duplicateDict = new Dictionary<long, List<(long, long, int)>>();

                // 1. 收集所有纹章的使用情况
                foreach (UnitEns unit in r.UnitContainer.Values)
                {
                    // Records each use of an emblem in slots 0 and 1 as (unit IID, unit Power,
                    // slot). Slots whose emblem is missing are cleared on the spot and not
                    // recorded.
                    for (int module = 0; module < 2; module++)
                    {
                        if (unit.GetEmblem(module) > 0)
                        {
                            var emblemIid = unit.GetEmblem(module);
                            var emblem = r.Emblems.Get(emblemIid);
                            if (emblem == null)
                            {
                                unit.SetEmblem(module, 0);
                                continue;
                            }
                            if (!duplicateDict.ContainsKey(emblemIid))
                            {
                                duplicateDict.Add(emblemIid, new List<(long Iid, long Power, int Module)>());
                            }
                            duplicateDict[emblemIid].Add((unit.IID, unit.Power, module));
                        }
                    }
                }
                if (duplicateDict.Count <= 0)
                {
                    context.Print($"没有需要处理的重复纹章");
                    return;
                }
                foreach (var emblemIid in new List<long>(duplicateDict.Keys))
                {
                    var usageList = duplicateDict[emblemIid];

                    // 如果这个emblem被超过1个unit使用
                    if (usageList.Count > 1)
                    {
                        // 按战力从高到低排序
                        usageList.Sort((a, b) => b.Power.CompareTo(a.Power));

                        // 保留战力最高的，从第二个开始移除
                        for (int i = 1; i < usageList.Count; i++)
                        {
                            // Uses are sorted by Power, highest first, and every use after the
                            // first loses the emblem. For powers 500, 900 and 700, the 900 unit
                            // keeps it while the 700 and 500 slots are cleared. List.Sort is not
                            // stable, so which of two equal-power units keeps it is not fixed.
                            var (unitIid, unitPower, module) = usageList[i];
                            var unit = r.GetUnit(unitIid);
                            if (unit != null)
                            {
                                // 移除该unit上的重复emblem
                                unit.SetEmblem(module, 0);
                                context.Print($"修复玩家重复装备纹章：unit->{unit.IID} slot->{module}");
                            }
                        }
                    }
                }
            }, "FixRoleRepeatEmblem");
        }

        /// <summary>
        /// 修复英雄脱下的缺失的纹章
        /// </summary>
        /// <param name="context"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public async ETTask FixRoleEmptyEmblem(ExecutionContext context, string guid)
        {
            await RUN(context, guid, r =>
            {
                // Resets Equiper to 0 on each emblem whose recorded equiper unit no longer exists.
                foreach(EmblemEns emblem in r.Emblems.Values)
                {
                    if(emblem.Equiper>0 && r.GetUnit(emblem.Equiper) == null)
                    {
                        emblem.Equiper = 0;
                        context.Print($"修复玩家英雄不存在的纹章：emblem->{emblem.IID} ");
                    }
                }
            }, "FixRoleEmptyEmblem");
        }


        //gm.DebugLegionCup
        public void DebugLegionCup(ExecutionContext context)
        {

            // A null cup component prints a message and stops before Data is read.
            var comp = SingleComponent<ZoneLegionCupComponent>.Instance;
            if (comp == null)
            {
                context.Print("军团杯组件不存在");
                return;
            }

            var comp_data = comp.Data;
            foreach (ZoneLegionCupMember team in comp_data.Members.Values)
            {
                // On a null MaxMemberWinTimes, ?.Count > 0 is a lifted comparison that yields
                // false, so only members with a non-empty map are printed.
                if (team.MaxMemberWinTimes?.Count > 0)
                {
                    context.Print($"guid:{team.Guid}   killData:{team.MaxMemberWinTimes.ToString()}   成员列表：{string.Join(",", team.TeamList)}");
                }
                
            }
        }

        //gm.DebugLegionMember [军团id,...]
        public void DebugLegionMember(ExecutionContext context,string[] arr)
        {
            // Requires a GameServer, then prints the member guids of each listed legion, or a
            // not-found line for ids with no legion.
            this.AssertG();
            for (int i = 0; i < arr.Length; i++)
            {
                string teamGuid = arr[i];
                var team = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, teamGuid);
                List<string> infos = new List<string>();
                if (team != null)
                {
                    foreach (LegionMember member in team.Members.Values)
                    {
                        infos.Add(member.Guid);
                    }
                    context.Print($"军团ID:{team.Guid}   成员列表:{string.Join(",", infos)}");
                }
                else
                {
                    context.Print($"军团不存在，guid:{teamGuid}");
                }
            }
        }


        /// <summary>
        /// Declared async void, so it returns to its caller at the first incomplete await and
        /// cannot be awaited. The push is sent only when the role's push token is non-empty, and
        /// the token is printed on success.
        /// </summary>
        public async void SendPushNotification(ExecutionContext context, string guid, string title, string content)
        {
            await RUN(context, guid, r =>
            {
                if (string.IsNullOrEmpty(r.SerProfile.FirebaseToken))
                {
                    context.Print($"玩家不存在推送token");
                    return;
                }

                PushNotificationSystem.PushNotification(SingleComponent<PushNotificationComponent>.Instance, r.SerProfile.FirebaseToken, title, content);
                context.Print($"推送玩家成功：{r.SerProfile.FirebaseToken}");

            }, nameof(SendPushNotification));
        }
    }
}
