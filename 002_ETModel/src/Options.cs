/*
 * Builds the process options from command line arguments. With no arguments it uses the first
 * argument line of a local or shared config file. It then offers helpers for run modes, culture
 * checks and log file paths. Parse must run first, and LoadSettings then fills Settings from the
 * cluster JSON. Mode 3 counts as both stress and test mode, since test covers 2 to 9. The log,
 * role and account folders are resolved against the current directory on first use and cached.
 */
using CommandLine;
using System.IO;
using System.Text.Json;

namespace ETModel
{
    public class Options
    {
        private const string AppConfig = "App.config";

        private const string LocalAppConfig = "App.config.local";

        // 命令行参数采用CommandLineParser库, 使用方法参考: https://github.com/commandlineparser/commandline

        [Option("appId", Required = false, Default = 1)]
        public int AppId { get; set; }

        /// <summary>
        /// Like the other options, this is set from --appType=value and keeps its Default when the
        /// flag is absent.
        /// </summary>
        [Option("appType", Required = false, Default = AppType.None)]
        public AppType AppType { get; set; }

        [Option("config", Required = false, Default = "")]
        public string Config { get; set; }

        [Option("culture", Required = false, Default = "none")]
        public string Culture { get; set; }

        [Option("currency", Required = false, Default = "RMB")]
        public string Currency { get; set; }

        [Option("state", Required = false, Default = 1)]
        public int State { get; set; }

        [Option("temproot", Required = false, Default = "../Temp")]
        public string TempRoot { get; set; }

        [Option("logsroot", Required = false, Default = "../Logs")]
        public string LogsRoot { get; set; }

        /// <summary>
        /// 运行模式：0(常规模式)，1(审核模式)，2(测试模式)，3(压测模式)，4(权限模式)，11(Beta模式)
        /// </summary>
        [Option("mode", Required = false, Default = 0, HelpText = "运行模式：0(常规模式)，1(审核模式)，2(测试模式)，3(压测模式)，4(权限模式)，11(Beta模式)")]
        public int Mode { get; set; }

        [Option("channel", Required = false, Default = "none")]
        public string Channel { get; set; }
        
        [Option("report", Required = false, Default = 0, HelpText = "0：TDCategory(本地文件)，1：TDBatch(HTTP批量发送)")]
        public int TDConsumer { get; set; }

        /// <summary>
        /// redis连接池大小
        /// </summary>
        [Option("redis", Required = false, Default = 0)]
        public int RedisPoolSize { get; set; }
        
        /// <summary>
        /// 集群配置
        /// </summary>
        public Settings Settings { get; set; }
        
        /// <summary>
        /// Beta模式
        /// </summary>
        public bool IsBetaMode => Mode == 11;

        /// <summary>
        /// 审核模式
        /// </summary>
        public bool IsReviewMode => Mode == 1;

        /// <summary>
        /// 压测模式
        /// </summary>
        public bool IsStressMode => Mode == 3;

        /// <summary>
        /// 权限模式
        /// </summary>
        public bool IsLimitedMode => Mode == 4;

        /// <summary>
        /// 测试模式：2到9之间的模式
        /// </summary>
        public bool IsTestMode => Mode >= 2 && Mode < 10;

        /// <summary>
        /// 检查是否简体中文
        /// </summary>
        public bool IsSimplifiedChinese => CheckCulture("zh_CN");

        /// <summary>
        /// 检查是否繁体中文
        /// </summary>
        public bool IsTraditionalChinese => CheckCulture("zh_TW") || CheckCulture("zh_HK");
        
        /// <summary>
        /// 检查是否韩文
        /// </summary>
        public bool IsKorean => CheckCulture("ko_KR");
        
