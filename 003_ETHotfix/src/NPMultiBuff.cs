/*
 * Behaviour-tree impact node that applies a configured list of buffs to units during a skill
 * release. OnInit marks the node as self-targeting from IsSelf and passes every buff entry to
 * SkillHelper.InitBuffId with the runtime tree. DoArray picks the units in one of three ways: the
 * release's trigger unit, which goes straight to Execute; the tree's cached targets, each handled
 * through DoTarget; or the base class's handling of the passed targets. Execute filters the unit,
 * applies the optional chance and per-release cap, and hands the whole list to
 * SkillHelper.AddBuffs.
 */
using System.Collections.Generic;
using NPBehave;
using ETModel;

namespace ETHotfix
{
    // 添加Buff
    [System.Serializable]
    [NodeMenuLabel("添加增益")]
    public class NPMultiBuff: NPImpactData
    {
        [CustomLabel("是否释放者")]
        public bool IsSelf;
        [CustomLabel("是否目标对自己释放")]
        public bool IsTargetToSelf;
        [CustomLabel("是否触发单位")]
        public bool IsTriggerUnit;
        [CustomLabel("是否缓存目标")]
        public bool CacheTargets;
        [CustomLabel("触发概率%")]
        public float Prop;
        [CustomLabel("触发概率最多目标")]
        public float PropLimit;
        [CustomLabel("排除组件")]
        public bool ExcludeParts;

        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "增益")]
        public SingleBuffDataList DataList = new SingleBuffDataList(); 
        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
            var list = DataList.List;
            for (int i = 0; i < list.Count; i++)
            {
                var buffData = list[i];
                SingleComponent<SkillHelper>.Instance.InitBuffId(RuntimeTree, buffData);
            }
        }
        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            // Trigger-unit mode ignores the targets argument and acts on the single unit whose id
            // the release stored under CheckTriggerId.
            if (IsTriggerUnit)
            {
                if (UnAvailable) { return false; }
                var id = battleField.SkillRelease.Get(releaseID).QueryLong("CheckTriggerId");
                var unit = battleField.GetUnit(id);
                return await Execute(battleField, releaseID, unit);
            }
            // Cached mode replaces the passed targets with the tree's CacheTargets list. A missing
            // or empty cache counts as success, and the loop stops at the first unit whose
            // DoTarget returns false.
            if (!IsSelf && CacheTargets)
            {
                var cacheArray = RuntimeTree.DData.Query<LongArray>("CacheTargets");
                if (cacheArray != null && cacheArray.Count > 0)
                {
                    int len = cacheArray.Length;
                    for (int i = 0; i < len; i++)
                    {
                        var cacheId = cacheArray[i];
                        var unit = battleField.GetUnit(cacheId);
                        if (!await DoTarget(battleField, releaseID, unit))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            return await base.DoArray(battleField, releaseID, targets);
        }
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // Dead, missing or excluded component units and an empty buff list all return true, so
            // a skipped unit never stops a loop over other targets; false comes only from
            // UnAvailable.
            if (target == null || target.IsDie) { return true; }
            if (ExcludeParts)
            {
                if (target.UnitData.IsComponent)
                {
                    return true;
                }
            }
            var buffs = DataList.List;
            if (buffs == null || buffs.Count == 0) { return true; }
            if (UnAvailable) { return false; }
            var skillRelease = battleField.SkillRelease.Get(releaseID);
            var skillData = skillRelease.Query<SkillData>("SkillData");
            var upper = PropLimit > 0 ? skillRelease.QueryInt("BuffTriggerUpper") : 0;
            // Example: with PropLimit 2 and two earlier successful rolls in this release, upper is
            // 2, so this target gets no buffs but true is still returned.
            if (Prop > 0 && PropLimit > 0 && upper >= PropLimit)
            {
                return true;
            }
            if (Prop > 0 && Prop < 100)
            {
                // A draw from the battle's FightRandom that is not below Prop skips the target;
                // only successful rolls reach the counter.
                if (!(battleField.BattleInfo.FightRandom.Next(Fix64.hundred, 10000) < (Fix64)Prop))
                {
                    return true;
                }
                upper++;
                if (PropLimit > 0)
                {
                    // Stored on the shared release record, so the cap spans every target of the
                    // same release.
                    skillRelease.SetInt("BuffTriggerUpper", upper);
                }
            }
            // The two unit arguments trade places: with IsTargetToSelf the caster skillData.Unit
            // comes first and the current target last; otherwise the target comes first.
            if (IsTargetToSelf)
            {
                SingleComponent<SkillHelper>.Instance.AddBuffs(RuntimeTree, skillData, skillData.Unit, buffs, target);
            }
            else
            {
                SingleComponent<SkillHelper>.Instance.AddBuffs(RuntimeTree, skillData, target, buffs, skillData.Unit);
            }
            await ETTask.CompletedTask;
            return true;
        }

        public override List<string> GetAllModels()
        {
            List<string> models = new List<string>();
            if (this.DataList != null)
            {
                foreach (var item in this.DataList)
                {
                    models.AddRange(item.GetAllModels(item));
                }
            }
            return models;
        }
        public override List<string> GetSkins()
        {
            List<string> skins = new List<string>();
            if (this.DataList != null)
            {
                foreach (var item in this.DataList)
                {
                    skins.AddRange(item.GetSkins(item));
                }
            }
            return skins;
        }
    }
}
