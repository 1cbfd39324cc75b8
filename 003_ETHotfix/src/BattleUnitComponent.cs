/*
 * Keeps the registry of every unit on a battlefield and creates, places, retires and looks up
 * those units. Unit instances and unit data are stored by id. Each living unit is also filed under
 * its camp and site, in per-camp groups keyed by UnitSites; invincible units go into separate camp
 * sets instead. RefreshCamp and RefreshSite add units to these indexes and RemoveSiteUnit takes
 * them out, so the camp record, site record and group membership must change together.
 * RemoveBattleUnit disables a unit and then either disposes it at once or plays its death through
 * UnitTransferClearToAnim or UnitDieOnExplore. Charm state, stored as absolute expiry times,
 * changes a unit's camp through ChangeCamp, and CheckEnemy reads all of these indexes to decide a
 * win.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	/// <summary>
	/// 单位类组件
	/// 主要负责:
	/// 1.创建单位
	/// 2.对象池
	/// 3.解决子弹等重复加载方法
	/// 4.回收类Object
	/// </summary>
	[HideInHierarchy]
	public class BattleUnitComponent : BattleComponent
	{
		/// <summary>
		/// 战场上所有的单位实例
		/// </summary>
		private Dictionary<long, SubUnit> m_AllUnits;

		/// <summary>
		/// 单位数据实例（控制数据变化）
		/// </summary>
		private Dictionary<long, UnitData> m_UnitDatas;

		/// <summary>
		/// 战场上存在的所有单位(中立的箭矢等)
		/// </summary>
		private HashSet<string> m_UnitModelKeys;

		/// <summary>
		/// 战场上所有的单位阵营　用于计算秒杀
		/// </summary>
		private Dictionary<long, int> m_UnitCamp;

		/// <summary>
		/// 战场上所有的单位位置
		/// </summary>
		private Dictionary<long, int> m_UnitSite;

		/// <summary>
		/// 玩家不可秒杀的单位 引导关需要
		/// </summary>
		private LongArray m_InvalidPlayerUnits;

		/// <summary>
		/// 敌方不可秒杀的单位
		/// </summary>
		private LongArray m_InvalidEnemyUnits;

		/// <summary>
		/// 玩家被魅惑的单位
		/// </summary>
		private Dictionary<long, Fix64> m_PlayerMutinyUnits;

		/// <summary>
		/// 敌方被魅惑的单位
		/// </summary>
		private Dictionary<long, Fix64> m_EnemyMutinyUnits;

		/// <summary>
		/// 玩家阵营下不同rank的单位分组 用于技能施放对象的快速查找
		/// </summary>
		private Dictionary<int, LongArray> m_PlayerUnitDict;

		/// <summary>
		/// 敌方阵营下不同rank的单位分组 用于技能施放对象的快速查找
		/// </summary>
		private Dictionary<int, LongArray> m_EnemyUnitDict;

		/// <summary>
		/// 所有箭矢对象，用于在战斗结束的时候解决战斗结束后箭还存在在场上的问题
		/// </summary>
		private Dictionary<long, BaseUnit> m_ArrowDict;

		/// <summary>
		/// 本局战场死亡的unit　战场结束后需要统一放进对象池里
		/// </summary>
		public LongArray DieUnitArray;

		/// <summary>
		/// 外放地图运动单位列表
		/// </summary>
		public LongArray MoveKeys;

		/// <summary>
		/// 出战英雄，不能被移除战场
		/// </summary>
		public SubUnit Castle { get; private set; }

		/// <summary>
		/// The camp and site records are borrowed from the shared pool and go back in OnDisposed;
		/// every other collection is new. InitCampUnits runs last because it fills the two group
		/// dictionaries created just above.
		/// </summary>
		protected override void OnAwake()
		{
			m_AllUnits = new Dictionary<long, SubUnit>();
			m_UnitDatas = new Dictionary<long, UnitData>();
			m_UnitModelKeys = new HashSet<string>();
			m_UnitCamp = ETModel.Pools.GetDict<long, int>();
			m_UnitSite = ETModel.Pools.GetDict<long, int>();
			m_InvalidEnemyUnits = LongArray.Create(32);
			m_InvalidPlayerUnits = LongArray.Create(32);
			m_PlayerMutinyUnits = new Dictionary<long, Fix64>();
			m_EnemyMutinyUnits = new Dictionary<long, Fix64>();
			m_PlayerUnitDict = new Dictionary<int, LongArray>();
			m_EnemyUnitDict = new Dictionary<int, LongArray>();
			m_ArrowDict = new Dictionary<long, BaseUnit>();
			InitCampUnits();
		}

		/// <summary>
		/// Disposes the per-site groups that InitCampUnits created for both camps before dropping
		/// the dictionaries. Pooled dictionaries are returned before their fields are nulled.
		/// </summary>
		protected override void OnDisposed()
		{
			for (int i = 0; i < UnitSites.Length; i++)
			{
				m_PlayerUnitDict[UnitSites[i]]?.Dispose();
				m_EnemyUnitDict[UnitSites[i]]?.Dispose();
			}
			m_PlayerUnitDict = null;
			m_EnemyUnitDict = null;
			m_InvalidPlayerUnits?.Dispose();
			m_InvalidPlayerUnits = null;
			m_InvalidEnemyUnits?.Dispose();
			m_InvalidEnemyUnits = null;
			m_PlayerMutinyUnits = null;
			m_EnemyMutinyUnits = null;
			m_ArrowDict = null;
			ETModel.Pools.Release(m_UnitCamp);
			ETModel.Pools.Release(m_UnitSite);
			m_UnitModelKeys = null;
			m_UnitCamp = null;
			m_UnitSite = null;
			m_AllUnits = null;
			m_UnitDatas = null;
			MoveKeys?.Dispose();
			MoveKeys = null;
			DieUnitArray?.Dispose();
			DieUnitArray = null;
			ClearDieEffects();
		}

		/// <summary>
		/// Builds data for the battlefield's enemy team and returns null if that team is missing.
		/// Identity, unit id, level and level step are set before Refresh so that Refresh works
		/// from the final config.
		/// </summary>
		public BattleUnitData CreateEnemyUnitData(int unitId, int level = 1, int levelStep = 0)
		{
			TeamData teamData = BattleField.EnemyTeam;
			BattleUnitData data = CreateUnitData(teamData);
			if (data == null)
			{
				return null;
			}
			data.Cfg.IID = BattleField.IDGenerater.Get();
			data.Cfg.UnitId = unitId;
			data.Cfg.Level = level;
			data.Cfg.LevelStep = levelStep;
			data.Refresh();
			// A level's enemy draws attackers and defies as its config row says, as a team slot's
			// unit does (UnitData.Awake): nothing else set them, so no unit could target it.
			data.BattleData.Hatred = BattleField.IsPvP ? data.RefData.HatredPvP : data.RefData.Hatred;
			data.BattleData.Defy = BattleField.IsPvP ? data.RefData.DefyPvP : data.RefData.Defy;
			return data;
		}

		/// <summary>
		/// Summons get a fresh IID and level step 0. IsSummon is set before Refresh, and
		/// AddBattleUnit later publishes "SummonUnit" for any unit carrying this flag.
		/// </summary>
		public BattleUnitData CreateSummon(TeamData teamData, int unitId, int level = 1)
		{
			BattleUnitData data = CreateUnitData(teamData);
			if (data == null)
			{
				return null;
			}
			data.Cfg.IID = BattleField.IDGenerater.Get();
			data.Cfg.UnitId = unitId;
			data.Cfg.Level = level;
			data.Cfg.LevelStep = 0;
			data.IsSummon = true;
			data.Refresh();
			return data;
		}

		public BattleUnitData CreateUnitData(TeamData teamData, int unitId, int level = 1, int levelStep = 0)
		{
			BattleUnitData data = CreateUnitData(teamData);
			if (data == null)
			{
				return null;
			}
			data.Cfg.IID = BattleField.IDGenerater.Get();
			data.Cfg.UnitId = unitId;
			data.Cfg.Level = level;
			data.Cfg.LevelStep = levelStep;
			data.Refresh();
			return data;
		}

		/// <summary>
		/// A null team logs the battle type and returns null. Every overload above passes that null
		/// on to its caller.
		/// </summary>
		public BattleUnitData CreateUnitData(TeamData teamData)
		{
			if (teamData == null)
			{
				Log.Error($"无效的队伍类型：{BattleField.BattleType}");
				return null;
			}
			return UnitData.Create<BattleUnitData>(this, teamData);
		}

		public void AddUnitData(UnitData unitData)
		{
			// Keyed by the data's Id; adding the same id again replaces the earlier entry.
			m_UnitDatas[unitData.Id] = unitData;
		}

		public void RemoveUnitData(long id)
		{
			m_UnitDatas.Remove(id);
		}

		public UnitData GetUnitData(long id)
		{
			// Returns null for an unknown id.
			if (m_UnitDatas.ContainsKey(id))
			{
				return m_UnitDatas[id];
			}
			return null;
		}

		/// <summary>
		/// 单位发生变化后清理原有单位
		/// </summary>
		public void ClearUnits()
		{
			// Arrows are disposed first so none outlive the units being cleared, for example in a
			// battle that has already ended.
			ClearArrows();

			MoveKeys?.Clear();

			// The ids are copied into a pooled list so this loop does not enumerate m_AllUnits
			// directly. The same list later collects the dead ids whose fight records must also be
			// removed.
			List<long> ids = ETModel.Pools.GetList<long>();
			ids.AddRange(m_AllUnits.Keys);
			List<SubUnit> castles = new List<SubUnit>();
			for (int i = 0; i < ids.Count; i++)
			{
				long id = ids[i];
				RefreshDieEffect(true, id, 0);
				SubUnit subUnit = Get(id, false);
				if (subUnit == null || subUnit.IsDisposed)
				{
					continue;
				}
				if (subUnit.IsCastle)
				{
					castles.Add(subUnit);
				}
				else
				{
					// Units of UnitType.Single are skipped in this pass. Every other non-castle
					// unit is cleared immediately.
					if (subUnit.UnitType != UnitType.Single)
					{
						subUnit.Clear(true);
					}
				}
			}
			// Castles are cleared only after every other unit has been handled.
			for (int i = 0; i < castles.Count; i++)
			{
				castles[i].Clear(true);
			}

			// Dead units are still held in m_AllUnits (RemoveBattleUnit keeps them there while
			// their death plays), so Get finds them and they are disposed here.
			if (DieUnitArray != null)
			{
				for (int i = 0; i < DieUnitArray.Length; i++)
				{
					long id = DieUnitArray[i];
					SubUnit subUnit = Get(id, true);
					if (subUnit == null || subUnit.IsDisposed)
					{
						continue;
					}
					RefreshDieEffect(true, id, 0);
					subUnit.Dispose();
					// Appended so the FightComponent.RemoveUnit loop at the end also covers dead
					// units.
					ids.Add(id);
				}
			}
			Castle = null;

			m_AllUnits.Clear();
			m_UnitDatas.Clear();
			m_UnitModelKeys.Clear();
			m_UnitCamp.Clear();
			m_UnitSite.Clear();

			MoveKeys?.Clear();
			for (int i = 0; i < UnitSites.Length; i++)
			{
				m_PlayerUnitDict[UnitSites[i]]?.Dispose();
				m_EnemyUnitDict[UnitSites[i]]?.Dispose();
			}
			m_InvalidPlayerUnits.Clear();
			m_PlayerMutinyUnits.Clear();
			m_PlayerUnitDict.Clear();

			m_InvalidEnemyUnits.Clear();
			m_EnemyMutinyUnits.Clear();
			m_EnemyUnitDict.Clear();
			// The groups were disposed and the dictionaries cleared just above. InitCampUnits
			// calls Add, which would throw on keys that still exist.
			InitCampUnits();

			DieUnitArray?.Clear();
			// Fight records are removed last, after every local index has already been reset.
			for (int i = 0; i < ids.Count; i++)
			{
				long id = ids[i];
				BattleField.FightComponent.RemoveUnit(id);
			}
			ETModel.Pools.Release(ids);
		}

		/// <summary>
		/// Returns null when the id is unknown or after OnDisposed has set m_AllUnits to null.
		/// </summary>
		public SubUnit Get(long id, bool assert = true)
		{
			if (m_AllUnits != null && m_AllUnits.TryGetValue(id, out var subUnit))
			{
				return subUnit;
			}
			return null;
		}

		/// <summary>
		/// Returns a new list, so callers may add or remove units while iterating over it.
		/// </summary>
		public List<SubUnit> GetAll()
		{
			return new List<SubUnit>(m_AllUnits.Values);
		}

		/// <summary>
		/// 加入任意单位
		/// </summary>
		public void AddBattleUnit(SubUnit unit)
		{
			// Re-adding an existing id replaces the stored instance and enables it again.
			m_AllUnits[unit.Id] = unit;

			unit.Enable = true;
			if (unit.BattleType == BattleType.Explore)
			{
				// 探索模式下该列表会有删减(确保赋值)
				MoveKeys ??= LongArray.Create(32, true);
				MoveKeys.Add(unit.Id);
			}

			// Only castles on side 1 are adopted. The Castle property is set only for the
			// non-enemy one, but both sides' castles are parented to this component.
			if (unit.IsCastle && unit.TeamData.SideNumber == 1)
			{
				if (!unit.UnitData.IsEnemy)
				{
					this.Castle = unit;
				}
				unit.Parent = this;
			}
			if (unit.UnitData.Model != null)
			{
				m_UnitModelKeys.Add(unit.UnitData.Model);
			}
			if (unit.UnitData.IsSummon)
			{
				BattleField.MsgManager.Publish("SummonUnit", unit.Id);
			}
			// 加入阵营可施放技能集合
			if (unit.BattleType > BattleType.PVE)
			{
				// Camp and site groups and the fight component only receive units when the battle
				// type is ordered above PVE. Units in lower battle types cannot be found through
				// the group lookups below.
				RefreshCamp(unit);
				BattleField.FightComponent.AddUnit(unit);
			}
		}

		/// <summary>
		/// Unknown ids are ignored. Enable set to false marks a unit as already removed, so a
		/// second call for the same unit does nothing.
		/// </summary>
		public void RemoveBattleUnit(long id, bool isDispose = false)
		{
			if (!m_AllUnits.ContainsKey(id))
			{
				return;
			}
			SubUnit unit = m_AllUnits[id];
			if (!unit.Enable)
			{
				return;
			}
			unit.Enable = false;

			// FixedTime is scaled by 1000 and truncated; for example, 12.5 becomes 12500.
			unit.DieTime = (long)(this.BattleField.FrameTimer.FixedTime * 1000);

			if (unit.BattleType == BattleType.Explore && !isDispose)
			{
				UnitDieOnExplore(unit);//探索直接移除dispose
			}
			else
			{
				this.BattleField.MsgManager.Publish("AfterUnitDie", unit.Id);

				// 先丢进对象池，后续进行死亡动画播放

				// 特殊单位不能被回收，直接移除战场
				if (!isDispose)
				{
					// Single battles and the temporary battle never keep dead units for a death
					// animation; they always take the dispose path below.
					isDispose = (unit.BattleType == BattleType.Single || this.BattleField == BattleMgr.TempBattle);
				}
				// Only units that are not items and are not being disposed join DieUnitArray,
				// where they wait to be disposed by ClearUnits or handled by RefreshDieUnits.
				if (!isDispose && unit.RefData.UnitRace != UnitRace.Item)
				{
					DieUnitArray ??= LongArray.Create(128);
					DieUnitArray.Add(id);
				}

				// 单位死亡从当前阵位中移出
				RemoveSiteUnit(unit);

				// 若单位不会播放死亡，则立即移出战场
				if (isDispose)
				{
					BattleField.FightComponent.RemoveUnit(id);
					m_AllUnits.Remove(id);
					unit.Dispose();
				}
				else
				{
					// In this branch the unit stays in m_AllUnits, disabled, so its death
					// animation and later cleanup can still reach it by id.
					BattleField.FightComponent.RemoveUnit(id);

					// 先统一放入待回收组，等待全部回收后统一解决，或者继续丢死亡动画
					UnitTransferClearToAnim(unit);
				}

				// PC截图要用
				SingleComponent<SkillHelper>.Instance.ResetAnim(unit);
			}
		}

		/// <summary>
		/// 播放死亡动画
		/// </summary>
		private void UnitTransferClearToAnim(SubUnit unit)
		{
			// A castle only publishes "CastleDie" and is not pre-disposed. Turrets, amplifiers and
			// armies skip the animation. Castle targets and chargers settle armor and
			// reinforcements. Every other unit plays its death motion.
			if (unit.IsCastle)
			{
				BattleField.MsgManager.Publish("CastleDie", unit.Id);
				return;
			}

			// 可摆放单位直接进入待回收组
			if (unit.UnitData.IsTurret || unit.UnitData.IsAmplifier || unit.UnitData.IsArmy)
			{
				// Placeable units skip the death animation and go straight to PreDispose.
				unit.PreDispose();
				return;
			}
			else if (unit.UnitData.IsCastleTarget || unit.UnitData.IsCharger)
			{
				TeamData teamData = unit.TeamData;
				bool isArmor = unit.IsArmor;
				// A charger only counts as one after loading. A charger that dies during loading
				// follows the castle-target path and returns there.
				bool isCharger = unit.UnitData.IsCharger && BattleField.State > BattleState.Loading;
				int slot = unit.UnitData.Slot;
				// A unit flagged "IsChange" is not the real target. Its armor width is not
				// returned to the hero, and it cannot end the battle.
				bool isRealTarget = !unit.UnitData.BattleData.QueryBoolean("IsChange");
				// The armor width is signed by facing. A right-facing armor with BodyWidth 1.5
				// returns +1.5 to the hero's body width, and a left-facing one returns -1.5.
				Fix64 armorWidth = isArmor ? unit.RefData.BodyWidth * (unit.IsRight ? 1 : -1) : Fix64.zero;
				if (isArmor && isRealTarget)
				{
					UnitData hero = unit.Castle?.UnitData;
					if (hero != null)
					{
						hero.DisplayCfg.BodyWidth += armorWidth;
						hero.DisplayCfg.ArmorWidth = Fix64.zero;
					}
					BattleField.UpdateLimit();
				}
				var castle = unit.Castle;
				if (castle != null)
				{
					// 代表该单位为真实目标 一般只有在防线中会有真防线与假防线概念
					bool isOver = isRealTarget && teamData.IsLose();
					if (!isCharger)
					{
						unit.SetUnitState(UnitState.Die);
						unit.PreDispose();
					}

					// When a real target's team has lost, the castle's death is published.
					// Otherwise the team starts a reinforcement coroutine for the freed slot
					// without waiting for it.
					if (isOver)
					{
						BattleField.MsgManager.Publish("CastleDie", castle.Id);
					}
					else
					{
						(teamData as BattleTeamData).TryReinforcements(slot, unit).Coroutine();
					}
				}
				// Castle targets stop here. Active chargers fall through and also play the normal
				// death motion below.
				if (!isCharger)
				{
					return;
				}
			}

			bool isMonster = unit.UnitData.IsMonster;
			string action = "Die";
			// A Spine death action overrides everything and leaves the motion name empty.
			// Otherwise a configured "Motion_Die" replaces the default "Die".
			string customDie = unit.UnitData.BattleData.QueryString("Motion_Die");
			if (unit.SpineBone?.DieAction != null)
			{
				action = string.Empty;
			}
			else if (!string.IsNullOrEmpty(customDie))
			{
				action = customDie;
			}
			Fix64 duration = (Fix64)unit.GetAnimTime(action);
			// A unit about to revive skips the wait, so done runs immediately.
			if (unit.InRelive)
			{
				duration = 0;
			}
			bool isWin = false;
			// This dying unit was already removed from the site groups by RemoveSiteUnit, so
			// CheckEnemy does not count it. With false, CheckEnemy sets WinOver without
			// publishing; the event is sent later by done.
			if (isMonster && BattleField.InBattle)
			{
				isWin = CheckEnemy(false);
			}
			// Publishes the battle-over event only when this death won the battle. BattleField is
			// null-checked because the callback can run after a delay.
			Action done = () =>
			{
				if (isWin)
				{
					BattleField?.MsgManager.Publish("BattleOverEvent", true, true);
					return;
				}
			};
			unit.SetUnitState(UnitState.Die);
			unit.PreDispose();

			if (duration <= 0)
			{
				done();
				return;
			}
			// The animation time is converted with FixHelper.MicroSec, so the win event waits
			// until the death motion has finished.
			BattleField.FrameTimer.Delay(FixHelper.MicroSec(duration), done, null, done);
		}

		/// <summary>
		/// 探索的单位死亡直接移除,所有触发该方法，不调用单位的dispose，统一并入战场管理
		/// </summary>
		/// <param name="unit"></param>
		private void UnitDieOnExplore(SubUnit unit)
		{
			// Explore deaths never enter DieUnitArray. Castles, turrets, amplifiers and armies are
			// disposed at once. Castle targets return their armor and are pre-disposed. All other
			// units are disposed after their death motion.
			long id = unit.Id;
			// 单位死亡从当前阵位中移出
			RemoveSiteUnit(unit);

			BattleField.FightComponent.RemoveUnit(id);

			// A castle is removed from MoveKeys and m_AllUnits and disposed on the spot.
			if (unit.IsCastle)
			{
				MoveKeys?.Remove(id);
				m_AllUnits.Remove(id);
				unit.Dispose();
				return;
			}

			if (unit.UnitData.IsTurret || unit.UnitData.IsAmplifier || unit.UnitData.IsArmy)
			{
				MoveKeys?.Remove(id);
				m_AllUnits.Remove(id);
				unit.Dispose();
				return;
			}

			if (unit.UnitData.IsCastleTarget)
			{
				TeamData teamData = unit.TeamData;
				bool isArmor = unit.IsArmor;
				bool isRealTarget = !unit.BattleData.QueryBoolean("RemoveUnit");
				Fix64 armorWidth = isArmor ? unit.RefData.BodyWidth * (unit.IsRight ? 1 : -1) : Fix64.zero;
				// Unlike the non-explore path, armor width goes back to the hero regardless of any
				// real-target flag.
				if (isArmor)
				{
					UnitData hero = unit.Castle?.UnitData;
					if (hero != null)
					{
						hero.DisplayCfg.BodyWidth += armorWidth;
						hero.DisplayCfg.ArmorWidth = Fix64.zero;
					}
					BattleField.UpdateLimit();
				}
				if (unit.Castle != null)
				{
					// 代表该单位为真实目标 一般只有在防线中会有真防线与假防线概念
					bool isOver = teamData.GuardHp <= 0;
					unit.SetUnitState(UnitState.Die);
					unit.PreDispose();
				}
			}
			else
			{
				string action = "Die";
				string customDie = unit.UnitData.BattleData.QueryString("Motion_Die");
				if (unit.SpineBone?.DieAction != null)
				{
					action = string.Empty;
				}
				else if (!string.IsNullOrEmpty(customDie))
				{
					action = customDie;
				}
				Fix64 duration = (Fix64)unit.GetAnimTime(action);
				// Runs after the animation, so it looks the unit up again and null-checks
				// m_AllUnits. OnDisposed may have emptied the component by the time the timer
				// fires.
				Action done = () =>
				{
					MoveKeys?.Remove(id);
					this.Get(id, true)?.Dispose();
					m_AllUnits?.Remove(id);
				};
				unit.SetUnitState(UnitState.Die);
				unit.PreDispose();

				if (duration <= 0)
				{
					done();
					return;
				}
				BattleField.FrameTimer.Delay(FixHelper.MicroSec(duration), done, null, done);
			}
		}

		/// <summary>
		/// 加载敌方单位
		/// </summary>
		public SubUnit LoadEnemy(int row, UnitData unitData, LevelBirthDirect birthDirect = LevelBirthDirect.None, Fix64 offsetX = default)
		{
			// Chooses a spawn position for an enemy and creates it through UnitFactory with the
			// config's unit type.
			Fix3 position = Fix3.zero;
			BattleType battleType = BattleField.BattleType;
			TeamData teamData = unitData.TeamData;
			// A "Row" entry in the unit's config overrides the row passed in.
			if (unitData.RefData.Other.ContainsKey("Row"))
			{
				row = unitData.RefData.Other.QueryInt("Row");
			}
			// Site 2 units use the other lane height and may be centred. Depth is derived from
			// height, so a unit at y 0.4 gets z 4.
			if (unitData.Site == 2)
			{
				Fix64 y = SingleComponent<MapComponent>.Instance.GetLoadY(row, false, unitData.BattleField, unitData.RefData.GetIsMiddle());
				position = Fix3.New(position.x, y, y * 10);
			}
			else
			{
				Fix64 y = SingleComponent<MapComponent>.Instance.GetLoadY(row, true, unitData.BattleField);
				position = Fix3.New(position.x, y, y * 10);
			}
			// X comes from the first source present: the battle's enemy birth point, the unit's
			// BirthX, its team castle, the right field limit for units that cannot move, or
			// otherwise the door position.
			if (BattleField.BattleInfo.Other.ContainsKey("EnemyBirthPoint"))
			{
				position.x = BattleField.BattleInfo.Other.QueryFix64("EnemyBirthPoint") - unitData.RefData.BodyWidth - GlobalConstant.DefaultBody;
			}
			else if (unitData.RefData.Other.ContainsKey("BirthX"))
			{
				position.x = unitData.RefData.Other.QueryFix64("BirthX");
			}
			else if (teamData.Castle != null)
			{
				Fix64 safe_distance = unitData.RefData.BodyWidth + GlobalConstant.DefaultBody;
				BattleField.GetBattleLimit(!unitData.IsRight, true, position.y, safe_distance, true);
				// When the team has a castle, the unit spawns at the castle's x plus
				// BattleInfo.TempWidth, read right after the GetBattleLimit call.
				position.x = teamData.Castle.SubUnit.Position.x + BattleField.BattleInfo.TempWidth;
			}
			else if (!unitData.IsCanMoveUnit)
			{
				position.x = BattleField.BattleInfo.RightFieldLimit - unitData.RefData.Other.QueryFix64("BirthOffsetX");
			}
			else
			{
				// Movable units spawn one body plus a safe gap beyond the door, in the level's
				// direction. A boss with BodyWidth 1.5 lands at door.x + (1.5 + DefaultBody + 2) *
				// mul - BirthOffsetX.
				Fix64 safe_distance = GlobalConstant.DefaultBody;
				if (unitData.RefData.MonsterType == MonsterType.Boss)
				{
					safe_distance += 2;
				}
				else if (battleType == BattleType.Explore && Castle != null)
				{
					safe_distance += (Castle.Position.x + ((Fix64)3.7f));
				}
				int mul = ETModel.SingleComponent<LevelHelper>.Instance.GetLevelDirect(birthDirect);
				position.x = BattleField.GetDoorPos(birthDirect).x + (unitData.RefData.BodyWidth + safe_distance) * mul
					- unitData.RefData.Other.QueryFix64("BirthOffsetX");
			}

			// offsetX is subtracted whichever source chose x.
			position.x -= offsetX;

			return UnitFactory.Create<SubUnit>(unitData.BattleField, unitData, unitData.RefData.UnitType, position);
		}

		/// <summary>
		/// 初始化双方rank单位组
		/// </summary>
		private void InitCampUnits()
		{
			// Creates one group per site for each camp, with capacity 256. Add throws if a key
			// already exists, so the dictionaries must be empty when this runs.
			for (int i = 0; i < UnitSites.Length; i++)
			{
				m_PlayerUnitDict.Add(UnitSites[i], LongArray.Create(256));
				m_EnemyUnitDict.Add(UnitSites[i], LongArray.Create(256));
			}
		}

		/// <summary>
		/// 变更阵营
		/// </summary>
		public void ChangeCamp(SubUnit unit, BattleCamp battleCamp)
		{
			// Does nothing if the unit is already in the target camp or the battle has no
			// BattleInfo.
			if (unit.UnitData.BattleCamp == battleCamp || BattleField?.BattleInfo == null)
			{
				return;
			}
			// Unit counts are removed under the old camp before the camp changes and added back
			// under the new one at the end.
			BattleField.BattleInfo.ClearUnitRecord(unit);
			BattleField.BattleInfo.RefreshUnitNums(unit, false);
			unit.UnitData.BattleCamp = battleCamp;
			// A unit sits outside its real camp while charmed, and its facing is flipped from its
			// natural facing for that time.
			bool isMutiny = unit.UnitData.RealCamp != battleCamp;
			unit.UnitData.IsRightNow = isMutiny ? !unit.UnitData.IsRight : unit.UnitData.IsRight;
			unit.IsRightNow = isMutiny ? !unit.IsRight : unit.IsRight;
			BattleField.FightComponent?.ResetFight(unit);//阵营重置
			unit.LifeComponent?.RefreshBloodColor();
			RefreshCamp(unit);
			BattleField.BattleInfo.RefreshUnitNums(unit);
		}

		/// <summary>
		/// 加入或变更新的阵营组
		/// </summary>
		/// <param name="unit"></param>
		private void RefreshCamp(SubUnit unit)
		{
			// Does nothing after OnDisposed. A unit whose camp is unchanged only has its site
			// refreshed. A camp change first removes every old record, then files the unit again
			// under its new camp.
			if (m_UnitCamp == null)
			{
				return;
			}
			// Despite its name, isValid is true for invincible units. Those go to the camp's set
			// of units that cannot be killed outright instead of a site group.
			bool isValid = unit.UnitData.IsInvincible;

			int currentCamp = (int)unit.UnitData.BattleCamp;
			if (m_UnitCamp.ContainsKey(unit.Id))
			{
				if (m_UnitCamp[unit.Id] == currentCamp)
				{
					if (!isValid)
						RefreshSite(unit);
					return;
				}
				// RemoveSiteUnit also drops the camp and site records, so the unit is filed again
				// from scratch.
				RemoveSiteUnit(unit);
			}
			m_UnitCamp[unit.Id] = currentCamp;
			if (!isValid)
				RefreshSite(unit);
			else
				RefreshInvalid(unit);
		}

		/// <summary>
		/// 加入或变更引导关不可秒杀的组
		/// </summary>
		private void RefreshInvalid(SubUnit unit)
		{
			// Camp 0 is filed in the player set and camp 1 in the enemy set. Other camps have no
			// set, and Contains keeps the sets free of duplicates.
			switch (m_UnitCamp[unit.Id])
			{
				case 0:
					// 玩家不可秒杀的单位
					if (!m_InvalidPlayerUnits.Contains(unit.Id))
						m_InvalidPlayerUnits.Add(unit.Id);
					break;
				case 1:
					// 敌方不可秒杀的单位
					if (!m_InvalidEnemyUnits.Contains(unit.Id))
						m_InvalidEnemyUnits.Add(unit.Id);
					break;
				default: break;
			}
		}

		/// <summary>
		/// 根据阵营获取单位数量，计算技能目标时使用
		/// </summary>
		/// <param name="camp">阵营</param>
		/// <returns>单位数量</returns>
		public int GetUnitsCountByCamp(BattleCamp camp)
		{
			// Any camp other than Player is counted from the enemy groups. Invincible units are
			// not in any group and are never counted.
			int count = 0;
			if (camp == BattleCamp.Player)
			{
				for (int i = 0; i < UnitSites.Length; i++)
					count += m_PlayerUnitDict[UnitSites[i]].Length;
			}
			else
			{
				for (int i = 0; i < UnitSites.Length; i++)
					count += m_EnemyUnitDict[UnitSites[i]].Length;
			}
			return count;
		}

		/// <summary>
		/// 获取复合条件的单位
		/// </summary>
		public LongArray GetUnitBySkillSite(BattleCamp camp, SkillSite site, SubUnit fromUnit, bool containDead = false)
		{
			// UnitHelper fills the array for the site rule. The caller owns the returned array.
			LongArray targetsIdArray = LongArray.Create(1, true);
			SingleComponent<UnitHelper>.Instance.InvokeSkillSite(site, targetsIdArray, (int)BattleField.BattleType, (int)camp, fromUnit, containDead);
			// Empty results and Self targeting skip the charm filter, so a unit can keep hitting
			// itself.
			if (targetsIdArray.Count <= 0 || site == SkillSite.Self)//处理自己可反复造成伤害
			{
				return targetsIdArray;
			}

			// When targeting the Player camp, charmed enemies now fighting for the player are
			// removed from the result, unless one of them is the caster itself. The Enemy branch
			// mirrors this.
			if (camp == BattleCamp.Player)//处理魅惑状态
			{
				if (m_EnemyMutinyUnits.Count > 0)
				{
					foreach (long id in m_EnemyMutinyUnits.Keys)
					{
						SubUnit unit = Get(id);
						if (unit != null && unit != fromUnit)
						{
							targetsIdArray.Remove(id);
						}
					}
				}
			}
			else if (camp == BattleCamp.Enemy)
			{
				if (m_PlayerMutinyUnits.Count > 0)
				{
					foreach (long id in m_PlayerMutinyUnits.Keys)
					{
						SubUnit unit = Get(id);
						if (unit != null && unit != fromUnit)
						{
							targetsIdArray.Remove(id);
						}
					}
				}
			}
			return targetsIdArray;
		}

		/// <summary>
		/// 寻找单位组之中属性最高的一位
		/// </summary>
		public long GetStrongestUnit(LongArray units, BuffData buffData, AtkType type)
		{
			// Returns 0 for an empty list. Units missing from the battlefield are skipped.
			if (units.Count == 0)
			{
				return 0;
			}
			long unitId = 0;
			long max_value = 0;
			// The first unit seeds the maximum. Because later units must be strictly greater, ties
			// keep the earliest: attacks 5, 8, 8 pick the second unit.
			if (buffData.BattleField.GetUnit(units[0]) != null)
			{
				unitId = units[0];
				max_value = buffData.BattleField.GetUnit(units[0]).UnitData.GetAttack(type);
			}
			for (int i = 0; i < units.Count; i++)
			{
				SubUnit unit = buffData.BattleField.GetUnit(units[i]);
				if (unit != null && unit.UnitData.GetAttack(type) > max_value)
				{
					unitId = units[i];
					max_value = unit.UnitData.GetAttack(type);
				}
			}
			return unitId;
		}

		/// <summary>
		/// 根据阵营获取rank组 用于技能施放目标的快速查找
		/// </summary>
		public Dictionary<int, LongArray> GetUnitsByCamp(int camp)
		{
			return this.GetUnitsByCamp((BattleCamp)camp);
		}

		/// <summary>
		/// 根据阵营获取rank组 用于技能施放目标的快速查找
		/// </summary>
		public Dictionary<int, LongArray> GetUnitsByCamp(BattleCamp camp)
		{
			// Player and Enemy return the live group dictionaries, which callers must not alter.
			// Any other camp gets a new empty dictionary.
			switch (camp)
			{
				case BattleCamp.Player:
					return m_PlayerUnitDict;
				case BattleCamp.Enemy:
					return m_EnemyUnitDict;
				default:
					return new Dictionary<int, LongArray>();
			}
		}

		/// <summary>
		/// The units of the camps other than camp, by site. Player and Enemy hand out the other
		/// camp's groups themselves; Other (which holds no groups) gets both camps' units in new
		/// lists.
		/// </summary>
		public Dictionary<int, LongArray> GetUnitsByCampExcept(BattleCamp camp)
		{
			switch (camp)
			{
				case BattleCamp.Player:
					return m_EnemyUnitDict;
				case BattleCamp.Enemy:
					return m_PlayerUnitDict;
			}
			// For other camps, the caller owns the newly created arrays.
			var result = new Dictionary<int, LongArray>();
			foreach (var units in new[] { m_PlayerUnitDict, m_EnemyUnitDict })
			{
				foreach (var kv in units)
				{
					if (!result.TryGetValue(kv.Key, out var list))
					{
						list = LongArray.Create(kv.Value.Length);
						result.Add(kv.Key, list);
					}
					for (int i = 0; i < kv.Value.Length; i++)
					{
						list.Add(kv.Value[i]);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// 获取阵营下指定站位的数量
		/// </summary>
		public int GetUnitCount(BattleCamp camp, int site)
		{
			// Any camp other than Player reads the enemy groups. A site not in UnitSites counts 0.
			int count = 0;
			if (camp == BattleCamp.Player)
			{
				if (m_PlayerUnitDict.ContainsKey(site))
					count = m_PlayerUnitDict[site].Length;
			}
			else if (m_EnemyUnitDict.ContainsKey(site))
				count = m_EnemyUnitDict[site].Length;
			return count;
		}

		/// <summary>
		/// 根据阵营获取单位数量，计算技能目标时使用
		/// </summary>
		public int GetSiteUnitCountByCamp(BattleCamp camp)
		{
			int count = 0;
			if (camp == BattleCamp.Player)
			{
				for (int i = 0; i < UnitSites.Length; i++)
				{
					int site = UnitSites[i];
					count += m_PlayerUnitDict[site].Length;
				}
			}
			else
			{
				for (int i = 0; i < UnitSites.Length; i++)
				{
					int site = UnitSites[i];
					count += m_EnemyUnitDict[site].Length;
				}
			}
			return count;
		}
		/// <summary>
		/// 根据阵营和站位，获取单位列表，用于技能选取目标
		/// </summary>
		public LongArray GetSiteUnitsByCamp(BattleCamp camp, int site)
		{
			// Returns the live group, or null for a site not in UnitSites.
			if (camp == BattleCamp.Player)
			{
				if (m_PlayerUnitDict.ContainsKey(site))
					return m_PlayerUnitDict[site];
			}
			else if (m_EnemyUnitDict.ContainsKey(site))
				return m_EnemyUnitDict[site];
			return null;
		}

		/// <summary>
		/// 根据阵营，获取不会被秒杀的单位
		/// </summary>
		public LongArray GetInvalidUnitsByCamp(int camp)
		{
			return this.GetInvalidUnitsByCamp((BattleCamp)camp);
		}

		/// <summary>
		/// 根据阵营，获取不会被秒杀的单位
		/// </summary>
		public LongArray GetInvalidUnitsByCamp(BattleCamp camp)
		{
			// Every camp other than Player gets the enemy set.
			if (camp == BattleCamp.Player)
			{
				return m_InvalidPlayerUnits;
			}
			else
			{
				return m_InvalidEnemyUnits;
			}
		}

		/// <summary>
		/// 从当前阵位中移出 (单位移除战场只要调用一次)
		/// </summary>
		/// <param name="unit"></param>
		private void RemoveSiteUnit(SubUnit unit)
		{
			// A unit with no camp record only loses its site record.
			if (!m_UnitCamp.ContainsKey(unit.Id))
			{
				m_UnitSite.Remove(unit.Id);
				return;
			}
			// Both the invalid group and the stored site are checked, so the entry is dropped even
			// if IsInvincible changed since RefreshCamp.
			int current_site = 0;
			switch (m_UnitCamp[unit.Id])
			{
				case 0:
					m_InvalidPlayerUnits.Remove(unit.Id);
					if (m_UnitSite.TryGetValue(unit.Id, out current_site))
					{
						m_PlayerUnitDict[current_site].Remove(unit.Id);
					}
					break;
				case 1:
					m_InvalidEnemyUnits.Remove(unit.Id);
					if (m_UnitSite.TryGetValue(unit.Id, out current_site))
					{
						m_EnemyUnitDict[current_site].Remove(unit.Id);
					}
					break;
				default: break;
			}
			// Both records are removed even for camps other than 0 and 1, which have no groups to
			// update.
			m_UnitSite.Remove(unit.Id);
			m_UnitCamp.Remove(unit.Id);
		}

		/// <summary>
		/// 变更站位
		/// </summary>
		public void ChangeSite(SubUnit unit, int site)
		{
			// Ignores null units and unchanged sites. The new site is stored on the data before
			// RefreshSite moves the unit between groups, and the fight state is reset afterwards.
			if (unit == null || unit.UnitData.Site == site)
			{
				return;
			}
			unit.UnitData.Site = site;
			RefreshSite(unit);
			BattleField.FightComponent.ResetFight(unit);//站位重置
		}

		/// <summary>
		/// 加入或及变更新的rank组
		/// </summary>
		/// <param name="unit">单位</param>
		public void RefreshSite(SubUnit unit)
		{
			if (unit == null)
			{
				return;
			}
			// Returns early when the recorded site already matches the unit's site.
			if (m_UnitSite.ContainsKey(unit.Id) && m_UnitSite[unit.Id] == unit.UnitData.Site)
			{
				return;
			}
			// -1 marks a unit with no earlier site, so no old group is touched.
			int old_rank = -1;
			if (m_UnitSite.ContainsKey(unit.Id))
			{
				old_rank = m_UnitSite[unit.Id];
				m_UnitSite[unit.Id] = unit.UnitData.Site;
			}
			else
			{
				m_UnitSite.Add(unit.Id, unit.UnitData.Site);
			}
			switch (unit.UnitData.BattleCamp)
			{
				case BattleCamp.Player:
					if (old_rank >= 0 && m_PlayerUnitDict.TryGetValue(old_rank, out var playerLongArray))
					{
						playerLongArray.Remove(unit.Id);
					}
					// The unit's site must be one of UnitSites; any other value has no group, and
					// the indexer throws. Units in other camps only get a site record.
					m_PlayerUnitDict[unit.UnitData.Site].Add(unit.Id);
					break;
				case BattleCamp.Enemy:
					if (old_rank >= 0 && m_EnemyUnitDict.TryGetValue(old_rank, out var enemyLongArray))
					{
						enemyLongArray.Remove(unit.Id);
					}
					m_EnemyUnitDict[unit.UnitData.Site].Add(unit.Id);
					break;
				default: break;
			}
		}

		#region 回收及清理

		/// <summary>
		/// 七秒后进入回收对象池
		/// </summary>
		public void RefreshDieUnits()
		{
			// Does nothing until a first death has created the list. Otherwise the work is handed
			// to LongArraySystem together with this battlefield.
			LongArray array = DieUnitArray;
			if (array == null)
				return;
			LongArraySystem.RefreshDieUnits(array, BattleField);
		}

		/// <summary>
		/// 由外界移除死亡及时单位
		/// 因死亡动画和死亡特效｜表现层效果对实在动画消失时间上具有区别（比如天外来石）直接adb截图模式不会到表现层死亡特效播放时间
		/// 所以需外界单独移除
		/// </summary>
		/// <param name="iid">单位id</param>
		public void RemoveDieUnits(long iid)
		{
			// Ids of zero or below are ignored.
			if (iid <= 0L)
				return;
			DieUnitArray?.Remove(iid);
		}

		/// <summary>
		/// 刷新死亡特效单位
		/// </summary>
		public void RefreshDieEffect(bool isClear, long id, long effectId)
		{
		}

		/// <summary>
		/// 判断一个单位是否存在死亡特效
		/// </summary>
		public bool ExistDieEffect(long id)
		{
			return false;
		}

		/// <summary>
		/// 清理死亡特效
		/// </summary>
		public void ClearDieEffects()
		{
		}

		/// <summary>
		/// 清理战场上所有对象特效
		/// </summary>
		public void ClearArrows()
		{
			if (m_ArrowDict == null)
				return;
			// The keys are copied first because RemoveArrow removes entries from the dictionary
			// being walked.
			List<long> allKeys = new List<long>(m_ArrowDict.Keys);
			for (int i = 0; i < allKeys.Count; i++)
				RemoveArrow(allKeys[i]);
			m_ArrowDict.Clear();
		}

		/// <summary>
		/// 移除箭矢
		/// </summary>
		public void RemoveArrow(long id)
		{
			if (m_ArrowDict == null)
				return;
			if (m_ArrowDict.ContainsKey(id))
			{
				var unit = m_ArrowDict[id];
				// The entry is removed before disposal, so a null value is simply dropped.
				m_ArrowDict.Remove(id);
				if (unit == null) return;
				unit.Dispose();
			}
		}

		/// <summary>
		/// 加入箭矢
		/// </summary>
		public void AddArrow(BaseUnit unit)
		{
			// Recreates the dictionary after OnDisposed. An arrow with an existing id replaces the
			// earlier one without disposing it.
			if (m_ArrowDict == null)
				m_ArrowDict = new Dictionary<long, BaseUnit>();
			m_ArrowDict[unit.Id] = unit;
		}
		#endregion

		/// <summary>
		/// 将目标变更魅惑状态
		/// </summary>
		/// <param name="id">目标id</param>
		/// <param name="time">持续时间 负数代表移除</param>
		/// <param name="fromId">施法来源</param>
		public void SetMutinyUnit(long id, Fix64 time, long fromId)
		{
			// Ignores unknown ids. A negative time ends the charm, and any other time starts it or
			// extends it.
			SubUnit unit = Get(id);
			if (unit == null) return;
			// Charm records are kept by the unit's real camp, not by the camp it currently fights
			// for.
			BattleCamp changeCamp = unit.RealCamp;
			if (time < 0)//移除
			{
				// Ends the call unless GetMutinyTime reports a value of at least zero. When no
				// charm record exists, it returns Fix64._one.
				if (GetMutinyTime(id) < 0)
				{
					return;
				}
				if (changeCamp == BattleCamp.Player)
				{
					m_PlayerMutinyUnits.Remove(id);
				}
				else
				{
					m_EnemyMutinyUnits.Remove(id);
				}
				if (unit.UnitData.MutinyOverAction != null)
				{
					unit.UnitData.MutinyOverAction.Invoke();//调用后清理魅惑行动AI
					if (!unit.IsDie) unit.UnitData.MutinyOverAction = null;//只有在未死亡的情况下才清理引用 不然复活后会操控魅惑单位
				}
				if (unit.UnitData != null)
				{
					// The camp switches back before the dead check, so a dead unit is not left in
					// the charmer's camp.
					ChangeCamp(unit, unit.UnitData.EnemyCamp);
				}
				// The remaining cleanup runs only for a living unit. The check is repeated after
				// the trigger because triggered skills can kill it.
				if (unit.IsDie) return;
				SingleComponent<BuffHelper>.Instance.RemoveMutiny(unit);
				unit.SkillComponent?.OnTriggerSkill(RefTriggerType.MutinyChange, unit);
				unit.UnitData.MutinyID = 0;
				if (unit.IsDie) return;
				// The caster is looked up by id and may be null if it has left the battle.
				this.BattleField.MsgManager.Publish("BattleUnitCheck", Get(fromId, true), unit, "AfterMutiny");
			}
			else
			{
				// Dead units cannot be charmed. The caster id is recorded even when an existing
				// charm is only extended.
				if (unit.IsDie) return;
				unit.UnitData.MutinyID = fromId;
				bool isAdd = false;
				// A unit already charmed gets the new time added to its stored expiry: 10.0 plus 3
				// gives 13.0. Its camp does not change a second time.
				if (m_PlayerMutinyUnits.ContainsKey(id))
				{
					changeCamp = BattleCamp.Player;
					m_PlayerMutinyUnits[id] += time;
				}
				else if (m_EnemyMutinyUnits.ContainsKey(id))
				{
					changeCamp = BattleCamp.Enemy;
					m_EnemyMutinyUnits[id] += time;
				}
				else if (changeCamp == BattleCamp.Player)
				{
					// A new charm stores an absolute expiry: FixedTime 5.0 plus time 4 gives 9.0.
					// Only new charms reset MutinyDamage and switch the camp.
					m_PlayerMutinyUnits[id] = BattleField.FrameTimer.FixedTime + time;
					isAdd = true;
				}
				else
				{
					m_EnemyMutinyUnits[id] = BattleField.FrameTimer.FixedTime + time;
					isAdd = true;
				}
				if (isAdd)
				{
					unit.UnitData.MutinyDamage = 0;
					ChangeCamp(unit, unit.UnitData.EnemyCamp);
					unit.SkillComponent?.OnTriggerSkill(RefTriggerType.MutinyChange, unit);
				}
			}
		}
		/// <summary>
		/// 获取魅惑时间
		/// </summary>
		public Fix64 GetMutinyTime(long id)
		{
			// Returns the stored absolute expiry time. It returns Fix64._one when the unit has no
			// camp record, is not registered, or is not charmed.
			if (!m_UnitCamp.ContainsKey(id)) return Fix64._one;
			SubUnit unit = Get(id);
			if (unit == null) return Fix64._one;
			float uninv_time = 0;
			if (m_UnitCamp[id] == 0)
			{
				if (m_EnemyMutinyUnits.ContainsKey(id))
				{
					return m_EnemyMutinyUnits[id] + uninv_time;
				}
				else if (m_PlayerMutinyUnits.ContainsKey(id))
				{
					return m_PlayerMutinyUnits[id] + uninv_time;
				}
			}
			else
			{
				if (m_EnemyMutinyUnits.ContainsKey(id))
				{
					return m_EnemyMutinyUnits[id] + uninv_time;
				}
				else if (m_PlayerMutinyUnits.ContainsKey(id))
				{
					return m_PlayerMutinyUnits[id] + uninv_time;
				}
			}
			return Fix64._one;
		}

		/// <summary>
		/// 一方被魅惑的数量
		/// </summary>
		public int GetMutinyCount(BattleCamp camp)
		{
			// Counts charmed units by their real camp.
			if (camp == BattleCamp.Player)
				return m_PlayerMutinyUnits.Count;
			else return m_EnemyMutinyUnits.Count;
		}

		/// <summary>
		/// 检查战场是否还是有防守方或者守卫方的单位存在
		/// </summary>
		/// <returns>若已无敌方单位则返回true</returns>
		public bool CheckEnemy(bool isSend = true)
		{
			// A battle that is over, not fully loaded or not of kind Attack never reports a win.
			if (BattleField.IsOver) return false;
			if (!BattleField.IsLoadDone || BattleField.BattleKind != BattleKind.Attack) return false;
			// Any enemy still charmed to the player side, or anything the enemy fight camp holds
			// behind, blocks a win.
			if (m_EnemyMutinyUnits.Count > 0)
			{
				return false;
			}
			else if (BattleField.GetFightCamp(BattleCamp.Enemy).CheckBehind()) return false;

			var enemyUnitDict = m_EnemyUnitDict;
			bool isWin = true;
			for (int i = 0; i < UnitSites.Length; i++)
			{
				int site = UnitSites[i];
				var siteUnits = enemyUnitDict[site];
				for (int e = 0; e < siteUnits.Length; e++)
				{
					long unitId = siteUnits[e];
					SubUnit unit = Get(unitId);
					// Player units charmed onto the enemy side do not count as remaining enemies.
					// Invincible enemies sit outside the site groups and are ignored, and empty
					// groups mean a win.
					if (unit != null && !unit.IsDie && !m_PlayerMutinyUnits.ContainsKey(unitId))
					{
						isWin = false;
						break;
					}
				}
				if (!isWin)
				{
					break;
				}
			}

			if (isWin)
			{
				// WinOver is set even when isSend is false; only the event depends on the flag.
				BattleField.SetBattleState(BattleState.WinOver);
				if (isSend)
				{
					BattleField.MsgManager.Publish("BattleOverEvent", true, true);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// The site keys shared by every per-camp group dictionary. Site 3 has no group.
		/// </summary>
		public static int[] UnitSites = new int[] { 0, 1, 2, 4 };
	}
}
