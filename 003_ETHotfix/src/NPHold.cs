/*
 * Runs a hold effect on a target: Execute waits one frame per step, adding 0.2 to passTime each
 * time, until HoldTime is reached, the target dies, the node becomes unavailable, or the release's
 * "IsInterrupt" flag is set. Before the loop, RegisterInterrupt hooks one of two interrupt
 * sources, and it unhooks that source on every exit path. OnLimitControled listens once for a
 * "UnitLimitControled" event. OnMaxHpDamage attaches OnDamage to the target's damage callback and
 * stores its threshold on the target's BattleData. Both sources signal only by setting
 * "IsInterrupt" on the release data, which the loop then reads.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("4_效果/蓄力")]
    public class NPHold: NPImpactData
    {
        [CustomLabel("蓄力时间")]
        public float HoldTime;
        [Popup(new string[] { "", "LimitControled", "MaxHpDamage" }, new string[] { "无", "受到控制", "受到最大血量百分比伤害" })]
        [CustomLabel("打断类型")]
        public string Interrupt = string.Empty;
        [CustomLabel("打断值")]
        public float InterruptValue;
        [CustomLabel("被打断返回CD")]
        public float InterruptCD;
        [CustomLabel("提示语")]
        public string HoldTip;
        [CustomLabel("带单位名")]
        public bool WithName;
        [CustomLabel("引导类型")]
        public string TutorialType;
        [CustomLabel("是否释放者")]
        public bool IsSelf;

        protected override void OnInit()
        {
            this.IsSelfTarget = this.IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if(UnAvailable) return false;
            if(target == null || target.IsDie) return true;
            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            target.RefreshCustomeAI(true, 1);
            
            Fix64 holdTime = HoldTime;
            string type = TutorialType;
            bool isTutorial = !string.IsNullOrEmpty(type);
            string eventKey = string.Empty;
            // Makes sure the tutorial message with value 1 is published at most once per Execute.
            bool firstTutorial = isTutorial;
            if(isTutorial) eventKey = type + "Tutorial";
            
            Fix64 passTime = 0;
            string interruptType = Interrupt;
            RegisterInterrupt(interruptType, skillData, releaseData, target, true);
            // HoldTime is counted in steps of 0.2 with one frame per step, so HoldTime 1.0 takes
            // about five frames.
            while (passTime < holdTime)
            {
                passTime += 0.2f;
                await skillData.BattleField.FrameTimer.WaitAsync(1);
                if(target.IsDie || UnAvailable)
                {
                    // The hook is removed before leaving, otherwise the subscription or damage
                    // callback would stay attached to the target after the hold ends.
                    RegisterInterrupt(interruptType, skillData, releaseData, target, false);
                    return false;
                }

                // Breaking out instead of returning lets the shared cleanup below unhook the
                // source and run the interrupt branch.
                if(releaseData.QueryBoolean("IsInterrupt"))
                {
                    break;
                }
                
                if(firstTutorial && passTime >= Fix64.inverse_1_2)
                {
                    firstTutorial = false;
                    battleField.MsgManager.Publish(eventKey, 1);
                }
            }
            
            RegisterInterrupt(interruptType, skillData, releaseData, target, false);
            if(UnAvailable) return false;
            if(releaseData.QueryBoolean("IsInterrupt"))
            {
                if(isTutorial) battleField.MsgManager.Publish(eventKey, 2);
                if(UnAvailable) return false;
                
                target.RefreshCustomeAI(false, 1);
                Fix64 interruptCD = this.InterruptCD;
                // Example: CoolTime 10 and InterruptCD 50 give 10 * 50 / 100 = 5, which is passed
                // to ResetTime.
                if(interruptCD > 0) skillData.ResetTime(skillData.CoolTime * interruptCD / Fix64.hundred);
                return true;
            }
            
            if(isTutorial) battleField.MsgManager.Publish(eventKey, 3);
            if(UnAvailable) return false;
            
            target.RefreshCustomeAI(false, 1);
            return true;
        }

        /// <summary>
        /// Dispatches on the type string: isRegist true hooks the source and false unhooks it. An
        /// empty or unknown type does nothing, so both calls must pass the same type.
        /// </summary>
        public void RegisterInterrupt(string type, SkillData skillData, DData releaseData, SubUnit target, bool isRegist)
        {
            if(string.IsNullOrEmpty(type))
            {
                return;
            }

            switch(type)
            {
                case "LimitControled":
                    {
                        OnLimitControled(type, skillData, releaseData, target, isRegist);
                    }
                    return;
                case "MaxHpDamage":
                    {
                        OnMaxHpDamage(type, skillData, releaseData, target, isRegist);
                    }
                    return;
            }
        }

        public void OnLimitControled(string type, SkillData skillData, DData releaseData, SubUnit target, bool isRegist)
        {
            // The release's "IID" keys the one-shot subscription, so UnsubscribeOnce removes only
            // this hold's listener.
            long skillIID = releaseData.QueryLong("IID");
            if(isRegist)
            {
                ((BattleComponent)target).SubscribeOnce<long>("UnitLimitControled", (iid) =>
                {
                    // The event carries a unit id, so only control applied to this hold's own
                    // target interrupts it.
                    if(iid == target.Id)
                    {
                        if(GlobalConstant.PrintBattleLog) target.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)} 蓄力技能被打断！", target.IsEnemy);
                        releaseData.SetBoolean("IsInterrupt", true);
                    }
                }, skillIID);
            }
            else
            {
                target.UnsubscribeOnce(skillIID);
            }
        }

        public void OnMaxHpDamage(string type, SkillData skillData, DData releaseData, SubUnit target, bool isRegist)
        {
            if(isRegist)
            {
                long skillIID = releaseData.QueryLong("IID");
                // The threshold is a percentage of the target's MaxHp, truncated to int; e.g.
                // InterruptValue 20 with MaxHp 5000 gives 1000.
                int maxDamage = (InterruptValue / Fix64.hundred * target.MaxHp).int_value;
                // OnDamage receives only the unit, so the release id, threshold and running total
                // are kept on the target's BattleData for it to read back.
                target.BattleData.SetOther("InterruptId", skillIID);
                target.BattleData.SetOther("InterruptValue", maxDamage);
                target.BattleData.SetOther("InterruptCostValue", 0);
                target.BattleField.BattleInfo.Other.Set("HoldProgressDamage", (Fix64)0);
                target.OnDamageAction += OnDamage;
            }
            else
            {
                target.OnDamageAction -= OnDamage;
            }
        }

        /// <summary>
        /// Adds the unit's LastDamage to the running total and publishes total divided by threshold
        /// as "HoldProgressDamage". Example: with threshold 1000, hits of 600 and 500 give progress
        /// 0.6 and then 1.1, and the second hit interrupts the hold.
        /// </summary>
        private void OnDamage(SubUnit unit)
        {
            long releaseID = unit.BattleData.QueryLong("InterruptId");
            if(unit.BattleField.UnAvailableSkill(releaseID)) return;
            DData releaseData = unit.BattleField.SkillRelease.Get(releaseID);
            int maxDamage = unit.BattleData.QueryInt("InterruptValue");
            int damage = unit.BattleData.QueryInt("InterruptCostValue");
            // Hits after the threshold is reached are ignored. With a threshold of 0 this check
            // returns at once, so damage never interrupts.
            if(damage >= maxDamage) return;
            damage += unit.LastDamage;
            unit.BattleData.SetOther("InterruptCostValue", damage);
            Fix64 progress = (Fix64.New(damage) / maxDamage);
            unit.BattleField.BattleInfo.Other.Set("HoldProgressDamage", progress);
            if(progress >= 1)
            {
                if(GlobalConstant.PrintBattleLog) unit.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(unit.UnitId)} 蓄力技能被打断！", unit.IsEnemy);
                releaseData.SetBoolean("IsInterrupt", true);
            }
        }
    }
}
