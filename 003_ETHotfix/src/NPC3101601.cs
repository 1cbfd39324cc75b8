/*
 * Drives a unit along a fixed charge route across the battlefield while a per-frame update action
 * runs beside it. Execute seeds the charge position keys, registers SkillHelper.MoveUpdateAction
 * with a pooled dictionary, awaits DoTask, then removes the action and releases the dictionary.
 * DoTask puts the unit into a scripted running state and can wait DelayTime first. It then moves
 * to the front of the enemy castle (when there is one), to the left edge on the up lane, jumps to
 * the down lane, passes the castle's x, ends at the right limit on the center lane, and restores
 * the unit. Move interpolates each leg one frame at a time. At each step it writes the previous
 * and new point into the DData of a runtime tree; in Execute that tree is the one handed to the
 * update action.
 */
using NPBehave;
using System;
using ETModel;
using static ETHotfix.AIConfigHelper;

namespace ETHotfix
{
    /// <summary>
    /// 麋鹿骑士-横冲直撞
    /// </summary>
    [Serializable]
    [NodeMenuLabel("99_自定义/麋鹿骑士-横冲直撞")]
    public class NPC3101601 : NPImpactData
    {
        //移动数据
        [CustomLabel("数据")]
        public MoveData Data = new MoveData();
        //主动的数据用来决定，后面怎么处理
        [SerializeReference]
        [Reference]
        public NPGetSkillTarget SelectData = new NPGetSkillTarget();
        [CustomLabel("是否释放者")]
        public bool IsSelf;
        /// <summary>
        /// IsSelf is copied to IsSelfTarget. Every entry of BuffList and BackBuffList is registered
        /// through InitBuffId, and a null list is skipped.
        /// </summary>
        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
            var list = Data.BuffList?.List;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    SingleBuffData iData = list[i];
                    SingleComponent<SkillHelper>.Instance.InitBuffId(RuntimeTree, iData, false);
                }
            }
            list = Data.BackBuffList?.List;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    SingleBuffData iData = list[i];
                    SingleComponent<SkillHelper>.Instance.InitBuffId(RuntimeTree, iData, false);
                }
            }
        }
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (UnAvailable)
            {
                return false;
            }
            // A null target finishes at once with success and nothing moves.
            if (target == null)
            {
                return true;
            }
            ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
            // Both keys start at the target's position so they hold a defined point before the
            // first Move step writes them.
            runtimeTree.DData.Set(DataID.Charge_LastMovePos, target.Position);
            runtimeTree.DData.Set(DataID.Charge_MovePos, target.Position);
            // The lambda captures this dictionary, so it must be released only after the update
            // action is removed, which is the order kept below.
            var updateDict = Pools.GetDict<long, Fix64>();
            Action<SubUnit> unityAfterAction;
            unityAfterAction = (a) => SingleComponent<SkillHelper>.Instance.MoveUpdateAction(runtimeTree, Data, a, SelectData, updateDict);
            long actionId = battleField.IDGenerater.Get();
            battleField.MsgManager.Publish(MsgType.AddBattleUpdateAction, actionId, unityAfterAction);
            await DoTask(target, releaseID);
            // This runs whether DoTask finished the route or returned early.
            battleField.MsgManager.Publish(MsgType.RemoveBattleUpdateAction, actionId);
            Pools.Release(updateDict);
            await ETTask.CompletedTask;
            return true;
        }
        async ETTask DoTask(SubUnit target, long releaseID)
        {
            // These changes are undone only by the block at the end of DoTask, which each early
            // return skips.
            target.BarComponent?.ShowBar(false);
            target.AddCanSelect();
            target.RefreshCustomeAI(true);
            target.SpineBone?.Play("Move4", 1, null, true, false);
            target.SetUnitState(UnitState.Run, null, false);
            if (Data.DelayTime > 0)
            {
                // A false result from the timer, or the node becoming unavailable during the
                // delay, ends the route before any movement.
                if (!await target.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(Data.DelayTime)))
                {
                    return;
                }
                if (UnAvailable)
                {
                    return;
                }
            }
            Fix64 speed = Data.Speed;
            int battleType = (int)target.BattleType;
            // The left end of the route is a fixed x of -10, and the right end is the target's
            // RightLimit.
            Fix64 left = -10f;
            Fix64 right = target.RightLimit;
            Fix64 center = SingleComponent<MapComponent>.Instance.GetLoadY(4, true, target.BattleField, false);
            SubUnit enemyCastle = target.EnemyCastle;
            // Without an enemy castle, up and down both equal the center lane, so the lane jump
            // below does not happen.
            Fix64 up = enemyCastle != null ? SingleComponent<MapComponent>.Instance.GetLoadY(9, true, target.BattleField, false) : center;
            Fix64 down = enemyCastle != null ? SingleComponent<MapComponent>.Instance.GetLoadY(0, true, target.BattleField, false) : center;
            Fix64 castleZ = SingleComponent<MapComponent>.Instance.GetWorldZ(5 + SingleComponent<MapComponent>.Instance.GetBattleHeight(battleType), battleType);
            Fix64 startZ = target.Position.z;
            // One frame passes before the first leg starts.
            await target.BattleField.FrameTimer.WaitAsync(1);
            if (enemyCastle != null)
            {
                // The first leg ends one Forward unit beyond the castle's x. With isBackCastle, z
                // is locked along the way from startZ to castleZ; startZ then becomes castleZ, so
                // the next leg keeps z fixed.
                if(!await Move(target, new Fix3(enemyCastle.Position.x + enemyCastle.Forward * 1, up, castleZ), speed, releaseID, true, startZ))
                {
                    return;
                }
                startZ = castleZ;
            }
            if (!await Move(target, new Fix3(left, up, castleZ), speed, releaseID, true, startZ))
            {
                return;
            }
            target.SpineBone?.Play("Move2", 1, null, true, false);
            // The unit jumps straight to the down lane at the left edge instead of walking there.
            if (up!=down)
            {
                target.Position = new Fix3(left, down);
                target.RefreshPos();
            }
            if (enemyCastle != null)
            {
                if (!await Move(target, new Fix3(enemyCastle.Position.x, down), speed, releaseID))
                {
                    return;
                }
            }
            if (!await Move(target, new Fix3(right, center), speed, releaseID))
            {
                return;
            }
            // At the end the unit is flipped, waits 200 on the frame timer, and then its scripted
            // state is undone.
            target.SetFlipX(true);
            if (!await target.BattleField.FrameTimer.WaitAsync(200))
            {
                return;
            }
            // When AnimName is set, the Motion_Move override is cleared back to an empty string.
            if (!string.IsNullOrEmpty(Data.AnimName))
            {
                target.BattleData.SetOther(DataID.Motion_Move, string.Empty);
            }
            target.SetUnitState(UnitState.Idle, null, true);
            target.ReleaseCanSelect(-1);
            target.RefreshCustomeAI(false);
            target.BarComponent?.ShowBar(true);
        }

        /// <summary>
        /// Moves linearly from the current position to endPos and returns false as soon as the node
        /// becomes unavailable or a frame wait fails. The leg time is vector.magnitude2 / speed,
        /// and each step adds 0.2. For example, magnitude2 4 and speed 2 give a time of 2, so
        /// percent rises by 0.1 per step: 10 steps with 9 frame waits between them.
        /// </summary>
        async ETTask<bool> Move(SubUnit target, Fix3 endPos,Fix64 speed, long releaseID, bool isBackCastle = false, Fix64 startZ = default)
        {
            Fix3 startPos = target.Position;
            Fix3 vector = endPos - startPos;
            Fix64 time = vector.magnitude2 / speed;
            Fix64 hasTime = 0;
            ETRuntimeTree runtimeTree = RuntimeTree;
            Fix64 sumMoveZ = 0;
            if (isBackCastle)
            {
                sumMoveZ = endPos.z - startZ;
            }
            Fix64 rat = 0.2f;
            BattleFrameTimerComponent timer = target.BattleField.FrameTimer;
            Fix3 curPos = startPos;
            while (true)
            {
                if (UnAvailable)
                {
                    return false;
                }
                hasTime += rat;
                Fix64 percent = hasTime / time;
                // Percent is capped at 1 so the last step lands exactly on endPos.
                if(percent > 1)
                {
                    percent = 1;
                }
                Fix3 movePos = startPos + vector * percent;
                runtimeTree.DData.Set(DataID.Charge_LastMovePos, curPos);
                runtimeTree.DData.Set(DataID.Charge_MovePos, movePos);
                curPos = movePos;
                // The unit faces left while the new x is smaller than its current x.
                target.SetFlipX(movePos.x < target.Position.x);
                target.RefreshBefore(movePos);
                if (isBackCastle)
                {
                    // Z follows the same fraction, from startZ to endPos.z.
                    target.MoveComponent?.LockZ(startZ + sumMoveZ * percent);
                }
                if(percent >= 1)
                {
                    break;
                }
                if (!await timer.WaitAsync(1))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
