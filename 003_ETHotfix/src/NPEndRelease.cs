/*
 * Behaviour-tree action that ends a skill release at its last wave and attack, or at its first if
 * IsFirst is set. It looks up the release data in the battlefield's SkillRelease store by the
 * runtime tree's ReleaseId and reads wave and attack counters from it. On the matching step it
 * fires after-release triggers and sets an IsEnd flag in that shared data, so the end handling
 * runs once per release.
 */
using NPBehave;
using System;
using Action = NPBehave.Action;

namespace ETHotfix
{
    /// <summary>
    /// 技能是否进入冷却
    /// </summary>
    [Serializable]
    [NodeMenuLabel("技能进入冷却")]
    public class NPEndRelease : NPImpactData
    {
        [CustomLabel("是否第一个结束")]
        public bool IsFirst = false;

        public override Func<bool, Action.Result> GetFunc2ToBeDone()
        {
            Func2 = OnFunc2;
            return Func2;
        }
        
        private Action.Result OnFunc2(bool isStop)
        {
            if (isStop)
            {
                return Action.Result.Success;
            }
            else if (UnAvailable)
            {
                return SetResult(Action.Result.Failed, true);
            }
            
            var rt = OwnerRuntimeTree as ETRuntimeTree;
            BaseBattleField battleField = rt.BattleField;
            
            long releaseId = rt.ReleaseId;
            ETModel.DData releaseData = battleField.SkillRelease.Get(releaseId);

            // IsEnd is set when a node has already ended this release, so later calls return
            // Success without triggering again.
            if (releaseData.QueryBoolean("IsEnd", false))
            {
                return Action.Result.Success;
            }
            
            SkillData data = releaseData.Query<SkillData>("SkillData");
            int wave = releaseData.QueryInt("Wave", 0);
            int maxWave = releaseData.QueryInt("MaxWave", 0);
            int atkIndex = releaseData.QueryInt("AtkIndex", 0);
            int maxAtkIndex = releaseData.QueryInt("MaxAtkIndex", 0);

            bool isEnd = false;
            // With MaxWave 3 and MaxAtkIndex 2, IsFirst ends at wave 1, attack 1; otherwise the
            // release ends at wave 3, attack 2.
            if (IsFirst)
            {
                isEnd = wave == 1 && atkIndex == 1;
            }
            else
            {
                isEnd = wave == maxWave && atkIndex == maxAtkIndex;
            }
            
            if (isEnd)
            {
                battleField.SkillRelease.RefRetain(releaseId, 1);
                data.Unit.SkillComponent?.OnTriggerSkill(RefTriggerType.LastAfter, releaseId, null, null);
                data.AfterRelease(releaseId);
                // Setting the flag after the triggers makes any later call stop at the IsEnd check
                // above.
                releaseData.SetBoolean("IsEnd", true);
            }

            return Action.Result.Success;
        }
    }
}