        /// <summary>
        /// A Culture of none matches every culture, so IsSimplifiedChinese, IsTraditionalChinese
        /// and IsKorean are all true in that case. Otherwise the compare ignores case, so ZH_cn
        /// matches zh_CN.
        /// </summary>
        private bool CheckCulture(string culture)
        {
            if (Culture.Equals("none", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            
            return Culture.Equals(culture, System.StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// TempRoot is used as given, so with the default ../Temp the result stays relative to the
        /// current directory.
        /// </summary>
        public string GetTempPath(string path)
        {
            return System.IO.Path.Combine(TempRoot, path);
        }

        /// <summary>
        /// Cached absolute folders; once set, they ignore later changes to LogsRoot or the current
        /// directory.
        /// </summary>
        private string m_LogDirs;
        private string m_RoleDirs;
        private string m_AccountDirs;

        /// <summary>
        /// Joins the current directory and LogsRoot and resolves the result to an absolute path
        /// once. Unlike GetRoleFile and GetAccountFile, it does not create the folder.
        /// </summary>
        public string GetLogFile(string file)
        {
            if (m_LogDirs == null)
            {
                m_LogDirs = System.IO.Path.GetFullPath(System.IO.Path.Combine(Directory.GetCurrentDirectory(), LogsRoot));
            }

            return System.IO.Path.Combine(m_LogDirs, file);
        }
        
        /// <summary>
        /// Creates the Roles folder under LogsRoot when it is missing. The extension is added only
        /// to names without one: 1001 becomes 1001.txt, and a.log stays a.log.
        /// </summary>
        public string GetRoleFile(string file, string extension = ".txt")
        {
            if (m_RoleDirs == null)
            {
                m_RoleDirs = System.IO.Path.GetFullPath(System.IO.Path.Combine(Directory.GetCurrentDirectory(), System.IO.Path.Combine(LogsRoot, "Roles")));
            }

            if (!Directory.Exists(m_RoleDirs))
            {
                Directory.CreateDirectory(m_RoleDirs);
            }

            if (!System.IO.Path.HasExtension(file))
            {
                file = System.IO.Path.ChangeExtension(file, extension);
            }
            
            return System.IO.Path.Combine(m_RoleDirs, file);
        }
        
        /// <summary>
        /// Works like GetRoleFile, but under an Accounts folder.
        /// </summary>
        public string GetAccountFile(string file, string extension = ".txt")
        {
            if (m_AccountDirs == null)
            {
                m_AccountDirs = System.IO.Path.GetFullPath(System.IO.Path.Combine(Directory.GetCurrentDirectory(), System.IO.Path.Combine(LogsRoot, "Accounts")));
            }

            if (!Directory.Exists(m_AccountDirs))
            {
                Directory.CreateDirectory(m_AccountDirs);
            }

            if (!System.IO.Path.HasExtension(file))
            {
                file = System.IO.Path.ChangeExtension(file, extension);
            }
            
            return System.IO.Path.Combine(m_AccountDirs, file);
        }

        /// <summary>
        /// With no arguments, App.config.local wins over App.config, and with neither file present
        /// the call throws.
        /// </summary>
        public static Options Parse(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                if (File.Exists(LocalAppConfig))
                {
                    args = ReadFromConfig(LocalAppConfig);
                }
                else if (File.Exists(AppConfig))
                {
                    args = ReadFromConfig(AppConfig);
                }
                else
                {
                    throw new System.Exception("未指定启动配置，请从命令行传入参数或在App.config文件中配置参数，参数格式为--appId=AppId --appType=AppType");
                }
            }

            Options result = null;
            // WithNotParsed throws on any parse error, so WithParsed is the only path that sets
            // result.
            Parser.Default.ParseArguments<Options>(args)
                .WithNotParsed(error => { throw new System.Exception("命令行格式错误!"); })
                .WithParsed(options => result = options);
            return result;

            // Returns the first line whose trimmed text starts with --, split on spaces and tabs
            // with empty parts dropped, so --appId=2   --mode=3 gives two arguments. With no such
            // line it returns null.
            string[] ReadFromConfig(string file)
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    if (!line.Trim().StartsWith("--"))
                    {
                        continue;
                    }
            
                    return line.Split(new[]
                    {
                        ' ', '\t'
                    }, System.StringSplitOptions.RemoveEmptyEntries);
                }

                return null;
            }
        }

        /// <summary>
        /// Empty or missing text gives default Settings. Otherwise the JSON may have comments,
        /// trailing commas and keys in any case.
        /// </summary>
        public void LoadSettings()
        {
            string settings = ConfigHelper.GetText("Cluster/Settings", ".json");
            Settings = string.IsNullOrEmpty(settings) ? new Settings() : JsonSerializer.Deserialize<Settings>(settings, new JsonSerializerOptions { AllowTrailingCommas = true, PropertyNameCaseInsensitive = true, ReadCommentHandling =JsonCommentHandling.Skip });
        }
    }
}
