/*
 * Singleton component holding the ThinkingData analytics instance and a scanner, plus an inlined
 * helper for the local clock's current time in standard format.
 */
using System.Runtime.CompilerServices;
using ThinkingData.Analytics;

namespace ETModel
{
    public class ThinkingDataComponent:SingleComponent<ThinkingDataComponent>
    {
        public TDAnalytics TA;
        public Scanner Scanner;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string Now()
        {
            return DateMgr.Local.NowStdFormat;
        }
    }
}
