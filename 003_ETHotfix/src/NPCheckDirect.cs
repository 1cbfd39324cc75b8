/*
 * Turns a unit toward another by setting its horizontal flip. DoArray picks a single target and
 * passes it to DoTarget: either the tree's stored "Target" id or the first entry of the array.
 * Execute compares the positions of the tree's own unit and the target.
 */
using System;
using ETModel;
using NPBehave;
using Self.RuntimeTree;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/校正方向")]
    public class NPCheckDirect : NPImpactData
    {
        [CustomLabel("是否反向")]
        public bool IsReverse;
        
        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            var runTimeTree = OwnerRuntimeTree as ETRuntimeTree;
            // When the node is not in array mode and the tree data flags ImpactTarget, the stored
            // Target id is used instead of the passed array.
            if (!IsArray && runTimeTree.DData.QueryBoolean("ImpactTarget", false))
            {
                var target = runTimeTree.DData.QueryLong("Target");
                return await DoTarget(battleField, releaseID, battleField.GetUnit(target));
            }

            if (targets == null || targets.Length <= 0)
                return true;
            
            if(!await DoTarget(battleField, releaseID, battleField.GetUnit(targets[0])))
                return false;
            
            return true;
        }
        
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null) 
                return true;
            var runTimeTree = OwnerRuntimeTree as ETRuntimeTree;

            SubUnit from;
            SubUnit to;
            if (IsReverse)
            {
                from = target;
                to = runTimeTree.SubUnit;
            }
            else
            {
                from = runTimeTree.SubUnit;
                to = target;
            }
            
            // The flip is set when the unit being faced lies to the left of the turning unit. With
            // IsReverse, the target turns toward the tree's unit instead.
            from.SetFlipX(to.Position.x < from.Position.x);
            
            return true;
        }
    }
}
