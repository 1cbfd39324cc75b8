/*
 * Extension methods for UnitEns. They store equipment slots, check the materials uploaded for a
 * quality upgrade, and set quality within bounds. They also answer permission questions based on
 * the unit's Type, and write unit state into DData payloads. Attribute refreshes run on the
 * HeroData fetched through Domain.CacheUnits: each rebuilds one attribute group (111 to 117) by
 * clearing it and then refilling it. SetEquip and SetQuality trigger those refreshes themselves,
 * so callers should change unit state only through these methods when the attributes must stay
 * current.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Every member reads shared state through self.Domain and config singletons, so a unit whose
	/// Domain is null only works with the few methods that check for it, such as GetEmblemEns and
	/// GetEquipEns.
	/// </summary>
	public static class UnitEnsExtension
	{
		/// <summary>
		/// Caches the configured quality in ConfigQuality, which SetQuality later uses as its lower
		/// bound. If the config is missing, only an error is logged and ConfigQuality keeps its
		/// previous value.
		/// </summary>
		public static void Awake(this UnitEns self)
		{
			UnitConfig config = self.Config();
			if (config != null)
			{
				self.ConfigQuality = config.Quality;
			}
			else
			{
				Log.Error($"不存在单位配置: {self.UnitId}");
			}
		}

		/// <summary>
		/// Writes the equip IID into the field for the given slot and then rebuilds equip
		/// attributes. A type outside the four cases stores nothing but still triggers the refresh.
		/// </summary>
		public static void SetEquip(this UnitEns self,EquipType eType, long equipIId)
		{
			switch (eType)
			{
				case EquipType.Weapon:
					self.Weapon = equipIId;
					break;
				case EquipType.Clothes:
					self.Clothes = equipIId;
					break;
				case EquipType.Helmet:
					self.Helmet = equipIId;
					break;
				case EquipType.Shoes:
					self.Shoes = equipIId;
					break;
			}
			self.RefreshAllEquips();
		}
		#region Quality
		/// <summary>
		/// 设置带替换的可升品质的材料
		/// </summary>
		/// <param name="matData">材料上传信息</param>
		public static DData CanQualityUp(this UnitEns self,DData matData)
		{
			// Returns null when every requirement passes, otherwise the error for the first one
			// that fails. The requirement row is looked up by the unit's force and its current
			// quality.
			Player player = self.Domain.Player;
			UnitQualityConfig config = UnitQualityConfigCategory.Instance.GetConfig(self.Config().GetUnitForce(), self.Quality);
			UnitConfig unitConfig = self.Config();
			if (config == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			// Each requirement that applies takes the next upload index in order: Self, Appoint,
			// each Race pair, then Any. For example, with Self and two Race pairs configured, Self
			// reads "0list"/"0dict" and the pairs read indexes 1 and 2. The client must number its
			// uploads the same way.
			int resolve = 0;

			//自身最大品级检测
			if (config.Self.Length > 1)
			{
				if (!player.CheckQualityUp(self.UnitId, config.Self[0], UnitRace.None, config.Self[1], resolve, matData))
				{
					return ResponseUtil.CommonError("Unit_QualityUp_UnAvailable");
				}

				resolve++;
			}

			//上阵单位最大品级检测
			if (config.Appoint.Length > 1 && unitConfig.Appoint > 0)
			{
				if (!player.CheckQualityUp(unitConfig.Appoint, config.Appoint[0], UnitRace.None, config.Appoint[1], resolve, matData))
				{
					return ResponseUtil.CommonError("Unit_QualityUp_UnAvailable");
				}

				resolve++;
			}

			//种族单位最大品级检测
			if (config.Race.Length > 1)
			{
				// Race holds (quality, count) pairs, hence the step of 2. Each pair is checked
				// against the unit's own race and uses its own upload index.
				for (int i = 0; i < config.Race.Length; i += 2)
				{
					if (!player.CheckQualityUp(0, config.Race[i], self.Config().UnitRace, config.Race[i + 1], resolve, matData))
					{
						return ResponseUtil.CommonError("Unit_QualityUp_UnAvailable");
					}

					resolve++;
				}
			}

			//Any
			if (config.Any.Length > 1)
			{
				if (!player.CheckQualityUp(0, config.Any[0], UnitRace.None, config.Any[1], resolve, matData))
				{
					return ResponseUtil.CommonError("Unit_QualityUp_UnAvailable");
				}

				resolve++;
			}

			return null;
		}

		/// <summary>
		/// Validates one requirement: the units in "{index}list" and the item amounts in
		/// "{index}dict" together must add up to exactly num. Every unit must exist, have exactly
		/// this quality and, when given, the matching unitId and race. Every item must be a
		/// quality-up item of this quality that the player owns enough of. For example, num 3 is
		/// met by one unit plus {"1001": 2}, but not by two units plus two items.
		/// </summary>
		private static bool CheckQualityUp(this Player player, int unitId, int quality, UnitRace race, int num,int index, DData matData)
		{
			List<long> unitIds = matData.QueryLongList(index + "list", false);
			DData itemData = matData.QueryData(index + "dict");

			// count starts at 0 when no unit list was uploaded, so an upload holding only items is
			// counted by its item amounts alone.
			int count = unitIds?.Count ?? 0;
			if (itemData != null)
			{
				foreach (KeyValuePair<string, object> data in itemData)
				{
					// The value is unboxed as int, so an upload value boxed as any other type
					// throws InvalidCastException here rather than failing the check.
					count += (int) data.Value;
				}
			}

			if (count != num)
			{
				return false;
			}

			if (unitIds != null)
			{
				for (int j = 0; j < unitIds.Count; j++)
				{
					UnitEns unit = player.GetUnit(unitIds[j]);
					if (unit == null || unit.Quality != quality)
					{
						return false;
					}

					if (unitId > 0 && unit.UnitId != unitId)
					{
						return false;
					}

					if (race > 0 && race != unit.Config().UnitRace)
					{
						return false;
					}
				}
			}

			if (itemData != null)
			{
				foreach (KeyValuePair<string, object> data in itemData)
				{
					// Keys are item ids as strings, and int.Parse throws on a non-numeric key.
					int itemId = int.Parse(data.Key);
					long num1 = player.GetItemNum(itemId);
					ItemConfig config = ItemConfigCategory.Instance.Get(itemId);
					if ((int) data.Value < 0 || (int) data.Value > num1 || !ItemConfigCategory.Instance.IsUnitQualityUpItem(itemId))
					{
						return false;
					}

					if (config.Quality != quality)
					{
						return false;
					}

					// Items cannot stand in for a specific required unit, so any item in the dict
					// fails a requirement that names a unitId.
					if (unitId > 0)
					{
						return false;
					}

					if (race != UnitRace.None &&
					    !race.IsUnitRaceEqual(config.GetUnitQualityUpItemRace()))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// 设置品级
		/// </summary>
		/// <param name="quality"></param>
		/// <param name="isCheck"></param>
		/// <returns>品级是否成功</returns>
		public static bool SetQuality(this UnitEns self, int quality, bool isCheck = true)
		{
			// 品级上限
			int maxQuality = self.MaxQuality();
			// The value is clamped to the maximum first and to ConfigQuality second, so if
			// ConfigQuality exceeds the maximum the lower bound wins. Comparisons go through the
			// quality helpers rather than plain numeric operators.
			if (quality.IsQualityGreater(maxQuality))
			{
				quality = maxQuality;
			}

			// 配置品级下限
			int minQuality = self.ConfigQuality;
			if (quality.IsQualitySmaller(minQuality))
			{
				quality = minQuality;
			}

			int oldQuality = self.Quality;
			// 品级没发生变化不必走下面的逻辑
			if (oldQuality == quality)
			{
				// A call that results in no change returns false and skips every refresh below.
				return false;
			}

			// 升品或降品
			bool qualityUp = quality.IsQualityGreater(oldQuality);
			// isCheck = true且降品的话不执行
			if (isCheck && !qualityUp)
			{
				// Lowering quality only happens when isCheck is false, and even then it stops at
				// ConfigQuality.
				return false;
			}

			// 等级归为初始等阶的时候执行可能会报错：去重复Key : Unit:PrepareSkill:Id8
			if (quality != minQuality || oldQuality != minQuality)
			{
				self.Quality = quality;
			}

			// Only upgrades recompute the player-side quality data and offer the gift pack; a
			// downgrade only refreshes growth below.
			if (qualityUp)
			{
				// 升品刷新品质品阶等级相关属性
				self.Domain.Player.AfterRefreshUnitQuality(self.Config(), quality, false);
				
				SingleComponent<GiftPackComponent>.Instance.TryPushHeroQuality(self.Domain, self);
			}

			//刷新成长属性
			self.RefreshGrow();
			// Growth is refreshed, and the message is queued, for both upgrades and allowed
			// downgrades.
			self.Domain.AddExtraMessage(32, self.IID);
			return true;
		}
		#endregion

		#region Common
		/// <summary>
		/// Looks up the config by UnitId. Awake is the only method here that checks the result for
		/// null; the others dereference it directly.
		/// </summary>
		public static UnitConfig Config(this UnitEns self)
		{
			return UnitConfigCategory.Instance.Get(self.UnitId);
		}

		public static bool IsSS(this UnitEns self)
		{
			return self.Config().IsSS();
		}

		public static bool IsSSS(this UnitEns self)
		{
			return self.Config().IsSSS();
		}

		/// <summary>
		/// 获取单位的成长配置
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static UnitGrowConfig GrowConfig(this UnitEns self)
		{
			return UnitGrowConfigCategory.Instance.Get(self.UnitId);
		}

		/// <summary>
		/// 是否城堡
		/// </summary>
		public static bool IsCastle(this UnitEns self)
		{
			return self.Config().IsCastle;
		}

		/// <summary>
		/// 是否哨卫
		/// </summary>
		public static bool IsGuard(this UnitEns self)
		{
			return self.Config().UnitType == UnitType.Guard;
		}

		/// <summary>
		/// 是否统领
		/// </summary>
		public static bool IsLeader(this UnitEns self)
		{
			return self.Config().UnitType == UnitType.Charger;
		}

		public static bool IsHero(this UnitEns self)
		{
			return self.Config().IsHero;
		}

		/// <summary>
		/// 是否是部件(武器，铠甲，单体，军团等)
		/// </summary>
		public static bool IsPart(this UnitEns self)
		{
			// A unit counts as a part when its config type is one of four types: Armor, Single,
			// Army or Turret.
			UnitConfig unitConfig = self.Config();
			return unitConfig.UnitType == UnitType.Armor || unitConfig.UnitType == UnitType.Single || unitConfig.UnitType == UnitType.Army || unitConfig.UnitType == UnitType.Turret;
		}
		#endregion

		#region 归属
		/// <summary>
		/// 是否是普通英雄，各种活动副本战力相关搜用
		/// </summary>
		/// <returns></returns>
		public static bool IsNormal(this UnitEns self)
		{
			// Only units whose Type is UnitEnsType.None count as normal.
			if (self.Type == (int)UnitEnsType.None)
			{
				return true;
			}

			return false;
		}
		#endregion

		#region Function
		/// <summary>
		/// 可以上阵
		/// </summary>
		public static bool CanTakeOn(this UnitEns self)
		{
			// This mirrors CanTakeOff, except that HomeGuard units may be taken off but not put
			// on.
			switch ((UnitEnsType) self.Type)
			{
				case UnitEnsType.None:
				case UnitEnsType.Trial:
				case UnitEnsType.SecretMap:
				case UnitEnsType.ThemeHero:
				case UnitEnsType.HeroPoetry:
				case UnitEnsType.Maze:
					return true;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// 可以下阵
		/// </summary>
		public static bool CanTakeOff(this UnitEns self)
		{
			switch ((UnitEnsType) self.Type)
			{
				case UnitEnsType.None:
				case UnitEnsType.Trial:
				case UnitEnsType.SecretMap:
				case UnitEnsType.HomeGuard:
				case UnitEnsType.ThemeHero:
				case UnitEnsType.HeroPoetry:
				case UnitEnsType.Maze:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// 是否可以装备
		/// </summary>
		public static bool CanEquip(this UnitEns self)
		{
			if (self.Type == (int)UnitEnsType.None)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 可以进阶，升级
		/// </summary>
		public static bool CanDevelop(this UnitEns self)
		{
			return CanDevelop(self.Type);
		}

		/// <summary>
		/// An overload that takes a raw Type value, for callers that have no UnitEns instance.
		/// </summary>
		public static bool CanDevelop(int type)
		{
			if (type == (int)UnitEnsType.None)
			{
				return true;
			}

			return false;
		}

		public static bool IsUnlockThrone(this UnitEns self)
		{
			return true;
		}

		/// <summary>
		/// 显示帮助提示
		/// </summary>
		public static bool ShowHelp(this UnitEns self)
		{
			return ShowHelp(self.Type);
		}

		/// <summary>
		/// Unlike the take-on lists, Tutorial units show help while None and Maze units do not.
		/// </summary>
		public static bool ShowHelp(int type)
		{
			switch ((UnitEnsType)type)
			{
				case UnitEnsType.Tutorial:
				case UnitEnsType.SecretMap:
				case UnitEnsType.ThemeHero:
				case UnitEnsType.HeroPoetry:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// 可以指派
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static bool CanAssign(this UnitEns self)
		{
			if (self.Type == (int)UnitEnsType.None)
				return true;

			return false;
		}

		/// <summary>
		/// 单位最大品质
		/// </summary>
		public static int MaxQuality(this UnitEns self)
		{
			return UnitQualityConfigCategory.Instance.GetMaxQuality(self.UnitId);
		}

		/// <summary>
		/// 是否是本UnitId的最大品质
		/// </summary>
		public static bool IsMaxQuality(this UnitEns self)
		{
			return UnitQualityConfigCategory.Instance.GetIsMaxQuality(self.UnitId, self.Quality);
		}

		public static int GetLinkUnitQuality(this UnitEns self)
		{
			// Uses the linked unit's quality when Link resolves to a unit, otherwise the unit's
			// own quality.
			return self.Domain.GetUnit(self.Link)?.Quality ?? self.Quality;
		}

		public static int GetLinkUnitLevel(this UnitEns self)
		{
			return self.Domain.GetUnit(self.Link)?.Level ?? self.Level;
		}
		#endregion
		
		public static DData ExportForTeam(this UnitEns self)
		{
			DData result = new DData();
			self.ExportForTeam(result);
			return result;
		}

		/// <summary>
		/// Writes the team fields first; ExportForTeam already writes "eqs" when Equips exists.
		/// Otherwise the owned equips are rebuilt here from the slot IIDs.
		/// </summary>
		public static DData ExportFull(this UnitEns self)
		{
			DData result = new DData();
			self.ExportForTeam(result);

			// 装备也要输出
			if (self.Equips == null)// 刚转换过来的单位会没有数据
			{
				List<long> equipIIDs = self.GetEquipIIDs();
				if (equipIIDs != null && equipIIDs.Count > 0)
				{
					DData equips = new DData();
					for (int i = 0; i < equipIIDs.Count; i++)
					{
						long equipIID = equipIIDs[i];
						// Empty slots (IID 0 or less) are skipped without a log entry; only IIDs
						// that cannot be found in the domain are reported.
						if (equipIID <= 0)
						{
							continue;
						}

						// 通过domain获取目标英雄拥有的装备，确保不会有数据冲突
						HeroEquipEns equip = self.Domain.GetHeroEquip(equipIID);
						if (equip == null)
						{
							Log.Error($"[{SingleComponent<UnitHelper>.Instance.GetUnitTopName(self.UnitId)}]尝试获取未拥有的装备：{equipIID}");
							continue;
						}
						equips.Add(equip.Index, equip.GetReadOnlyData());
					}
					// "eqs" is set even if every slot was skipped, leaving an empty DData.
					result.Set("eqs", equips);
				}
			}

			return result;
		}

		/// <summary>
		/// Writes the basic fields and emblem ids, then the resonance display fields, and finally,
		/// for a linked unit, fields taken from the link. Later writes overwrite earlier ones, so
		/// the link's values win.
		/// </summary>
		public static void ExportForTeam(this UnitEns self, DData data)
		{
			data.Set("IID",self.IID);
			data.Set("UnitId",self.UnitId);
			data.Set("Level",self.Level);
			data.Set("Advance",self.Advance);
			data.Set("Quality",self.Quality);
			data.Set("we",self.Weapon);
			data.Set("ce",self.Clothes);
			data.Set("se",self.Shoes);
			data.Set("he",self.Helmet);
			data.Set("es1", self.EmblemSlot1);
			data.Set("es2", self.EmblemSlot2);
			data.Set("es3", self.EmblemSlot3);
			data.Set("es4", self.EmblemSlot4);
			data.Set("Awaken", self.Awaken);
			// 这个会同步装备数据到客户端
			DData dData = self.Equips;
			if (dData != null)
			{
				data.SetData("eqs",dData);
			}

			//共鸣套出的属性
			if ((self.Domain.Player.IsUnlockResonance()))
			{
				if (self.Config().IsHero && self.CheckUnitInResonance())
				{
					int level = self.Domain.ResonanceInfo.UnitLevel;
					
					int resStep = self.Domain.ResonanceInfo.UnitResLevelStep;

					int showLv = 0;
					int showResStep = 0;
					// Units of Orange quality or higher show the full resonance level and step.
					// Lower ones are capped at the maximum level of their current quality, with
					// step 0. For example, resonance level 120 with a cap of 80 shows 80.
					if (self.Config().GetUnitQuality() >= UnitQuality.Orange)
					{
						showLv = level;
						showResStep = resStep;
					}
					else
					{
						//客户端需要区分（显示上大于等于S级的显示实际等级，小于S级的显示低于实际等级的共鸣等级==当前等级）
						int maxLv = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(self.UnitId, self.Quality);
						showLv = Math.Min(level, maxLv);
						showResStep = 0;
					}

					data.Set("ResonateLv", showLv);
					data.Set("ResonateLvStep", showResStep);
					data.Set("ResonateLimitLv", self.Domain.ResonanceInfo.UnitLimitLevel);
				}
			}

			//投影单位情况下使用共鸣等级
			if (self.Link > 0)
			{
				UnitEns link = self.Domain.UnitContainer.GetUnit(self.Link);
				if (link == null)
				{
					// When the link cannot be found, the method returns early and the unit's own
					// Quality and resonance fields stay in the payload.
					return;
				}
				if (link.CheckUnitInResonance())
				{
					data.Set("ResonateLv", self.Domain.ResonanceInfo.UnitLevel);
					data.Set("ResonateLvStep", self.Domain.ResonanceInfo.UnitResLevelStep);
					data.Set("ResonateLimitLv", self.Domain.ResonanceInfo.UnitLimitLevel);
				}
				else
				{
					// When the link is not resonating, its own level and step are shown.
					// ResonateLimitLv is not written in this branch, so it keeps any value set
					// above.
					data.Set("ResonateLv", link.Level);
					data.Set("ResonateLvStep", link.LevelStep);
				}
				// A linked unit reports the link's quality instead of its own.
				data.Set("Quality", link.Quality);
			}
		}

		public static DData ExportForShow(this UnitEns self)
		{
			DData result = new DData();
			self.ExportForShow(result);
			return result;
		}

		/// <summary>
		/// A lighter variant with no step fields. Unlike ExportForTeam, Level and Quality always
		/// come from this unit, even when it is linked.
		/// </summary>
		public static void ExportForShow(this UnitEns self, DData data)
		{
			data.Set("UnitId", self.UnitId);
			//共鸣套出的属性
			if (self.Domain.Player.IsUnlockResonance())
			{
				if (self.Config().IsHero && self.CheckUnitInResonance())
				{
					int level = self.Domain.ResonanceInfo.UnitLevel;

					int showLv = 0;
					if (self.Config().GetUnitQuality() >= UnitQuality.Orange)
					{
						showLv = level;
					}
					else
					{
						//客户端需要区分（显示上大于等于S级的显示实际等级，小于S级的显示低于实际等级的共鸣等级==当前等级）
						int maxLv = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(self.UnitId, self.Quality);
						showLv = Math.Min(level, maxLv);
					}

					data.Set("ResonateLv", showLv);
					data.Set("ResonateLimitLv", self.Domain.ResonanceInfo.UnitLimitLevel);
				}
			}

			UnitEns link = self.Link > 0 ? self.Domain.UnitContainer.GetUnit(self.Link) : null;
			if (link != null)
			{
				if (link.CheckUnitInResonance())
				{
					data.Set("ResonateLv", self.Domain.ResonanceInfo.UnitLevel);
				}
				else
				{
					data.Set("ResonateLv", link.Level);
				}
			}

			data.Set("Level", self.Level);
			data.Set("Quality", self.Quality);
			data.Set("Dress", self.Domain.Profile.GetDress(self.UnitId));
		}

		public static DData ExportBastData(this UnitEns self, int level, int quality)
		{
			DData result = new DData();
			self.ExportBastData(result, level, quality);
			return result;
		}

		/// <summary>
		/// Writes caller-supplied level and quality instead of the unit's own values.
		/// </summary>
		public static void ExportBastData(this UnitEns self, DData data, int level, int quality)
		{
			data.Set("IID",self.IID);
			data.Set("UnitId",self.UnitId);
			data.Set("Level", level);
			data.Set("Quality", quality);
		}

		private static bool CheckUnitInResonance(this UnitEns unit)
		{
			return unit.Domain.IsResonate(unit.IID);
		}

		/// <summary>
		/// 检查英雄是否可以安装印记（只和品质和城堡等级有关）
		/// </summary>
		public static bool CheckEmblemSlot(this int quality,int slot,int castleLv)
		{
			// Slots are 0-based, from 0 to 3. Slots 2 and 3 also require castle level 45 or more,
			// and any other slot number returns false.
			switch (slot)
			{
				case 0://S
					return quality.IsQualityGreaterOrEqual(41);
				case 1://S3
					return quality.IsQualityGreaterOrEqual(43);
				case 2://SS2
					return castleLv >= 45 && quality.IsQualityGreaterOrEqual(42);
				case 3://SSS1
					return castleLv >= 45 && quality.IsQualityGreaterOrEqual(51);
				default:
					return false;
			}
		}
		/// <summary>
		/// 获取单位安装的印记
		/// </summary>
		public static long GetEmblem(this UnitEns self, int slot)
		{
			// Slot n maps to key "es{n+1}", the same key names ExportForTeam writes for
			// EmblemSlot1 to EmblemSlot4.
			return self.GetLong($"es{slot+1}");
		}

		/// <summary>
		/// 已开启的印记的数量
		/// </summary>
		public static int GetEmblemCount(this UnitEns self)
		{
			// Counts slots holding a positive emblem id.
			int count = 0;
			if (self.EmblemSlot1 > 0)
			{
				count++;
			}

			if (self.EmblemSlot2 > 0)
			{
				count++;
			}

			if (self.EmblemSlot3 > 0)
			{
				count++;
			}

			if (self.EmblemSlot4 > 0)
			{
				count++;
			}

			return count;
		}

		/// <summary>
		/// 单位安装印记，设置印记标识
		/// </summary>
		public static void SetEmblem(this UnitEns self, int slot, long emblem)
		{
			self.SetLong($"es{slot+1}", emblem);
		}

		public static void ReplaceEmblem(this UnitEns self, long oldEmblem, long newEmblem)
		{
			// Ids of 0 or less are ignored. Only the first slot holding oldEmblem is changed.
			if (oldEmblem <= 0)
			{
				return;
			}
			
			if (self.EmblemSlot1 == oldEmblem)
			{
				self.EmblemSlot1 = newEmblem;
				return;
			}
			
			if (self.EmblemSlot2 == oldEmblem)
			{
				self.EmblemSlot2 = newEmblem;
				return;
			}
			
			if (self.EmblemSlot3 == oldEmblem)
			{
				self.EmblemSlot3 = newEmblem;
				return;
			}
			
			if (self.EmblemSlot4 == oldEmblem)
			{
				self.EmblemSlot4 = newEmblem;
			}
		}

		/// <summary>
		/// 获取印记
		/// </summary>
		public static EmblemEns GetEmblemEns(this UnitEns self, int slot)
		{
			// Returns null without a domain. An empty slot still performs a lookup, using id 0.
			if (self.Domain == null)
			{
				return null;
			}

			long emblem = self.GetEmblem(slot);

			EmblemEns emblemEns = self.Domain.Emblems.Get(emblem);

			return emblemEns;
		}

		/// <summary>
		/// 获取印记安装的位置
		/// </summary>
		public static int GetEmblemSlot(this UnitEns self, long emblem)
		{
			// Returns the same 0-based slot numbers that GetEmblem and SetEmblem use, or -1 when
			// no slot matches. Passing 0 returns the first empty slot.
			if (self.EmblemSlot1 == emblem)
			{
				return 0;
			}
			if (self.EmblemSlot2 == emblem)
			{
				return 1;
			}
			if (self.EmblemSlot3 == emblem)
			{
				return 2;
			}
			if (self.EmblemSlot4 == emblem)
			{
				return 3;
			}

			return -1;
		}

		#region 装备
		public static bool ExistEquip(this UnitEns self, EquipType eType)
		{
			DData equips = self.Equips;
			// Equips is keyed by the EquipType name. If that key is absent, or Equips is null, the
			// slot's IID field decides, and a non-zero IID counts as equipped.
			if (equips != null && equips.ContainsKey(eType.ToString()))
			{
				return true;
			}
			else
			{
				long i = 0;
				switch (eType)
				{
					case EquipType.Weapon:
						i = self.Weapon;
						break;
					case EquipType.Clothes:
						i = self.Clothes;
						break;
					case EquipType.Helmet:
						i = self.Helmet;
						break;
					case EquipType.Shoes:
						i = self.Shoes;
						break;
				}
				return i != 0;
			}
		}

		public static long GetEquip(this UnitEns self,EquipType eType)
		{
			// Types outside the four slots return 0, the same value an empty slot holds.
			long equipIID = 0;
			switch (eType)
			{
				case EquipType.Weapon:
					equipIID = self.Weapon;
					break;
				case EquipType.Clothes:
					equipIID = self.Clothes;
					break;
				case EquipType.Helmet:
					equipIID = self.Helmet;
					break;
				case EquipType.Shoes:
					equipIID = self.Shoes;
					break;
			}
			return equipIID;
		}

		/// <summary>
		/// 获取单位装备
		/// </summary>
		/// <param name="self"></param>
		/// <param name="eType">装备类型</param>
		/// <param name="containCustom">包涵难度换算装备</param>
		/// <returns>使用时需检测为空</returns>
		public static HeroEquipEns GetEquipEns(this UnitEns self, EquipType eType,bool containCustom = true)
		{
			// Sources are tried in order: equip data stored in Equips (when containCustom is set),
			// then the domain-owned equip with the slot IID, then, while the unit is resonating,
			// the resonance equip for that slot.
			if (containCustom && self.Equips != null)
			{
				string e = eType.ToString();
				DData equipData = self.Equips.QueryData(e);
				if (equipData != null)
				{
					return EquipEnsExtension.GenerateHeroEquip(self.IID, equipData);
				}
			}

			// domain为空时为无效数据
			if (self.Domain == null)
			{
				return null;
			}

			var equipEns = self.Domain.GetHeroEquip(self.GetEquip(eType));
			if (equipEns == null && self.Domain.IsResonate(self.IID))
			{
				equipEns = self.Domain.Player.GetUnitResonanceEquip(self.IID, eType);
			}
			return equipEns;
		}

		/// <summary>
		/// 获取Unit装备
		/// </summary>
		/// <param name="self"></param>
		/// <returns>weaponIID, clothesIID, shoesIID, helmetIID</returns>
		public static List<long> GetEquipIIDs(this UnitEns self)
		{
			// The order is weapon, clothes, shoes, helmet, which differs from the EquipType switch
			// order elsewhere. Empty slots are included as 0.
			return new List<long>
			{
				self.Weapon,
				self.Clothes,
				self.Shoes,
				self.Helmet
			};
		}

		public static int GetEquipAmount(this UnitEns self)
		{
			int count = 0;
			if (self.ExistEquip(EquipType.Weapon))
			{
				count += 1;
			}
			if (self.ExistEquip(EquipType.Clothes))
			{
				count += 1;
			}
			if (self.ExistEquip(EquipType.Helmet))
			{
				count += 1;
			}
			if (self.ExistEquip(EquipType.Shoes))
			{
				count += 1;
			}

			return count;
		}

		public static int GetNormalAndResonanceEquipAmount(this UnitEns self)
		{
			int count = 0;
			
			// A slot counts if the unit has its own equip there or resonance supplies one for it.
			if  (self.ExistEquip(EquipType.Weapon) 
			     || self.Domain.Player.GetUnitResonanceEquip(self.IID, EquipType.Weapon)  != null)
			{
				count += 1;
			}
			if  (self.ExistEquip(EquipType.Clothes)
			     || self.Domain.Player.GetUnitResonanceEquip(self.IID, EquipType.Clothes) != null)
			{
				count += 1;
			}
			if  (self.ExistEquip(EquipType.Helmet)
			     || self.Domain.Player.GetUnitResonanceEquip(self.IID, EquipType.Helmet) != null)
			{
				count += 1;
			}
			if  (self.ExistEquip(EquipType.Shoes)
			     || self.Domain.Player.GetUnitResonanceEquip(self.IID, EquipType.Shoes) != null)
			{
				count += 1;
			}

			return count;
		}

		public static int GetIsEquipQuality(this UnitEns self, int quality, Player player)
		{
			// Counts the equipped items, found through GetEquipEns with stored equip data
			// included, whose quality is at least the given value.
			int isQuality = 0;
			
			foreach (var t in GlobalConstant.EquipTypes)
			{
				HeroEquipEns equipEns = self.GetEquipEns(t);
				if (equipEns == null)
				{
					continue;
				}
				
				if (equipEns.GetQuality().IsQualityGreaterOrEqual(quality))
				{
					++isQuality;
				}
			}
			
			return isQuality;
		}
		#endregion

		public static HeroData GetHeroData(this UnitEns self)
		{
			return self.Domain.CacheUnits.GetHero(self.IID);
		}

		public static void RefreshUnitAttr(this UnitEns self)
		{
			// Rebuilds every attribute group this file manages. Group 117 (holy core) is only
			// rebuilt inside RefreshHoly, and only when the resonance check there passes.
			self.RefreshGrow();
			self.RefreshAllEquips();
			self.RefreshThrone();
			self.RefreshHoly();
			self.RefreshDress();
			self.RefreshEmblem();
			self.RefreshAwaken();
		}

		public static void RefreshGrow(this UnitEns self)
		{
			// Like every refresh below, this does nothing when the unit has no cached HeroData.
			var heroData = self.GetHeroData();
			if (heroData == null)
				return;
			heroData.RefreshGrowAttr();
		
		}

		/// <summary>
		/// Resonance only affects growth, equips and the holy item, so only those groups are
		/// rebuilt.
		/// </summary>
		public static void RefreshResonance(this UnitEns self)
		{
			self.RefreshGrow();
			self.RefreshAllEquips();
			self.RefreshHoly();
		}

		/// <summary>
		/// 刷新所有装备属性
		/// </summary>
		public static void RefreshAllEquips(this UnitEns self)
		{
			var heroData = self.GetHeroData();
			if (heroData == null)
				return;
			// Group 111 holds both per-equip values and set bonuses. Clearing it first means an
			// equip that was removed leaves none of its values behind.
			heroData.Groups.Clear(111);
			
			List<HeroEquipEns> equipEnsList = new List<HeroEquipEns>();
			
			foreach (var t in GlobalConstant.EquipTypes)
			{
				HeroEquipEns curEquip = self.GetEquipEns(t);
				if (curEquip == null)
				{
					continue;
				}
	
				self.RefreshEquip(curEquip, heroData);
				equipEnsList.Add(curEquip);
			}
			// 装备Group属性刷新
			Dictionary<string, (Fix64 odds, int maxQuality, int maxLvl)> attrDict = EquipGroupAttrConfigCategory.Instance.GetEquipGroupAttrs(equipEnsList);
			
			if (attrDict != null)
			{
				
				foreach (var attrs in attrDict)
				{
					heroData.Groups.Refresh( 111, attrs.Key, attrs.Value.odds);
				}
			}
		}

		private static void RefreshEquip(this UnitEns self, HeroEquipEns curEquip, HeroData heroData)
		{
			Dictionary<string, Fix64> equipAttrs = EquipHelper.GetEquipAttrs(curEquip);
			foreach (var kv in equipAttrs)
			{
				var attrName = kv.Key;
				var attrValue = kv.Value;
				var isInt = SingleComponent<GlobalAttrHelper>.Instance.GetAttrIsInt(attrName);
				// Integer attributes pass through unchanged; others are stored as hundredths, so a
				// stored value of 250 becomes 2.5.
				heroData.Groups.Refresh(111, attrName,
					isInt ? attrValue : (Fix64) (attrValue / (Fix64)100));//除法是因为现在装备上的属性值是整数
			}
		}

		public static void RefreshHoly(this UnitEns self)
		{
			var heroData = self.GetHeroData();
			if (heroData == null)
				return;
			// holyLv stays -1 when the unit has no holy item and is not covered by resonance, and
			// in that case no holy attributes are added.
			heroData.Groups.Clear(112);
			//因为共鸣圣物替换需要更改等级，影响属性刷新会造成不必要的代码影响，在刷新的时候做伪替换
			int holyLv = self.Domain.GetHolyItem(self.UnitId)?.Level ?? -1;
			if (self.Domain.ResonanceInfo.CheckResonanceHolyItem(self.UnitId) ||
			    self.Domain.ResonanceInfo.CheckHolyItem(self.UnitId))
			{
				// Resonance replaces the level used for the lookup without changing the holy item
				// itself, and also rebuilds the core group 117.
				holyLv = self.Domain.ResonanceInfo.GetHolyLevel();
				self.RefreshHolyItemCoreAttr(holyLv, self.Domain.ResonanceInfo.HolyCoreLevel);
			}

			if (holyLv >= 0)
			{
				// One pooled record is reused for every attribute, so its fields are reset on each
				// pass and it is disposed once after the loop.
				var record = AttribCfg.Create();
				record.AttribType = 112;
				record.IsEvent = true;
				var attrs = HolyItemConfigCategory.Instance.GetAllAttrForLevel(self.UnitId, holyLv);
				if (attrs.Item1 != null && attrs.Item1.Length != 0)
				{
					for (int j = 0; j < attrs.Item1.Length; j++)
					{
						var attr = attrs.Item1[j];
						var value = attrs.Item2[j];
						// Entries with an empty name or a zero value are skipped.
						if (string.IsNullOrEmpty(attr) || value == 0)
							continue;
						record.SubKey = 0;
						record.KeyStr = attr;
						record.Value = Fix64.New(value);
						heroData.Groups.RefreshGroup(record.KeyStr , record);
					}
				}
			
				
				
				record.Dispose();
			}
		}

		public static void RefreshHolyItemCoreAttr(this UnitEns self,int holyLevel, int coreLevel)
		{
			var heroData = self.GetHeroData();
			if (heroData == null)
				return;
			// Group 117 is cleared before the early returns, so a negative holy level or a missing
			// core config leaves the group empty.
			heroData.Groups.Clear(117);
			if (holyLevel < 0)
				return;
			
			HolyItemResonanceLvConfig config = HolyItemResonanceLvConfigCategory.Instance.Get(coreLevel);
			if(config == null)
				return;
			var record = AttribCfg.Create();
			record.AttribType = 117;
			record.IsEvent = true;
			foreach (var configAttr in config.GetAttrs())
			{
				record.SubKey = 0;
				record.KeyStr = configAttr.Key;
				record.Value = configAttr.Value;
				heroData.Groups.RefreshGroup(record.KeyStr , record);
			}
			record.Dispose();
		}

		public static void RefreshThrone(this UnitEns self)
		{
			var heroData = self.GetHeroData();
			if (heroData == null)
				return;
			// Attributes are added only for a throne with Level 0 or more. The throne referenced
			// by Inject is passed into the calculation.
			heroData.Groups.Clear(113);
			ThroneEns throne = self.Domain.Thrones.GetUnitThrone(self.IID);
			if (throne != null && throne.Level >= 0)
			{
				heroData.Groups.Refresh(113, attr =>
				{
					var attrs = throne.GetAttrs(self.Domain.Thrones.Get(throne.Inject));
					foreach (var kv in attrs)
					{
						attr.SetAttr(kv.Key, kv.Value);
					}
				});
			}
		}

		public static void RefreshEmblem(this UnitEns self)
		{
			var heroData = self.GetHeroData();
			if (heroData == null)
				return;
			heroData.Groups.Clear(116);
			heroData.Groups.Refresh(116, attr =>
			{
				// Walks the four 0-based emblem slots; empty or unresolved slots are skipped.
				for (int i = 0; i < 4; i++)
				{
					var emblemEns = self.GetEmblemEns(i);
					if (emblemEns == null)
					{
						continue;
					}
					self.RefreshEmblemAttr(attr,emblemEns);
				}
			});
		}

		private static void RefreshEmblemAttr(this UnitEns self, AttrGroup attr, EmblemEns emblem)
		{
			if (emblem == null)
				return;

			var config = emblem.GetConfig();
			// Each base value is scaled by (1 + Attr) and divided by 100. For example, a base of
			// 200 with Attr 49 gives 200 × 50 / 100 = 100.
			attr.AddAttr(config.Attr1, config.AttrValue1 * (1 + emblem.Attr)/Fix64.hundred);
			attr.AddAttr(config.Attr2, config.AttrValue2 * (1 + emblem.Attr)/Fix64.hundred);
			attr.AddAttr(config.Attr3, config.AttrValue3 * (1 + emblem.Attr)/Fix64.hundred);
			if (emblem.CD > 0)
			{
				// A positive CD is added as SkillCD, in hundredths.
				attr.AddAttr("SkillCD", emblem.CD / Fix64.hundred);
			}
		}

		public static void RefreshDress(this UnitEns self)
		{
			var heroData = self.GetHeroData();
			if (heroData == null)
				return;
			heroData.Groups.Clear(114);
			heroData.Groups.Refresh(114, attr =>
			{
				// Bonuses are added only for dresses the profile owns. A unit with no dress list
				// leaves group 115 empty.
				List<UnitDressConfig> configList = UnitDressConfigCategory.Instance.GetUnitDress(self.UnitId);
				if (configList == null)
				{
					return;
				}

				foreach (UnitDressConfig config in configList)
				{
					if (self.Domain.Profile.GetHaveDress(config.SaveKey))
					{
						foreach (var kv in config.GetWearAdd())
						{
							attr.SetAttr(kv.Key, (Fix64)kv.Value);
						}
					}
				}
			});
		}
		
		public static void RefreshAwaken(this UnitEns self)
		{
			var heroData = self.GetHeroData();
			if (heroData == null)
				return;
			
			heroData.Groups.Clear(115);
			// Base values come from BassValue indexes 0 to 2, and one BassPer value feeds all
			// three percentage attributes.
			var config = UnitAwakenHeroConfigCategory.Instance.GetCongfig(self.UnitId, self.Awaken);
			
			var attrs = new Dictionary<string, Fix64>();
			
			if (config != null)
			{
				attrs.Add( "Hp", (Fix64) config.BassValue[0]);
				attrs.Add( "Atk", (Fix64) config.BassValue[1]);
				attrs.Add( "Defend", (Fix64) config.BassValue[2]);
				attrs.Add( "G_AtkPercent", (Fix64) config.BassPer);
				attrs.Add( "G_DefPercent", (Fix64) config.BassPer);
				attrs.Add( "G_HpPercent", (Fix64) config.BassPer);
			}
			
			var jobConfig = UnitAwakenHeroConfigCategory.Instance.GetJobConfig(self.UnitId, self.Awaken);
			
			if (jobConfig != null && !string.IsNullOrEmpty(jobConfig.JobAttr))
			{
				// The job attribute is merged into the same dictionary and may share a key with a
				// base attribute.
				CollectionHelper.AddValue(attrs, jobConfig.JobAttr, (Fix64) jobConfig.JobValue);
			}
			
			// If neither config exists, the group is refreshed with an empty set, which leaves
			// awakening adding nothing.
			heroData.Groups.Refresh(115, attr =>
			{
				foreach (var kv in attrs)
				{
					attr.SetAttr(kv.Key, kv.Value);
				}
			});
		}
	}
}
