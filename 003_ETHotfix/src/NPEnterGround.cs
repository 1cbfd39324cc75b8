/*
 * Impact node that moves a living target underground, or back out, through its
 * UnitGroundComponent. The component is added only when entering, so leaving on a unit without one
 * does nothing.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 遁地
    /// </summary>
    [NPBehave.NodeMenuLabel("3_特殊/遁地")]
    [System.Serializable]
    public class NPEnterGround : NPImpactData
    {
        [NPBehave.CustomLabel("是否离开")]
        public bool IsOut;

        [NPBehave.CustomLabel("是否移动")]
        public bool IsMove;
        [NPBehave.CustomLabel("是否释放者")]
        public bool IsSelf;
        protected override void OnInit()
        {
            this.IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (this.UnAvailable) return false;
            if (target == null || target.IsDie) return true;
            var comp = target.Logic.GetComponent<UnitGroundComponent>();
            if (comp == null && !IsOut)
            {
                comp = target.Logic.AddComponent<UnitGroundComponent>();
            }
            if (IsOut)
            {
                comp?.ExitGround();
            }
            else if(IsMove)
            {
                // With IsMove, the entering routine reports completion through the task's
                // SetResult callback. The routine is started as a fire-and-forget coroutine, and
                // the node waits on the task instead.
                var task = ETTask.Create(false);
                comp.EnterGroundEx(task.SetResult, null, Fix64.zero).Coroutine();
                await task;
            }
            else
            {
                await comp.EnterGround();
            }
            return true;
        }
    }
}
