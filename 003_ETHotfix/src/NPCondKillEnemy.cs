/*
 * Array-form condition that passes when the root tree has recorded a kill, optionally narrowed to
 * kills of specific targets. Kill data comes from the root tree's DData, while the impact flag and
 * single target come from the runtime tree's own DData.
 */
using NPBehave;
using System;
using ETModel;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("击杀敌人")]
    public class NPCondKillEnemy : NPBaseCondition
    {
        [CustomLabel("击杀锁定敌人")]
        public bool IsTargets;

        protected override bool GetShowSelf => false;

        protected override bool GetShowOpt => false;

        public override bool IsArray { get { return true; } }

        public override async ETModel.ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            ETRuntimeTree runTree = OwnerRuntimeTree as ETRuntimeTree;
            // Any recorded kill passes unless IsTargets is set; then the result restarts at false
            // and needs a matching id.
            bool result = runTree.Root.DData.QueryBoolean("KillTarget", false);
            if (result && IsTargets)
            {
                result = false;
                LongArray killTargets = runTree.Root.DData.Query<LongArray>("KillTargets");
                if (killTargets != null)
                {
                    // With an impact target only that one id counts; otherwise any overlap passes,
                    // e.g. targets {5,8} with KillTargets {8} gives true.
                    bool isImpact = runTree.DData.QueryBoolean("ImpactTarget", false);
                    if (isImpact)
                    {
                        long target = runTree.DData.QueryLong("Target", 0L);
                        result = killTargets.Contains(target);
                    }
                    else
                    {
                        for (int i = 0; i < targets.Length; i++)
                        {
                            if (killTargets.Contains(targets[i]))
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
