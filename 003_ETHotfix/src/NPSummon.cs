/*
 * Impact node that creates summoned units for a skill release. DoArray takes the summon id, count,
 * cap and stat percentages either from the skill's config (IsConfig) or from this node's fields
 * written into the tree's DData, and trims the count against units already held. For each summon
 * it picks an id, derives a position from SummonPos, creates and configures the unit, records it
 * on the skill data and waits one frame-timer step. The created ids are handed to SetSkillTargets.
 * GetUnits and GetSkinUnits report the unit ids and skin-to-model pairs the node can produce.
 */
using ETModel;
using NPBehave;
using System.Collections.Generic;
using NLog;
using Plugins.Table;
using TBCommon;

namespace ETHotfix
{
    /// <summary>
    /// 召唤单位
    /// </summary>
    [System.Serializable]
    [NodeMenuLabel("召唤单位")]
    public class NPSummon : NPImpactData
    {
        /// <summary>
        /// When true, the id, count and cap come from SkillData and the stats from its config's
        /// Other data; the per-node settings below are then hidden in the editor.
        /// </summary>
        [CustomLabel("是否读取配置")]
        public bool IsConfig;

        public bool GetCustomConfig
        {
            get { return !IsConfig; }
        }
        /// <summary>
        /// Cast to SkillSubType when passed to CreateSummonData.
        /// </summary>
        [Popup(new int[] { 0, 202, 200, 201 }, new string[] { "通用继承", "读取配置", "无敌", "物品" })][CustomLabel("召唤类型")] 
        public int SummonType;

