/*
 * Handles request 2031, which trades several owned units for one unit of a chosen config. First
 * the Displace unlock and the target config are checked. Every listed unit must be owned, and the
 * list must have no duplicates and be at least as long as the target race requires. Each listed
 * unit then goes through RebirthUnit, all of them are removed, and the target unit is added.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    //战姬置换
    public class CMD_UNIT_DISPLACE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2031;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlock(UnlockKind.Displace))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            int toUnit = args.QueryInt("toUnit");
            List<long> iidList = args.QueryLongList("iid");
            //判断到战姬存在
            UnitConfig toUnitConfig = UnitConfigCategory.Instance.Get(toUnit);
            if (toUnitConfig == null)
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }
            //判断(消耗)战姬存在
            for (int i = 0; i < iidList.Count; i++)
            {
                if (!player.ContainsUnit(iidList[i]))
                {
                    return ResponseUtil.CommonError("Unit_NoFound");
                }
            }
            // Required count by target race: 2 for Human, Demon, Elf and Machinery, 3 for Demigod
            // and Darkin, and 0 for any other race.
            int count = 0;
            UnitRace race = toUnitConfig.UnitRace;
            switch (race)
            {
                case UnitRace.Human: count = 2; break;
                case UnitRace.Demon: count = 2; break;
                case UnitRace.Elf: count = 2; break;
                case UnitRace.Machinery: count = 2; break;
                case UnitRace.Demigod: count = 3; break;
                case UnitRace.Darkin: count = 3; break;
            }

            // For a Demigod target, two ids fail because 3 > 2; the HashSet count falls below the
            // list count whenever an id repeats.
            if (count > iidList.Count || new HashSet<long>(iidList).Count != iidList.Count)
            {
                return ResponseUtil.CommonError("");
            }
            for(int i = 0; i < iidList.Count; i++)
            {
                // The first non-empty string from RebirthUnit is returned as the error code.
                var param = PlayerExtension.RebirthUnit(player, iidList[i], true, true,true);
                if(!string.IsNullOrEmpty(param))
                {
                    return ResponseUtil.CommonError(param);
                }
            }
            //消耗消耗战姬
            for (int i = 0; i < iidList.Count; i++)
            {
                player.RemoveUnit(iidList[i], "英雄置换");
            }
            //获取目标战姬
            player.AddUnit(toUnit, "英雄置换", 0, 0, 0);
            DData bonus = new DData();
            bonus.Set("bonus", player.Role.ExportBonus());
            return bonus;
        }
    }
}
