/*
 * Provides a custom node selected by the integer key Type. Execute returns false when the node is
 * unavailable and true in every other case. The only listed key is None, which, like a missing
 * target, returns at once, and other keys also only return true.
 */
using System;
namespace ETHotfix
{
    /// <summary>
    /// 特殊节点 : 自定义
    /// </summary>
    [Serializable, NPBehave.NodeMenuLabel("99_自定义/自定义")]
    public class NPCustom : NPImpactData
    {
        [NPBehave.Popup(new int[]{ CustomBehaveType.None }, new string[] { "无" })]
        [NPBehave.CustomLabel("键")]
        public int Type;
        [NPBehave.CustomLabel("是否释放者")]
        public bool IsSelf;

        /// <summary>
        /// IsSelf makes the caster the node's target.
        /// </summary>
        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (UnAvailable) { return false; }
            if (target == null || Type == CustomBehaveType.None)
            {
                return true;
            }
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
