/*
 * Starts one server process whose role comes from the command-line options. Main parses the
 * options and sets up logging, loads the model and hotfix assemblies, and reads and validates the
 * server config. It then adds the singleton components every role shares, and each Load*Server
 * method adds the extra components for its own role. Progress is reported in stages up to 0.3, and
 * the same ProgressReport is handed to the AppInit event. The thread then stays in an endless
 * update loop. Later steps read static state (App.AppType, App.Config) that earlier steps set, so
 * the call order in Main matters.
 */
using System;
using System.Net;
using System.Threading;

namespace ETModel
{
    internal static class Program
    {
        static void Main(string[] args)
        {
            // Logs exceptions that no handler caught, on any thread. Logging them does not stop
            // the runtime from ending the process afterwards.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                Log.Error(e.ExceptionObject.ToString());
            };

            // This is set before any other startup work, so async code started later captures this
            // context instead of the default thread-pool one.
            SynchronizationContext.SetSynchronizationContext(OneThreadSynchronizationContext.Instance);

            // The reports below use fractions from 0 to 0.3. The same object is then passed to
            // AppInit, so whatever handles that event can report the rest of the progress.
            ProgressReport progressReport = new ProgressReport("StartApp", 0, 100);
            try
            {
                // If parsing fails, or any later startup step throws, the outer catch logs the
                // error and Main returns without entering the update loop.
                Options options = Options.Parse(args);
                App.Prepare(options);
                // 初始化NLog
                NLog.LogManager.Configuration.Variables["appId"] = $"{options.AppId}";
                // The layout can use these values to tag log output. appId is the plain number,
                // and appIdFormat pads it with zeros to four digits, so an AppId of 7 becomes
                // "0007".
                NLog.LogManager.Configuration.Variables["appType"] = $"{options.AppType}";
                NLog.LogManager.Configuration.Variables["appIdFormat"] = $"{options.AppId:0000}";
                // The ",-8" alignment left-justifies the AppType text and pads it with trailing
                // spaces to at least 8 characters. Longer text is not cut short.
                NLog.LogManager.Configuration.Variables["appTypeFormat"] = $"{options.AppType,-8}";
                // The global NLog threshold means messages below Info are dropped for every
                // logger, whatever the config file says.
                NLog.LogManager.GlobalThreshold = Log.Level.Info;

                progressReport.Report(0, "Begin");
                //加载程序集
                Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
                // The hotfix assembly is loaded through DllHelper and not through a type
                // reference. It is registered under its own key, "ETHotfix", next to "ETModel".
                Game.EventSystem.Add("ETHotfix", DllHelper.LoadHotfixAssembly());
                progressReport.Report(0.1, "EventSystem");
                //加载配置
                Game.Scene.AddSingleton<ServerConfigComponent>();
                // Validate runs right after the config component is added and before GetConfig
                // reads from it.
                SingleComponent<ServerConfigComponent>.Instance.Validate();
                progressReport.Report(0.15, "LoadServerConfig");
                //获取服务器配置
                AServerConfig appConfig = SingleComponent<ServerConfigComponent>.Instance.GetConfig(options.AppType, options.AppId);
                //初始化AppConfig
                App.Initialize(options.AppType, appConfig);
                // From here on, App.AppType and App.Config hold the values from this process's
                // config entry. The bind endpoints passed to the network components below come
                // from App.Config, so App.Initialize must run first.
                progressReport.Report(0.2, "Initialize");
                //调试服务器是否启动正确
                Log.Event($"********* 启动服务器【{App.AppType}:{App.AppId}:{App.Options.Mode}】*********");
                //加载通用系统
                Game.Scene.AddSingleton<TimerComponent>();
                Game.Scene.AddSingleton<ReplComponent>();
                Game.Scene.AddSingleton<ServerStateComponent>();
                Game.Scene.AddSingleton<VersionComponent>();
                Game.Scene.AddSingleton<OpcodeTypeComponent>();
                Game.Scene.AddSingleton<MessageDispatcherComponent>();
                Game.Scene.AddSingleton<DBProxyComponent>();
                Game.Scene.AddSingleton<RedisComponent>();
                Game.Scene.AddSingleton<InnerCommandComponent>();
                // The inner network component listens on the InnerBindEP address from this
                // process's config.
                Game.Scene.AddSingleton<NetInnerComponent,IPEndPoint>(App.Config.InnerBindEP);
                // The telnet component gets its own bind address, TelnetBindEP, from the same
                // config.
                Game.Scene.AddSingleton<TelnetComponent,IPEndPoint>(App.Config.TelnetBindEP);
                Game.Scene.AddSingleton<CoroutineLockComponent>();
                Game.Scene.AddSingleton<ConfigComponent>();
                Game.Scene.AddSingleton<AdminComponent>();
                Game.Scene.AddSingleton<DebugComponent>();
                // ConsoleComponent is added only when App.IsWindows is true. On other systems it
                // is left out.
                if (App.IsWindows == true)
                {
                    Game.Scene.AddSingleton<ConsoleComponent>();
                }
                // Every role gets the shared components above. The Load*Server calls below add the
                // components for one role each.
                progressReport.Report(0.25, "InitBasic");
                //分别添加各自服务器
                LoadManagerServer();
                LoadDistServer();
                LoadAccountServer();
                LoadProxyServer();
                LoadCenterServer();
                LoadLocationServer();
                LoadMongoServer();
                LoadChargeServer();
                LoadLoginServer();
                LoadRegionServer();
                LoadCrossServer();
                LoadBattleServer();
                LoadGameServer();
                progressReport.Report(0.3, "LoadServer");
                //所有服务器启动之后开始启动PreLoader区域
                Log.Event("********* 开始初始化服务器 *********");
                // AppInit is published only after every component is added, so its handlers can
                // find all of them. Execution then falls through to the loop below.
                AsyncEvent.AppInit.Publish(progressReport);
                //AppInit也和LogicUpdate一样 往下执行的话就是主线程循环的轮子了
                while (true)
                {
                    try
                    {
                        // The one-millisecond sleep gives up the CPU on each pass, so the loop
                        // does not spin at full speed.
                        Thread.Sleep(1);
                        // On each pass, Update, LateUpdate and FrameUpdate run in that order.
                        Game.Update();
                        Game.LateUpdate();
                        Game.FrameUpdate();
                    }
                    catch(Exception e)
                    {
                        // An exception in one pass is logged and the loop goes on, so one failing
                        // frame does not stop the server.
                        Log.Error(e);
                    }
                }
            }
            catch (Exception e)
            {
                // Only exceptions thrown during startup, before the loop, reach this handler.
                Log.Error(e);
            }
        }

