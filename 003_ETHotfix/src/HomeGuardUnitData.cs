/*
 * A battle unit variant for home guards. It uses the team cast to HomeGuardTeamData and switches
 * off equipment, holy item, throne, zodiac, collection, dress and emblem contributions with empty
 * overrides. Awake sets up battle, team and camp itself and works even with no team. Initialize
 * falls back to a fresh config when there is no battle field. Refresh runs DoRefreshHomeGuard in
 * place of the base refresh chain.
 */
using ETModel;

namespace ETHotfix
{
    public class HomeGuardUnitData : BattleUnitData
    {
        /// <summary>
        /// Any other team type gives null here, so the inherited team lookups that use ?. skip
        /// their work.
        /// </summary>
        public override BattleTeamData BattleTeamData => TeamData as HomeGuardTeamData;
        /// <summary>
        /// 刷新装备属性
        /// </summary>
        protected override void OnRefreshUnitEquipsAttr()
        {
        }
        /// <summary>
        /// 刷新圣物属性和技能
        /// </summary>
        protected override void OnRefreshHolyItemAttrAndSkill()
        {
        }

        /// <summary>
        /// 获取契物信息
        /// </summary>
        /// <returns></returns>
        public override ThroneEns GetThrone()
        {
            return null;
        }

        /// <summary>
        /// 刷新契物属性和技能
        /// </summary>
        protected override void OnRefreshThroneAttrAndSkill()
        {
        }
        /// <summary>
        /// 刷新生肖属性和技能
        /// </summary>
        protected override void OnRefreshZodiacAttrAndSkill()
        {
        }
        /// <summary>
        /// 刷新基建属性
        /// </summary>
        protected override void OnRefreshCollectionSkill()
        {
        }
        /// <summary>
        /// 刷新皮肤加成属性
        /// </summary>
        protected override void OnRefreshDressAttr()
        {
        }
        /// <summary>
        /// 刷新纹章属性和技能
        /// </summary>
        protected override void OnRefreshUnitEmblemAttrAndSkill()
        {
        }

        public override void Awake(TeamData team)
        {
            // Does not call base.Awake. The battle is set before OnInit and the team is stored
            // before Initialize, which decides its path by BattleField. A null team gives the
            // Player camp and no battle field.
            SetBattle(team == null ? null : team.BattleField);
            OnInit();
            m_TeamData = team;
            RealCamp = BattleCamp = team == null ? BattleCamp.Player : team.BattleCamp;
            Initialize();
        }

        public override void Awake(TeamData team, DData data)
        {
            base.Awake(team, data);
        }

        protected override void Initialize()
        {
            if (BattleField != null)
            {
                base.Initialize();
            }
            else
            {
                Cfg = UnitDataCfg.Create();
            }
        }

        protected override void DoRefresh(bool team = false)
        {
            DoRefreshHomeGuard();
            // Only BeforeReadyBattle is rerun after Ready; AfterTeamReady is not called here.
            if (BattleField.State >= BattleState.Ready)
            {
                BeforeReadyBattle();
            }
        }
    }
}
