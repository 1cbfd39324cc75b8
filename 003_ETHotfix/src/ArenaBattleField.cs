/*
 * Obsolete arena battle whose team type comes from the config argument and whose progress is
 * tracked by Step.
 */
using ETModel;

namespace ETHotfix
{
    //竞技场战场(开始战斗时只有保卫塔，保证模拟战与实际战斗的一致性)
    [System.Obsolete("高阶竞技场已废弃")]
    public class ArenaBattleField : PlayerBattleField
    {
        public int Step = 0;
        public bool IsJump = false;
        private int m_TeamType = 0;

        public override BattleType BattleType => BattleType.Arena;
        /// <summary>
        /// This is the int that OnConfig received, or 0 when no argument was given.
        /// </summary>
        public override TeamType TeamType => (TeamType)m_TeamType;

        public override bool CloseTacticsSet => true;
        public override bool ExitJump => true;
        public override bool BeforeBattleResult => true;
        public override bool PreJumpBeforeFight => false;
        public override bool CantExit => true;
        public override bool IsRealPvp => true;//是否真实PVP
        protected override void OnAwake()
        {
            base.OnAwake();
            // Every battle starts at step 1, and SetStep moves it on.
            this.Step = 1;
            this.IsJump = false;
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            BattleTime = 180;
            // Only step 1 writes BattleId into BattleInfo.Other under ArenaId.
            if (Step == 1)
            {
                BattleInfo.Other.SetLong("ArenaId", BattleId);
            }
        }

        public void SetStep(int step)
        {
            this.Step = step;
        }
        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                // args must be a boxed int, because any other type makes the unboxing cast throw.
                m_TeamType = (int)args;
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
        }
    }
}
