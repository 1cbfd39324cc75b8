/*
 * Gathers per-unit damage dealt, damage taken and healing for the player and enemy sides of a
 * battle field, keeping running ranks, extremes and totals, and exports them as a snapshot for
 * replays. OnAwake builds the tables and, except in Explore battles, subscribes to battle
 * messages. InitData then clears everything and registers units team by team through RefreshTeam
 * and AddUnit, while enemy monsters are registered as they appear. Damage messages go through
 * OnDamageCount into RefreshDamageInfos, which credits the dealer's record and reorders ranks.
 * Once Export or Import sets RecordDb, GetDamageInfos reads that snapshot instead of the live
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	/// <summary>
    /// 管理战斗数据，伤害统计等
    /// </summary>
    [HideInHierarchy()]
    public class DamageCountComponent : BattleComponent
    {
		/// <summary>
		/// 缓存中小怪显示的等级(EnemyShowConfigShowLvField中配置的)
		/// </summary>
		private Dictionary<int, int> m_ShowLvDict;
		/// <summary>
		/// 我方部队数据
		/// </summary>
		private Dictionary<long, DamageInfo> m_PlayerDamageInfos;
		/// <summary>
		/// 敌方需要记录的数据(非巨神兵非城墙)
		/// </summary>
		private Dictionary<long, DamageInfo> m_EnemyDamageInfos;
		/// <summary>
		/// 怪物Id到会战场上怪物数量的映射
		/// </summary>
		private Dictionary<int, int> m_MonsterNum;
		/// <summary>
		/// 怪物Id到会战场上该怪物显示等级的映射
		/// </summary>
		private Dictionary<int, int> m_MonsterLv;
		/// <summary>
		/// 我方总输出
		/// 统计数据，使用过程中需要更新
		/// </summary>
		public long TotalPlayerDamage { get; private set; }
		/// <summary>
		/// 巨神兵总伤害
		/// </summary>
		public long TotalUnitDamage { get; private set; }
		/// <summary>
		/// Damage by player units on BattleField.DamageUnit, added alongside TotalUnitDamage.
		/// ClearCount never resets it; it is zeroed in OnAwake and overwritten by ReadMultiTeamData
		/// or Import. Across several InitData rounds it therefore holds the running sum, while
		/// TotalUnitDamage holds only the current round.
		/// </summary>
		public long SumUnitDamage { get; private set; }
		/// <summary>
		/// 极端值(全部部队)输出伤害
		/// </summary>
		public long MaxDamage { get; private set; }
		/// <summary>
		/// 极端值(全部部队) 承伤
		/// </summary>
		public long MaxSuffer { get; private set; }
		/// <summary>
		/// 极端值(全部部队) 圣疗
		/// </summary>
		public long MaxCure { get; private set; }
		/// <summary>
		/// 复合单位($我方部队)
		/// </summary>
		public List<long> PlayerUnitList { get; private set; }
		/// <summary>
		/// 复合单位($敌方部队)
		/// </summary>
		public List<long> EnemyUnitList { get; private set; }
		/// <summary>
		/// 多轮挑战，记录每一轮的总伤害。比如第一轮的100，第二轮的200等等
		/// </summary>
		public List<long> MultiRoundDamage { get; private set; }
		/// <summary>
		/// 回放结束后统计数据
		/// </summary>
		public DData RecordDb { get; private set; }
		
		/// <summary>
		/// The collections are created before the Explore check, so getters on an Explore battle
		/// return empty results or zero. Only the message subscriptions are skipped, so nothing is
		/// ever recorded there.
		/// </summary>
		protected override void OnAwake()
        {
	        BattleField = GetParent<BaseBattleField>();
	        m_ShowLvDict = Pools.GetDict<int, int>();
	        m_PlayerDamageInfos = new Dictionary<long, DamageInfo>();
	        m_EnemyDamageInfos = new Dictionary<long, DamageInfo>();
			m_MonsterNum = new Dictionary<int, int>();
	        m_MonsterLv = new Dictionary<int, int>();
	        PlayerUnitList = new List<long>();
	        EnemyUnitList = new List<long>();
			SumUnitDamage = 0;
	        //地牢探险不需要伤害统计数据
	        if (BattleField.BattleType == BattleType.Explore)
		        return;
	        //记录我敌双方伤害统计数据
	        BattleMsgExtend.Subscribe<long, long, int, int>(this, "DamageCount", OnDamageCount, true);
	        //所有部队死亡状态
	        BattleMsgExtend.Subscribe<long, bool>(this, "UnitAliveState", OnUnitAliveState, true);
	        //统计战斗过程中敌方所有出现的怪物数量
	        BattleMsgExtend.Subscribe<int,int>(this, "MonsterAppear",this.OnMonsterAppear,true);
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
	        BattleField = null;
	        m_ShowLvDict = null;
	        m_PlayerDamageInfos = null;
	        m_EnemyDamageInfos = null;
	        m_MonsterNum = null;
	        m_MonsterLv = null;
	        MultiRoundDamage = null;
        }
        
        /// <summary>
        /// 清空缓存
        /// </summary>
        private void ClearCount()
        {
            TotalPlayerDamage = 0;
            TotalUnitDamage = 0;
			MaxDamage = 0;
            MaxSuffer = 0;
            MaxCure = 0;
            m_PlayerDamageInfos.Clear();
            m_EnemyDamageInfos.Clear();
            m_MonsterNum.Clear();
            m_MonsterLv.Clear();
            PlayerUnitList.Clear();
            EnemyUnitList.Clear();
        }

        /// <summary>
        /// 初始化双方部队
        /// </summary>
        public void InitData()
        {
	        //地牢不记录伤害
	        if (BattleField.BattleType == BattleType.Explore)
		        return;
	        // Wipes totals, extremes, per-unit records and monster counts, then rebuilds records
	        // for each team in BattleTeams that also has an entry in BattleTeamDict.
	        // SumUnitDamage, MultiRoundDamage and the saved show levels are kept.
	        ClearCount();
	        for (int i = 0; i < BattleField.BattleTeams.Count; i++)
	        {
		        if (!BattleField.BattleTeamDict.TryGetValue(BattleField.BattleTeams[i], out var team))
			        continue;
		        RefreshTeam(team, true);
	        }
        }

        /// <summary>
        /// 单个阵营的部队数据刷新
        /// </summary>
        /// <param name="team"></param>
        /// <param name="isInit"></param>
        public void RefreshTeam(TeamData team, bool isInit = false)
        {
	        if (BattleField.BattleType == BattleType.Explore)
		        return;
	        var camp = team.BattleCamp;
	        if (camp == BattleCamp.Other)
		        return;
	        bool isEnemy = camp == BattleCamp.Enemy;
	        List<long> units = camp == BattleCamp.Enemy ? this.EnemyUnitList : PlayerUnitList;
	        var datas = isEnemy ? m_EnemyDamageInfos : m_PlayerDamageInfos;
			// On a refresh the side's existing records are dropped first, so re-adding the team's
			// units leaves no stale entries. At init the tables are already empty after
			// ClearCount.
			if (!isInit)
			{
				var campNo = team.CampNo;
				// Walks backwards so RemoveAt does not shift ids that have not been visited yet;
				// ids without a record stay in the list.
				for (int i = units.Count - 1; i >= 0; i--)
				{
					var unitId = units[i];
					if (!datas.TryGetValue(unitId, out var value))
						continue;
					// Without multiple teams every record on this side is removed. With them, only
					// records whose CampNo equals this team's are removed, so refreshing team 2
					// keeps team 1's units; that CampNo is decoded from the combined id built in
					// AddUnit.
					if (!BattleField.IsMultiple || value.CampNo == campNo)
					{
						datas.Remove(unitId);
						units.RemoveAt(i);
					}
				}
			}
	        var list = team.GetAllUnit();
	        for (int i = 0; i < list.Count; i++)
	        {
		        var unit = team.GetUnit(list[i]);
		        // Null units and reinforcement slots get no record, and AddUnit further keeps only
		        // units whose IsSingle is false.
		        if(unit == null || unit.IsReinforcementsSlot)
			        continue;
		        AddUnit(unit);
	        }
        }
        
        /// <summary>
        /// 因为部队显示的等级可配置的缘故，将怪物的字段等级缓存起来
        /// 该方法在加载战场之前调用
        /// </summary>
        /// <param name="unitId">部队Id</param>
        /// <param name="showLv">显示等级</param>
        public void SaveShowLv(int unitId, int showLv)
        {
	        // A later call for the same id replaces the earlier level. The table is not cleared by
	        // ClearCount, and OnMonsterAppear prefers this level over the one in the message.
	        m_ShowLvDict[unitId] = showLv;
        }

        /// <summary>
        /// 我方部队伤害改变刷新数据
        /// </summary>
        /// <param name="id">接收伤害方。比如Target</param>
        /// <param name="fromId">造成伤害方。比如Caster</param>
        /// <param name="value">造成的值</param>
        /// <param name="type">伤害类型(0-造成的伤害，1-承受的伤害，2-治疗值)</param>
        private void OnDamageCount(long id, long fromId, int value, int type)
        {
	        // Zero and negative amounts are dropped, so totals only ever grow and ranks only move
	        // when a total rises.
	        if (value <= 0)
		        return;
	        RefreshDamageInfos(type, id, fromId, value);
        }

        /// <summary>
        /// 死亡的部队要标记数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isAlive"></param>
        private void OnUnitAliveState(long id, bool isAlive)
        {
	        // A unit found in the player table is never looked up in the enemy table; ids found in
	        // neither are ignored.
	        if (m_PlayerDamageInfos.ContainsKey(id))
		        m_PlayerDamageInfos[id].IsDie = !isAlive;
	        else if(m_EnemyDamageInfos.ContainsKey(id))
		        m_EnemyDamageInfos[id].IsDie = !isAlive;
        }
		
		/// <summary>
		/// 刷新伤害数据
		/// </summary>
		/// <param name="type"></param>
		/// <param name="id">接收对象，比如Target</param>
		/// <param name="fromId">发出对象，比如Caster</param>
		/// <param name="value"></param>
		private void RefreshDamageInfos(int type, long id, long fromId, long value)
		{
			//所有伤害改变都要上抛，但是只有阵营中作为复合单位的部队需要统计伤害
			Dictionary<long, DamageInfo> datas;
			List<long> damageRanking;
			// The side is chosen by the dealer, fromId, and it is the dealer's record that is
			// credited. A fromId missing from the player table is looked up in the enemy table,
			// and the call returns if it is missing there too.
			var isPlayer = m_PlayerDamageInfos.ContainsKey(fromId);
			if (isPlayer)
			{
				datas = m_PlayerDamageInfos;
				damageRanking = PlayerUnitList;
				
				//战斗日志统计巨神兵伤害
				if (BattleField.DamageUnit == id && type == CollectBattleInfo.Damage)
				{
					// Only player hits of the Damage type on BattleField.DamageUnit feed these two
					// counters.
					SumUnitDamage += value;
					TotalUnitDamage += value;
					if (GlobalConstant.PrintBattleLog)
						BattleField.BattleInfo.AddLog($"+{value}    {TotalUnitDamage}");
				}
			}
			else
			{
				datas = m_EnemyDamageInfos;
				damageRanking = EnemyUnitList;
			}
			if (!datas.TryGetValue(fromId, out var data))
				return;
			data.AddValue(type, value);
			// The dealer's new running total for this type, used both for the extreme checks and
			// for the ranking below.
			var initData = data.GetValue(type);
			//极端值统计
			switch (type)
			{
				case CollectBattleInfo.Suffer:
					if (MaxSuffer < initData)
						MaxSuffer = initData;
					break;
				case CollectBattleInfo.Cure:
					if (MaxCure < initData)
						MaxCure = initData;
					break;
				// Any type other than Suffer or Cure counts as damage, matching
				// DamageInfo.GetValue; only player damage adds to TotalPlayerDamage.
				default:
					if (MaxDamage < initData)
						MaxDamage = initData;
					if(isPlayer)
						TotalPlayerDamage = TotalPlayerDamage + value;
					break;
			}
			// Moves the updated unit up past every unit ranked ahead of it whose total is now
			// strictly lower, and pushes each of those down one place. Example: A has rank 1 with
			// 10 and B has rank 2 with 5; B gains 8 and reaches 13, A qualifies because 1 < 2 and
			// 10 < 13, so A becomes rank 2, count is 1 and B becomes rank 1.
			int count = 0;
			for (int i = 0, count2 = damageRanking.Count; i < count2; i++)
			{
				var fromKey = damageRanking[i];
				if (fromKey == fromId)
					continue;
				var fromData = datas[fromKey];
				// Equal totals do not overtake, so ties keep their earlier order. Every id in
				// damageRanking must have a record in datas for the indexer above; AddUnit,
				// OnMonsterAppear and RefreshTeam add and remove the two together.
				if (fromData.GetRank(type) >= data.GetRank(type) || fromData.GetValue(type) >= initData)
					continue;
				fromData.SetRank(type, fromData.GetRank(type) + 1);
				datas[fromKey] = fromData;
				count++;
			}
			data.SetRank(type, data.GetRank(type) - count);
			datas[fromId] = data;
		}
		
		/// <summary>
		/// 怪物出现
		/// </summary>
		/// <param name="unitId"></param>
		/// <param name="level"></param>
        private void OnMonsterAppear(int unitId, int level)
        {
	        //如果该怪物之前出现过，则只增加数量
	        if (m_MonsterNum.ContainsKey(unitId))
	        {
		        // A repeat appearance only increases the count. A monster filtered out on its
		        // first appearance has no count entry, so it is checked against its config again
		        // every time it appears.
		        m_MonsterNum[unitId]++;
		        return;
	        }
	        //第一次出现
	        //过滤掉非统计对象(没有配置或者配置type等于城墙的怪物不统计,配置了NoRecordDamage的怪物也不用统计)
	        var unitCfg = UnitConfigCategory.Instance.Get(unitId);
	        // Monsters with no config, castles and configs flagged NoRecordDamage get no record,
	        // count or level.
	        if (unitCfg == null || unitCfg.UnitType == UnitType.Castle)
		        return;
	        if (unitCfg.Other.QueryBoolean("NoRecordDamage"))
	        {
		        return;
	        }
	        //如果是需要统计的怪物
	        //记录战场上怪物数量(后面蹦出来的都记做该怪物)
	        m_MonsterNum[unitId] = 1;
            // Monsters are keyed by their config id in both EnemyUnitList and m_EnemyDamageInfos,
            // so all copies of one monster share a single record.
            EnemyUnitList.Add(unitId);
	        //记录该怪物显示等级
	        if (!m_MonsterLv.ContainsKey(unitId))
	        {
		        if (m_ShowLvDict.ContainsKey(unitId))
		        {
			        m_MonsterLv[unitId] = m_ShowLvDict[unitId];
		        }
		        else
		        {
			        m_MonsterLv[unitId] = level;
		        }
	        }
	        // A new monster starts at the bottom rank, one past the current record count; for
	        // example, the third recorded enemy starts at rank 3.
	        var data = new DamageInfo(unitId, m_EnemyDamageInfos.Count + 1, m_MonsterLv[unitId], unitCfg.Quality, unitCfg.Model);
            m_EnemyDamageInfos.Add(unitId, data);
        }
        
        /// <summary>
        /// 添加单位(单位是指数据中的一个数据节点，不是指战斗时的一个刷怪)
        /// 不刷死的节点
        /// 和队列初始化的复合单位分开，作为复合单位的部队(第一波刷出来)才要多目标伤害统计
        /// </summary>
        /// <param name="unitData"></param>
        public void AddUnit(UnitData unitData)
        {
	        if (unitData == null)
		        return;
	        if (BattleField.BattleType == BattleType.Explore)
		        return;
	        var camp = unitData.BattleCamp;
	        if (camp == BattleCamp.Other)
		        return;
	        bool isEnemy = camp == BattleCamp.Enemy;
	        //如果该兵种所属部队是复合单位，统计该兵种做统计
	        List<long> units = camp == BattleCamp.Enemy ? this.EnemyUnitList : PlayerUnitList;
	        var datas = isEnemy ? m_EnemyDamageInfos : m_PlayerDamageInfos;
	        //伤害统计这里的Id是下标Id
	        long unitId = unitData.Id;
	        // The table key is the unit data's Id, while the record's own id is its UnitId. With
	        // multiple teams the camp number is packed in through GetCombineId, so the same unit
	        // type from different teams can still be told apart.
	        if (!unitData.IsSingle)
	        {
		        //非复合单位则不统计
		        units.Add(unitId);
		        int id = unitData.UnitId;
		        if (BattleField.IsMultiple)
		        {
			        id = DamageInfo.GetCombineId(unitData.TeamData?.CampNo ?? 0, unitData.UnitId);
		        }
		        
		        // Indexer assignment replaces any existing record for the same Id; the new record
		        // starts one rank past the current count.
		        var data = new DamageInfo(id, datas.Count + 1, unitData.Level, unitData.Quality, unitData.Model);
		        datas[unitId] = data;
	        }
        }

        /// <summary>
        /// 提供给Tip界面显示使用
        /// </summary>
        /// <param name="id"></param>
        /// <param name="camp"></param>
        /// <returns></returns>
        public DamageInfo GetDamageInfo(long id, BattleCamp camp)
        {
	        // Any camp other than Player, including Other, reads the enemy table.
	        switch (camp)
	        {
		        case BattleCamp.Player:
			        return m_PlayerDamageInfos.ContainsKey(id) ? m_PlayerDamageInfos[id] : null;
		        default:
			        return m_EnemyDamageInfos.ContainsKey(id) ? m_EnemyDamageInfos[id] : null;
	        }
        }

        /// <summary>
        /// 根据Id获取我方伤害数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DamageInfo GetPlayerDamageInfo(long id)
        {
	        if (!m_PlayerDamageInfos.ContainsKey(id))
		        return null;
	        return m_PlayerDamageInfos[id];
        }

        /// <summary>
        /// 根据Id获取敌方伤害数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DamageInfo GetEnemyDamageInfo(long id)
        {
	        if (!m_EnemyDamageInfos.ContainsKey(id))
		        return null;
	        return m_EnemyDamageInfos[id];
        }
        
        /// <summary>
        /// 返回伤害数据
        /// </summary>
        /// <param name="isEnemy"></param>
        /// <returns></returns>
        public List<DamageInfo> GetDamageInfos(bool isEnemy)
        {
	        //回放状态下，战斗结束读取伤害解析数据
	        if (isEnemy)
		        return RecordDb?.QueryList<DamageInfo>("enemy") ?? m_EnemyDamageInfos.Values.ToList();
	        // The stored list in RecordDb wins over the live table; live values are used only when
	        // RecordDb is null or its query yields null.
	        return RecordDb?.QueryList<DamageInfo>("self") ?? m_PlayerDamageInfos.Values.ToList();
        }

        /// <summary>
        /// 根据Id返回怪物最终的显示等级
        /// 由于原接口没有根据Id设置怪物显示等级和怪物登场等级有点重复，后期统一起来
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public int GetMonsterLv(int unitId)
        {
	        return !m_MonsterLv.ContainsKey(unitId) ? 0 : m_MonsterLv[unitId];
        }
        
        /// <summary>
        /// 根据Id返回怪物数量
        /// </summary>
        public int GetMonsterNum(int unitId)
        {
	        return m_MonsterNum.ContainsKey(unitId) ? m_MonsterNum[unitId] : 0;
        }
        
        /// <summary>
        /// 根据bool值返回部队Id(下标ID不是UnitId)
        /// </summary>
        /// <param name="isEnemy"></param>
        /// <returns></returns>
        public List<long> GetUnitList(bool isEnemy)
        {
	        return isEnemy ? EnemyUnitList : PlayerUnitList;
        }

        /// <summary>
        /// 获取极端数据
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isEnemy"></param>
        /// <returns></returns>
        public long GetMaxValue(int type, bool isEnemy)
        {
	        Dictionary<long, DamageInfo> datas;
	        List<long> units;
	        if (!isEnemy)
	        {
		        datas = m_PlayerDamageInfos;
		        units = PlayerUnitList;
	        }
	        else
	        {
		        datas = m_EnemyDamageInfos;
		        units = EnemyUnitList;
	        }

	        if (units == null)
		        return 0;
	        // Starts from 0 and scans only the ids in the side's list, so an empty side gives 0.
	        long max = 0;
	        for (int i = 0; i < units.Count; i++)
	        {
		        var value = datas[units[i]].GetValue(type);
		        if (max < value)
			        max = value;
	        }
	        return max;
        }

        /// <summary>
        /// 获取总数据
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isEnemy"></param>
        /// <returns></returns>
        public long GetTotalValue(int type, bool isEnemy)
        {
	        Dictionary<long, DamageInfo> datas;
	        List<long> units;
	        if (!isEnemy)
	        {
		        datas = m_PlayerDamageInfos;
		        units = PlayerUnitList;
	        }
	        else
	        {
		        datas = m_EnemyDamageInfos;
		        units = EnemyUnitList;
	        }

	        if (units == null)
		        return 0;
	        // Recomputed on each call from the side's listed units, so unlike TotalPlayerDamage it
	        // works for any type and for either side.
	        long total = 0;
	        for (int i = 0; i < units.Count; i++)
	        {
		        var value = datas[units[i]].GetValue(type);
		        total += value;
	        }
	        return total;
        }

        /// <summary>
        /// 获取总伤害
        /// </summary>
        /// <returns></returns>
        public long GetTotalUnitDamage()
        {
	        // With multi-team damage the sum across rounds is reported, otherwise the current
	        // round's total.
	        return BattleField.IsMultiTeamDamage ? SumUnitDamage : TotalUnitDamage;
        }
        
        /// <summary>
        /// 记录每一轮的战斗数据(比如第一轮、第二轮的伤害)
        /// </summary>
        /// <param name="data"></param>
        public void RecordMultiTeamData(DData data)
        {
	        // Appends the current round's TotalUnitDamage, so it must run before InitData resets
	        // that total. The data gets both the running sum and the whole per-round list.
	        if (BattleField.IsMultiTeamDamage)
	        {
		        MultiRoundDamage ??= new List<long>();
		        MultiRoundDamage.Add(TotalUnitDamage);
		        data.SetLong("sumUnitDamage", SumUnitDamage);
		        data.Set("roundUnitDamage", MultiRoundDamage);
	        }
        }

        public void ReadMultiTeamData(DData data)
        {
	        if (BattleField.IsMultiTeamDamage)
	        {
		        // Restores the running sum and round list written by RecordMultiTeamData, so later
		        // rounds keep adding on top of them.
		        SumUnitDamage = data.QueryLong("sumUnitDamage", 0);
		        MultiRoundDamage = data.QueryLongList("roundUnitDamage");
	        }
        }

        /// <summary>
        /// 导出
        /// </summary>
        public DData Export()
        {
	        // The snapshot is built on the first call only and cached in RecordDb; later calls
	        // return it unchanged even if the stats have moved on.
	        if (RecordDb == null)
	        {
		        DData data = new DData();
		        data.Set("self", m_PlayerDamageInfos.Values.ToList());
		        data.Set("enemy", m_EnemyDamageInfos.Values.ToList());
				if (BattleField != null)
					data.SetBoolean("iswin", BattleField.State == BattleState.WinOver);
		        // Zero totals are left out; Import reads missing keys as 0, so they survive the
		        // round trip.
		        if (TotalUnitDamage > 0)
			        data.SetLong("unitDamage", TotalUnitDamage);
		        if (SumUnitDamage > 0)
			        data.SetLong("sumUnitDamage", SumUnitDamage);
		        if (MultiRoundDamage != null)
					data.Set("roundUnitDamage", MultiRoundDamage);
		        RecordDb = data;
	        }

	        return RecordDb;
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="data"></param>
        public void Import(DData data)
        {
	        // Import sets only RecordDb and the totals. The per-unit tables are left as they are,
	        // and readers such as GetDamageInfos use RecordDb instead.
	        RecordDb = data;
	        TotalUnitDamage = data.QueryLong("unitDamage", 0);
	        SumUnitDamage = data.QueryLong("sumUnitDamage", 0);
	        MultiRoundDamage = data.QueryLongList("roundUnitDamage");
	        // TotalPlayerDamage is not stored in the snapshot, so it is rebuilt as the sum of
	        // Damage over the imported player records.
	        TotalPlayerDamage = 0;
	        var self = data.QueryList<DamageInfo>("self");
	        if (self != null)
	        {
		        for (int i = 0; i < self.Count; i++)
		        {
			        TotalPlayerDamage += self[i].Damage;
		        }
	        }
        }
	}
}
