/*
 * Behaviour-tree impact node that puts a unit into or out of the behind state through its
 * UnitBehindComponent. Execute skips missing or dead targets and targets whose BattleType is
 * Explore. With IsExit it only asks an existing component to leave; otherwise it creates the
 * component if needed and enters with CheckNum.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 幕后
    /// </summary>
    [NPBehave.NodeMenuLabel("3_特殊/幕后")]
    [System.Serializable]
    public class NPBehind : NPImpactData
    {
        [NPBehave.CustomLabel("数量|默认1")]
        public int CheckNum;
        [NPBehave.CustomLabel("是否离开")]
        public bool IsExit;
        [NPBehave.CustomLabel("是否释放者")]
        public bool IsSelf;
        protected override void OnInit()
        {
            this.IsSelfTarget = IsSelf;
        }
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // Returns false only when the node is unavailable; every skip case still returns true.
            if (this.UnAvailable) return false;
            if (target == null || target.IsDie) return true;
            if (target.BattleType == BattleType.Explore) return true;
            var comp = target.Logic.GetComponent<UnitBehindComponent>();
            if(IsExit)
            {
                comp?.ExitBehind();
                return true;
            }
            if (comp == null)
            {
                comp = target.Logic.AddComponent<UnitBehindComponent>();
            }
            comp.EnterBehind(CheckNum);
            return true;
        }
    }
}