        /// <summary>
        /// Used unless SummonIds is non-empty, in which case each summon draws its id at random
        /// from that list.
        /// </summary>
        [CustomLabel("召唤物ID"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)] public int SummonId;

        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "随机召唤物列表")]
        public IntList SummonIds = new IntList();

        [CustomLabel("召唤数量"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public int SummonNum;

        /// <summary>
        /// Zero or less means no cap.
        /// </summary>
        [CustomLabel("数量上限"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public int SummonUpper;

        /// <summary>
        /// When not IsConfig, these percentages are written into the tree's DData as Fix64 values
        /// under the Summon* keys before any unit is created.
        /// </summary>
        [CustomLabel("伤害比例"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public float DamagePercent;
        [CustomLabel("血量比例"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public float HpPercent;

        [CustomLabel("物防比例"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public float DefPercent;
        [CustomLabel("法抗比例"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public float ResPercent;
        [CustomLabel("暴击比例"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public float CritPercent;
        [CustomLabel("攻速比例"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public float AtkSpeedPercent;
        [CustomLabel("命中比例"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public float HitPercent;
        [CustomLabel("闪避比例"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public float DodgePercent;
        [CustomLabel("生存时间"), Conditional("GetCustomConfig", BoolTest.ShowIfTrue)]
        public float SummonTime;

        /// <summary>
        /// Used only for SummonPos 2 and cycled by summon index; rows [1,3] with three summons give
        /// 1, 3, 1.
        /// </summary>
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "指定行数"), Conditional("GetIsAssignRows", BoolTest.ShowIfTrue)]
        public IntList AssignRows = new IntList();

        [CustomLabel("召唤物出场动画")] 
        public string SummonAnim;

        /// <summary>
        /// DoArray branches on the values 0, 1, 2, 3, 4, 5, 6 and 9; other values keep the tree's
        /// "Position".
        /// </summary>
        [Popup("GetSummonPos", true)][CustomLabel("目标释放位置")] 
        public int SummonPos;

        /// <summary>
        /// Sets "NoLifeHp" on whichever data object supplies the stats, which is the config's Other
        /// data when IsConfig is on.
        /// </summary>
        [CustomLabel("生存不扣血")] 
        public bool NoLifeHp;

        /// <summary>
        /// Its x is multiplied by the skill's Forward. It is used by SummonPos 3, 4, 5 and 6, each
        /// in its own way.
        /// </summary>
        [Conditional("GetIsOffset", BoolTest.ShowIfTrue)]
        [SerializeReference]
        [SharedValueReference("位置偏移")]
        public SharedFix3 CustomOffset = new SharedFix3();
        /// <summary>
        /// Clamps the position through CheckBattleFieldPos. Explore battles turn this on for almost
        /// every unit.
        /// </summary>
        [CustomLabel("限制战场内")] 
        public bool BattleFieldLimit;
        [CustomLabel("忽略地面高度限制")]
        public bool IgnoreLand;
        [Conditional("GetIsCustom", BoolTest.ShowIfTrue)]
        [SerializeReference]
        [SharedValueReference("出生位置")]
        public SharedFix3 CustomPos = new SharedFix3();
        
        /// <summary>
        /// Paired with SkinModels by index.
        /// </summary>
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "皮肤支持")]
        public StringList Skins = new StringList();
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "对应模型")]
        public StringList SkinModels = new StringList();
        /// <summary>
        /// If the created summon's z differs from the computed position, the summon is moved back
        /// to that position.
        /// </summary>
        [CustomLabel("原始Z值")]
        public bool IsOriginZ;
        [CustomLabel("是否自定义AI")]
        public bool IsCustomAI;

        /// <summary>
        /// Each non-empty animation field is written into the summon's BattleData as a Motion_*
        /// entry.
        /// </summary>
        [CustomLabel("自定义动画")] public bool IsCustomAnim;
        [CustomLabel("待机动画"), Conditional("IsCustomAnim", BoolTest.ShowIfTrue)]
        public string IdleAnim;
        [CustomLabel("移动动画"), Conditional("IsCustomAnim", BoolTest.ShowIfTrue)]
        public string MoveAnim;
        [CustomLabel("攻击动画"), Conditional("IsCustomAnim", BoolTest.ShowIfTrue)]
        public string AtkAnim;
        [CustomLabel("技能动画"), Conditional("IsCustomAnim", BoolTest.ShowIfTrue)]
        public string SkillAnim;
        [CustomLabel("技能攻击动画个数（SkillAtk)"), Conditional("IsCustomAnim", BoolTest.ShowIfTrue)]
        public int SkillAtkNum;
        [CustomLabel("死亡动画"), Conditional("IsCustomAnim", BoolTest.ShowIfTrue)]
        public string DieAnim;
        
        public PopupValues<int> GetSummonPos => BehaviourHelper.GetSummonPos();
        /// <summary>
        /// Helpers for the editor's Conditional attributes.
        /// </summary>
        public bool GetIsAssignRows => SummonPos == 2;

        public bool GetIsOffset => SummonPos == 4 || SummonPos == 3 || SummonPos == 5 || SummonPos == 6;
        public bool GetIsCustom => SummonPos == 9;

        protected override bool IsChangeTargets => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets = null)
        {
            var tree = RuntimeTree;
            var release = battleField.SkillRelease.Get(releaseID);
            var skillData = release.Query<SkillData>("SkillData");

            int summonId;
            int summonNum;
            DData data;
            int summonUpper;
            if (IsConfig)
            {
               data = skillData.Config.Other;
               summonId = skillData.SummonId;
               summonNum = skillData.SummonNum;
               summonUpper = skillData.SummonUpper;
            }
            else
            {
               summonId = SummonId;
               summonNum = SummonNum;
               summonUpper = SummonUpper;
               data = RuntimeTree.DData;
               data.SetFix64("SummonTime", SummonTime);
               data.SetFix64("SummonDamage", DamagePercent);
               data.SetFix64("SummonHpPercent", HpPercent);
               data.SetFix64("SummonDefPercent", DefPercent);
               data.SetFix64("SummonResPercent", ResPercent);
               data.SetFix64("SummonCrit", CritPercent);
               data.SetFix64("SummonAtkSpeed", AtkSpeedPercent);
               data.SetFix64("SummonHit", HitPercent);
               data.SetFix64("SummonDodge", DodgePercent);
            }

            // Set before the zero-count check, so the flag is written even when nothing is
            // summoned.
            if (NoLifeHp)
            {
               data.SetBoolean("NoLifeHp", true);
            }
            // A count of zero ends with success before any array is created.
            if (summonNum == 0)
            {
                return true;
            }

            // The skill's summon id arrays are created only once, sized to the count seen on first
            // use.
            if (skillData.SummonUnit == null)
            {
                skillData.SummonUnit = LongArray.Create(summonNum);
            }

            if (skillData.InSummonUnit == null)
            {
                skillData.InSummonUnit = LongArray.Create(summonNum);
            }

            skillData.RefreshSummon();
            // Computed after RefreshSummon from SummonUnit.Length. Example: cap 5, 3 ids held and
            // 4 requested give min(4,2) = 2; a full cap gives zero or less and returns true.
            if (summonUpper > 0)
            {
                summonNum = System.Math.Min(summonNum, ( summonUpper - skillData.SummonUnit.Length));
            }

            if (summonNum <= 0)
            {
                return true;
            }
            
            Fix3 position = Fix3.zero;
            // SummonPos 9 uses the fixed CustomPos with x mirrored; (2,0,0) with Forward -1
            // becomes (-2,0,0).
            if (GetIsCustom)
            {
                position = CustomPos.Value;
                position.x *= skillData.Forward;
            }
            else
            {
                // SummonPos 4 starts from the caster; every other mode starts from the tree's
                // "Position" and then, for 3, 4, 5 and 6, adds the mirrored CustomOffset.
                if (SummonPos == 4)
                {
                    position = RuntimeTree.SubUnit.Position;
                }
                else
                {
                    position = tree.DData.QueryFix3("Position");
                }
                if (GetIsOffset)
                {
                    var customOffset = CustomOffset.Value;
                    customOffset.x *= skillData.Forward;
                    position += customOffset;
                }
            }
            // Checked once, before the loop; when true, each created summon fires the SummonSkill
            // trigger.
            bool existSkill = skillData.SkillComponent.ExistTriggerSkill(RefTriggerType.SummonSkill, releaseID);
            var array = LongArray.Create(summonNum);
            var summonLv = SingleComponent<SkillHelper>.Instance.GetSummonLv(skillData);
            for (int i = 0; i < summonNum; i++)
            {
                if (UnAvailable)
                {
                    break;
                }

                if (SummonIds.Count > 0)
                {
                    // A fresh random id is drawn for every summon, so a batch can mix unit types.
                    summonId = SummonIds[battleField.BattleInfo.FightRandom.Next(SummonIds.Count)];
                }

                var config = UnitConfigCategory.Instance.Get(summonId);
                // An unknown id is logged and skipped. The skipped iteration neither waits nor
                // adds an id, so fewer units than summonNum are created.
                if (config == null)
                {
                    Log.Error($"[{skillData.SkillID}]配置了错误的召唤单位: {summonId}");
                    continue;
                }

                // A row of -1 keeps the position computed before the loop or in the SummonPos 4
                // branch.
                int row = -1;
                if (SummonPos == 2 && AssignRows.Count > 0)
                {
                    row = AssignRows[i % AssignRows.Count];
                }
                else if (SummonPos == 0 || SummonPos == 5)
                {
                    int max = SingleComponent<MapComponent>.Instance.GetMaxRow(config.UnitSite);
                    if (summonNum == 1)
                    {
                        row = skillData.Unit.Random.Next(max);
                    }
                    else
                    {
                        int tmp = max / summonNum;
                        row = ((i + 1) * tmp - 1) % max;
                    }
                }
                else if (SummonPos == 1)  // 为半场后面一行
                {
                    // Example: a max of 6 rows gives row 3 for every summon.
                    row = SingleComponent<MapComponent>.Instance.GetMaxRow(config.UnitSite) / 2;

                }
                else if (SummonPos == 4)
                {
                    position = RuntimeTree.SubUnit.Position;
                    var customOffset = CustomOffset.Value;
                    customOffset.x *= skillData.Forward;
                    position.x += customOffset.x;
                    if (customOffset.y > 0)
                    {
                        int c = 0;
                        int n = 0;
                        if (summonNum % 2 != 0)
                        {
                            if (i == 0)
                            {
                                customOffset.y = Fix64.zero;
                                c = 0;
                            }
                            else
                            {
                                c = (i - 1) / 2 + 1;
                                n = (i - 1) % 2;
                            }
                        }
                        else
                        {
                            c = i / 2 + 1;
                            n = i % 2;
                        }

                        if (c > 0)
                        {
                            if (n == 1)
                            {
                                c *= -1;
                            }

                            position.y += customOffset.y * c;
                        }
                    }
                }
                else if (SummonPos == 6)
                {
                    int max = SingleComponent<MapComponent>.Instance.GetMaxRow(config.UnitSite);
                    row = battleField.BattleInfo.FightRandom.Next(max);
                }

                if (row >= 0)
                {
                    // Row-based position. SummonPos 6 then replaces x with the caster's x plus the
                    // mirrored offset x, and SummonPos 5 adds the whole mirrored offset.
                    position = SingleComponent<SkillHelper>.Instance.GetSummonPos(skillData, summonId, row);
                    if (SummonPos == 6)
                    {
                        position.x = RuntimeTree.SubUnit.Position.x +CustomOffset.Value.x * skillData.Forward;
                    } else if (SummonPos == 5)
                    {
                        var customOffset = CustomOffset.Value;
                        customOffset.x *= skillData.Forward;
                        position += customOffset;
                    }
                }

                bool existBattleLimit = BattleFieldLimit;
                // Explore battles force the clamp for every unit config except 19037.
                if (!existBattleLimit && battleField.BattleType == BattleType.Explore && config.Id != 19037)
                {
                    existBattleLimit = true;
                }

                if (existBattleLimit)
                {
                    position = battleField.CheckBattleFieldPos(position, config);
                }
                // Created in the caster's team at the level computed once before the loop.
                UnitData unitData = battleField.BattleUnit.CreateSummon(skillData.Unit.TeamData, summonId, summonLv);
                if (IsCustomAnim)
                {
                    var anim = IdleAnim;
                    if (!string.IsNullOrEmpty(anim))
                    {
                        unitData.BattleData.SetOther("Motion_Idle", anim);
                    }
                    anim = MoveAnim;
                    if (!string.IsNullOrEmpty(anim))
                    {
                        unitData.BattleData.SetOther("Motion_Move", anim);
                    }
                    anim = AtkAnim;
                    if (!string.IsNullOrEmpty(anim))
                    {
                        unitData.BattleData.SetOther("Motion_Attack", anim);
                    }
                    anim = SkillAnim;
                    if (!string.IsNullOrEmpty(anim))
                    {
                        unitData.BattleData.SetOther("Motion_Skill", anim);
                    }
                    anim = DieAnim;
                    if (!string.IsNullOrEmpty(anim))
                    {
                        unitData.BattleData.SetOther("Motion_Die", anim);
                    }
                    int skillAtkNum = SkillAtkNum;
                    if (skillAtkNum > 0)
                    {
                        unitData.BattleData.SetOther("Motion_SkillAtkNum", skillAtkNum);
                    }
                }
                
                // The returned unit data replaces the created one and is what the skin and spawn
                // steps use.
                unitData = SingleComponent<SkillHelper>.Instance.CreateSummonData(unitData, skillData.Config,
                    skillData.Unit.UnitData, (SkillSubType) SummonType, data, releaseID);
                // GetSyncSkin picks a skin from the list. If a SkinModels entry exists at that
                // skin's index it is used; otherwise the skin name itself goes to
                // RefreshConfigModel.
                var skin = RuntimeTree.SubUnit?.UnitData?.GetSyncSkin(Skins?.List);
                if (skin != null)
                {
                    var index = Skins.IndexOf(skin);
                    if (index >= 0 && SkinModels != null && SkinModels.Count > index)
                    {
                        skin = SkinModels[index];
                    }

                    unitData.DisplayCfg.RefreshConfigModel(skin);
                }
                // With IsCustomAnim on, IdleAnim is passed even when it is empty; otherwise "Idle"
                // is used.
                var idleAnim = IsCustomAnim ? IdleAnim : "Idle";
                var summon = SingleComponent<SkillHelper>.Instance.AfterCreateSummonData(skillData, releaseID, position,
                    unitData, SummonAnim, idleAnim, IgnoreLand);
                if (IsOriginZ && summon.Position.z != position.z)
                {
                    summon.RefreshCustomPosition(position, true);
                }
                if (IsCustomAI)
                {
                    summon.RefreshCustomeAI(true);
                }

                // Recorded on the skill's SummonUnit, which the cap check counts on later runs,
                // and in the local result array.
                skillData.SummonUnit.Add(summon.Id);
                array.Add(summon.Id);
                if (existSkill)
                {
                    skillData.SkillComponent.OnTriggerSkill(RefTriggerType.SummonSkill, releaseID, summon);
                }

                // Accumulates MaxHp only when the release already holds an "UpdateHp" entry.
                if (release.ContainsKey("UpdateHp"))
                {
                    release.AddLong("UpdateHp", (long) summon.MaxHp);
                }

                // Waits one frame-timer step after each created summon, including the last, then
                // stops early if the node became unavailable.
                if (i <= summonNum - 1)
                {
                    await skillData.BattleField.FrameTimer.WaitAsync(1);
                    if (UnAvailable)
                    {
                        break;
                    }
                }
            }

            SetSkillTargets(array, false, false);
            return true;
        }

        /// <summary>
        /// Returns SummonId when positive, plus the whole SummonIds list; the result can contain
        /// repeated ids.
        /// </summary>
        public override List<int> GetUnits()
        {
            List<int> ret = new List<int>();
            if (SummonId > 0)
            {
                ret.Add(SummonId);
            }

            if (SummonIds != null && SummonIds.Count > 0)
            {
                ret.AddRange(SummonIds.List);
            }

            return ret;
        }

        /// <summary>
        /// Repeated ids get one entry each. Every unit gets the same skin-to-model map, which is
        /// filled only when Skins is non-empty and SkinModels has the same count; otherwise each
        /// inner dictionary is empty.
        /// </summary>
        public override Dictionary<int, Dictionary<string, string>> GetSkinUnits()
        {
            Dictionary<int, Dictionary<string, string>> ret = new Dictionary<int, Dictionary<string, string>>();
            var list = GetUnits();
            for (int i = 0; i < list.Count; i++)
            {
                if (ret.ContainsKey(list[i]) == false)
                {
                    ret[list[i]] = new Dictionary<string, string>();
                    if (Skins != null && Skins.Count > 0 && SkinModels != null && SkinModels.Count == Skins.Count)
                    {
                        for (int j = 0; j < Skins.Count; j++)
                        {
                            ret[list[i]][Skins[j]] = SkinModels[j];
                        }
                    }
                }
            }

            return ret;
        }
    }
}
