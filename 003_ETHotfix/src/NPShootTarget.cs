/*
 * Impact node for a behaviour tree that fires a projectile at a target unit's centre, or at the
 * tree's stored "Position", and then waits out the flight before moving the tree's position to the
 * destination. DoArray sends position-only shots straight to DoTarget with a null target. Execute
 * builds the start point from the configured offset, random jitter and several start-point rules,
 * calls BattleInfo.Shoot, and awaits the returned duration on the frame timer. A pending move task
 * held in m_MoveTask is taken at the start of Execute and resolved through MoveTaskEnd on every
 * exit path. GetAllModels and GetAllBullets list prefab names together with their skin-prefixed
 * variants.
 */
using System;
using System.Collections.Generic;
using NPBehave;
using ETModel;
using NLog;
using Plugins.Table;

namespace ETHotfix
{
    /// <summary>
    /// 射击目标
    /// </summary>
    [Serializable, NodeMenuLabel("射击目标")]
    public class NPShootTarget : NPImpactData
    {
        /// <summary>
        /// Bullet prefab name passed to Shoot; it is also the base name that GetAllBullets prefixes
        /// with each skin.
        /// </summary>
        [CustomLabel("预制名称")]
        public string Name;
        [CustomLabel("速度")]
        public float Speed;
        /// <summary>
        /// Passed unchanged to Shoot.
        /// </summary>
        [CustomLabel("停留时间")]
        public float StayTime;
        /// <summary>
        /// Subtracted from the duration that Shoot returns, so a positive value ends the wait
        /// earlier.
        /// </summary>
        [CustomLabel("提前结束时间")]
        public float PreTime;
        /// <summary>
        /// The editor popup limits this to 1, 2 or 4; Execute casts it to the MoveType enum when
        /// calling Shoot.
        /// </summary>
        [CustomLabel("移动方式")]
        [Popup(new int[] {1, 2, 4}, new string[] {"直线", "抛物线", "下落"})]
        public int MoveType = 1;
        /// <summary>
        /// Spawn offset added to the caster's position; its x is multiplied by the caster's
        /// Forward, so it mirrors with facing.
        /// </summary>
        [SerializeReference]
        [SharedValueReference("出生偏移")]
        public SharedFix3 Offset = new SharedFix3();
        /// <summary>
        /// When set, the caster unit's ArrowOffset is added to Offset before the x mirroring.
        /// </summary>
        [CustomLabel("使用单位发射偏移")]
        public bool IsUnitOffset;

        /// <summary>
        /// Replaces the start y with the target centre's y; it has no effect when there is no
        /// target.
        /// </summary>
        [CustomLabel("使用目标Y轴")]
        public bool IsTargetY;

