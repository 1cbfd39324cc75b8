/*
 * Keeps a team's stored slot table (Slots, keyed by slot keys) and skill appointments
 * (SkillAppoint) in step with three lookups: IID2Slot (instance id to slot), ID2Unit (unit id to
 * instance id) and IID2Appoint (skill id to instance id). RefreshSlots rebuilds the lookups from
 * the stored tables. UnitUp, UnitDown, UnitSwap and QuickTeam edit Slots, report changed slots
 * through Domain.AddExtraMessage and mostly Domain.Team, then update teams linked to this one. A
 * linked team copies its target's lookups through RefreshLinkSlots, and the target's LinkedList
 * records which teams to update. HasUnitMulti and GetSlotMulti also search other teams listed in
 * the shared-team config.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static class TeamEnsExtension
	{
        /// <summary>
        /// 棋子是否不存在
        /// </summary>
        /// <param name="self"></param>
        /// <param name="slot"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsEmpty(this TeamEns self, int slot)
        {
            // Resolves through GetUnit, so this is also true when the team has no Domain or when
            // the stored instance id matches no unit.
            return self.GetUnit(slot) == null;
        }

        /// <summary>
        /// 是否可用队伍
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsEmpty(this TeamEns self)
        {
            //三个支线插槽队伍需要破例
            return self.IID2Slot.Count <= 3;
        }

        /// <summary>
        /// 是否是空队伍 只以英雄盘为判断
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsEmptyX(this TeamEns self)
		{
            // Walks only the lookup keys and resolves each through Domain.GetUnit, skipping ids
            // that resolve to nothing. It returns false at the first hero, so a team with no
            // entries counts as empty.
            foreach (var item in self.IID2Slot.Keys)
            {
                UnitEns unit = self.Domain.GetUnit(item);
                if (unit == null)
                    continue;
                // Tests the configured UnitType rather than calling unit.IsHero as the counting
                // methods below do.
                if (unit.Config().UnitType.IsHero())
                    return false;
            }
            return true;
		}

        /// <summary>
        /// 是否是普通队伍
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCommon(this TeamEns self)
        {
            // Uses an inclusive bound: team 30 is common and team 31 is not.
            return self.No <= 30;
        }
        
        /// <summary>
        /// 是否是可链接队伍
        /// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsLink(this TeamEns self)
		{
			// The link rule is keyed on the team number alone, through TeamConfig.
			return TeamConfig.IsLinkNo(self.No);
		}

		/// <summary>
		/// True only when a RoleTeamConfig exists for this team number and its IsMulti flag is set;
		/// a missing config gives false.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsMulti(this TeamEns self)
		{
            RoleTeamConfig config = RoleTeamConfigCategory.Instance.GetConfig(self.No);
            if (config != null && config.IsMulti)
                return true;
			return false;
		}

		/// <summary>
		/// Same lookup as IsMulti, but reads the PartMutex flag. A missing config gives false.
		/// </summary>
		public static bool IsMultiPartMutex(this TeamEns self)
		{
            RoleTeamConfig config = RoleTeamConfigCategory.Instance.GetConfig(self.No);
            if (config != null && config.PartMutex)
                return true;
            return false;
        }

        public static bool IsMultiSkillMutex(this TeamEns self)
        {
            // Decided by TeamConfig from the team number, not by the RoleTeamConfig entry.
            return TeamConfig.IsMultiSkillMutex(self.No);
        }

        /// <summary>
        /// Reads the instance id stored under the slot's key in Slots and resolves it through the
        /// role. It therefore reflects edits to Slots even before RefreshSlots rebuilds the
        /// lookups, and returns null when the team has no Domain.
        /// </summary>
        public static UnitEns GetUnit(this TeamEns self, int slot)
		{
            Role role = self.Domain;
            if (role == null)
                return null;
            return role.GetUnit(self.Slots.QueryLong(UnitSlotConfig.KEY(slot)));
		}

        /// <summary>
        /// Returns null when the unit id has no entry in ID2Unit or the team has no Domain.
        /// </summary>
        public static UnitEns GetUnitByUnitId(this TeamEns self, int unitId)
        {
            if (self.ID2Unit.TryGetValue(unitId, out long iid))
            {
                Role role = self.Domain;
                if (role == null)
                    return null;
                return role.GetUnit(iid);
            }
            return null;
        }

        /// <summary>
        /// Returns 0 when the instance id is not placed in this team, so 0 serves as the "no slot"
        /// result here and in GetSlotMulti.
        /// </summary>
        public static int GetSlot(this TeamEns self, long iid)
        {
            if (self.IID2Slot.TryGetValue(iid, out int slot))
                return slot;
            return 0;
        }

        public static int GetSlotByUnitId(this TeamEns self, int unitId)
        {
            if (self.ID2Unit.TryGetValue(unitId, out long value))
            {
                // Relies on ID2Unit and IID2Slot being filled together; the dictionary indexer
                // throws if the mapped instance id is missing from IID2Slot.
                return self.IID2Slot[value];
            }
            return 0;
        }

        /// <summary>
        /// Checks only this team's own lookup. HasUnitMulti also looks at linked and shared teams.
        /// </summary>
        public static bool HasUnit(this TeamEns self, long iid)
        {
            return self.IID2Slot.ContainsKey(iid);
        }

        public static bool HasUnitId(this TeamEns self, int unitId)
        {
            return self.ID2Unit.ContainsKey(unitId);
        }

        /// <summary>
        /// 获取指定子类型数量
        /// </summary>
        /// <param name="self"></param>
        /// <param name="unitType"></param>
        /// <returns></returns>
		public static int GetUnitCount(this TeamEns self, UnitType unitType)
		{
			// Counts placed units whose configured type equals unitType. Each lookup tries
			// UnitContainer first and falls back to SpecialUnit. Example: units of that type in
			// slots 101, 102 and 501 give 2, because slot 501 is skipped.
			int result = 0;
            UnitContainer unitContainer = self.Domain.UnitContainer;
            foreach (var item in self.IID2Slot)
			{
                // Slots numbered 501 and above are left out of every count in this file and out of
                // GetHeroIIDs.
                if (item.Value >= 501)
                    continue;
                long iid = item.Key;
                UnitEns unit = unitContainer.GetUnit(iid);
                if (unit == null)
                {
                    unit = self.Domain.SpecialUnit.GetSpecialUnit(iid);
                }
                if (unit != null && unit.Config().UnitType == unitType)
					result++;
			}
			return result;
		}

        /// <summary>
        /// 获取卫队数量
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static int GetGuardCount(this TeamEns self)
        {
            // Same walk and fallback as GetUnitCount, but counts units for which IsGuard is true.
            int result = 0;
            var unitContainer = self.Domain.UnitContainer;
            foreach (var item in self.IID2Slot)
            {
                if (item.Value >= 501) continue;
                long iid = item.Key;
                UnitEns unit = unitContainer.GetUnit(iid);
                if (unit == null)
                {
                    unit = self.Domain.SpecialUnit.GetSpecialUnit(iid);
                }
                if (unit != null && unit.IsGuard())
                    result++;
            }
            return result;
        }

		/// <summary>
		/// 获取统领数量
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static int GetChargerCount(this TeamEns self)
        {
            // Same walk and fallback as GetUnitCount, but counts units for which IsLeader is true.
            int result = 0;
            UnitContainer unitContainer = self.Domain.UnitContainer;
            foreach (var item in self.IID2Slot)
            {
                if (item.Value >= 501) continue;
                long iid = item.Key;
                UnitEns unit = unitContainer.GetUnit(iid);
                if (unit == null)
                {
                    unit = self.Domain.SpecialUnit.GetSpecialUnit(iid);
                }
                if (unit != null && unit.IsLeader())
                    result++;
            }
            return result;
        }

        /// <summary>
        /// Resolves units through Domain.GetUnit instead of the UnitContainer-then-SpecialUnit pair
        /// used in the counts above.
        /// </summary>
        public static int GetHerosCount(this TeamEns self)
        {
            int result = 0;
            foreach (var item in self.IID2Slot)
            {
                if (item.Value >= 501) continue;
                long iid = item.Key;
                UnitEns unit = self.Domain.GetUnit(iid);
                if (unit != null && unit.IsHero())
                    result++;
            }
            return result;
        }

        /// <summary>
        /// Collects hero instance ids below slot 501 in dictionary enumeration order, not sorted by
        /// slot.
        /// </summary>
        public static List<long> GetHeroIIDs(this TeamEns self)
        {
            List<long> result = new List<long>();
            foreach (var item in self.IID2Slot)
            {
                long iid = item.Key;
                if (item.Value >= 501) continue;
                UnitEns unit = self.Domain.GetUnit(iid);
                if (unit != null && unit.IsHero())
                    result.Add(iid);
            }
            return result;
        }

        /// <summary>
        /// Reads slots through GetUnit, which uses the stored Slots, and returns whatever unit
        /// occupies the first filled slot without checking its type.
        /// </summary>
        public static UnitEns GetFirstGuard(this TeamEns self)
        {
            //按101-106顺序轮询
            for (int slot = 101; slot <= 106; slot++)
            {
                UnitEns result = self.GetUnit(slot);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// 刷新酬功卡槽，用于前端显示
        /// </summary>
        /// <param name="self"></param>
        /// <param name="isCheck">是否重新检测卡槽合法性</param>
        public static void RefreshSlots(this TeamEns self, bool isInit = false, bool isCheck = false)
        {
            // All three lookups are cleared first, so entries for units no longer in Slots or
            // SkillAppoint cannot survive the rebuild.
            self.IID2Slot.Clear();
            self.ID2Unit.Clear();
            self.IID2Appoint.Clear();

            DData slots = self.Slots;
            UnitContainer unitContainer = self.Domain.UnitContainer;

            var iter0 = slots.Keys;
            foreach (string key in iter0)
            {
                // A stored id of 0 or less marks an empty slot. The isCheck pass below writes 0
                // for units it cannot find.
                long iid = slots.QueryLong(key);
                if (iid <= 0) continue;

                // Converts the string key back into its slot number, the reverse of KEY(int) used
                // elsewhere.
                int slot = UnitSlotConfig.KEY(key);
                UnitEns unit = unitContainer.GetUnit(iid);
                if (unit == null)
                {
                    unit = self.Domain.SpecialUnit.GetSpecialUnit(iid);
                }

                //预备槽处理默认酬功强化天赋
                if (isCheck && slot >= 301 && slot <= 304)
                {
                    // For reserve slots 301 to 304 under isCheck: an occupied slot may be replaced
                    // by the unit returned by GetUnitByClassId for the same unit id, and only when
                    // that unit's quality is strictly higher. An empty slot may instead take the
                    // unit from the same slot of the first team, unless this team is the first
                    // team.
                    UnitEns claim_unit = null; //最强预备卡牌
                    if (unit != null)
                    {
                        claim_unit = self.Domain.UnitContainer.GetUnitByClassId(unit.UnitId, 1);
                        if (claim_unit != null)
                        {
                            if (claim_unit.Quality.IsQualitySmallerOrEqual(unit.Quality))
                            {
                                claim_unit = null;
                            }
                        }
                    }
                    else
                    {
                        var firstTeam = self.Domain.GetTeam(TeamType.First);
                        // 酬功队伍必须在第一队伍装备该预备卡牌才生效
                        if (self != firstTeam)
                        {
                            claim_unit = firstTeam.GetUnit(slot);
                        }
                    }

                    // The replacement is written back into Slots so it is stored, and it is also
                    // used for the lookups below.
                    if (claim_unit != null)
                    {
                        slots.SetLong(key, claim_unit.IID);
                        unit = claim_unit;
                    }
                }

                // If two slots hold units with the same UnitId, ID2Unit keeps the one whose key is
                // enumerated last.
                if (unit != null)
                {
                    self.IID2Slot[unit.IID] = slot;
                    self.ID2Unit[unit.UnitId] = unit.IID;
                }
                else if (isCheck)
                {
                    // Under isCheck, a key whose unit cannot be resolved is set to 0 instead of
                    // being removed, so later passes skip it as empty.
                    slots.SetLong(key, 0L);
                }
            }

            // SkillAppoint is created here if it is missing, so the check on the next line always
            // passes and later readers such as Copy and UnitDown find a table.
            if (self.SkillAppoint == null)
                self.SkillAppoint = new DData();

            DData skill_appoint = self.SkillAppoint;
            if (skill_appoint != null)
            {
                var iter1 = skill_appoint.Keys;
                foreach (string key in iter1)
                {
                    // Each appointment is resolved with the same container-then-SpecialUnit
                    // fallback. Keys that are not integers, or whose unit is missing, are left out
                    // of IID2Appoint but stay in SkillAppoint.
                    UnitEns appointUnit = unitContainer.GetUnit(skill_appoint.QueryLong(key));
                    if (appointUnit == null)
                    {
                        appointUnit = self.Domain.SpecialUnit.GetSpecialUnit(skill_appoint.QueryLong(key));
                    }
                    if (appointUnit != null && int.TryParse(key, out int skillId))
                        self.IID2Appoint[skillId] = appointUnit.IID;
                }
            }

            // When isInit is true, teams linked to this one are not refreshed.
            if (!isInit)
                UpdateLinkedSlots(self);
        }

        public static List<DData> GetSlotInfos(this TeamEns self)
        {
            // Walks every configured slot in config order, not only this team's lookups, so the
            // export follows the stored Slots table.
            UnitContainer unitContainer = self.Domain.UnitContainer;
            var slotConfigs = UnitSlotConfigCategory.Instance.Values;
            List<DData> result = new List<DData>();
            bool ishero = false;
            foreach (UnitSlotConfig cfg in slotConfigs)
            {
                long iid = self.Slots.QueryLong(UnitSlotConfig.KEY(cfg.Id));
                if (iid <= 0) continue;
                UnitEns unit = unitContainer.GetUnit(iid);
                if (unit == null)
                {
                    unit = self.Domain.SpecialUnit.GetSpecialUnit(iid);
                }
                if (unit != null)
                {
                    // Records whether any resolved unit sits in a slot whose config is marked
                    // IsHero. If none does, the error below is logged, but the list is still
                    // returned.
                    ishero = ishero || cfg.IsHero;
                    DData data = unit.ExportForTeam();
                    data.Set("Slot", cfg.Id);
                    result.Add(data);
                }
                else
                {
                    // A stored id with no matching unit is logged and left out of the result;
                    // Slots is not changed.
                    Log.Error($"can't find unit[{iid}], slot|{cfg.Id} of team[{self.No}] : ---{self.Domain.Guid}");
                }
            }
            if (!ishero)
            {
                Log.Error($"team[{self.No}] can't has Unit : --- {self.Domain.Guid}");
            }
            // Orders the exported entries by the key that SortSlot builds; the final argument is
            // passed as false.
            SortHelper.SortQ(result, SortSlot, false);
            return result;
        }

        /// <summary>
        /// Builds a numeric sort key. The slot number is written from bit 0 with a width argument
        /// of 20, and flag bits 20 and 21 mark Army and Castle units, placing the type flags above
        /// the slot field. Null data gives slot 0 and unit id 0.
        /// </summary>
        public static ulong SortSlot(this DData data)
        {
            ulong result = 0;

            int slot = data?.QueryInt("Slot") ?? 0;
            SortHelper.SetSortValueBits(ref result, 0, 20, slot, true);

            int unitId = data?.QueryInt("UnitId") ?? 0;
            var cfg = UnitConfigCategory.Instance.Get(unitId);
            if (cfg != null)
            {
                // These flags are added only when a UnitConfig exists for the entry's UnitId.
                SortHelper.SetSortValueBits(ref result, 20, cfg.UnitType == UnitType.Army);
                SortHelper.SetSortValueBits(ref result, 21, cfg.UnitType == UnitType.Castle);
            }

            return result;
        }

        public static DData ExportInfos(this TeamEns self)
        {
            // Exports the shape, the sorted slot list from GetSlotInfos and the stored Power
            // value.
            DData data = new DData();
            data.SetInt("Shape", self.Shape);
            data.Set("SlotInfos", self.GetSlotInfos());
            data.SetLong("Power", self.Power);
            return data;
        }

		public static DData ExportForShow(this TeamEns self)
		{
			// Allocates a fresh DData and fills it through the overload below.
			DData data = new DData();
			self.ExportForShow(data);
			return data;
		}

		/// <summary>
		/// Uses the IID2Slot lookup rather than Slots. A linked team therefore shows its target's
		/// heroes, and only units found in UnitContainer are exported, without the SpecialUnit
		/// fallback.
		/// </summary>
		public static void ExportForShow(this TeamEns self, DData result)
		{
			result.SetInt("Shape", self.Shape);

			DData data = new DData();
            UnitContainer unitContainer = self.Domain.UnitContainer;
            foreach (var item in self.IID2Slot)
			{
                UnitEns unit = unitContainer.GetUnit(item.Key);
                if (unit != null && unit.IsHero())
				{
					data.Set(UnitSlotConfig.KEY(item.Value), unit.ExportForShow());
				}
			}

			result.Set("Slots", data);
		}

        public static void Copy(this TeamEns self, TeamEns from, bool isCheck = false)
        {
            // New DData tables are built from the source's Slots and SkillAppoint and assigned to
            // this team.
            DData slots = new DData(from.Slots);
            self.Slots = slots;
            // Creates an empty SkillAppoint on the source team when it has none, so the source is
            // changed as well.
            if (from.SkillAppoint == null)
                from.SkillAppoint = new DData();
            DData skillAppoint = new DData(from.SkillAppoint);
            self.SkillAppoint = skillAppoint;
            //增援设置
            self.ClearReinforcementsSet();
            // Reinforcement flags are cleared on this team and then replayed from the source's
            // export. Each key is a source slot number and each value is a set of indices passed
            // on as the slot argument.
            foreach (var item in from.ExportReinforcementsSet())
            {
                int fromSlot = int.Parse(item.Key);
                if (item.Value is HashSet<int> slotLst)
                {
                    foreach (int slot in slotLst)
                    {
                        self.SetReinforcementsSet(slot, fromSlot, true);
                    }
                }
            }

            // After the copied fields and link are set, RefreshSlots rebuilds the lookups from the
            // copied Slots, optionally applies the isCheck rules and refreshes linked teams.
            self.Power = from.Power;
            self.Shape = from.Shape;
            self.SetLinkTeam(from.LinkTeam);
            self.RefreshSlots(false, isCheck);
        }

		public static IEnumerable<int> GetUnitIds(this TeamEns self)
		{
			// Returns the live key collection of ID2Unit, so later slot edits show through it.
			return self.ID2Unit.Keys;
		}

        public static int GetAvailableSlot(this TeamEns self, UnitType unitType)
		{
            // Walks slot configs in config order. For a matching type, an occupied slot is still
            // returned for Amplifier, Armor, Army and Turret, while other types move on. An empty
            // slot is returned only if the role has unlocked it. Example: Guard with 101 occupied
            // and 102 empty and unlocked gives 102.
            var slot_config = UnitSlotConfigCategory.Instance.Values;
            foreach (UnitSlotConfig item in slot_config)
            {
                if (item.UnitType == unitType)
                {
                    if (self.Slots.ContainsKey(UnitSlotConfig.KEY(item.Id)))
                    {
                        if(unitType == UnitType.Amplifier || unitType == UnitType.Armor || unitType == UnitType.Army || unitType == UnitType.Turret)
                        {
                            return item.Id;
                        }
                        continue;
                    }
                    if (self.Domain.IsSlotUnlock(item.Id))
                        return item.Id;
                }
            }
            // 0 means no slot of that type can take a unit.
            return 0;
		}

        /// <summary>
        /// 检查指定类型是否已满
        /// </summary>
        /// <param name="self"></param>
        /// <param name="unitType"></param>
        /// <returns></returns>
		public static bool CheckFullUp(this TeamEns self, UnitType unitType)
        {
            // Limits apply only when this team's config has IsLimitNum; otherwise nothing counts
            // as full.
            var config = RoleTeamConfigCategory.Instance.GetConfig(self.No);
            if(config != null && config.IsLimitNum)
            {
                switch (unitType)
                {
                    // For Charger and Guard, a positive HeroNum caps the combined hero count.
                    // Otherwise the per-type cap (ChargerNum or GuardNum) is compared with the
                    // count of that exact type. Example: HeroNum 3 with three heroes placed
                    // reports full for both types.
                    case UnitType.Charger:
                        if(config.HeroNum > 0 )
                        {
                            if (self.GetHerosCount() >= config.HeroNum)
                                return true;
                        }
                        else if (self.GetUnitCount(unitType) >= config.ChargerNum)
                            return true;
                        break;
                    case UnitType.Guard:
                        if (config.HeroNum > 0)
                        {
                            if (self.GetHerosCount() >= config.HeroNum)
                                return true;
                        }
                        else if (self.GetUnitCount(unitType) >= config.GuardNum)
                            return true;
                        break;
                    // Turret and Armor have no numeric cap; they are simply barred by the NoTurret
                    // and NoArmor flags. Any other type is never full.
                    case UnitType.Turret:
                        if (config.NoTurret)
                            return true;
                        break;
                    case UnitType.Armor:
                        if (config.NoArmor)
                            return true;
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// 开启的卫队槽位是否有卡牌为空
        /// </summary>
        /// <returns></returns>
        public static bool CheckRemainGuard(this TeamEns self)
        {
            // Stops at the first locked guard slot, so only the unlocked run starting at 101 is
            // checked. A key that is present, even one holding 0, counts as filled.
            for (int i = 101; i <= 106; i++)
            {
                if (!self.Domain.IsSlotUnlock(i))
                    break;
                if (!self.Slots.ContainsKey(UnitSlotConfig.KEY(i)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 导出增援设置
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static DData ExportReinforcementsSet(this TeamEns self)
        {
            // Only source slot 501 is exported. Flag numbers are index*100 + i for i from 1 to 7,
            // built as in GetReinforcementsSetNum. Example: index 1 with flags 101 and 103 set
            // gives {"501": {1, 3}}; with no flags set, the result is empty.
            DData result = new DData();

            int slot = 501;
            string key = slot.ToString();
            int slot_index = UnitSlotConfigCategory.Instance.GetReinforcementsIndex(slot);
            HashSet<int> list = null;
            for (int i = 1; i <= 7; i++)
            {
                int value = slot_index * 100 + i;
                if (TeamEns.ReinforcementsSet.Check(self, value))
                {
                    // The key and its set are created only on the first set flag, so a source with
                    // no flags leaves no key.
                    if (!result.ContainsKey(key))
                    {
                        list = new HashSet<int>();
                        result.Add(key, list);
                    }
                    list?.Add(i);
                }
            }

            return result;
        }

        /// <summary>
        /// 使用的槽位置
        /// </summary>
        /// <param name="self"></param>
        /// <param name="slot"></param>
        /// <param name="fromSlot"></param>
        /// <returns></returns>
        public static int GetReinforcementsSetNum(this TeamEns self, int slot, int fromSlot)
        {
            // Encodes the pair as fromIndex*100 + heroIndex. Example: reinforcement index 1 and
            // hero index 4 give 104, the number checked and set in ReinforcementsSet.
            int fromIndex = UnitSlotConfigCategory.Instance.GetReinforcementsIndex(fromSlot);
            int heroIndex = UnitSlotConfigCategory.Instance.GetHeroIndex(slot);
            return fromIndex * 100 + heroIndex;
        }

        /// <summary>
        /// 查看增援伤害启效
        /// </summary>
        /// <param name="self"></param>
        /// <param name="slot"></param>
        /// <param name="fromSlot"></param>
        /// <returns></returns>
        public static bool IsEnableReinforcementsSet(this TeamEns self, int slot, int fromSlot = 501)
        {
            // fromSlot defaults to 501, the only source slot that ExportReinforcementsSet reads
            // back.
            int num = self.GetReinforcementsSetNum(slot, fromSlot);
            return TeamEns.ReinforcementsSet.Check(self, num);
        }

        /// <summary>
        /// 设置增援伤害启效
        /// </summary>
        /// <param name="self"></param>
        /// <param name="slot"></param>
        /// <param name="fromSlot"></param>
        /// <param name="flag"></param>
        public static void SetReinforcementsSet(this TeamEns self, int slot, int fromSlot = 501, bool flag = true)
        {
            // A false flag clears the same encoded number.
            int num = self.GetReinforcementsSetNum(slot, fromSlot);
            TeamEns.ReinforcementsSet.Set(self, num, flag);
        }

        /// <summary>
        /// 清理增援设置
        /// </summary>
        /// <param name="self"></param>
        public static void ClearReinforcementsSet(this TeamEns self)
        {
            // 用前缀一次过掉，免得用Clear把其它也掉了
            string fieldKey = TeamEns.ReinforcementsSet.FieldKey;
            // Only keys that begin with the ReinforcementsSet field key are removed, compared
            // ordinally, so the team's other stored fields remain.
            foreach (var item in self.MutableKeys)
            {
                if (item.StartsWith(fieldKey, StringComparison.Ordinal))
                {
                    self.Remove(item);
                }
            }
        }

        public static void SetLinkTeam(this TeamEns self, TeamType link)
        {
            // The enum value is used directly as the target team number.
            self.SetLinkTeam((int)link);
        }

        /// <summary>
        /// 设置链接队伍
        /// </summary>
        /// <param name="self"></param>
        /// <param name="linkNo"></param>
        public static void SetLinkTeam(this TeamEns self, int linkNo)
        {
            // Setting the current value returns at once, so no message is sent and no LinkedList
            // changes.
            if (self.LinkTeam == linkNo)
            {
                self.LinkTeam = linkNo;
                return;
            }
            // Teams that are not link teams ignore the call. A target that is itself a link team
            // is refused with a logged error, so links never chain.
            if (!self.IsLink())
                return;
            //必须是非链接队伍
            if (TeamConfig.IsLinkNo(linkNo))
            {
                Log.Error($"[{self.No}]尝试链接 > 链接队伍 {linkNo}，请检查!");
                return;
            }
            // Message 86 is sent before the change and carries the team number, the old link and
            // the new link.
            self.Domain.AddExtraMessage(86, self.No, self.LinkTeam, linkNo);
            // A value of 0 or less unlinks: the old target drops this team from its LinkedList,
            // this team rebuilds its own lookups, and LinkTeam becomes 0.
            if (linkNo <= 0)
            {
                if (self.LinkTeam > 0)
                {
                    self.OnLinkTeam(self.LinkTeam, false);
                    self.LinkTeam = 0;
                }
            }
            else
            {
                // OnLinkTeam runs before LinkTeam is assigned, so during that call LinkTeam still
                // holds the previous value.
                self.OnLinkTeam(linkNo, true);
                self.LinkTeam = linkNo;
            }
        }

        public static void OnLinkTeam(this TeamEns self, int linkNo, bool isSet)
        {
            // A target number with no team makes this a no-op.
            TeamEns target = self.Domain.GetTeam(linkNo);
            if (target == null)
                return;
            if (isSet)
            {
                // The target's LinkedList is created on first use. Registering this team there
                // lets the target's later slot edits reach it through UpdateLinkedSlots.
                if (target.LinkedList == null)
                    target.LinkedList = new HashSet<int>();
                target.LinkedList.Add(self.No);
                self.RefreshLinkSlots(target);
            }
            else
            {
                if (target.LinkedList != null)
                    target.LinkedList.Remove(self.No);
                // On unlink, this team's lookups are rebuilt from its own Slots, which also
                // refreshes any teams linked to it.
                self.RefreshSlots();
            }
        }

        public static void RefreshLinkSlots(this TeamEns self, TeamEns target)
        {
            // Replaces all three lookups with the target's entries while leaving this team's Slots
            // untouched. GetUnit(slot) keeps reading this team's stored table, but IID2Slot-based
            // queries see the target's units. A null target leaves the lookups empty.
            self.IID2Slot.Clear();
            self.ID2Unit.Clear();
            self.IID2Appoint.Clear();
            if (target != null)
            {
                self.IID2Slot.AddRange(target.IID2Slot);
                self.ID2Unit.AddRange(target.ID2Unit);
                self.IID2Appoint.AddRange(target.IID2Appoint);
            }
        }

        public static void UpdateLinkedSlots(this TeamEns self)
        {
            // LinkedList entries whose team is missing or now links elsewhere are skipped, so
            // stale numbers in the set do no harm.
            if (self.LinkedList == null)
                return;
            foreach (int item in self.LinkedList)
            {
                TeamEns temp = self.Domain.GetTeam(item);
                if (temp == null || temp.LinkTeam != self.No)
                    continue;
                temp.RefreshLinkSlots(self);
            }
        }

        /// <summary>
        /// 队伍是否持有槽位或卡牌
        /// </summary>
        /// <param name="self"></param>
        /// <param name="iid"></param>
        /// <returns></returns>
        public static bool HasUnitMulti(this TeamEns self, long iid, bool includeShare = true)
        {
            // Checks this team's own lookup first, then its link target, then, when includeShare
            // is set, every team in the shared config list. Inner calls pass includeShare false so
            // shared teams do not search each other recursively.
            if (self.IID2Slot.ContainsKey(iid))
                return true;
            //这行要注意，为确保绑定队伍没有该卡牌
            bool checkLink = true;
            if (self.LinkTeam != 0)
            {
                TeamEns temp = self.Domain.GetTeam(self.LinkTeam);
                if (temp != null)
                {
                    // Once a link target is found, checkLink becomes false. The shared-list loop
                    // below then does not skip this team's own entry, so it checks this team and
                    // its link once more without the share expansion.
                    checkLink = false;
                    if (temp.HasUnitMulti(iid, false))
                        return true;
                }
            }
            if (checkLink && self.IID2Slot.ContainsKey(iid))
                return true;

            if (includeShare)
            {
                // Shared teams are searched only when the config exists and IsMulti is set.
                RoleTeamConfig config = RoleTeamConfigCategory.Instance.GetConfig(self.No);
                if (config != null && config.IsMulti)
                {
                    foreach (var item in config.MulitList)
                    {
                        if (checkLink && item.Id == self.No)
                            continue;
                        TeamEns temp = self.Domain.GetTeam(item.Id);
                        if (temp != null)
                        {
                            if (temp.HasUnitMulti(iid, false))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        public static int GetTeamNoMulti(this TeamEns self, long iid)
        {
            // Returns 0 when no searched team holds the instance id.
            return self.GetSlotMulti(iid).teamNo;
        }

        public static int GetTeamNoMulti(this TeamEns self, int unitId)
        {
            // Passes iid 0 so that only the unit-id path in GetSlotMulti is used.
            return self.GetSlotMulti(0, unitId).teamNo;
        }

        /// <summary>
        /// 检查队伍持有槽位
        /// </summary>
        /// <param name="self"></param>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public static (int slot, int teamNo) GetSlotMulti(this TeamEns self, long iid, int unitId = 0, bool includeShare = true)
        {
            // Search order: the instance id in this team's IID2Slot (only when iid > 0), then the
            // unit id through ID2Unit, then each other team in the shared list with includeShare
            // false. Link targets are not consulted. Example: a unit in slot 102 of shared team 41
            // gives (102, 41).
            int slot = 0;
            int temp_no = self.No;
            if (iid > 0 && self.IID2Slot.TryGetValue(iid, out slot))
                return (slot, temp_no);
            if (unitId > 0)
            {
                slot = self.GetSlotByUnitId(unitId);
                if (slot > 0)
                    return (slot, temp_no);
            }


            if (includeShare)
            {
                RoleTeamConfig config = RoleTeamConfigCategory.Instance.GetConfig(self.No);
                if (config != null && config.IsMulti)
                {
                    foreach (var item in config.MulitList)
                    {
                        if (item.Id == self.No)
                            continue;
                        TeamEns temp = self.Domain.GetTeam(item.Id);
                        if (temp != null)
                        {
                            (slot, temp_no) = temp.GetSlotMulti(iid, unitId, false);
                            // A slot of 0 means not found, so the loop moves on to the next shared
                            // team.
                            if (slot != 0)
                                return (slot, temp_no);
                        }
                    }
                }
            }
            // (0, 0) means neither the slot nor the team was found.
            return (0, 0);
        }

		/// <summary>
		/// '新年海战' 和 '新年决斗' 师道互斥 规则
		/// </summary>
		/// <param name="self"></param>
		/// <param name="shape"></param>
		/// <returns></returns>
		public static string CheckSetShape(this TeamEns self, int shape)
		{
			// Only read: when ShapeMutex is set, any other shared team already using this shape
			// yields the error key. Null means the shape may be set.
			RoleTeamConfig config = RoleTeamConfigCategory.Instance.GetConfig(self.No);
			if (config != null && config.ShapeMutex)
			{
				foreach (RoleTeamConfig item in config.MulitList)
				{
					if (item.Id == self.No)
						continue;
					TeamEns team = self.Domain.GetTeam(item.Id);
					if (team != null && team.Shape == shape)
					{
						return "JobTrial_ShapeSame";
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 卡牌上阵
		/// </summary>
		/// <param name="self"></param>
		/// <param name="slot"></param>
		/// <param name="unit"></param>
		public static void UnitUp(this TeamEns self, int slot, UnitEns unit)
        {
            // The previous occupant is taken down first, so its lookups and skill appointments are
            // cleared before the new unit is written.
            self.UnitDown(slot);

            DData slots = self.Slots;
            slots.Set(UnitSlotConfig.KEY(slot), unit.IID);
            // The edited table is assigned back through the Slots property after the change.
            self.Slots = slots;
            self.IID2Slot[unit.IID] = slot;
            self.ID2Unit[unit.UnitId] = unit.IID;
            // Domain.Team is told about the new occupant, and message 53 reports the slot before
            // linked teams copy the new lookups.
            self.Domain.Team.RefreshSlotChange(self.No, slot, unit.IID);
            self.Domain.AddExtraMessage(53, self.No, slot);
            self.UpdateLinkedSlots();
        }

        public static void UnitDown(this TeamEns self, int slot)
        {
            // The unit is read from the stored Slots, so the cleanup below runs even if the
            // lookups are out of date.
            UnitEns unit = self.GetUnit(slot);
            //保证数据清理逻辑必走
            int skill_id = 0;
            // Only the first appointment that points at this instance id is found and removed from
            // IID2Appoint.
            int claim_skill_id = 0;
            if (unit != null)
            {
                long iid = unit.IID;
                var iter7 = self.IID2Appoint;
                foreach (var item in iter7)
                {
                    if (item.Value == iid)
                    {
                        skill_id = item.Key;
                        break;
                    }
                }
                if (skill_id != 0)
                {
                    self.IID2Appoint.Remove(skill_id);
                }
                //酬功指挥
                if (SkillHelper.Instance.IsCanAppoint(unit, ref claim_skill_id))
                {
                    if (self.IID2Appoint.ContainsKey(claim_skill_id))
                    {
                        self.IID2Appoint.Remove(claim_skill_id);
                    }
                    else
                    {
                        claim_skill_id = 0;
                    }
                }

                self.IID2Slot.Remove(unit.IID);
                self.ID2Unit.Remove(unit.UnitId);
                self.Domain.AddExtraMessage(53, self.No, slot);
            }
            //清理数据
            DData slots = self.Slots;
            // Domain.Team is notified only when a key was actually removed: ClearSlot when no unit
            // resolved, otherwise RefreshSlotChange with the departing unit.
            if (slots.Remove(UnitSlotConfig.KEY(slot)))
            {
                self.Slots = slots;
                if (unit == null)
                    self.Domain.Team.ClearSlot(0, slot);
                else
                    self.Domain.Team.RefreshSlotChange(self.No, slot, unit.IID);
            }
            // The stored SkillAppoint uses string keys for the same skill ids that IID2Appoint
            // keys by integer.
            if (skill_id != 0)
            {
                DData skillAppoint = self.SkillAppoint;
                if (skillAppoint.Remove(skill_id.ToString()))
                {
                    self.SkillAppoint = skillAppoint;
                }
            }
            //酬功指挥
            if (claim_skill_id != 0)
            {
                DData skillAppoint = self.SkillAppoint;
                if (skillAppoint.Remove(claim_skill_id.ToString()))
                {
                    self.SkillAppoint = skillAppoint;
                }
            }

            self.UpdateLinkedSlots();
        }

        public static void UnitDown(this TeamEns self, UnitEns unit)
        {
            // Does nothing when the unit is not in this team's IID2Slot.
            if (self.IID2Slot.TryGetValue(unit.IID, out int slot))
            {
                self.UnitDown(slot);
            }
        }

        public static void UnitSwap(this TeamEns self, UnitEns unit, int from, int to)
        {
            // Moves unit into `to`. Whatever held `to` moves into `from`, and when `to` was empty
            // the `from` key is removed. Unlike UnitUp, no RefreshSlotChange call is made here.
            UnitEns swapUnit = self.GetUnit(to);

            DData slots = self.Slots;
            slots.Set(UnitSlotConfig.KEY(to), unit.IID);
            self.IID2Slot[unit.IID] = to;
            self.ID2Unit[unit.UnitId] = unit.IID;

            if (swapUnit != null)
            {
                slots.Set(UnitSlotConfig.KEY(from), swapUnit.IID);
                self.IID2Slot[swapUnit.IID] = from;
                self.ID2Unit[swapUnit.UnitId] = swapUnit.IID;
                //目标为预备槽
                if (UnitSlotConfigCategory.Instance.Get(to).UnitType == UnitType.Reinforcements)
                {
                    if (swapUnit.Config().UnitType != unit.Config().UnitType)
                    {
                        // UnitDown reads and assigns the same Slots table edited above, so the
                        // removal lands in the table that is assigned on the next step.
                        self.UnitDown(from);
                    }
                }
            }
            else
            {
                slots.Remove(UnitSlotConfig.KEY(from));
            }
            self.Slots = slots;
            self.Domain.AddExtraMessage(53, self.No, from);
            self.Domain.AddExtraMessage(53, self.No, to);
            self.UpdateLinkedSlots();
        }

        public static void UnitDown(this TeamEns self)
        {
            // Clears every slot except 301 and 10000, reporting each change. It remembers a guard
            // found below slot 501, the last one in enumeration order, to put back into slot 101.
            UnitEns claim_guard = null;

            DData slots = self.Slots;
            UnitContainer unitContainer = self.Domain.UnitContainer;
            foreach (var item in self.IID2Slot)
            {
                switch (item.Value)
                {
                    case 301:
                    case 10000:
                        break;
                    default:
                        slots.Remove(UnitSlotConfig.KEY(item.Value));
                        self.Domain.Team.RefreshSlotChange(self.No, item.Value, item.Key);
                        self.Domain.AddExtraMessage(53, self.No, item.Value);
                        UnitEns unit = unitContainer.GetUnit(item.Key);
                        if (unit != null && unit.IsGuard() && item.Value < 501)
                        {
                            claim_guard = unit;
                        }
                        break;

                }
            }
            // If no guard was placed, the error is logged and the role supplies a fallback guard.
            // With neither, slot 101 stays empty.
            if (claim_guard == null)
            {
                self.Domain.LogError($"队伍{self.No}不存在英雄。");
                claim_guard = self.Domain.GetUnitForEmptyTeam(UnitType.Guard);
            }
            if (claim_guard != null)
            {
                slots.Set(UnitSlotConfig.KEY(101), claim_guard.IID);
                self.Domain.Team.RefreshSlotChange(self.No, 101, claim_guard.IID);
                self.Domain.AddExtraMessage(53, self.No, 101);
            }
            // Slots is assigned and the lookups are rebuilt from it, which also refreshes linked
            // teams.
            self.Slots = slots;
            self.RefreshSlots();
        }

        /// <summary>
        /// 快速上阵
        /// </summary>
        /// <param name="targetType"></param>
        public static void QuickTeam(this TeamEns self, TeamType targetType, Dictionary<int, long> points = null)
        {
            TeamEns team = self.Domain.GetTeam(targetType);
            self.QuickTeam(team, points);
        }

        public static void QuickTeam(this TeamEns self, TeamEns target, Dictionary<int, long> points = null)
        {
            // Copies the target's shape, then walks every configured slot except 10000. Each
            // slot's wanted unit comes from GetQuickUnit and is compared with the unit now stored
            // there.
            if (target != null)
                self.Shape = target.Shape;
            bool changed = false;
            IEnumerable<IConfig> configs = UnitSlotConfigCategory.Instance.GetAll();
            DData slots = self.Slots;
            foreach (IConfig item in configs)
            {
                int slot = (item as UnitSlotConfig).Id;
                //左下角指挥舰卡位永不上阵
                if (slot == 10000)
                    continue;
                //指定位|快速上阵结果
                long iid = GetQuickUnit(slot, target, points);
                UnitEns unit = self.GetUnit(slot);
                long iid_origin = unit?.IID ?? 0;
                bool flag_origin = unit != null;
                bool flag = false;

                // A positive wanted id replaces the stored one, and both the old and new units are
                // reported. A wanted 0 clears an occupied slot. A matching id causes no change.
                if (iid_origin != iid)
                {
                    if (iid > 0)
                    {
                        slots.Set(UnitSlotConfig.KEY(slot), iid);
                        if (flag_origin)
                        {
                            self.Domain.Team.RefreshSlotChange(self.No, slot, unit.IID);
                        }
                        self.Domain.Team.RefreshSlotChange(self.No, slot, iid);
                        flag = true;
                    }
                    else if (flag_origin)
                    {
                        self.IID2Slot.Remove(unit.IID);
                        self.ID2Unit.Remove(unit.UnitId);
                        slots.Remove(UnitSlotConfig.KEY(slot));
                        self.Domain.Team.RefreshSlotChange(self.No, slot, unit.IID);
                        flag = true;
                    }
                    if (flag)
                    {
                        self.Domain.AddExtraMessage(53, self.No, slot);
                        changed = true;
                    }
                }
            }
            // Slots is assigned and the lookups are rebuilt only when a slot changed. With a null
            // target and no points, every slot except 10000 is cleared.
            if (changed)
            {
                self.Slots = slots;
                self.RefreshSlots();
            }
        }

        private static long GetQuickUnit(int slot, TeamEns target, Dictionary<int, long> points = null)
        {
            long iid = 0;
            // A points entry wins even when its value is 0, which clears that slot instead of
            // copying the target's unit.
            if (points != null && points.TryGetValue(slot, out iid))
                return iid;
            if (target != null)
                return target.GetUnit(slot)?.IID ?? 0;
            return 0;
        }

        public static void SetShape(this TeamEns self, int shape)
        {
            // Message 14 reports the shape change for this team number.
            self.Shape = shape;
            self.Domain.AddExtraMessage(14, self.No);
            if (self.No == 1)
            {
				// 此处需要同步形象头像，这也是Role.Shape这个字段存在的唯一原因
				self.Domain.Figure.Shape = shape;
            }
        }

        public static int GetAverageLevel(this TeamEns self)
        {
            // Integer mean level of units whose config is hero or component, found in
            // UnitContainer without the SpecialUnit fallback. Example: levels 10, 11 and 11 give
            // 32 / 3 = 10. With no such units, sum is 0, so 0 is returned.
            int sum = 0;
            int count = 0;
            UnitContainer unitContainer = self.Domain.UnitContainer;
            foreach (var item in self.ID2Unit)
            {
                UnitEns unit = unitContainer.GetUnit(item.Value);
                if (unit == null)
                {
                    continue;
                }
                UnitConfig config = unit.Config();
                if (config.IsHero || config.IsComponent)
                {
                    sum += unit.Level;
                    count++;
                }
            }
            if (count > 0)
                return sum / count;
            return sum;
        }

        public static void UnitSkillUp(this TeamEns self, int skillId, UnitEns unit)
        {
            // Creates SkillAppoint if needed, stores the appointment under the skill id's string
            // key and mirrors it into IID2Appoint. Linked teams are not refreshed here.
            if (self.SkillAppoint == null)
            {
                self.SkillAppoint = new DData();
            }
            DData appoint = self.SkillAppoint;
            appoint.Set(skillId.ToString(), unit.IID);
            self.SkillAppoint = appoint;
            self.IID2Appoint[skillId] = unit.IID;
        }
    }
}
