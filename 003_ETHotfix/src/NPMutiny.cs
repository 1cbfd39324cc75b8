/*
 * Applies a mutiny to the target for Time. Execute first calls BuffHelper.AddMutiny. When the
 * battle unit then reports a negative mutiny time for the target, Execute applies BuffList, fires
 * a Buff trigger, raises DaoGeNum on the skill's unit and may switch that unit's animation. It
 * then installs MutinyOverAction on the target to undo these steps, and RefRetain keeps the
 * release alive until that callback calls RefRelease. Both paths that pass AddMutiny end with
 * SetMutinyUnit.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;
using EnumTriggerType = ETHotfix.RefTriggerType;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("4_效果/倒戈")]
    public class NPMutiny: NPImpactData
    {
        [CustomLabel("时长")]
        public float Time;
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "增益")]
        public SingleBuffDataList BuffList;
        [SerializeReference, Reference]
        public NPChangeAnim ChangeAnim = new NPChangeAnim();

        protected override void OnInit()
        {
            List<SingleBuffData> buffDatas = this.BuffList?.List;
            if(buffDatas != null)
            {
                for(int i = 0; i < buffDatas.Count; i++)
                {
                    SingleBuffData buffData = buffDatas[i];
                    SingleComponent<SkillHelper>.Instance.InitBuffId(this.RuntimeTree, buffData);
                }
            }
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if(UnAvailable) return false;
            if(target == null || target.IsDie) return true;
            ETRuntimeTree runtimeTree = this.OwnerRuntimeTree as ETRuntimeTree;
            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            
            Fix64 lastTime = Time;
            // When AddMutiny refuses, nothing is applied or recorded, and the node still reports
            // success.
            if(!SingleComponent<BuffHelper>.Instance.AddMutiny(target, skillData.Unit))
            {
                return true;
            }
            
            if(battleField.BattleUnit.GetMutinyTime(target.Id) < 0)
            {
                SingleComponent<SkillHelper>.Instance.AddBuffs(runtimeTree, skillData, target, this.BuffList.List, skillData.Unit);
                // "IsAdd" is false for this Buff trigger and true for the one fired in
                // MutinyOverAction, so handlers reading the release data see which one fired.
                releaseData.SetBoolean("IsAdd", false);
                skillData.SkillComponent?.OnTriggerSkill(EnumTriggerType.Buff, releaseID, target);
                // 增加中立单位计数
                skillData.Unit.UnitData.Ability.AddAbility(AbilityTag.DaoGeNum, 1);
                bool existAnim = !string.IsNullOrEmpty(this.ChangeAnim.IdleAnim);
                // The animation switch needs both a configured IdleAnim and a positive MutinyNum,
                // checked after DaoGeNum was raised.
                if(existAnim && skillData.Unit.UnitData.MutinyNum > 0)
                {
                    await this.ChangeAnim.Execute(battleField, releaseID, skillData.Unit);
                }

                // Paired with RefRelease at the end of MutinyOverAction, which keeps releaseID
                // resolvable until the mutiny ends.
                battleField.SkillRelease.RefRetain(releaseID);
                target.UnitData.MutinyOverAction = () =>
                {
                    SingleComponent<SkillHelper>.Instance.RemoveBuffs(target, this.BuffList.List, true);
                    if(GlobalConstant.PrintBattleLog) battleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]结束倒戈", target.IsEnemy);
                    // Buffs are removed and the end is logged even when the release or skill is
                    // gone; the cleanup on the skill's unit and the triggers below need both.
                    if(battleField.UnAvailableSkill(releaseID) || skillData.IsDisposed) return;
                    if(skillData.Unit?.UnitData != null)
                    {
                        skillData.Unit.UnitData.Ability?.SubAbility(AbilityTag.DaoGeNum, 1);
                        // The animation resets only once MutinyNum drops to zero or below, and the
                        // unit's current state is reapplied when it is at or below Idle.
                        if(existAnim && skillData.Unit.UnitData.MutinyNum <= 0)
                        {
                            SingleComponent<SkillHelper>.Instance.ResetAnim(skillData.Unit);
                            if(skillData.Unit.UnitState <= UnitState.Idle)
                            {
                                skillData.Unit.SetUnitState(skillData.Unit.UnitState);
                            }
                        }
                    }
                    
                    skillData.SkillComponent?.OnTriggerSkill(EnumTriggerType.AfterMutiny, releaseID, target);
                    // Checked again after the AfterMutiny trigger, before the release data is
                    // written.
                    if(battleField.UnAvailableSkill(releaseID)) return;
                    releaseData.SetBoolean("IsAdd", true);
                    skillData.SkillComponent?.OnTriggerSkill(EnumTriggerType.Buff, releaseID, target);
                    battleField.SkillRelease?.RefRelease(releaseID);
                };
            }
            if(GlobalConstant.PrintBattleLog) battleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]倒戈: {lastTime}秒", target.IsEnemy);
            // Reached both for a fresh mutiny and when the existing mutiny time is not negative.
            battleField.BattleUnit.SetMutinyUnit(target.Id, lastTime, skillData.UnitIID);
            return true;
        }

        public override List<string> GetAllModels()
        {
            List<string> result = new List<string>();
            if(this.BuffList != null)
            {
                foreach(var buffData in this.BuffList)
                {
                    result.AddRange(buffData.GetAllModels(buffData));
                }
            }
            
            return result;
        }

        public override List<string> GetSkins()
        {
            List<string> result = new List<string>();
            if(this.BuffList != null)
            {
                foreach(var buffData in this.BuffList)
                {
                    result.AddRange(buffData.GetSkins(buffData));
                }
            }
            
            return result;
        }
    }
}
