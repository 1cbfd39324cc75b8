/*
 * Target-selection node that, for one given unit, collects related units chosen by Type and stores
 * them as the tree's targets. KillFrom, SummonerOrSelf, AtkTarget, FloorUnit, and Floor for
 * charger units are resolved directly from battlefield lookups. Every other type asks each camp
 * team returned for the unit to compute its relative units and merges the results. The result goes
 * to SetTargets, appended or replacing according to IsReplace, and CacheTargets is passed along
 * with it.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 相关目标
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/关联单位")]
    [System.Serializable]
    public class NPRelativeUnit : NPImpactData
    {
        /// <summary>
        /// String key matched literally in Execute. The second array holds the editor label for
        /// each key, in the same order.
        /// </summary>
        [NPBehave.Popup(new string[] { "Around", "Cross", "Neighbor", "ColNeighbor", "Floor", "Column", "Opposite", "FrontAll", "RearAll", "Front", "Rear", "FrontNear", "RearNear", "KillFrom", "AtkTarget", "SummonerOrSelf", "FloorUnit" },
            new string[] { "同层同列相邻", "同层同列所有", "左右相邻", "上下相邻", "同层", "同列", "相对位置（同行列>相邻）", "同层前方单位", "同层后方单位", "同层最前", "同层最后", "相邻前方", "相邻后方", "击杀自己的敌人", "当前攻击目标", "召唤者|本身", "同层单位" })]
        [NPBehave.CustomLabel("类型")]
        public string Type = "Around";
        [NPBehave.CustomLabel("是否替换")]
        public bool IsReplace;
        [NPBehave.CustomLabel("是否敌方")]
        public bool IsEnemy;
        [NPBehave.CustomLabel("包含死亡")]
        public bool ContainDie;
        [NPBehave.CustomLabel("缓存目标")]
        public bool CacheTargets;
        [NPBehave.CustomLabel("是否释放者")]
        public bool IsSelf;
        /// <summary>
        /// 目标改变未中断
        /// </summary>
        protected override bool IsChangeTargets => true;

        protected override void OnInit()
        {
            this.IsSelfTarget = IsSelf;
        }
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null)
                return true;
            if (this.UnAvailable) return false;
            LongArray tmp = null;
            // When isConcat is false, an empty result still clears the existing targets in the
            // final branch.
            bool isConcat = !IsReplace;
            if (Type == "KillFrom")
            {
                // A missing battle data or a stored 0 is treated as having no source, and no
                // target is produced.
                var sourceId = target.BattleData?.QueryLong("DieSourceId") ?? 0;
                if (sourceId != 0)
                {
                    var sourceUnit = target.BattleField.GetUnit(sourceId, true);
                    if (sourceUnit != null && (!sourceUnit.IsDie || ContainDie))
                    {
                        tmp = LongArray.Create(1, true);
                        tmp.Add(sourceId);
                    }
                }
            }
            else if (Type == "SummonerOrSelf")
            {
                // The array is created before the checks, so a summon whose master is missing or
                // dead leaves it empty, and the final branch disposes it.
                tmp = LongArray.Create(1, true);
                if (!target.IsSummon)
                {
                    tmp.Add(target.Id);
                }
                else
                {
                    var master = battleField.GetUnit(target.UnitData.MasterID, true);
                    if (master != null && (!master.IsDie || ContainDie))
                    {
                        tmp.Add(target.UnitData.MasterID);
                    }
                }
            }
            else if (Type == "AtkTarget")
            {
                // If the fight component has no current enemy for the target, FindEnemy runs once
                // and the lookup is repeated before giving up.
                var enemy = battleField.FightComponent.GetEnemyUnit(target.Id, true);
                if (enemy == null)
                {
                    battleField.FightComponent.FindEnemy(target);
                    enemy = battleField.FightComponent.GetEnemyUnit(target.Id);
                }
                if (enemy != null && (!enemy.IsDie || ContainDie))
                {
                    tmp = LongArray.Create(1, true);
                    tmp.Add(enemy.Id);
                }
            }
            else if (Type == "FloorUnit")
            {
                // The floor site is computed as an offset from FloorOne; for example, a unit on
                // floor 3 maps to FloorOne + 2.
                tmp = battleField.BattleUnit.GetUnitBySkillSite(target.BattleCamp,
                    SkillSite.FloorOne + target.UnitData.Floor - 1, target, ContainDie);
            }
            else if (Type == "Floor" && target.IsCharger)
            {
                // Floor for a charger unit uses the first floor site. A non-charger unit with
                // Floor falls through to the team-based lookup.
                tmp = battleField.BattleUnit.GetUnitBySkillSite(target.BattleCamp, SkillSite.FloorOne,
                    target, ContainDie);
            }
            else
            {
                // In the team-based path only guard units get results; other units return and the
                // targets are left untouched.
                if (!target.IsGuard) return true;
                List<TeamData> teams = target.BattleField.GetCampTeamsByUnit(IsEnemy, target);
                for (int i = 0; i < teams.Count; i++)
                {
                    var campTeam = teams[i];
                    if (campTeam != null)
                    {
                        var campTmp = campTeam.GetBattleRelativeUnit(target, Type, ContainDie);
                        if (campTmp != null)
                        {
                            if (tmp != null)
                            {
                                // Later team results are appended into the first non-null array
                                // and then disposed, so only one pooled array remains.
                                tmp.AddRange(campTmp, true);
                                campTmp.Dispose();
                            }
                            else
                            {
                                tmp = campTmp; 
                            }
                        }
                    }
                }
            }

            if (tmp != null && tmp.Count > 0)
            {
                this.SetTargets(CacheTargets, tmp, isConcat, false);
            }
            else
            {
                tmp?.Dispose();
                if (!isConcat)
                {
                    this.SetTargets(CacheTargets, null, false, false);
                }
            }
            return true;
        }
    }
}
