/*
 * Places and tracks the units shown around a castle unit. A layout table of slot positions is
 * loaded once from a config text into a static field, and each node is initialised. On awake, each
 * component resolves its panel name and node, derives animation keys from the slot step, and then
 * creates or repositions team units at slot positions. A pooled dictionary maps each slot to the
 * id of the unit shown there. In battles that are not local, a castle-death event can end the
 * battle, with the result broadcast after the break animation plays. On dispose, the units are
 * cleared and the dictionary goes back to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using ETModel;
using Demo;

namespace ETHotfix
{
    [HideInHierarchy]
    public class CastleComponent : BattleComponent
    {
        static CastleData s_CastleData;

        /// <summary>
        /// Must run before any component awakes; otherwise RefreshNode finds no data, logs an error
        /// and leaves CastleNode null, so slot offsets fall back to zero.
        /// </summary>
        public static void InitCastleData()
        {
            s_CastleData = BattleJsonHelper.FromJson<CastleData>(ConfigHelper.GetText("Other/CastlePanel", ".txt"));
            foreach (var castle in s_CastleData.Nodes.Values)
            {
                castle.Init();
            }
        }

        public string Panel { get; private set; }
        public CastleNode CastleNode { get; private set; }
        public string AnimKey { get; private set; }
        public string AtkAnimKey { get; private set; }
        public string MoveAnimKey { get; private set; }
        public string HitAnimKey { get; private set; }

        private SubUnit m_Unit;
        public SubUnit Unit => m_Unit;
        private int m_SlotStep;
        private Dictionary<int, long> m_Units;

        protected override void OnAwake()
        {
            // Awake order matters: GetUnitPos, used by RefreshUnits, reads CastleNode (set by
            // RefreshPanel) and m_SlotStep (set by RefreshAnim).
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_Units = Pools.GetDict<int, long>();
            // Starting at -1 makes the first RefreshAnim differ from the stored step and assign
            // the animation keys, unless GetSlotStep itself returns -1.
            m_SlotStep = -1;
            RefreshPanel();
            RefreshAnim();
            RefreshUnits();

            if (m_Unit.BattleType != BattleType.Local)
            {
                BattleMsgExtend.Subscribe<long>(this, BattleEvent.CastleDie, OnCastleDie);
            }
        }

        protected override void OnDisposed()
        {
            ClearUnits(true);
            Pools.Release(m_Units);
            m_Units = null;
        }

        private void OnCastleDie(long id)
        {
            // The event is published for any castle, so each component reacts only to its own
            // unit's id.
            if (m_Unit == null || m_Unit.Id != id)
                return;

            // Once the battle is over, a second death must not change the state or broadcast
            // again.
            if (BattleField.IsOver)
                return;

            //触发敌方胜利或我方失败
            m_Unit.IsDie = true;
            // When an enemy castle dies, the local side wins; AlwaysWin forces a win even when our
            // own castle dies.
            bool isWin = (Unit.BattleCamp == BattleCamp.Enemy || BattleField.AlwaysWin);
            bool isOver = BattleField.CheckCampOver(Unit.BattleCamp);
            if (isOver)
            {
                m_Unit.BattleField.SetBattleState(isWin ? BattleState.WinOver : BattleState.LoseOver);
            }
            // Passing false destroys only castle units, while other units stay alive and are no
            // longer tracked.
            ClearUnits(false);
            
            // For a battle castle or wall at step 3, AnimKey "003" gives "003_Broken", so the
            // broadcast waits for the break animation plus 0.1.
            string animKey = (m_Unit.UnitData.IsBattleCastle || m_Unit.UnitData.IsWall) ? AnimKey + "_Broken" : "Die";
            Fix64 time = m_Unit.GetAnimTime(animKey) + 0.1f;
            //统一处理广播
            if (isOver)
            {
                BattleField.FrameTimer.Delay(FixHelper.MicroSec(time), () => 
                {
                    BattleField.MsgManager.Publish<bool, bool>(BattleEvent.BattleOverEvent, isWin, false);
                });
            }
        }

        public void Init()
        {   
        }

        //刷新堡垒
        private void RefreshPanel()
        {
            // Falls back to "Castle_Panel" when the model has no panel at index 0.
            string panel = SingleComponent<CastleHelper>.Instance.GetCastleNode(m_Unit.UnitData.CastleModel, 0);
            if (string.IsNullOrEmpty(panel))
            {
                panel = "Castle_Panel";
            }

            Panel = panel;
            RefreshNode();
        }

        private void RefreshNode()
        {
            if (s_CastleData != null && s_CastleData.Nodes.TryGetValue(Panel, out CastleNode node))
            {
                CastleNode = node;
            }
            else
            {
                CastleNode = null;
                Log.Error("使用了未配置位置的堡垒面板: " + Panel);
            }
        }

        // slot与units对应  在城堡周围显示的且没挂掉的单位
        private void ClearUnits(bool isDispose)
        {
            if (m_Units == null || m_Units.Count == 0)
                return;

            // Keys are copied into a list so the loop does not enumerate the dictionary while it
            // is being used.
            List<int> slots = new List<int>(m_Units.Keys);
            for (int i = 0; i < slots.Count; i++)
            {
                int slot = slots[i];
                SubUnit unit = BattleField.GetUnit(m_Units[slot], false);
                // Units that are already missing, disposed or dead are skipped; their slots are
                // still dropped by the final Clear.
                if (unit == null || unit.IsDisposed || unit.IsDie)
                    continue;

                //如果是销毁时被动清理或者是城堡单位，直接销毁
                if (isDispose || unit.UnitData.IsCastleUnit)
                {
                    unit.Clear(isDispose);
                }
            }

            m_Units.Clear();
        }

        /// <summary>
        /// Syncs m_Units with the team. It first drops slots whose occupant changed or vanished,
        /// and then walks every team unit to move an existing one or create a new one.
        /// </summary>
        public void RefreshUnits()
        {
            //清除所有slot不同的且存在的单位
            if (m_Units.Count > 0)
            {
                List<int> slots = new List<int>(m_Units.Keys);
                for (int i = 0; i < slots.Count; i++)
                {
                    int slot = slots[i];
                    //当前slot中存在的英雄
                    long curId = m_Unit.TeamData.GetUnitBySlot(slot)?.Id ?? 0;
                    // An id of 0 means the slot is now empty; the old unit is removed from the
                    // battle either way.
                    if (curId != m_Units[slot])
                    {
                        m_Unit.BattleField.BattleUnit.RemoveBattleUnit(m_Units[slot], false);
                        m_Units.Remove(slot);
                        continue;
                    }

                    SubUnit unit = BattleField.GetUnit(curId, true);
                    if (unit == null || unit.IsDisposed)
                    {
                        m_Units.Remove(slot);
                    }
                }
            }

            //初始化or更新城堡上所有的单位
            var unitIIds = m_Unit.TeamData.GetAllUnit();
            for (int i = 0; i < unitIIds.Count; i++)
            {
                // The castle is part of its own team and must not be placed in a slot around
                // itself.
                if (unitIIds[i] == m_Unit.UnitData.UnitIID)
                    continue;

                UnitData ud = m_Unit.TeamData.GetUnit(unitIIds[i]);
                if (ud == null || ud.IsDisposed)
                {
                    Log.Error($"[{m_Unit.BattleType}]队伍中找不到单位IID: {unitIIds[i]}");
                    // Returns instead of continuing, so team units after the missing one are not
                    // placed in this refresh.
                    return;
                }

                //非主力槽位单位和超过限制槽位不显示
                if (ud.IsReinforcementsSlot)
                    continue;

                int slotIndex = m_Unit.TeamData.GetSlot(ud.UnitIID);
                Fix3 pos = GetUnitPos(slotIndex);

                if (m_Units.ContainsKey(slotIndex))
                {
                    SubUnit unit = BattleField.GetUnit(m_Units[slotIndex], true);
                    unit.Position = pos;
                    unit.RefreshPos();
                    if (unit.UnitData.IsArmy)
                    {
                        (unit as PartUnit)?.RefreshChildren();
                    }
                }
                else
                {
                    // The factory-created id is recorded so later refreshes reposition this unit
                    // instead of creating a duplicate.
                    SubUnit unit = UnitFactory.Create<SubUnit>(m_Unit.BattleField, ud, ud.RefData.UnitType, pos);
                    m_Units[slotIndex] = unit.Id;
                }
            }
        }

        /// <summary>
        /// Returns the world position for a slot. The node's local offset is optionally replaced by
        /// a step-specific army or turret offset, then mirrored by Forward and shifted by the
        /// castle position, with z taken from the map.
        /// </summary>
        public Fix3 GetUnitPos(int slot)
        {
            Fix3 pos = Fix3.zero;

            if (CastleNode != null && CastleNode.Nodes.TryGetValue(slot, out Vector3 v3))
            {
                pos = v3;
            }
            else
            {
                if (CastleNode != null)
                    Log.Error($"[{Panel}] 找不到槽位: {slot}  {CastleNode.Nodes.Count} {CastleNode.Nodes.ContainsKey(slot)}");
                else
                    Log.Error($"[{Panel}] 找不到槽位: {slot}  空");
            }

            // Below step Three, army and turret slots use flat x,y,z triples scaled by 1/10000. At
            // step 2 the index is 3, so elements 3–5 are read, and a value of 15000 becomes 1.5.
            if (m_SlotStep < ((int)PanelStep.Three) && CastleNode != null)
            {
                UnitType type = UnitSlotConfigCategory.Instance.GetSlotUnitType(slot);
                
                if (type == UnitType.Army && CastleNode.Armys != null && CastleNode.Armys.Count >= m_SlotStep * 3)
                {
                    int index = (m_SlotStep - 1) * 3;
                    pos.x = CastleNode.Armys[index + 0] / 10000f;
                    pos.y = CastleNode.Armys[index + 1] / 10000f;
                    pos.z = CastleNode.Armys[index + 2] / 10000f;
                }

                if (type == UnitType.Turret && CastleNode.Turrets != null && CastleNode.Turrets.Count >= m_SlotStep * 3)
                {
                    int index = (m_SlotStep - 1) * 3;
                    pos.x = CastleNode.Turrets[index + 0] / 10000f;
                    pos.y = CastleNode.Turrets[index + 1] / 10000f;
                    pos.z = CastleNode.Turrets[index + 2] / 10000f;
                }
            }

            //加上城堡坐标
            pos.x = Unit.Position.x + (pos.x * Unit.Forward);
            pos.y = pos.y + Unit.Position.y;

            // This replaces any z computed above, so the node and triple z values have no effect
            // on the result.
            pos.z = SingleComponent<MapComponent>.Instance.GetCastleUnitZ(Unit.BattleType);

            //由于城墙在城前上方会遮挡这两个护甲兵，所以缩小Z重叠区域
            if (slot == 301 || slot == 302 || slot == 304)
            {
                pos.z = Unit.Position.z - 10;
            }

            return pos;
        }

        /// <summary>
        /// Returns the component's own dictionary rather than a copy, so changes made by the caller
        /// alter the tracking.
        /// </summary>
        public Dictionary<int, long> GetAllUnits()
        {
            return m_Units;
        }

        public void RefreshAnim()
        {
            int slotStep = SingleComponent<SlotHelper>.Instance.GetSlotStep(m_Unit.UnitData.Level, m_Unit.UnitId);
            if (Define.IsEditorMode)
            {
                // In editor mode, every shape other than 100 is shown at step Three.
                slotStep = m_Unit.UnitData.Shape == 100 ? slotStep : (int)PanelStep.Three;
            }
            
            if (m_SlotStep == slotStep)
                return;

            m_SlotStep = slotStep;
            //只处理正常城池
            if (m_Unit.IsNormalCastle)
            {
                // "D3" pads the step to three digits, so step 2 gives "002", "002_Attack",
                // "002_move" and "002_Hit".
                AnimKey = slotStep.ToString("D3");
                AtkAnimKey = AnimKey + "_Attack";
                MoveAnimKey = AnimKey + "_move";
                HitAnimKey = AnimKey + "_Hit";
            }
            else
            {
                AnimKey = "Idle";
                AtkAnimKey = "Attack";
                MoveAnimKey = "Move";
                HitAnimKey = string.Empty;
            }
        }

        //获得城堡中对应方位的中间点
        public Fix3 GetGuardCenter(int index, bool isColumn = false)
        {
            Fix3 min = Fix3.zero;
            Fix3 max = Fix3.zero;

            for (int slot = 101; slot <= 106; slot++)
            {
                int curIndex = 0;
                if (isColumn)
                {
                    curIndex = SingleComponent<CastleHelper>.Instance.GetCastleColumn(Unit.UnitData.CastleModel, slot);
                }
                else
                {
                    curIndex = SingleComponent<CastleHelper>.Instance.GetCastleFloor(Unit.UnitData.CastleModel, slot);
                }

                if (curIndex == index)
                {
                    Fix3 curPos = GetUnitPos(slot);
                    // A zero vector means no slot has been taken yet, so a slot whose position is
                    // exactly zero is treated the same way. If no slot matches, the result is
                    // zero.
                    if (min == Fix3.zero)
                    {
                        min = max = curPos;
                    }
                    else
                    {
                        if (isColumn)
                        {
                            if (min.y > curPos.y)
                            {
                                min = curPos;
                            }
                            if (max.y < curPos.y)
                            {
                                max = curPos;
                            }
                        }
                        else
                        {
                            if (min.x > curPos.x)
                            {
                                min = curPos;
                            }
                            if (max.x < curPos.x)
                            {
                                max = curPos;
                            }
                        }
                    }
                }
            }

            Fix3 center = min + max;
            center.x /= 2;
            center.y /= 2;
            center.z /= 2;
            return center;
        }
    }
}
