/*
 * Holds version and routing settings read from a DData config. These cover test and review server
 * names, package versions for the default and Wx variants, parsed VersionInfo values, the domain
 * proxy and its encrypted form, and a set of test IPs. Config must be assigned before Parse runs.
 * Each Parse call overwrites every field from the current Config.
 */
using System.Collections.Generic;
using ETModel;

namespace ETModel
{
    public class VersionComponent : SingleComponent<VersionComponent>
    {
        public DData Config;
        public bool IsTesting { get; set; }
        public string TestServer { get; set; }
        public string ReviewServer { get; set; }
        public string WxReviewServer { get; set; }
        public string PackageVerssion;
        public string WxPackageVerssion;
        public DData FullPackageVersion;
        public DData FullReviewVersion;
        public VersionInfo ClientVersion;
        public VersionInfo ServerVersion;
        public VersionInfo ReviewVersion;
        public VersionInfo WxClientVersion;
        public VersionInfo WxServerVersion;
        public VersionInfo WxReviewVersion;
        public VersionInfo TestVersion;
        public string DomainProxy { get; set; }
        public string EncryptDomainProxy { get; set; }

        private readonly HashSet<string> IpsForTest = new HashSet<string>();

        public bool IsIpForTest(string ip)
        {
            // Exact string match against the addresses loaded by the last Parse.
            return IpsForTest.Contains(ip);
        }

        public void Parse()
        {
            // Missing keys fall back to false or null.
            IsTesting = Config.QueryBoolean("IsTesting", false);
            TestServer = Config.QueryString("TestServer", null);
            ReviewServer = Config.QueryString("ReviewServer", null);
            WxReviewServer = Config.QueryString("WxReviewServer", null);

            PackageVerssion = Config.QueryString("PackageVerssion", null);
            WxPackageVerssion = Config.QueryString("WxPackageVerssion", null);
            FullPackageVersion = Config.QueryData("FullPackageVersion");
            FullReviewVersion = Config.QueryData("FullReviewVersion");
            // A VersionInfo is constructed even when the key is missing and the string is null.
            ClientVersion = new VersionInfo(Config.QueryString("ClientVersion", null));
            ServerVersion = new VersionInfo(Config.QueryString("ServerVersion", null));
            ReviewVersion = new VersionInfo(Config.QueryString("ReviewVersion", null));

            WxClientVersion = new VersionInfo(Config.QueryString("WxClientVersion", null));
            WxServerVersion = new VersionInfo(Config.QueryString("WxServerVersion", null));
            WxReviewVersion = new VersionInfo(Config.QueryString("WxReviewVersion", null));

            TestVersion = new VersionInfo(Config.QueryString("TestVersion", null));

            DomainProxy = Config.QueryString("DomainProxy", null);
            // The encrypted form is recomputed on every Parse, so it always matches the
            // DomainProxy value just read.
            EncryptDomainProxy = Security.Encrypt64(DomainProxy, null);

            // Emptied first, so IPs dropped from the config stop counting as test IPs. If
            // "TestIPs" is absent, the set stays empty.
            IpsForTest.Clear();
            var ipsForTest = Config.QueryStringArray("TestIPs", false);
            if (ipsForTest != null)
            {
                foreach (var value in ipsForTest)
                {
                    IpsForTest.Add(value);
                }
            }
        }
    }
}
