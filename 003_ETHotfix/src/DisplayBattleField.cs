/*
 * Replaces the base entry with a short setup: it loads the level config, resets progress and wave,
 * applies special attributes, then marks the team ready. Loading runs asynchronously and refreshes
 * the load state only after preloading succeeds.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 演示战斗 这局像快进一样
    /// 目前使用情况：引导使用
    /// </summary>
    public class DisplayBattleField: NormalBattleField
    {
        public override BattleType BattleType => BattleType.Display;

        public override TeamType TeamType => TeamType.BoosDaily;

        protected override void OnAwake()
        {
            base.OnAwake();
        }
        
        protected override void OnEnterBattle()
        {
            this.LevelConfig = LevelHelper.Instance.GetLevel(this.BattleInfo.Chapter, this.BattleInfo.Level);
            this.Progress = Fix64.zero;//进入这里为准了 上一张关卡如果没有胜利肯定是0
            // Waves count from 1.
            this.CurWave = 1;
            SetSpecialAttr();
            AfterTeamReady();
        }
        
        protected override void OnLoad()
        {
            LoadLevel().Coroutine();
        }
        
        private async ETVoid LoadLevel()
        {
            // A true "NoMove" flag in Other turns off move entry even when IsMoveEnter is true.
            var isMoveEnter = IsMoveEnter && !BattleInfo.Other.QueryBoolean("NoMove");
            // If preloading fails, RefreshLoadState is never reached.
            if (!await this.BattleInfo.PreloadBattle(isMoveEnter))
                return;

            RefreshLoadState();
        }
    }
}
