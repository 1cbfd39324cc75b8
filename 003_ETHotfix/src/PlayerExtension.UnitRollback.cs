/*
 * Player extension methods that repair unit, artifact, secret-map and record data, roll units back
 * with refunds, open boxes with first-open and guarantee rewards, raise star-god levels, keep
 * per-battle data in the player's Other store, and schedule push notifications in Redis. Battle
 * helpers share one scheme: each s_Battle lookup turns a BattleType into a key in self.Other.
 * AddBattle and AddBattleTeam write those keys, the Get methods read them, and RemoveBattle
 * deletes them all for that type. Box opening charges the full cost first. First-open and
 * guarantee checks can each use up one of the amount, and only the remainder reaches UseBox.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ETModel;


namespace ETHotfix
{
	public static partial class PlayerExtension
	{

		#region 构造

		/// <summary>
		/// 单位整理, 重新为id - iid 正理
		/// </summary>
		/// <param name="self"></param>
		[Conditional("DEBUG")]
		public static void OrganizeArtifact(this Player self)
		{
			// Set when any entry's Index does not parse to a positive int. Only then is the
			// container rebuilt.
			bool isBroken = false;
			Dictionary<int, DData> readOnlyInfos = new Dictionary<int, DData>();
			foreach (CollectionEns child in self.Collections.Values)
			{
				// TryParse leaves iid at 0 when parsing fails, so a non-numeric Index goes to the
				// RadixHelper.UID branch. For example, Index "12" keeps key 12.
				int.TryParse(child.Index, out int iid);
				if (iid <= 0)
				{
					// Dictionary.Add throws if this converted key is already in readOnlyInfos,
					// while the indexer in the other branch overwrites silently.
					readOnlyInfos.Add((int)RadixHelper.UID(child.Index), child.GetReadOnlyData());
					isBroken = true;
				}
				else
				{
					readOnlyInfos[iid] = child.GetReadOnlyData();
				}
			}
			if (isBroken)
			{
				// The container is cleared and then refilled only from readOnlyInfos, which are
				// keyed by the parsed index or the decimal form of the UID.
				self.Collections.Clear();
				foreach (var info in readOnlyInfos)
				{
					self.Collections.New(info.Key.ToString(), info.Value);
				}
			}
		}

		/// <summary>
		/// 秘境整理
		/// </summary>
		/// <param name="self"></param>
		[Conditional("DEBUG")]
		public static void OrganizeSecretMap(this Player self)
		{
			// One assign entry with IID 0 is enough to mark the whole secret-map state broken, so
			// the loop stops at the first one it finds.
			bool isBroken = false;
			foreach (SecretMapAssignEns child in self.SecretMapAssignContainer.Values)
			{
				if (child.IID == 0)
				{
					isBroken = true;
					break;
				}
			}
			if (isBroken)
			{
				// All three stores are emptied, not just the entry with IID 0.
				self.SecretMapInfo.Clear();
				self.SecretMapNodeContainer.Clear();
				self.SecretMapAssignContainer.Clear();
			}
		}

		/// <summary>
		/// 纪录整理
		/// </summary>
		/// <param name="self"></param>
		[Conditional("DEBUG")]
		public static void OrganizeRecord(this Player self)
		{
			// Backfills each global attribute record that is still zero or negative from the
			// player's current state. Records that are already positive are left alone.
			foreach (var require in GlobalConstant.AttrRequires)
			{
				if (GetRecord(self, RecordKind.Global, (int)require) <= 0)
				{
					int amount = 0;
					switch (require)
					{
						case GlobalAttrRequire.PassSecretMap:
							// Counts sections whose FinishValue is at least 100. A missing value
							// counts as 0.
							var sections = self.Role.SecretMapInfo.Datas;
							if (sections != null && sections.Count > 0)
							{
								foreach (var child in sections)
								{
									var section = child.Value as DData;
									if (section.QueryInt("FinishValue", 0) >= 100)
									{
										amount++;
									}
								}
							}
							break;
						case GlobalAttrRequire.PassChapter:
							// One less than BattleChapter. For example, chapter 5 records 4, and
							// chapter 1 gives 0, which the amount > 0 check then skips.
							amount = self.Role.Profile.BattleChapter - 1;
							break;
						case GlobalAttrRequire.MaxPower:
							// MaxPower is clamped to int.MaxValue before the cast, so a larger
							// value does not wrap to a negative int.
							amount = self.Role.MaxPower > int.MaxValue ? int.MaxValue : (int)self.Role.MaxPower;
							break;
						case GlobalAttrRequire.PurpleCollect:
							amount = self.Role.Collections.GetQualityCount((int)Quality.Purple);
							break;
						case GlobalAttrRequire.OrangeCollect:
							amount = self.Role.Collections.GetQualityCount((int)Quality.Orange);
							break;
						case GlobalAttrRequire.RedCollect:
							amount = self.Role.Collections.GetQualityCount((int)Quality.Red);
							break;
						case GlobalAttrRequire.CollectDegree:
							amount = self.Role.Profile.CollectValue;
							break;
						case GlobalAttrRequire.GetShape:
							// One shape is left out of the count, and Max keeps an empty container
							// from giving -1.
							amount = System.Math.Max(0, self.Role.ShapeContainer.Count - 1);
							break;
						case GlobalAttrRequire.PassTowerLevel:
							// Same offset as BattleChapter: tower level 1 gives 0 and is not
							// stored.
							amount = self.Role.Profile.TowerLevel - 1;
							break;
						case GlobalAttrRequire.LadderBattle:
							amount = self.Role.LadderInfo.BattleCount;
							break;
						case GlobalAttrRequire.GainMiner:
							amount = 0; //暂无
							break;
						case GlobalAttrRequire.UnclokSite:
							amount = UnitSlotConfigCategory.Instance.GetUnlockCount(self.Role.Castle.Level, self);
							break;
						case GlobalAttrRequire.PassLevel:
							amount = self.Role.TotalPassLevel;
							break;
						case GlobalAttrRequire.ReinforcementsSite:
							int passLevel = self.Role.TotalPassLevel;
							int levelCount = CommonConfig.ReinforementLevel.Length;
							int effectIndex = 0;
							// Counts the ReinforementLevel thresholds that TotalPassLevel has
							// reached. For example, thresholds {10, 30, 60} with pass level 35
							// give 2.
							while (effectIndex < levelCount)
							{
								if (passLevel >= CommonConfig.ReinforementLevel[effectIndex])
								{
									amount++;
								}
								effectIndex++;
							}
							break;
						case GlobalAttrRequire.LoginDay:
							amount = self.Role.Profile.LoginDays;
							break;
					}
					// A zero result is not written, so the record stays unset and is computed
					// again on the next call.
					if (amount > 0)
					{
						SetGlobalAttrRecord(self, require, amount);
					}
				}
			}
		}

		#endregion

		#region 单位

		/// <summary>
		/// 单位重生
		/// </summary>
		/// <param name="self"></param>
		/// <param name="unitIID"></param>
		public static string RebirthUnit(this Player self, long unitIID, bool isRebirth = false, bool takeOffEquip = false, bool giveBonus = true)
		{
			var unit = self.GetUnit(unitIID);
			// canDevelop gates both the rebirth cost and the level reset. When it is false and
			// isRebirth is not set, equipment can still be taken off before the method returns
			// null.
			bool canDevelop = unit.CanDevelop();

			if (isRebirth && !canDevelop)
			{
				return StringConst.DATA_ERROR;
			}

			// Only a rebirth of a unit above level 100 costs 50 diamonds. The cost is checked
			// before any other state changes.
			if (isRebirth && unit.Level > 100)
			{
				if (!self.CheckDiamond(50))
				{
					return StringConst.NOT_ENOUGH_DIAMOND;
				}
				self.UseDiamond(50, "单位重生");
			}

			if (takeOffEquip)
			{
				var iids = unit.GetEquipIIDs();
				for (int i = 0; i < iids.Count; i++)
				{
					var iid = iids[i];
					// Equip IIDs that no longer resolve to a hero equip are skipped. Emblems and
					// throne are removed for the unit either way.
					var equip = self.GetHeroEquip(iid);
					if (equip != null)
					{
						self.TakeOffEquip(iid, true);
					}
				}
				self.TakeOffAllEmblems(unitIID, true);
				self.TakeOffThrone(unitIID, true);
			}

			if (!canDevelop)
			{
				return null;
			}

			// A level 1 unit has nothing to refund or reset, but the resonance check below still
			// runs.
			if (unit.Level > 1)
			{
				if (giveBonus)
				{
					long gold = 0;
					// Gold, exp and dust refunds all pass the range 1 to Level - 1 to the
					// UnitHelper cost methods. For example, a level 10 unit asks for the range 1
					// to 9.
					gold += SingleComponent<UnitHelper>.Instance.GetUpgradeCostGold(self, (int)unit.Config().UnitType, 1, unit.Level - 1);
					if (gold > 0)
					{
						self.AddGold(gold, "单位重生", 0);
					}

					long exp = 0;
					exp += SingleComponent<UnitHelper>.Instance.GetUpgradeCostExp(self, (int)unit.Config().UnitType, 1, unit.Level - 1);
					if (exp > 0)
					{
						self.AddUnitExp(exp, "单位重生", 0);
					}

					int dust = 0;
					dust += SingleComponent<UnitHelper>.Instance.GetUpgradeCostDust(self, (int)unit.Config().UnitType, 1, unit.Level - 1);
					if (dust > 0)
					{
						self.GiveBonus(ResConst.UNIT_DUST, dust, "单位重生");
					}
				}

				// Skill appointments are refreshed while the unit still has its old level. The
				// level then drops to 1 and attributes are recomputed.
				self.RefreshSkillAppoint(unit);
				var oldLv = unit.Level;
				unit.Level = 1;
				unit.RefreshUnitAttr();
				LogUtil.UnitRebirth(self, unit, oldLv);
				self.AddExtraMessage(30, unit.IID);
			}

			// Resonance level is recomputed whenever this unit takes part in resonance, even when
			// no level was reset.
			if (self.Role.ResonanceInfo.CheckResonanceUnit(unit.IID))
			{
				self.Role.RefreshResonateLevel(true);
			}
			// null means success. Each failure path returns a StringConst message instead.
			return null;
		}

		/// <summary>
		/// 刷新技能棋子指派
		/// </summary>
		/// <param name="player"></param>
		/// <param name="unit"></param>
		public static void RefreshSkillAppoint(this Player player, UnitEns unit)
		{
			// First collects every team whose IID2Slot contains the unit, then edits appointments
			// in a second pass.
			var teams = new List<TeamEns>();
			foreach (TeamEns team in player.TeamContainer.Values)
			{
				if (team.IID2Slot.ContainsKey(unit.IID))
				{
					teams.Add(team);
				}
			}
			int appointType = 0;
			foreach (var team in teams)
			{
				// Reset for each team because IsCanAppoint writes the unit's appoint type back
				// through ref.
				appointType = 0;
				if (SingleComponent<SkillHelper>.Instance.IsCanAppoint(unit, ref appointType))
				{
					// If the team has an appointment of this type, it is removed. Otherwise
					// appointType is zeroed so SkillAppoint stays untouched.
					if (team.IID2Appoint.ContainsKey(appointType))
					{
						team.IID2Appoint.Remove(appointType);
					}
					else
					{
						appointType = 0;
					}
					if (appointType != 0)
					{
						var appointData = team.SkillAppoint;
						// SkillAppoint is read, edited and assigned back, and the assignment only
						// happens when Remove actually found the key.
						if (appointData.Remove(appointType.ToString()))
						{
							team.SkillAppoint = appointData;
						}
					}
				}
			}
		}

		/// <summary>
		/// 解除单位互斥关系
		/// </summary>
		/// <param name="self"></param>
		public static bool LinkMutexUnit(this Player self, long unitIID)
		{
			bool result = false;
			// For each team holding the unit, if the team also holds the unit's Link, this unit
			// (not the linked one) is taken down. The result is true if any team changed.
			foreach (TeamEns team in self.TeamContainer.Values)
			{
				if (team.HasUnit(unitIID))
				{
					var unit = self.GetUnit(unitIID);
					if (team.HasUnit(unit.Link))
					{
						team.UnitDown(unit);
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// 单位回退
		/// </summary>
		/// <returns></returns>
		public static string RollbackUnitQuality(this Player player, long unitIID, bool needCost = false)
		{
			var unit = player.GetUnit(unitIID);
			if (unit == null || !unit.CanDevelop())
			{
				return StringConst.DATA_ERROR;
			}

			// Quality, id, race and rollback record are read before RemoveUnit, so the rewards
			// below can still use them.
			int beforeQuality = unit.Quality;
			int unitId = unit.UnitId;
			UnitRace unitRace = unit.Config().UnitRace;
			int rollbackRecord = unit.RollbackRecord;

			// Units whose quality is smaller than UpRedCan cannot be rolled back.
			if (unit.Quality.IsQualitySmaller((int)Quality.UpRedCan))
			{
				return StringConst.DATA_ERROR;
			}
			// The rollback config is keyed by unit id and current quality.
			var config = UnitRollbackConfigCategory.Instance.GetConfig(unitId, unit.Quality);
			if (needCost)
			{
				// CheckCost tests RollbackCost, and CostItem below charges the same amount.
				if (!player.Role.CheckCost(config.CostItem, config.RollbackCost))
				{
					return StringConst.NOT_ENOUGH_ITEM;
				}
				player.CostItem(config.CostItem, config.RollbackCost, "单位回退", true);
			}

			player.RemoveUnit(unitIID, "单位回退");
			player.Profile.AddWorldTreeUnitArrears(unit.Config(), beforeQuality);

			player.GiveBonus(ResConst.UNIT_DUST, config.Dust, "单位回退");

			if (config.Self.Length != 0)
			{
				// Self is a flat array of pairs. Element i is the quality, and element i + 1 is
				// the value passed right after unitId to AddUnit.
				for (int i = 0; i < config.Self.Length; i += 2)
				{
					int unitQuality = config.Self[i];
					// Only a Red4 unit added back inherits the old rollback record. Every other
					// quality gets 0.
					var propRecord = unitQuality == (int)Quality.Red4 ? rollbackRecord : 0;
					player.Role.AddUnit(unitId, config.Self[i + 1], "单位回退", 0, unitQuality, 0, rollbackRecord: propRecord);
				}
			}

			if (config.Race.Length != 0)
			{
				// Race holds (quality, amount) pairs of race-specific quality items, resolved from
				// the removed unit's race. An unresolved item id returns DATA_ERROR at that point.
				for (int i = 0; i < config.Race.Length; i += 2)
				{
					int itemId = ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(unitRace, (Quality)config.Race[i]);
					if (itemId == 0)
					{
						return StringConst.DATA_ERROR;
					}
					player.GiveBonus(itemId, config.Race[i + 1], "单位回退");
				}
			}

			if (config.Any.Length != 0)
			{
				for (int i = 0; i < config.Any.Length; i += 2)
				{
					// Any works like Race but always resolves the item of the Common race.
					int itemId = ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(UnitRace.Common, (Quality)config.Any[i]);
					if (itemId == 0)
					{
						return StringConst.DATA_ERROR;
					}
					player.GiveBonus(itemId, config.Any[i + 1], "单位回退");
				}
			}

			// RecordAny grants one RedPlus item of the race stored in the rollback record, or of
			// Common when the record is 0.
			if (config.RecordAny)
			{
				UnitRace unitRecord;
				if (rollbackRecord == 0)
				{
					unitRecord = UnitRace.Common;
				}
				else
				{
					unitRecord = (UnitRace)rollbackRecord;
				}
				int itemId = ItemConfigCategory.Instance.GetUnitQualityItemByRaceAndQuality(unitRecord, Quality.RedPlus);
				player.GiveBonus(itemId, 1, "单位回退");
			}

			return null;
		}

		/// <summary>
		/// 单位觉醒重置
		/// </summary>
		public static void RollbackAwaken(this Player player, long unitIID)
		{
			UnitEns unit = player.GetUnit(unitIID);
			var targetBonus = new Dictionary<int, BonusInfo>();
			var bonusValue = new Dictionary<int, int>();
			// Walks every awaken level from 1 up to the current Awaken and sums the materials each
			// level cost into targetBonus, keyed by item id.
			for (int i = 1; i <= unit.Awaken; i++)
			{
				var config = UnitAwakenConfigCategory.Instance.Get(i);
				// bonusValue holds only one level's items at a time. Two Item fields with the same
				// id in one level would make Add throw.
				bonusValue.Clear();
				if (config != null)
				{
					if (config.Item1 != 0)
					{
						bonusValue.Add(config.Item1, config.ItemValue1);
					}
					if (config.Item2 != 0)
					{
						bonusValue.Add(config.Item2, config.ItemValue2);
					}
					if (config.Item3 != 0)
					{
						bonusValue.Add(config.Item3, config.ItemValue3);
					}
					if (config.Item4 != 0)
					{
						bonusValue.Add(config.Item4, config.ItemValue4);
					}
					// If the unit's own config quality equals HeroQuality, NeedHero copies are
					// refunded under the unit id. Otherwise AddUnit is called with HeroQuality
					// instead.
					if (config.NeedHero != 0)
					{
						UnitConfig selfUnitConfig = UnitConfigCategory.Instance.Get(unit.UnitId);
						if (selfUnitConfig != null)
						{
							if (selfUnitConfig.Quality == config.HeroQuality)
							{
								bonusValue.Add(unit.UnitId, config.NeedHero);
							}
							else
							{
								player.AddUnit(unit.UnitId, "英雄觉醒", 0, config.HeroQuality);
							}
						}
					}

					// Merges into targetBonus, so an item repeated across levels is granted once
					// with the summed amount. For example, 10 at level 1 and 20 at level 2 give
					// one bonus of 30.
					foreach (var child in bonusValue)
					{
						BonusInfo bonus;
						if (targetBonus.ContainsKey(child.Key))
						{
							bonus = targetBonus[child.Key];
						}
						else
						{
							bonus = BonusInfo.Build(child.Key, 0, 0);
						}
						bonus.Amount += child.Value;
						if (!targetBonus.ContainsKey(child.Key))
						{
							targetBonus.Add(child.Key, bonus);
						}
					}
				}
			}

			foreach (var child in targetBonus.Values)
			{
				player.GiveBonus(child.ClassId, child.Amount, "英雄觉醒");
			}

			// The old awaken level is kept for the log before Awaken is reset to 0 and awaken
			// effects are refreshed.
			int log = unit.Awaken;
			unit.Awaken = 0;
			TA.LogUnitAwakenReset(player, unit, log);
			unit.RefreshAwaken();

			// The linked unit is refreshed as well. A Linked id that no longer resolves ends the
			// method without error.
			if (unit.Linked > 0)
			{
				var link = unit.Domain.GetUnit(unit.Linked);
				if (link == null)
				{
					return;
				}
				link.RefreshAwaken();
			}
		}

		#endregion

		#region 开启

		/// <summary>
		/// 使用特殊箱子
		/// </summary>
		/// <param name="self"></param>
		/// <param name="config"></param>
		/// <param name="amount"></param>
		/// <param name="logFrom"></param>
		/// <returns></returns>
		public static DData UseSpecialRandomBox(this Player self, BoxGroupConfig config, int amount, string logFrom)
		{
			if (config == null)
			{
				return ResponseUtil.CommonError(StringConst.DATA_ERROR);
			}
			// Cost is checked and charged for the full amount before any first-open or guarantee
			// deduction.
			if (!self.Role.CheckCost(config.Id, amount))
			{
				return ResponseUtil.CommonError(StringConst.NOT_ENOUGH_ITEM);
			}
			self.CostItem(config.Id, amount, logFrom, true);

			// Only the five listed box ids map to a global open record. Every other id keeps None
			// and skips that first-open check.
			GlobalAttrRequire record = GlobalAttrRequire.None;
			switch (config.Id)
			{
				case ResConst.TREASURE_EXPLORENORMAL:
					record = GlobalAttrRequire.OpenExploreBox;
					break;
				case ResConst.TREASURE_NORMAL:
					record = GlobalAttrRequire.OpenLowBox;
					break;
				case ResConst.TREASURE_GOLD:
					record = GlobalAttrRequire.OpenHighBox;
					break;
				case ResConst.TREASURE_DIAMOND:
					record = GlobalAttrRequire.OpneDiamondBox;
					break;
				case ResConst.TREASURE_UNIT_UP:
					record = GlobalAttrRequire.OpenHeroUpgradeBox;
					break;
			}

			if (record != GlobalAttrRequire.None)
			{
				// The returned amount is one less when a first-open reward took the place of one
				// normal opening.
				amount = self.CheckFirstBox(record, config, amount, logFrom);
			}
			if (config.Id == ResConst.TREASURE_GOD)
			{
				//金苹果坑壕, 先处理第一次的固定奖励，才可和最后一次的保底奖励叠加
				amount = self.CheckFirstBox(config.Id, config, amount, logFrom);
				// For example, with TreauseGodUpdateFixNum of 10, a first-ever open of 10 sets the
				// item record to 1. Then 1 + 9 reaches 10, so the guarantee is given, the record
				// goes to 2, and 8 remain for UseBox.
				amount = self.CheckFirstBoxEx(config.Id, config, amount, logFrom, CommonConfig.TreauseGodUpdateFixNum);
			}
			if (amount > 0)
			{
				self.UseBox(config.Id, amount, logFrom);
				// The god box count only grows while it is below TreauseGodUpdateFixNum. In the
				// example above it ends at 10, so later calls to CheckFirstBoxEx return early.
				if (config.Id == ResConst.TREASURE_GOD && self.GetRecord(RecordKind.Item, config.Id) < CommonConfig.TreauseGodUpdateFixNum)
				{
					self.AddRecord(RecordKind.Item, config.Id, amount);
				}
			}
			// The log receives the amount left after deductions, which can be 0.
			TA.LogTreasureOpen(self, config.Id, amount);

			return null;
		}

		private static int CheckFirstBox(this Player self, GlobalAttrRequire kind, BoxGroupConfig config, int amount, string logFrom)
		{
			// isFirst is read before AddGlobalAttrRecord raises the record by the full amount,
			// including the opening that the first reward replaces.
			bool isFirst = self.GetRecord(RecordKind.Global, (int)kind) == 0;
			self.AddGlobalAttrRecord(kind, amount);
			if (isFirst && config.FirstItems.Count > 0)
			{
				amount -= 1;
				// One id from FirstItems is picked at random, and its BoxConfig supplies the class
				// id, amount and seed of the reward.
				int index = config.FirstItems[RandomX.I.Next(config.FirstItems.Count)];
				BoxConfig box = BoxConfigCategory.Instance.Get(index);
				self.GiveBonus(box.ClassId, box.Amount, logFrom, 0, box.Seed);
			}
			return amount;
		}

		private static int CheckFirstBox(this Player self, int itemId, BoxGroupConfig config, int amount, string logFrom)
		{
			// The per-item record serves as the first-open flag and is set to 1. That same record
			// is the count that CheckFirstBoxEx and UseSpecialRandomBox build on.
			if (self.GetRecord(RecordKind.Item, itemId) == 0 && config.FirstItems.Count > 0)
			{
				amount -= 1;
				int index = config.FirstItems[RandomX.I.Next(config.FirstItems.Count)];
				BoxConfig box = BoxConfigCategory.Instance.Get(index);
				self.GiveBonus(box.ClassId, box.Amount, logFrom, 0, box.Seed);
				self.SetRecord(RecordKind.Item, itemId, 1);
			}
			return amount;
		}

		private static int CheckFirstBoxEx(this Player self, int itemId, BoxGroupConfig config, int amount, string logFrom, int tempNum)
		{
			// num is the number of opens counted so far. Once it reaches tempNum, no further
			// guarantee is given.
			int num = self.GetRecord(RecordKind.Item, itemId);
			if (num >= tempNum)
			{
				return amount;
			}
			// Grants GodRegionBoxGuarantees (id, amount) when this batch reaches tempNum, and only
			// for the god box. For example, num 7, amount 3 and tempNum 10 trigger it and return
			// 2.
			if (num + amount >= tempNum && itemId == ResConst.TREASURE_GOD)
			{
				amount -= 1;
				self.AddRecord(RecordKind.Item, itemId, 1);
				self.GiveBonus(CommonConfig.GodRegionBoxGuarantees[0], CommonConfig.GodRegionBoxGuarantees[1], logFrom);
			}
			return amount;
		}

		#endregion

		#region 星神

		/// <summary>
		/// 升星（通过星象）
		/// </summary>
		///<param name="starId"></param>
		/// <returns></returns>
		public static int TryUpgradeStarByStar(this Player self, int starId)
		{
			var config = ZodiacConfigCategory.Instance.Get(starId);
			// Upgrades every skill star of the star's job, not only starId.
			return self.TryUpgradeStarByPictrue(config.Job);
		}

		/// <summary>
		/// 升星（通过星象）
		/// </summary>
		/// <returns></returns>
		public static int TryUpgradeStarByPictrue(this Player self, UnitJob job)
		{
			int effectAmount = 0;

			List<ZodiacConfig> configs = ZodiacConfigCategory.Instance.GetJobAttrs(job);
			foreach (var config in configs)
			{
				if (config.Type == ZodiacType.SkillStar)
				{
					int oldLv = self.Zodiac.GetLevel(config.Id);
					if (oldLv < config.MaxLv)
					{
						// Levels rise one step at a time while the next level's CheckAttrTask
						// passes. The first failure stops this star, and the outer loop moves on
						// to the next config.
						for (int i = oldLv; i < config.MaxLv; i++)
						{
							//获取下一等级属性
							var tempConfig = ZodiacAttrConfigCategory.Instance.GetConfig(config.Group, i + 1);
							if (!tempConfig.CheckAttrTask(self, config.Job))
							{
								break;
							}

							// Counts single level steps across all stars. For example, one star
							// rising from 2 to 5 adds 3.
							effectAmount++; //星神T升级

							//升级星神
							self.Zodiac.SetLevel(config.Id, tempConfig.Level);
							self.AddExtraMessage(CustomConst.RefreshSkillStar, config.Id);
						}
					}
				}
			}
			return effectAmount;
		}
		#endregion

		#region 玩家数据

		/// <summary>
		/// 添加新单位Iid
		/// </summary>
		/// <param name="iid"></param>
		/// <param name="isFirst"></param>
		public static void AddNewUnitIId(this Player self, long iid, bool isFirst)
		{
			// With isFirst, the list is restarted and holds only this iid. Otherwise iid is
			// appended, repeats included, and the whole list is written back.
			var array = GetNewUnitList(self);
			if(array == null)
				array = new List<long>();
			if (isFirst)
				array.Clear();
			array.Add(iid);
			self.Other.Set(CustomConst.NewUnitList, array);
		}

		/// <summary>
		/// 获取新单位列表
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static List<long> GetNewUnitList(this Player self)
		{
			return self.Other.QueryLongList(CustomConst.NewUnitList);
		}

		/// <summary>
		/// 添加战斗信息
		/// </summary>
		/// <param name="self"></param>
		public static void AddBattle(this Player self, BattleType battleType, long seed, TeamType teamType = TeamType.Main,
													bool tactics = true, DData teamDb = null)
		{
			int type = (int)battleType;
			// When no team data is passed, the stored team of teamType is used. Either way
			// FillBattleTeamDb runs on it before it is saved.
			if (teamDb == null)
			{
				teamDb = self.GetTeamDb(teamType);
			}
			self.FillBattleTeamDb(teamDb, type);
			self.Other.SetLong(s_BattleSeed.Get(type), seed);
			self.Other.SetData(s_BattleTeam.Get(type), teamDb);
			// tactics defaults to true here, so the profile's tactics list is saved unless the
			// caller passes false.
			if (tactics)
			{
				self.Other.Set(s_BattleTactics.Get(type), self.Profile.GetTacticsList());
			}
		}

		public static void AddBattleTeam(this Player self, BattleType battleType, BattleCamp battleCamp, TeamType teamType, bool isWave = true)
		{
			var teamDb = self.GetBattleTeamDb(teamType, (int)battleType);
			if (teamDb == null)
			{
				Log.Error($"尝试添加空的队伍: {battleType}  {battleCamp}");
				return;
			}
			// The stored team is wrapped in a new DData under the key "team" before being
			// appended.
			AddBattleTeam(self, battleType, battleCamp, new DData("team", teamDb), isWave);
		}

		public static void AddBattleTeam(this Player self, BattleType battleType, BattleCamp battleCamp, DData teamDb, bool isWave = true)
		{
			int type = (int)battleType;
			if (teamDb == null)
			{
				Log.Error($"尝试添加空的队伍: {battleType}  {battleCamp}");
				return;
			}
			// The teams container is created and stored in Other when it does not exist yet.
			var teams = self.GetBattleTeams(battleType);
			if (teams == null)
			{
				teams = new DData();
				self.Other.SetData(s_BattleTeams.Get(type), teams);
			}
			int maxTeams = 0;
			string key;
			string prefix;
			// Player entries use the prefix team with the counter maxteam, and enemy entries use
			// eteam with maxeteam. Wave mode puts w in front of the prefix and uses the wave
			// counter instead.
			if (battleCamp == BattleCamp.Player)
			{
				key = isWave ? "maxwave" : "maxteam";
				prefix = "team";
			}
			else
			{
				key = isWave ? "maxewave" : "maxeteam";
				prefix = "eteam";
			}
			if (isWave)
			{
				prefix = "w" + prefix;
			}

			// maxwave/maxteam: 初始个数为2.  为防止用户编辑2个以上的队伍，防篡改效验
			if (!teams.ContainsKey(key))
			{
				teams.SetInt(key, 2);
			}
			else
			{
				teams.AddInt(key, 1);
			}
			maxTeams = teams.QueryInt(key);
			teams.SetData($"{prefix}{maxTeams}", teamDb);
		}

		/// <summary>
		/// 添加战斗信息（攻城战、攻城战、决斗场）
		/// </summary>
		/// <param name="self"></param>
		/// <param name="battleType"></param>
		/// <param name="seed"></param>
		/// <param name="enemy"></param>
		public static void AddBattle(this Player self, BattleType battleType, long seed, DData enemy)
		{
			int type = (int)battleType;
			// Only the seed and enemy are stored. Team and tactics entries are left as they are.
			self.Other.SetLong(s_BattleSeed.Get(type), seed);
			self.Other.SetData(s_BattleEnemy.Get(type), enemy);
		}
		
		public static void AddBattleFills(this Player self, BattleType battleType, DData data)
		{
			int type = (int)battleType;
			// Null or empty data removes any earlier fills instead of storing an empty entry.
			if (data == null || data.Count <= 0)
			{
				self.Other.Remove(s_BattleFills.Get(type));
				return;
			}
			self.Other.SetData(s_BattleFills.Get(type), data);
		}
		
		public static void AddBattleInherit(this Player self, BattleType battleType, DData date)
		{
			int type = (int)battleType;
			self.Other.SetData(s_BattleInherit.Get(type), date);
		}
		
		public static DData GetBattleInherit(this Player self, BattleType battleType)
		{
			return self.Other.QueryData(s_BattleInherit.Get((int)battleType));
		}
		
		public static void AddBattleLog(this Player self, BattleType battleType, DData logDb)
		{
			int type = (int)battleType;
			self.Other.Set(s_BattleDb.Get(type), logDb);
		}

		public static void AddBattleTeam(this Player self, BattleType battleType, TeamType teamType, bool tactics = false)
		{
			int type = (int)battleType;
			// Unlike the first AddBattle, this stores the team as GetBattleTeamDb returns it,
			// without FillBattleTeamDb, and saves tactics only on request.
			DData teamDb = self.GetBattleTeamDb(teamType, type);
			self.Other.SetData(s_BattleTeam.Get(type), teamDb);
			if (tactics)
			{
				self.Other.Set(s_BattleTactics.Get(type), self.Profile.GetTacticsList());
			}
		}
		public static void AddBattleHook(this Player self, BattleType battleType)
		{
			int type = (int)battleType;
			// The hook is a flag stored as 1. CheckBattleHook treats any positive value as set.
			self.Other.SetInt(s_BattleHook.Get(type), 1);
		}

		public static void AddBattleHookResult(this Player self, BattleType battleType, DData data)
		{
			int type = (int)battleType;
			self.Other.SetData(s_BattleHookResult.Get(type), data);
		}

		public static long GetBattleSeed(this Player self, BattleType battleType)
		{
			return self.Other.QueryLong(s_BattleSeed.Get((int)battleType));
		}
		public static DData GetBattleTeam(this Player self, BattleType battleType)
		{
			return self.Other.QueryData(s_BattleTeam.Get((int)battleType));
		}

		public static DData GetBattleDb(this Player self, BattleType battleType)
		{
			return self.Other.QueryData(s_BattleDb.Get((int)battleType));
		}

		public static DData GetBattleEnemy(this Player self, BattleType battleType)
		{
			return self.Other.QueryData(s_BattleEnemy.Get((int)battleType));
		}

		public static DData GetBattleTeams(this Player self, BattleType battleType)
		{
			return self.Other.QueryData(s_BattleTeams.Get((int)battleType));
		}

		public static DData GetBattleFills(this Player self, BattleType battleType)
		{
			return self.Other.QueryData(s_BattleFills.Get((int)battleType));
		}

		public static List<bool> GetBattleTactics(this Player self, BattleType battleType)
		{
			return self.Other.QueryBooleanList(s_BattleTactics.Get((int)battleType));
		}

		public static bool CheckBattleHook(this Player self, BattleType battleType)
		{
			int type = (int)battleType;
			return self.Other.QueryInt(s_BattleHook.Get(type)) > 0;
		}

		public static DData GetBattleHookResult(this Player self, BattleType battleType)
		{
			int type = (int)battleType;
			return self.Other.QueryData(s_BattleHookResult.Get(type));
		}

		public static void RemoveBattleTeams(this Player self, BattleType battleType)
		{
			self.Other.Remove(s_BattleTeams.Get((int)battleType));
		}

		/// <summary>
		/// Deletes every per-type entry that the methods above write, so a new battle of this type
		/// starts empty. Secret-map battles also drop their trigger position and layer keys.
		/// </summary>
		public static void RemoveBattle(this Player self, BattleType battleType)
		{
			int type = (int)battleType;
			self.Other.Remove(s_BattleSeed.Get(type));
			self.Other.Remove(s_BattleTeam.Get(type));
			self.Other.Remove(s_BattleEnemy.Get(type));
			self.Other.Remove(s_BattleTactics.Get(type));
			self.Other.Remove(s_BattleHook.Get(type));
			self.Other.Remove(s_BattleHookResult.Get(type));
			self.Other.Remove(s_BattleDb.Get(type));
			self.Other.Remove(s_BattleInherit.Get(type));
			self.Other.Remove(s_BattleTeams.Get(type));
			self.Other.Remove(s_BattleFills.Get(type));
			if (battleType == BattleType.SecretMap)
			{ 
				self.Other.Remove("SecretMapBattleTriggerPos");
				self.Other.Remove("SecretMapBattleLayer");
			}
		}
		/// <summary>
		/// Both CommonError overloads clear this type's battle data first, so a failed request does
		/// not leave it set.
		/// </summary>
		public static DData CommonError(this Player self, BattleType battleType, string msg)
		{
			self.RemoveBattle(battleType);
			return ResponseUtil.CommonError(msg);
		}

		public static DData CommonError(this Player self, BattleType battleType, DData data)
		{
			self.RemoveBattle(battleType);
			return data;
		}

		#endregion
		#region 通知

		public static void SetNotification(this Player self, int type, int time)
		{
			if (!self.CheckPushNotificationSave(type))
			{
				return;
			}
			// The hash is chosen by notification type, the field is the player's Guid and the
			// value is the time as a string. Coroutine starts the write without awaiting it.
			Redis.USER.SafeSetHashAsync(RedisConst.PUSH_KEY(PushNotificationKey, type), self.Guid, time.ToString()).Coroutine();
		}

		public static void SetNotificationIfNotExists(this Player self, int type, int time)
		{
			if (!self.CheckPushNotificationSave(type))
			{
				return;
			}
			// Writes only when the field is absent, so a time stored earlier is kept.
			Redis.USER.SetHashIfNotExistsAsync(RedisConst.PUSH_KEY(PushNotificationKey, type), self.Guid, time.ToString()).Coroutine();
		}

		public static void RemoveNotification(this Player self, int type)
		{
			// Removal does not check CheckPushNotificationSave, so it runs even when saving is
			// switched off.
			Redis.USER.RemoveHashAsync(RedisConst.PUSH_KEY(PushNotificationKey, type), self.Guid).Coroutine();
		}

		public static void UpdatePushNotification(this Player self)
		{
			// UpdateLegionPush is async void, so this method can return before that legion lookup
			// finishes.
			self.UpdateExploreBonusPush();
			self.UpdateDiceMapPush();
			self.UpdateDiamondPush();
			self.UpdateFishingPush();
			self.UpdateLegionPush();
			self.UpdateLegionCupPush();
			self.UpdateZoneDanPush();
			self.UpdateRelic();
		}

		public static void UpdateExploreBonusPush(this Player self)
		{
			// A locked function returns without touching any stored push. Only unlocked functions
			// set or remove theirs.
			if (!self.IsUnlock(FunctionUnlockIdConst.Explore))
			{
				return;
			}
			if (self.CheckPushNotificationSave(9))
			{
				int maxTime = self.GetExploreMaxTime();
				int balanceValue = self.ExploreInfo.BalanceValue;
				// For example, maxTime 28800 and BalanceValue 8000 schedule the push at Now +
				// 20800.
				int time = DateMgr.Game.Now + maxTime - balanceValue;
				self.SetNotification(9, time);
			}
			else
			{
				self.RemoveNotification(9);
			}
		}

		public static void UpdateDiceMapPush(this Player self)
		{
			if (!self.IsUnlock(FunctionUnlockIdConst.DiceMap))
			{
				return;
			}
			if (self.CheckPushNotificationSave(8))
			{
				var nowHour = DateMgr.Game.GetHourOfDay();
				int time = 0;
				// After hour 12 the push targets the next day's start. At hour 12 or earlier it
				// targets the day start plus 12 hours.
				if (nowHour > 12)
				{
					time = DateMgr.Game.GetDayStartTime() + 24 * 60 * 60;
				}
				else
				{
					time = DateMgr.Game.GetDayStartTime() + 12 * 60 * 60;
				}
				self.SetNotification(8, time);
			}
			else
			{
				self.RemoveNotification(8);
			}
		}

		public static void UpdateDiamondPush(this Player self)
		{
			if (!self.IsUnlock(FunctionUnlockIdConst.DiamondFree))
			{
				return;
			}
			if (self.CheckPushNotificationSave(PushNotificationNodeConst.Diamond))
			{
				// Time 0 together with the if-not-exists write marks the entry without replacing a
				// time that is already stored.
				self.SetNotificationIfNotExists(PushNotificationNodeConst.Diamond, 0);
			}
			else
			{
				self.RemoveNotification(PushNotificationNodeConst.Diamond);
			}
		}

		public static void UpdateFishingPush(this Player self)
		{
			if (!self.IsUnlock(FunctionUnlockIdConst.Fishing))
			{
				return;
			}

			if (self.CheckPushNotificationSave(PushNotificationNodeConst.Fish))
			{
				var config = FishLevelConfigCategory.Instance.Get(self.FishingInfo.FishingLevel);
				if (config != null)
				{
					var max = config.BaitCount;
					long nowCount = self.GetItemNum(ResConst.FISH_BAIT);
					// Each missing bait adds 7200 to BalanceTime. For example, max 10 with 7 held
					// gives BalanceTime + 21600. A time that is not after now falls through to
					// removal.
					var time = self.FishingInfo.BalanceTime + (max - nowCount) * 7200;
					if (time > DateMgr.Game.Now)
					{
						self.SetNotification(PushNotificationNodeConst.Fish, System.Convert.ToInt32(time));
						return;
					}
				}
			}
			self.RemoveNotification(PushNotificationNodeConst.Fish);
		}

		public static async void UpdateLegionPush(this Player self)
		{
			// Nothing is done while Legion is locked or once LanderBoard is unlocked.
			if (!self.IsUnlock(FunctionUnlockIdConst.Legion) || self.IsUnlock(FunctionUnlockIdConst.LanderBoard))
			{
				return;
			}

			if (self.CheckPushNotificationSave(PushNotificationNodeConst.ZoneBattle) && self.Legion.IsJoin
				&& SingleComponent<LegionWarComponent>.Instance.IsValid(0))
			{
				// The push is kept only when the player's legion resolves in the zone lookup.
				// Every other case falls through to removal.
				if (await SingleComponent<LegionComponent>.Instance.GetZoneLegionAsync(self.Legion.Guid) != null)
				{
					self.SetNotificationIfNotExists(PushNotificationNodeConst.ZoneBattle, 0);
					return;
				}
			}
			self.RemoveNotification(PushNotificationNodeConst.ZoneBattle);
		}

		public static void UpdateLegionCupPush(this Player self)
		{
			if (!self.IsUnlock(142))
			{
				return;
			}

			if (self.CheckPushNotificationSave(PushNotificationNodeConst.LegionCup) && self.Legion.IsJoin
				&& DateMgr.Game.Now >= App.OpenDayTime + 777600)
			{
				self.SetNotificationIfNotExists(PushNotificationNodeConst.LegionCup, 0);
			}
			else
			{
				self.RemoveNotification(PushNotificationNodeConst.LegionCup);
			}
		}

		public static void UpdateZoneDanPush(this Player self)
		{
			if (!self.IsUnlock(FunctionUnlockIdConst.ZoneDan))
			{
				return;
			}

			if (self.CheckPushNotificationSave(PushNotificationNodeConst.ZoneDan))
			{
				DateMgr.Game.GetDayOfWeek();
				// The push is set only while CanJoin is true. Otherwise it is removed.
				if (self.Role.ZoneCup.CanJoin)
				{
					self.SetNotificationIfNotExists(PushNotificationNodeConst.ZoneDan, 0);
					return;
				}
			}
			self.RemoveNotification(PushNotificationNodeConst.ZoneDan);
		}

		#endregion
	}
}
