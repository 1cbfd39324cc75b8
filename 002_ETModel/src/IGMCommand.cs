/*
 * Base class for GM commands, with a required level (GC, 3, by default) and handlers for the
 * player, dist, zone, area and generic paths. Handle is abstract and ProcessDist calls Handle with
 * no player. The other handlers return a success response by default.
 */
using System;

namespace ETModel
{
    public abstract class IGMCommand
    {
        public virtual int Level => GMLevel.GC;

        public virtual bool IsLimit(Player player)
        {
            // The limit applies only in limited mode and blocks players whose GM level is below
            // Level. For example, level 2 against the default of 3 is limited.
            if (App.Options.IsLimitedMode && player.Role.SerProfile.GmLevel < Level)
            {
                return true;
            }
            return false;
        }

        public abstract ETTask<DData> Handle(Player player, DData args);

        public virtual ETTask<DData> ProcessDist(DData args) => Handle(null, args);

        public virtual ETTask<DData> ProcessZone(DData args) => ResponseUtil.SuccessTask();

        /// <summary>
        /// 区服上命令处理
        /// </summary>
        public virtual ETTask<DData> ProcessArea(PlayServiceConfig service, DData args) => ResponseUtil.SuccessTask();

        public virtual ETTask<DData> Process(DData args) => ResponseUtil.SuccessTask();
    }

    public class GMLevel
    {
        public const int None = 0;
        
        public const int GA = 1;
        
        public const int GB = 2;
        
        public const int GC = 3;
        
        public const int GD = 4;
    }
}
