/*
 * Configures a health-bar progress display: prefab, add value, maximum and real maximum, an
 * offset, a destroy delay and an end effect. Execute itself only returns true. GetAllModels
 * reports the prefab and end effect names, null or empty entries included.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 血条进度提示 类似神圣盾
    /// </summary>
    [Serializable]
    [NodeMenuLabel("0_表现/播放进度")]
    public class NPPlayProcess: NPImpactData
    {
        [CustomLabel("预制体")]
        public string Prefab;

        [CustomLabel("增加值")]
        public float AddValue;
        
        [CustomLabel("最大值")]
        public float MaxValue;

        [CustomLabel("实际最大值")]
        public float RealMaxValue;
        
        [SerializeReference]
        [SharedValueReference("特效偏移")]
        public SharedFix3 Offset = new SharedFix3();
        
        [CustomLabel("延迟销毁")]
        public float DelayTime;

        [CustomLabel("结束特效")]
        public string EndEffect;

        [CustomLabel("是否释放者")]
        public bool IsSelf = false;

        /// <summary>
        /// Copies IsSelf into the inherited IsSelfTarget flag at initialisation.
        /// </summary>
        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            return true;
        }
        
        public override List<string> GetAllModels()
        {
            return new List<string>(){Prefab,EndEffect};
        }
    }
}
