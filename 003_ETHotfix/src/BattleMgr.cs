/*
 * Keeps a registry of battle fields keyed by battle id and creates, finishes and removes them. It
 * routes each battle to either the logic (server) process or the current process, based on the
 * battle's IsLogic flag. Creation takes an id from IDGenerater, hands the battle to its process,
 * and records the id in both m_Battles and m_BattleIds. Removal releases the id and drops the
 * battle from m_Battles only. The per-tick Update later prunes stale ids from m_BattleIds and
 * flags battles that have run too long. The ECS Awake and Update systems at the top simply forward
 * to the manager's own methods.
 */
using System;
using System.Collections.Generic;
using ETModel;
using Object = System.Object;

namespace ETHotfix
{
    [ObjectSystem]
    public class BattleMgrAwakeSystem : AwakeSystem<BattleMgr>
    {
        public override void Awake(BattleMgr self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class BattleMgrUpdateSystem : UpdateSystem<BattleMgr>
    {
        public override void Update(BattleMgr self)
        {
            self.Update();
        }
    }

    /// <summary> 战斗管理器 </summary>
    public class BattleMgr : SingleEntity<BattleMgr>
    {
        /// <summary>
        /// Combined with SubVersion by FVersion, for example 16 * 10000 + 91 = 160091.
        /// </summary>
        public const long Version = 16;   // 客户端和服务器战斗架构不一致版本号
        public const long SubVersion = 91;// 子版本号，需要和服务器一致


        /// <summary> 获得 FVersion+SubVersion </summary>
        public static long FVersion { get { return Version * 10000 + SubVersion; } }

        /// <summary> 当前使用的战斗流程处理 </summary>
        public BaseBattleProcess BattleProcess { get; private set; }
        /// <summary> 服务器的 </summary>
        public BaseBattleProcess LogicBattleProcess { get; private set; }
        /// <summary> 战斗ID管理器 </summary>
        public IDGeneraterComponent IDGenerater { get; private set; }
        /// <summary>
        /// Battles keyed by id. m_BattleIds mirrors these keys, but only for timeout scanning, and
        /// can temporarily hold ids that are no longer in this dictionary.
        /// </summary>
        private Dictionary<long, BaseBattleField> m_Battles;
        private List<long> m_BattleIds;
        /// <summary>
        /// Only filled through SetHookBattle. Entries are never removed, so a stale id simply makes
        /// GetBattle(type) return null once the battle is gone.
        /// </summary>
        private Dictionary<BattleType, long> m_Type2Battles;
        private Action m_UpdateAction;
        /// <summary>
        /// Value of DateMgr.Game.Now at the last timeout scan. Update uses it to throttle the scan.
        /// </summary>
        private int m_UpdateTime;

        private static BaseBattleField s_TempBattle;
        public static BaseBattleField TempBattle {
            get {
                // Created lazily on first access with no owner, logic mode and no type, and given
                // id 1 and seed 1. It is never added to m_Battles.
                if (s_TempBattle == null) {
                    s_TempBattle = BaseBattleField.Create(null, true, null);
                    s_TempBattle.SetBattleInfo(1, 1, null);
                }
                return s_TempBattle;
            }
        }

        public void Awake() {
            m_Battles = new Dictionary<long, BaseBattleField>();
            m_BattleIds = new List<long>();
            m_Type2Battles = new Dictionary<BattleType, long>();
            IDGenerater = new IDGeneraterComponent();
            // Id 1 is retained here, and it is the same id that TempBattle is given.
            IDGenerater.Retain(1, true);
            LogicBattleProcess = AddComponent<ServerBattleProcess>();
            m_UpdateTime = 0;
            // The current process starts out as the same ServerBattleProcess instance used for
            // logic battles.
            BattleProcess = LogicBattleProcess;
            BattleProcess.InitBattle();
        }

        protected override void DoDispose()
        {
            // The keys are copied first because removing entries while enumerating the dictionary
            // itself would throw.
            var tempIds = new List<long>(m_Battles.Keys);
            for (int i = 0; i < tempIds.Count; i++)
            {
                m_Battles[tempIds[i]].Dispose();
                m_Battles.Remove(tempIds[i]);
            }

            m_Type2Battles = null;
            m_BattleIds = null;
            m_Battles = null;
            BattleProcess = null;
            LogicBattleProcess = null;
            IDGenerater.Dispose();
            IDGenerater = null;
           
            m_UpdateAction = null;
            base.DoDispose();
        }

        public void Update() {
            // The optional update action runs on every tick. The timeout scan below runs only when
            // at least 5 units of DateMgr.Game.Now have passed since the last scan.
            m_UpdateAction?.Invoke();
            int time = DateMgr.Game.Now;
            if (time - m_UpdateTime < 5) {
                return;
            }
            m_UpdateTime = time;

            // The loop walks backwards so that RemoveAt(i) does not shift ids that have not been
            // visited yet.
            for (int i = m_BattleIds.Count - 1; i >= 0; i--) {
                long battleId = m_BattleIds[i];
                try
                {
                    if (!m_Battles.TryGetValue(battleId, out BaseBattleField value))
                    {
                        // This is where ids left behind by RemoveBattle or RemoveBattleId are
                        // finally dropped from the scan list.
                        m_BattleIds.RemoveAt(i);
                        continue;
                    }
                    int createTime = value.CreateTime;
                    if (createTime <= 0)
                    {
                        // 还没在任何地方进入过战斗循环的，先忽略
                        continue;
                    }
                    int passTime = time - createTime;
                    // The check fires once per battle: the battle is marked IsTimeOut and its id
                    // leaves the scan list, but the battle itself stays registered. passTime is in
                    // the same units as DateMgr.Game.Now and CreateTime.
                    if (passTime > 300 && value.BattleInfo != null && !value.BattleInfo.IsTimeOut)
                    {
                        // 战斗超时
                        Log.Error($"战斗超时: 经过{passTime}秒  {value.BattleType}: {value.BattleInfo.ExportAnalyzeLog()}");
                        if (value.BattleInfo != null) {
                            value.BattleInfo.IsTimeOut = true;
                        }
                        m_BattleIds.RemoveAt(i);
                    }
                }
                catch (Exception _e)
                {
                    // An exception from one battle is logged and the scan continues with the next
                    // id.
                    Log.Error($"超时刷新错误：{_e}");
                }
            }
        }

        /// <summary> 获取某个类型的战斗属于的ID </summary>
        public BaseBattleField GetBattle(BattleType battleType)
        {
            if (m_Type2Battles != null && m_Type2Battles.ContainsKey(battleType))
                return GetBattle(m_Type2Battles[battleType]);
            return null;
        }

        /// <summary> 获取某个战斗ID的战斗 </summary>
        public BaseBattleField GetBattle(long battleId)
        {
            if (m_Battles != null && m_Battles.ContainsKey(battleId))
                return m_Battles[battleId];
            return null;
        }

        public Dictionary<long, BaseBattleField> GetAll()
        {
            // Returns the live dictionary, not a copy. Callers that modify it change the manager's
            // registry.
            return m_Battles;
        }

        public int GetBattleCount()
        {
            return m_Battles?.Count ?? 0;
        }

        /// <summary>
        /// Static, so the warning threshold is shared by every BattleMgr instance and survives the
        /// manager's disposal.
        /// </summary>
        private static int s_MaxCount;
        /// <summary> 创建战斗 </summary>
        public T CreateBattle<T>(long seed, object args = null) where T : BaseBattleField
        {
            // Uses the current process's IsLogic flag, unlike the BattleType overload, which takes
            // the flag explicitly.
            return CreateBattle(seed, BattleProcess.IsLogic, typeof(T), args) as T;
        }

        /// <summary> 创建战斗 </summary>
        public BaseBattleField CreateBattle(long seed, BattleType battleType, bool isLogic, object args = null)
        {
            // The type name is built by convention, for example BattleType.VoidClash gives
            // "ETHotfix.VoidClashBattleField".
            return CreateBattle(seed, isLogic, Type.GetType($"ETHotfix.{battleType}BattleField"), args);
        }

        // 不是动态创建的战斗，不设置 战斗ID 到 战斗类型的 映射
        private BaseBattleField CreateBattle(long seed, bool isLogic, Type type, object args = null)
        {
            BaseBattleField battle = BaseBattleField.Create(this, isLogic, type);
            // If creation fails, nothing is registered and no id is taken.
            if (battle == null)
            {
                return null;
            }

            battle.SetBattleInfo(IDGenerater.GetAndRetain(), seed, args);
            
            var process = isLogic ? LogicBattleProcess : BattleProcess;
            process.OnCreateBattle(battle);
            // The count is checked whenever the BattleServerComponent is missing or is in reload.
            // The ?? true makes a missing component count as true.
            if (SingleComponent<BattleServerComponent>.Instance?.InReload ?? true)
            {
                // The +1 counts the battle being created, which is not yet in m_Battles. For
                // example, with s_MaxCount at 0, the 31st battle logs and sets s_MaxCount to 31,
                // and the next log comes at 47.
                int battleCount = GetBattleCount() + 1;
                if (battleCount > 30 && battleCount - s_MaxCount > 15)
                {
                    s_MaxCount = battleCount;
                    Log.Error($"v{FVersion}: 当前战斗场数 | {battleCount}");
                }
            }

            long battleId = battle.BattleId;
            // The battle is registered only after its process has handled OnCreateBattle.
            m_Battles[battleId] = battle;
            m_BattleIds.Add(battleId);
            return battle;
        }

        /// <summary> 通知战斗完成 </summary>
        public void FinishBattle(long battleId, Action endAction = null, bool isBalance = true)
        {
            // Unknown ids are logged and ignored.
            if (!m_Battles.ContainsKey(battleId))
            {
                Log.Error($"尝试结束未记录的战斗ID: {battleId}");
                return;
            }
            BaseBattleField battle = m_Battles[battleId];
            var process = battle.IsLogic ? LogicBattleProcess : BattleProcess;
            // Coroutine() starts the finish flow without awaiting it, so this method returns
            // before the process has finished the battle.
            process.OnFinishBattle(battle, endAction, isBalance).Coroutine();
        }

        /// <summary> 删除战斗 </summary>
        public void RemoveBattle(long battleId)
        {
            if (m_Battles.ContainsKey(battleId))
            {
                // 销毁战斗对象
                BaseBattleField battle = m_Battles[battleId];
                m_Battles.Remove(battleId);
                // Retain with false releases the id. The id stays in m_BattleIds until the next
                // Update scan prunes it.
                IDGenerater.Retain(battleId, false);
                battle.Dispose();
            }
        }

        public void RemoveBattleId(long battleId) {
            // Unlike RemoveBattle, this does not dispose the battle, and it releases the id even
            // if the id was not registered.
            m_Battles.Remove(battleId);
            IDGenerater.Retain(battleId, false);
        }

        /// <summary> 记录战斗类型和战斗ID的映射 </summary>
        public void SetHookBattle(BattleType battleType, long battleId)
        {
            // Overwrites any earlier battle hooked for the same type.
            m_Type2Battles[battleType] = battleId;
        }

        public void Print()
        {
        }
    }
}
