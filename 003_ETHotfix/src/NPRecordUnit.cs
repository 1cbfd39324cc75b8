/*
 * Records a target unit against a skill release, either through the base RecordUnit call or by
 * counting hits in release data.
 */
using NPBehave;
using System;
using ETModel;

namespace ETHotfix
{
    [NodeMenuLabel("6_数据/记录单位")]
    [Serializable]
    public class NPRecordUnit : NPImpactData
    {
        [CustomLabel("是否记录")]
        public bool IsRecord = false;

        [CustomLabel("记录次数")]
        public bool IsNum = false;

        [CustomLabel("是否主技能记录")]
        public bool IsMain = false;

        [CustomLabel("是否释放者")]
        public bool IsSelf = false;

        protected override void OnInit()
        {
            // The self-targeting flag is copied from the configured field at init time.
            IsSelfTarget = IsSelf;
        }

        public async override ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // The plain record path runs before the availability check.
            if (!IsNum)
            {
                RecordUnit(target, IsRecord, IsMain);
                return true;
            }
            if (UnAvailable) return false;
            if (target == null) return true;
            DData data = RuntimeTree.GetReleaseData(IsMain);
            if (data == null) return true;
            string key = "R_";
            // The count key is "R_" plus the target's key and goes up by 1 on each execution.
            data.AddInt(key + target.Id2Key, 1);
            return true;
        }
    }
}
