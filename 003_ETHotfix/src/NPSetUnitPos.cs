/*
 * Moves a target to a chosen x position. Type 0 (and any unlisted value) uses the tree's stored
 * "Position". Type 1 uses the battlefield edge on the caster's side and type 2 the opposite edge.
 * Unless IsCrossBattle is set, x is clamped to the target's own left and right limits.
 * NoRefreshPos hands the position to RefreshBefore instead of applying it at once.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 设置单位位置
    /// </summary>
    [Serializable, NodeMenuLabel("4_效果/设置目标位置")]
    public class NPSetUnitPos : NPImpactData
    {
        /// <summary>
        /// 类型
        /// </summary>
        [Popup(new int[] { 0, 1, 2 }, new string[] { "技能位置", "己方战场边缘", "敌方战场边缘" })]
        [CustomLabel("类型")]
        public int Type;

        /// <summary>
        /// 是否可以越过战场
        /// </summary>
        [CustomLabel("是否可以越过战场")]
        public bool IsCrossBattle;

        /// <summary>
        /// 不立即刷新位置
        /// </summary>
        [CustomLabel("不立即刷新位置")]
        public bool NoRefreshPos;

        /// <summary>
        /// 是否包含死亡
        /// </summary>
        [CustomLabel("是否包含死亡")]
        public bool IsContainDie;
        
        [CustomLabel("是否释放者")]
        public bool IsSelf;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // Unavailability is checked before the target, so it returns false even when there is
            // no target.
            if (UnAvailable)
            {
                return false;
            }

            if (target == null)
            {
                return true;
            }
            
            // Dead targets are moved only when IsContainDie is set.
            if (!IsContainDie && target.IsDie)
            {
                return true;
            }

            ETRuntimeTree curTree = OwnerRuntimeTree as ETRuntimeTree;
            Fix3 pos = target.Position;
            Fix64 leftLimit = target.LeftLimit;
            Fix64 rightLimit = target.RightLimit;
            switch (Type)
            {
                case 1:
                    // The caster's current side picks the edge: enemies use the right limit and
                    // the others the left. Types 1 and 2 keep the target's y and z.
                    pos.x = curTree.SubUnit.IsEnemyNow ? rightLimit : leftLimit;
                    break;
                case 2:
                    pos.x = curTree.SubUnit.IsEnemyNow ? leftLimit : rightLimit;
                    break;
                default:
                    // Type 0 replaces the whole position, not just x.
                    pos = curTree.DData.QueryFix3("Position");
                    break;
            }

            // With limits 0 and 10, a requested x of 12 becomes 10 and -3 becomes 0.
            if (!IsCrossBattle)
            {
                if (pos.x < leftLimit)
                {
                    pos.x = leftLimit;
                }

                if (pos.x > rightLimit)
                {
                    pos.x = rightLimit;
                }
            }

            if (NoRefreshPos)
            {
                target.RefreshBefore(pos);
            }
            else
            {
                // Position is assigned before RefreshPos so the refresh uses the new value.
                target.Position = pos;
                target.RefreshPos();
            }

            return true;
        }
    }
}
