/*
 * Extension methods on Role, plus a few on Player, ChargeData, DailyData and the role object and
 * container interfaces, that apply changes to a player's state: granting and spending currencies,
 * items, units, equipment and cosmetics, opening boxes, keeping records and task progress, looking
 * up themes, computing paid buffs, and rolling over daily, weekly and monthly data. Grants come in
 * through GiveBonus or AddItemByClassId, which choose a handler by the config table that holds the
 * class id. Handlers change the stored data, add a Rewards entry unless the magic type is
 * MagicType.Undo, queue client refresh messages with AddExtraMessage, and write a log line. Items
 * that do not fit in the bag go to the overflow bag, and SendBonus mails the whole bonus instead
 * when CheckBonus finds too little space. Ranking and power updates are only flagged dirty during
 * a request; EndProcess flushes those flags and then writes the queued extras, update data,
 * rewards, power and artifact messages into the result.
 */
#define ENABLE_TDANALYTICS

using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Holds no state of its own apart from the constants and mail strings below; every method
	/// reads or writes the Role, Player or container passed in, so calls on different roles do not
	/// affect each other through this class.
	/// </summary>
	public static class RoleExtension
	{
		/// <summary>
		/// A daily-task record value packs two things: the bonus-claimed flag at bit
		/// DAILY_TASK_BONUS_BIT, and a progress field of DAILY_TASK_PROG_BITS bits that starts one
		/// bit above it.
		/// </summary>
		private const int DAILY_TASK_PROG_BITS = 16;
		/// <summary>
		/// Largest progress the 16-bit field can hold: (1 &lt;&lt; 16) - 1 = 65535.
		/// AddDailyTaskProg clamps to this value so progress never runs past the field width.
		/// </summary>
		private const int MAX_DAILY_TASK_PROG = (1 << DAILY_TASK_PROG_BITS) - 1;
		private const int DAILY_TASK_BONUS_BIT = 0;

		/// <summary>
		/// Weekly tasks use the same layout as daily tasks, with a bonus flag at bit
		/// WEEK_TASK_BONUS_BIT and a 16-bit progress field starting one bit higher, kept in the
		/// WeeklyRecord store.
		/// </summary>
		private const int WEEK_TASK_PROG_BITS = 16;
		private const int MAX_WEEK_TASK_PROG = (1 << WEEK_TASK_PROG_BITS) - 1;
		private const int WEEK_TASK_BONUS_BIT = 0;

		/// <summary>
		/// Side effects run only if unit.SetQuality accepts the change. A false return leaves the
		/// max-quality record, unlock check, world tree and log untouched. isCheck is passed
		/// straight to SetQuality.
		/// </summary>
		public static void SetUnitQuality(this Role role, UnitEns unit, int quality, bool isCheck = true)
		{
			// Read before SetQuality so the log line can show the quality change from old to new.
			var oldQuality = unit.Quality;
			if (unit.SetQuality(quality, isCheck) == false)
				return;

			// UnitQualityMax holds the highest quality any unit of this role has reached. It only
			// grows here, and each rise starts the HeroQuality unlock check as a coroutine that is
			// not awaited.
			int maxQuality = role.GetRecord(RecordKey.UnitQualityMax);
			if (quality.IsQualityGreater(maxQuality))
			{
				role.SetRecord(RecordKey.UnitQualityMax, quality, null);
				SingleComponent<UnlockHelper>.Instance.DoUnlock(role.Player, (int)UnlockType.HeroQuality).Coroutine();
			}
			// Passes unit.Quality as read after SetQuality, not the requested value, so the world
			// tree sees whatever quality the unit actually stored.
			role.Profile.AddWorldTreeUnitUpQuality(unit.Config(), unit.Quality);
			LogUtil.UnitQualityUp(role.Player, unit, oldQuality);
		}

		/// <summary>
		/// Moves a unit one step up, using the quality that CollectionUtil lists after the current
		/// one, then goes through SetUnitQuality with its default checks, so every record, unlock
		/// and log side effect applies.
		/// </summary>
		public static void AddUnitQuality(this Role role, UnitEns unit)
		{
			var quality = SingleComponent<CollectionUtil>.Instance.GetNextHeroQuality(unit.Quality);
			role.SetUnitQuality(unit, quality);
		}

		/// <summary>
		/// True when ResonanceInfo lists the unit instance iid in its resonance set.
		/// </summary>
		public static bool IsResonate(this Role self, long iid) => self.ResonanceInfo.CheckUnit(iid);

		/// <summary>
		/// 重新计算共鸣阶级
		/// </summary>
		public static void RefreshResonateLevel(this Role self, bool unlockMax = true)
		{
			// Recompute happens only while Resonance is unlocked and Freedom is not. Once Freedom
			// unlocks, this method returns without touching the resonance level.
			if (!self.IsUnlock(UnlockKind.Resonance))
				return;

			if (self.IsUnlock(UnlockKind.Freedom))
				return;

			// The level before the refresh is kept so the log call can show the change; the
			// refresh itself is done inside ResonanceInfo.RefreshHeroResonance.
			var beforeLevel = self.ResonanceInfo.UnitLevel;
			self.ResonanceInfo.RefreshHeroResonance(unlockMax);
			TA.LogResonanceUnitLevel(self.Player, self.ResonanceInfo.UnitLevel, beforeLevel, self.ResonanceInfo.UnitLevel);
		}

		/// <summary>
		/// Changes the resonance cap. Nothing happens unless SetResonateLevel reports a change. The
		/// client gets an ExtraResonanceInfo message only when TryRefreshResonateUnits reports that
		/// the resonating units changed, but the level log is written for every accepted change.
		/// </summary>
		public static void SetResonateMaxLevel(this Role self, int level, int step)
		{
			var beforeLevel = self.ResonanceInfo.UnitLevel;
			if (self.ResonanceInfo.SetResonateLevel(level, step) == true)
			{
				if (self.ResonanceInfo.TryRefreshResonateUnits())
				{
					self.AddExtraMessage(ExtraMessageType.ExtraResonanceInfo);
				}
				// Log
				TA.LogResonanceUnitLevel(self.Player, self.ResonanceInfo.UnitLevel, beforeLevel, self.ResonanceInfo.UnitLevel);
			}
		}

		#region Cache&Extra Messages

		/// <summary>
		/// Queues a RefreshObject extra message carrying the key and a data snapshot; the public
		/// overload and SendChanged get that snapshot from GetReadOnlyData.
		/// </summary>
		private static void SendRefreshObject(this Role role, string key, DData data)
		{
			role.AddExtraMessage(ExtraMessageType.RefreshObject, key, data);
		}

		/// <summary>
		/// Looks up the role object by key; for an unknown key no message is sent.
		/// </summary>
		public static void SendRefreshObject(this Role role, string key)
		{
			var obj = role.GetDObject<IRoleObject>(key);
			if (obj != null)
				role.SendRefreshObject(key, obj.GetReadOnlyData());
		}

		/// <summary>
		/// Sends the object's whole current data through its owning role (Domain), keyed by the
		/// object's DataKey.
		/// </summary>
		public static void SendChanged(this IRoleObject self)
		{
			self.Domain.SendRefreshObject(self.DataKey, self.GetReadOnlyData());
		}

		private static void SendRefreshContainer(this Role role, string key, DData data, bool whole)
		{
			role.AddExtraMessage(ExtraMessageType.RefreshContainer, key, data);
		}

		/// <summary>
		/// Full container refresh: sends the read-only data of the whole container, or nothing if
		/// no container has that key.
		/// </summary>
		public static void SendRefreshContainer(this Role role, string key)
		{
			var obj = role.GetDContainer<IRoleContainer>(key);
			if (obj != null)
				role.SendRefreshContainer(key, obj.GetReadOnlyData(), true);
		}

		/// <summary>
		/// Single-entry refresh: sends a DData pairing the index with that entry's current data. If
		/// the entry no longer exists, the null-conditional yields null, so a removed entry goes to
		/// the client with a null value.
		/// </summary>
		public static void SendChanged(this IRoleContainer self, string index)
		{
			var currValue = self.Query(index)?.GetReadOnlyData();
			self.Domain.SendRefreshContainer(self.DataKey, new DData(index, currValue), false);
		}

		#endregion

		/// <summary>
		/// Adds activity progress by numeric id; an id the role has no activity for is silently
		/// ignored.
		/// </summary>
		public static void AddActivityProgValue(this Role role, int id, int value)
		{
			var act = role.GetActivity(id);
			if (act == null)
				return;

			act.AddProgressValue(value);
		}

		#region 道具发放与封装

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static void FlushBagMail(this Role role)
		{
			// Passes the role to the shared MailComponent, which runs FlushBagMail for it.
			SingleEntity<MailComponent>.Instance.FlushBagMail(role);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static DData ExportBonus(this Role role)
		{
			// Returns the exported Rewards batch collected by the AddReward calls during this
			// request.
			return role.Rewards.Export();
		}

		/// <summary>
		/// Writes _bonus only when Rewards holds entries, so a response with no grants has no
		/// _bonus key at all.
		/// </summary>
		public static void ExportBonus(this Role role, DData result)
		{
			if (role.Rewards.Count > 0)
				result.Set("_bonus", role.ExportBonus());
		}

		/// <summary>
		/// Only raises the stored maximum. A lower or equal power is ignored. A raise sets dirty
		/// flag 1, which DoFlushDirtyAction later uses to update the power rankings.
		/// </summary>
		public static void SetMaxPower(this Role self, long power)
		{
			if (power > self.MaxPower)
			{
				self.Figure.MaxPower = power;
				self.SetActionDirty(1);
			}
		}

		/// <summary>
		/// An explicit positive power wins. Otherwise any pending DirtyPower is sent and then reset
		/// to 0, so each dirty value reaches the client once. With power 0 and no dirty value,
		/// _power is not written.
		/// </summary>
		public static void ExportPower(this Role role, DData result, long power = 0)
		{
			if (power > 0)
			{
				result.Set("_power", power);
			}
			else if (role.DirtyPower > 0)
			{
				result.Set("_power", role.DirtyPower);
				role.DirtyPower = 0;
			}
		}

		/// <summary>
		/// The AddReward overloads only add to the Rewards batch that EndProcess exports; they
		/// never change stored state. MagicType.Undo suppresses the entry. Other values are passed
		/// through as a tag: this file uses 4 for overflow-bag and mailed grants, 5 for duplicate
		/// collections and chips, and 8 for converted dress items.
		/// </summary>
		public static void AddReward(this Role role, ItemType type, long num, int magicType = 0)
		{
			if (magicType != MagicType.Undo)
				role.Rewards.Add(type, num, magicType);
		}

		public static void AddReward(this Role role, BonusInfo info, int magicType = 0)
		{
			if (magicType != MagicType.Undo)
				role.Rewards.Add(info, magicType);
		}

		public static void AddReward(this Role role, int classId, long num, int magicType = 0)
		{
			if (magicType != MagicType.Undo)
				role.Rewards.Add(classId, num, magicType);
		}

		public static void AddReward(this Role role, long iid, int classId, long num, int magicType = 0)
		{
			if (magicType != MagicType.Undo)
				role.Rewards.Add(iid, classId, num, magicType);
		}

		/// <summary>
		/// Sends the collected artifact trigger messages as an array and then clears the list, so
		/// each message goes out in one response only.
		/// </summary>
		public static void ExportArtMsg(this Role role, DData result)
		{
			if (role.ArtifactTriggers.Count > 0)
			{
				result.Set("_artifact", role.ArtifactTriggers.ToArray());
				role.ArtifactTriggers.Clear();
			}
		}

		/// <summary>
		/// Adds a message only if the list does not hold it yet; a message added twice in one
		/// request is sent once.
		/// </summary>
		public static void AddArtifactMsg(this Role role, string msg)
		{
			if (!role.ArtifactTriggers.Contains(msg))
				role.ArtifactTriggers.Add(msg);
		}

		/// <summary>
		/// Positive values only. The order is: balance, reward entry, refresh message, then a log
		/// that records the new balance. A zero or negative value does nothing.
		/// </summary>
		public static void AddVoucher(this Role role, long value, string logFrom, int magicType = 0)
		{
			if (value > 0)
			{
				role.Charge.Voucher += value;
				role.AddReward(ItemType.Voucher, value, magicType);
				role.AddExtraMessage(ExtraMessageType.RefreshVoucher);
				LogUtil.LogVoucher(role, role.Charge.Voucher, value, logFrom, true);
			}
		}

		/// <summary>
		/// Fake money is credited as voucher. Unless VER.UseVoucherAsCash is set, it also grants
		/// adventure exp equal to ChargeConfig.GetVipExp(value) cast to int, with the same log
		/// source and magic type.
		/// </summary>
		public static void AddFakeMoney(this Role role, long value, string logFrom, int magicType = 0)
		{
			if (value > 0)
			{
				role.AddVoucher(value, logFrom, magicType);
				if (!VER.UseVoucherAsCash)
					role.AddAdventureExp((int)ChargeConfig.GetVipExp(value), logFrom, magicType);
			}
		}

		/// <summary>
		/// Adventure exp is cumulative. The exp is never subtracted on level-up; each level's
		/// config Exp is a total threshold.
		/// </summary>
		public static void AddAdventureExp(this Role role, int value, string logFrom, int magicType = 0)
		{
			if (value > 0)
			{
				// Roles in review-hide mode get nothing: no exp, no level-up and no reward entry.
				if (role.Player.IsInReviewHide)
					return;

				var charge = role.Charge;
				charge.Exp += value;
				var level = charge.Level;
				// A role already at the highest configured level still gains exp but skips the
				// level check.
				if (level < AdventureConfigCategory.Instance.MaxId)
				{
					var exp = charge.Exp;
					var config = AdventureConfigCategory.Instance.Get(level + 1);
					// Climbs while the total reaches the next level's threshold. Example: level 3
					// with total exp 500 after adding, level 4 needing 300 and level 5 needing
					// 600, ends at level 4. RefreshAdventureAttr runs once for each level crossed.
					while (config != null)
					{
						if (exp < config.Exp)
							break;
						level++;
						role.RefreshAdventureAttr(config, false);
						config = AdventureConfigCategory.Instance.Get(level + 1);
					}

					// SetVipLevel, with its attribute refresh, messages and unlock check, runs
					// only if at least one level was gained.
					if (level != charge.Level)
						SetVipLevel(role, level, exp);
				}
				// The reward entry uses class id 1019, the same id PreAddItem sends here, so
				// granting item 1019 through AddItem lands in this method.
				role.AddReward(1019, value, magicType);
			}
		}

		/// <summary>
		/// Writes level and exp together, then refreshes VIP attributes, tells the client about the
		/// new adventure level and the changed VIP profit source, and starts the AdventureLv unlock
		/// check as a coroutine that is not awaited.
		/// </summary>
		public static void SetVipLevel(this Role role, int level, int exp)
		{
			// Set charge
			role.Charge.Level = level;
			role.Charge.Exp = exp;

			role.CultivateData.RefreshVIPAttr();
			role.AddExtraMessage(ExtraMessageType.RefreshAdventureLevel);
			role.AddExtraMessage(ExtraMessageType.ProfitRefresh, (long)AttrOrigin.Type.VIP);
			SingleComponent<UnlockHelper>.Instance.DoUnlock(role.Player, (int)UnlockType.AdventureLv).Coroutine();
		}

		/// <summary>
		/// Spends voucher without checking the balance; CheckVoucher is the matching test
		/// (non-negative value no larger than the balance). VoucherTimes counts calls, not units
		/// spent.
		/// </summary>
		public static void UseVoucher(this Role role, long value, string logFrom)
		{
			if (value > 0)
			{
				role.Charge.Voucher -= value;
				role.Charge.VoucherTimes++;
				role.AddExtraMessage(ExtraMessageType.RefreshVoucher);
				LogUtil.LogVoucher(role, role.Charge.Voucher, value, logFrom, false);
			}
		}

		/// <summary>
		/// Besides the balance, SerProfile.GainDiamond keeps a running total of diamonds gained;
		/// UseDiamond keeps the matching UseDiamond total.
		/// </summary>
		public static void AddDiamond(this Role role, long value, string logFrom, int magicType = 0)
		{
			if (value > 0)
			{
				role.Profile.Diamond += value;
				role.AddReward(ItemType.Diamond, value, magicType);
				role.AddExtraMessage(ExtraMessageType.RefreshDiamond);
				role.SerProfile.GainDiamond += value;
				LogUtil.LogDiamond(role, role.Profile.Diamond, value, logFrom, true);
			}
		}

		/// <summary>
		/// Takes an int amount. Like the other Use methods it does no balance check; CheckDiamond
		/// or CheckCost test first.
		/// </summary>
		public static void UseDiamond(this Role role, int value, string logFrom)
		{
			if (value > 0)
			{
				role.Profile.Diamond -= value;
				role.AddExtraMessage(ExtraMessageType.RefreshDiamond);
				role.SerProfile.UseDiamond += value;
				LogUtil.LogDiamond(role, role.Profile.Diamond, value, logFrom, false);
			}
		}

		/// <summary>
		/// Gold is added with checked arithmetic. On overflow the error is logged and gold is
		/// clamped to long.MaxValue. Example: Gold = long.MaxValue - 5 plus 10 ends at
		/// long.MaxValue, while the reward entry and log still report the full 10.
		/// </summary>
		public static void AddGold(this Role role, long value, string logFrom, int magicType = 0)
		{
			if (value > 0)
			{
				try
				{
					role.Profile.Gold = checked(role.Profile.Gold + value);
				}
				catch (System.OverflowException ex)
				{
					role.LogError($"金币溢出 {role.Profile.Gold},{value}\n{ex}");
					role.Profile.Gold = long.MaxValue;
				}
				role.AddReward(ItemType.Gold, value, magicType);
				// The refresh message carries the magic type as well.
				role.AddExtraMessage(ExtraMessageType.RefreshGold, magicType);
				LogUtil.LogGold(role, role.Profile.Gold, value, logFrom, true);
			}
		}

		/// <summary>
		/// Uses its own RefreshUseGold message type, not the RefreshGold type used by AddGold.
		/// </summary>
		public static void UseGold(this Role role, long value, string logFrom)
		{
			if (value > 0)
			{
				role.Profile.Gold -= value;
				role.AddExtraMessage(ExtraMessageType.RefreshUseGold);
				LogUtil.LogGold(role, role.Profile.Gold, value, logFrom, false);
			}
		}

		/// <summary>
		/// Same overflow handling as AddGold: checked addition, with an error log and a clamp to
		/// long.MaxValue on overflow.
		/// </summary>
		public static void AddUnitExp(this Role role, long value, string logFrom, int magicType = 0)
		{
			if (value > 0)
			{
				try
				{
					role.Profile.UnitExp = checked(role.Profile.UnitExp + value);
				}
				catch (System.OverflowException ex)
				{
					role.LogError($"英雄经验溢出 {role.Profile.UnitExp},{value}\n{ex}");
					role.Profile.UnitExp = long.MaxValue;
				}
				role.AddReward(ItemType.UnitExp, value, magicType);
				role.AddExtraMessage(ExtraMessageType.RefreshUnitExp);
				LogUtil.LogUnitExp(role, role.Profile.UnitExp, value, logFrom, true);
			}
		}

		public static void UseUnitExp(this Role role, long value, string logFrom)
		{
			if (value > 0)
			{
				role.Profile.UnitExp -= value;
				role.AddExtraMessage(ExtraMessageType.RefreshUnitExp);
				LogUtil.LogUnitExp(role, role.Profile.UnitExp, value, logFrom, false);
			}
		}

		/// <summary>
		/// Player exp goes through Player.InternalAddExp, which handles the actual gain; this
		/// method only adds the reward entry and writes no log.
		/// </summary>
		public static void AddExp(this Role role, long value, string logFrom, int magicType = 0)
		{
			if (value > 0)
			{
				role.Player.InternalAddExp(value);
				role.AddReward(ItemType.Exp, value, magicType);
			}
		}

		/// <summary>
		/// Only the first copy of a relic the role does not own yet becomes a relic entity. All
		/// further copies turn into item 1034. Example: amount 3 of an unowned relic gives 1 relic
		/// and 2 of item 1034; if it is already owned, all 3 become item 1034.
		/// </summary>
		public static void AddRelic(this Role role, int classId, int amount, string logFrom, int magicType = 0)
		{
			if (amount <= 0) return;
			if (RelicConfigCategory.Instance.Get(classId) == null) { Log.Error($"Bad {nameof(RelicConfig)} of {classId}"); return; }

			// A new relic calls UpdateFigure right after creation and runs the HolyItem unlock
			// check.
			if (!role.HasRelic(classId))
			{
				amount -= 1;
				var ens = role.Relics.New(classId.ToString(), new DData()) as RelicEns;
				ens.UpdateFigure();
				role.AddReward(classId, 1, magicType);

				role.DoUnlock(UnlockKind.HolyItem);

				// log
				LogUtil.LogRelic(role, classId, 1, 1, logFrom);
				TA.LogRelicGain(ens);
			}
			if (amount > 0)
			{
				role.AddItemByClassId(1034, amount, logFrom, magicType);
			}
		}

		/// <summary>
		/// Returns true only when this call creates the collection entry; duplicates are turned
		/// into pieces and the call returns false.
		/// </summary>
		public static bool AddCollection(this Role role, int classId, int amount, string logFrom, int magicType = 0)
		{
			if (amount <= 0) return false;
			var config = CollectionConfigCategory.Instance.Get(classId);
			if (config == null) { Log.Error($"Bad artifact of {classId}"); return false; }

			// In review-hidden cases the class id is swapped for config.ReviewReplace, or for
			// 20085 when that is unset. The quality and piece rates below still come from the
			// original config.
			if (SingleComponent<CollageHelper>.Instance.HideInReview(role.Player, classId))
				classId = config.ReviewReplace > 0 ? config.ReviewReplace : 20085;

			bool result = false;

			// The first copy creates the entry and counts as one of the amount, so the rest go on
			// to the duplicate branch.
			if (!role.Collections.Contains(classId))
			{
				result = true;

				amount -= 1;
				var data = new DData();
				role.Collections.New(classId.ToString(), data);
				role.AddReward(classId, 1, magicType);

				// Log
				LogUtil.LogArtifact(role, classId, 1, 1, logFrom);
			}

			// Duplicates become pieces. The piece item id comes from ItemHelper.GetPieceId, and
			// the count is amount × CommonConfig.ArtifactPiece[quality]. Example: 2 duplicates
			// with a rate of 10 give 20 pieces.
			if (amount > 0)
			{
				var artifact = role.Collections.Get(classId);

				// 获取成长表
				var growConfig = CollectionGrowConfigCategory.Instance.Get(config.Quality);

				classId = ItemHelper.GetPieceId(classId);

				if (magicType != MagicType.Undo)
				{
					// The reward entry records the duplicate count under the collection id with
					// tag 5. The piece grant is then made with Undo so it does not show up as a
					// second entry.
					role.Rewards.Add(artifact.ID, amount, 5);
					amount *= CommonConfig.ArtifactPiece[config.Quality];
					AddItem(role, classId, amount, logFrom, MagicType.Undo);
				}
				else
				{
					// 兼容首充礼包，或者其他不读表的逻辑，修改部分竟点外背包英雄碎片获取逻辑
					amount *= CommonConfig.ArtifactPiece[config.Quality];
					AddItem(role, classId, amount, logFrom, magicType);
				}

				// 满级后，自动分解开启
				if (logFrom == "遗迹抽奖" && artifact.Star >= growConfig.MaxStar && role.CollectionStele.AutoDecompose)
				{
					var cfg = CollectionConfigCategory.Instance.Get(artifact.ID);
					// With auto-decompose on and the collection already at max star, pieces from
					// the "遗迹抽奖" source are spent right away, and config.DItemNum × piece count of
					// config.DItem is given instead. Example: 20 pieces with DItemNum 5 give 100.
					CostItem(role, classId, amount, "收藏品自动分解");
					GiveBonus(role, config.DItem, config.DItemNum * amount, "收藏品分解", MagicType.Undo);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true for every valid grant, whether a new throne is created or an owned one
		/// turns into pieces; it returns false only for a non-positive amount or an unknown id.
		/// </summary>
		public static bool AddThrone(this Role role, int classId, int amount, string logFrom, int magicType = 0)
		{
			if (amount <= 0) return false;

			var config = ThroneConfigCategory.Instance.Get(classId);
			if (config == null) { Log.Error($"Bad Throne of {classId}"); return false; }

			bool result = false;

			// A new throne is created once. It triggers a refresh of task 1078 when its quality is
			// at least Pink, logs whether it came from synthesis, and adds 1 to the GetThrone task
			// record.
			if (!role.Thrones.Contains(classId))
			{
				result = true;

				amount -= 1;
				var data = new DData();
				var throneEns = role.Thrones.New(classId.ToString(), data) as ThroneEns;

				role.AddReward(classId, 1, magicType);

				var qualityCfg = ThroneConfigCategory.Instance.Get(classId);
				if (qualityCfg != null)
				{
					if (qualityCfg.Quality.IsQualityGreaterOrEqual(Quality.Pink))
						role.RefreshTaskProg(1078);
				}
				TA.LogThroneGain(throneEns, "契物合成" == logFrom);
				role.AddTaskRecord((int)TaskType.GetThrone, 1);
			}
			else
			{
				// 获得契物转换后的碎片 人物成长升星材料
				var compose_num = ThroneStarConfigCategory.Instance.GetComposeNum(config.Quality);
				// For a throne already owned, the whole amount turns into its piece item at
				// ThroneStarConfig's compose number per copy. Example: 2 copies with compose
				// number 30 give 60 pieces.
				GiveBonus(role, ItemHelper.GetPieceId(classId), amount * compose_num, logFrom, magicType);

				result = true;
				amount = 0;
			}

			// When a throne that was not owned arrives with amount above one, only the first copy
			// is created. The remainder is reported with Log.Error and not granted.
			if (amount > 0)
			{
				Log.Error($"Repeat addition Throne of {classId} : {amount}");
			}
			return result;
		}

		/// <summary>
		/// Returns false when amount is not positive, when the unit id is unknown, or when the
		/// requested quality exceeds the unit's configured maximum. Note that AddItemByClassId and
		/// GiveBonus forward seed into the quality parameter.
		/// </summary>
		public static bool AddUnit(this Role role, int classId, int amount, string logFrom, int magicType = 0, int quality = 0, int ensType = 0, bool noRecord = false, int level = 0, int rollbackRecord = 0)
		{
			if (amount <= 0) return false;

			var config = UnitConfigCategory.Instance.Get(classId);
			if (config == null)
				return false;

			if (UnitQualityConfigCategory.Instance.GetExceedMaxQuality(classId, quality))
			{
				Log.Error($"获取单位失败: {classId}，设置品质{quality}");
				return false;
			}

			// Component units stack through AddPart, and success there means a non-zero IID came
			// back.
			if (config.IsComponent)
				return role.AddPart(classId, logFrom, quality, amount, magicType, ensType) != 0;

			// Quality is raised to at least the unit's configured quality, so 0 means default.
			if (quality.IsQualitySmaller(config.Quality))
				quality = config.Quality;

			// Each copy is its own entity with a fresh IID.
			for (int i = 0; i < amount; i++)
			{
				var data = new DData();
				long iid = role.BuildIID();
				data.Set("UnitId", classId);
				// "Q" is stored only when the quality differs from the config default; "t", "lv"
				// and "p5" are written only when positive, so a default unit stores just its
				// UnitId.
				if (quality != config.Quality)
				{
					data.Set("Q", quality);
				}
				if (ensType > 0)
				{
					data.SetInt("t", ensType);
				}
				if (level > 0)
				{
					data.SetInt("lv", level);
				}
				if (rollbackRecord > 0)
				{
					data.SetInt("p5", rollbackRecord);
				}
				var unit = role.UnitContainer.New(ETModel.RadixHelper.UID(iid), data) as UnitEns;
				// GainUnit's first-gain, resonance and record bookkeeping runs only for units
				// whose IsNormal check passes.
				if (unit.IsNormal())
					role.GainUnit(classId, quality, 1, noRecord);

				role.AddReward(iid, classId, 1, magicType);
				// Only the first unit of the batch is passed with true to AddNewUnitIId.
				role.Player.AddNewUnitIId(unit.IID, i == 0);
				LogUtil.LogUnit(role, unit, role.UnitContainer.GetCount(classId), 1, logFrom, true, (int)UnitFromType.Gain);
			}

			// One RefreshUnit message is sent for the whole batch, after the loop.
			role.AddExtraMessage(ExtraMessageType.RefreshUnit);
			return true;
		}

		/// <summary>
		/// Adds a stackable unit part and returns the IID of the stack, or 0 on failure. classId
		/// may be a unit id or an item id that ItemConfig maps to a unit. The reward entry keeps
		/// the original classId.
		/// </summary>
		public static long AddPart(this Role role, int classId, string logFrom, int quality, int amount, int magicType = 0, int ensType = 0, bool upDataPower = false)
		{
			int unitId = classId;
			var config = UnitConfigCategory.Instance.Get(classId);
			if (config == null)
			{
				var itemCfg = ItemConfigCategory.Instance.Get(classId);
				config = itemCfg?.GetUnitConfig();
				if (config == null)
					return 0;

				unitId = config.Id;
			}
			// The quality limit check uses the resolved unit id, not the item id.
			if (UnitQualityConfigCategory.Instance.GetExceedMaxQuality(unitId, quality))
			{
				Log.Error($"获取单位失败: {unitId}，设置品质{quality}");
				return 0;
			}

			if (quality.IsQualitySmaller(config.Quality))
				quality = config.Quality;

			// Parts stack by unit id and quality. An existing stack only grows by amount, and the
			// new-entity steps below are skipped, including the upDataPower attribute refresh.
			var unit = role.UnitContainer.GetPart(unitId, quality);
			if (unit != null)
			{
				unit.Num += amount;
				if (unit.IsNormal())
					role.GainUnit(unitId, quality, amount);

				role.AddReward(unit.IID, classId, amount, magicType);
				LogUtil.LogUnit(role, unit, unit.Num, amount, logFrom, true, (int)UnitFromType.Gain);
				role.AddRecord(RecordKey.PartUnitGain, quality, amount);
				role.RefreshTaskProg((int)TaskType.CheckPart);

				role.AddExtraMessage(ExtraMessageType.RefreshUnit);
				return unit.IID;
			}

			var data = new DData();
			// First part of this unit and quality: a new entity with Num set to the amount.
			long iid = role.BuildIID();
			data.Set("UnitId", unitId);
			if (quality != config.Quality)
			{
				data.Set("Q", quality);
			}
			if (ensType > 0)
			{
				data.SetInt("t", ensType);
			}
			// Army parts store the role's current level as "lv".
			if (config.UnitType == UnitType.Army)
			{
				data.SetInt("lv", role.Level);
			}
			var ens = role.UnitContainer.New(ETModel.RadixHelper.UID(iid), data) as UnitEns;
			ens.Num = amount;
			// When this quality is above the value in record 1507 for the unit, the new entity
			// replaces that unit id in every team slot that holds it. A slot number of 0 is
			// skipped.
			var qualityRecord = role.GetRecord(1507, unitId);
			if (quality.GetQualityDelta(qualityRecord) > 0)
			{
				foreach (TeamEns teamEns in role.Player.TeamContainer.Values)
				{
					if (teamEns.HasUnitId(unitId))
					{
						int slot = teamEns.GetSlotByUnitId(unitId);
						if (slot != 0)
						{
							teamEns.UnitUp(slot, ens);
						}
					}
				}
			}
			if (ens.IsNormal())
				role.GainUnit(unitId, quality, amount);

			role.AddReward(iid, classId, amount, magicType);
			LogUtil.LogUnit(role, ens, ens.Num, amount, logFrom, true, (int)UnitFromType.Gain);
			role.AddRecord(RecordKey.PartUnitGain, quality, amount);
			role.RefreshTaskProg((int)TaskType.CheckPart);

			role.AddExtraMessage(ExtraMessageType.RefreshUnit);
			// The part attribute refresh and the Part profit message happen only on request, and
			// only when a new entity was created.
			if (upDataPower)
			{
				role.CultivateData.RefreshPartAddtionAttr();
				role.AddExtraMessage(ExtraMessageType.ProfitRefresh, (long)AttrOrigin.Type.Part);
			}
			return iid;
		}

		/// <summary>
		/// Creates units in the SpecialUnit container. iid receives the IID of the last unit
		/// created. Non-hero units are limited to one and refused when UnitContainer already has
		/// that class. Unlike AddUnit, this method makes no GainUnit call and sends no refresh
		/// message.
		/// </summary>
		public static bool AddSpecialUnit(this Role role, ref long iid, int classId, int amount, string logFrom, int ensType, int magicType = 0, int quality = 0)
		{
			if (amount <= 0) return false;

			var config = UnitConfigCategory.Instance.Get(classId);
			if (config == null) return false;
			// For a non-hero unit, amount is forced to 1 whatever was requested.
			if (!config.IsHero)
			{
				if (role.UnitContainer.HasUnit(classId))
					return false;

				amount = 1;
			}

			if (quality.IsQualitySmaller(config.Quality))
				quality = config.Quality;

			for (int i = 0; i < amount; i++)
			{
				var data = new DData();
				iid = role.BuildIID();
				data.Set("UnitId", classId);
				if (quality != config.Quality)
				{
					data.Set("Q", quality);
				}
				if (ensType > 0)
				{
					data.SetInt("t", ensType);
				}
				var unit = role.SpecialUnit.New(ETModel.RadixHelper.UID(iid), data) as UnitEns;
				role.AddReward(iid, classId, 1, magicType);
				LogUtil.LogSpecialUnit(role, unit, role.SpecialUnit.GetCount(classId), 1, logFrom, true);
			}

			return true;

		}

		/// <summary>
		/// The unit config must exist, since it is used without a null check. GainNewUnit and
		/// AfterRefreshUnitQuality run on every call; quality 0 falls back to the config quality.
		/// </summary>
		public static void GainUnit(this Role role, int classId, int quality = 0, int num = 1, bool noRecord = false)
		{
			var config = UnitConfigCategory.Instance.Get(classId);
			role.Player.GainNewUnit(config);
			role.Player.AfterRefreshUnitQuality(config, quality > 0 ? quality : config.Quality, noRecord);

			// Resonance is recomputed only for Orange-or-better units and only once the resonance
			// unit level is above 1.
			if (config.Quality.IsQualityGreaterOrEqual(Quality.Orange) && role.ResonanceInfo.UnitLevel > 1)
				role.RefreshResonateLevel();

			{
				// A unit that has a head icon unlocks it on gain, once.
				var id = FigureItemConfigCategory.Instance.GetUnitIcon(classId);
				if (id > 0 && !role.Profile.HasHeadIcon(id))
				{
					role.Profile.SetGotHeadIcon(id);
				}
			}

			// First-gain effects (gift pack push and world tree entry) trigger while no UnitGain
			// record exists. With noRecord the record is never written, so a later call can
			// trigger them again.
			if (!role.HasRecord(RecordKey.UnitGain, classId))
			{
				GiftPackComponentSystem.TryPushHeroGain(SingleComponent<GiftPackComponent>.Instance, role, classId);
				if (!noRecord)
					PlayerProfileSystem.AddWorldTreeFirstUnit(role.Profile, config);
			}

			if (!noRecord)
				role.AddRecord(RecordKey.UnitGain, classId, num);
		}

		/// <summary>
		/// Turns a unit into dismissal rewards instead of keeping it. It is counted as gained
		/// through GainUnit, but no entity is created. Item 1017, dust and unit exp amounts come
		/// from UnitDismissConfig. A missing config makes the call do nothing.
		/// </summary>
		public static void AutoDimissUnit(this Role role, int unitId, int quality, string logFrom)
		{
			// The dismissal config key is AccumeralUpgrade's enum value plus the unit's quality.
			var data = UnitDismissConfigCategory.Instance.Get((int)UnitDismissConvertType.AccumeralUpgrade + quality);
			if (data != null)
			{
				role.GainUnit(unitId, 0, 1);
				role.GiveBonus(1017, data.DismissCoin, logFrom);
				role.GiveBonus(CommonConfig.ConvDust, data.HeroDust, logFrom);
				role.GiveBonus(CommonConfig.ConvUnitExp, data.UnitExp, logFrom);
				TA.LogUnitDismiss(role.Player, unitId);
			}
		}

		/// <summary>
		/// Order matters. The unit leaves teams and home guard first, then rebirth and rollbacks
		/// run, then links, thrones and emblems are cleared, and only then is the entity removed.
		/// After removal resonance is rechecked, and the log records the count left.
		/// </summary>
		public static void RemoveUnit(this Role role, long iid, string logFrom, bool giveBonus = true)
		{
			var unit = role.GetUnit(iid);
			if (unit == null)
				return;

			role.TeamDown(unit);
			role.HomeGuardInfo.DownUnit(unit.IID);

			// Army, Turret and Armor units skip rebirth and the holy item and awaken rollbacks.
			switch (UnitConfigCategory.Instance.GetUnitType(unit.UnitId))
			{
				case UnitType.Army:
				case UnitType.Turret:
				case UnitType.Armor:
					break;
				default:
					{
						role.Player.RebirthUnit(iid, false, true, giveBonus);
						// 处理契物返还
						if (unit.Quality.IsQualityGreaterOrEqual(Quality.Anchor))
						{
							// The holy item is rolled back only when no other copy of the same
							// unit id has equal or higher quality. Example: copies at two
							// qualities, removing the higher one, triggers the rollback; removing
							// the lower one does not.
							bool remove = false;
							System.Collections.Generic.List<long> unitList = role.GetUnitList(unit.UnitId);
							if (unitList.Count <= 1)
							{
								remove = true;
							}
							else
							{
								bool found = false;
								for (int i = 0; i < unitList.Count; i++)
								{
									long otherIid = unitList[i];
									if (otherIid == iid)
										continue;

									UnitEns otherUnit = role.GetUnit(otherIid);

									if (unit.Quality.IsQualitySmallerOrEqual(otherUnit.Quality))
									{
										found = true;
										break;
									}
								}

								remove = !found;
							}
							if (remove)
							{
								role.Player.RollbackHolyItem(unit.UnitId, logFrom);
							}
						}

						// 处理觉醒返还
						if (unit.Quality.IsQualityGreaterOrEqual(Quality.InfernalGold))
						{
							// Units of InfernalGold quality or higher also get their awakening
							// rolled back by IID.
							role.Player.RollbackAwaken(unit.IID);
						}
					}
					break;
			}

			// 处理英勇惩戒返还
			if (unit.Linked > 0)
			{
				// Links are cleared on both sides: the partner unit's reverse field is zeroed
				// before this unit's own field.
				role.GetUnit(unit.Linked).Link = 0;
				unit.Linked = 0;
			}
			if (unit.Link > 0)
			{
				role.GetUnit(unit.Link).Linked = 0;
				unit.Link = 0;
			}

			// Both emblem slots are released along with any throne before the unit entity goes
			// away.
			role.Player.TakeOffThrone(unit.IID);
			role.Player.TakeOffEmblem(unit.EmblemSlot1, unit.IID);
			role.Player.TakeOffEmblem(unit.EmblemSlot2, unit.IID);

			if (unit.IsNormal())
				role.Player.ResonateUnitDown(iid);

			role.AddExtraMessage(ExtraMessageType.RefreshUnit);

			// Removal happens before the resonance check below, so RefreshHeroResonance already
			// sees the container without this unit.
			role.UnitContainer.Remove(ETModel.RadixHelper.UID(iid));

			// 处理被移除的单位是否正在组成共鸣阵容
			if (role.ResonanceInfo.UnitInResonance(iid))
				role.ResonanceInfo.RefreshHeroResonance(true);

			// log
			LogUtil.LogUnit(role, unit, role.UnitContainer.GetCount(unit.UnitId), 1, logFrom, false, 1);
		}

		/// <summary>
		/// Special units only leave teams and the container; none of the rebirth, link, throne,
		/// emblem or resonance cleanup of RemoveUnit applies.
		/// </summary>
		public static void RemoveSpecialUnit(this Role role, long iid, string logFrom)
		{
			var unit = role.SpecialUnit.GetSpecialUnit(iid);
			if (unit == null)
				return;

			role.TeamDown(unit);

			role.SpecialUnit.Remove(ETModel.RadixHelper.UID(iid));

			// log
			LogUtil.LogUnit(role, unit, role.SpecialUnit.GetCount(unit.UnitId), 1, logFrom, false, 1);
		}

		/// <summary>
		/// Artifact chips from the "遗迹抽奖" source, for a collection at max star with auto-decompose
		/// on, are not stored. They become DItemNum × amount of DItem, and the chips are reported
		/// with tag 5. Every other case stores the chips through AddItem.
		/// </summary>
		public static void AddChips(this Role role, int classId, int amount, string logFrom, int magicType = 0)
		{
			if (amount <= 0)
				return;

			var type = ItemConfigCategory.Instance.GetChipType(classId);
			if (type == ChipType.ArtifactChip)
			{
				int Id = ItemHelper.GetPieceItemId(classId);
				var collection = role.Collections.Get(Id);
				if (logFrom == "遗迹抽奖" && collection != null)
				{
					// 获取成长表
					var quality1 = CollectionContainerExtension.GetQuality(collection);
					var growConfig = CollectionGrowConfigCategory.Instance.Get(quality1);
					if (collection.Star >= growConfig.MaxStar && role.CollectionStele.AutoDecompose)
					{
						var config = CollectionConfigCategory.Instance.Get(Id);
						GiveBonus(role, config.DItem, config.DItemNum * amount, "收藏品分解", MagicType.Undo);
						role.Rewards.Add(classId, amount, 5);
						return;
					}
				}
				AddItem(role, classId, amount, logFrom, magicType);
				return;
			}
			AddItem(role, classId, amount, logFrom, magicType);
		}

		/// <summary>
		/// False when the collection is not owned; otherwise compares its star against
		/// CollectionGrowConfig's MaxStar for its quality.
		/// </summary>
		private static bool CheckArtifactFullStar(this Role role, int artifactId)
		{
			var sourceArtifact = role.Collections.Get(artifactId);
			if (sourceArtifact != null)
			{
				var quality = CollectionContainerExtension.GetQuality(sourceArtifact);
				// 获取成长表
				var growConfig = CollectionGrowConfigCategory.Instance.Get(quality);
				return sourceArtifact.Star >= growConfig.MaxStar;
			}
			return false;
		}

        /// <summary>
        /// Maps the item id to its shape id; returns false when that shape is not owned, otherwise
        /// compares its star against the shape config's maximum.
        /// </summary>
        private static bool CheckShapeFullStar(this Role role, int itemId)
        {
            int shapeId = ShapesConfigCategory.Instance.GetShape(itemId);
            var sourceShape = role.ShapeContainer.Get(shapeId);
            if (sourceShape != null)
            {
                var shapeConfig = ShapesConfigCategory.Instance.Get(shapeId);
                return sourceShape.Star >= shapeConfig.GetMaxStar();
            }
            return false;
        }

        /// <summary>
        /// Figure items are granted once each. A duplicate icon, chat frame or permanent head frame
        /// only logs a warning and returns without a reward or log.
        /// </summary>
        public static void AddFigureItem(this Role role, int classId, string logFrom, int magicType = 0, long seed = 0)
		{
			var config = FigureItemConfigCategory.Instance.Get(classId);
			if (config == null)
			{
				Log.Error($"Bad item of {classId} when {nameof(AddFigureItem)}");
				return;
			}

			// Titles (Appellation) are handed over entirely to AddAppellation, which writes its
			// own reward and log, so this method returns before the shared tail.
			switch (config.ChildType)
			{
				case FigureItemType.Icon:
					if (role.Profile.HasHeadIcon(classId))
					{
						Log.Warning($"重复获得头像：{classId}");
						return;
					}
					role.Profile.SetGotHeadIcon(classId);
					TA.LogFigureIconGot(role, classId);
					break;

				case FigureItemType.Head:
					{
						var _config = FigureItemConfigCategory.Instance.Get(classId);
						// A time-limited head frame already owned goes on to SetGotHeadFrame again
						// with the seed as an int; a false return there ends the call without a
						// reward or log.
						if (role.Profile.HasHeadFrame(classId))
						{
							// 非时效的头像框重复不发邮件
							if (_config?.IsTimeLimit() != true)
							{
								Log.Warning($"重复获得头像框：{classId}");
								return;
							}
						}
						if (role.Profile.SetGotHeadFrame(classId, (int)seed))
						{
							TA.LogFigureHeadGot(role, classId);
						}
						else
						{
							return; // 上面处理了邮件相关
						}
					}
					break;

				case FigureItemType.Chat:
					if (role.Profile.HasChatFrame(classId))
					{
						Log.Warning($"重复获得聊天气泡：{classId}");
						return;
					}
					role.Profile.SetGotChatFrame(classId);
					TA.LogFigureChatGot(role, classId);
					break;

				case FigureItemType.Appellation: // 新称号系统
					role.AddAppellation(classId, logFrom, 0, seed);
					return;

				default:
					Log.Error($"Not support of {nameof(FigureItemType)}({config.ChildType})");
					return;
			}

			// Shared tail for icons, frames and chat frames: one reward entry and one item log.
			role.AddReward(classId, 1, magicType);

			// log
			LogUtil.LogItem(role, classId, 1, 1, logFrom);
		}

		/// <summary>
		/// First copy: stores the dress, unlocks its unit icon, refreshes dress attributes and
		/// reports the gain. Duplicate: converts into ConvNum of ConvItem when both are configured,
		/// or logs an error when they are not; either way no second dress is stored.
		/// </summary>
		public static void AddDressItem(this Role role, int classId, string logFrom, int magicType = 0)
		{
			var itemConfig = UnitDressConfigCategory.Instance.Get(classId);
			if (itemConfig == null)
			{
				Log.Error("The prop does not exist");
				return;
			}
			if (role.Profile.GetHaveDress(itemConfig.SaveKey))
			{
				// 转换道具
				if (itemConfig.ConvItem > 0 && itemConfig.ConvNum > 0)
				{
					// 把多余的时装转化成道具
					role.GiveBonus(itemConfig.ConvItem, itemConfig.ConvNum, "转化皮肤", MagicType.Undo);
					// The converted dress is reported under its own id with tag 8, unless Undo is
					// requested. The conversion item itself is granted with Undo.
					if (magicType != MagicType.Undo)
					{
						role.AddReward(classId, 1, 8);
					}
				}
				else
				{
					role.LogError($"already own {nameof(UnitDressConfig)} of {classId}");
				}
				// Duplicates are logged with 2 as the third argument where new dresses use 1.
				LogUtil.LogItem(role, classId, 2, 1, logFrom);
				return;
			}
			role.Profile.AddDress(itemConfig.SaveKey);

			var iconId = FigureItemConfigCategory.Instance.GetUnitIcon(classId);
			if (iconId > 0 && !role.Profile.HasHeadIcon(iconId))
			{
				role.Profile.SetGotHeadIcon(iconId);
			}

			role.CultivateData.RefreshDressAddtionAttr();
			role.AddExtraMessage(ExtraMessageType.ProfitRefresh, (long)AttrOrigin.Type.Dress);
			role.AddReward(classId, 1, magicType);

			// log
			LogUtil.LogItem(role, classId, 1, 1, logFrom);
		}

		/// <summary>
		/// Takes away dress removeKey. Returns false if the role does not own it. If unitid has any
		/// dress equipped, it is cleared and the on-team unit refreshes its look before the
		/// ownership flag is reset and dress attributes are recomputed.
		/// </summary>
		public static bool RecoveryDressItem(this Role role, int removeKey, int unitid)
		{
			if (!role.Profile.GetHaveDress(removeKey))
			{
				Log.Error($"玩家{role.Guid}没有皮肤{removeKey}");
				return false;
			}

			if (role.Profile.GetDress(unitid) != 0)
			{
				role.Profile.SetDress(unitid, 0);
				var teamEns = role.GetTeam();
				if (teamEns != null)
				{
					// 是否上阵
					var ux = teamEns.GetUnitByUnitId(unitid);
					if (ux != null)
						ux.RefreshDress();
				}
			}
			PlayerProfile.HaveDress.Set(role.Profile, removeKey, false);
			role.CultivateData.RefreshDressAddtionAttr();
			role.AddExtraMessage(ExtraMessageType.ProfitRefresh, (long)AttrOrigin.Type.Dress);

			Log.Error($"玩家{role.Guid}回收皮肤{removeKey}成功！！！");
			return true;
		}

		/// <summary>
		/// time comes through as the seed from AddFigureItem. When rec is true, expired titles are
		/// removed first, so an expired copy is treated as a new grant.
		/// </summary>
		public static void AddAppellation(this Role role, int classId, string logFrom, int magicType = 0, long time = 0, bool rec = true)
		{
			var config = FigureItemConfigCategory.Instance.Get(classId);
			if (config == null || config.ChildType != FigureItemType.Appellation)
			{
				Log.Error($"Bad item of {classId} when {nameof(AddAppellation)}");
				return;
			}

			if (rec)
				role.TryRecoveryAppellation();

			// For an owned title: permanent ones are refused with a warning. Function-type ones
			// get TimeLimit - time added when 0 < time < TimeLimit; otherwise the existing title
			// is only reported again.
			var ens = role.Appellation.GetEns(config.Id);
			if (ens != null)
			{
				// 已经有了
				if (!config.IsTimeLimit())
				{
					Log.Warning($"重复获得无现时称号：{classId}");
					return;
				}
				if (config.TimeLimitType == (int)AppellationTimeLimitType.Function)
				{
					if (time < config.TimeLimit && time > 0)
						ens.Time += config.TimeLimit - (int)time;
				}
			}
            else
			{
				// 没有则是没有
				switch (config.TimeLimitType)
				{
					// Non-type titles never expire, so no Time is set.
					case (int)AppellationTimeLimitType.Non:
						ens = role.Appellation.New(classId.ToString(), new DData()) as AppellationEns;
						break;
					case (int)AppellationTimeLimitType.Function:
						// A new Function-type title is refused when time has already used the
						// whole limit. Otherwise it expires at Now + (TimeLimit - time). Example:
						// TimeLimit 86400 with time 3600 gives Now + 82800; time 0 gives the full
						// limit.
						if (time >= config.TimeLimit && config.TimeLimit > 0)
						{
							Log.Error($"Bad item of {classId} when {nameof(AddAppellation)}");
							return;
						}
						ens = role.Appellation.New(classId.ToString(), new DData()) as AppellationEns;
						if (config.TimeLimit > 0)
							ens.Time = DateMgr.Game.Now + (int)(config.TimeLimit - (time > 0 ? time : 0));
						break;
					// Theme titles take their expiry from the config's value for this player. A
					// TimeLimitType not listed here creates no entity but still reaches the
					// message, reward and log below.
					case (int)AppellationTimeLimitType.Theme:
						ens = role.Appellation.New(classId.ToString(), new DData()) as AppellationEns;
						ens.Time = (int)config.GetTimeLimitValue(role.Player);
						break;
				}
			}

			role.AddExtraMessage(ExtraMessageType.UpdateAppellation);
			role.AddReward(classId, 1, magicType);

			// log
			LogUtil.LogItem(role, classId, 1, 1, logFrom);
		}

		//虚拟物品
		public static void AddFakeItem(this Role role, int classId, int amount, string logFrom, int magicType = 0)
		{
			// Fake items exist only as a reward entry; nothing is stored.
			role.AddReward(classId, amount, magicType);
		}

		/// <summary>
		/// Returns how many of the item AddItem should still store. 0 means the grant was fully
		/// handled elsewhere. The routes are checked in order: unusable boxes, item 1019, activity
		/// items, theme items, then week cards.
		/// </summary>
		private static int PreAddItem(this Role role, int classId, int amount, string logFrom, int magicType = 0)
		{
			var itemConfig = ItemConfigCategory.Instance.Get(classId);
			if (itemConfig == null)
			{
				role.LogError($"Bad item({classId}) to add, please check!!!");
				return 0;
			}

			// A box that is not a usable item opens at once for its whole amount; the opened
			// contents are granted instead of the box.
			if(!itemConfig.IsUse && BoxConfigCategory.Instance.Exists(classId))
            {
				role.UseBox(classId, amount, logFrom, out _, magicType);
				return 0;
			}

			if (classId == 1019)
			{
				role.AddAdventureExp(amount, logFrom, magicType);
				return 0;
			}

			if (ActivitiesConfigCategory.Instance.ContainsItem(classId))
			{
				role.AddActivityItem(classId, amount, logFrom, magicType);
				return 0;
			}

			if (ThemesConfigCategory.Instance.ContainsItem(classId))
			{
				role.AddThemeItem(classId, amount, logFrom, magicType);
				return 0;
			}

			if (ThemeWeekCardConfigCategory.Instance.ContainsItem(classId))
			{
				role.AddWeekCard(classId, amount, logFrom, magicType);
				return 0;
			}

			// Legion activity is handled and then falls through, so the item is also stored.
			if (classId == CommonConfig.LegionActive)
			{
				//军团活跃度处理
				role.AddLegionActive(amount, logFrom);
			}
            // ScrollOfFortune is capped at the player's maximum. Example: max 100, holding 90,
            // adding 20 stores only 10. At or above the max the amount becomes zero or negative,
            // and AddItem stops.
            if (classId == CommonConfig.ScrollOfFortune)//新增逻辑处理当前上限
            {
				var num1 = role.Player.GetMaxRewardBoardPoints();
				var num2 = role.GetItemNum(CommonConfig.ScrollOfFortune);

				if ((num2 + amount) > num1)
				{
					amount = num1 - num2;
				}
			}

			return amount;
		}

		/// <summary>
		/// Stores a plain item. Review-hidden items are dropped without any trace. Stackable items
		/// (Limit &gt; 0) fill partial stacks, then new stacks one bag slot each, and anything left
		/// goes to the overflow bag. Non-stackable items keep one entry per class.
		/// </summary>
		public static void AddItem(this Role role, int classId, int amount, string logFrom, int magicType = 0)
		{
			if (amount <= 0)
				return;

			//新增条件可发，但背包及宝箱看不见
			if(SingleComponent<ItemHelper>.Instance.HideInReview(role.Player, classId))
            {                
				return;
			}

			var itemConfig = ItemConfigCategory.Instance.Get(classId);
			if (itemConfig == null)
			{
				role.LogError($"Bad item({classId}) to add, please check!!!");
				return;
			}

			// PreAddItem may reroute the grant and return 0, or trim the amount, as with the
			// ScrollOfFortune cap.
			amount = role.PreAddItem(classId, amount, logFrom, magicType);

			if (amount <= 0) return;

			int actual = 0;
			if (itemConfig.Limit > 0)
			{
				var limit = itemConfig.Limit;
				var count = amount;
				// Fills partial stacks first. Example: limit 99, stacks of 95 and 99, adding 210:
				// the first stack takes 4, the second is full, and 206 remain.
				var list = role.Items.FindByClassId(classId, false);
				if (list != null)
				{
					foreach (var item in list)
					{
						if (item.Amount < limit)
						{
							var add = System.Math.Min(count, limit - item.Amount);
							count -= add;
							item.Amount += add;
							role.AddExtraMessage(ExtraMessageType.RefreshItem, item.IID);
						}

						if (count <= 0) break;
					}
				}

				if (count > 0)
				{
					// Each new stack takes one slot. NoSpace items get unlimited slots. Continuing
					// the example with 2 free slots: two stacks of 99 are made and 8 go to
					// overflow.
					var space = itemConfig.NoSpace ? int.MaxValue : GameConstant.MAX_BAG_LIMIT - role.GetUsedSpace();
					while (space > 0)
					{
						var add = System.Math.Min(count, limit);
						role.Items.Add(role.BuildGUID(), new DData("ClassId", classId, "num", add));
						--space;
						count -= add;

						if (count <= 0) break;
					}

					if (count > 0)
						role.AddToOverflowBag(classId, count, magicType);
				}

				// Only the stored part counts (202 in the example); the overflow part was already
				// reported by AddToOverflowBag with tag 4.
				actual = amount - count;
			}
			else
			{
				// Non-stackable items keep a single entry keyed by the class id's UID. A new entry
				// needs a free slot unless the item is NoSpace.
				var item = role.GetItem(classId);
				if (item != null)
				{
					item.Amount += amount;
					role.AddExtraMessage(ExtraMessageType.RefreshItem, item.IID);
					actual = amount;
				}
				else if (!itemConfig.NoSpace && role.GetUsedSpace() >= GameConstant.MAX_BAG_LIMIT)
				{
					role.AddToOverflowBag(classId, amount, magicType);
				}
				else
				{
					role.Items.Add(ETModel.RadixHelper.UID(classId), new DData("ClassId", classId, "num", amount));
					actual = amount;
				}
			}

			// Nothing stored means no reward entry and no log here.
			if (actual > 0)
			{
				role.AddReward(classId, actual, magicType);
				LogUtil.LogItem(role, classId, role.GetItemNum(classId), actual, logFrom);
			}
		}

		/// <summary>
		/// Equipment of Gold quality or higher is created one entity per copy, each taking a slot.
		/// Lower qualities stack in one entity per class through AddBagEquip.
		/// </summary>
		public static void AddEquip(this Role role, int classId, int amount, string logFrom, int magicType = 0)
		{
			if (amount <= 0)
				return;

			var itemConfig = ItemConfigCategory.Instance.Get(classId);
			if (itemConfig == null)
			{
				role.LogError($"Bad equip({classId}) to add, please check!!!");
				return;
			}
			// 记录最大值
			if (itemConfig.Quality > role.GetRecord(RecordKey.MaxEquipQuality))
			{
				// Keeps the highest equipment quality ever gained.
				role.SetRecord(RecordKey.MaxEquipQuality, itemConfig.Quality, null);
			}

			// Slots needed: amount for Gold or higher, 1 for a stack. When free space is below
			// that, amount - free copies go one by one to overflow and amount drops to the free
			// space. Example: 5 Gold equips with 3 free slots gives 3 created and 2 in overflow.
			var occupyNum = itemConfig.Quality.IsQualityGreaterOrEqual(Quality.Gold) ? amount : 1;
			var bag = GameConstant.MAX_BAG_LIMIT - role.GetUsedSpace();
			if (bag < occupyNum)
			{
				for (int i = 0, count = amount - bag; i < count; ++i)
				{
					role.AddToOverflowBag(classId, 1, magicType);
				}
				amount = bag;
			}
			if (amount > 0)
			{
				var quality = ItemConfigCategory.Instance.GetItemQuality(classId);
				for (int i = 0; i < amount; i++)
				{

					EquipEns ens;
					if (quality.IsGreaterOrEqual(Quality.Gold))
					{
						long iid = IdGenerater.GenerateId();

						ens = role.Equips.New(RadixHelper.UID(iid), new DData("ClassId", classId, "num", 1, "lv", 1)) as EquipEns;
					}
					else
					{
						ens = role.AddBagEquip(classId);
					}

					// Equipment rewards are reported per piece with the entity's IID.
					if (magicType != MagicType.Undo)
						role.Rewards.Add(ens.IID, ens.ClassId, 1, magicType);

					// The two synthesis sources are logged as Combine; every other source is
					// logged as Gain.
					if (logFrom == "装备合成" || logFrom == "装备一键合成")
					{
						LogUtil.LogEquip(role, ens, role.Equips.GetCount(classId), 1, logFrom, (int)EquipFromType.Combine);
					}
					else
					{
						LogUtil.LogEquip(role, ens, role.Equips.GetCount(classId), 1, logFrom, (int)EquipFromType.Gain);
					}
				}

				// Gold-or-better grants add to the GetEquipGold task record. Every grant adds to
				// the per-quality EquipQualityGain record and refreshes the EquipUp task.
				if (itemConfig.Quality.IsQualityGreaterOrEqual(Quality.Gold))
				{
					role.AddTaskRecord((int)TaskType.GetEquipGold, amount);
				}

				role.AddRecord(RecordKey.EquipQualityGain, itemConfig.Quality, amount);
				role.RefreshTaskProg((int)TaskType.EquipUp);
			}
		}

		/// <summary>
		/// Stacks lower-quality equipment by class id: an existing entry's Amount goes up by one,
		/// otherwise a new entry with num 1 is made. isLock can only set the lock, never clear it.
		/// </summary>
		public static EquipEns AddBagEquip(this Role role, int classId, bool isLock = false)
		{
			var key = RadixHelper.UID(classId);
			EquipEns ens;
			if (role.Equips.Contains(key))
			{

				ens = role.Equips.Get(classId);
                ens.Amount++;
			}
			else
			{
				ens = role.Equips.New(key, new DData("ClassId", classId, "num", 1)) as EquipEns;
			}

			if (isLock)
			{
				ens.Lock = isLock;
			}

			return ens;
		}

		/// <summary>
		/// Rolls the contents of a random item and grants each result through AddItemByClassId, so
		/// results can be units, collections or anything else that dispatcher handles.
		/// </summary>
		public static void AddRandomItem(this Role role, int classId, int amount, string from, int magicType = 0)
		{
			if (amount <= 0)
				return;

			var config = ItemConfigCategory.Instance.Get(classId);
			if (config == null) { role.LogError($"Bad random item({classId}) to add, please check!!!"); return; }
            bool fogWeek = role.IsSlotUnlock(UnlockKind.FogWeek);
            // containCharger is true exactly when the FogWeek slot is not unlocked.
            var randomItems = ItemConfigCategory.Instance.GetRandomItems(config, amount, containCharger: !fogWeek);
            if (randomItems != null)
            {
                foreach (var kv in randomItems)
                {
                    role.AddItemByClassId(kv.Key, kv.Value, from, magicType);
                }
            }
		}

		/// <summary>
		/// With the Shape feature unlocked, a shape not yet unlocked is added, and one AddItemShape
		/// call is made while the reward reports amount. An unlocked shape becomes pieces at the
		/// chip config's compose number per copy. With the feature locked, the item is stored as a
		/// plain item.
		/// </summary>
		public static void AddShape(this Role role, int classId, int amount, string from, int magicType = 0)
		{
			if (role.Player.IsUnlock(UnlockKind.Shape))
			{
				// 检查是否可以兑换成形态
				var shapeConfig = ShapesConfigCategory.Instance.GetConfig(classId);
				if (!role.ShapeContainer.IsShapeUnlock(shapeConfig.Id))
				{
					role.ShapeContainer.AddItemShape(classId);
					role.AddReward(classId, amount, magicType);
				}
				else
				{
					var id = ItemHelper.GetPieceId(classId);
					var quality = (int)ItemConfigCategory.Instance.GetItemQuality(classId);
					var shapeChipConfig = ShapeChipConfigCategory.Instance.Get(quality);
                    if (shapeChipConfig == null)
                    {
						Log.Error($"尝试使用不存在的品质形态: {classId}---{quality}！");
						return;
                    }
					// Example: 2 copies with compose number 20 give 40 pieces of the piece id.
					amount = shapeChipConfig.GetComposeNum() * amount;
					role.AddItem(id, amount, from, magicType);
				}
			}
			else
			{
				role.AddItem(classId, amount, from, magicType);
			}
		}

		/// <summary>
		/// Emblems are added one at a time. The first copy that fails the bag check sends itself
		/// and all remaining copies (amount - i) to overflow together with the seed, and the loop
		/// stops.
		/// </summary>
		public static void AddEmblem(this Role role, long seed, int classId, int amount, string from, int magicType = 0)
		{
			if (amount <= 0)
				return;

			if (ItemConfigCategory.Instance.Get(classId) == null)
			{
				role.LogError($"Bad Emblem({classId}) to add, please check!!!");
				return;
			}

			if (amount > 0)
			{
				for (int i = 0; i < amount; i++)
				{
					if (!role.Player.CheckBagAmount(classId, 1))
					{
						// 纹章加入溢出背包
						role.AddToOverflowBag(seed, classId, (amount - i), magicType);
						break;
					}
					else
					{
						EmblemEns ens = null;
						string logDesc = "纹章";
						var config = EmblemConfigCategory.Instance.GetConfig(classId);
						var emblemType = config.EmblemType;
						switch (emblemType)
						{
							// Card emblems always get a new entity, keyed by the seed when given
							// or by a generated id otherwise, and are generated with index 0.
							case EmblemType.Card:
							{
								string iid = ETModel.RadixHelper.UID(seed > 0 ? seed : ETModel.IdGenerater.GenerateId());
								ens = role.Emblems.New(iid, new DData("ClassId", classId, "num", 1)) as EmblemEns;
								ens.Generate(0, false);
								break;
							}
							case EmblemType.Mark:
							{
								logDesc = "圣痕";
								long iid = 0;
								int metaClassId = 0;
								int skillId = 0;

								// Mark pieces (class id at or above EMBLEMPIECE) are keyed by
								// their own class id.
								if (classId >= GameConstant.EMBLEMPIECE)
								{
									// 碎片
									metaClassId = classId;
									skillId = EmblemEnsExtension.GetSubKey(classId);
									iid = metaClassId;
								}
								else
								{
									// Full marks take their skill from the seed, or a random skill
									// when there is no seed. The entity key is the seed, or the
									// composite of class and skill, so marks with the same class
									// and skill and no seed stack in one entity.
									skillId = seed > 0 ? EmblemEnsExtension.GetSubKey(seed) : EmblemSkillConfigCategory.Instance.GetRandomSkill(0).Id;
									metaClassId = EmblemEnsExtension.BuildKey(classId, skillId); // 显式分流，复合Key
									iid = seed > 0 ? seed : metaClassId; // seed是IID
								}

								// An existing mark entity gains one Amount; a new one gets the
								// skill at the config's SkillLv.
								ens = role.Emblems.Get(iid);
								if (ens == null)
								{
									ens = role.Emblems.New(ETModel.RadixHelper.UID(iid), new DData("ClassId", metaClassId, "num", 1)) as EmblemEns;
									ens.AddSkill(0, skillId, config.SkillLv);
								}
								else
								{
									ens.Amount += 1;
								}
								break;
							}
						}

						if (magicType != MagicType.Undo)
							role.Rewards.Add(ens.IID, ens.ClassId, 1, magicType);

						role.AddRecord(RecordKey.Emblem, ens.ClassId, 1);

						// The log type is picked by whether a seed was given, not by the config's
						// emblem type.
						TA.LogEmblem(role.Player, seed > 0 ? (int)EmblemType.Mark : (int)EmblemType.Card, ens.ClassId, ens.Index, (int)ens.GetQuality(), 0,
							ens.Level, 0, role.Profile.EmblemValue, null,
							ens.GetLogSkills(),
							from, logDesc);
					}
				}
			}
		}

		/// <summary>
		/// Central dispatcher for grants by class id. Config tables are checked in a fixed order
		/// (collection, throne, unit, figure, relic), and the first table that contains the id
		/// decides the handler. Only then is the item config's type used.
		/// </summary>
		private static void AddItemByClassId(this Role role, int classId, int amount, string from, int magicType = 0, long seed = 0)
		{
			if (amount <= 0)
				return;

			if (CollectionConfigCategory.Instance.Contains(classId))
			{
				role.AddCollection(classId, amount, from, magicType);
				return;
			}

			if (ThroneConfigCategory.Instance.Contains(classId))
			{
				role.AddThrone(classId, amount, from, magicType);
				return;
			}

			if (UnitConfigCategory.Instance.Contains(classId))
			{
				role.AddUnit(classId, amount, from, magicType, (int)seed);
				return;
			}

			if (FigureItemConfigCategory.Instance.Contains(classId))
			{
				role.AddFigureItem(classId, from, magicType, seed);
				return;
			}

			if (RelicConfigCategory.Instance.Contains(classId))
			{
				role.AddRelic(classId, amount, from, magicType);
				return;
			}

			// A missing item config counts as ItemType.Item, which falls through to AddItem, and
			// AddItem logs the bad id.
			var itemCfg = ItemConfigCategory.Instance.Get(classId);
			var type = itemCfg != null ? itemCfg.ItemType : ItemType.Item;

			// Hero pieces go to AddPart at the item's configured quality, with the part attribute
			// refresh requested.
			if (ItemType.HeroPiece.Is(type))
			{
				if(itemCfg != null) role.AddPart(classId, from, itemCfg.Quality, amount, magicType, 0, true);
			}
			else if (itemCfg != null && itemCfg.ItemType == ItemType.UnitComponent && itemCfg.ChildType == (int)FigureItemType.Dress)
			{
				role.AddDressItem(classId, from, magicType);
			}
			else if (ItemType.FakeItem.Is(type))
			{
				role.AddFakeItem(classId, amount, from, magicType);
			}
			else if (ItemType.Chips.Is(type))
			{
				role.AddChips(classId, amount, from, magicType);
			}
			else if (ItemType.Shape.Is(type))
			{
				role.AddShape(classId, amount, from, magicType);
			}
			else if (ItemType.Emblem.Is(type))
			{
				// 增加Emblem的类型
				role.AddEmblem(seed, classId, amount, from, magicType);
			}
			else if (ItemType.Diamond.Is(type))
			{
				role.AddDiamond(amount, from, magicType);
			}
			else if (ItemType.Gold.Is(type))
			{
				role.AddGold(amount, from, magicType);
			}
			else if (ItemType.Voucher.Is(type))
			{
				role.AddVoucher(amount, from, magicType);
			}
			else if (ItemType.Exp.Is(type))
			{
				role.AddExp(amount, from, magicType);
			}
			else if (ItemType.UnitExp.Is(type))
			{
				role.AddUnitExp(amount, from, magicType);
			}
			else if (ItemType.Equip.Is(type))
			{
				role.AddEquip(classId, amount, from, magicType);
			}
			else if (ItemType.Random.Is(type) &&
				(itemCfg == null || !itemCfg.IsUse))
			{
				// Random items are opened here only when they are not usable items; usable ones
				// are stored by AddItem so they can be opened later.
				role.AddRandomItem(classId, amount, from, magicType);
			}
			else
			{
				role.AddItem(classId, amount, from, magicType);
			}
		}

		/// <summary>
		/// Plain overflow entries carry IID 0; only emblems pass a seed as the IID.
		/// </summary>
		private static void AddToOverflowBag(this Role role, int classId, int count, int magicType)
		{
			role.AddToOverflowBag(0, classId, count, magicType);
		}

		private static void AddToOverflowBag(this Role role, long iid, int classId, int count, int magicType)
		{
			role.OverflowItems.Add(iid, classId, count);
			// Overflowed grants are reported with tag 4 unless Undo is requested.
			if (magicType != MagicType.Undo)
				role.Rewards.Add(iid, classId, count, 4);
		}

		/// <summary>
		/// Returns true when the bonus was granted directly. When CheckBonus reports a full bag,
		/// the whole bonus is mailed instead, reported with tag 4 and a bag-full notice, and false
		/// is returned. Nothing is ever split between bag and mail.
		/// </summary>
		public static bool SendBonus(this Role role, BonusInfo bonus,
			string title, string content, string from = null, string logFrom = null, int magicType = 0, int channel = 0)
		{
			if (RoleExtension.CheckBonus(role, bonus) != null)
			{
				MailComponentSystem.Post(Mail.Personal.Create(title, content, from).SetAttach(bonus, logFrom, false), role.Guid);
				if (magicType != MagicType.Undo)
				{
					role.AddReward(bonus, 4);
					role.Player.Notice("Mail_BagFull");
				}
				return false;
			}

			role.GiveBonus(bonus, logFrom, magicType);

			return true;
		}

		/// <summary>
		/// List version of SendBonus: one space check over the merged list; a single shortfall
		/// sends every entry by mail.
		/// </summary>
		public static bool SendBonus(this Role role, System.Collections.Generic.IList<BonusInfo> bonus,
			string title, string content, string from = null, string logFrom = null, int magicType = 0, int channel = 0)
		{
			if (RoleExtension.CheckBonus(role, bonus) != null)
			{
				MailComponentSystem.Post(Mail.Personal.Create(title, content, from).SetAttach(bonus, logFrom, false), role.Guid);
				if (magicType != MagicType.Undo)
				{
					foreach (var v in bonus)
						role.AddReward(v, 4);
					role.Player.Notice("Mail_BagFull");
				}
				return false;
			}

			role.GiveBonus(bonus, logFrom, magicType);

			return true;
		}

		/// <summary>
		/// Routes by the bonus's item type and passes its class id, amount and the caller's seed.
		/// </summary>
		public static void GiveBonus(this Role role, BonusInfo bonusInfo, string logFrom, int magicType = 0, long seed = 0)
		{
			GiveBonus(role, bonusInfo.Type, bonusInfo.ClassId, bonusInfo.Amount, logFrom, magicType, seed);
        }

        /// <summary>
        /// A null list grants nothing. Each entry uses its own Seed.
        /// </summary>
        public static void GiveBonus(this Role role, System.Collections.Generic.IList<BonusInfo> bonusInfos, string logFrom, int magicType = 0)
		{
			if (bonusInfos != null)
			{
				foreach (var v in bonusInfos)
				{
					GiveBonus(role, v.Type, v.ClassId, v.Amount, logFrom, magicType, v.Seed);
				}
			}
		}

		/// <summary>
		/// Gold, exp, unit exp and diamond ids keep their long amount. Every other id is narrowed
		/// with Convert.ToInt32, which throws OverflowException outside the int range. Each branch
		/// uses reward.MagicType, not the magicType parameter.
		/// </summary>
		public static void GiveBonus(this Role role, ETModel.RewardInfo reward, string logFrom, int magicType = 0, long seed = 0)
		{
			switch (reward.Id)
			{
				case CommonConfig.ConvGold: role.AddGold(reward.Num, logFrom, reward.MagicType); break;
				case CommonConfig.ConvExp: role.AddExp(reward.Num, logFrom, reward.MagicType); break;
				case CommonConfig.ConvUnitExp: role.AddUnitExp(reward.Num, logFrom, reward.MagicType); break;
				case CommonConfig.ConvDiamond: role.AddDiamond(reward.Num, logFrom, reward.MagicType); break;
				default:
					{
						int amount = System.Convert.ToInt32(reward.Num);
						role.GiveBonus(reward.Id, amount, logFrom, reward.MagicType, seed);
						break;
					}
			}
		}

		/// <summary>
		/// Main rewards are granted before ExtRewards. Each entry uses its own MagicType, and null
		/// or empty maps are skipped.
		/// </summary>
		public static void GiveBonus(this Role role, ETModel.RewardInfos rewards, string logFrom, int magicType = 0)
		{
			if (rewards != null)
			{
				if ((rewards.Rewards?.Count ?? 0) > 0)
				{
					foreach (var v in rewards.Rewards.Values)
					{
						role.GiveBonus(v, logFrom);
					}
				}

				if ((rewards.ExtRewards?.Count ?? 0) > 0)
				{
					foreach (var v in rewards.ExtRewards.Values)
					{
						role.GiveBonus(v, logFrom);
					}
				}
			}
		}

		/// <summary>
		/// Same as AddItemByClassId, but public.
		/// </summary>
		public static void GiveBonus(this Role role, int classId, int amount, string logFrom, int magicType = 0, long seed = 0)
		{
			role.AddItemByClassId(classId, amount, logFrom, magicType, seed);
		}

		/// <summary>
		/// Turns the item type into its class id with ItemType2ID, then uses the typed dispatcher.
		/// </summary>
		public static void GiveBonus(this Role role, ItemType type, int amount, string logFrom, int magicType = 0)
		{
			int classId = ItemConfigCategory.Instance.ItemType2ID(type);
			GiveBonus(role, type, classId, amount, logFrom, magicType);
		}

		/// <summary>
		/// Typed dispatcher: the type chosen by the caller decides the handler, not the config
		/// table lookup that AddItemByClassId does. Types without a case fall back to that lookup.
		/// </summary>
		public static void GiveBonus(this Role role, ItemType type, int classId, int amount, string logFrom, int magicType = 0, long seed = 0)
		{
			switch (type)
			{
                case ItemType.Diamond:
                    role.AddDiamond(amount, logFrom, magicType);
                    break;
                case ItemType.Gold:
                    role.AddGold(amount, logFrom, magicType);
                    break;
                case ItemType.UnitExp:
                    role.AddUnitExp(amount, logFrom, magicType);
                    break;
                case ItemType.Voucher:
                    role.AddVoucher(amount, logFrom, magicType);
                    break;
                case ItemType.Exp:
                    role.AddExp(amount, logFrom, magicType);
                    break;
                case ItemType.Collection:
                    role.AddCollection(classId, amount, logFrom, magicType);
                    break;
                case ItemType.Throne:
                    role.AddThrone(classId, amount, logFrom, magicType);
                    break;
                case ItemType.Unit:
                    role.AddUnit(classId, amount, logFrom, magicType, (int)seed);
                    break;
                case ItemType.Equip:
                    role.AddEquip(classId, amount, logFrom, magicType);
                    break;
                // Unit components that are not dresses, including those with no item config, are
                // treated as figure items; dresses go to AddDressItem. Both ignore amount and
                // grant one.
                case ItemType.UnitComponent:
                    {
                        var cfg = ItemConfigCategory.Instance.Get(classId);
                        if (cfg == null || cfg.ChildType != (int)FigureItemType.Dress)
                        {
                            role.AddFigureItem(classId, logFrom, magicType, seed);
                            return;
                        }
                        else if (cfg.ChildType == (int)FigureItemType.Dress)
                        {
                            role.AddDressItem(classId, logFrom, magicType);
                            return;
                        }
                        break;
                    }
                case ItemType.FakeItem:
                    role.AddFakeItem(classId, amount, logFrom, magicType);
                    break;
                case ItemType.Relic:
                    role.AddRelic(classId, amount, logFrom, magicType);
                    break;
                default:
                    //注意Type与配置型类型统一
                    // 其他统一处理
                    role.AddItemByClassId(classId, amount, logFrom, magicType, seed);
                    break;
			}
		}

		#endregion

		#region 宝箱使用

		/// <summary>
		/// Returns how many boxes were actually opened, which can be fewer than amount when the bag
		/// limit stops random or obtain boxes. rewardDict maps class id to total granted; it is
		/// null for time boxes, a non-positive amount and unknown box types.
		/// </summary>
		public static int UseBox(this Role role, int id, int amount, string logFrom, out Dictionary<int, int> rewardDict, int magicType = 0, bool needUseLimit = false)
		{
			if (amount <= 0)
			{
				rewardDict = null;
				return 0;
			}
			var boxConfig = BoxConfigCategory.Instance.GetConfig(id);
			switch (boxConfig.BoxType)
			{
				case BoxType.Random:
                case BoxType.Random2:
                case BoxType.NewRandom1:
                case BoxType.NewRandom2:
					return role.UseRandomBox(id, amount, logFrom, out rewardDict, magicType, needUseLimit);
                case BoxType.Obtain:
					return role.UseObtainBox(id, amount, logFrom, out rewardDict, magicType, needUseLimit);
                // Time boxes always count as fully opened.
                case BoxType.TimeBox:
                    rewardDict = null;
                    role.UseTimeBox(id, amount, logFrom, magicType);
                    return amount;
                case BoxType.TimeBox2: //内部使用的类型
                    rewardDict = null;
                    role.UseTimeBox(id, amount, logFrom, magicType);
                    return amount;
                default:
                    Log.Error($"宝箱【{id}】使用错误，不存在该类型");
                    rewardDict = null;
                    return 0;

            }
		}

        /// <summary>
        /// Opens random boxes in batches. Each box draws Count items (at least 1) from one weight
        /// list. Batch size grows or shrinks to respect the bag limit and per-item draw limits.
        /// </summary>
        private static int UseRandomBox(this Role role, int id, int amount, string logFrom, out Dictionary<int, int> rewardDict, int magicType = 0, bool needUseLimit = false)
		{
			rewardDict = new Dictionary<int, int>();

			var boxGroupConfig = BoxConfigCategory.Instance.GetConfig(id);
			int count = 1;
			if (boxGroupConfig != null &&
				boxGroupConfig.Count > 0)
			{
				count = boxGroupConfig.Count;
			}
			// The weight list is pooled and must be released on every return path; both exits
			// below release it.
			var weights = Pools.GetList<int>();
			var itemConfigs = boxGroupConfig.GetItems();
			var needRandomLimit = false;
            if (role.DrawInfo.BoxRandomRecord == null)
            {
                role.DrawInfo.BoxRandomRecord = new DData();
            }
            // The first weight pass counts this batch of up to 10 boxes against any active draw
            // limits.
            role.GetRandomBoxWeights(itemConfigs, weights, ref needRandomLimit, true, Math.Min(amount, 10));
			int start = 0;
			var oldBag = 0;
			// Without bag or draw limits, the whole amount opens in one batch of amount × Count
			// draws.
			var step = amount;
			while (start < amount)
			{
				// With the bag limit on, opening stops once the bag is full.
				if (needUseLimit)
				{
					var used = role.GetUsedSpace();
					if (used >= GameConstant.MAX_BAG_LIMIT)
						break;

					if (needRandomLimit)
					{
						step = Math.Min(amount - start, 10);
						oldBag = used;
					}

					// When the bag grew since the last batch, the next batch is sized to the free
					// space. Example: 30 free slots and Count 4 give ceil(30/4) = 8 boxes. When it
					// did not grow, the batch doubles, and is never more than what is left.
					if (oldBag < used)
					{
						step = Math.Min(amount - start, (int)Math.Ceiling((float)(GameConstant.MAX_BAG_LIMIT - used) / (float)count));
						oldBag = used;
					}
					else
					{
						step = Math.Min(amount - start, step * 2);
					}
				}
				else if (needRandomLimit)
				{
					// Draw limits cap every batch at 10 boxes so the weights can be rebuilt
					// between batches.
					step = Math.Min(amount - start, 10);
				}

				// Returns draw index to times drawn for step × Count draws; indexes line up with
				// itemConfigs because the weights were built in the same order.
				var collection = RandomX.I.SelectMulti(weights, step * count);
				if (collection == null)
				{
					role.LogError($"Can't random select box item of {id}");
                    Pools.Release(weights);
					return 0;
				}

				foreach (var kv in collection)
				{
					int individualMagicType = magicType;
					var item = itemConfigs[kv.Key];
					var classId = item.ClassId;
					var amount_ = item.Amount * kv.Value;
					rewardDict.AddValue(classId, amount_);
					role.GiveBonus(classId, amount_, logFrom, individualMagicType, item.Seed);

                    // Drawing a limited item starts its counter at RandomLimit, which zeroes its
                    // weight in the following batches.
                    if (item.RandomLimit != 0)
                    {
                        role.DrawInfo.BoxRandomRecord.SetInt(item.RandomRecordId.ToString(), item.RandomLimit);
                    }
				}

				start += step;
				// Rebuilding after each batch lowers counters by the next batch's size, so a
				// limited item comes back once its counter runs out.
				if (needRandomLimit && start < amount)
				{
					role.GetRandomBoxWeights(itemConfigs, weights, ref needRandomLimit, true, Math.Min(amount - start, 10));
				}
			}

            Pools.Release(weights);
			return start;
		}

		/// <summary>
		/// 计算随机的权重
		/// </summary>
		/// <param name="role"></param>
		/// <param name="items"></param>
		/// <param name="weights"></param>
		/// <param name="needRandomLimit"></param>
		public static void GetRandomBoxWeights(this Role role, List<BoxConfig> items, List<int> weights, ref bool needRandomLimit, bool needRecord, int stepUse)
		{
			// Rebuilds weights to match items one to one, in order. Zero weight: chargers or
			// unknown items while FogWeek is locked, review-hidden items, and limited items whose
			// counter is still positive.
			weights.Clear();
			bool fogWeek = !role.IsSlotUnlock(UnlockKind.FogWeek);
			foreach (var item in items)
			{
				if (fogWeek)
				{
					var itemCfg = ItemConfigCategory.Instance.Get(item.ClassId);

					if (itemCfg == null || itemCfg.UnitType == UnitType.Charger)
                    {
						weights.Add(0);
						continue;
					}
				}

				if (SingleComponent<ItemHelper>.Instance.HideInReview(role.Player, item.ClassId))
				{
					weights.Add(0);
					continue;
				}

                // Any item with a draw limit sets needRandomLimit; the flag is only ever set here,
                // never cleared.
                if (item.RandomLimit != 0)
				{
					var limit = role.DrawInfo.BoxRandomRecord.QueryInt(item.RandomRecordId.ToString(), 0);
					if (!needRandomLimit)
						needRandomLimit = true;

					// A blocked limited item's counter drops by stepUse when needRecord is set.
					// Example: counter 30 with batches of 10 stays blocked for three batches (30,
					// 20, 10) and returns when it reads 0. A counter can go negative and then also
					// counts as free.
					if (limit > 0)
					{
						weights.Add(0);
                        if (!needRecord) continue;
						role.DrawInfo.BoxRandomRecord.SetInt(item.RandomRecordId.ToString(), limit - stepUse);
						// 凑superior运行时使用updateInfo
						role.DrawInfo.BoxRandomRecord = role.DrawInfo.BoxRandomRecord;
						continue;
					}
				}
				weights.Add(item.Weight);
			}
		}

        /// <summary>
        /// Obtain boxes grant every listed item. Each batch gives item.Amount × step × Count of
        /// each. The bag-limit batching is the same as for random boxes, but batch size is divided
        /// by the number of listed items.
        /// </summary>
        private static int UseObtainBox(this Role role, int id, int amount, string logFrom, out Dictionary<int, int> rewardDict, int magicType = 0, bool needUseLimit = false)
		{
			rewardDict = new Dictionary<int, int>();
			var boxGroupConfig = BoxConfigCategory.Instance.GetConfig(id);
			int count = 1;
			if (boxGroupConfig != null &&
				boxGroupConfig.Count > 0)
			{
				count = boxGroupConfig.Count;
			}
			var itemConfigs = boxGroupConfig.GetItems();
			var start = 0;
			var oldBag = 0;
			var step = amount;
			while (start < amount)
			{
				if (needUseLimit)
				{
					var used = role.GetUsedSpace();
					if (used >= GameConstant.MAX_BAG_LIMIT)
						break;

					if (oldBag < used)
					{
						step = Math.Min(amount - start, (int)Math.Ceiling((float)(GameConstant.MAX_BAG_LIMIT - used) / (float)itemConfigs.Count));
						oldBag = used;
					}
					else
					{
						step = Math.Min(amount - start, step * 2);
					}
				}
				foreach (var item in itemConfigs)
				{
					var classId = item.ClassId;
					// Example: an item with Amount 5, a batch of 3 boxes and Count 2 gives 30.
					var amount_ = item.Amount * step * count;
					rewardDict.AddValue(classId, amount_);
					role.GiveBonus(classId, amount_, logFrom, magicType, item.Seed);
				}
				start += step;
			}
			return start;
		}

		/// <summary>
		/// Time boxes turn each known currency id into its time-based box on the player, scaled by
		/// amount. Ids other than the five handled here are ignored.
		/// </summary>
		private static void UseTimeBox(this Role role, int id, int amount, string logFrom, int magicType = 0)
		{
			var box = BoxConfigCategory.Instance.GetConfig(id);
			foreach (var item in box.GetItems())
			{
				var itemId = item.ClassId;
				switch (itemId)
				{
                    case CommonConfig.ConvGold:
                        // Gold boxes tell the player whether this is a TimeBox2 box.
                        role.Player.UseCoinBox(item.Amount * amount, box.BoxType.Is(BoxType.TimeBox2));
                        break;
					case CommonConfig.ConvUnitExp:
						role.Player.UseUnitExpBox(item.Amount * amount);
						break;
					case CommonConfig.ConvDust:
						role.Player.UseDustBox(item.Amount * amount);
						break;
					case CommonConfig.ConvExp:
						role.Player.UseExpBox(item.Amount * amount);
						break;
					case CommonConfig.ConvLegionDraw:
						// Legion draw amounts are multiplied by GameConstant.MINUTE_TO_SECOND and
						// granted under a fixed log source.
						role.Player.GiveBonus(itemId, item.Amount * amount * GameConstant.MINUTE_TO_SECOND, "打开宝箱");
						break;
				}
			}
		}

		#endregion

		/// <summary>
		/// Spends gold, diamond or unit exp through their Use methods and everything else from the
		/// item bag. Non-positive amounts do nothing. Item costs also advance NeedItem theme
		/// progress unless addThemeProg is false.
		/// </summary>
		public static void CostItem(this Role role, int classId, int amount, string logFrom, bool addThemeProg = true)
		{
			if (amount <= 0) return;

			switch (classId)
			{
				case CommonConfig.ConvGold:
					role.UseGold(amount, logFrom);
					break;
				case CommonConfig.ConvDiamond:
					role.UseDiamond(amount, logFrom);
					break;
				case CommonConfig.ConvUnitExp:
					role.UseUnitExp(amount, logFrom);
					break;
				default:
					{
						// The returned shortage is only logged. The theme progress and log still
						// use the full requested amount.
						int lackItem = role.Items.CostItem(classId, amount);
						if (lackItem > 0)
						{
							role.LogError($"使用道具{classId}数量不足，缺{lackItem}个");
						}
						if (addThemeProg)
						{
							role.AddThemeProg((int)ThemeConditionType.NeedItem, amount, classId);
						}
						LogUtil.LogItem(role, classId, role.GetItemNum(classId), amount, logFrom, false);
						break;
					}
			}
		}

		/// <summary>
		/// Removes every copy of a class; the log records 0 remaining and the count removed.
		/// </summary>
		public static void DropItem(this Role role, int classId, string logFrom)
		{
			var count = role.Items.DropItem(classId);
			if (count > 0)
			{
				LogUtil.LogItem(role, classId, 0, count, logFrom, false);
			}
		}

		/// <summary>
		/// Logs only when the entry was actually present and removed.
		/// </summary>
		public static void DropItem(this Role role, ItemEns item, string logFrom)
		{
			if (role.Items.Remove(item.Index) != null)
				LogUtil.LogItem(role, item.ClassId, role.GetItemNum(item.ClassId), item.Amount, logFrom, false);
		}

		public static void CostEquip(this Role role, string index, int amount, string logFrom)
		{
			if (amount <= 0) return;
			role.Equips.CostEquip(RadixHelper.UID(index), amount, logFrom);
		}

		/// <summary>
		/// Spends one bonus by its type. Equipment bonuses are skipped entirely. Diamond, gold and
		/// item amounts are cast to int; voucher keeps the long.
		/// </summary>
		public static void Cost(this Role role, BonusInfo bonus, string logFrom)
		{
			switch (bonus.Type)
			{
				case ItemType.Diamond:
					role.UseDiamond((int)bonus.Amount, logFrom);
					break;
				case ItemType.Gold:
					role.UseGold((int)bonus.Amount, logFrom);
					break;
				case ItemType.Voucher:
					role.UseVoucher(bonus.Amount, logFrom);
					break;
				case ItemType.Equip:
					break;
				default:
					role.CostItem(bonus.ClassId, (int)bonus.Amount, logFrom);
					break;
			}
		}

		public static void Cost(this Role role, System.Collections.Generic.IList<BonusInfo> list, string logFrom)
		{
			foreach (var v in list)
				role.Cost(v, logFrom);
		}

		/// <summary>
		/// items and nums are parallel; nums must be at least as long as items.
		/// </summary>
		public static void Cost(this Role self, int[] items, int[] nums, string logFrom)
		{
			for (int i = 0; i < items.Length; i++)
				self.Cost(items[i], nums[i], logFrom);
		}

		/// <summary>
		/// Gold and diamond go to their Use methods; every other id, unit exp included, goes
		/// through CostItem, which has its own currency cases.
		/// </summary>
		public static void Cost(this Role self, int classId, int amount, string logFrom)
		{
			switch (classId)
			{
				case CommonConfig.ConvGold:
					self.UseGold(amount, logFrom);
					break;
				case CommonConfig.ConvDiamond:
					self.UseDiamond(amount, logFrom);
					break;
				default:
					self.CostItem(classId, amount, logFrom);
					break;
			}
		}

		#region Unlock

		/// <summary>
		/// Changes a single unlock flag and tells the client which id changed.
		/// </summary>
		public static void SetUnlock(this Role role, int id, bool flag = true)
		{
			role.Profile.SetUnlock(id, flag);
			role.AddExtraMessage(ExtraMessageType.RefreshUnlock, id);
		}

		/// <summary>
		/// Writes the flags with 163 passed to SetAllUnlock and queues no client message.
		/// </summary>
		public static void SetAllUnlock(this Role role)
		{
			role.Profile.SetAllUnlock(163);
		}

		#endregion


		/// <summary>
		/// Mail titles are localized once, when the class is first initialized. The content fields
		/// hold the key names and are localized per mail together with the item name key.
		/// </summary>
		private static string Mail_AppellationRecovery = Mail.Localize(nameof(Mail_AppellationRecovery));
		private static string Mail_AppellationRecoveryCont = nameof(Mail_AppellationRecoveryCont);
		private static string Mail_HeadRecovery = Mail.Localize(nameof(Mail_HeadRecovery));
		private static string Mail_HeadRecoveryCont = nameof(Mail_HeadRecoveryCont);

		//收集称号
		public static void TryRecoveryAppellation(this Role role)
		{
			// Removes time-limited titles whose Time is at or before now. Indexes must parse as
			// int. Expired indexes are collected first and removed after the scan, not while
			// container.Values is being enumerated.
			var container = role.Player.Appellation;
			List<string> list = new List<string>();
			foreach (AppellationEns ens in container.Values)
			{
				FigureItemConfig config = FigureItemConfigCategory.Instance.Get(int.Parse(ens.Index));
				if (config != null)
				{
					if (config.IsTimeLimit())
					{
						if (ens.Time - DateMgr.Game.Now <= 0)
						{
							list.Add(ens.Index);
						}
					}
				}
			}

			if (list.Count != 0)
			{
				foreach (string del in list)
				{
					// An expired title that is currently displayed is taken off by resetting Title
					// to 0.
					if (role.Player.Figure.Title.ToString() == del)
					{
						role.Player.Figure.Title = 0;
					}
					container.Remove(del);
					MailComponentSystem.Post(Mail.Personal.Create(Mail_AppellationRecovery,
						Mail.Localize(Mail_AppellationRecoveryCont, "Item_Name_" + del), null).SetImportant(), role.Player.Guid);
				}
				// Attributes are recomputed once after all removals, and only when at least one
				// title expired.
				role.Player.Role.CultivateData.RefreshAppellationAddtionAttr();
				role.Player.AddExtraMessage(ExtraMessageType.ProfitRefresh, (int)AttrOrigin.Type.Title);
			}
		}

		//收集头像
		public static DData TryRecoveryHead(this Role role)
		{
			// LimitedHead maps a frame offset to its expiry time; 0 means no expiry. Returns
			// ResponseUtil.Success when there is no such store, a DData with "num" when frames
			// expired, and an empty DData otherwise.
			DData data = new DData();
			List<string> list = new List<string>();
			DData container = role.Profile.LimitedHead;
			if (container == null)
			{
				return ResponseUtil.Success;
			}
			foreach (var kv in container)
			{
				long time = container.QueryLong(kv.Key, 0);
				if ((DateMgr.Game.Now >= time) && time > 0)
				{
					list.Add(kv.Key);
				}
			}

			if (list.Count != 0)
			{
				foreach (string del in list)
				{
					// The frame id is the key plus ConvHeadFrame. Example: key "5" is frame
					// ConvHeadFrame + 5. An expired frame that is equipped falls back to the base
					// ConvHeadFrame.
					int key = int.Parse(del) + CommonConfig.ConvHeadFrame;
					if (role.Figure.Frame == key)
					{
						role.Figure.Frame = CommonConfig.ConvHeadFrame;
					}

					container.Remove(del);
					// The changed store is written back after each removal, and that frame's
					// ownership flag is cleared.
					role.Profile.LimitedHead = container;
					PlayerProfile.HeadFrameFlags.Set(role.Profile, int.Parse(del), false);
					MailComponentSystem.Post(Mail.Personal.Create(Mail_HeadRecovery,
						Mail.Localize(Mail_HeadRecoveryCont, $"Item_Name_{key}"), null).SetImportant(), role.Guid);
				}

				data.SetInt("num", list.Count);
			}
			return data;
		}

		//预告礼包
		public static void RefreshChainGift(this Role self, int befroreLevel)
		{
			// 根据玩家等级判断是否出现预告礼包
			var chainGiftThemes = ThemesConfigCategory.Instance.GetThemeList((int)ThemeType.ChainGift);
			// After a level-up, starts chain-gift themes whose level condition was crossed in this
			// step. Each theme instance is created first by syncing its handler when missing.
			if (chainGiftThemes == null)
				return;

			// 先激活下一个礼包礼包
			foreach (var chainGiftTheme in chainGiftThemes)
			{
				var mainCfg = chainGiftTheme.Group.Main;
				if (chainGiftTheme.Group.Main.CondType == (int)ThemeConditionType.Level)
				{
					var theme = self.GetTheme(chainGiftTheme.Id);
					// 激活
					if (theme == null)
					{
						// 订阅的内容是当前 enable，从非开放到开放
						ThemeComponentSystem.GetHandler(SingleComponent<ThemeComponent>.Instance, chainGiftTheme.Id).Sync(self);
						theme = self.GetTheme(chainGiftTheme.Id);
						if (theme == null)
							continue;
					}
					// Only thresholds in (before, current] start: before 9, now 11 starts a
					// CondValue of 10 but not 9. EndTime becomes now plus the main config's
					// duration.
					if (self.Level >= mainCfg.CondValue && mainCfg.CondValue > befroreLevel)
					{
						theme.EndTime = DateMgr.Game.GetOffsetTime(DateMgr.Game.Now, mainCfg.Duration, (TimeUnitType)mainCfg.DurationUnit);
					}
				} 
			}
		}

        public static void RefreshHeroBoost(this Role self, int befroreLevel)
        {
            // 根据玩家等级判断是否出现预告礼包
            var chainGiftThemes = ThemesConfigCategory.Instance.GetThemeList((int)ThemeType.HeroBoost);
            // Same as RefreshChainGift for HeroBoost themes, but themes whose main config is not
            // unlocked are skipped, and either of two level conditions may trigger.
            if (chainGiftThemes == null)
                return;

            // 先激活下一个礼包礼包
            foreach (var chainGiftTheme in chainGiftThemes)
            {
                var mainCfg = chainGiftTheme.Group.Main;
                if (mainCfg.CondType == (int)ThemeConditionType.Level || mainCfg.CondType2 == (int)ThemeConditionType.Level)
                {
                    if (!mainCfg.IsUnlock(self)) continue;
                    var theme = self.GetTheme(chainGiftTheme.Id);
                    // 激活
                    if (theme == null)
                    {
                        // 订阅的内容是当前 enable，从非开放到开放
                        ThemeComponentSystem.GetHandler(SingleComponent<ThemeComponent>.Instance, chainGiftTheme.Id).Sync(self);
                        theme = self.GetTheme(chainGiftTheme.Id);
                        if (theme == null)
                            continue;
                    }
                    // The first condition wins; the second is checked only when the first did not
                    // start the theme.
                    if (mainCfg.CondType == (int)ThemeConditionType.Level && self.Level >= mainCfg.CondValue && mainCfg.CondValue > befroreLevel)
                    {
                        theme.EndTime = DateMgr.Game.GetOffsetTime(DateMgr.Game.Now, mainCfg.Duration, (TimeUnitType)mainCfg.DurationUnit);
                    }
                    else if(mainCfg.CondType2 == (int)ThemeConditionType.Level && self.Level >= mainCfg.CondValue2 && mainCfg.CondValue2 > befroreLevel)
                    {
                        theme.EndTime = DateMgr.Game.GetOffsetTime(DateMgr.Game.Now, mainCfg.Duration, (TimeUnitType)mainCfg.DurationUnit);
                    }
                }
            }
        }

        //预告礼包
        public static void RefreshHeroBoostCharge(this Role self, long beforeCharge)
        {
            // 根据玩家等级判断是否出现预告礼包
            var chainGiftThemes = ThemesConfigCategory.Instance.GetThemeList((int)ThemeType.HeroBoost);
            // Charge version of the HeroBoost refresh: a theme starts when total charged crosses a
            // ChargeSum threshold above beforeCharge.
            if (chainGiftThemes == null)
                return;

            // 先激活下一个礼包礼包
            foreach (var chainGiftTheme in chainGiftThemes)
            {
                var mainCfg = chainGiftTheme.Group.Main;
                if (mainCfg.CondType == (int)ThemeConditionType.ChargeSum || mainCfg.CondType2 == (int)ThemeConditionType.ChargeSum)
                {
                    if (!mainCfg.IsUnlock(self)) continue;
                    var theme = self.GetTheme(chainGiftTheme.Id);
                    // 激活
                    if (theme == null)
                    {
                        // 订阅的内容是当前 enable，从非开放到开放
                        ThemeComponentSystem.GetHandler(SingleComponent<ThemeComponent>.Instance, chainGiftTheme.Id).Sync(self);
                        theme = self.GetTheme(chainGiftTheme.Id);
                        if (theme == null)
                            continue;
                    }
                    if (mainCfg.CondType == (int)ThemeConditionType.ChargeSum && self.Charge.TotalCharged >= mainCfg.CondValue && mainCfg.CondValue > beforeCharge)
                    {
                        theme.EndTime = DateMgr.Game.GetOffsetTime(DateMgr.Game.Now, mainCfg.Duration, (TimeUnitType)mainCfg.DurationUnit);
                    }
                    else if (mainCfg.CondType2 == (int)ThemeConditionType.ChargeSum && self.Charge.TotalCharged >= mainCfg.CondValue2 && mainCfg.CondValue2 > beforeCharge)
                    {
                        theme.EndTime = DateMgr.Game.GetOffsetTime(DateMgr.Game.Now, mainCfg.Duration, (TimeUnitType)mainCfg.DurationUnit);
                    }
                }
            }
        }

        public static DData DoDiamondAdvWheel(this Player player)
		{
			// Weights and values are parallel; the chosen index picks the diamond reward.
			var weights = CommonConfig.DiamondAdventureWheelWeght;
			var values = CommonConfig.DiamondAdventureWheelValue;
			var reData = new DData();
			var index = RandomX.I.Select(weights, -1);
			var rewardNum = values[index];
			player.GiveBonus(ItemType.Diamond, 1002, rewardNum, "钻石大冒险");
			player.DiamondAdventure.GetDiamond += rewardNum;
			// Exported after the grant, so the returned bonus includes these diamonds and any
			// other pending rewards.
			var bonus = player.Role.ExportBonus();
			reData.Set("bonus", bonus);
			reData.Set("index", index);
			// The wheel counts as a won battle: the state becomes Victory, the SuccessBattle task
			// advances and a win is logged.
			player.DiamondAdventure.State = (int)DiamondAdventureState.Victory;
			player.DiamondAdventure.AddTaskValue((int)DiamondAdventureTaskType.SuccessBattle, 1);
			TA.LogDiamondAdventureBattle(player, (int)BattleResult.Win, DateMgr.Game.GetWeekStartTime(),
				player.DiamondAdventure.Level, player.DiamondAdventure.InNode - 1, player.DiamondAdventure.InNode, true);
			return reData;
		}

		public static DData DoDiamondAdvBox(this Player player)
		{
			// Same flow as the wheel, but it returns the diamond count instead of the index and
			// does not add task value.
			var weights = CommonConfig.DiamondAdventureBoxWeght;
			var values = CommonConfig.DiamondAdventureBoxValue;
			var reData = new DData();
			var index = RandomX.I.Select(weights, -1);
			var rewardNum = values[index];
			player.GiveBonus(ItemType.Diamond, 1002, rewardNum, "钻石大冒险");
			player.DiamondAdventure.GetDiamond += rewardNum;
			var bonus = player.Role.ExportBonus();
			reData.Set("bonus", bonus);
			reData.Set("num", rewardNum);
			player.DiamondAdventure.State = (int)DiamondAdventureState.Victory;
			TA.LogDiamondAdventureBattle(player, (int)BattleResult.Win, DateMgr.Game.GetWeekStartTime(),
				player.DiamondAdventure.Level, player.DiamondAdventure.InNode - 1, player.DiamondAdventure.InNode, true);
			return reData;
		}

		/// <summary>
		/// Stores PvP power, updates the ladder, and sets dirty flag 10 so the defence team's power
		/// is posted to zones at flush time.
		/// </summary>
		public static void UpdatePvpPower(this Role self, long power)
		{
			self.Figure.PvpPower = power;
			LadderComponent.Instance.UpdatePower(self, power);
			self.SetActionDirty(10);
		}

		/// <summary>
		/// Exceptions are logged and swallowed, so EndProcess still builds its response when a
		/// flush fails.
		/// </summary>
		public static void FlushDirtyAction(this Role role)
		{
			try
			{
				role.Team.FlushDirtyUnit();
				role.DoFlushDirtyAction();
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		/// <summary>
		/// Turns dirty flags into their updates: 1 = power rankings and the lodes unlock check, 2 =
		/// robot ranking, 3 plus 4..9 = per-race hero power, 10 = defence team power, 11 =
		/// deleted-mail notice for connected players.
		/// </summary>
		private static void DoFlushDirtyAction(this Role role)
		{
			// Flag 1 has its own try block, so a failure there does not stop the later flags from
			// being processed.
			if (role.CheckActionDirty(1))
			{
				try
				{
					var rank = role.Figure.MaxPower;
					Api.Rank.TryInsert(role, CommonRankType.Power, rank);
					Api.Rank.TryInsert(role, CommonRankType.MaxPower, rank);
					ThemeComponentSystem.TryInsertRankByType(SingleComponent<ThemeComponent>.Instance, role, 29, rank);
					role.AddExtraMessage(ExtraMessageType.RefreshTheRanking);
					// 解锁军团过图
					role.Lodes.TryUnlockLode();
					// Power above int range is clamped. Example: 3,000,000,000 is stored as
					// int.MaxValue.
					role.Player.SetGlobalAttrRecord(GlobalAttrRequire.MaxPower, (int)(rank > int.MaxValue ? int.MaxValue : rank));

				}
				catch (Exception ex)
				{
					Log.Error(ex);
				}
			}

			var ser = role.SerProfile;

			if (role.CheckActionDirty(2))
				Api.Rank.TryInsert(role, CommonRankType.Robot, ser.RankZoneHeroPower, 0);

			if (role.CheckActionDirty(3))
			{
				// Races 1 to 6 map to flags 4 to 9 and rank types HumanPower to HumanPower + 5;
				// flag 3 gates the whole loop.
				for (int i = 1; i < 7; ++i)
					if (role.CheckActionDirty(3 + i)) // 某族pvp阵容power更新
						Api.Rank.TryInsert(role, CommonRankType.HumanPower + (i - 1), ser.GetRankHeroPower(i), 0);
			}
			if (role.CheckActionDirty(10))
			{
				var team = role.GetTeam(TeamType.Defence);
				if (team != null)
				{
					Api.Zone.PostZones(OpCode.TEAM_UPDATE_POWER, new DData("guid", role.Guid, "power", team.Power));
				}
			}
			if (role.CheckActionDirty(11) && role.Player.IsConnected)
			{
				role.SendMailDeleted();
			}
		}

		public static void SendMailDeleted(this Role role)
		{
			var list = role.SerProfile.GetDeletedMails();
			if (list != null)
			{
				role.SendMessage(OpCode.MAIL_DELETE, new DData("list", list));
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static void SetHeroPowerRankDirty(this Role role, int race)
		{
			// Marks the race-rank group and the race's own flag. Example: race 2 sets flags 3 and
			// 5, which updates rank type HumanPower + 1.
			role.SetActionDirty(3);
			role.SetActionDirty(3 + race);
		}

		public static void EndProcess(this Role role, DData result)
		{
			// Flushing first lets messages queued during the flush reach the extras collected just
			// below.
			role.FlushDirtyAction();

			var extra = role.Player.EndProcess();
			if (extra?.Length > 0)
			{
				result.Set("_extra", extra);
			}
			// Then the update data, rewards, power and artifact messages follow, each writing its
			// key only when it has content, except _update, which is always written.
			result.Set("_update", role.ExportToUpdate());
			role.ExportBonus(result);
			role.ExportPower(result);
			role.ExportArtMsg(result);
		}

		/// <summary>
		/// Vote coin totals change with no bounds check, and each change is logged with the new
		/// total.
		/// </summary>
		public static void AddZoneCupVoteCoin(this Role role, int num, string logFrom)
		{
			role.ZoneCup.VoteCoin += num;
			LogUtil.LogItem(role, CommonConfig.ZoneCupVoteItemId, role.ZoneCup.VoteCoin, num, logFrom, true);
		}

		public static void SubZoneCupVoteCoin(this Role role, int num, string logFrom)
		{
			role.ZoneCup.VoteCoin -= num;
			LogUtil.LogItem(role, CommonConfig.ZoneCupVoteItemId, role.ZoneCup.VoteCoin, num, logFrom, false);
		}

		public static void AddZoneLegionCupVoteCoin(this Role role, int num, string logFrom)
		{
			role.LegionCupRoleInfo.VoteCoin += num;
			LogUtil.LogItem(role, CommonConfig.ZoneLegionCupVoteCoinItemId, role.LegionCupRoleInfo.VoteCoin, num, logFrom, true);
		}

		public static void SubZoneLegionCupVoteCoin(this Role role, int num, string logFrom)
		{
			role.LegionCupRoleInfo.VoteCoin -= num;
			LogUtil.LogItem(role, CommonConfig.ZoneLegionCupVoteCoinItemId, role.LegionCupRoleInfo.VoteCoin, num, logFrom, false);
		}

		/// <summary>
		/// Prepares the role, wakes the profile and each container in a fixed order, then runs
		/// Update and Init.
		/// </summary>
		public static void Awake(this Role self)
		{
			self.Prepare();

			PlayerProfileSystem.Awake(self.Profile);
			ItemContainerExtension.Awake(self.Items);
			UnitContainerExtension.Awake(self.UnitContainer);
			TeamContainerExtension.Awake(self.Teams);
			RewardBoardContainerExtension.Awake(self.RewardBoard);
			CollectionContainerExtension.Awake(self.Collections);
			SecretMapNodeContainerExtension.Awake(self.SecretMapNodeContainer);
			SecretMapAssignContainerExtension.Awake(self.SecretMapAssignContainer);
			ShapeContainerExtension.Awake(self.ShapeContainer);
			ResonanceInfoExtension.Awake(self.ResonanceInfo);
			HolyItemContainerExtension.Awake(self.HolyItems);
			TrialInfoExtension.Awake(self.Trial);
			SpecialUnitContainerExtension.Awake(self.SpecialUnit);
			HeroSpiritContainerExtension.Awake(self.HeroSpiritContainer);

			self.Update();

			self.Init();
		}

		/// <summary>
		/// Affordability tests: negative values fail, and a balance equal to the value passes.
		/// </summary>
		public static bool CheckVoucher(this Role role, long value)
		{
			return value >= 0 &&
				  !(role.Charge.Voucher < value);
		}

		public static bool CheckDiamond(this Role role, long value)
		{
			return value >= 0 &&
				  !(role.Profile.Diamond < value);
		}

		public static bool CheckUnitExp(this Role role, long value)
		{
			return value >= 0 &&
				  !(role.Profile.UnitExp < value);
		}

		public static bool CheckGold(this Role role, long value)
		{
			return value >= 0 &&
				  !(role.Profile.Gold < value);
		}

		#region 活动

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Activity GetActivity(this Role role, int id)
		{
			return role.Activities.Get(id);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Activity GetActivity(this Role role, string index)
		{
			return role.Activities.Get(index);
		}

		public static T GetActivity<T>(this Role role, int id) where T : Activity
		{
			return role.Activities.Get<T>(id);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static bool HasActivity(this Role role, int id)
		{
			return role.Activities.Contains(id);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static bool HasActivity(this Role role, string index)
		{
			return role.Activities.Contains(index);
		}

		#endregion

		#region 主题系统

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetTheme(this Role self, int id)
		{
			return self.Themes.Get(id);
		}

		public static T GetTheme<T>(this Role self, int id) where T : Theme
        {
			return self.Themes.Get(id) as T;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetTheme(this Role self, string index)
		{
			return self.Themes.Get(index);
		}

		public static T GetTheme<T>(this Role self, string index) where T : Theme
        {
			return self.Themes.Get(index) as T;
        }

		/// <summary>
		/// Returns the first theme in config order for this type that the role has, or null.
		/// </summary>
		public static Theme GetThemeByType(this Role self, int type)
		{
			var list = ThemesConfigCategory.Instance.GetThemeList(type);
			if (list != null)
			{
				foreach (var v in list)
				{
					var ens = self.Themes.Get(v.Id);
					if (ens != null) return ens;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks by each config's group main id and returns the role's entity for that main id.
		/// </summary>
		public static Theme GetThemeMainByType(this Role self, int type)
		{
			var list = ThemesConfigCategory.Instance.GetThemeList(type);
			if (list != null)
			{
				foreach (var v in list)
				{
					var ens = self.Themes.Get(v.Group.Main.Id);
					if (ens != null) return ens;
				}
			}
			return null;
		}

		/// <summary>
		/// Same lookup as GetThemeByType, but returns the config rather than the entity.
		/// </summary>
		public static ThemesConfig GetThemeConfigByType(this Role self, int type)
		{
			var list = ThemesConfigCategory.Instance.GetThemeList(type);
			if (list != null)
			{
				foreach (var v in list)
				{
					var ens = self.Themes.Get(v.Id);
					if (ens != null) return v;
				}
			}
			return null;
		}

		/// <summary>
		/// 得到正在开放的预告礼包
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static List<Theme> GetThemeChainGift(this Role self)
		{
			// Lists chain gifts that exist, are open, have an unlocked main config and a main
			// ThemeId other than 1, and are not sold out.
			var list = new List<Theme>();
			var chainGiftThemes = ThemesConfigCategory.Instance.GetThemeList((int)ThemeType.ChainGift);
			if(chainGiftThemes != null)
			{
				foreach(var chainGiftTheme in chainGiftThemes)
				{
					var theme = self.Themes.Get<ThemeChainGift>(chainGiftTheme.Id);
					if (theme == null)
						continue;
					if (!theme.IsOpening())
						continue;

					if (!theme.GetConfig().Group.Main.IsUnlock(self))
						continue;

					if (theme.GetConfig().Group.Main.ThemeId == 1)
						continue;
					
					if (IsChainGiftSellout(theme))
						continue;

					list.Add(theme);
				}
			}
			return list;
		}
		/// <summary>
		/// 判断当前等级预告礼包是否全部卖完
		/// </summary>
		/// <param name="theme"></param>
		/// <returns></returns>
		public static bool IsChainGiftSellout(ThemeChainGift theme)
		{
			// 根据等级获得前置礼包
			var category = theme.GetCategory() as ChainGiftConfigCategory;
			// The group checked is SelectGroup when the config is Mutex and a group is selected,
			// otherwise group 1. A missing or empty group counts as sold out.
			var no = theme.GetConfig().Mutex && theme.SelectGroup != 0 ? theme.SelectGroup : 1;
			var group = category.GetGroup(no);
			if (group?.Count > 0)
			{
				foreach (var config in group.Configs)
				{
					if (!theme.IsSellout(config.No))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 得到正在开放的升英雄等级的
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static List<Theme> GetThemeHeroBoostGift(this Role self)
		{
			var list = new List<Theme>();
			var chainGiftThemes = ThemesConfigCategory.Instance.GetThemeList((int)ThemeType.HeroBoost);
			if (chainGiftThemes != null)
			{
				foreach (var chainGiftTheme in chainGiftThemes)
				{
					var theme = self.Themes.Get(chainGiftTheme.Id);
					if (theme == null)
						continue;
					if (!theme.IsOpening())
						continue;

					if (!theme.GetConfig().Group.Main.IsUnlock(self))
						continue;

					if (theme.GetConfig().Group.Main.ThemeId == 1)
						continue;

					if (IsHeroBoostGiftSellout(theme))
						continue;

					list.Add(theme);
				}
			}
			return list;
		}

		/// <summary>
		/// 判断当前等级预告礼包是否全部卖完
		/// </summary>
		/// <param name="theme"></param>
		/// <returns></returns>
		public static bool IsHeroBoostGiftSellout(Theme theme)
		{
			// 根据等级获得前置礼包
			var category = theme.GetCategory();
			// Sold out only when every config in the theme's category is sold out; an empty
			// category counts as sold out.
			var cfg = theme.GetConfig();
			foreach (ThemeConfig config in category.GetAll())
			{
				if (!theme.IsSellout(config.No))
					return false;
			}
			return true;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetThemeSevenJoy(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.SevenJoy);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetThemeDailyBoss(this Role self)
		{
			// Always returns null.
			return null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetThemeHeroShop(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.HeroShop);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetThemeHeroMain(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.HeroMain);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetThemeHeroMain2(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.HeroMain2);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetThemeShapeMain(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.ShapeMain);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Theme GetThemeThroneMain(this Role self)
        {
            return self.GetThemeByType((int)ThemeType.ThroneMain);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetCarnivalMain(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.CarnivalMainUI);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static ThemeVip GetCarnivalPass(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.CarnivalPass) as ThemeVip;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetRallyMain(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.Rally);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static RallyRush GetRallyRush(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.RallyRush) as RallyRush;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static RallyMatch GetRallyMatch(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.RallyMatch) as RallyMatch;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetYummyMain(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.YummyMain);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetMarketMain(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.MarketMain);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetKRMarketMain(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.KRMarketMain);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetIceSnow(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.IceSnow);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static IceSnowSurprise GetIceSnowSurprise(this Role self)
        {
			// Returns null when the theme is missing or of another type.
			var theme = self.GetThemeByType((int)ThemeType.IceSnowSurprise);
			if(theme != null)
            {
				return theme as IceSnowSurprise;
            }
			return null;
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static SpringOutingSurprise GetSpringOutingSurprise(this Role self)
		{
			var theme = self.GetThemeByType((int)ThemeType.IceSnowSurprise);
			if (theme != null)
			{
				return theme as SpringOutingSurprise;
			}
			return null;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetSpring(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.Spring);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetHalloween(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.Halloween);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static VoidClashBattle GetVoidClash(this Role self)
        {
			var voidClash = self.GetThemeByType((int)ThemeType.VoidClash);
			if (voidClash != null)
				return voidClash as VoidClashBattle;
			return null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static bool HasTheme(this Role self, int id)
		{
			return self.Themes.Contains(id);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static bool HasTheme(this Role self, string index)
		{
			return self.Themes.Contains(index);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetThemeKuroshio(this Role self, int type)
		{
			return self.GetThemeByType(type);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetSpringOuting(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.SpringOuting);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetThemeGodFall(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.GodFall);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Theme GetThemeWelcomeBackMain(this Role self)
		{
			return self.GetThemeByType((int)ThemeType.WelcomeBackMain);
		}

		#endregion

		#region 商店

		public static PlayShop GetShop(this Role role, int id)
		{
			return role.Shops.Get(id);
		}

		public static T GetShop<T>(this Role role, int id) where T : PlayShop
		{
			return role.Shops.Get<T>(id);
		}

		public static bool HasShop(this Role role, int id)
		{
			return role.Shops.Contains(id);
		}

		#endregion

		#region 解锁系统

		public static bool IsUnlock(this Role role, int id)
		{
            // Feature unlock requires the profile flag and also that review mode does not hide the
            // feature. Slot unlocks check only the profile.
            return role.Profile.IsUnlock(id) && !SingleComponent<UnlockHelper>.Instance.HideInReview(role.Player, id);
		}

		public static bool IsSlotUnlock(this Role role, int id)
		{
			return role.Profile.IsSlotUnlock(id);
		}

		public static int GetPassChapter(this Role role)
		{
			// Returns the last fully cleared chapter. Example: chapter 5 with 20 levels and
			// BattleLevel 7 gives 4, while BattleLevel 21 gives 5.
			var chapter = role.Profile.BattleChapter;
			var totalLevel = SingleComponent<LevelHelper>.Instance.GetLevelNum(chapter);
			if (role.Profile.BattleLevel <= totalLevel)
			{
				chapter--;
			}
			return chapter;
		}

		public static bool IsPassLevel(this Role role, int chapter, int level)
		{
			// BattleLevel is the next level to play: in the current chapter, levels below it count
			// as passed, and every earlier chapter counts as passed.
			var battleChapter = role.Profile.BattleChapter;

			if (chapter < battleChapter) return true;
			return battleChapter == chapter && level < role.Profile.BattleLevel;
		}

		public static void GetFrontChapterLevel(int chapter, int chapterLevel, ref int bChapter, ref int bLevel)
		{
			// Level before (chapter, level). Level 1 steps back to the last level of the previous
			// chapter. Example: (3, 1) gives (2, level count of 2) and (3, 4) gives (3, 3); (1, 1)
			// gives (0, 1).
			bChapter = chapterLevel == 1 ? chapter - 1 : chapter;
			if (bChapter == 0)
			{
				bLevel = 1;
				return;
			}
			bLevel = chapterLevel == 1 ? SingleComponent<LevelHelper>.Instance.GetLevelNum(bChapter) : chapterLevel - 1;
		}
		#endregion

		#region 特权卡

		public static bool IsInMonthCard(this Role role, long time = 0)
		{
			// A non-positive time means now. The card is active strictly before the deadline.
			if (time <= 0)
				time = DateMgr.Game.Now;

			return time < role.Charge.MonthCardDeadLine;
		}

		public static bool IsInSeasonCard(this Role role, long time = 0)
		{
			if (time <= 0)
				time = DateMgr.Game.Now;

			return time < role.Charge.SeasonCardDeadLine;
		}

		/// <summary>
		/// The per-feature cards all defer to IsInFeatureCard with their VerCache key.
		/// </summary>
		public static bool IsInExploreCard(this Role role, long time = 0)
		{
			return role.IsInFeatureCard(VerCache.ExploreCardKey, time);
		}

		public static bool IsInRaceDrawCard(this Role role, long time = 0)
		{
			return role.IsInFeatureCard(VerCache.RaceDrawCardKey, time);
		}

		public static bool IsInShapeCard(this Role role, long time = 0)
		{
			return role.IsInFeatureCard(VerCache.ShapeCardKey, time);
		}

		public static bool IsInCollectionCard(this Role role, long time = 0)
		{
			return role.IsInFeatureCard(VerCache.CollectionCardKey, time);
		}

		public static bool IsInRewardBoardCard(this Role role, long time = 0)
		{
			return role.IsInFeatureCard(VerCache.RewardBoardCardKey, time);
		}

		public static bool IsInFantasyCard(this Role role, long time = 0)
		{
			return role.IsInFeatureCard(VerCache.FantasyCardKey, time);
		}
		
		public static bool IsInHeroSpiritCard(this Role role, long time = 0)
		{
			return role.IsInFeatureCard(VerCache.HeroSpiritCardKey, time);
		}

		public static bool IsInFeatureCard(this Role role, string key, long time = 0)
		{
			if (time <= 0)
				time = DateMgr.Game.Now;

			var value = role.Charge.GetFeatureCardDeadLine(key);
			// The FEATURE_END_TIME deadline never expires.
			return (time < value) || value == VerCache.FEATURE_END_TIME;
		}
		/// <summary>
		/// 是否过了特权有效期后的几天
		/// </summary>
		/// <param name="role"></param>
		/// <param name="key"></param>
		/// <param name="checkDay"></param>
		/// <returns></returns>
		public static bool IsFeatureCardExpire(this Role role, string key, int checkDay = 3)
		{
			var value = role.Charge.GetFeatureCardDeadLine(key);
			// True for deadline < now ≤ deadline + checkDay days; never true for a permanent card.
			return value != VerCache.FEATURE_END_TIME && ((value < DateMgr.Game.Now) && !(value + DateMgr.SECOND_OF_DAY * checkDay < DateMgr.Game.Now));
		}

		public static bool IsFeatureCardAdvent(this Role role, string key, int checkDay)
		{
			var value = role.Charge.GetFeatureCardDeadLine(key);
			// True for now < deadline ≤ now + checkDay days, meaning the card ends within checkDay
			// days.
			return value != VerCache.FEATURE_END_TIME && ((DateMgr.Game.Now < value) && !(DateMgr.Game.Now + DateMgr.SECOND_OF_DAY * checkDay < value));
		}

		#endregion

		#region 使用直购礼包数值计算

		public static long GetChargedScore(this ChargeData self)
		{
			// VER.UseChargedScore picks the VIP-exp value of the total charge; otherwise the game
			// charge total is used.
			return VER.UseChargedScore ? ChargeConfig.GetVipExp(self.TotalCharged) : self.TotalGameCharged;
		}

		public static int GetChargedScore(this DailyData self)
		{
			return VER.UseChargedScore ? ChargeConfig.GetVipExp(self.Charge) : self.GameCharge;
		}
        #endregion

        #region 直购礼包2数值计算

        public static bool IsChargeBuffEnable(this Role self)
        {
            // The charge buff stays active until TotalPassLevel reaches the level count through
            // chapter 10; a count of 0 keeps it active.
            var totalRateLevel = SingleComponent<LevelHelper>.Instance.GetTotalLevelCount(GameConstant.CHAPTER_10);
            var passLevel = self.TotalPassLevel;
            return totalRateLevel == 0 || passLevel < totalRateLevel;
        }

        public static void RefreshChargeBuff(this Role self)
        {
            var charge_id = self.Profile.ChargeBuffPay;
            // A disabled buff keeps its stored tier.
            if (!IsChargeBuffEnable(self))
            {
                return;
            }

            var c = self.Charge.TotalCharged;

            // Steps through tiers while the total charged reaches each next tier's Pay, resetting
            // both usage counters at each step. Example: tiers paying 6, 30 and 98 with 40 charged
            // from tier 0 end at tier 2.
            var charge = ChargeBuffConfigCategory.Instance.Get(charge_id + 1);
            while (charge != null)
            {
                charge = ChargeBuffConfigCategory.Instance.Get(charge_id + 1);
                if (charge == null || c < charge.Pay)
                {
                    break;
                }
                charge_id++;
                self.Profile.ChargeBuffTimes = 0;
                self.Profile.ChargeBuffTowerTimes = 0;
            }
            self.Profile.ChargeBuffPay = charge_id;
        }
     
        public static void AddChargeBuffTimes(this Role self, TeamType teamType)
        {
            // Once the buff is disabled, a stored tier and its counters are reset. Only Level
            // battles count a use.
            var charge_id = self.Profile.ChargeBuffPay;
            if (charge_id <= 0 || !IsChargeBuffEnable(self))
            {
                if (charge_id > 0)
                {
                    self.Profile.ChargeBuffPay = 0;
                    self.Profile.ChargeBuffTimes = 0;
                    self.Profile.ChargeBuffTowerTimes = 0;
                }
                return;
            }
            if (teamType == TeamType.Level)
            {
                self.Profile.ChargeBuffTimes++;
            }
        }
        public static (Fix64 total, Fix64 rate) GetChargeBuff(this Role self, TeamType teamType)
		{
            // Returns zeros unless the buff is active, the team is Level and the tier has a
            // config.
            var total = Fix64.zero;
            var rate = Fix64.zero;
            if (self.Profile.ChargeBuffPay <= 0 || !IsChargeBuffEnable(self))
                return (total, rate);

            if (teamType != TeamType.Level)
                return (total, rate);

            var chargeBuff = ChargeBuffConfigCategory.Instance.Get(self.Profile.ChargeBuffPay);
            if (chargeBuff == null)
                return (total, rate);

            var times = self.Profile.ChargeBuffTimes;
            int maxTimes = chargeBuff.Times;
            // While uses stay below Times, total is the tier value and rate grows by uses/Times.
            // Example: value 0.5, Times 10 and 4 uses give rate 0.2. At Times, both are zero.
            if (times < maxTimes)
            {
                total = chargeBuff.Value;
                rate = maxTimes <= 0 ? Fix64.zero : (times * total / maxTimes);
			}
            return (total, rate);
        }
        #endregion

        #region 每日直购礼包2

        /// <summary>
        /// 每日更新增加直购金额
        /// </summary>
        /// <param name="self"></param>
        /// <param name="pay"></param>
        public static void RefreshDailyChargeBuff2(this Role self, int pay)
		{
			// Turns today's payment into daily buff uses for each config whose level the role
			// meets. Payments accumulate in "m", and every config Value converts to one use in
			// "t", capped at Upper.
			if (pay <= 0)
				return;

			// 点金不做
			if (VER.Channel == (int)GameChannel.Dian)
				return;

			var buffs = self.Daily.ChargeBuff2Data;
			if (buffs == null)
				buffs = new DData();

			foreach (var kv in ChargeBuff2ConfigCategory.Instance.GetAll())
			{
				var config = kv as ChargeBuff2Config;
				if (self.Level < config.Level) continue;

				var skey = config.Id.ToString();

				var data = buffs.QueryData(skey);
				if (data == null)
					data = new DData();

				var num = data.QueryInt("m", 0) + pay;
				// Example: Value 30, Upper 3, m 10 and pay 50 give 60 and 2 uses, leaving m 0. If
				// t is already at Upper, m keeps growing. Money for uses cut by the cap is still
				// removed.
				var tims = num / config.Value;
				if (tims > 0)
				{
					// 当日礼包2限制：最大值
					var t = data.QueryInt("t", 0);
					if (t < config.Upper)
					{
						t = Math.Min(config.Upper, t + tims);
						num -= tims * config.Value;
						data.SetInt("t", t);
						data.SetInt("m", num);
					}
				}
				buffs.SetData(skey, data);
			}
			self.Daily.ChargeBuff2Data = buffs;
		}

		public static void RefreshChargeBuff2(this Role self)
		{
			// Moves today's unused uses (t - u) into the persistent per-No counts, capped at
			// Upper, then drops the daily data. PreUpdateDaily calls it.
			var buffs = self.Daily.ChargeBuff2Data;
			if (buffs == null)
				return;
			var useTims = self.Profile.ChargeBuff2Times;
			foreach (var kv in ChargeBuff2ConfigCategory.Instance.GetAll())
			{
				var config = kv as ChargeBuff2Config;
				var skey = config.Id.ToString();
				var data = buffs.QueryData(skey);
				if (data != null)
				{
					int t = data.QueryInt("t", 0) - data.QueryInt("u", 0);
					if (t > 0)
					{
						var k = useTims.GetNumByNo(config.No);
						k = Math.Min(k + t, config.Upper);

						useTims = useTims.SetNumByNo(config.No, k);
					}
				}
			}
			self.Profile.ChargeBuff2Times = useTims;
			self.Daily.ChargeBuff2Data = null;
		}

		private static int CheckChargeBuff2BattleType(int battleType)
		{
			// Daily_PVP2 shares Daily_PVP's config and counts.
			if (battleType == (int)BattleType.Daily_PVP2)
				return (int)BattleType.Daily_PVP;

			return battleType;
		}

		/// <summary>
		/// 扣减特权礼包1/2次数
		/// </summary>
		/// <param name="battleType"></param>
		public static void AddChargeBuff2Times(this Role self, int battleType)
		{
			// Takes one use: a persistent count first, otherwise one of today's earned uses by
			// raising "u". Nothing happens when neither has any left.
			var useTims = self.Profile.ChargeBuff2Times;
			battleType = CheckChargeBuff2BattleType(battleType);

			var config = ChargeBuff2ConfigCategory.Instance.Get(battleType);
			if (config == null)
				return;

			var num = useTims.GetNumByNo(config.No);
			if (num > 0)
			{
				--num;
				useTims = useTims.SetNumByNo(config.No, num);
				self.Profile.ChargeBuff2Times = useTims;
				return;
			}

			var buffs = self.Daily.ChargeBuff2Data;
			if (buffs == null)
				buffs = new DData();

			var skey = config.Id.ToString();
			var _data = buffs.QueryData(skey);
			if (_data == null)
				_data = new DData();

			if (_data.QueryInt("t", 0) - _data.QueryInt("u", 0) <= 0)
				return;

			_data.AddInt("u", 1);
			buffs.SetData(skey, _data);
			self.Daily.ChargeBuff2Data = buffs;
		}

		/// <summary>
		/// 使用特权礼包1/2次数
		/// </summary>
		/// <param name="battleType"></param>
		public static int GetChargeBuff2Times(this Role self, int battleType)
		{
			// Available uses: the persistent count, plus today's unused ones, capped at Upper.
			// Example: Upper 5, 2 stored, t 4 and u 1 give 5. A role below the config level gets
			// 0.
			battleType = CheckChargeBuff2BattleType(battleType);

			var config = ChargeBuff2ConfigCategory.Instance.Get(battleType);
			if (config == null || self.Level < config.Level)
				return 0;

			var num = self.Profile.ChargeBuff2Times.GetNumByNo(config.No);
			if (num >= config.Upper) // 部分无上限加次数，但进入战斗的判断是不能大于升级上限的
				return config.Upper;

			var buffs = self.Daily.ChargeBuff2Data;
			if (buffs == null)
				return num;

			var skey = config.Id.ToString();
			var _data = buffs.QueryData(skey);
			if (_data == null)
				return num;

			num += _data.QueryInt("t", 0) - _data.QueryInt("u", 0);
			return Math.Min(num, config.Upper);
		}

		public static Fix64 GetChargeBuff2(this Role self, int battleType)
		{
			battleType = CheckChargeBuff2BattleType(battleType);

			var total = self.GetChargeBuff2Times(battleType);
			if (total <= 0)
				return Fix64.zero;

			var level = ChargeBuff2ConfigCategory.Instance.Get(battleType);
			if (level == null)
				return Fix64.zero;

			// Bonus = uses × Grow + Init. Example: 3 uses with Grow 0.1 and Init 0.05 give 0.35;
			// no uses gives 0.
			return total * level.Grow + level.Init;
		}
		#endregion

		#region 每日更新

		/// <summary>
		/// 每日更新
		/// </summary>
		/// <param name="self"></param>
		public static void UpdateDaily(this Role self, long now, bool force = false)
		{
			// Daily handlers run only when DailyData.Update reports a new day, or when it is
			// forced.
			if (self.Daily.Update(now, force))
			{
				self.OnUpdateDaily();
			}
		}

		public static void PreUpdateDaily(this Role self, DailyData daily, int day)
		{
			// Keeps the previous day's activity and folds the daily buff uses into persistent
			// counts before the daily reset.
			self.Profile.LastActive = daily.Active;

			self.Charge.PreUpdateDaily(daily);
			self.Explore.PreUpdateDaily(daily, day);

			self.RefreshChargeBuff2();
		}

		private static void OnUpdateDaily(this Role self)
		{
			self.Profile.LoginDays++;

			self.Figure.Balance(-1);

			// Daily records are cleared before the subsystems update, so the clock task below is
			// marked fresh for the new day.
			self.DailyRecord.Clear();

			self.LadderInfo.UpdateDaily();
			self.Activities.UpdateDaily();
			self.Themes.UpdateDaily();
			self.Shops.UpdateDaily();

			// Sets the DailyClock task's progress to 1 if it is still 0.
			self.SetDailyTaskProg((int)TaskType.DailyClock);
			self.Charge.UpdateDaily();
			self.Lodes.UpdateDaily();
			self.Legion.UpdateDaily();
			self.Friends.UpdateDaily();


			self.DiceMapInfo.UpdateDaily();
			self.GloryJourneyInfo.UpdateDaily();
			self.AbyssInfo.UpdateDaily();
			self.ChallengeDungeonInfo.UpdateDaily();

			DailyBossComponentSystem.Sync(SingleComponent<DailyBossComponent>.Instance, self);
			// The server open-day count is stored before the ServerDay unlock check runs.
			self.Daily.ServerDay = ETModel.App.GetOpenDays();

			SingleComponent<UnlockHelper>.Instance.DoUnlock(self.Player, (int)UnlockType.ServerDay).Coroutine();
			self.Player.SetGlobalAttrRecord(GlobalAttrRequire.LoginDay, self.Profile.LoginDays);
			self.DiamondAdventure.UpdateDaily();

			self.CastlePeakInfo.UpdateDaily();
			self.ZoneDanInfo.UpdateDaily();
			
            self.CastleTrainCampInfo.UpdateDaily();
			self.TohnoInfo.UpdateDaily();
            self.HomeGuardInfo.UpdateDaily();
			self.TrialTowerInfo.UpdateDaily();
			self.Profile.UpdateDaily();
            self.DailyBossInfo.UpdateDaily();
            self.FishingInfo.UpdateDaily();
            self.HolyVaultInfo.UpdateDaily();
            self.JobTrialInfo.UpdateDaily();
		}

		#endregion

		#region 每周更新

		////<summary>
		////每周一早上开服8点
		////</summary>
		////<param name="role"></param>
		public static void UpdateWeekly(this Role self, long now, bool force = false)
		{
			// Weekly handlers run only when WeeklyData.Update reports a new week, or when it is
			// forced.
			if (self.Weekly.Update(now, force))
			{
				self.OnUpdateWeekly();
			}
		}

		public static void PreUpdateWeekly(this Role self, WeeklyData weekly)
		{

		}

		private static void OnUpdateWeekly(this Role self)
		{
			self.LadderInfo.UpdateWeek();
			self.Shops.UpdateWeekly();
			self.Activities.UpdateWeekly();
			// Clears weekly records, including weekly task progress and bonus flags.
			self.WeeklyRecord.Clear();

			self.Relics.UpdateWeekly();

			self.Legion.UpdateWeekly();
			self.ZoneDanInfo.UpdateWeekly();
			self.CastlePeakInfo.UpdateWeekly();
			self.CastleTrainCampInfo.UpdateWeek();
			self.AbyssInfo.UpdateWeekly();
		}

		#endregion

		#region 每月更新

		/// <summary>
		/// Monthly handlers run only when MonthlyData.Update reports a new month, or when it is
		/// forced.
		/// </summary>
		public static void UpdateMonthly(this Role self, long now, bool force = false)
		{
			if (self.Monthly.Update(now, force))
			{
				self.OnUpdateMonthly();
			}
		}

		private static void OnUpdateMonthly(this Role self)
		{
			self.Activities.UpdateMonthly();

			self.Shops.UpdateMonthly();
			self.AbyssInfo.UpdateMonth();
		}
		#endregion

		#region 任务系统

		public static int GetTaskProg(this Role role, int id, int arg = 0)
		{
			// Unknown task ids give 0. Weekly tasks read the weekly bit field, daily ones the
			// daily bit field, and every other task reads live state picked by id below.
			var cfg = TaskPoolConfigCategory.Instance.Get(id);
			if (cfg != null)
			{
				if (cfg.IsWeekly)
				{
					return role.GetWeeklyTaskProg(id);
				}
				if (!cfg.IsDaily)
				{
					//非日常任务
					int prog = 0;
					switch (id)
					{
						case (int)TaskType.Login:
							prog = role.Profile.LoginDays;
							break;
						case (int)TaskType.PassLevel://通关关卡
							prog = role.TotalPassLevel;
							break;
						case (int)TaskType.GetLevel://升到XX级
							prog = role.Level;
							break;
						case (int)TaskType.Power:
							prog = (int)role.Figure.MaxPower;
							break;
						case (int)TaskType.AdventureLv:
							prog = role.GetRecord(RecordKey.Explore, (int)ExploreType.Exp);
							break;
						case (int)TaskType.ArtifactScore:
							prog = role.Profile.CollectValue;
							break;
						case (int)TaskType.CollectionLegend://x件遗物达到x转
							prog = role.Collections.GetQualityCount((int)Quality.Orange);
							break;
                        case (int)TaskType.CollectionMythic://x件遗物达到x转
                            prog = role.Collections.GetQualityCount((int)Quality.Azure);
                            break;
                        case (int)TaskType.GradderWin:
							prog = role.LadderInfo.MaxScore;
							break;
						case (int)TaskType.GradderVictory:
							prog = role.LadderInfo.WinAmount;
							break;
						case (int)TaskType.LadderCount:
							prog = role.LadderInfo.FightAmount;
							break;
						// Progress is TowerLevel minus one.
						case (int)TaskType.Tower://80层永恒深渊
							prog = role.Profile.TowerLevel - 1;
							break;
						case (int)TaskType.Strength://x名英雄x阶
							// Counts heroes whose quality record is at least arg.
							foreach (var id_ in UnitConfigCategory.Instance.GetAllHero())
							{
								if (role.GetRecord(RecordKey.UnitQualityRecord, id_) >= arg)
								{
									prog++;
								}
							}
							break;
						case (int)TaskType.SkillContrl://X个单位技能达到Y阶
							foreach (var id_ in UnitConfigCategory.Instance.GetAllHero())
							{
								if (role.HasRecord(RecordKey.UnitGain, id_))
								{
									prog++;
								}
							}
							break;
						case (int)TaskType.UpLv:
						case (int)TaskType.BagUpLv:
						case (int)TaskType.ChargerUpLv:
						case (int)TaskType.EquipmentUpLv:
							prog = role.GetRecord(RecordKey.GmbMaxLevel, arg);
							break;
						// Counts resonance slots minus 2.
						case (int)TaskType.AddSlot://解锁X个孔位
							prog = role.ResonanceInfo.GetUnitSlotCount();
							prog -= 2;
							break;
						// Gives the slot's Index when the slot is unlocked, otherwise Index - 1.
						case (int)TaskType.SpecificType://解锁特定类型槽位
							{
								var config = UnitSlotConfigCategory.Instance.Get(arg);
								prog = role.IsSlotUnlock(config.Id) ? config.Index : config.Index - 1;
							}
							break;
						case (int)TaskType.Season://解锁赛季章节
							prog = role.GetRecord(RecordKey.MainStageChapter);
							break;
						// Takes the lowest record across the open race towers and stops early at
						// 0; with no races listed, progress stays 0.
						case 1021:
							{
								int minStage = int.MaxValue;
								for (int i = 0; i < CommonConfig.RaceTowerOpenRaces.Length; i++)
								{
									int race = CommonConfig.RaceTowerOpenRaces[i];
									int temp = role.GetRecord(RecordKey.RaceTower, race);
									if (minStage > temp)
									{
										minStage = temp;
										if (minStage == 0)
										{
											break;
										}
									}
								}
								if (minStage < int.MaxValue)
								{
									prog = minStage;
								}
							}
							break;
						case (int)TaskType.CompleteGeDiao:
							prog = role.SecretMapInfo.GetFinishValue(arg);
							break;
						case (int)TaskType.UpStarHero:
							prog = role.GetRecord(RecordKey.GmbMaxLevel, arg);
							break;
						case (int)TaskType.UpStarArmor:
							prog = role.GetRecord(RecordKey.ChargerQualityRecord, arg);
							break;
						case 1031:
							prog = role.GetRecord(1520, arg);
							break;
						case (int)TaskType.ShapeCount:
							// Counts shapes minus one, as the comment in the code says.
							prog = role.ShapeContainer.Count - 1; //界限用法,需要减1
							break;
						case (int)TaskType.TimesRaceBox:
							prog = role.DrawInfo.TotalRaceTimes;
							break;
						case (int)TaskType.EquipPotential:
							foreach (UnitEns unit in role.Player.UnitContainer.Values)
							{
								prog += unit.GetEquipAmount();
							}
							break;
						// 1 when the finish value reaches 100, otherwise 0.
						case (int)TaskType.ClearFHuokong:
						{
							prog = role.SecretMapInfo.GetFinishValue(arg)<100?0:1;
						}
							break;
						case (int)TaskType.ClearDays:
							prog = role.GetRecord(RecordKey.ClearDaysRecord);
							break;
						case (int)TaskType.ClearFHuoKongCount:
							prog = role.GetRecord(RecordKey.ClearFHuoKongCount);
							break;
						case (int)TaskType.CastMaxQualityEquipPiece:
							foreach (UnitEns unit in role.UnitContainer.Values)
							{
								prog += unit.GetIsEquipQuality(arg, role.Player);
							}
							break;
						case (int)TaskType.PictureActivation:
							prog = UnitPictureConfigCategory.Instance.GetActivation(role.Player);
							break;
						case (int)TaskType.SecretMapMaxLevel:
							prog = role.GetRecord(RecordKey.SecretMapMaxLevel);
							break;
						case (int)TaskType.AllHeroSeasonLevel:
							prog = role.GetRecord(RecordKey.AllHeroSeasonLevel);
							break;
						case 1046:
							prog = role.GetRecord(1042);
							break;
						case (int)TaskType.SeaSonChapter:
							prog = role.GetPassChapter();//优化为通关XX章的奖励
							break;
						// Records a minimum of 1 even with no nightmare record.
						case (int)TaskType.Nightmare:
							prog = role.GetRecord(RecordKey.NightmareMapMaxLevel);
							if (prog == 0)
							{
								prog = 1;
							}
							break;
						case (int)TaskType.ClearDaysRecord:
							prog = role.GetRecord(RecordKey.ClearDaysRecord);
							break;
						case (int)TaskType.TimesRaceBoxx:
							prog = role.DrawInfo.TotalNormalTimes;
							break;
						// Progress is the task record plus one.
						case (int)TaskType.AchievementsNum://进行成就数
							prog = role.GetTaskRecord(id) + 1;
							break;
						// Sums EquipQualityGain from quality arg onward, in CollectionUtil's
						// quality order.
						case (int)TaskType.Accomplishment_6:
							{
								bool flag = false;
								foreach (var q in SingleComponent<CollectionUtil>.Instance.Qualities)
								{
									if (q == arg) flag = true;
									if (flag)
									{
										prog += role.GetRecord(RecordKey.EquipQualityGain, q);
									}
								}
							}
							break;
                        case (int)TaskType.JobScore:
                            prog = role.Player.GetUnitJobScore((UnitJob)arg);
                            break;
                        case (int)TaskType.BeSold:
							prog = role.GetRecord(RecordKey.BeSold, arg);
							break;
						case (int)TaskType.Harass:
							prog = role.GetRecord(RecordKey.PartUnitGain, arg);
							break;
						case (int)TaskType.ThroneHarass:
							prog = role.GetRecord(RecordKey.ThroneHarassTimes, arg);
							break;
						case (int)TaskType.HaveThrone:
							foreach (ThroneEns v in role.Thrones.Values)
							{
								var throneConfig = ThroneConfigCategory.Instance.Get(v.ClassId);
								prog += throneConfig == null ? 0 : (throneConfig.Quality == (int)Quality.Gold ? 1 : 0);
							}
							break;
						case (int)TaskType.HavePinkThrone:
							foreach (ThroneEns v in role.Thrones.Values)
							{
								var throneConfig = ThroneConfigCategory.Instance.Get(v.ClassId);
								prog += throneConfig == null ? 0 : (throneConfig.Quality == (int)Quality.Pink ? 1 : 0);
							}
							break;
						case (int)TaskType.ThroneLevel:
							foreach (ThroneEns v in role.Thrones.Values)
							{
								prog += v.Level < arg ? 0 : 1;
							}
							break;
						case (int)TaskType.HavePinkShape:
							foreach (ShapeEns v in role.ShapeContainer.Values)
							{
								var shapeConfig = ShapesConfigCategory.Instance.Get(v.ClassId);
								prog += shapeConfig.Quality == (int)Quality.ShapeGold ? 1 : 0;
							}
							break;
						case (int)TaskType.Adventurer:
							prog = role.Profile.ArtisanLevel;
							break;
						case (int)TaskType.HaveRedShape:
							foreach (ShapeEns v in role.ShapeContainer.Values)
							{
								var shapeConfig = ShapesConfigCategory.Instance.Get(v.ClassId);
								prog += shapeConfig.Quality == (int)Quality.ShapePink ? 1 : 0;
							}
							break;
						case (int)TaskType.LeaderCompletedTimes:
						case (int)TaskType.LeaderCompletedTimes2:
							prog = role.GetRecord(RecordKey.Emblem, arg);
							break;
						// 1 when either start record exists, otherwise 0.
						case (int)TaskType.AnalysisStartedCondition:
							if (role.HasRecord(RecordKey.WorldTreeStart) || role.HasRecord(RecordKey.RelicSafeStart))
								prog = (int)YesOrNo.Yes;
							else
								prog = (int)YesOrNo.No;
							break;
						case (int)TaskType.WorldTreeLevel:
							prog = role.Profile.WorldTreeLevel;
							break;
						case (int)TaskType.Target:
							prog = role.GetRecord(RecordKey.HarassTimes); //等效被掠夺次数
							break;
						case (int)TaskType.BeSoldHarass:
							prog = role.GetRecord(RecordKey.Sell); //等效出售次数
							break;
						case (int)TaskType.ResonanceItem:
							prog = role.GetRecord(RecordKey.ResonanceUnitLV);
							break;
						case 1099:
							prog = role.GetRecord(1072);
							break;
						case (int)TaskType.WheelLevel:
							prog = role.EngineTalentInfo.Level;
							break;
						case (int)TaskType.SkillBook:
							prog = role.GetRecord(RecordKey.HarassThroneTimes); //等效被掠夺次数
							break;
						case (int)TaskType.QuickExercise:
							prog = role.Profile.IsExercise(arg) ? 1 : 0;//升级成长表进度
							break;
						// Members of a legion always read 1; others read the task record.
						case (int)TaskType.Captain:
							prog = role.Legion.Guid == null ? GetTaskRecord(role, id) : 1; //使用次数
							break;
						case (int)TaskType.Tohno:
							TohnoLevelConfig tohnoLevelConfig = TohnoLevelConfigCategory.Instance.Get(arg);
							prog = role.TohnoInfo.GetTohnoStarByLevel(tohnoLevelConfig.Chapter, tohnoLevelConfig.SubId) > 0 ? 1 : 0;
							break;
						case (int)TaskType.TrialRoad:
							prog = UnityEngine.Mathf.Max(role.TrialTowerInfo.GetStorey(true), role.TrialTowerInfo.GetStorey(false));
							break;

						// A Region above 2 gives int.MaxValue, which completes any target.
						case (int)TaskType.Citadel:
							prog = role.CastlePeakInfo.Region > 2 ? int.MaxValue : role.GetTaskRecord(id);
							break;
						case (int)TaskType.GetThrone:
							prog = role.Thrones.Count;
							break;

						case (int)TaskType.AllCollectionsLevel:
							foreach (CollectionEns v in role.Collections.Values)
							{
								prog += v.Level;
							}
							break;

						case (int)TaskType.CastFishLevel:
							foreach (var v in FishConfigCategory.Instance.Values)
                            {
								if (v.Quality == arg)
                                {
									var fishEns = role.Fishs.Get(v.Id);
									if(fishEns != null)
                                    {
										prog += fishEns.FishExp;
									}
								}
							}
							break;

						case (int)TaskType.LodeLevel:
							foreach (LodeEns v in role.Lodes.Values)
                            {
								if(v.Level >= arg)
								prog++;
                            }
							break;

						// Scans down from the last chapter and takes the highest chapter whose
						// reward bit is set.
						case (int)TaskType.CompleteOdeGate:
							var chapterNum = HeroPoetryLevelConfigCategory.Instance.GetChapterNum(arg);
							for (; chapterNum > 0; chapterNum--)
							{
								if (role.HeroPoetryInfo.CheckChapterRewardBit(arg, chapterNum))
								{
									prog = chapterNum;
									break;
								}
							}
							break;

						case (int)TaskType.LodeBossLevel:
							prog = role.GetRecord(RecordKey.LodeBossLevel);
							break;

						case (int)TaskType.CompleteWorldMap:
							prog = role.GetRecord(RecordKey.GetTreasure, arg);
							break;

						case (int)TaskType.SurplusFragment:
							prog = Math.Max(role.TrialTowerInfo.GetStorey(true), role.TrialTowerInfo.GetStorey(false));
							break;

						case (int)TaskType.UV:
							prog = role.FishingInfo.FishingLevel;
							break;
						case (int)TaskType.Title:
							prog = role.Figure.TitleLevel;
							break;
						// Packs three values into one number. Example: difficulty 3, level 12 and
						// 45 stars give 31245.
						case (int)TaskType.HolyVaultDifficulty:
							prog = role.HolyVaultInfo.Difficulty * 10000 + role.HolyVaultInfo.Level * 100 + role.HolyVaultInfo.TotalStar;
							break;
						// Example: chapter 3 at level 1 gives 24, and chapter 3 at level 2 gives
						// 31.
						case (int)TaskType.FateDungeon:
							if (role.ChallengeDungeonInfo.Level == 1 && role.ChallengeDungeonInfo.Chapter > 1)
                            {
								prog = (role.ChallengeDungeonInfo.Chapter - 1) * 10 + 4;
                            }
                            else
                            {
								prog = role.ChallengeDungeonInfo.Chapter * 10 + role.ChallengeDungeonInfo.Level - 1;
							}
							break;
						case (int)TaskType.FateChapter:
							prog = role.ChallengeDungeonInfo.Chapter - 1;
							break;

						case 1146:
							prog = role.GetRecord(RecordKey.RaceTowerBattle, arg);
							break;

						// Ids not listed read the generic task record.
						default:
							prog = role.GetTaskRecord(id);
							break;
					}
					// Negative progress is reported as 0.
					if (prog >= 0) return prog;
					return 0;
				}
				return role.GetDailyTaskProg(id);
			}
			return 0;
		}

		/// <summary>
		/// Reads the RaceTowerBuy record for the race.
		/// </summary>
		public static int GetRaceTowerLeftTimes(this Role self, int race)
		{
			return self.GetRecord(RecordKey.RaceTowerBuy, race);
		}

		//快速锻炼是否操作过
		public static bool IsExercise(this Role role, int id)
		{
			return role.Profile.IsExercise(id);
		}

		/// <summary>
		/// 获得快速锻炼进度
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		public static void GetExerciseRecive(this Role role, ExerciseRewardConfig config, ref int prog, ref int need)
		{
			// Adds to prog and sets need; the caller's starting prog is kept. need counts every
			// listed id, while ids with no config do not add to prog.
			List<int> ids = new List<int>();
			switch (config.Type)
			{
				case (int)TaskType.AllPveHardExerciseComplete:
					ids = ExerciseDataConfigCategory.Instance.GetConfigs(ExerciseType.Pve, ExerciseLevelType.Beginning);
					break;
				case (int)TaskType.AllPveEasyExerciseComplete:
					ids = ExerciseDataConfigCategory.Instance.GetConfigs(ExerciseType.Pve, ExerciseLevelType.Advanced);
					break;
				case (int)TaskType.AllPvpHardExerciseComplete:
					ids = ExerciseDataConfigCategory.Instance.GetConfigs(ExerciseType.Pvp, ExerciseLevelType.Beginning);
					break;
				case (int)TaskType.AllPvpEasyExerciseComplete:
					ids = ExerciseDataConfigCategory.Instance.GetConfigs(ExerciseType.Pvp, ExerciseLevelType.Advanced);
					break;
				case (int)TaskType.AllExerciseComplete:
					// The total version counts every config and returns early when there are none.
					if (ExerciseDataConfigCategory.Instance.Values == null || ExerciseDataConfigCategory.Instance.Values.Count <= 0)
						return;

					foreach (var data in ExerciseDataConfigCategory.Instance.Values)
					{
						if (data == null)
							continue;

						if (role.IsExercise(data.Id))
						{
							prog += 1;
						}
					}
					need = ExerciseDataConfigCategory.Instance.Values.Count;
					return;
			}
			if (ids == null || ids.Count <= 0)
				return;
			foreach (var id in ids)
			{
				var data1 = ExerciseDataConfigCategory.Instance.Get(id);
				if (data1 == null)
					continue;
				if (role.IsExercise(id))
				{
					prog += 1;
				}
			}
			need = ids.Count;
		}

		/// <summary>
		/// 快速锻炼奖励是否领取过
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static bool IsExerciseReward(this Role role, int id)
		{
			return role.Profile.IsExerciseReward(id);
		}

		/// <summary>
		/// 获取成就奖励领取情况
		/// role.Profile.ServerAchieveBonus;
		/// </summary>
		public static bool CheckServerAchieveBonus(this Role role, int id)
		{
			return role.Profile.CheckServerAchieveBonus(id);
		}
		/// <summary>
		/// 记录条件和条件值回馈奖励是否首次达标
		/// </summary>
		/// <param name="self"></param>
		/// <param name="condition"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static void UpdateTaskAppendBonus(this Role self, int condition, int value)
		{
			// When a daily or weekly reward config lists the condition and value, the current
			// server day is stored under the key built from both.
			if (TaskDailyRewardConfigCategory.Instance.CheckConditonAndValue(condition, value))
			{
				self.SetRecord(RecordKey.TaskReturnBonus, TaskAppendBonus.BuildKey(condition, value), self.Daily.ServerDay);
			}

			if (TaskWeeklyRewardConfigCategory.Instance.CheckConditonAndValue(condition, value))
			{
				self.SetRecord(RecordKey.TaskReturnBonus, TaskAppendBonus.BuildKey(condition, value), self.Daily.ServerDay);
			}
		}

		#endregion

		#region 收益接口


		public static int GetHeroBagLimit(this Role self)
		{
			// The base is 600 when the bag level has no config, plus the expansion profit.
			var config = UnitBagConfigCategory.Instance.Get(self.Profile.UnitBagLevel);
			return (config?.Upper ?? 600) + self.GetProfitInt(ProfitKey.HeroBagExpansion);
		}

		public static int GetHeroBagLimit(this Player self) { return self.Role.GetHeroBagLimit(); }

		public static int GetLadderPayCount(this Role self)
		{
			// Base of 50 purchases plus profit.
			return 50 + self.GetProfitInt(ProfitKey.LadderPayCount);
		}

		public static int GetLadderPayCount(this Player self) { return self.Role.GetLadderPayCount(); }

		public static int GetLodePayCount(this Role self, LodesConfig config)
		{
			return config.Pay + self.GetProfitInt(ProfitKey.LodePayCount);
		}

		public static int GetLodePayCount(this Player self, LodesConfig config) { return self.Role.GetLodePayCount(config); }

		public static int GetExploreOnceExp(this Role self, int value)
		{
			return self.GetProfit(value, true, ProfitKey.ExploreExp);
		}

		public static int GetExploreOnceExp(this Player self, int value) { return self.Role.GetExploreOnceExp(value); }

		public static int GetExploreOnceGold(this Role self, int value)
		{
			// The month card adds rate × base value, not the profit-adjusted one. Example: value
			// 100 with rate 0.2 adds 20.
			int charge = 0;
			if (self.IsInMonthCard())
			{
				var rate = CommonConfig.VipCardExploreUnitExpGold;
				charge += (int)(rate * value);
			}
			return self.GetProfit(value, true, ProfitKey.ExploreGold) + charge;
		}

		public static int GetExploreOnceGold(this Player self, int value) { return self.Role.GetExploreOnceGold(value); }

		public static int GetExploreOnceUnitExp(this Role self, int value)
		{
			int charge = 0;
			if (self.IsInMonthCard())
			{
				var rate = CommonConfig.VipCardExploreUnitExpGold;
				charge += (int)(rate * value);
			}
			return self.GetProfit(value, true, ProfitKey.ExploreUnitExp) + charge;
		}

		public static int GetExploreOnceUnitExp(this Player self, int value) { return self.Role.GetExploreOnceUnitExp(value); }

		public static int GetExploreOnceDust(this Role self, int value)
		{
			// The flat dust bonus is added first, then the profit percentage, then the season card
			// multiplies by (1 + bonus).
			value += self.ProfitData.GetAttr(ProfitKey.ExploreDustNum).RawInt();
			Fix64 vipCard = 0;
			if (self.IsInSeasonCard())
			{
				vipCard = CommonConfig.VipCardExploreDust;
			}
			return ((int)(self.GetProfit(value, true, ProfitKey.ExploreDust) * (1 + vipCard)));
		}

		public static int GetExploreOnceDust(this Player self, int value) { return self.Role.GetExploreOnceDust(value); }

		public static int GetExploreOnceDiamond(this Role self, int value)
		{
			return self.GetProfit(value, true, ProfitKey.ExploreDiamond);
		}

		public static int GetExploreOnceDiamond(this Player self, int value) { return self.Role.GetExploreOnceDiamond(value); }

		public static int GetExploreOnceBoxChip(this Role self, int value)
		{
			return self.GetProfit(value, true, ProfitKey.ExploreBox);
		}

		public static int GetExploreOnceBoxChip(this Player self, int value) { return self.Role.GetExploreOnceBoxChip(value); }

		//每天的关卡挂机时长
		public static int GetExploreMaxTime(this Role self)
		{
			// Minutes converted to seconds: (720 + bonus minutes) × 60, then the profit
			// percentage. Example: a 60-minute bonus gives 46800 before the percentage.
			int value = (720 + self.GetProfitInt(ProfitKey.ExploreMaxTimeValue)) * 60;
			return self.GetProfit(value, true, ProfitKey.ExploreMaxTime);
		}

		public static int GetExploreMaxTime(this Player self) { return self.Role.GetExploreMaxTime(); }

		/// <summary>
		/// These pass-through getters return value unchanged.
		/// </summary>
		public static int GetAssignBonusDiamond(this Role self, int value)
		{
			return value;
		}

		public static int GetAssignBonusDiamond(this Player self, int value) { return self.Role.GetAssignBonusDiamond(value); }

		public static int GetAssignBonusStone(this Role self, int value)
		{
			return value;
		}

		public static int GetAssignBonusStone(this Player self, int value) { return self.Role.GetAssignBonusStone(value); }

		public static int GetAssignTime(this Role self, int value)
		{
			return value;
		}

		public static int GetAssignTime(this Player self, int value) { return self.Role.GetAssignTime(value); }

		public static int GetPassLevelGold(this Role self, int value)
		{
			return value;
		}

		public static int GetPassLevelGold(this Player self, int value) { return self.Role.GetPassLevelGold(value); }

		public static int GetPassLevelExp(this Role self, int value)
		{
			return value;
		}

		public static int GetPassLevelExp(this Player self, int value) { return self.Role.GetPassLevelExp(value); }

		public static int GetShopItemPrice(this Role self, PlayShopConfig config)
		{
			// A flat discount applies first, then the percentage only on a positive price; the
			// result is never below 0.
			var price = config.CostCount;

			if (!string.IsNullOrEmpty(config.Attr))
			{
				price -= self.GetProfitInt(config.Attr);
			}
			if (!string.IsNullOrEmpty(config.AttrPt))
			{
				if (price > 0)
				{
					price = self.GetProfit(price, false, config.AttrPt);
				}
			}
			return price < 0 ? 0 : price;
		}

		public static int GetShopItemPrice(this Player self, PlayShopConfig config) { return self.Role.GetShopItemPrice(config); }

		//召唤所需黄金
		public static int GetArkLabUpgradeGold(this Role self, int value)
		{
			return value;
		}

		public static int GetArkLabUpgradeGold(this Player self, int value) { return self.Role.GetArkLabUpgradeGold(value); }

		//召唤所需时间
		public static int GetArkLabUpgradeStone(this Role self, int value)
		{
			return value;
		}

		public static int GetArkLabUpgradeStone(this Player self, int value) { return self.Role.GetArkLabUpgradeStone(value); }

		//回收所需时间
		public static int GetArkLabUpgradeTime(this Role self, int value)
		{
			return value;
		}

		//回收所获得
		public static int GetHeroUpgradeCostGold(this Role self, int value)
		{
			return value;
		}

		public static int GetHeroUpgradeCostGold(this Player self, int value) { return self.Role.GetHeroUpgradeCostGold(value); }

		public static int GetArmorUpgradeCostGold(this Role self, int value)
		{
			return value;
		}

		public static int GetArmorUpgradeCostGold(this Player self, int value) { return self.Role.GetArmorUpgradeCostGold(value); }

		//增幅器升级所需金币
		public static int GetAmplifierUpgradeCostGold(this Role self, int value)
		{
			return value;
		}

		public static int GetAmplifierUpgradeCostGold(this Player self, int value) { return self.Role.GetAmplifierUpgradeCostGold(value); }

		//每日boss挑战购买次数（从表格读）
		public static int GetDailyBossBuyCount(this Role self)
		{
			return self.GetProfitInt(ProfitKey.DailyBossPayCount);
		}

		public static int GetDailyBossBuyCount(this Player self) { return self.Role.GetDailyBossBuyCount(); }

		// 每日免费boss挑战次数
		public static int GetDailyBossFreeCount(this Role self)
		{
			// Free daily boss tries are fixed at 3.
			int inital = 3;
			return inital;
		}

		public static int GetDailyBossFreeCount(this Player self) { return self.Role.GetDailyBossFreeCount(); }

		public static int GetDailyBossMaxCount(this Role self)
		{
			// Max tries = free tries + tries bought.
			return self.GetDailyBossFreeCount() + self.DailyBossInfo.BattleBuy;
		}

		public static int GetDailyBossMaxCount(this Player self) { return self.Role.GetDailyBossMaxCount(); }

		//每日普通抽卡次数
		public static int GetTotalDailyFreeNormalDraw(this Role self)
		{
			// 1 free draw per day plus profit.
			return 1 + self.GetProfitInt(ProfitKey.NormalDrawFreeMore);
		}

		//每日高级抽卡次数
		public static int GetTotalDailyFreeDraw(this Role self)
		{
			return 1 + self.GetProfitInt(ProfitKey.DrawFreeMore);
		}

		public static int GetTotalDailyFreeNormalDraw(this Player self) { return self.Role.GetTotalDailyFreeNormalDraw(); }

		public static int GetTotalDailyFreeDraw(this Player self) { return self.Role.GetTotalDailyFreeDraw(); }

		public static int GetTotalDailyRemnantFreeDraw(this Role self)
		{
			return 1;
		}

		public static int GetTotalDailyShapeFreeDraw(this Role self)
		{
			return 1;
		}

		public static int GetTotalDailyRemnantFreeDraw(this Player self) { return self.Role.GetTotalDailyRemnantFreeDraw(); }
		
		public static int GetRemnantMaxDiamondTimes(this Role self)
		{
			// 20 diamond draws, or 50 with the collection card.
			int mulValue = 20;
			if (self.IsInCollectionCard())
			{
				mulValue += 30;
			}
			return mulValue;
		}

		public static int GetRemnantDiamondCost(this Role self, int times)
		{
			// Ten draws cost 2000, any other count costs 220 each, and the collection card takes
			// 10% off. Example: 10 draws with the card cost 1800; 5 draws cost 990.
			int origin = 0;
			if (times == 10)
			{
				origin = 2000;
			}
			else
			{
				origin = 220 * times;
			}

			if (self.IsInCollectionCard())
			{
				origin = origin * 90 / 100;
			}

			return origin;
		}

		public static int GetTotalDailyShapeFreeDraw(this Player self) => self.Role.GetTotalDailyShapeFreeDraw();

		public static int GetExploreQuickFreeTimes(this Role self, long time = -1)
		{
			// 1 free use, plus 2 with the explore card, plus 1 for each open ExploreLimit theme.
			int basicTimes = 1;
			if (self.IsInExploreCard(time))
			{ // 探索卡
				basicTimes += 2;
			}
			var theme = self.GetThemeByType((int)ThemeType.ExploreLimit);
			if (theme != null && theme.IsOpening())
			{ // 二选一
				basicTimes += 1;
			}
			theme = self.GetThemeByType((int)ThemeType.ExploreLimit2);
			if (theme != null && theme.IsOpening())
			{ // 二选一2
				basicTimes += 1;
			}
			return basicTimes;
		}

		public static int GetExploreQuickFreeTimes(this Player self)
		{
			return self.Role.GetExploreQuickFreeTimes();
		}

		public static int GetExploreQuickMaxTimes(this Role self, long time = -1)
		{
			// 3 plus profit, plus 6 with the explore card, plus 3 for each open ExploreLimit
			// theme. Example: with everything active that is 15 plus profit.
			int basicTimes = 3 + self.GetProfitInt(ProfitKey.ExploreQuickPayNum);
			if (self.IsInExploreCard(time))
			{ // 探索卡
				basicTimes += 2;

				basicTimes += 4;
			}
			var theme = self.GetThemeByType((int)ThemeType.ExploreLimit);
			if (theme != null && theme.IsOpening())
			{ // 二选一
				basicTimes += 1;
				basicTimes += 2;
			}
			theme = self.GetThemeByType((int)ThemeType.ExploreLimit2);
			if (theme != null && theme.IsOpening())
			{ // 二选一2
				basicTimes += 1;
				basicTimes += 2;
			}
			return basicTimes;
		}

		public static int GetExploreQuickMaxTimes(this Player self)
		{
			return self.Role.GetExploreQuickMaxTimes();
		}

		public static int GetShapeDrawMaxDaimondTimes(this Role self)
		{
			// Same numbers as the remnant draws, but tied to the shape card.
			int mulValue = 20;
			if (self.IsInShapeCard())
			{
				mulValue += 30;
			}
			return mulValue;
		}

		public static int GetShapeDrawDiamondCost(this Role self, int times)
		{
			int origin = 0;
			if (times == 10)
			{
				origin = 2000;
			}
			else
			{
				origin = 220 * times;
			}

			if (self.IsInShapeCard())
			{
				origin = origin * 90 / 100;
			}

			return origin;
		}


		/// <summary>
		/// These ads and draw settings are fixed values.
		/// </summary>
		public static int GetAdsBonusCount(this Role self)
		{
			return 4;
		}

		public static int GetAdsBonusCount(this Player self) { return self.Role.GetAdsBonusCount(); }

		public static bool IsAdsBonusUpgraded(this Role self)
		{
			return false;
		}

		public static bool IsAdsBonusUpgraded(this Player self) { return self.Role.IsAdsBonusUpgraded(); }

		public static bool CanAdsAllReceive(this Role self)
		{
			return false;
		}

		public static bool CanAdsAllReceive(this Player self) { return self.Role.CanAdsAllReceive(); }

		public static bool IsFreeRaceDrawUnlock(this Role self)
		{
			return false;
		}

		public static bool IsFreeRaceDrawUnlock(this Player self) { return self.Role.IsFreeRaceDrawUnlock(); }

		#endregion

		public static int GetItemNum(this Role role, int classId)
		{
			return role.Items.GetItemNum(classId);
		}

		public static int GetItemNumByIID(this Role role, long iid)
		{
			return role.Items.GetItemNumByIID(iid);
		}

		/// <summary>
		/// Checks items first, then equipment; 0 when the IID is in neither.
		/// </summary>
		public static int GetItemOrEquipNumByIID(this Role role, long iid)
		{
			var item = GetItemOrEquip(role, iid);
			if (item != null)
				return item.Amount;
			return 0;
		}

		public static ItemEns GetItemOrEquip(this Role role, long iid)
		{
			var item = GetItem(role, iid);
			if (item != null)
				return item;
			return GetEquip(role, iid);
		}

		public static ItemEns GetItem(this Role role, long iid)
		{
			return role.Items.GetItem(iid);
		}

		/// <summary>
		/// Equipment is keyed by the IID's UID string.
		/// </summary>
		public static EquipEns GetEquip(this Role role, long iid)
		{
			return role.Equips.Query<EquipEns>(RadixHelper.UID(iid));
		}

        public static HeroEquipEns GetHeroEquip(this Role role, long iid)
        {
            return role.HeroEquips.Get(iid);
        }

		/// <summary>
		/// Used bag slots: one per item entry with a positive Amount and a NoSpace-free config, one
		/// per equipment entity, and one per emblem.
		/// </summary>
		public static int GetUsedSpace(this Role self)
		{
			var count = 0;
			var con = self.Items;
			foreach (ItemEns kv in con.Values)
			{
				if (kv.Amount > 0)
				{
					var cfg = ItemConfigCategory.Instance.Get(kv.ClassId);
					if (cfg != null && !cfg.NoSpace)
					{
						++count;
					}
				}
			}
			var equips = self.Equips;
			foreach (var kv in equips.Values)
			{
				++count;
			}
			count += self.Emblems.Count;
			return count;
		}

		/// <summary>
		/// Returns Bag_Full when the bonus needs more slots than are free, otherwise null.
		/// </summary>
		public static string CheckBonus(this Role role, BonusInfo bonus)
		{
			return role.CheckBonus(new BonusInfo[] { bonus });
		}

		public static string CheckBonus(this Role role, System.Collections.Generic.IList<DData> list)
		{
			return role.CheckBonus(BonusInfo.Restore(list));
		}

		public static string CheckBonus(this Role role, System.Collections.Generic.IList<BonusInfo> list)
		{
			if (list == null || list.Count <= 0) return null;

			// Merging first makes repeated entries of one class count once against stack room.
			var merge = BonusInfoExtensions.Add(ETModel.BonusInfos.Create(), list).Export();
			var space = GameConstant.MAX_BAG_LIMIT - role.GetUsedSpace();
			foreach (var info in merge)
			{
				// Fails as soon as the running free space goes below zero.
				space -= role.GetRequireBagCount(info);
				if (space < 0) return TipIds.Bag_Full;
			}
			return null;
		}
        /// <summary>
        /// 检查特殊的邮件--用于邮件关心进度
        /// </summary>
        /// <param name="role"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string CheckSpecialMailBonus(this Role role, System.Collections.Generic.IList<BonusInfo> list)
        {
            // Returns BoardPoints_Full when ScrollOfFortune would reach or pass the maximum.
            // Example: max 100, holding 90, adding 10 reports full.
            if (list == null || list.Count <= 0) return null;

            var merge = BonusInfoExtensions.Add(ETModel.BonusInfos.Create(), list).Export();

            foreach (var info in merge)
            {
                if (info.ClassId == CommonConfig.ScrollOfFortune)
                {
                    var maxRewardBoardPoints = role.Player.GetMaxRewardBoardPoints();
                    if (role.GetItemNum(CommonConfig.ScrollOfFortune) + info.Amount >= maxRewardBoardPoints)
                        return TipIds.BoardPoints_Full;
                }
            }

            return null;
        }

        /// <summary>
        /// Currencies, units, collections and fake items need no slot. Shapes need one only while
        /// Shape is locked, since they are then stored as items. Gold equipment needs one slot per
        /// copy, lower equipment one slot.
        /// </summary>
        private static int GetRequireBagCount(this Role role, BonusInfo info)
		{
            switch (info.Type)
			{
				case ItemType.Gold:
				case ItemType.Diamond:
				case ItemType.Exp:
				case ItemType.Unit:
				case ItemType.Collection:
				case ItemType.Voucher:
				case ItemType.FakeItem:
					return 0;
				case ItemType.Shape:
					if (!role.IsUnlock(UnlockKind.Shape)) return 1;
					return 0;
				case ItemType.Equip:
					if (ItemConfigCategory.Instance.GetItemQuality(info.ClassId).IsGreaterOrEqual(Quality.Gold)) return (int)info.Amount;
					return 1;
			}
			return role.GetRequireBagCount(info.ClassId, (int)info.Amount);
		}

		/// <summary>
		/// Single-item check: a bag shortfall gives Bag_Full, otherwise null.
		/// </summary>
		public static string CheckBonus(this Role role, int classId, int amount)
		{
			var space = GameConstant.MAX_BAG_LIMIT - role.GetUsedSpace();
			var count = role.GetRequireBagCount(classId, amount);
			if (count > 0 && count > space) return TipIds.Bag_Full;
			return null;
		}

		/// <summary>
		/// Slots needed for one class: 0 for NoSpace or fake items, one per copy for Gold equipment
		/// or parts, and one for lower qualities. Stackables first use room in existing stacks,
		/// then need ceil(rest / limit). An unknown config needs count slots.
		/// </summary>
		private static int GetRequireBagCount(this Role role, int classId, int count)
		{
			var config = ItemConfigCategory.Instance.Get(classId);
			if (config != null)
			{
				if (config.NoSpace || config.ItemType == ItemType.FakeItem)
				{
					// 不占用
					return 0;
				}
				var limit = config.Limit;
				var type = ItemConfigCategory.Instance.GetItemType(classId);
				if (ItemType.Equip.Is(type) || ItemType.Part.Is(type))
				{
					if (config.Quality.IsQualityGreaterOrEqual(Quality.Gold))
					{
						// 装备类型的特殊处理
						return count;
					}
					return 1;
				}
				if (limit > 0)
				{
					var list = role.Items.FindByClassId(classId, false);
					if (list != null)
					{
						foreach (var v in list)
						{
							// Example: limit 99 with stacks of 95 and 99 and 210 incoming leaves
							// 206 after the partial stack, needing ceil(206 / 99) = 3 slots.
							count -= limit - v.Amount;
							if (count <= 0)
								return 0;
						}
					}
					return (count + limit - 1) / limit;
				}
				else
				{
					// A non-stackable item needs a slot only when the role does not have it yet.
					var ens = role.Items.GetItem(classId);
					if (ens != null)
						return 0;
					return 1;
				}
			}
			return count;
		}

		public static bool CheckCost(this Role self, int classId, int amount)
		{
			// A negative cost is logged and refused; a zero cost passes.
			if (amount < 0)
			{
				Log.Error($"消耗错误：Item【{classId}】,Num:【{amount}】");
				return false;
			}
			switch (classId)
			{
				case CommonConfig.ConvGold:
					return self.CheckGold(amount);
				case CommonConfig.ConvDiamond:
					return self.CheckDiamond(amount);
				case CommonConfig.ConvUnitExp:
					return self.CheckUnitExp(amount);
				default:
					return self.GetItemNum(classId) >= amount;
			}
		}

		/// <summary>
		/// Same tests as CheckCost, but returns the TipIds message for the missing resource, or
		/// null when affordable.
		/// </summary>
		public static string CheckCostX(this Role self, int classId, int amount)
		{
			if (amount < 0)
			{
				Log.Error($"消耗错误：Item【{classId}】,Num:【{amount}】");
				return TipIds.Data_Error;
			}
			switch (classId)
			{
				case CommonConfig.ConvGold:
					if (!self.CheckGold(amount))
						return TipIds.NotEnough_Gold;
					break;
				case CommonConfig.ConvDiamond:
					if (!self.CheckDiamond(amount))
						return TipIds.NotEnough_Diamond;
					break;
				case CommonConfig.ConvUnitExp:
					if (!self.CheckUnitExp(amount))
						return TipIds.NotEnough_UnitExp;
					break;
				default:
					if (self.GetItemNum(classId) < amount)
						return TipIds.NotEnough_Item;
					break;
			}
			return null;
		}

		public static RewardInfos GetCoinBox(this Player self, int count, bool isShop)
		{
			RewardInfos rewardInfos = new RewardInfos();
			var exploreConfig = ExploreConfigCategory.Instance.GetConfig(ExploreSortType.Gold);
			var (currChapter, currLevel) = self.ExploreInfo.GetChapterLevel();
			var product = exploreConfig.GetProduct(currChapter, currLevel);
			// product comes from the explore config at the current chapter and level; a product of
			// 0 gives empty rewards.
			if (product > 0)
			{
				int quantity = count * product;
				rewardInfos.Add(CommonConfig.ConvGold, quantity);
			}
			return rewardInfos;
		}

		public static RewardInfos GetUnitExpBox(this Player self, int count)
		{
			RewardInfos rewardInfos = new RewardInfos();
			var exploreConfig = ExploreConfigCategory.Instance.GetConfig(ExploreSortType.UnitExp);
			var (currChapter, currLevel) = self.ExploreInfo.GetChapterLevel();
			var product = exploreConfig.GetProduct(currChapter, currLevel);
			if (product > 0)
			{
				rewardInfos.Add(CommonConfig.ConvUnitExp, product * count);
			}
			return rewardInfos;
		}

		public static RewardInfos GetExpBox(this Player self, int count)
		{
			RewardInfos rewardInfos = new RewardInfos();
			var exploreConfig = ExploreConfigCategory.Instance.GetConfig(ExploreSortType.Exp);
			var (currChapter, currLevel) = self.ExploreInfo.GetChapterLevel();
			var product = exploreConfig.GetProduct(currChapter, currLevel);
			if (product > 0)
			{
				rewardInfos.Add(CommonConfig.ConvExp, product * count);
			}
			return rewardInfos;
		}

		public static RewardInfos GetDustBox(this Player self, int count)
		{
			RewardInfos rewardInfos = new RewardInfos();
			var exploreConfig = ExploreConfigCategory.Instance.GetConfig(ExploreSortType.Dust);
			var (currChapter, currLevel) = self.ExploreInfo.GetChapterLevel();
			var product = exploreConfig.GetProduct(currChapter, currLevel);
			if (product > 0)
			{
				int duration = exploreConfig.GetInterval(self.Role);
				// Integer division. Example: product 2, count 60, MINUTE_TO_SECOND 60 and interval
				// 30 give 240.
				int quantity = product * count * GameConstant.MINUTE_TO_SECOND / duration;
				rewardInfos.Add(CommonConfig.ConvDust, quantity);
			}
			return rewardInfos;
		}
		

		#region 每日活跃任务

		public static int GetDailyTaskProg(this Role self, int id)
		{
			// Reads only the progress field; the bonus bit is not part of the value.
			return GetDailyRecord(self, RecordKey.DailyTask, id).GetBitsValue(DAILY_TASK_BONUS_BIT + 1, DAILY_TASK_PROG_BITS);
		}

		public static void AddDailyTaskProg(this Role self, int id, int prog = 1)
		{
			// The stored value, bonus bit included, is the base for SetBitsValue, which writes
			// only the progress field.
			var value = GetDailyRecord(self, RecordKey.DailyTask, id);
			prog += value.GetBitsValue(DAILY_TASK_BONUS_BIT + 1, DAILY_TASK_PROG_BITS);
			// Example: 65530 plus 10 is clamped to 65535.
			if (prog > MAX_DAILY_TASK_PROG) prog = MAX_DAILY_TASK_PROG;
			self.SetDailyRecord(RecordKey.DailyTask, id, value.SetBitsValue(DAILY_TASK_BONUS_BIT + 1, DAILY_TASK_PROG_BITS, prog), notify: false);
		}

		/// <summary>
		/// Marks progress 1 only when it is 0, so repeated calls change nothing.
		/// </summary>
		public static void SetDailyTaskProg(this Role self, int id)
		{
			var value = GetDailyRecord(self, RecordKey.DailyTask, id);
			if (value.GetBitsValue(DAILY_TASK_BONUS_BIT + 1, DAILY_TASK_PROG_BITS) == 0)
			{
				self.SetDailyRecord(RecordKey.DailyTask, id, value.SetBitsValue(DAILY_TASK_BONUS_BIT + 1, DAILY_TASK_PROG_BITS, 1), notify: false);
			}
		}

		/// <summary>
		/// Sets the bonus bit, leaving progress as it is.
		/// </summary>
		public static void SetDailyTaskBonus(this Role self, int id)
		{
			var value = GetDailyRecord(self, RecordKey.DailyTask, id);
			value.SetBit(DAILY_TASK_BONUS_BIT, true);
			self.SetDailyRecord(RecordKey.DailyTask, id, value, notify: true);
		}

		public static bool IsDailyTaskBonus(this Role self, int id)
		{
			var value = GetDailyRecord(self, RecordKey.DailyTask, id);
			return value.CheckBit(DAILY_TASK_BONUS_BIT);
		}

		public static void SetDailyActiveBonus(this Role self, int id)
		{
			self.SetDailyRecord(RecordKey.DailyTaskActiveBonus, id);
		}

		/// <summary>
		/// The stored value is the highest claimed tier; any id at or below it counts as claimed.
		/// </summary>
		public static bool IsDailyActiveBonus(this Role self, int id)
		{
			return id <= self.GetDailyRecord(RecordKey.DailyTaskActiveBonus);
		}

		public static void RefreshDailyTaskProg(this Role self, int id)
		{
			self.AddExtraMessage(ExtraMessageType.DailyTask, id);
		}
		/// <summary>
		/// Task records use key id - 1000. Example: task 1078 uses sub-key 78.
		/// </summary>
		public static void AddTaskRecord(this Role self, int id, int value = 1)
		{
			int key = id - 1000;
			self.AddRecord(RecordKey.Tasks, key, value);
		}
		public static void SetTaskRecord(this Role self, int id, int value)
		{
			int key = id - 1000;
			self.SetRecord(RecordKey.Tasks, key, value);
		}

		/// <summary>
		/// Only raises the task record; lower values are ignored.
		/// </summary>
		public static void SetTaskMaxRecord(this Role self, int id, int value)
		{
			int key = id - 1000;
			if (value > self.GetRecord(RecordKey.Tasks, key))
				self.SetRecord(RecordKey.Tasks, key, value);
		}

		public static int GetTaskRecord(this Role self, int id)
		{
			int key = id - 1000;
			return self.GetRecord(RecordKey.Tasks, key);
		}

		/// <summary>
		/// 刷新任务之就绪  cfg.IsPrepare TaskType.RefineGe
		/// </summary>
		/// <param name="self"></param>
		/// <param name="id"></param>
		public static void RefreshTaskProg(this Role self, int id = 0)
		{
			// Queues a TaskType message so task progress is sent to the client.
			self.AddExtraMessage(ExtraMessageType.TaskType, id);
		}
		#endregion

		#region 每周活跃任务

		/// <summary>
		/// Weekly progress works the same way as daily, but reads the WeeklyRecord store.
		/// </summary>
		public static int GetWeeklyTaskProg(this Role self, int id)
		{
			return GetWeeklyRecord(self, RecordKey.WeeklyTask, id).GetBitsValue(WEEK_TASK_BONUS_BIT + 1, WEEK_TASK_PROG_BITS);
		}

		public static void AddWeeklyTaskProg(this Role self, int id, int prog = 1)
		{
			var value = GetWeeklyRecord(self, RecordKey.WeeklyTask, id);
			prog += value.GetBitsValue(WEEK_TASK_BONUS_BIT + 1, WEEK_TASK_PROG_BITS);
			if (prog > MAX_WEEK_TASK_PROG) prog = MAX_WEEK_TASK_PROG;
			self.SetWeeklyRecord(RecordKey.WeeklyTask, id, value.SetBitsValue(WEEK_TASK_BONUS_BIT + 1, WEEK_TASK_PROG_BITS, prog), notify: false);
		}

		public static void SetWeeklyTaskProg(this Role self, int id)
		{
			var value = GetWeeklyRecord(self, RecordKey.WeeklyTask, id);
			if (value.GetBitsValue(WEEK_TASK_BONUS_BIT + 1, WEEK_TASK_PROG_BITS) == 0)
			{
				self.SetWeeklyRecord(RecordKey.WeeklyTask, id, value.SetBitsValue(WEEK_TASK_BONUS_BIT + 1, WEEK_TASK_PROG_BITS, 1), notify: false);
			}
		}

		public static void SetWeeklyTaskBonus(this Role self, int id)
		{
			var value = GetWeeklyRecord(self, RecordKey.WeeklyTask, id);
			value.SetBit(WEEK_TASK_BONUS_BIT, true);
			self.SetWeeklyRecord(RecordKey.WeeklyTask, id, value, notify: true);
		}

		public static bool IsWeeklyTaskBonus(this Role self, int id)
		{
			var value = GetWeeklyRecord(self, RecordKey.WeeklyTask, id);
			return value.CheckBit(WEEK_TASK_BONUS_BIT);
		}

		public static void SetWeeklyActiveBonus(this Role self, int id)
		{
			self.SetWeeklyRecord(RecordKey.WeeklyTaskActiveBonus, id);
		}

		public static bool IsWeeklyActiveBonus(this Role self, int id)
		{
			return id <= self.GetWeeklyRecord(RecordKey.WeeklyTaskActiveBonus);
		}

		public static void RefreshtWeeklyTaskProg(this Role self, int id)
		{
			self.AddExtraMessage(ExtraMessageType.WeeklyTask, id);
		}

		#endregion

		#region Record

		private static string GetRecordKey(int type)
		{
			return RecordKey.GetKey(type);
		}

		private static string GetRecordKey(int type, int subType)
		{
			return RecordKey.GetKey(type, subType);
		}

		private static BitFlagValue GetRecordFlagValue(int type)
		{
			return RecordKey.GetFlagValue(type);
		}

		public static bool SetRecord(this Role self, int type, bool flag, System.Action callback = null)
		{
			// Status types keep bits in Record, other types store 1 or 0. Returns true only on
			// change, and the message reports the opposite flag as the old value.
			if (RecordKey.IsStatus(type))
			{
				if (self.Record.CheckStatus(type) != flag)
				{
					self.Record.SetStatus(type, flag);
					self.SendRecord(type, callback, flag ? 0 : 1);
					return true;
				}
			}
			else if (HasRecord(self, type) != flag)
			{
				self.SetRecord(type, flag ? 1 : 0, callback);
				return true;
			}
			return false;
		}

		public static bool SetRecord(this Role self, int type, int subType, bool flag, System.Action callback = null)
		{
			if (RecordKey.IsStatus(type))
			{
				var fv = GetRecordFlagValue(type);
				if (fv.Check(self.Record, subType) != flag)
				{
					fv.Set(self.Record, subType, flag);
					self.SendRecord(type, subType, callback, flag ? 0 : 1);
					return true;
				}
			}
			else if (HasRecord(self, type, subType) != flag)
			{
				self.SetRecord(type, subType, flag ? 1 : 0, callback);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Always writes and sends, even when the value did not change.
		/// </summary>
		public static void SetRecord(this Role self, int type, int value, System.Action callback = null)
		{
			var key = GetRecordKey(type);
			var old = self.Record.GetInt(key, 0);
			self.Record.SetInt(key, value);
			self.SendRecord(type, callback, old);
		}

		public static void SetRecord(this Role self, int type, int subType, int value, System.Action callback = null)
		{
			var key = GetRecordKey(type, subType);
			var old = self.Record.GetInt(key, 0);
			self.Record.SetInt(key, value);
			self.SendRecord(type, subType, callback, old);
		}

		/// <summary>
		/// Only raises the record; returns true when it changed.
		/// </summary>
		public static bool SetMaxRecord(this Role self, int type, int value, System.Action callback = null)
		{
			var key = GetRecordKey(type);
			var old = self.Record.GetInt(key, 0);
			if (old < value)
			{
				self.Record.SetInt(key, value);
				self.SendRecord(type, callback, old);
				return true;
			}
			return false;
		}

		public static bool SetMaxRecord(this Role self, int type, int subType, int value, System.Action callback = null)
		{
			var key = GetRecordKey(type, subType);
			var old = self.Record.GetInt(key, 0);
			if (old < value)
			{
				self.Record.SetInt(key, value);
				self.SendRecord(type, subType, callback, old);
				return true;
			}
			return false;
		}

		public static void AddRecord(this Role self, int type, int value = 1, System.Action callback = null)
		{
			var key = GetRecordKey(type);
			var old = self.Record.GetInt(key, 0);
			// Saturating add for positive values. Example: 2147483640 + 100 is stored as
			// int.MaxValue.
			var tmp = int.MaxValue - old < value ? int.MaxValue : old + value;
			self.Record.SetInt(key, tmp);
			self.SendRecord(type, callback, old);
		}

		public static void AddRecord(this Role self, int type, int subType, int value, System.Action callback = null)
		{
			var key = GetRecordKey(type, subType);
			var old = self.Record.GetInt(key, 0);
			var tmp = int.MaxValue - old < value ? int.MaxValue : old + value;
			self.Record.SetInt(key, tmp);
			self.SendRecord(type, subType, callback, old);
		}

		/// <summary>
		/// Removes the key and reports the old value.
		/// </summary>
		public static void RemoveRecord(this Role self, int type, System.Action callback = null)
		{
			var key = GetRecordKey(type);
			var old = self.Record.GetInt(key, 0);
			self.Record.Remove(key);
			self.SendRecord(type, callback, old);
		}

		public static void RemoveRecord(this Role self, int type, int subType, System.Action callback = null)
		{
			var key = GetRecordKey(type, subType);
			var old = self.Record.GetInt(key, 0);
			self.Record.Remove(key);
			self.SendRecord(type, subType, callback, old);
		}

		public static int GetRecord(this Role self, int type)
		{
			return self.Record.GetInt(GetRecordKey(type), 0);
		}

		public static int GetRecord(this Role self, int type, int subType)
		{
			return self.Record.GetInt(GetRecordKey(type, subType), 0);
		}

		/// <summary>
		/// 导出record。非位标式record仅满足startSubType~maxSubType之间的子项
		/// </summary>
		/// <param name="self"></param>
		/// <param name="type"></param>
		/// <param name="maxSubType"></param>
		/// <param name="startSubType"></param>
		/// <returns></returns>
		public static DData DumpRecord(this Role self, int type, int maxSubType, int startSubType = 1)
		{
			// Flag types are dumped through their flag value up to maxSubType. Other types include
			// only the sub-keys present in [start, max].
			if (RecordKey.IsStatus(type))
			{
				return GetRecordFlagValue(type).Dump(self.Record, maxSubType, null);
			}

			var result = new DData();
			for (var i = startSubType; i <= maxSubType; ++i)
			{
				string key = GetRecordKey(type, i);
				if (self.Record.Contains(key))
				{
					result.Set(key, self.Record.GetInt(key, 0));
				}
			}
			return result;
		}

		public static bool HasRecord(this Role self, int type)
		{
			if (RecordKey.IsStatus(type))
			{
				return self.Record.CheckStatus(type);
			}

			// Only positive values count as present.
			return self.Record.GetInt(GetRecordKey(type), 0) > 0;
		}

		public static bool HasRecord(this Role self, int type, int subType)
		{
			if (RecordKey.IsStatus(type))
			{
				return GetRecordFlagValue(type).Check(self.Record, subType);
			}

			return self.Record.GetInt(GetRecordKey(type, subType), 0) > 0;
		}

		/// <summary>
		/// Queues a Record extra message with the type, the sub-type (0 when there is none) and the
		/// old value.
		/// </summary>
		private static void SendRecord(this Role self, int type, System.Action callback = null, int oldValue = 0)
		{
			self.AddExtraMessage(ExtraMessageType.Record, type, 0, oldValue);
		}

		private static void SendRecord(this Role self, int type, int subType, System.Action callback = null, int oldValue = 0)
		{
			self.AddExtraMessage(ExtraMessageType.Record, type, subType, oldValue);
		}

		#endregion

		#region DailyRecord

		/// <summary>
		/// The DailyRecord store follows the same rules as Record; it is cleared on the daily
		/// rollover.
		/// </summary>
		public static bool SetDailyRecord(this Role self, int type, bool flag, System.Action callback = null, bool notify = true)
		{
			if (RecordKey.IsStatus(type))
			{
				if (self.DailyRecord.CheckStatus(type) != flag)
				{
					self.DailyRecord.SetStatus(type, flag);
					self.SendDailyRecord(type, callback, notify, flag ? 0 : 1);
					return true;
				}
			}
			else if (self.HasDailyRecord(type) != flag)
			{
				self.SetDailyRecord(type, flag ? 1 : 0, callback, notify);
				return true;
			}
			return false;
		}

		public static bool SetDailyRecord(this Role self, int type, int subType, bool flag, System.Action callback = null, bool notify = true)
		{
			if (RecordKey.IsStatus(type))
			{
				var fv = GetRecordFlagValue(type);
				if (fv.Check(self.DailyRecord, subType) != flag)
				{
					fv.Set(self.DailyRecord, subType, flag);
					self.SendDailyRecord(type, subType, callback, notify, flag ? 0 : 1);
					return true;
				}
			}
			else if (self.HasDailyRecord(type, subType) != flag)
			{
				self.SetDailyRecord(type, subType, flag ? 1 : 0, callback);
				return true;
			}
			return false;
		}

		public static void SetDailyRecord(this Role self, int type, int value, System.Action callback = null, bool notify = true)
		{
			var key = GetRecordKey(type);
			var old = self.DailyRecord.GetInt(key, 0);
			self.DailyRecord.SetInt(key, value);
			self.SendDailyRecord(type, callback, notify, old);
		}

		public static void SetDailyRecord(this Role self, int type, int subType, int value, System.Action callback = null, bool notify = true)
		{
			var key = GetRecordKey(type, subType);
			// For DailyTask, the old value reported is the unpacked progress, not the raw packed
			// int.
			var old = type == RecordKey.DailyTask ? self.GetDailyTaskProg(subType) : self.DailyRecord.GetInt(key, 0);
			self.DailyRecord.SetInt(key, value);
			self.SendDailyRecord(type, subType, callback, notify, old);
		}

		/// <summary>
		/// Saturating add, like AddRecord.
		/// </summary>
		public static void AddDailyRecord(this Role self, int type, int value, System.Action callback = null)
		{
			var key = GetRecordKey(type);
			var old = self.DailyRecord.GetInt(key, 0);
			self.DailyRecord.SetInt(key, int.MaxValue - old < value ? int.MaxValue : old + value);
			self.SendDailyRecord(type, callback, true, old);
		}

		public static void AddDailyRecord(this Role self, int type, int subType, int value, System.Action callback = null)
		{
			var key = GetRecordKey(type, subType);
			var old = type == RecordKey.DailyTask ? self.GetDailyTaskProg(subType) : self.DailyRecord.GetInt(key, 0);
			self.DailyRecord.SetInt(key, int.MaxValue - old < value ? int.MaxValue : old + value);
			self.SendDailyRecord(type, subType, callback, true, old);
		}

		/// <summary>
		/// The old value in the message defaults to 0.
		/// </summary>
		public static void RemoveDailyRecord(this Role self, int type, System.Action callback = null)
		{
			self.DailyRecord.Remove(GetRecordKey(type));
			self.SendDailyRecord(type, callback, true);
		}

		public static void RemoveDailyRecord(this Role self, int type, int subType, System.Action callback = null)
		{
			var key = GetRecordKey(type, subType);
			var old = type == RecordKey.DailyTask ? self.GetDailyTaskProg(subType) : self.DailyRecord.GetInt(key, 0);
			self.DailyRecord.Remove(key);
			self.SendDailyRecord(type, subType, callback, true, old);
		}

		public static int GetDailyRecord(this Role self, int type)
		{
			return self.DailyRecord.GetInt(GetRecordKey(type), 0);
		}

		public static int GetDailyRecord(this Role self, int type, int subType)
		{
			return self.DailyRecord.GetInt(GetRecordKey(type, subType), 0);
		}

		public static bool HasDailyRecord(this Role self, int type)
		{
			if (RecordKey.IsStatus(type))
			{
				return self.DailyRecord.CheckStatus(type);
			}

			return self.DailyRecord.GetInt(GetRecordKey(type), 0) > 0;
		}

		public static bool HasDailyRecord(this Role self, int type, int subType)
		{
			if (RecordKey.IsStatus(type))
			{
				return GetRecordFlagValue(type).Check(self.DailyRecord, subType);
			}

			return self.DailyRecord.GetInt(GetRecordKey(type, subType), 0) > 0;
		}

		private static void SendDailyRecord(this Role self, int type, System.Action callback = null, bool notify = true, int oldValue = 0)
		{
			self.AddExtraMessage(ExtraMessageType.DailyRecord, type, 0, oldValue);
		}

		private static void SendDailyRecord(this Role self, int type, int subType, System.Action callback = null, bool notify = true, int oldValue = 0)
		{
			self.AddExtraMessage(ExtraMessageType.DailyRecord, type, subType, oldValue);
		}
		#endregion
		#region WeeklyRecord
		public static int GetWeeklyRecord(this Role self, int type, int subType)
		{
			return self.WeeklyRecord.GetInt(GetRecordKey(type, subType), 0);
		}

		public static int GetWeeklyRecord(this Role self, int type)
		{
			return self.WeeklyRecord.GetInt(GetRecordKey(type), 0);
		}

		/// <summary>
		/// Weekly writes send no old value.
		/// </summary>
		public static void SetWeeklyRecord(this Role self, int type, int subType, int value, System.Action callback = null, bool notify = true)
		{
			self.WeeklyRecord.SetInt(GetRecordKey(type, subType), value);
			self.SendWeeklyRecord(type, subType, callback, notify);
		}

		public static void SetWeeklyRecord(this Role self, int type, int value, System.Action callback = null, bool notify = true)
		{
			self.WeeklyRecord.SetInt(GetRecordKey(type), value);
			self.SendWeeklyRecord(type, callback, notify);
		}

		public static bool HasWeeklyRecord(this Role self, int type)
		{
			if (RecordKey.IsStatus(type))
			{
				return self.WeeklyRecord.CheckStatus(type);
			}

			return self.WeeklyRecord.GetInt(GetRecordKey(type), 0) > 0;
		}

		public static bool HasWeeklyRecord(this Role self, int type, int subType)
		{
			if (RecordKey.IsStatus(type))
			{
				return GetRecordFlagValue(type).Check(self.WeeklyRecord, subType);
			}
			return self.WeeklyRecord.GetInt(GetRecordKey(type, subType), 0) > 0;
		}

		private static void SendWeeklyRecord(this Role self, int type, System.Action callback = null, bool notify = true)
		{
			self.AddExtraMessage(ExtraMessageType.WeeklyRecord, type);
		}

		private static void SendWeeklyRecord(this Role self, int type, int subType, System.Action callback = null, bool notify = true)
		{
			self.AddExtraMessage(ExtraMessageType.WeeklyRecord, type, subType);
		}
		#endregion

		public static int GetGoldPresentNum(this Role self, int index)
		{
			// Only indexes 0 to 2 are valid.
			if (index > 2)
			{
				return 0;
			}

			var remainNum = 0;

			int baseNum = CommonConfig.GoldPresentNum[index];
			// Roles created within their first 3 days get 3 extra. Example: base 5 with 3 used
			// today leaves 5 for a new role and 2 otherwise.
			if (self.Player.CreateDay <= 3) {
				baseNum += 3;
			}

			switch (index)
			{
				case 0:
					{
						var useNum = self.GetDailyRecord(RecordKey.GoldPresent1UsedNum);
						remainNum = baseNum - useNum;
					}
					break;
				case 1:
					{
						var useNum = self.GetDailyRecord(RecordKey.GoldPresent2UsedNum);
						remainNum = baseNum - useNum;
					}
					break;
				case 2:
					{
						var useNum = self.GetDailyRecord(RecordKey.GoldPresent3UsedNum);
						remainNum = baseNum - useNum;
					}
					break;
			}
			return remainNum;
		}

		public static void SetGoldPresentNum(this Role self, int index)
		{
			switch (index)
			{
				case 0:
					self.AddDailyRecord(RecordKey.GoldPresent1UsedNum, 1);
					break;
				case 1:
					self.AddDailyRecord(RecordKey.GoldPresent2UsedNum, 1);
					break;
				case 2:
					self.AddDailyRecord(RecordKey.GoldPresent3UsedNum, 1);
					break;
			}
		}

		public static int GetGoldPresentGold(this Role self, int index)
		{
			if (index > 2)
			{
				return 0;
			}
			// The gold is the per-second explore gold × minutes × MINUTE_TO_SECOND × (1 + bonus).
			// Example: 10 gold, 30 minutes and a 0.2 bonus give 21600.
			var time = CommonConfig.GoldPresentTime[index];
			var (currChapter, currLevel) = self.Player.ExploreInfo.GetChapterLevel();
			var product = SingleComponent<LevelHelper>.Instance.GetExploreGold(currChapter, currLevel);
			var gold = self.Player.GetExploreOnceGold(product);
			var rate = self.ProfitData.GetAttr(ProfitKey.GoldPresentAddition) + 1;
			return ((Fix64)(gold * time * GameConstant.MINUTE_TO_SECOND) * rate).RawInt();
		}

		#region  boss战斗等级变化缓存更新

		/// <summary>
		/// Runs the cache update for the adventure, fountain and season battle types.
		/// </summary>
		public static void UpdateBattleLevelCache(this Role self, bool isReset = false)
		{
			self.UpdateBattleLevelCache(RecordKey.BattleLevelAdventure, isReset);

			self.UpdateBattleLevelCache(RecordKey.BattleLevelFountain, isReset);

			self.UpdateBattleLevelCache(RecordKey.BattleLevelSeason, isReset);
		}

		public static void UpdateBattleLevelCache(this Role self, int type, bool isReset = false)
		{
			var key = RecordKey.BattleLevelWeakIndex;
			// Each type uses two sub-keys: type holds the level value, type + 1 holds the server
			// day it changed. A reset stores 0.
			var curValue = isReset ? 0 : self.GetBattleLevelValue(type);
			// An unchanged value leaves the stored day alone, so the day marks when the level last
			// changed.
			if (self.GetRecord(key, type) == curValue)
			{
				return;
			}

			self.SetRecord(key, type, curValue);
			self.SetRecord(key, type + 1, self.Daily.ServerDay);
		}

		/// <summary>
		/// 获得boss战斗对应等级值
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static int GetBattleLevelValue(this Role self, int type)
		{
			// Types other than the three listed give 0.
			var result = 0;
			switch (type)
			{
				case RecordKey.BattleLevelAdventure:
					result = self.Profile.TowerLevel;
					break;
				case RecordKey.BattleLevelFountain:
					result = self.Profile.LodeBossLevel;
					break;
				case RecordKey.BattleLevelSeason:
					result = self.TotalPassLevel;
					break;
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Returns how many days the level has stayed at curValue. It is 0 for unmapped types, no
		/// cache, a changed value, or a change on the same day. Example: cached 120 on day 40, now
		/// day 43 with curValue 120 gives 3.
		/// </summary>
		public static int GetBattleLevelWeakIndex(this Role self, BattleType battleType, int curValue = 0)
		{
			int path = 0;
			switch (battleType)
			{
				case BattleType.Normal:
					path = RecordKey.BattleLevelSeason;
					break;
				case BattleType.Tower:
					path = RecordKey.BattleLevelAdventure;
					break;
				case BattleType.LodeBoss:
					path = RecordKey.BattleLevelFountain;
					break;
			}

			if (path == 0)
			{
				return 0;
			}

			var key = RecordKey.BattleLevelWeakIndex;
			var value = self.GetRecord(key, path);
			if (value == 0)
			{
				return 0;
			}

			if (value != curValue)
			{
				return 0;
			}

			var passDays = self.GetRecord(key, path + 1);
			var passValue = self.Daily.ServerDay - passDays;
			if (passValue <= 0)
			{
				return 0;
			}

			return passValue;
		}

		/// <summary>
		/// curValue is replaced by the live level for the mapped types. Returns true when there is
		/// no cache or the cache differs from it; unmapped types always give true.
		/// </summary>
		public static bool GetIsFirstBattle(this Role self, BattleType battleType, int curValue = 0)
		{
			int path = 0;
			switch (battleType)
			{
				case BattleType.Normal:
					path = RecordKey.BattleLevelSeason;
					curValue = self.TotalPassLevel;
					break;
				case BattleType.Tower:
					path = RecordKey.BattleLevelAdventure;
					curValue = self.Profile.TowerLevel;
					break;
				case BattleType.LodeBoss:
					path = RecordKey.BattleLevelFountain;
					curValue = self.Profile.LodeBossLevel;
					break;
			}

			if (path == 0)
			{
				return true;
			}

			var key = RecordKey.BattleLevelWeakIndex;
			var value = self.GetRecord(key, path);
			if (value == 0)
			{
				return true;
			}
			return value != curValue;
		}
		
		
		#region 单位

		public static System.Collections.Generic.List<long> GetUnitList(this Role role, int classId)
		{
			return role.UnitContainer.GetUnitList(classId);
		}

		/// <summary>
		/// Looks in normal units first, then special units.
		/// </summary>
		public static UnitEns GetUnit(this Role role, long iid)
		{
			var unit = role.UnitContainer.GetUnit(iid);
			if (unit != null) return unit;

			return role.SpecialUnit.GetSpecialUnit(iid);
		}

		public static UnitEns GetUnitByClassId(this Role role, int id, int sortType = 0)
		{
			return role.UnitContainer.GetUnitByClassId(id, sortType);
		}

		public static bool HasUnit(this Role role, int classId)
		{
			return role.UnitContainer.HasUnit(classId);
		}

		/// <summary>
		/// Checks the normal unit container by the IID's UID key; special units are not checked.
		/// </summary>
		public static bool ContainsUnit(this Role role, long iid)
		{
			return role.UnitContainer.Contains(RadixHelper.UID(iid));
		}

		#endregion

		#region 共鸣
		/// <summary>
		/// 查询共鸣英雄列表
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static System.Collections.Generic.List<UnitEns> GetResonateList(this Role self)
		{
			// Returns null, not an empty list, when resonance is locked or no slot holds a unit.
			if (!self.Player.IsUnlockResonance())
				return null;

			var list = new List<UnitEns>();
			var count = self.ResonanceInfo.GetUnitSlotCount();
			for (int i = 0; i < count; ++i)
			{
				var iid = self.ResonanceInfo.GetUnit(i);
				var unit = self.GetUnit(iid);
				if (unit != null)
					list.Add(unit);
			}
			if (list.Count <= 0)
				return null;

			return list;
		}

		/// <summary>
		/// 查询共鸣字典[iid, IsSkill]
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static Dictionary<long, bool> GetResonateDict(this Role self)
		{
			// Stops at the first locked slot and skips empty slots; every value is true.
			var dict = new Dictionary<long, bool>();
			var count = self.ResonanceInfo.GetUnitSlotCount();
			for (int i = 0; i < count; ++i)
			{
				if (self.ResonanceInfo.IsUnitSlotUnlock(i) == false)
					break;
				var iid = self.ResonanceInfo.GetUnit(i);
				if (iid > 0)
				{
					dict[iid] = true;
				}
			}
			return dict;
		}

		public static System.Collections.Generic.List<UnitEns> GetAssignHero(this Role self, int unitRace, bool containAssign)
		{
			// Only heroes that can be assigned qualify; OtherWorld heroes are always left out, and
			// with containAssign false, heroes already assigned are left out too.
			var list = new List<UnitEns>();
			foreach (UnitEns v in self.UnitContainer.Values)
			{
				var config = v.Config();
				if (config != null && config.IsHero)
				{
					if (!containAssign)
					{
						// 排除委派英雄
						if (self.IsUnitAssign(v.IID)) continue;
					}
					// 神话
					if (config.UnitRace == UnitRace.OtherWorld) continue;

					if (!v.CanAssign()) continue;

					// unitRace 0 takes all. A positive value keeps that race, and a negative value
					// keeps only chargers.
					if (unitRace == 0)
					{
						list.Add(v);
					}
					else
					{
						bool isCharge = config.UnitType == UnitType.Charger;
						if (unitRace > 0)
						{
							// 筛选种族
							if ((int)config.UnitRace != unitRace) continue;
						}
						else
						{
							if (!isCharge) continue; // 武装需求种族=0
						}
						list.Add(v);
					}
				}
			}
			return list;
		}

		public static HolyItemEns GetHolyItem(this Role role, int id)
		{
			return role.GetHolyItem(id.ToString());
		}

		/// <summary>
		/// The id overload turns the id into its string index first.
		/// </summary>
		public static HolyItemEns GetHolyItem(this Role role, string iid)
		{
			return role.HolyItems.Query<HolyItemEns>(iid);
		}

        #endregion
	}
}
