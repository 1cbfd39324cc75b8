/*
 * Runs a guild cup PvP battle where each side's win count weakens that side. Win counts come from
 * OnConfig as an int array or from FillData as "win1"/"win2". After base entry, each side's count
 * looks up a config whose Attr lowers that camp's base values. OverBattle logs the winning side's
 * team cache and the elapsed time, and full quick exports embed the whole fight log.
 */
using ETModel;

namespace ETHotfix
{
    public class LegionCupBattleField : PlayerBattleField
    {
        
        public override BattleType BattleType => BattleType.LegionCup;


        public override TeamType TeamType => TeamType.Colosseum;


        public override bool CloseTacticsSet => true;

        public override bool IsRealPvp => true;

        /// <summary>
        /// Win count for the player side (index 0 or "win1"); LC_WinTimes2 is the enemy side's.
        /// </summary>
        public int LC_WinTimes1 { get; private set; }
        public int LC_WinTimes2 { get; private set; }
        
        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                // Expects at least two ints; a null args keeps the current counts.
                var arr = (int[]) args;
                LC_WinTimes1 = arr[0];
                LC_WinTimes2 = arr[1];
            }
        }
        
        protected override void OnEnterBattle()
        {
            // Logged before base entry so the log holds the counts however the base setup goes.
            FillLogDb.SetInt("win1", LC_WinTimes1);
            FillLogDb.SetInt("win2", LC_WinTimes2);
            base.OnEnterBattle();
            // Runs after base.OnEnterBattle so the camp teams exist when their base values are
            // changed.
            SubPlayerAttr();
            SubEnemyAttr();
            BattleTime = 180;
        }

        public override void OverBattle()
        {
            // A win logs the player's team cache, a loss the enemy's; only one of the two is
            // written.
            if (IsWin)
            {
                FillLogDb.SetData("teamcache", GetTeamCache());
            }
            else
            {
                FillLogDb.SetData("eteamcache", GetTeamCache(true));
            }
            // Elapsed time comes from the frame counter at the moment the battle ends.
            FillLogDb.SetFloat("CostTime", BattleHelper.Frame2Time(FrameTimer.FrameCount));
            base.OverBattle();
        }

        public override void FillData(DData data)
        {
            base.FillData(data);
            LC_WinTimes1 = data.QueryInt("win1");
            LC_WinTimes2 = data.QueryInt("win2");
        }

        public override DData ExportQuickData(bool isFull = true)
        {
            var data = base.ExportQuickData(isFull);
            if (isFull)
            {
                // The whole fight log, including the win counts and team caches, goes into full
                // exports under "fill".
                data.SetData("fill", FillLogDb);
            }
            return data;
        }

        private void SubPlayerAttr()
        {
            // Zero or negative counts leave the player camp unchanged.
            if (LC_WinTimes1 <= 0) return;
            var config = LegionCupWinTimesAttrConfigCategory.Instance.Get(LC_WinTimes1);
            // Counts past the highest config id fall back to the highest config; gaps below MaxId
            // stay null and are logged as errors.
            if (config == null && LC_WinTimes1 > LegionCupWinTimesAttrConfigCategory.Instance.MaxId)
            {
                config = LegionCupWinTimesAttrConfigCategory.Instance.GetMax();
            }
            if (config == null)
            {
                Log.Error($"不存在的军团争霸属性等级{LC_WinTimes1}");
                return;
            }
            if (config.Attr == (Fix64)0) return;

            // Passes Fix64.hundred minus Attr, so a larger Attr gives a smaller value. An Attr of
            // 0 changes nothing and returns early.
            var result = Fix64.hundred - config.Attr;
            RefreshCampBasePlus(BattleCamp.Player, result, 37L);
        }
        
        private void SubEnemyAttr()
        {
            // Same steps as SubPlayerAttr, but with the enemy count and applied to the enemy camp.
            if (LC_WinTimes2 <= 0) return;
            var config = LegionCupWinTimesAttrConfigCategory.Instance.Get(LC_WinTimes2);
            if (config == null && LC_WinTimes2 > LegionCupWinTimesAttrConfigCategory.Instance.MaxId)
            {
                config = LegionCupWinTimesAttrConfigCategory.Instance.GetMax();
            }
            if (config == null)
            {
                Log.Error($"不存在的军团战扫荡等级{LC_WinTimes2}");
                return;
            }
            if (config.Attr == (Fix64)0) return;
            var result = Fix64.hundred - config.Attr;
            RefreshCampBasePlus(BattleCamp.Enemy, result, 37L);
        }
    }
}
