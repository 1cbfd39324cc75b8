/*
 * Runs pooled NPBehave behaviour trees for skills on a battle field, with each tree holding a
 * release id, a skill config and its own DData blackboard. CreateSkill builds a root tree for a
 * release, and AddTree spawns child trees that share the root's MainData and hold a reference on
 * the release. RequestStop and Dispose tear a tree down in a fixed order: children first, then
 * pooled arrays, the wait counters and tasks, the release reference and the parent link. Each
 * disposed tree then goes back into a per-key pool on the battle field, and GetRunTree reuses it
 * after a fresh Setup.
 */
using ETModel;
using NPBehave;
using System;
using System.Collections.Generic;

namespace ETHotfix
{

    public class ETRuntimeTree : RuntimeTree
    {
        /// <summary>
        /// Positive while the tree is live and drawn anew from the battle field's generator on
        /// every Setup; Dispose sets it to 0, and that is what IsDisposed tests.
        /// </summary>
        public long Id { get; private set; }
        public ETRuntimeTree Parent { get; private set; }
        public ETRuntimeTree Root { get; private set; }
        public BaseBattleField BattleField { get; private set; }
        public BattleType BattleType { get; private set; }
        public SubUnit SubUnit { get; private set; }
        public UnitSkillConfig SkillConfig { get; private set; }
        /// <summary>
        /// Must be assigned before Setup, because Setup reads the release's "Position" through it;
        /// AddTree copies the parent's value so a whole tree family shares one release.
        /// </summary>
        public long ReleaseId { get; private set; }
        public long UniquId { get; private set; }
        /// <summary>
        /// Counters behind GetUniqueId; Setup resets both to 0 so a pooled tree restarts its
        /// sequence.
        /// </summary>
        public long ChildUniquId { get; private set; }
        /// <summary>
        /// This tree's own blackboard, replaced on every Setup and nulled by Dispose.
        /// </summary>
        public DData DData { get; private set; }
        /// <summary>
        /// Setup points this at the tree's own DData, and AddTree then overwrites a child's copy
        /// with the parent's MainData. For trees built through CreateSkill and AddTree, it
        /// therefore ends up as the root's DData.
        /// </summary>
        public DData MainData { get; private set; }

        public bool IsDisposed { get { return Id <= 0; } }
        public bool UnAvailable
        {
            get
            {
                // A tree stays usable only while it is live, the battle is running and, if it has
                // a release, the battle field still accepts that release.
                return IsDisposed || BattleField == null || BattleField.IsOver || (ReleaseId > 0 && BattleField.UnAvailableSkill(ReleaseId));
            }
        }

        public ETRuntimeTree(string nodeId, NPBehaveData data, Clock clock)
            : base(nodeId, data, clock)
        {
            // A fresh tree is its own parent and root, and that is how Dispose and PreClear
            // recognise a root tree.
            this.Parent = this.Root = this;
        }

        public void StartRoot()
        {
            Root root = this.GetRoot();
            // A root that is not INACTIVE is only logged; Start is still called afterwards.
            if (root != null && root.CurrentState != NPBehave.Root.RootState.INACTIVE)
            {
                Log.Error($"尝试启动错误状态的行为树：{SkillConfig?.Id ?? 0} {root.CurrentState}");
            }
            Start();
        }

        /// <summary>
        /// Can be called more than once: the "WaitStop" flag makes later calls no-ops. PreClear
        /// runs here, and Dispose skips it later on when it sees the flag.
        /// </summary>
        public void RequestStop()
        {
            if (IsDisposed || DData.QueryBoolean("WaitStop")) return;
            DData.SetBoolean("WaitStop", true);
            if (DData.QueryBoolean("AutoDispose"))
            {
                PreClear();
                // The Id is captured so the delayed Dispose is dropped if the tree was disposed in
                // the meantime. It is also dropped if the tree was pooled and set up again with a
                // new Id.
                long stopId = Id;
                BattleField.FrameTimer.Delay(0, ()=>
                {
                    if (Id == stopId) Dispose();
                });
            }
            else
            {
                PreClear();
            }
        }