        private static void LoadManagerServer()
        {
            // ManagerServer adds its own DBComponent and HttpComponent. These same types are also
            // added by other roles' loaders.
            if (AppTypeHelper.Is(App.AppType, AppType.ManagerServer) == false)
                return;
            Game.Scene.AddSingleton<DBComponent>();
            Game.Scene.AddSingleton<ManagerServerComponent>();
            Game.Scene.AddSingleton<AdminServerComponent>();
            Game.Scene.AddSingleton<WebAdminComponent>();
            Game.Scene.AddSingleton<HttpComponent>();
            Game.Scene.AddSingleton<WordFilterComponent>();
            Game.Scene.AddSingleton<WhiteListComponent>();
        }

        private static void LoadDistServer()
        {
            // DistServer serves HTTP and uses a white list, but it adds no database and no outer
            // network component.
            if(AppTypeHelper.Is(App.AppType, AppType.DistServer) == false)
                return;
            Game.Scene.AddSingleton<DistServerComponent>();
            Game.Scene.AddSingleton<HttpComponent>();
            Game.Scene.AddSingleton<WhiteListComponent>();
        }

        private static void LoadAccountServer()
        {
            // AccountServer adds AntiAddictionComponent, as GameServer also does, and it accepts
            // client connections through the outer network component.
            if (AppTypeHelper.Is(App.AppType, AppType.AccountServer) == false)
                return;
            Game.Scene.AddSingleton<AccountServerComponent>();
            Game.Scene.AddSingleton<AccountUserComponent>();
            Game.Scene.AddSingleton<HttpComponent>();
            Game.Scene.AddSingleton<AntiAddictionComponent>();
            AddNetOuterComponent();
        }

