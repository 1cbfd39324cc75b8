/*
 * String codes for store types, each a short lower-case constant. As const fields, their values
 * are copied into any code that uses them.
 */
namespace ETHotfix
{
    public class StoreType
    {
        public const string Fake = "fake";
        public const string YS = "ys";

        public const string Emall = "emall";
        
        public const string DorneTra = "qqsy";
        public const string DorneTraQuick = "qqquick";
        public const string DorneTra2 = "qqsy2";
        public const string ZK = "zk";
        public const string Hive = "hive";
        public const string HiveWeb = "hive_web";
    }
}