        /// <summary>
        /// Returns early when the Id is already 0, so repeated calls, including the child dispose
        /// reached from RemoveTree, do nothing.
        /// </summary>
        public void Dispose()
        {
            if (Id <= 0) return;
            BattleField.RuntimeTrees.Remove(this);
            this.Stop();
            NPBehave.Root Root = this.GetRoot();
            // The root is told its child stopped only while it is still active.
            if (Root != null && Root.CurrentState != Root.RootState.INACTIVE)
            {
                Root.ChildStopped(null, false);
            }
            Dictionary<long, ETRuntimeTree> Childs = DData.Query<Dictionary<long, ETRuntimeTree>>("Childs");
            if (Childs != null)
            {
                // The keys are copied first because each child's Dispose calls back into
                // RemoveTree on this tree and removes itself from Childs during the loop;
                // ContainsKey skips entries that are already gone.
                List<long> ChildIds = new List<long>(Childs.Keys);
                for (int i = 0; i < ChildIds.Count; i++)
                {
                    if (Childs.ContainsKey(ChildIds[i]))
                    {
                        Childs[ChildIds[i]].Dispose();
                    }
                }
                Childs.Clear();
            }
            Clear();
            // Makes sure PreClear runs exactly once per tree, either here or in RequestStop.
            if (!DData.QueryBoolean("WaitStop")) PreClear();
            if (this.Parent != this)
            {
                // Balances the RefRetain that AddTree took for this child; root trees took none
                // and release none.
                BattleField?.SkillRelease.RefRelease(this.ReleaseId);
                Parent?.RemoveTree(Id, true);
            }
            this.SubUnit = null;
            this.MainData = null;
            this.DData = null;
            this.Parent = null;
            this.Root = null;
            this.Id = 0;
            // The pool for OwnerUnitId holds at most 10 trees; once it is full, the tree is simply
            // not kept. BattleField is left set so the pool lookup above still works.
            if(BattleField?.RuntimeTreePools != null)
            {
                if (!BattleField.RuntimeTreePools.ContainsKey(OwnerUnitId))
                {
                    BattleField.RuntimeTreePools[OwnerUnitId] = ArrayX<ETRuntimeTree>.Create(10, false);
                }
                var pool = BattleField.RuntimeTreePools[OwnerUnitId];
                if (pool.Count < pool.Capacity)
                {
                    pool.Add(this);
                }
            }
        }

        /// <summary>
        /// A child lowers its parent's "ChildWaitCount" by one. A root completes the "ReleaseTask"
        /// waiting on it, removing the task first so it can't be completed a second time.
        /// </summary>
        private void PreClear()
        {
            if (this.Parent != this)
            {
                Parent?.DData.AddInt("ChildWaitCount", -1);
            }
            else
            {
                var waitTask = DData.Query<ETTask>("ReleaseTask");
                if(waitTask != null)
                {
                    DData.Remove("ReleaseTask");
                    waitTask.SetResult();
                }
            }
        }

        /// <summary>
        /// Returns the pooled long arrays stored under these keys; the keys themselves stay behind,
        /// and Dispose then drops the whole DData.
        /// </summary>
        private void Clear()
        {
            var arr = DData.Query<LongArray>("Targets");
            if (arr != null) ((Pool<ArrayX<long>>)arr).Dispose();
            arr = DData.Query<LongArray>("CacheTargets");
            if (arr != null) ((Pool<ArrayX<long>>)arr).Dispose();
            arr = DData.Query<LongArray>("SummonUnit");
            if (arr != null) ((Pool<ArrayX<long>>)arr).Dispose();
            arr = DData.Query<LongArray>("TraverseUnitRecord");
            if (arr != null) ((Pool<ArrayX<long>>)arr).Dispose();
            arr = DData.Query<LongArray>("KillTargets");
            if (arr != null) ((Pool<ArrayX<long>>)arr).Dispose();
        }

        /// <summary>
        /// Gives the tree a new blackboard and Id each time, so a pooled tree starts with no
        /// leftover data. The position comes from the release data, or null if that release has
        /// none.
        /// </summary>
        public void Setup(BaseBattleField battleField, SubUnit unit)
        {
            this.BattleField = battleField;
            this.BattleType = battleField.BattleType;
            this.SubUnit = unit;
            this.DData = new DData();
            MainData = DData;
            this.Id = this.BattleField.IDGenerater.Get();
            this.UniquId = 0;
            this.ChildUniquId = 0;
            DData.Set("Position", battleField.SkillRelease.Get(ReleaseId)?.QueryFix3("Position"));
        }

        /// <summary>
        /// 初始化行为数据
        /// </summary>
        public void Init()
        {
            // The skill config is looked up by OwnerUnitId.
            this.SkillConfig = SingleComponent<BehaviourComponent>.Instance.ExportSkillConfig(OwnerUnitId, true);
            InitSkill();
        }

        public void Init(UnitSkillConfig skillConfig)
        {
            if (skillConfig == null)
            {
                Init();
            }
            else
            {
                this.SkillConfig = skillConfig;
                InitSkill();
            }
        }

        private void InitSkill()
        {
        }

