/*
 * Holds the region battle state: data, timer, scanner, a busy set of int ids and open battles
 * keyed by battle id. ScanBless runs whatever callback is stored in BlessTimer, and BlessTimerId
 * is kept next to it.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class ZoneGodRegionComponent: SingleComponent<ZoneGodRegionComponent>
    {
        public ZoneGod Data; // 数据
        public ChainTimer Timer; // 匹配倒计时
        public Scanner Scanner; // 定时任务
        public long BlessTimerId;
        public Action BlessTimer;

        public void ScanBless()
        {
            // Does nothing while BlessTimer is null.
            BlessTimer?.Invoke();
        }

        public HashSet<int> BusyList = new HashSet<int>(); // 挑战方。正在迎战的，不能再被挑战
        public Dictionary<long, ZoneGodRegionBattle> Battles = new Dictionary<long, ZoneGodRegionBattle>(); // 挑战对战数据。
    }

    /// <summary>
    /// Unlike ZoneDanBattle, sides here are long ids and there is no Create factory, so callers
    /// fill the fields directly.
    /// </summary>
    public class ZoneGodRegionBattle
    {
        public long Id; // 唯一ID
        public long Attacker; // 挑战方
        public int AtkRank; // 挑战方排名。
        public long AtkPower; // 挑战方实力值。
        public string AtkName;

        public long Defender; // 迎战方
        public int DefRank; // 迎战方排名。
        public long DefPower; // 迎战方实力值。
        public string DefName;
        public bool IsWin;
        public bool IsRobot; // 是假人
        public long ExpiredTime;
    }
}
