/*
 * Splits a target by running a nested summon while the target is held, then force-killing it and
 * publishing the hp difference for enemies. The hold calls are made before the awaited summon and
 * undone after it, and the summon borrows this node's runtime tree.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 分裂
    /// </summary>
    [Serializable, NodeMenuLabel("4_效果/分裂")]
    public class NPSplit : NPImpactData
    {
        [SerializeReference, Reference]
        public NPSummon SummonData = new();

        /// <summary>
        /// 是否释放者
        /// </summary>
        [CustomLabel("是否释放者")]
        public bool IsSelf;

        protected override void OnInit()
        {
            // IsSelf is copied into IsSelfTarget only here, so changing IsSelf later has no effect
            // until OnInit runs again.
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (UnAvailable)
            {
                return false;
            }

            if (target == null)
            {
                // A missing target counts as success, so only an unavailable node reports false.
                return true;
            }

            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            target.AddCanSelect();
            target.RefreshCustomeAI(true, 1);
            target.BarComponent?.ShowBar(false);
            // The die action is swapped before the target is force-killed below.
            target.SpineBone.DieAction =
                SingleComponent<SkillHelper>.Instance.EmptyDie;
            //分身AI与原本相同
            SummonData.OwnerRuntimeTree = OwnerRuntimeTree;
            await SummonData.DoArray(skillData.BattleField, releaseID);
            target.ReleaseCanSelect();
            target.RefreshCustomeAI(false, 1);
            // Availability is checked again after the awaited summon, because the skill may have
            // stopped meanwhile; the holds above are released either way.
            if (UnAvailable)
            {
                return false;
            }

            long curHp = 0;
            if (target.LifeComponent != null)
            {
                // curHp starts as the negated remaining hp, and stays 0 when the target has no
                // LifeComponent.
                curHp = -target.LifeComponent.CurHp;
            }

            target.ForceDead(0, releaseID);
            // Example: CurHp 300 and a stored UpdateHp of 500 give -300 + 500 = 200, the amount
            // published for the new enemy; Convert.ToInt32 throws if the sum falls outside int
            // range.
            curHp += releaseData.QueryLong("UpdateHp");
            if (target.IsEnemy)
            {
                battleField.MsgManager.Publish("AddNewEnemy", Convert.ToInt32(curHp), target.Id);
            }

            await ETTask.CompletedTask;
            return true;
        }
    }
}