        /// <summary>
        /// Returns null when no tree can be made. Otherwise the child takes a reference on the
        /// release and gets its own config if behaviour data exists for behaviorId, else the
        /// parent's. It is linked to the parent and root and shares MainData. The callback runs
        /// before the child is registered in "Childs" and started, so it can seed data the child
        /// reads on start. The child is not added to BattleField.RuntimeTrees.
        /// </summary>
        public ETRuntimeTree AddTree(string behaviorId, Action<ETRuntimeTree> callback = null)
        {
            var tree = GetRunTree(this.BattleField, behaviorId);
            if (tree != null)
            {
                BattleField.SkillRelease.RefRetain(ReleaseId);
                tree.ReleaseId = this.ReleaseId;
                tree.Setup(this.BattleField, SubUnit);
                if (SingleComponent<BehaviourComponent>.Instance.ExistBehaveDataConfig(behaviorId))
                {
                    tree.Init();
                }
                else
                {
                    tree.Init(this.SkillConfig);
                }
                tree.Parent = this;
                tree.Root = this.Root;
                tree.MainData = MainData ?? new DData();
                callback?.Invoke(tree);
                var trees = DData.Query<Dictionary<long, ETRuntimeTree>>("Childs");
                if (trees == null)
                {
                    trees = new Dictionary<long, ETRuntimeTree>();
                    DData.Set("Childs", trees);
                }
                trees[tree.Id] = tree;
                tree.StartRoot();
                
            }
            return tree;
         }

        public void RemoveTree(long id, bool isDispose = false)
        {
            var trees = DData.Query<Dictionary<long, ETRuntimeTree>>("Childs");
            if (trees != null)
            {
                if (trees.ContainsKey(id))
                {
                    // With isDispose false the child is disposed here, and its Dispose already
                    // removes it from this dictionary; the Remove after that is then a no-op.
                    // Dispose passes true so that it isn't re-entered.
                    if(isDispose==false) trees[id].Dispose();
                    trees.Remove(id);
                }
            }
        }

        /// <summary>
        /// Ids are counted up from MainID*100. Example with MainID 12: plain ids run 1201, 1202,
        /// and so on, and child ids run 1251, 1252, and so on. The two ranges stay apart only while
        /// fewer than 50 plain ids are drawn.
        /// </summary>
        public long GetUniqueId(bool isChild = false)
        {
            if (isChild)
            {
                if (ChildUniquId == 0)  ChildUniquId = SkillConfig.MainID * 100 + 50;
                ++ChildUniquId;
                return ChildUniquId;
            }
            if (UniquId == 0) UniquId = SkillConfig.MainID * 100;
            ++UniquId;
            return UniquId;
        }

        public void SetPosition(Fix3 pos)
        {
            // The position is written to the release data as well, so trees set up later for the
            // same release start from it.
            DData.Set("Position", pos);
            if (ReleaseId > 0)
            {
                BattleField.SkillRelease?.Get(ReleaseId)?.Set("Position", pos);
            }
        }
        
        public int GetTargetsNum()
        {
            if (IsDisposed || DData == null) return 0;
            // "ImpactTarget" counts as exactly one target, whatever "Targets" holds.
            if (DData.QueryBoolean("ImpactTarget")) return 1;
            return ((ArrayX<long>)DData.Query<LongArray>("Targets"))?.Count ?? 0;
        }

        /// <summary>
        /// 获取的技能数据
        /// true：使用主技能的数据 false: 使用子技能的数据
        /// </summary>
        /// <param name="isMain"></param>
        /// <returns></returns>
        public DData GetReleaseData(bool isMain)
        {
            // With isMain false this returns the data of this tree's own release, which can be
            // null. With isMain true it follows that data's "MainIID" to the main release and
            // returns null if the main release is unavailable.
            if (UnAvailable) return null;
            var releaseData = BattleField.SkillRelease.Get(ReleaseId);
            if (isMain)
            {
                if (releaseData == null) return null;
                var mainId = releaseData.QueryLong("MainIID");
                if (BattleField.UnAvailableSkill(mainId)) return null;
                releaseData = BattleField.SkillRelease.Get(mainId);
            }
            return releaseData;
        }
        #region Data

        public T Query<T>(string key)
        {
            return DData.Query<T>(key);
        }
        public bool ExistKey(string key)
        {
            return DData.ContainsKey(key);
        }
        public int QueryInt(string key)
        {
            return DData.QueryInt(key);
        }
        public long QueryLong(string key)
        {
            return DData.QueryLong(key);
        }
        public string QueryString(string key)
        {
            return DData.QueryString(key);
        }
        public bool QueryBoolean(string key)
        {
            return DData.QueryBoolean(key);
        }

        public Fix64 QueryFix64(string key)
        {
            return DData.QueryFix64(key);
        }

