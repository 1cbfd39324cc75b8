/*
 * Runs a player-versus-player castle battle in which the enemy camp can get a global damage bonus
 * set by a defence buff level. The level comes either from OnConfig as a boxed int or from
 * FillData under "defBuffLevel". On entry it is written to the fight log, the base entry runs, the
 * level is turned into a bonus, and the timer is set to 180 seconds.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 攻城押款
    /// </summary>
    public class CastleTrainCampBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.CastleTrainCamp;

        public override TeamType TeamType => TeamType.Max;

        public override bool CloseTacticsSet => true;

        public override bool ExitJump => true;
        public override bool BeforeBattleResult => true;
        public override bool PreJumpBeforeFight => true;
        public override bool CantExit => true;
        public override bool IsRealPvp => true;
        
        /// <summary>
        /// Defence buff level; zero or less means no enemy bonus is applied.
        /// </summary>
        int m_DefBuffLevel;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            FillLogDb.SetInt("defBuffLevel", m_DefBuffLevel);
            base.OnEnterBattle();
            RefreshDefBuff();
            BattleTime = 180;
        }

        private void RefreshDefBuff()
        {
            if (m_DefBuffLevel > 0)
            {
                Fix64 rate = Fix64.hundred;

                Fix64[] defBuff = CommonConfig.CastleTrainCampDefBuff;
                int maxLen = defBuff.Length;
                // Levels past the end of the table are clamped to its last entry. With a
                // three-entry table, level 5 uses defBuff[2] and level 2 uses defBuff[1], and the
                // rate becomes 100 plus that entry.
                if (m_DefBuffLevel >= maxLen)
                {
                    rate += defBuff[maxLen - 1];
                }
                else
                {
                    rate += defBuff[m_DefBuffLevel - 1];
                }

                RefreshCampBasePlus(BattleCamp.Enemy, rate, (long)BffAttrType.GlobalDamagePlus);
            }
        }

        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                m_DefBuffLevel = (int)args;
            }
        }

        public override void FillData(DData data)
        {
            base.FillData(data);
            m_DefBuffLevel = data.QueryInt("defBuffLevel", 0);
        }
    }
}