        private static void AddNetOuterComponent()
        {
            // The outer network component listens on OuterBindEP from the config. AccountServer,
            // LoginServer and GameServer call this helper, and no other role does.
            Game.Scene.AddSingleton<NetOuterComponent,IPEndPoint>(App.Config.OuterBindEP);
        }
        
        private static void LoadCenterServer()
        {
            // CenterServer adds only the data-center and gift-code components, with no network or
            // database component of its own.
            if (AppTypeHelper.Is(App.AppType, AppType.CenterServer) == false)
                return;
            Game.Scene.AddSingleton<DataCenterServerComponent>();
            Game.Scene.AddSingleton<GiftCodeComponent>();
        }

        /// <summary>
        /// Called from Main, so the components in this method are added at startup for the Location role.
        /// </summary>
        private static void LoadLocationServer()
        {
            if (AppTypeHelper.Is(App.AppType, AppType.LocationServer) == false)
                return;
            Game.Scene.AddSingleton<LocationComponent>();
        }

        private static void LoadMongoServer()
        {
            // MongoServer adds only DBComponent, beyond the shared components.
            if (AppTypeHelper.Is(App.AppType, AppType.MongoServer) == false)
                return;
            Game.Scene.AddSingleton<DBComponent>();
        }

        private static void LoadProxyServer()
        {
            // ProxyServer adds only HttpComponent. It gets no outer network component.
            if (AppTypeHelper.Is(App.AppType, AppType.ProxyServer) == false)
                return;
            Game.Scene.AddSingleton<HttpComponent>();
        }

        private static void LoadChargeServer()
        {
            // ChargeServer adds StoreComponent, which GameServer also adds, next to its database
            // and HTTP components.
            if (AppTypeHelper.Is(App.AppType, AppType.ChargeServer) == false)
                return;
            Game.Scene.AddSingleton<DBComponent>();
            Game.Scene.AddSingleton<ChargeServerComponent>();
            Game.Scene.AddSingleton<StoreComponent>();
            Game.Scene.AddSingleton<HttpComponent>();
        }

        private static void LoadLoginServer()
        {
            // LoginServer adds ChannelComponent and WhiteListComponent, and it is reached through
            // the outer network component.
            if (AppTypeHelper.Is(App.AppType, AppType.LoginServer) == false)
                return;
            Game.Scene.AddSingleton<LoginServerComponent>();
            Game.Scene.AddSingleton<ChannelComponent>();
            Game.Scene.AddSingleton<WhiteListComponent>();
            AddNetOuterComponent();
        }
        
