/*
 * Describes a health-bar counter node whose settings (key, prefab, full effect, maximum, auto
 * hide, buff id, skins) are edited in the node editor. Its Execute does no work of its own and
 * returns true for every target. OnInit copies IsSelf into the inherited IsSelfTarget flag.
 * GetAllModels builds the list of resource names the node refers to, including skin-prefixed
 * variants.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;
using Self.RuntimeTree;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/血条计数")]
    public class NPBarNum : NPImpactData
    {
        /// <summary>
        /// 皮肤
        /// </summary>
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "皮肤支持")]
        public StringList Skins = new StringList();

        [CustomLabel("属性值")]
        public string Key;
		
        [CustomLabel("预制")]
        public string Prefab;

        [CustomLabel("满特效")]
        public string FullEffect;
	
        [CustomLabel("最大值")]
        public int MaxValue = 0;

        [CustomLabel("自动隐藏")]
        public bool AutoHide = false;
        
        [CustomLabel("BuffId（层数）")]
        public int BuffId = 0;
        
        [CustomLabel("是否释放者")]
        public bool IsSelf = false;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie) 
                return true;
            
            await ETTask.CompletedTask;
            return true;
        }
        
        /// <summary>
        /// Prefab and FullEffect are added as they are, even when null or empty. Each skin then
        /// adds its name prefixed to each non-empty one; for example, Skins ["A_"], Prefab "Bar"
        /// and an empty FullEffect give "Bar", "", "A_Bar".
        /// </summary>
        public override List<string> GetAllModels()
        {
            List<string> ret = new List<string>();
            ret.Add(Prefab);
            ret.Add(FullEffect);

            if (Skins != null && Skins.Count > 0)
            {
                for (int i = 0; i < Skins.Count; i++)
                {
                    if (!string.IsNullOrEmpty(Prefab))
                        ret.Add(Skins[i] + Prefab);
                    if (!string.IsNullOrEmpty(FullEffect))
                        ret.Add(Skins[i] + FullEffect);
                }
            }
            return ret;
        }

        public override List<string> GetSkins()
        {
            return Skins.List;
        }
    }
}
