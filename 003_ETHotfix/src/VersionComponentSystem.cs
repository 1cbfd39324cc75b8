/*
 * Reads the version settings from the "Cluster/Version" text config into a DData, parses them, and
 * then answers version questions for the login and update flow. Both the awake and the load hooks
 * call the same Load, so a reload reads the file again and runs Parse again. Most queries pick a
 * WebGL-specific value or the default value by client type. Package and review lookups first try
 * an entry keyed by the check id.
 */
using ETModel;
using System;
namespace ETHotfix
{
    /// <summary>
    /// Runs once when the component is created and sends it down the same path that a reload uses.
    /// </summary>
    [ObjectSystem]
    public class VersionComponentAwakeSystem : AwakeSystem<VersionComponent>
    {
        public override void Awake(VersionComponent self)
        {
            VersionComponentSystem.Awake(self);
        }
    }

    /// <summary>
    /// Runs on a hot reload. Config and the parsed values are rebuilt from the file each time.
    /// </summary>
    [ObjectSystem]
    public class VersionComponentLoadSystem : LoadSystem<VersionComponent>
    {
        public override void Load(VersionComponent self)
        {
            VersionComponentSystem.Load(self);
        }
    }

    public static class VersionComponentSystem
    {
        public static void Awake(this VersionComponent self)
        {
            self.Load();
        }
        
        public static void Load(this VersionComponent self)
        {
            self.Config = DData.RestoreJson(ConfigHelper.GetText("Cluster/Version", ".txt"), 0);
            // Parse runs right after Config is replaced, so it always works on the content just
            // loaded.
            self.Parse();
            Log.Info($"AppVersion loaded: {self.Config}");
            // Logs a fixed list of define symbols. It does not depend on the loaded config.
            PrintDefine();
        }

        public static void PrintDefine()
        {
            Log.Event("服务端自定义宏: SERVER;ENABLE_TDANALYTICS;CHANNEL_DORNETRA;TDSHOOTER_QQ_V1;TRACE;RELEASE");
        }

        /// <summary>
        /// WebGL clients get WxClientVersion. Every other client type gets ClientVersion.
        /// </summary>
        public static VersionInfo GetClientVersion(this VersionComponent self, int client)
        {
            if (client == ClientType.WebGL)
            {
                return self.WxClientVersion;
            }
            return self.ClientVersion;
        }
        
        /// <summary>
        /// A positive checkId is looked up as a string key, so checkId 7 queries "7". A missing or
        /// empty entry, or checkId 0 or less, falls back to the value for the client type.
        /// </summary>
        public static string GetPackageVerssion(this VersionComponent self, int client, int checkId)
        {
            if (checkId > 0 && self.FullPackageVersion != null && self.FullPackageVersion.Count > 0)
            {
                var versionYaml = self.FullPackageVersion.QueryString(checkId.ToString());
                if (!string.IsNullOrEmpty(versionYaml))
                {
                    return versionYaml;
                }
            }

            if (client == ClientType.WebGL)
            {
                return self.WxPackageVerssion;
            }
            return self.PackageVerssion;
        }

        public static bool GetIsPackage(this VersionComponent self, string localVersion, string remoteVersion)
        {
            // An empty version on either side never counts as needing a package.
            if (string.IsNullOrEmpty(localVersion) || string.IsNullOrEmpty(remoteVersion))
            {
                return false;
            }
            
            VersionInfo local = new VersionInfo(localVersion);
            VersionInfo remote = new VersionInfo(remoteVersion);
            return local.CheckUpdate(remote);
        }

        public static VersionInfo GetTestVersion(this VersionComponent self)
        {
            return self.TestVersion;
        }

        public static VersionInfo GetReviewVersion(this VersionComponent self)
        {
            return self.ReviewVersion;
        }

        /// <summary>
        /// Uses the same lookup order as GetPackageVerssion. A non-empty checkId entry decides on
        /// its own: if it differs from the version, the result is false without checking the
        /// client-level review version.
        /// </summary>
        public static bool IsInReview(this VersionComponent self, string version, int client, int checkId)
        {
            if(string.IsNullOrEmpty(version))
            {
                return false;
            }
            
            if (checkId > 0 && self.FullReviewVersion != null && self.FullReviewVersion.Count > 0)
            {
                var versionYaml = self.FullReviewVersion.QueryString(checkId.ToString());
                if (!string.IsNullOrEmpty(versionYaml))
                {
                    return versionYaml == version;
                }
            }

            if (client == ClientType.WebGL)
            {
                return self.WxReviewVersion.Version == version;
            }
            return self.ReviewVersion.Version == version;
        }

        public static string GetReviewServer(this VersionComponent self, int client)
        {
            // While the whole app is in review, every client gets the dist server's HTTP address,
            // whatever its type.
            if (App.IsInReview)
            {
                return App.Config.DistServer.HttpAddress;
            }
            
            if (client == ClientType.WebGL)
            {
                return self.WxReviewServer;
            }
            
            return self.ReviewServer;
        }

        /// <summary>
        /// An "AccountServer" value in the config wins. If it is absent, the app's account server
        /// outer address is used, and the result is null if that is unset too.
        /// </summary>
        public static string GetReviewAccountServer(this VersionComponent self)
        {
            var address = self.Config.QueryString("AccountServer");
            if (string.IsNullOrEmpty(address))
            {
                address = App.Config.AccountServer?.OuterAddress;
            }
            return address;
        }

        public static string GetTestServer(this VersionComponent self)
        {
            return self.TestServer;
        }

        /// <summary>
        /// Both conditions must hold: testing must be on, and the ip must pass IsIpForTest.
        /// </summary>
        public static bool IsInTesting(this VersionComponent self, string ip)
        {
            return self.IsTesting && self.IsIpForTest(ip);
        }

        public static bool CheckLogin(this VersionComponent self, string clientVersion, int client)
        {
            VersionInfo server = null;
            if (client == ClientType.WebGL)
            {
                server = self.WxServerVersion;
            }
            else
            {
                server = self.ServerVersion;
            }
            // The parsed client version sits inside a using block, so it is disposed once Verify
            // against the chosen server version returns.
            using (VersionInfo client1 = VersionInfo.Create(clientVersion))
            {
                return client1.Verify(server);
            }
        }

        /// <summary>
        /// The two broadcasts split the players that have a User by client type, and each group
        /// gets its own version set. Players with a null User get neither message.
        /// </summary>
        public static void NotifyVersion(this VersionComponent self)
        {
            var content = new DData("client", self.ClientVersion.Version, "server", self.ServerVersion.Version, "push", self.Config.QueryString("PushVersion"));
            SingleComponent<PlayerComponent>.Instance.Broadcast(509, content, v => v.User != null &&v.User.ClientType != ClientType.WebGL);

            var wxcontent = new DData("client", self.WxClientVersion.Version, "server", self.WxServerVersion.Version, "push", self.Config.QueryString("WxPushVersion"));
            SingleComponent<PlayerComponent>.Instance.Broadcast(509, wxcontent, v => v.User != null && v.User.ClientType == ClientType.WebGL);
        }
    }
}
