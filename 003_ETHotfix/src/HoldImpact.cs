/*
 * Runs a charged (held) skill on a unit. The unit plays its skill animation and holds for
 * OtherValue time, polling once per frame, while an interrupt listener chosen by InterruptType
 * watches for a hit or a control effect. An interrupt sets IsInterrupt in the release data. The
 * hold then ends early, may shorten the cooldown, and reports failure. Otherwise the impact waits
 * out the rest of the attack time and reports success. A delayed timer returns the unit to Idle at
 * the end of the animation, unless it is cancelled on interrupt. Tutorial-tagged skills publish
 * progress events 1, 2 and 3 along the way.
 */
using ETModel;

namespace ETHotfix
{
    public class HoldImpact : AImpactEffect
    {
        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField,
            long releaseID,
            LongArray targets = null)
        {
            // With no target list, the caster charges. Otherwise each listed unit charges in turn.
            if (targets == null)
            {
                if (battleField.UnAvailableSkill(releaseID))
                {
                    return false;
                }

                var releaseData = battleField.SkillRelease.Get(releaseID);
                var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
                if (!await Execute(battleField, releaseID, skillData.Unit))
                    return false;
            }
            else
            {
                // Targets are awaited one after another. The first failure stops the loop, and ids
                // that resolve to no unit pass, because Execute treats null as success.
                for (int i = 0; i < targets.Length; i++)
                {
                    var target = battleField.GetUnit(targets[i]);
                    if (!await Execute(battleField, releaseID, target))
                        return false;
                }
            }

            return true;
        }


        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            if (target == null)
            {
                return true;
            }

            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var releaseData = battleField.SkillRelease.Get(releaseID);
            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            // Switches the unit's custom AI with the true flag for the duration of the hold. The
            // interrupt path and the success path switch it back with false.
            target.RefreshCustomeAI(true, 1);
            var animName = GetPlayAnim(skillData);
            var waitTime = skillData.OtherValue;
            var atkTime = skillData.Config.AtkAnimTime;
            var aniState = UnitState.Skill;
            var aniTime = (Fix64) target.GetAnimTime(animName);
            // Example: animation 0.6 and hold 1.0 give delayStart 0.6, so Idle is restored at 0.6
            // + atkTime. An animation of 1.2 with a hold of 1.0 gives delayStart 0, so Idle is
            // restored at max(1.2, atkTime).
            var delayStart = aniTime < waitTime ? aniTime : Fix64.zero;
            // The token lets the interrupt path cancel the scheduled return to Idle. The timer
            // callback disposes it after firing.
            var cancel = BattleComponent.Create<BattleCancellationTokenSource>(battleField, null);
            var tutorialType = skillData.Other.QueryString("TutorialType");
            // A TutorialType entry switches on the tutorial events, which are published under
            // TutorialType plus the Tutorial suffix.
            var isTutorial = tutorialType != null;
            var eventKey = string.Empty;
            var firstTutorial = isTutorial;
            if (isTutorial)
            {
                eventKey = tutorialType + ConstEvent.Tutorial;
            }

