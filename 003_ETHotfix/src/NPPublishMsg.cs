/*
 * Turns a behaviour-tree node into battle messages. DoArray can first wait on the battle's frame
 * timer, then picks the message key. Three skill-release keys are routed through Publish to the
 * Trigger methods together with a resolved target. Any other key is published on the battle's
 * MsgManager with up to four float arguments. The static Publish and Trigger methods take every
 * value as a parameter, so they can also be called without a node instance.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("5_流程/发送消息")]
    public class NPPublishMsg: NPImpactData
    {
        /// <summary>
        /// The editor popup for this field is filled from BehaviourHelper.GetMsgIds through the
        /// GetMsgIds property below, which is named as a string in the attribute.
        /// </summary>
        [Popup("GetMsgIds")]
        [CustomLabel("消息ID")]
        public string Key = "";

        [SerializeFieldList(CustomLabel ="参数列表", EmptyLabel ="无")]
        public FloatList Args = new FloatList();

        public PopupValues<string> GetMsgIds => BehaviourHelper.GetMsgIds;

        /// <summary>
        /// This field is shown in the editor only while Key is empty. At run time a non-empty
        /// CustomKey replaces Key.
        /// </summary>
        [Conditional("IsCustom", BoolTest.ShowIfTrue)]
        [CustomLabel("自定义消息ID")]
        public string CustomKey;

        [Popup(new[] { "", "Self", "Castle", "Targets", "Heros" }, new[] { "默认", "自己", "堡垒", "当前目标组", "所有英雄" })]
        [CustomLabel("触发目标类型")]
        public string TriggerTargetType;

        [CustomLabel("持续时长（<0=永久）")]
        public float LastTime;

        [CustomLabel("延时发送")]
        public float Delay;

        [CustomLabel("是否等待")]
        public bool IsWait;

        public bool IsCustom => Key == "";

        /// <summary>
        /// The delay is either awaited in DoArray or handed on as delayTime, never both. With
        /// IsWait true and Delay 2, DoArray waits 2 seconds and passes 0. With IsWait false,
        /// nothing is awaited and 2 is passed. The generic publish path does not use DelayTime.
        /// </summary>
        private float DelayTime => IsWait ? 0 : Delay;

        public override bool IsArray => true;
        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            string key = Key;

            // If the frame timer wait fails, the node returns false and nothing is published.
            if (IsWait && Delay > 0)
            {
                if (!await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(Delay)))
                    return false;
            }

            if (!string.IsNullOrEmpty(CustomKey))
                key = CustomKey;

            // Skill-release keys skip Args and go through the static Publish with the resolved
            // target, DelayTime and LastTime.
            if (IsCustomPublish(key))
            {
                var target = GetTargets(battleField, releaseID, targets);
                Publish(battleField, key, RuntimeTree.SubUnit, target.Item1, target.Item2, RuntimeTree.SkillConfig, DelayTime, LastTime, 0, true);
                return true;
            }

            // An empty Key with no CustomKey publishes nothing and still counts as success.
            if (string.IsNullOrEmpty(key))
                return true;

            // Each argument count from zero to four maps to its own Publish overload. Any other
            // count publishes nothing.
            int ct = Args.Count;
            if (ct == 0)
            {
                battleField.MsgManager.Publish(key);
            }
            else if (ct == 1)
            {
                battleField.MsgManager.Publish(key, Args.List[0]);
            }
            else if (ct == 2)
            {
                battleField.MsgManager.Publish(key, Args.List[0], Args.List[1]);
            }
            else if (ct == 3)
            {
                battleField.MsgManager.Publish(key, Args.List[0], Args.List[1], Args.List[2]);
            }
            else if (ct == 4)
            {
                battleField.MsgManager.Publish(key, Args.List[0], Args.List[1], Args.List[2], Args.List[3]);
            }

            await ETTask.CompletedTask;
            return true;
        }

        /// <summary>
        /// Returns either a single unit or an id array, chosen by TriggerTargetType. The other slot
        /// stays default.
        /// </summary>
        private (SubUnit, LongArray) GetTargets(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            var tree = this.RuntimeTree;
            SubUnit unit = default;
            LongArray tmpArr = default;
            switch (TriggerTargetType)
            {
                case "Self":
                    unit = tree.SubUnit;
                    break;
                case "Castle":
                    unit = tree.SubUnit.Castle;
                    break;
                case "Targets":
                    // When the tree blackboard flags ImpactTarget, the stored Target id is used as
                    // a single unit and the incoming array is ignored.
                    var flag = tree.DData.QueryBoolean("ImpactTarget");
                    if (flag)
                    {
                        var id = tree.DData.QueryLong("Target");
                        unit = battleField.GetUnit(id);
                    }
                    else if (targets != null && targets.Length > 0)
                    {
                        // The targets are copied into a new array because TriggerCollection
                        // disposes the array it receives, and the caller still owns the incoming
                        // one.
                        tmpArr = LongArray.Create(targets.Length, true);
                        for (int i = 0; i < targets.Length; i++)
                            tmpArr[i] = targets[i];
                    }
                    break;
                case "Heros":
                    tmpArr = RuntimeTree.SubUnit.TeamData.GetBattleHeros(false);
                    break;
                default:
                    // The default case falls back to the CheckTriggerId stored on the skill
                    // release. It does so only while that release is still available. Otherwise
                    // both results stay default.
                    if (!battleField.UnAvailableSkill(releaseID))
                    {
                        long triggerId = battleField.SkillRelease.Get(releaseID).QueryLong("CheckTriggerId");
                        unit = battleField.GetUnit(triggerId);
                    }
                    break;
            }
            return (unit, tmpArr);
        }

        public static bool IsCustomPublish(string type)
        {
            if (type == "ReleaseCollectionSkill" || type == "ReleaseThroneSkill"
                || type == "ReleaseDroneSkill")
                return true;
            return false;
        }

        public static void Publish(BaseBattleField battleField, string type, SubUnit fromUnit, SubUnit triggerTarget,
            LongArray targets = null, UnitSkillConfig skillConfig = null,
            float delayTime = 0, float lastTime = 0, long damageType = 0, bool activeTip = true)
        {
            // A null or finished battle publishes nothing. A type that is not one of the three
            // skill-release keys also publishes nothing.
            if (battleField == null)
                return;

            if (battleField.IsOver)
                return;

            if (type == "ReleaseCollectionSkill")
            {
                TriggerCollection(battleField, fromUnit, triggerTarget, targets, skillConfig, delayTime, activeTip);
            }
            else if (type == "ReleaseThroneSkill")
            {
                TriggerThrone(battleField, fromUnit, triggerTarget, delayTime, damageType, activeTip);
            }
            else if (type == "ReleaseDroneSkill")
            {
                TriggerDrone(battleField, fromUnit, triggerTarget, targets, skillConfig, delayTime, lastTime, activeTip);
            }
        }



        public static void TriggerCollection(BaseBattleField battleField, SubUnit fromUnit, SubUnit triggerTarget, LongArray targets,
                UnitSkillConfig skillConfig, float delayTime, bool activeTip = true)
        {
            if (battleField.DisableDisplay || battleField.BattleType == BattleType.Explore)
                return;
            if (activeTip)
                battleField.MsgManager.Publish("ReleaseCollectionSkill", fromUnit, skillConfig, delayTime);
            string key = "ReleaseCollectionSkillUnit";
            // A single trigger target takes precedence. The targets array is used only when there
            // is no trigger target, and it then gets one message per id.
            if (triggerTarget != null)
            {
                battleField.MsgManager.Publish(key, triggerTarget.Id, skillConfig, delayTime);
            }
            else if (targets != null)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    battleField.MsgManager.Publish(key, targets[i], skillConfig, delayTime);
                }
            }

            // The array is disposed here whether or not it was iterated, so callers must not use
            // it after this call.
            if (targets != null)
                targets.Dispose();
        }

        // 触发皇座技能
        public static void TriggerThrone(BaseBattleField battleField, SubUnit fromUnit, SubUnit triggetTarget,
            float delayTime, long damageType, bool activeTip)
        {
            if (battleField.DisableDisplay)
                return;
            if (battleField.BattleType == BattleType.Explore)
                return;

        }

        // 触发无人机技能
        public static void TriggerDrone(BaseBattleField battleField, SubUnit fromUnit, SubUnit triggerTarget, LongArray targets,
                UnitSkillConfig skillConfig, float delayTime, float lastTime, bool activeTip = true)
        {
            if (battleField.DisableDisplay || battleField.BattleType == BattleType.Explore)
                return;
            // A LastTime of zero is treated as a missing duration: it is logged and nothing is
            // published. Negative values are passed through unchanged.
            if (lastTime == 0)
            {
                Log.Error($"尝试触发没有配置持续时间的无人机技能: {skillConfig?.Id}");
                return;
            }
            if (activeTip)
                battleField.MsgManager.Publish("ReleaseDroneSkill", fromUnit, skillConfig, delayTime, lastTime);
        }
    }
}
