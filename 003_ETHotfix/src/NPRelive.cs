/*
 * Revives a dead target after LiveTime. Execute filters out targets that may not be revived, and
 * computes the revive HP with GetLiveHp and the spot with GetLivePos before waiting. After the
 * wait it reinitialises the unit at that spot, fixes its HP, waits for the revive animation and
 * recreates the unit through UnitFactory. Armor units also widen their castle's display body.
 * m_StartRelive is moved into a local at the start and invoked on the failure paths after the wait
 * or right after the HP is set.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;
using Action = System.Action;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("4_效果/复活")]
    public class NPRelive: NPImpactData
    {
        [NonSerialized]
        private Action m_StartRelive;
        [CustomLabel("复活时间")]
        public float LiveTime;
        [CustomLabel("复活血量比例：攻击")]
        public int LiveHpPercent;
        [CustomLabel("复活血量比例：最大血量")]
        public int MaxLiveHpPercent;
        [CustomLabel("复活血量比例：目标最大血量")]
        public int MaxTargetHpPercent;
        [CustomLabel("复活期间特效")]
        public string Effect = "";
        [CustomLabel("复活特效")]
        public string RebirthEffect = "";
        [CustomLabel("复活动画")]
        public string Anim;
        [CustomLabel("复活特效延迟播放")]
        public float EffectTime;
        [CustomLabel("死亡位置")]
        public bool IsDiePos;
        [SerializeReference, SharedValueReference("复活偏移")]
        public SharedFix3 Offset = new SharedFix3();
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "指定行数")]
        public IntList AssignRows = new IntList();
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "皮肤支持")]
        public StringList Skins = new StringList();

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if(UnAvailable) return false;
            // A target that is alive, lacks UnitData or is already reviving is skipped with
            // success; InRelive, set below, blocks a second revive during the wait.
            if(target == null || !target.IsDie || target.UnitData == null || target.InRelive) return true;
            // In Explore battles only heroes and armor units are revived.
            if(battleField.BattleType == BattleType.Explore && !target.RefData.IsHero && !target.IsArmor) return true;
            if(target.BattleData.QueryBoolean("RemoveUnit")) return true;
            if(target.UnitData.CantRelive || (target.BuffComponent?.UnableRelive ?? false)) return true;
            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            SubUnit skillUnit = skillData.Unit;
            int skillKind = skillData.GetSkillKind();
            int liveHp = GetLiveHp(skillData, target);
            // A revive HP of zero or less fails the node before the target is touched.
            if(liveHp <= 0) return false;
            // Computed before the wait, so GetLivePos advances its row counters when the revive
            // starts, not when it completes.
            Fix3 position = GetLivePos(releaseData, target);
            Action startRelive = m_StartRelive;
            m_StartRelive = null;
            target.InRelive = true;
            // Because of this wait, the state is checked again below: the battle may have ended or
            // the unit may have been removed meanwhile.
            await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(this.LiveTime));
            if(!battleField.InBattle)
            {
                startRelive?.Invoke();
                return false;
            }

            if(target.UnitData == null)
            {
                Log.Error($"[{SingleComponent<UnitHelper>.Instance.GetUnitTopName(RuntimeTree.SubUnit.UnitId)}]尝试复活等待后，复活没有UnitData的单位[{SingleComponent<UnitHelper>.Instance.GetUnitTopName(target.UnitId)}]");
                startRelive?.Invoke();
                return false;
            }
            
            if(target.BattleData.QueryBoolean("RemoveUnit")) return true;
            battleField.MsgManager.Publish("UnitAliveState", target.Id, true);
            // A castle target is placed at its castle slot's position instead of the computed
            // spot, provided the castle component exists.
            if(target.UnitData.IsCastleTarget)
            {
                CastleComponent castle = target.Castle?.Logic?.GetComponent<CastleComponent>();
                if(castle != null)
                {
                    position = castle.GetUnitPos(target.UnitData.Slot);
                }
            }
            target.Init(target.UnitData, position, true);
            target.BattleField.BattleUnit?.RefreshDieUnits();
            target.LifeComponent?.FixHp(liveHp);
            target.DamageCount(skillUnit, liveHp, 2, skillKind);
            startRelive?.Invoke();
            // The wait defaults to 200 when no Anim is set. Otherwise the animation length goes
            // through FixHelper.MicroSec like LiveTime, and a zero result skips the wait.
            long animTime = 200;
            if(!string.IsNullOrEmpty(this.Anim))
            {
                animTime = FixHelper.MicroSec(target.GetAnimTime(this.Anim));
            }
            
            // 播放复活动画
            if(animTime > 0)
            {
                await target.BattleField.FrameTimer.WaitAsync(animTime);
                if(!battleField.InBattle || target.BattleData == null) return false;
                if(target.BattleData.QueryBoolean("RemoveUnit")) return true;
            }
            
            UnitFactory.Create<SubUnit>(target, target.UnitType);
            if(GlobalConstant.PrintBattleLog) target.BattleField.BattleInfo.AddLog($"复活{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}用时{this.LiveTime}秒");
            if(UnAvailable) return false;
            
            if(target.IsArmor)
            {
                UnitDisplayData displayCfg = target.Castle?.UnitData.DisplayCfg;
                if(displayCfg != null)
                {
                    // The armor's body width is added to the castle display's BodyWidth and stored
                    // as ArmorWidth, then the battlefield limits are updated.
                    Fix64 width = target.RefData.BodyWidth;
                    displayCfg.BodyWidth += width;
                    displayCfg.ArmorWidth = width;
                    battleField.UpdateLimit();
                }
            }
            return true;
        }
        
        /// <summary>
        /// A positive MaxTargetHpPercent wins outright as a share of the target's MaxHp. Otherwise
        /// the skill unit's MaxHp is scaled by MaxLiveHpPercent, and a positive LiveHpPercent
        /// replaces that with a share of the unit's Attack. Example: MaxHp 8000 with
        /// MaxLiveHpPercent 50 gives 4000, but adding LiveHpPercent 200 with Attack 500 gives 1000.
        /// With every percentage at zero the result is the full MaxHp.
        /// </summary>
        private int GetLiveHp(SkillData skillData, SubUnit target)
        {
            if(this.MaxTargetHpPercent > 0)
            {
                return (target.MaxHp * ((Fix64.New(this.MaxTargetHpPercent) / Fix64.hundred))).int_value;
            }

            Fix64 liveHp = skillData.Unit.MaxHp;
            if(this.MaxLiveHpPercent > 0)
            {
                liveHp *= Fix64.New(this.MaxLiveHpPercent) / Fix64.hundred;
            }

            if(this.LiveHpPercent > 0)
            {
                liveHp = skillData.Unit.UnitData.Attack * (Fix64.New(this.LiveHpPercent) / Fix64.hundred);
            }
            
            return liveHp.int_value;
        }

        /// <summary>
        /// Starts from the runtime tree's "Position", or from the target's position when IsDiePos
        /// is set, then adds Offset with x mirrored by the skill's Forward; an offset x of 2 with
        /// Forward -1 moves x by -2.
        /// </summary>
        private Fix3 GetLivePos(DData releaseData, SubUnit target)
        {
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            Fix3 pos = this.RuntimeTree.DData.QueryFix3("Position");
            if(this.IsDiePos) pos = target.Position;
            Fix3 assignPos = this.Offset.Value;
            assignPos.x *= skillData.Forward;
            pos += assignPos;
            // With AssignRows set, y becomes the map's Y for a row. Land units (Site not 2) index
            // by the release's LandUnitIndex, other units by SkillCount plus AirUnitIndex. Each
            // call advances its counter, so successive revives in one release take successive
            // rows. An index past the list gives row 0: AssignRows [3, 1] yields rows 3, 1, then 0
            // for a third land unit.
            if(this.AssignRows.Count > 0)
            {
                bool isLand = target.UnitData.Site != 2;
                int row = 0;
                if(isLand)
                {
                    int index = releaseData.QueryInt("LandUnitIndex");
                    if(this.AssignRows.Count > index)
                    {
                        row = this.AssignRows[index];
                    }
                    releaseData.AddInt("LandUnitIndex", 1);
                }
                else
                {
                    int index = skillData.SkillCount + releaseData.QueryInt("AirUnitIndex");
                    if(this.AssignRows.Count > index)
                    {
                        row = this.AssignRows[index];
                    }
                    releaseData.AddInt("AirUnitIndex", 1);
                }
                pos.y = SingleComponent<MapComponent>.Instance.GetLoadY(row, isLand, skillData.BattleField);
            }
            return pos;
        }

        /// <summary>
        /// Each non-empty effect name is added as is, then once more for each skin with the skin
        /// string as a prefix.
        /// </summary>
        public override List<string> GetAllModels()
        {
            List<string> result = new List<string>();
            if(!string.IsNullOrEmpty(this.Effect))
            {
                result.Add(this.Effect);
                if(this.Skins != null && this.Skins.Count > 0)
                {
                    for(int i = 0; i < this.Skins.Count; i++)
                    {
                        result.Add(this.Skins[i] + this.Effect);
                    }
                }
            }
            
            if(!string.IsNullOrEmpty(this.RebirthEffect))
            {
                result.Add(this.RebirthEffect);
                if(this.Skins != null && this.Skins.Count > 0)
                {
                    for(int i = 0; i < this.Skins.Count; i++)
                    {
                        result.Add(this.Skins[i] + this.RebirthEffect);
                    }
                }
            }
            
            return result;
        }

        public override List<string> GetSkins()
        {
            return this.Skins.List;
        }
    }
}
