/*
 * Singleton component holding the Hive batch consumer and a scanner, plus a helper that returns
 * the local clock's current time in standard format.
 */
using System.Runtime.CompilerServices;

namespace ETModel
{
    public class HiveDataComponent:SingleComponent<HiveDataComponent>
    {
        public HiveBatchConsumer HA;
        public Scanner Scanner;
        //获取日志服务可用的当前时间
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string Now()
        {
            return DateMgr.Local.NowStdFormat;
        }
    }
}
