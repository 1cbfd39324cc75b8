using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ETModel
{
    public class App
    {
        public static readonly bool IsDebug = false;

        public static AppType AppType;

        public static int AppId;
        public static bool RunLocalMessage = true;

        public const int DataVersion = 1; // 游戏数据版本

        /// <summary>
        /// 开区的ID
        /// </summary>
        public static int DistId;
        /// <summary>
        /// 开区的String类型ID
        /// </summary>
        public static string DistIdStr;

        public static bool EnableOpcodeTrace = false;
        public static bool EnableCommandTrace = DebugTrue();
        public static bool EnableInnerTrace = DebugTrue();
        public static bool EnableHttpProfiler = DebugTrue();
        public static bool EnableHttpTrace = DebugTrue();
        public static bool EnableLoginTrace = DebugTrue();
        public static bool EnableChargeTrace = DebugTrue();
        public static bool EnableAntiAddiction = false;
        public static bool EnableThinkingData = true;
        public static bool EnableHiveData = false;
        public static bool EnableWhiteDist = true;

        public static string MaxRegisterText = "2000";
        public static int MaxRegister = 2000;
        public static string MaintainTips = null;
        public static string TestIDCard = "110101199003076317";
        public static string TestIDName = "张三";

        public static readonly HashSet<string> HttpUrls = new HashSet<string>();

        public static readonly Dictionary<string, RedisConfig> Redis = new Dictionary<string, RedisConfig>();

        public static bool SupportVoucher = true; // 是否支持券支付

        public static bool SupportFakeStore = true; // 是否支持假商店（支持代币）

        public static bool SupportSandbox = true; // 是否支持沙盒

        public static bool IsInReview = false; // 是否是审查模式
        public static bool IsInReviewHide = false; // 是否隐藏审查按钮
        
        public static long OpenTime;
        public static long OpenDayTime;
        public static string Name;
        public static bool IsWindows => RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        public static bool IsLinux => RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
        public static bool IsOSX => RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

        public static AServerConfig Config;
        public static bool IsReady;
        
        private static Options s_Options;
        public static Options Options
        {
            get => s_Options;
            private set
            {
                s_Options = value;
                IsInReview = s_Options.IsReviewMode;
            }
        }

        public static GameServerConfig GameServerConfig => Config as GameServerConfig;

        public static string ToLocalize(string text)
        {
            return "$" + text;
        }

        public static string ToLocalize(params object[] args)
        {
            var result = Serializer.Text.Temp;
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0)
                {
                    result.Append('|');
                }
                result.Append('$');
                result.Append(args[i]);
            }
            return result.ToString();
        }

        public static string ToLocalize(string format, int arg)
        {
            var result = Serializer.Text.Temp;
            result.Append('$');
            result.Append(format);
            result.Append('|');
            result.Append(arg);
            return result.ToString();
        }

        public static string ToLocalize(string format, string arg)
        {
            var result = Serializer.Text.Temp;
            result.Append('$');
            result.Append(format);
            result.Append('|');
            result.Append('$');
            result.Append(arg);
            return result.ToString();
        }

        public static string ToLocalize(string format, string arg1, int arg2)
        {
            var result = Serializer.Text.Temp;
            result.Append('$');
            result.Append(format);
            result.Append('|');
            result.Append('$');
            result.Append(arg1);
            result.Append('|');
            result.Append(arg2);
            return result.ToString();
        }

        public static string JoinLocalize(string arg1, string arg2)
        {
            var result = Serializer.Text.Temp;
            result.Append(arg1);
            result.Append('|');
            result.Append(arg2);
            return result.ToString();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string LOGIN_HISTORY(string account)
        {
            return RedisConst.GenerateKey("hy", account);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string LOGIN_DIST()
        {
            return "dist";
        }

        public static T GetConfig<T>() where T : AServerConfig
        {
            return Config as T;
        }

        public static void Initialize(AppType appType, AServerConfig config)
        {
            AppType = appType;
            Config = config;
            AppId = config.Id;
            Name = config.Name;
            IdGenerater.AppId = AppId;
            ConsoleTitle.SetTitle($"[{Name} & {AppType}:{AppId}]");
            if(config is GameServerConfig gameConfig)
            {
                DistId = gameConfig.DistId;
                DistIdStr = gameConfig.DistIdStr;
                SetOpenTime(gameConfig.OpenTime);
                ConsoleTitle.SetTitle($"[{Name}:{DistId} & {AppType}:{AppId}]");
                AddRedisAndHttp(AppType.GameServer, config);
            }
            AddRedisAndHttp(AppType.ManagerServer, config.ManagerServer);
            AddRedisAndHttp(AppType.AccountServer, config.AccountServer);
            AddRedisAndHttp(AppType.CenterServer, config.CenterServer);
            AddRedisAndHttp(AppType.ProxyServer, config.ProxyServer);
            AddRedisAndHttp(AppType.DistServer, config.DistServer);
            AddRedisAndHttp(AppType.ChargeServer, config.ChargeServer);
            AddRedisAndHttp(AppType.LoginServer, config.LoginServer);
            AddRedisAndHttp(AppType.CrossServer, config.CrossServer);
            AddRedisAndHttp(AppType.RegionServer, config.RegionServer);
        }

        static void AddRedisAndHttp(AppType type, AServerConfig config)
        {
            if (AppTypeHelper.Is(AppType, type) && config != null)
            {
                Redis.AddRange(config.Redis);
                if (config.HttpUrl != null)
                {
                    HttpUrls.Add(config.HttpUrl);
                }
            }
        }

        public static Session GetSession(AppType type)
        {
            if (AppType == AppType.AllServer)
            {
                return GetSession(Config.InnerIPPort);
            }
            switch (type)
            {
                case AppType.ManagerServer:
                    return GetSession(Config.ManagerServer.InnerIPPort);
                case AppType.CenterServer:
                    return GetSession(Config.CenterServer.InnerIPPort);
                case AppType.DistServer:
                    return GetSession(Config.DistServer.InnerIPPort);
                case AppType.AccountServer:
                    return GetSession(Config.AccountServer.InnerIPPort);
                case AppType.LoginServer:
                    return GetSession(Config.LoginServer.InnerIPPort);
                case AppType.MongoServer:
                    return GetSession(Config.MongoServer.InnerIPPort);
                case AppType.ChargeServer:
                    return GetSession(Config.ChargeServer.InnerIPPort);
                case AppType.ProxyServer:
                    return GetSession(Config.ProxyServer.InnerIPPort);
                case AppType.BattleServer:
                    return GetSession(Config.BattleServer.InnerIPPort);
                default:
                    Log.Error($"Not config session of server type {type}.");
                    return null;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsLocalSession(Session session)
        {
            var local = RunLocalMessage && Config.InnerIPPort.Equals(session.RemoteAddress);
            return local;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsLocalAddress(Session session)
        {
            return Config.InnerIPPort.Address.Equals(session.RemoteAddress.Address);
        }

        public static Session GetSession(IPEndPoint innerIPPort)
        {
            // An AllServer process is every role, so every role's address is this process, as
            // GetSession(AppType) has it.
            return Game.Scene.GetComponent<NetInnerComponent>().Get(AppType == AppType.AllServer ? Config.InnerIPPort : innerIPPort);
        }

        public static void SetOpenTime(long time)
        {
            OpenTime = time;
            OpenDayTime = DateMgr.Game.GetDayStartTime(time);
        }

        public static int GetOpenDays()
        {
            return (int)(DateMgr.Game.GetDayStartTime() - OpenDayTime) / 86400 + 1;
        }

        public static bool DebugTrue()
        {
#if DEBUG && ((SERVER && ENABLE_SERVER_DEBUG) || (CLIENT && ENABLE_CLIENT_DEBUG))
            return true;
#else
            return false;
#endif
        }

        public static bool EditorTrue()
        {
#if DEBUG && (UNITY_EDITOR || ((SERVER && ENABLE_SERVER_DEBUG) || (CLIENT && ENABLE_CLIENT_DEBUG)))
            return true;
#else
            return false;
#endif
        }

        public static void Prepare(Options options)
        {
            Options = options;
            if (Directory.Exists(options.TempRoot))
            {
                Directory.Delete(options.TempRoot, true);
            }
            Directory.CreateDirectory(options.TempRoot);
            ServerResources.Initialize();
            options.LoadSettings();
        }

        public static void Cleanup()
        {
            ServerResources.I.Dispose();
            if (Directory.Exists(Options.TempRoot))
            {
                Directory.Delete(Options.TempRoot, true);
            }
        }
    }
}
