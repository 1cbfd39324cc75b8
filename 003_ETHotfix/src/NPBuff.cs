/*
 * Applies a configured buff to a living target when a skill release runs this node. Execute reads
 * the release's SkillData and skips targets that fail the skill's "BuffMonsterType" filter. When
 * BuffId is positive, InitBuff builds a buff from this node's fields; otherwise
 * SkillHelper.AddBuff is given the skill data. InitBuff re-adds by id through BuffHelper when the
 * target already holds a buff with the same key, so no second BuffData is created. When Id is
 * still zero, OnInit assigns it from RuntimeTree.GetUniqueId.
 */
using NPBehave;
using System;
using ETModel;
using static ETHotfix.AIConfigHelper;

namespace ETHotfix
{
    /// <summary>
    /// buff
    /// </summary>
    [Serializable]
    [NodeMenuLabel("98_废弃/oldBuff")]
    public class NPBuff : NPImpactData
    {
        [CustomLabel("唯一ID")]
        public long Id;
        [ChangeTrigger("OnIdChange")]
        public int BuffId;

        [Popup("GetBuffSelectTypes", true)]
        [ChangeTrigger("OnTypeSelected")]
        [CustomLabel("可选类型")]
        public int SelectType;
        public PopupValues<int> GetBuffSelectTypes => BehaviourHelper.BuffSelectTypes;
        [CustomLabel("数值")]
        public float Value;
        [CustomLabel("概率")]
        public float Prop;
        [CustomLabel("范围")]
        public float Area;
        [CustomLabel("伤害比例")]
        public float DamagePercent;
        [CustomLabel("持续时间")]
        public float LastTime;
        //叠加上限
        [CustomLabel("最大层数")]
        public int MaxCount;
        //自定义
        [CustomLabel("界限值")]
        public float CheckLine;
        public bool ExistOther => ExistCheckLine;
        /// <summary>
        /// True for BuffId values 85, 86, 87 and 88 only; ExistOther just mirrors this.
        /// </summary>
        public bool ExistCheckLine => BuffId == 85 || BuffId == 86 || BuffId == 87 || BuffId == 88;
        void OnIdChange(int from, int to)
        {
        }
        /// <summary>
        /// Runs when the editor popup changes. SelectType is copied into BuffId; an unchanged
        /// selection returns early, and the OnIdChange it calls has an empty body.
        /// </summary>
        void OnTypeSelected(int from, int to)
        {
            if (from == to) return;
            OnIdChange(BuffId, SelectType);
            BuffId = SelectType;
        }

        protected override void OnInit()
        {
            // A zero Id means none has been assigned yet. A value that is already set, including
            // one deserialized from the tree data, is kept.
            if (Id == 0)
            {
                Id = RuntimeTree.GetUniqueId();
            }
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // A missing or dead target counts as success so the tree goes on, while an unavailable
            // node reports false.
            if (target == null || target.IsDie)
            {
                return true;
            }
            if (UnAvailable)
            {
                return false;
            }
            DData skillRelease = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = skillRelease.Query<SkillData>(DataID.SkillData);
            // The default of 0 turns the filter off. For example, a filter of 2 against a target
            // whose MonsterType is 1 skips the buff but still returns true.
            int bType = skillData.Other.QueryInt("BuffMonsterType", 0);
            if (bType > 0 && (int)target.RefData.MonsterType != bType)
            {
                return true;
            }
            if (BuffId > 0)
            {
                InitBuff(skillData, target);
            }
            else
            {
                SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, true, releaseID, false, true);
            }
            await ETTask.CompletedTask;
            return true;
        }

        void InitBuff(SkillData skillData, SubUnit target)
        {
            UnitBuffConfig config = UnitBuffConfigCategory.Instance.Get(BuffId);
            if (config == null)
            {
                Log.Error($"配置了无效的BuffID: {BuffId}");
                return;
            }
            // With Id 0 the skill id becomes the buff key, so every node of that skill left at 0
            // shares one key.
            long id = Id;
            if (id == 0)
            {
                id = skillData.SkillID;
            }
            // If a buff with this key exists, only BuffId, target, caster and key go to
            // BuffHelper, so this node's Value, Area and other fields are not applied again.
            BuffData oldBuff = target.BuffComponent.GetBuff(id);
            if (oldBuff != null)
            {
                SingleComponent<BuffHelper>.Instance.AddBuff(BuffId, target, skillData.Unit, id);
                return;
            }
            BuffData data = BuffData.Create(config);
            data.FromSkillRelease = skillData.ReleaseID;
            data.Id = id;
            data.Value = Value;
            data.Prob = Prop;
            data.Area = Area;
            data.DamagePercent = DamagePercent;
            data.LastTime = LastTime;
            // A MaxCount of zero or less keeps the stack limit that BuffData.Create took from the
            // config.
            if(MaxCount > 0)
            {
                data.MaxCount = MaxCount;
            }
            // A fresh Other DData is made only when CheckLine is positive, and it stores the line
            // under "LowHpLine".
            if (CheckLine > 0)
            {
                data.Other = new DData();
                data.Other.SetFix64("LowHpLine", CheckLine);
            }
            SingleComponent<BuffHelper>.Instance.AddBuff(data, target, skillData.Unit);
        }
    }
}
