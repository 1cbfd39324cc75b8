/*
 * Provides a skill node that heals targets. DoArray sets the target count used for splitting the
 * heal and picks whom to heal. Cure_TargetDamage always heals the caster, CacheTargets heals the
 * units in "CacheTargets", and otherwise each given target is healed. Execute takes a base percent
 * from Value, a recorded value or the skill config, splits it across targets and waves when
 * IsAverage is set, and applies buff and main-skill multipliers. It then heals wave by wave,
 * adding low-HP and lost-HP bonuses each wave and choosing the HP or attack base by Type.
 * m_TargetNum is shared state written by DoArray and read by Execute.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 节点 : 治疗目标
    /// </summary>
    [Serializable, NPBehave.NodeMenuLabel("治疗目标")]
    public class NPCure : NPImpactData
    {
        /// <summary>
        /// Editor condition that shows AverageWave only when IsAverage is set.
        /// </summary>
        public bool GetExistAvg { get => IsAverage; }

        [NPBehave.CustomLabel("是否释放者")]
        public bool IsSelf;
        /// <summary>
        /// Selects the base value: caster attack, target attack, caster max HP, target max HP,
        /// target lost HP, or the release's "CauseSkillDamage".
        /// </summary>
        [NPBehave.Popup(new int[] { (int)SkillSubType.None, (int)SkillSubType.Cure_TargetAtk, (int)SkillSubType.Cure_SelfHpPercent,(int)SkillSubType.Cure_TargetHpPercent,(int)SkillSubType.Cure_TargetCostHpPercent,(int)SkillSubType.Cure_SkillDamage,(int)SkillSubType.Cure_TargetDamage }, new string[] {
        "针对目标回血（根据攻击力比例）", "针对目标回血（根据目标攻击力比例）","针对目标回血（根据释放者血量百分比）","针对目标回血（根据目标血量百分比）", "针对目标回血（根据目标已损失血量百分比）", "针对目标回血（根据技能伤害）","针对自己回血（根据技能伤害）" }), NPBehave.CustomLabel("治疗类型")]
        public int Type;
        /// <summary>
        /// A positive Value takes priority over the recorded value and the config value; the editor
        /// hides it when IsRecordValue is set.
        /// </summary>
        [NPBehave.Conditional("IsRecordValue", NPBehave.BoolTest.ShowIfFalse), NPBehave.CustomLabel("治疗比例%")]
        public float Value;
        /// <summary>
        /// Percent for waves after the first; zero or less reuses the first-wave percent.
        /// </summary>
        [NPBehave.CustomLabel("持续治疗比例%")]
        public float LastValue;
        /// <summary>
        /// Number of heal waves; it only takes effect when WaveInteval is also positive, otherwise
        /// one wave runs.
        /// </summary>
        [NPBehave.CustomLabel("治疗波数")]
        public int Wave;
        [NPBehave.CustomLabel("治疗波数间隔")]
        public float WaveInteval = 1f;
        [NPBehave.CustomLabel("每损失血量比例")]
        public float CostHpLine;
        [NPBehave.CustomLabel("每损失血量比例增加治疗")]
        public float CostHpPercent;
        [NPBehave.CustomLabel("每损失血量比例增加治疗上限")]
        public float CostHpLimit;
        /// <summary>
        /// With LowLine 30 and LowLineValue 50, a target at or below 30% HP gets a 1.5 multiplier
        /// on that wave.
        /// </summary>
        [NPBehave.CustomLabel("血量低于比例增强界限")]
        public float LowLine;
        [NPBehave.CustomLabel("血量低于比例增强效果")]
        public float LowLineValue;
        [NPBehave.CustomLabel("平摊伤害")]
        public bool IsAverage;
        [NPBehave.Conditional("GetExistAvg", NPBehave.BoolTest.ShowIfTrue), NPBehave.CustomLabel("平摊伤害波数")]
        public float AverageWave;
        [NPBehave.CustomLabel("是否使用属性限制")]
        public bool IsAttrLimit;
        [NPBehave.CustomLabel("是否使用记录值")]
        public bool IsRecordValue;
        /// <summary>
        /// When set and IsSelf is not, DoArray heals the units stored in "CacheTargets" instead of
        /// the given targets.
        /// </summary>
        [NPBehave.CustomLabel("给缓存目标治疗")]
        public bool CacheTargets;
        [NPBehave.Popup("GetAttrTypes", true), NPBehave.Conditional("IsAttrLimit", NPBehave.BoolTest.ShowIfTrue), NPBehave.CustomLabel("限制属性类型")]
        public string AttrType;
        [NPBehave.Conditional("IsAttrLimit", NPBehave.BoolTest.ShowIfTrue), NPBehave.CustomLabel("限制属性比例%")]
        public float LimitAttrPercent;
        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }


        /// <summary>
        /// Target count from the most recent DoArray call; Execute divides by it when IsAverage is
        /// set.
        /// </summary>
        private int m_TargetNum;
        public NPBehave.PopupValues<string> GetAttrTypes { get => BehaviourHelper.AttrType; }

        public override async ETModel.ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            var runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
            var skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            // Defaults to 1. The given target count is used only when "ImpactTarget" is not set,
            // and the cache branch may overwrite it.
            m_TargetNum = 1;
            //单位数量
            if (!runtimeTree.DData.QueryBoolean("ImpactTarget", false))
            {
                if (targets != null && targets.Count > 0)
                { m_TargetNum = targets.Count; }
            }
            // This type always heals the caster, ignoring the given targets.
            if(Type == (int)SkillSubType.Cure_TargetDamage)
            {
                return await DoTarget(battleField, releaseID, skillData.Unit);
            }
            // An empty or missing cache heals no one and returns true; the first failing DoTarget
            // stops the loop and returns false.
            if (!IsSelf && CacheTargets)
            {
                LongArray cacheArray = RuntimeTree.DData.Query<LongArray>("CacheTargets");

                //存在缓存目标
                if (cacheArray != null && cacheArray.Count > 0)
                {
                    int len = cacheArray.Length;
                    m_TargetNum = len;
                    for (int i = 0; i < len; i++)
                    {
                        if (!await DoTarget(battleField, releaseID, battleField.GetUnit(cacheArray[i])))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
                return await base.DoArray(battleField, releaseID, targets);
        }
        public override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // A missing or dead target counts as success, and this is checked before the
            // availability test.
            if (target == null || target.IsDie)
            {
                return true;
            }

            if (UnAvailable) { return false; }
            var releaseData = battleField.SkillRelease.Get(releaseID);
            var skillData = releaseData.Query<SkillData>("SkillData");
            var self = skillData.Unit;
            Fix64 lastPercent = Fix64.zero;
            Fix64 curePercent;
            // Percent source priority: a positive Value, then the recorded "RecordCureValue", then
            // the skill config's "CurePercent".
            if (Value > 0)
            {
                curePercent = (Fix64)Value;
                lastPercent = (Fix64)LastValue;
            }
            else if (IsRecordValue)
            {
                curePercent = RuntimeTree.DData.QueryFix64("RecordCureValue");
            }
            else
            {
                curePercent = skillData.Config.Other.QueryFix64("CurePercent");
            }
            
            
            if (curePercent <= Fix64.zero)
            {
                return true;
            }//说明这个技能没有治疗

            // Without a positive LastValue, later waves repeat the first-wave percent.
            if (lastPercent <= Fix64.zero)
            {
                lastPercent = curePercent;
            }

            // Example: 60 percent shared by 3 targets over an AverageWave of 2 gives 10 percent
            // per wave, which becomes 0.1 after division by 100.
            if (IsAverage) {
                curePercent /= m_TargetNum;
                lastPercent /= m_TargetNum;
                if(AverageWave > 0)
                {
                    curePercent /= AverageWave;
                    lastPercent /= AverageWave;
                }
            }
            curePercent /= Fix64.hundred;
            lastPercent /= Fix64.hundred;

            //获得回复技能的具体类型
            SkillSubType cureType = (SkillSubType)Type;
            //获取是否存在附加效果
            Fix64 extPercent = Fix64.one;
            //还有技能效果BUFF附加的治疗
            extPercent *= SingleComponent<SkillHelper>.Instance.GetEffectValue(battleField, releaseID, null);

            //在判断是否攻击单位是主技能，如果是那么效果需要增加技能者的主技能加成
            if (skillData.IsMainSkill || skillData.IsMainRefSkill)
            {
                // Main skills and main reference skills are multiplied by 1 plus the caster's
                // MainSkillPower ability.
                extPercent *= Fix64.one + self.UnitData.Ability.GetAbilityValue(AbilityTag.MainSkillPower);
            }

            // Base for both damage-based heal types, read once before the waves start.
            Fix64 causeSkillDamage = releaseData.QueryFix64("CauseSkillDamage");
            Fix64 value = Fix64.zero;
            int wave = Wave > 0 && WaveInteval > 0f ? Wave : 1;
            for (int i = 0; i < wave; i++)
            {
                // Stops the remaining waves if the target dies or the caster's data is gone during
                // a wait.
                if (target == null || target.IsDie || self.UnitData == null)
                {
                    break;
                }

                //每切片的附加效果伤害提升.
                Fix64 everySliceExtPercent = extPercent;
                if (LowLine > 0f && target.HpPercent <= LowLine / Fix64.hundred) {
                    everySliceExtPercent *= Fix64.one + LowLineValue / Fix64.hundred;
                }


                // The first wave uses the first-wave percent and later waves use lastPercent; the
                // lost-HP bonus is added per wave from the target's current HP.
                Fix64 currentPrencent = i == 0 ? curePercent : lastPercent;
                

                //个人差异性
                Fix64 perHurt;

                if (CostHpLine > 0f)
                {
                    perHurt = (Fix64)(CostHpPercent * ((1 - target.HpPercent) * 100 / CostHpLine).int_value);
                    if (perHurt > (Fix64)CostHpLimit) { perHurt = (Fix64)CostHpLimit; }
                    currentPrencent += perHurt / Fix64.hundred;
                }

                // The multipliers scale the whole wave percent, including the lost-HP bonus.
                currentPrencent *= everySliceExtPercent;

                switch (cureType)
                {
                    case SkillSubType.None:
                        value = currentPrencent * self.UnitData.Attack;

                        break;
                    case SkillSubType.Cure_TargetAtk:
                        value = currentPrencent * target.UnitData.Attack;
                        break;
                    case SkillSubType.Cure_SkillDamage:
                    case SkillSubType.Cure_TargetDamage:
                        value = currentPrencent * causeSkillDamage;
                        break;
                    case SkillSubType.Cure_SelfHpPercent:
                        value = currentPrencent * self.MaxHp; 
                        break;
                    case SkillSubType.Cure_TargetHpPercent:
                        value = currentPrencent * target.MaxHp;
                        break;
                    case SkillSubType.Cure_TargetCostHpPercent:
                        value = currentPrencent * (target.MaxHp - target.Hp);
                        break;
                }

                //针对存在属性限制的治疗类型，那么需要检测一下是否满足一定的技能治疗类型
                if (IsAttrLimit)
                {
                    // Caps the heal at LimitAttrPercent percent of the caster's base attribute; a
                    // zero attribute turns the cap off.
                    Fix64 limitAttr = LimitAttrPercent / Fix64.hundred;
                    Fix64 attr = self.GetBaseAttr(AttrType);
                    if (attr != Fix64.zero)
                    {
                        attr *= limitAttr;
                        value = Fix64.Min(value, attr);
                    }
                }
                // Overheal is the adjusted heal beyond the target's lost HP; for example, 500
                // against 300 lost stores 200 in "OverCure". It is written only when positive, so
                // an earlier value otherwise remains.
                var tmpCure = target.LifeComponent.GetRealCure(value.int_value, skillData.Unit, "None");
                var overCure = Math.Max(tmpCure - target.LifeComponent.CostHp, 0);
                if (overCure > 0) { RuntimeTree.DData.SetInt("OverCure", overCure); }
                // DoCure returns the HP actually restored, or 0 without a LifeComponent.
                int realCure = target.LifeComponent?.DoCure(tmpCure, skillData.Unit, "None", true, skillData.GetSkillKind()) ?? 0;
                if (!UnAvailable) {
                    // Adds the restored HP to the release's "CauseCure" total only while the node
                    // is still available.
                    releaseData.AddInt("CauseCure", realCure);
                }
                // Logging only. The lost-HP log adds realCure back to show the lost HP as it was
                // before this heal.
                if (GlobalConstant.PrintBattleLog)
                {
                    switch (cureType)
                    {
                        case SkillSubType.Cure_SkillDamage: case SkillSubType.Cure_TargetDamage:
                            skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]技能伤害回血: {value.int_value} = {currentPrencent.Format(4, false)} * {causeSkillDamage}  [实际回血:{realCure}]", target.IsEnemy, false, false);
                            break;
                        case SkillSubType.Cure_SelfHpPercent:
                            skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]释放者血量百分比回血: {value.int_value} = {currentPrencent.Format(4, false)} * {skillData.Unit.MaxHp} [实际回血:{realCure}]", target.IsEnemy, false, false);
                            break;
                        case SkillSubType.Cure_TargetHpPercent:
                            skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]目标血量百分比回血: {value.int_value} = {currentPrencent.Format(4, false)} * {target.MaxHp} [实际回血:{realCure}]", target.IsEnemy, false, false);
                            break;
                        case SkillSubType.Cure_TargetCostHpPercent:
                            skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]目标已损失血量百分比回血: {value.int_value} = {currentPrencent.Format(4, false)} * {target.MaxHp - target.Hp + realCure} [实际回血:{realCure}]", target.IsEnemy, false, false);
                            break;
                        case SkillSubType.Cure_TargetAtk:
                            skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]目标攻击百分比回血: {value.int_value} = {currentPrencent.Format(4, false)} * {target.UnitData.Attack} [实际回血:{realCure}]", target.IsEnemy, false, false);
                            break;
                        case SkillSubType.None:
                            skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]攻击比例: {value.int_value} = {currentPrencent.Format(4, false)} * {skillData.Unit.UnitData.Attack} [实际回血:{realCure}]", target.IsEnemy, false, false);
                            break;
                    }
                }

                // No wait follows the last wave.
                if (i == wave - 1) break;
                if (WaveInteval > 0f) {
                    // Waits WaveInteval seconds between waves; a failed wait or the node becoming
                    // unavailable returns false and cancels the remaining waves.
                    if (!await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(WaveInteval))) { return false; }
                    if(UnAvailable) { return false; }
                }
            }
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
