/*
 * GM command that sets the role's GM level from "level" and reports the new level by name. IsLimit
 * returns true whenever the app is not in test mode.
 */
using ETModel;
using System;
using System.Runtime.CompilerServices;

namespace ETHotfix
{

    /// <summary>
    /// 转移权限指令
    /// </summary>
    public class gm_oper : IGMCommand
    {

        /// <summary>
        ///转移权限
        /// </summary>
        public override int Level => 0;


        /// <summary>
        /// 是否受限制
        /// </summary>
        public override Boolean IsLimit(Player player)
        {
            return !ETModel.App.Options.IsTestMode;
        }

        /// <summary>
        /// 执行GM指令
        /// </summary>
        public override async ETTask<DData> Handle(Player player, DData args)
        {
            int _GmLevel = args.QueryInt("level");
            player.Role.SerProfile.GmLevel = _GmLevel;
            string _GmLevelName = _GmLevel <= 0 ? "None" : null;
            if (_GmLevel > 0)
            {
                // Levels map to letters, so 1 gives GA and 3 gives GC, while zero or less gives
                // None.
                char _GmLevelRoleIndex = (char)('A' + (_GmLevel - 1));
                _GmLevelName = string.Format("G{0}", _GmLevelRoleIndex);
            }
            return new DData("msg", "权限等级设置为" + _GmLevelName);
        }
    }
}