        private static void LoadGameServer()
        {
            // The actor message components are added first in this role, before the outer network
            // component and the gameplay components.
            if (AppTypeHelper.Is(App.AppType, AppType.GameServer) == false)
                return;
            // 添加Actor消息分发组件
            Game.Scene.AddSingleton<ActorMessageDispatcherComponent>();
            // 添加Actor消息发送组件
            Game.Scene.AddSingleton<ActorMessageSenderComponent>();
            // 添加Actor邮箱分发组件
            Game.Scene.AddSingleton<MailboxDispatcherComponent>();
            // 添加Actor位置发送组件
            Game.Scene.AddSingleton<ActorLocationSenderComponent>();
            // 添加Actor位置代理组件
            Game.Scene.AddSingleton<LocationProxyComponent>();

            // GameServer is the only role that adds the actor message and location components, and
            // it also opens the outer endpoint.
            AddNetOuterComponent();
            Game.Scene.AddSingleton<InformationComponent>();
            // 请求登录服登录
            Game.Scene.AddSingleton<ChannelComponent>();
            //添加登录组件
            Game.Scene.AddSingleton<LoginComponent>();
            // 游戏角色管理器
            Game.Scene.AddSingleton<RoleComponent>();
            // 相当于SessionPlayerComponent
            Game.Scene.AddSingleton<PlayerComponent>();
            // 玩家网络会话组件
            Game.Scene.AddSingleton<PlayerSessionComponent>();
            // 消息发送跟踪组件
            Game.Scene.AddSingleton<MessageTrackerComponent>();
            // 世界的游戏管理器 所有玩家都放在这里
            Game.Scene.AddSingleton<GameWorldComponent>();
            // 数据中心的通信处理
            Game.Scene.AddSingleton<DataCenterComponent>();
            // Gameplay zone的参与者
            Game.Scene.AddSingleton<GameplayComponent>();
            // 角色相关屏蔽字
            Game.Scene.AddSingleton<WordFilterComponent>();
            //角色名称管理器
            Game.Scene.AddSingleton<NameComponent>();
            //接入数据平台
            Game.Scene.AddSingleton<DataPlatformComponent>();
            //接入数数
            Game.Scene.AddSingleton<ThinkingDataComponent>();
            //接入头度
            Game.Scene.AddSingleton<HiveDataComponent>();
            //推送
            Game.Scene.AddSingleton<PushNotificationComponent>();
            //防沉迷
            Game.Scene.AddSingleton<AntiAddictionComponent>();
            //GM
            Game.Scene.AddSingleton<CommandComponent>();
            // 玩家服务管理组件
            Game.Scene.AddSingleton<PlayServiceComponent>();
            // These components are added after PlayServiceComponent, in the order listed.
            Game.Scene.AddSingleton<FigureComponent>();
            Game.Scene.AddSingleton<LegionComponent>();
            //公会聊天组件
            Game.Scene.AddSingleton<ChatComponent>();
            //弹幕聊天组件 借用公会表的ChatId 但维护独立的弹幕消息ID
            Game.Scene.AddSingleton<BulletChatComponent>();
            Game.Scene.AddSingleton<FriendComponent>();
            // 服务器活动成就监听组件
            Game.Scene.AddSingleton<ServerAchieveComponent>();
            //邮件服务
            Game.Scene.AddSingleton<MailComponent>();
            //排行榜记录
            Game.Scene.AddSingleton<LogRecordComponent>();
            //排行榜service组件
            Game.Scene.AddSingleton<RankComponent>();
            //天梯
            Game.Scene.AddSingleton<LadderComponent>();
            //公会战
            Game.Scene.AddSingleton<LegionWarComponent>();
            //狂野之城
            Game.Scene.AddSingleton<WildRoarComponent>();
            //主角店铺
            Game.Scene.AddSingleton<StoreComponent>();
            //充值进程的订单组件
            Game.Scene.AddSingleton<OrderComponent>();
            //付费订单组件
            Game.Scene.AddSingleton<ChargeComponent>();
            // 活动系统
            Game.Scene.AddSingleton<ActivityComponent>();
            //时装主题
            Game.Scene.AddSingleton<ThemeComponent>();
            //伙伴商店
            Game.Scene.AddSingleton<ShopComponent>();
            //宝物品鉴
            Game.Scene.AddSingleton<RelicComponent>();
            //每日boss
            Game.Scene.AddSingleton<DailyBossComponent>();
            //阵型队伍组件
            Game.Scene.AddSingleton<MatchTeamComponent>();
            //战斗日志记录
            Game.Scene.AddSingleton<BattleLogDataComponent>();
            //战斗记录组件
            Game.Scene.AddSingleton<BattleRecordComponent>();
            //巅峰竞技场
            Game.Scene.AddSingleton<CastlePeakComponent>();
            //个人赛
            Game.Scene.AddSingleton<CupMatchComponent>();
            //公会赛
            Game.Scene.AddSingleton<LegionCupMatchComponent>();
            //隐藏值
            Game.Scene.AddSingleton<PowerComponent>();
            //红包组件
            Game.Scene.AddSingleton<RedPacketComponent>();        
        }