            target.SetUnitState(aniState, null);
            skillData.BattleField.FrameTimer.Delay(
                FixHelper.MicroSec(delayStart == Fix64.zero ? Fix64.Max(aniTime, atkTime) : delayStart + atkTime),
                () =>
                {
                    target.SetUnitState(UnitState.Idle, null, true);
                    cancel.Dispose();
                }, cancel.Token);
            // When the animation is shorter than the hold, the hold loop begins only after the
            // animation has played.
            if (delayStart > Fix64.zero)
            {
                await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(delayStart));
                if (battleField.UnAvailableSkill(releaseID))
                {
                    cancel.Cancel();
                    return false;
                }
            }

            Fix64 passTime = Fix64.zero;
            var interruptType = skillData.Other.QueryString(ConstValue.InterruptType);
            // The listener is registered just before the hold loop. Every exit after this point
            // unregisters it with the false flag.
            RegisterInterrupt(interruptType, skillData, releaseData, target);
            // Each frame adds 0.2 to passTime, so a hold of 1.0 takes five frames unless an
            // interrupt breaks the loop.
            while (passTime < waitTime)
            {
                passTime += (Fix64) 0.2f;
                await skillData.BattleField.FrameTimer.WaitAsync(1);
                if (battleField.UnAvailableSkill(releaseID))
                {
                    cancel.Dispose();
                    RegisterInterrupt(interruptType, skillData, releaseData, target, false);
                    return false;
                }

                if (releaseData.QueryBoolean("IsInterrupt"))
                {
                    break;
                }

                // Event 1 is sent once, on the first frame where passTime reaches 0.5, which is
                // the third frame.
                if (firstTutorial && passTime >= (Fix64) 0.5f)
                {
                    firstTutorial = false;
                    battleField.MsgManager.Publish(eventKey, 1);
                }
            }

            RegisterInterrupt(interruptType, skillData, releaseData, target, false);
            if (battleField.UnAvailableSkill(releaseID))
            {
                cancel.Dispose();
                return false;
            }

            // The interrupt path sends tutorial event 2, cancels the pending Idle timer, sets Idle
            // immediately and restores the AI.
            if (releaseData.QueryBoolean("IsInterrupt"))
            {
                if (isTutorial)
                {
                    battleField.MsgManager.Publish(eventKey, 2);
                }

                cancel.Cancel();
                if (battleField.UnAvailableSkill(releaseID))
                {
                    return false;
                }

                target.SetUnitState(UnitState.Idle, null, true);
                target.RefreshCustomeAI(false, 1);
                // InterruptCD is a percentage of the cooldown. Example: CoolTime 10 with rate 50
                // calls ResetTime(5). A rate of 0 or below leaves the cooldown alone.
                var cdRate = skillData.Other.QueryFix64(ConstValue.InterruptCD);
                if (cdRate > 0)
                {
                    skillData.ResetTime(skillData.CoolTime * cdRate / 100);
                }

                return false;
            }

            if (isTutorial)
            {
                battleField.MsgManager.Publish(eventKey, 3);
            }

            // Waits the remainder of the attack animation after the hold. Example: atkTime 1.5
            // with a hold of 1.0 waits 0.5.
            await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(atkTime - waitTime));
            if (battleField.UnAvailableSkill(releaseID))
            {
                cancel.Dispose();
                return false;
            }

            target.RefreshCustomeAI(false, 1);
            return true;
        }

        /// <summary>
        /// Uses the AnimType entry when it is non-empty, and otherwise the "Skill" animation.
        /// </summary>
        public string GetPlayAnim(SkillData skillData)
        {
            var str = skillData.Other.QueryString("AnimType");
            if (!string.IsNullOrEmpty(str))
            {
                return str;
            }

            return "Skill";
        }

        /// <summary>
        /// Only FrozenSkill and LimitControled attach listeners. Any other type, null included,
        /// does nothing for both registering and unregistering.
        /// </summary>
        public void RegisterInterrupt(string type, SkillData skillData, DData releaseData, SubUnit target,
            bool isRegist = true)
        {
            switch (type)
            {
                case "FrozenSkill":
                    OnAttrHited(type, skillData, releaseData, target, isRegist);
                    break;
                case "LimitControled":
                    OnLimitControled(type, skillData, releaseData, target, isRegist);
                    break;
            }
        }

        public void OnAttrHited(string type, SkillData skillData, DData releaseData, SubUnit target, bool isRegist)
        {
            // The release's IID is the subscription key, so the later unsubscribe with the same
            // IID removes this listener.
            var iid = releaseData.QueryLong("IID");
            if (isRegist)
            {
                target.SubscribeOnce<SubUnit, SubUnit, int, long>("AttrHited",
                    (fromUnit, unit, attr, damageType) =>
                    {
                        if (target != null && unit.Id == target.Id)
                        {
                            // Through RegisterInterrupt, type is always FrozenSkill here. Only Hp
                            // changes with a damage type of at least 9999999 interrupt the hold.
                            if (type == "FrozenSkill")
                            {
                                if (attr != (int) UnitAttribute.Hp || damageType < 9999999)
                                    return;
                            }

                            if (GlobalConstant.PrintBattleLog)
                            {
                                target.BattleField.BattleInfo.AddLog(
                                    $"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)} " + "蓄力技能被打断！",
                                    target.IsEnemy);
                            }

                            // The hold loop polls this flag each frame, so the interrupt takes
                            // effect on the next frame.
                            releaseData.SetBoolean("IsInterrupt", true);
                        }
                    }, iid);
            }
            else
            {
                target.UnsubscribeOnce(iid);
            }
        }

        public void OnLimitControled(string type, SkillData skillData, DData releaseData, SubUnit target, bool isRegist)
        {
            // Same keying as OnAttrHited: the IID (default 0) both registers and unregisters the
            // listener.
            var iid = releaseData.QueryLong("IID", 0);
            if (isRegist)
            {
                target.SubscribeOnce<long>("UnitLimitControled",
                    (tIid) =>
                    {
                        // The event carries a unit id, and only a control effect on this unit
                        // interrupts the hold.
                        if (tIid == target.Id)
                        {
                            if (GlobalConstant.PrintBattleLog)
                            {
                                target.BattleField.BattleInfo.AddLog(
                                    $"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)} " + "蓄力技能被打断！",
                                    target.IsEnemy);
                            }
                                
                            releaseData.SetBoolean("IsInterrupt", true);
                        }
                    }, iid);
            }
            else
            {
                target.UnsubscribeOnce(iid);
            }
        }
    }
}
