/*
 * An abstract battle component that holds a unit's id, data, config lookup, facing and fixed-point
 * position. Every write to Position goes through CheckPosZ, which picks a depth from the unit's
 * kind and the map, and may update BeforePos. RefreshBefore batches moves within one frame: the
 * first call saves the current position as BeforePos and queues OnNext on the battle field's frame
 * timer. Later calls only move the unit and append callbacks until OnNext runs. OnDisposed
 * detaches logic and data and puts every field back to its default.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public abstract class BaseUnit : BattleComponent
    {
        /// <summary>
        /// Cached text form of Id, rebuilt lazily by Id2Key.
        /// </summary>
        private string m_Id2Key;

        public long Id { get; private set; }

        public string Id2Key
        {
            get
            {
                // Rebuilt when empty, and on every read while Id is 0, so a disposed unit reads as
                // "0".
                if (string.IsNullOrEmpty(m_Id2Key) || Id == 0)
                {
                    m_Id2Key = Id.ToString();
                }
                return m_Id2Key;
            }
        }

        public int UnitId { get; protected set; }

        /// <summary>
        /// 逻辑
        /// </summary>
        public LogicUnit Logic;

        /// <summary>
        /// 依赖的数据
        /// </summary>
        public UnitData UnitData;

        /// <summary>
        /// 是否翻转
        /// </summary>
        public bool FlipX;

        /// <summary>
        /// 模型Id
        /// </summary>
        public string ModelId;

        /// <summary>
        /// Null whenever UnitData is not a BattleUnitData.
        /// </summary>
        public BattleUnitData BattleUnitData => UnitData as BattleUnitData;

        /// <summary>
        /// 策划数据
        /// </summary>
        public UnitConfig RefData => UnitConfigCategory.Instance.Get(UnitId);

        /// <summary>
        /// Never null: falls back to DData.Empty when the config row or its Other is missing.
        /// </summary>
        public DData Other
        {
            get
            {
                DData data = null;
                if (RefData != null)
                {
                    data = RefData.Other;
                }
                if (data == null)
                {
                    data = DData.Empty;
                }
                return data;
            }
        }

        public RandomX Random
        {
            get
            {
                // Without a field or battle info the shared RandomX.I is used and an error is
                // logged.
                BaseBattleField field = BattleField;
                if (field != null && field.BattleInfo != null)
                {
                    return field.BattleInfo.FightRandom;
                }
                Log.Error($"获取不到战斗中的随机值： {BattleType}");
                return RandomX.I;
            }
        }

        public CharacterAttr UnitAttr { get; protected set; }

        public BattleData BattleData { get; protected set; }

        public BattleType BattleType;

        protected override void OnAwake()
        {
            // The public Id mirrors the component's InstanceId from awake until dispose.
            Id = InstanceId;
        }

        protected void Awake()
        {
            // A logic component is only added on logic battle fields; otherwise Logic stays null.
            if (BattleField.IsLogic)
            {
                Logic = AddComponent<ServerLogicUnit>();
            }
        }

        /// <summary>
        /// Left empty so that components are cleared only from OnDisposed, after the unit's own
        /// state is reset.
        /// </summary>
        protected override void ClearComponents()
        {

        }

        protected override void OnDisposed()
        {
            // Runs first, while Logic is still attached, so it can forward to Logic.PreDispose.
            PreDispose();

            if (Logic != null)
            {
                RemoveComponent<LogicUnit>();
                Logic = null;
            }

            OnDying = null;
            OnDead = null;

            FlipX = false;
            UnitState = UnitState.None;

            m_HeadOffset = Fix3.zero;
            m_CenterOffset = Fix3.zero;
            ExistNext = false;
            NextAction = null;

            base.ClearComponents();

            UnitAttr = null;
            BattleData = null;

            // UnitData is disposed only when it is not a domain unit, its Id matches this unit and
            // it is not in a team; otherwise it is just unlinked.
            if (UnitData?.IsDisposed == false)
            {
                if (!UnitData.IsDomain && UnitData.Id == Id && !UnitData.InTeam)
                {
                    UnitData.Dispose();
                }
                UnitData.SubUnit = null;
                UnitData = null;
            }

            // Cleared last, because the ownership check above compares UnitData.Id with Id.
            Id = 0;
            m_Id2Key = string.Empty;
        }

        public virtual void PreDispose()
        {
            Logic?.PreDispose();
        }

        public virtual void LoadGameObject(SpawnType spawnType)
        {
            Logic.LoadGameObject(spawnType);
        }

        public Action OnDying;
        public Action OnDead;

        /// <summary>
        /// 设置Z轴
        /// </summary>
        public bool CheckPosZ(ref Fix3 value)
        {
            Fix64 z = Fix64.zero;
            bool isUpdate = false;
            // Castle units and plain units return true so the caller updates BeforePos; sub units
            // return false.
            if (UnitData != null && UnitData.IsCastleUnit)
            {
                if (UnitData.IsCastle)
                {
                    int battleType = (int)BattleType;
                    z = SingleComponent<MapComponent>.Instance.GetWorldZ((Fix64)(4 + SingleComponent<MapComponent>.Instance.GetBattleHeight(battleType)), battleType);
                }
                else if (UnitData.IsSingle)
                {
                    z = value.z;
                }
                else if (UnitData.IsMainArmy)
                {
                    // z starts at zero, so a main army always gets depth 70 whatever was passed
                    // in.
                    z += 70;
                }
                else
                {
                    z = SingleComponent<MapComponent>.Instance.GetCastleUnitZ(BattleType);
                }
                isUpdate = true;
            }
            else if (this is SubUnit subUnit)
            {
                // Sub unit depth follows y; a charger is moved 1 lower, and an immobile boss is
                // pinned to a fixed depth like the castle, using 4.1 instead of 4.
                z = SingleComponent<MapComponent>.Instance.GetWorldZ(value.y, (int)BattleType);
                if (subUnit.IsCharger)
                {
                    z -= 1;
                }
                else if (subUnit.IsBoss && subUnit.UnitData != null && !subUnit.UnitData.IsCanMoveUnit)
                {
                    int battleType = (int)BattleType;
                    z = SingleComponent<MapComponent>.Instance.GetWorldZ((Fix64)(4.1f + SingleComponent<MapComponent>.Instance.GetBattleHeight(battleType)), battleType);
                }
            }
            else
            {
                z = value.z;
                isUpdate = true;
            }

            value.z = z;
            return isUpdate;
        }

        private Fix3 m_Pos;

        public UnitState UnitState
        {
            get { return m_UnitState; }
            set { m_UnitState = value; }
        }

        public Fix3 Position
        {
            get
            {
                return m_Pos;
            }
            set
            {
                // Because CheckPosZ returns false for sub units, their BeforePos is left unchanged
                // here and only moves with RefreshPos or OnNext.
                bool isUpdated = CheckPosZ(ref value);
                m_Pos = value;
                if (isUpdated)
                {
                    RefreshPos();
                }
            }
        }

        protected Fix3 m_CenterOffset;

        public Fix3 CenterOffset
        {
            // The x offset is mirrored by facing: an offset x of 2 becomes -2 when FlipX is set.
            get { Fix3 center = m_CenterOffset; center.x *= Forward; return center; }
        }

        public Fix3 CenterPos { get { return Position + CenterOffset; } }

        protected Fix3 m_HeadOffset;

        public Fix3 HeadOffset
        {
            get { Fix3 head = m_HeadOffset; head.x *= Forward; return head; }
            set { m_HeadOffset = value; }
        }

        public Fix3 HeadPos { get { return Position + HeadOffset; } }

        protected UnitState m_UnitState;

        private Fix3 m_LocalScale;

        public Fix3 LocalScale
        {
            get { return m_LocalScale; }
            set
            {
                m_LocalScale = value;
                Logic?.RefreshScale();
            }
        }

        public int Forward
        {
            get { return FlipX ? -1 : 1; }
        }

        /// <summary>
        /// Multicast delegate that collects every callback passed to RefreshBefore while one batch
        /// is pending.
        /// </summary>
        private Action NextAction;

        public bool ExistNext { get; protected set; }

        public Fix3 BeforePos { get; protected set; }

        public void RefreshPos()
        {
            BeforePos = m_Pos;
        }

        /// <summary>
        /// Skips CheckPosZ, so pos is stored with its own z.
        /// </summary>
        public void RefreshCustomPosition(Fix3 pos, bool isRefresh)
        {
            m_Pos = pos;
            if (isRefresh)
            {
                RefreshPos();
            }
        }

        public void RefreshBefore(Fix3 pos, Action action = null)
        {
            // Only the first call of a batch saves BeforePos, so BeforePos keeps the position from
            // before the whole batch.
            if (!ExistNext)
            {
                BeforePos = m_Pos;
            }

            // Depth is applied as the setter does, but BeforePos keeps the position taken above.
            CheckPosZ(ref pos);
            m_Pos = pos;

            if (action != null)
            {
                NextAction += action;
            }

            // Later calls in the same batch only move the unit and add callbacks.
            if (ExistNext)
            {
                return;
            }

            ExistNext = true;

            OnRefreshBefore();

            // OnNext is queued on the field's frame timer with zero delay.
            BattleField.FrameTimer.Delay(0, OnNext, null, null);
        }

        protected virtual void OnRefreshBefore()
        {

        }

        private void OnNext()
        {
            // ExistNext is reset by OnDisposed, so a callback queued before dispose does nothing.
            if (!ExistNext)
            {
                return;
            }
            BeforePos = m_Pos;

            ExistNext = false;
            // The delegate is taken and cleared before it is invoked, so a callback that calls
            // RefreshBefore starts a new batch.
            Action action = NextAction;
            NextAction = null;
            action?.Invoke();
        }
    }
}