        /// <summary>
        /// Each positive axis adds a FightRandom value between 0 and that component, applied after
        /// the Forward mirroring, so the jitter is not mirrored.
        /// </summary>
        [SerializeReference]
        [SharedValueReference("随机起点偏移")]
        public SharedFix3 RandomRange = new SharedFix3();
        /// <summary>
        /// Stored in the tree's DData as "BulletControl" on every execution.
        /// </summary>
        [CustomLabel("曲线高度")]
        public float Control;
        [CustomLabel("结束特效")]
        public string EndEffect;
        /// <summary>
        /// Extra wait after the move task completes; the editor shows it only when EndEffect is
        /// set.
        /// </summary>
        [CustomLabel("结束特效时间"), Conditional("ExistEndEffect", BoolTest.ShowIfTrue)]
        public float EndEffectTime;
        /// <summary>
        /// Read only by MoveTaskEnd, to decide whether a missing move task gets logged.
        /// </summary>
        [CustomLabel("摄像机晃动")]
        public bool IsShake;
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "特殊曲线")]
        public SingleSpecialCurveList DataList = new SingleSpecialCurveList();
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "皮肤支持")]
        public StringList Skins = new StringList();
        /// <summary>
        /// Shoots at the tree's DData "Position" instead of at target units.
        /// </summary>
        [CustomLabel("是否指定位置")]
        public bool IsPosition;
        // 子弹起点从上次开始
        [CustomLabel("从上次位置开始")]
        public bool StartLast;
        // 记录开始位置
        [CustomLabel("记录开始位置")]
        public bool RecordStart;
        // 开始位置技能在位置
        [CustomLabel("技能位置起点")]
        public bool SkillPosStart;
        // 保留子弹
        [CustomLabel("保留子弹")]
        public bool KeepBullet;
        // 是否反向
        [CustomLabel("反向")]
        public bool IsReverse;

        /// <summary>
        /// Also controls whether the editor shows EndEffectTime, through the Conditional attribute.
        /// </summary>
        public bool ExistEndEffect => !string.IsNullOrEmpty(EndEffect);
        protected override bool IsChangePos => true;
        /// <summary>
        /// Not serialized. Execute copies it to a local and clears the field, so a given task is
        /// resolved by only one execution.
        /// </summary>
        [NonSerialized] private ETTask<Fix3> m_MoveTask;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            // Position mode ignores the incoming targets and runs once, through DoTarget with a
            // null target.
            if (this.IsPosition)
            {
                return await DoTarget(battleField, releaseID, null);
            }

            return await base.DoArray(battleField, releaseID, targets);
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // Taken before any early return, so every exit path below can still resolve it through
            // MoveTaskEnd.
            var moveTask = m_MoveTask;
            m_MoveTask = null;
            if (UnAvailable)
            {
                // The task still receives a result (the default vector) even though no shot is
                // fired.
                MoveTaskEnd("UnAvailable", moveTask, battleField, target, GlobalConstant.DefaultFix3);
                return false;
            }

            var tree = OwnerRuntimeTree as ETRuntimeTree;
            var release = battleField.SkillRelease.Get(ReleaseId);
            var pos = tree.DData.QueryFix3("Position");
            Fix3 dst;
            if (target == null)
            {
                // A null target without IsPosition counts as success, but no projectile is fired.
                if (!IsPosition)
                {
                    MoveTaskEnd("MissingPosition", moveTask, battleField, null, GlobalConstant.DefaultFix3);
                    return true;
                }

                dst = pos;
            }
            else
            {
                dst = target.CenterPos;
            }


            // Example: Offset (1,2,0) with IsUnitOffset off and Forward -1 gives offset (-1,2,0);
            // a RandomRange of (0.5,0,0) then adds a random 0 to 0.5 to x.
            Fix3 offset = (Fix3) Offset.Value.Vector3;
            if (IsUnitOffset)
            {
                offset += tree.SubUnit.UnitData.ArrowOffset;
            }

            offset.x = offset.x * tree.SubUnit.Forward;
           
            var randomRange = (Fix3) RandomRange.Value.Vector3;
            if (randomRange.x > 0)
            {
                offset.x += battleField.BattleInfo.FightRandom.Next(0, randomRange.x);
            }

            if (randomRange.y > 0)
            {
                offset.y += battleField.BattleInfo.FightRandom.Next(0, randomRange.y);
            }

            if (randomRange.z > 0)
            {
                offset.z += battleField.BattleInfo.FightRandom.Next(0, randomRange.z);
            }

            tree.DData.Set("BulletOffset", offset);
            tree.DData.SetFloat("BulletControl", Control);
            // Default start point. The branches below override it in priority order: StartLast
            // first, then a recorded CustomBulletStart, then SkillPosStart.
            Fix3 src = tree.SubUnit.Position + offset;
            // Chains shots through MainData. The first shot flies from caster plus offset to A and
            // stores A; the next one starts at A, flies to B and stores B.
            if (StartLast)
            {
                if (tree.MainData.ContainsKey("BulletStartPos"))
                {
                    src = tree.MainData.QueryFix3("BulletStartPos");
                }

                tree.MainData.Set("BulletStartPos", dst);
            }
            else if (tree.DData.ContainsKey("CustomBulletStart"))
            {
                src = tree.DData.QueryFix3("CustomBulletStart");
            }
            else if (SkillPosStart)
            {
                src = pos + offset;
            }

            // Applied after every start rule, so it also overrides a chained or recorded start.
            if (IsTargetY && target != null)
            {
                src.y = target.CenterPos.y;
            }

            // With SkillPosStart the computed start is saved; otherwise this shot's destination is
            // saved, so a later shot without StartLast begins where this one ended.
            if (RecordStart)
            {
                if (SkillPosStart)
                {
                    tree.DData.Set("CustomBulletStart", src);
                }
                else
                {
                    tree.DData.Set("CustomBulletStart", dst);
                }
            }

            Fix64 speed = 0;
           
            // Reversed shots fly from dst to src, but dst is still the point passed to SetPosition
            // at the end.
            if (IsReverse)
            {
                speed = battleField.BattleInfo.Shoot(tree, (MoveType) MoveType, Name, Speed, dst, src, StayTime, KeepBullet,
                    DataList, Skins?.List);
            }
            else
            {
                speed = battleField.BattleInfo.Shoot(tree, (MoveType) MoveType, Name, Speed, src, dst, StayTime, KeepBullet,
                    DataList, Skins?.List);
            }
            // Example: Shoot returns 1.2 and PreTime is 0.3, giving 0.9. The node waits 0.7,
            // completes the move task, then waits the remaining 0.2. A false result from WaitAsync
            // means the wait was cancelled.
            speed -= PreTime;
            Fix64 pretime = 0.2f;
            if (!await battleField.FrameTimer.WaitAsync((speed - pretime).MicroSec())) // 取消
            {
                MoveTaskEnd("WaitCancel", moveTask, battleField, target, dst);
                return false;
            }

            // Checked again because the node can become unavailable during the wait.
            if (UnAvailable)
            {
                MoveTaskEnd("UnAvailableAfterWaitAsync", moveTask, battleField, target, dst);
                return false;
            }

            // The move task is resolved 0.2 before the adjusted flight ends; the tail wait and the
            // optional end-effect wait follow.
            MoveTaskEnd("Complete", moveTask, battleField, target, dst);
            await battleField.FrameTimer.WaitAsync(pretime.MicroSec());
            if (ExistEndEffect && EndEffectTime > 0)
            {
                await battleField.FrameTimer.WaitAsync(EndEffectTime.MicroSec());
            }

            // Only a run that is still available after every wait moves the tree's position to
            // dst.
            if (UnAvailable)
            {
                return false;
            }

            RuntimeTree.SetPosition(dst);
            return true;
        }

        /// <summary>
        /// The stage string is used only in log text. With a task, it sets the result to pos; if
        /// that throws, it logs the unit id, the tree data id and the runtime tree id, then
        /// rethrows. Without a task, on a non-logic battlefield, it logs an error only when shake
        /// or an end effect is configured; otherwise it does nothing.
        /// </summary>
        private void MoveTaskEnd(string stage, ETTask<Fix3> task, BaseBattleField battleField, SubUnit target, Fix3 pos)
        {
            if (task != null)
            {
                try
                {
                    task.SetResult(pos);
                }
                catch (System.Exception e)
                {
                    var logUnitId = target?.UnitId ?? 0;
                    var logTreeId = RuntimeTree?.OwnerData?.id ?? "unknown";
                    var runtimeTreeId = RuntimeTree?.Id ?? 0;
                    Log.Error($"[ShootTarget] {stage} stage set move to {logUnitId} task result error of behaviour tree {logTreeId}:{runtimeTreeId}. {e}");
                    throw;
                }
            }
            else if (!battleField.IsLogic)
            {
                if (IsShake || ExistEndEffect)
                {
                    var logUnitId = target?.UnitId ?? 0;
                    var logTreeId = RuntimeTree?.OwnerData?.id ?? "unknown";
                    var runtimeTreeId = RuntimeTree?.Id ?? 0;
                    Log.Error($"[ShootTarget] {stage} stage set move to {logUnitId} task is null of behaviour tree {logTreeId}:{runtimeTreeId}.");
                }
            }
        }

        /// <summary>
        /// Example: Name "A", EndEffect "E" and Skins ["s"] give A, sA, E, sE. With no EndEffect,
        /// only the bullet names are returned.
        /// </summary>
        public override List<string> GetAllModels()
        {
            List<string> ret = new List<string>();
            ret.AddRange(GetAllBullets());
            if (string.IsNullOrEmpty(EndEffect) == false)
            {
                ret.Add(EndEffect);
                if (Skins != null && Skins.Count > 0)
                {
                    for (int i = 0; i < Skins.Count; i++)
                    {
                        ret.Add(Skins[i] + EndEffect);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Skins act as name prefixes. An empty Name returns an empty list even when skins exist.
        /// </summary>
        public override List<string> GetAllBullets()
        {
            List<string> ret = new List<string>();
            if (string.IsNullOrEmpty(Name) == false)
            {
                ret.Add(Name);
                if (Skins != null && Skins.Count > 0)
                {
                    for (int i = 0; i < Skins.Count; i++)
                    {
                        ret.Add(Skins[i] + Name);
                    }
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