        /// <summary>
        /// RegionServer has no outer endpoint. Its area components mirror GameServer's figure, rank
        /// and play-service components, but at region level.
        /// </summary>
        private static void LoadRegionServer()
        {
            if (AppTypeHelper.Is(App.AppType, AppType.RegionServer) == false)
                return;
            Game.Scene.AddSingleton<InformationComponent>();
            // 消息发送跟踪组件
            Game.Scene.AddSingleton<MessageTrackerComponent>();
            // 主要是和Gameplay组件交互的
            Game.Scene.AddSingleton<GameplayComponent>();
            // 区服的玩家形象管理器
            Game.Scene.AddSingleton<AreaFigureComponent>();
            // 区服的排行榜service管理器 使用组+Zoned不会聚合主键
            Game.Scene.AddSingleton<AreaRankComponent>();
            // 区服的玩家服务管理器
            Game.Scene.AddSingleton<AreaPlayServiceComponent>();
        }

        private static void LoadCrossServer()
        {
            // CrossServer adds Zone* counterparts of several GameServer components, such as the
            // rank, legion, cup and red-packet components.
            if (AppTypeHelper.Is(App.AppType, AppType.CrossServer) == false)
                return;
            Game.Scene.AddSingleton<CrossServerComponent>();
            // 消息发送跟踪组件
            Game.Scene.AddSingleton<MessageTrackerComponent>();
            // 跨服的游戏管理器
            Game.Scene.AddSingleton<ZoneWorldComponent>();
            // 管理跨服玩法的组件
            Game.Scene.AddSingleton<GameplayComponent>();
            // 跨服的玩家形象管理器
            Game.Scene.AddSingleton<ZoneFigureComponent>();
            // 跨服的排行榜service管理器 使用组+Zoned不会聚合主键
            Game.Scene.AddSingleton<ZoneRankComponent>();
            // 跨服的公会相关数据管理组件
            Game.Scene.AddSingleton<ZoneLegionComponent>();
            // 跨服的时装主题数据管理组件
            Game.Scene.AddSingleton<ZoneThemeComponent>();
            // 跨服的合服认输管理组件
            Game.Scene.AddSingleton<ZoneMergeComponent>();
            // 跨服的巅峰数据管理组件
            Game.Scene.AddSingleton<ZoneDanComponent>();
            // 跨服的个人赛管理组件
            Game.Scene.AddSingleton<ZoneCupComponent>();  
            // 跨服的公会战
            Game.Scene.AddSingleton<ZoneLegionWarComponent>();  
            // 跨服的公会赛
            Game.Scene.AddSingleton<ZoneLegionCupComponent>();  
            // 跨服的天谕战场
            Game.Scene.AddSingleton<ZoneGodRegionComponent>();  
            // 跨服的红包组件
            Game.Scene.AddSingleton<ZoneRedPacketComponent>();  
            //骰子地图匹配组件
            Game.Scene.AddSingleton<ZoneDiceMapMatchComponent>();
            //狂野之潮
            Game.Scene.AddSingleton<ZoneWildRoarComponent>();
            //最强王者组件
            Game.Scene.AddSingleton<ZoneDailyBossComponent>();
        }

        private static void LoadBattleServer()
        {
            // BattleServer adds only InformationComponent, beyond the shared components.
            if(AppTypeHelper.Is(App.AppType, AppType.BattleServer) == false)
                return;
            Game.Scene.AddSingleton<InformationComponent>();
        }
    }
}