        /// <summary>
        /// Reads from the root tree's blackboard; for a root tree that is its own DData.
        /// </summary>
        public T QueryRoot<T>(string key)
        {
            return Root.DData.Query<T>(key);
        }
        public bool ExistRootKey(string key)
        {
            return Root.DData.ContainsKey(key);
        }
        public int QueryRootInt(string key)
        {
            return Root.DData.QueryInt(key);
        }
        public long QueryRootLong(string key)
        {
            return Root.DData.QueryLong(key);
        }
        public string QueryRootString(string key)
        {
            return Root.DData.QueryString(key);
        }
        public bool QueryRootBoolean(string key)
        {
            return Root.DData.QueryBoolean(key);
        }

        public Fix64 QueryRootFix64(string key)
        {
            return Root.DData.QueryFix64(key);
        }


        /// <summary>
        /// Reads the shared MainData, so values written there by any tree of the family are
        /// visible.
        /// </summary>
        public bool ExistMainKey(string key)
        {
            return MainData.ContainsKey(key);
        }
        public int QueryMainInt(string key)
        {
            return MainData.QueryInt(key);
        }
        public long QueryMainLong(string key)
        {
            return MainData.QueryLong(key);
        }
        public string QueryMainString(string key)
        {
            return MainData.QueryString(key);
        }
        public bool QueryMainBoolean(string key)
        {
            return MainData.QueryBoolean(key);
        }

        public Fix64 QueryMainFix64(string key)
        {
            return MainData.QueryFix64(key);
        }
        #endregion

        #region Root|Main DDATA
        /// <summary>
        /// A zero tempValue means "not given" and falls back to the root's stored value, while any
        /// other value wins. GetRootValue(0, k) reads the root, and GetRootValue(5, k) returns 5,
        /// so an explicit zero can't override the stored value.
        /// </summary>
        public Fix64 GetRootValue(float tempValue, string key)
        {
            if (tempValue == 0) return Root.DData.QueryFix64(key);
            return (Fix64)tempValue;
        }
        public Fix64 GetRootValue(Fix64 tempValue, string key)
        {
            if (tempValue == Fix64.zero) tempValue = Root.DData.QueryFix64(key);
            return tempValue;
        }
        public int GetRootValue(int tempValue, string key)
        {
            if (tempValue == 0) tempValue = Root.DData.QueryInt(key);
            return tempValue;
        }
        public long GetRootValue(long tempValue, string key)
        {
            if (tempValue == 0) tempValue = Root.DData.QueryLong(key);
            return tempValue;
        }

        /// <summary>
        /// Same zero-means-fallback rule, but reading the shared MainData instead of the root's
        /// DData.
        /// </summary>
        public Fix64 GetMainValue(float tempValue, string key)
        {
            if (tempValue == 0) return MainData.QueryFix64(key);
            return (Fix64)tempValue;
        }
        public Fix64 GetMainValue(Fix64 tempValue, string key)
        {
            if (tempValue == Fix64.zero) tempValue = MainData.QueryFix64(key);
            return tempValue;
        }
        public int GetMainValue(int tempValue, string key)
        {
            if (tempValue == 0) tempValue = MainData.QueryInt(key);
            return tempValue;
        }
        public long GetMainValue(long tempValue, string key)
        {
            if (tempValue == 0) tempValue = MainData.QueryLong(key);
            return tempValue;
        }
        #endregion



        /// <summary>
        /// Builds a root tree for a release and registers it in BattleField.RuntimeTrees. ReleaseId
        /// is set before Setup so the release position gets copied, and no release reference is
        /// taken here.
        /// </summary>
        public static ETRuntimeTree CreateSkill(SubUnit unit, string nodeId, long releaseID)
        {
            var tree = GetRunTree(unit.BattleField, nodeId);
            if (tree != null)
            {
                tree.ReleaseId = releaseID;
                tree.Setup(unit.BattleField, unit);
                unit.BattleField.RuntimeTrees.Add(tree);
            }
            return tree;
        }

        /// <summary>
        /// Reuses a tree from the pool keyed by nodeId when that pool has one; otherwise it creates
        /// a tree through BehaviourComponent and sets it up with RuntimeTreeHelper.
        /// </summary>
        public static ETRuntimeTree GetRunTree(BaseBattleField battleField,string nodeId)
        {

            ETRuntimeTree tree;
            if (battleField.RuntimeTreePools == null || !battleField.RuntimeTreePools.ContainsKey(nodeId) || battleField.RuntimeTreePools[nodeId].Count <= 0)
            {
                tree = SingleComponent<BehaviourComponent>.Instance.CreateRuntimeTree(nodeId, battleField.Clock);
                RuntimeTreeHelper.SetupRuntimeTree(tree);
            }
            else
            {
                var poolList = battleField.RuntimeTreePools[nodeId];
                tree = poolList.Pop();
                // Dispose nulled these links, so a popped tree is reset to being its own parent
                // and root, as in the constructor.
                tree.Parent = tree.Root = tree;
            }

            return tree;
        }
    }
}
