/*
 * Keeps in-memory challenge state: a busy set of string ids and the open battles keyed by battle
 * id. ZoneDanBattle.Create builds each battle with a freshly generated id and an expiry taken from
 * game time.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class ZoneDanComponent: SingleComponent<ZoneDanComponent>
    {
        public ChainTimer Timer; // 匹配倒计时
        public ZoneDan Data; // 数据
        public Scanner Scanner; // 定时任务
        public HashSet<string> BusyList = new HashSet<string>(); // 挑战方。正在迎战的，不能再被挑战
        public Dictionary<long, ZoneDanBattle> Battles = new Dictionary<long, ZoneDanBattle>(); // 挑战对战数据。
    }

    public class ZoneDanBattle
    {
        public long ID; // 唯一ID
        public string Attacker; // 挑战方
        public string AtkName;
        public int AtkRank;
        public string Defender; // 迎战方
        public string DefName;
        public int DefRank;
        public long ExpiredTime;

        /// <summary>
        /// ExpiredTime is DateMgr.Game.Now plus expired. With the default of 10, a battle created
        /// at Now = 5000 expires at 5010, in whatever unit DateMgr.Game.Now counts.
        /// </summary>
        public static ZoneDanBattle Create(string attacker, string atkName, int atkRank, string defender,
            string defName, int defRank, int expired = 10)
        {
            return new ZoneDanBattle()
            {
                ID = IdGenerater.GenerateId(),
                Attacker = attacker,
                AtkName = atkName,
                AtkRank = atkRank,
                Defender = defender,
                DefName = defName,
                DefRank = defRank,
                ExpiredTime = DateMgr.Game.Now + expired,
            };
        }
    }
}
