using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class BattleUnitData : UnitData
    {
        /// <summary>
        /// 英雄装备刷新
        /// </summary>
        protected override void OnRefreshUnitEquipsAttr()
        {
            // BattleTeamData is null when TeamData is not a BattleTeamData, because it is obtained
            // with an "as" cast. In that case this call is skipped, and the per-slot lookups in
            // the default branch also return null, so that branch adds no per-piece attributes.
            BattleTeamData?.RefreshUnitEquip(this);
            // The UnitEquip group is emptied before choosing a branch, so whichever branch runs
            // rebuilds equipment attributes from scratch instead of stacking on a previous
            // refresh.
            Groups.Clear(AttrType.UnitEquip);
            // The BossRise battle type uses its own saved equipment list. The GodFall battle type,
            // or any of the five God team types, uses the GodFall list. Every other battle reads
            // equipment slot by slot from the battle team.
            if (TeamData.BattleType == BattleType.BossRise)
            {
                RefreshBossRiseUnitEquipsAttr();
            }
            else if (TeamData.BattleType == BattleType.GodFall || TeamData.TeamType == TeamType.GodSimulatedCombat || TeamData.TeamType == TeamType.GodSummonBoss || TeamData.TeamType == TeamType.GodPractice || TeamData.TeamType == TeamType.GodParadise || TeamData.TeamType == TeamType.GodNightmare)
            {
                RefreshGodFallUnitEquipsAttr();
            }
            else
            {
                // This collects only the pieces actually found, so that set bonuses and equipment
                // skills are computed from the same pieces that received per-piece attributes.
                List<HeroEquipEns> list = new List<HeroEquipEns>();
                foreach (EquipType type in GlobalConstant.EquipTypes)
                {
                    // An empty slot yields null and is skipped. The null-conditional also yields
                    // null for every slot when there is no battle team data.
                    var value = BattleTeamData?.GetHeroEquip(UnitIID, UnitId, type);
                    if (value != null)
                    {
                        RefreshEquipAttr(value);
                        list.Add(value);
                    }
                }
                //计算装备套装属性
                var groupAttrArr = EquipGroupAttrConfigCategory.Instance.GetEquipGroupAttrs(list);
                if (groupAttrArr != null)
                {
                    foreach (var kv in groupAttrArr)
                    {
                        // Item1 of each set-bonus entry is the value written under that attribute
                        // key. It goes into the same UnitEquip group as the per-piece attributes.
                        Groups.Refresh(AttrType.UnitEquip, kv.Key, kv.Value.Item1);
                    }
                }
                //计算客制化装备属性
                RefreshBuildUnitEquipsAttr();
                // Equipment skills come only from the regular pieces in the list. Customised
                // pieces from RefreshBuildUnitEquipsAttr add attributes but no skills here.
                RefreshEquipBehaveSkill(list);
            }
        }

        /// <summary>
        /// This reads team/BuildEquipHoly/&lt;UnitIID&gt;, where Eq holds piece ids and El holds
        /// their levels, paired by index. For example, Eq=[101,0,0,204] with El=[3,0,0,5] applies
        /// piece 101 at level 3 and piece 204 at level 5, and skips the two zero slots. The
        /// remaining three arguments are always 0 on this path.
        /// </summary>
        private void RefreshBuildUnitEquipsAttr()
        {
            //客制化装备
            var buildData = TeamData.Data.QueryData("team").QueryData("BuildEquipHoly");
            if (buildData == null)
            {
                return;
            }
            var data = buildData.QueryData(UnitIID.ToString());
            if (data != null)
            {
                //根据配表的属性数值
                var eqs = data.QueryIntArray("Eq");    //装备 4个
                var eqlv = data.QueryIntArray("El");   //装备等级 4个 
                // If either array is missing or has any length other than four, every customised
                // piece is skipped rather than being paired up partially.
                if (eqs != null && eqlv != null && eqs.Length == 4 && eqlv.Length == 4)
                {
                    for (int i = 0; i < eqs.Length; i++)
                    {
                        if (eqs[i] != 0)
                        {
                            RefreshCustomizeEquipAttr(eqs[i], eqlv[i], 0, 0, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This reads team/BossRiseEquipDate as a list of entries keyed by UnitIID. Each entry
        /// gives an equipment id, a level and three more integers, and any missing field defaults
        /// to 0. That one list feeds per-piece attributes, set bonuses and equipment skills.
        /// </summary>
        private void RefreshBossRiseUnitEquipsAttr()
        {
            //客制化装备
            var buildData = TeamData.Data.QueryData("team").QueryData("BossRiseEquipDate");
            if (buildData == null)
            {
                return;
            }
            // The group is cleared only once the data node exists. When the node is missing, the
            // group stays as the caller left it after its own clear.
            Groups.Clear(AttrType.UnitEquip);
            var dddata = buildData.QueryList<DData>(UnitIID.ToString());
            if (dddata != null)
            {
                foreach (var item in dddata)
                {
                    RefreshCustomizeEquipAttr(item.QueryInt("EquipId", 0), item.QueryInt("lv", 0), item.QueryInt("st", 0), item.QueryInt("ak", 0), item.QueryInt("slv", 0));
                }
                var groupAttrArr = EquipGroupAttrConfigCategory.Instance.GetEquipGroupAttrs(dddata);
                if (groupAttrArr != null)
                {
                    foreach (var kv in groupAttrArr)
                    {
                        Groups.Refresh(AttrType.UnitEquip, kv.Key, kv.Value.Item1);
                    }
                }
                RefreshEquipBehaveSkill(dddata);
            }
        }
        /// <summary>
        /// 圣物属性
        /// </summary>
        protected override void OnRefreshHolyItemAttrAndSkill()
        {
            // Units below OrangeSSS quality get no holy item attributes or skills.
            if (Quality.IsQualitySmaller((int)UnitQuality.OrangeSSS))
            {
                return;
            }
            var holyItemInfo = BattleTeamData?.GetHolyItemInfo(UnitId);
            // Item2 is the holy item index used by both refreshes below. A null index, from
            // missing team data or missing info, or a negative one, means no holy item.
            if (holyItemInfo?.Item2 == null || holyItemInfo?.Item2 < 0)
            {
                return;
            }
            // BattleTeamData is non-null here, because holyItemInfo could only be non-null if the
            // team data existed.
            int level = BattleTeamData.GetHolyCoreLevel(UnitId);
            RefreshHolyItemAttr((int)holyItemInfo?.Item2);

            RefreshHolyItemCoreAttr(level);
            RefreshHolyItemBehaveSkill((int)holyItemInfo?.Item2);
        }
        /// <summary>
        /// 圣物技能
        /// </summary>
        protected override void OnRefreshHolyVaultSkill()
        {
            var vaultSkillPos = BattleTeamData?.GetHolyVaultSkill(UnitId);
            // Null means there is no battle team data, and a negative position means no vault
            // skill is set.
            if (vaultSkillPos == null || vaultSkillPos < 0)
            {
                return;
            }
            RefreshHolyVaultBehaveSkill((int)vaultSkillPos);
        }

        /// <summary>
        /// 获取契物信息
        /// </summary>
        /// <returns></returns>
        public override ThroneEns GetThrone()
        {
            // Non-hero units and Explore battles get no throne, so OnRefreshThroneAttrAndSkill
            // returns early for them.
            if (!IsHero || BattleField.BattleType == BattleType.Explore)
            {
                return null;
            }
            return BattleTeamData?.GetThroneLevel(UnitIID);
        }

        /// <summary>
        /// 契物属性和技能
        /// </summary>
        protected override void OnRefreshThroneAttrAndSkill()
        {
            ThroneEns ens = GetThrone();
            if (ens == null)
            {
                return;
            }
            // Inject refers to a second throne whose attributes are merged through GetAttrs. If
            // Inject is positive but no matching throne is found, an error is logged and the
            // refresh still goes ahead with a null injected throne.
            ThroneEns injectEns = BattleTeamData?.GetInjectThrone(ens.Inject);
            if (ens.Inject > 0 && injectEns == null)
            {
                Log.Error($"{BattleField.BattleType}-{IsEnemy}  {UnitId} 契物错误: {BattleTeamData?.Data.ToString() ?? "战斗队伍数据为空"}");
            }
            RefreshThroneAttr(ens.GetAttrs(injectEns));
            RefreshThroneBehaveSkill(ens.ClassId, ens.Star);
        }

        /// <summary>
        /// 生肖属性和技能
        /// </summary>
        protected override void OnRefreshZodiacAttrAndSkill()
        {
            // NoOuterAttrs switches off the zodiac, collection, drone and hero spirit
            // contributions in this class.
            if (BattleField.NoOuterAttrs)
            {
                return;
            }
            var list = ZodiacConfigCategory.Instance.GetJobAttrs(UnitJob);
            if (list == null || list.Count <= 0)
            {
                return;
            }
            foreach (var cfg in list)
            {
                // Only zodiac entries that the team has raised above level 0 grant a skill.
                // Missing team data reads as level 0, so in that case no skill is granted.
                int level = BattleTeamData?.GetZodiacLevel(cfg.Id) ?? 0; 
                if (level > 0)
                {
                    RefreshZodiacBehaveSkill(cfg.Id, level);
                }
            }
        }
        /// <summary>
        /// 刷新战斗技能
        /// </summary>
        protected override void OnRefreshCollectionSkill()
        {
            // Collection skills apply only to castle units. Item1 is the skill id and must be
            // positive; Item2 is passed along as the second argument.
            if (!IsCastle)
            {
                return;
            }
            if (BattleField.NoOuterAttrs)
            {
                return;
            }
            if ((BattleTeamData?.CollectionSkills?.Count ?? 0) <= 0)
            {
                return;
            }
            foreach (var skill in BattleTeamData.CollectionSkills)
            {
                if (skill.Item1 > 0)
                {
                    RefreshCollectionSkill(skill.Item1, skill.Item2);
                }
            }
        }
        /// <summary>
        /// 皮肤加成属性(放置本体)
        /// </summary>
        protected override void OnRefreshDressAttr()
        {
            // Clearing first means that every early return below leaves the unit with no dress
            // attributes, rather than with stale ones.
            Groups.Clear(AttrType.DressAttr);
            if (TeamData == null)
            {
                return;
            }
            DData dressInfos = TeamData?.Data?.Query<DData>(DressKeys.DressInfos);
            if (dressInfos == null || dressInfos.Count <= 0)
            {
                Groups.Clear(AttrType.DressAttr);
                return;
            }
            // This holds bonuses from all owned dresses of this unit, combined per attribute key
            // by AddValue before they are applied in a single RefreshDressAttrData call.
            Dictionary<string, Fix64> allAddInfos = new Dictionary<string, Fix64>();//收集皮肤属性
            List<UnitDressConfig> dresses = UnitDressConfigCategory.Instance.GetUnitDress(UnitId);
            if (dresses == null)
            {
                return;
            }
            foreach (var dressCfg in dresses)
            {
                // A dress counts only if its SaveKey is present in the team's dress data.
                if (PlayerProfile.HaveDress.Check(dressInfos, dressCfg.SaveKey))
                {
                    foreach (var kv in dressCfg.GetWearAdd())
                    {
                        allAddInfos.AddValue(kv.Key, (Fix64)kv.Value);//加成属性
                    }
                }
            }
            RefreshDressAttrData(allAddInfos);
        }

        /// <summary>
        /// 纹章属性和技能
        /// </summary>
        protected override void OnRefreshUnitEmblemAttrAndSkill()
        {
            // When the same skill appears in several emblem slots, it is refreshed once, at the
            // highest level found. For example, skill 7 at level 2 in one slot and level 4 in
            // another is refreshed once at level 4.
            var dictSkill = new Dictionary<int, int>();
            var list = BattleTeamData?.GetUnitEmblems(UnitIID);
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    RefreshEmblemAttr(list[i]);
                    // An emblem with no slots still contributes its attributes through the call
                    // above, but it adds no skills.
                    if (list[i]?.Slots?.Count > 0)
                    {
                        for (int j = 0, end = list[i].Slots.Count; j < end; j++)
                        {
                            (int skillId, int skillLevel) = list[i].GetSkillInfo(j);
                            // A slot whose skill level is 0 or less holds no skill and is ignored.
                            if (skillLevel > 0)
                            {
                                if (dictSkill.ContainsKey(skillId))
                                {
                                    dictSkill[skillId] = Math.Max(dictSkill[skillId], skillLevel);  //相同技能取高等级
                                }
                                else
                                {
                                    dictSkill.Add(skillId, skillLevel);
                                }
                            }
                        }
                    }
                }
            }
            foreach (var kv in dictSkill)
            {
                RefreshEmbleBehaveSkill(kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// 战魂技能
        /// </summary>
        protected override void OnRefreshDroneSkill()
        {
            if (!IsCastle)
            {
                return;
            }
            if (BattleField.NoOuterAttrs)
            {
                return;
            }
            // Every drone config is checked, and only drones with a positive star level in the
            // team data grant a skill.
            var values = DroneConfigCategory.Instance.GetAll();
            if (values == null || values.Length == 0) 
            {
                return;
            }
            foreach (DroneConfig cfg in values)
            {
                int level = BattleTeamData?.GetDroneStarLevel(cfg.Id) ?? 0;
                if (level > 0)
                {
                    RefreshDroneSkill(cfg.Id, level);
                }
            }
        }
        /// <summary>
        /// 英魂技能
        /// </summary>
        protected override void OnRefreshHeroSpiritSkill()
        {
            if (!IsCastle) return;
            if (BattleField.NoOuterAttrs)
            {
                return;
            }
            List<int> list = BattleTeamData?.Data?.QueryIntList(HeroSpiritKeys.HeroSpiritSkill);
            if (list == null || list.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                // Each hero spirit entry is an integer whose string form is used as the behaviour
                // key.
                RefreshBehave(list[i].ToString(), true);
            }
        }
        /// <summary>
        /// 神坠装备刷新
        /// </summary>
        private void RefreshGodFallUnitEquipsAttr()
        {
            // This follows the same steps as RefreshBossRiseUnitEquipsAttr, but reads from the
            // GodFallEquipDate node.
            var buildData = TeamData.Data.QueryData("team").QueryData("GodFallEquipDate");
            if (buildData == null)
            {
                return;
            }
            Groups.Clear(AttrType.UnitEquip);
            var infos = buildData.QueryList<DData>(UnitIID.ToString());
            if (infos != null)
            {
                foreach (var item in infos)
                {
                    RefreshCustomizeEquipAttr(item.QueryInt("EquipId", 0), item.QueryInt("lv", 0), item.QueryInt("st", 0), item.QueryInt("ak", 0), item.QueryInt("slv", 0));
                }
                var groupAttrArr = EquipGroupAttrConfigCategory.Instance.GetEquipGroupAttrs(infos);
                if (groupAttrArr != null)
                {
                    foreach (var kv in groupAttrArr)
                    {
                        Groups.Refresh(AttrType.UnitEquip, kv.Key, kv.Value.Item1);
                    }
                }
                RefreshEquipBehaveSkill(infos);
            }
        }

        public void UpdateBuff(int type, double value, bool isReset = false)
        {
            // This overload converts the value to Fix64 and never sets isReduce.
            UpdateBuff(type, Fix64.New(value), isReset);
        }

        /// <summary>
        /// A running total is kept per buff type. Without isReset the value is added to the stored
        /// total; with isReset it replaces it. If the type is bound to an attribute, the total is
        /// written to that type's skill attribute group, or 1 minus the total when isReduce is set;
        /// otherwise it is written to the bound ability. The stored value is always the plain
        /// total. For example, a stored 0.2 plus 0.1 with isReduce stores 0.3 and sets the
        /// attribute to 0.7.
        /// </summary>
        public void UpdateBuff(int type, Fix64 value, bool isReset = false,bool isReduce=false)
        {
            if (BuffDict == null)
            {
                // The dictionary is taken from the pool on first use and is returned to it in
                // OnDisposed.
                BuffDict = Pools.GetDict<int, PropertyValue>();
            }
            if (!BuffDict.ContainsKey(type))
            {
                // A zero value for a type that has never been seen creates no entry, so
                // GetBuffValue keeps returning zero without an entry existing.
                if (value == Fix64.zero)
                {
                    return;
                }
                BuffDict[type] = PropertyValue.Create(Fix64.zero);
            }
            Fix64 newValue = value;
            if (!isReset)
            {
                newValue += BuffDict[type].Value;
            }
            string attr = BuffBindAttrConfigCategory.Instance.GetAttr(type);
            if (attr != null)
            {
                Fix64 addValue=newValue;
                if (isReduce)
                {
                    addValue=Fix64.one-newValue;
                }
                Groups.GetGroup(AttrType.BuildKey(AttributeType.Skill, type)).SetAttr(attr, addValue);
            }
            else
            {
                AbilityTag p = BuffBindAttrConfigCategory.Instance.GetAbility(type);
                Ability.SetAbility(p, newValue);
            }
            BuffDict[type].Value = newValue;
        }

        public override Fix64 GetBuffValue(int type)
        {
            if (BuffDict == null || !BuffDict.ContainsKey(type))
            {
                return Fix64.zero;
            }
            return BuffDict[type].Value;
        }

        public override int GetBuffIntValue(int type)
        {
            // The buff value is scaled by 100 before conversion, so 0.25 gives 25.
            return (GetBuffValue(type) * 100f).int_value;
        }

        protected Dictionary<int, PropertyValue> BuffDict;

        protected int m_Floor = 0;
        public virtual BattleTeamData BattleTeamData => TeamData as BattleTeamData;
        public override int Floor
        {
            get
            {
                // The floor is cached from the base property only once that value is positive;
                // while it is 0 or below, the base property is consulted on every read. OnDisposed
                // resets the cache.
                if (m_Floor <= 0)
                {
                    m_Floor = base.Floor;
                }
                return m_Floor;
            }
        }

        protected int m_RealFloor = 0;
        public int RealFloor
        {
            set
            {
                m_RealFloor = value;
            }
            get
            {
                // A value of 0 means the real floor has not been computed yet. RefreshFloor then
                // fills it in through the setter before it is returned.
                if (m_RealFloor == 0)
                {
                    RefreshFloor(Fix3.zero);
                }
                return m_RealFloor;
            }
        }

        protected int m_Column = 0;
        public override int Column
        {
            get
            {
                if (m_Column <= 0)
                {
                    m_Column = base.Column;
                }
                return m_Column;
            }
        }

        public override void Awake(TeamData team)
        {
            base.Awake(team);
        }

        public override void Awake(TeamData team, DData data)
        {
            base.Awake(team, data);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // This adds the unit to the battle's unit registry, and OnDisposed removes it again by
            // Id.
            BattleField.BattleUnit.AddUnitData(this);
        }

        protected override void DoRefresh(bool team = false)
        {
            base.DoRefresh(team);
            // If the unit is refreshed after the battle has reached Ready, the two ready hooks are
            // run directly, in the same order as their events. This gives a late unit its side,
            // floor, column and spawn site.
            if (BattleField.State >= BattleState.Ready)
            {
                AfterTeamReady();
                BeforeReadyBattle();
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            BattleField.BattleUnit.RemoveUnitData(Id);
            Pools.Release(BuffDict);
            BuffDict = null;
            m_Floor = 0;
            m_Column = 0;
        }

        public override UnitData CreateChild(int index)
        {
            // The child is created through the battle unit manager for the same team, and
            // OnCreateChild then configures it for the given index.
            UnitData u = BattleField.BattleUnit.CreateUnitData(TeamData);
            OnCreateChild(u, index);
            return u;
        }

        protected override void RegisterEvents()
        {
            // BeforeReadyBattle reads m_Floor, which AfterTeamReady caches, so AfterTeamReady must
            // run first, as DoRefresh also ensures.
            this.Subscribe(BattleMsgKeys.AfterTeamReady, AfterTeamReady);
            this.Subscribe(BattleMsgKeys.BeforeReadyBattle, BeforeReadyBattle);
        }

        protected void AfterTeamReady()
        {
            IsRight = IsRightNow = m_TeamData.IsRightSide;
            m_Floor = Floor;
            m_Column = Column;
            if (IsBattleCastle)
            {
                // The slot step is formatted to three digits, so a step of 7 gives the animation
                // key "007" and the hit key "007_Hit".
                int step = SingleComponent<SlotHelper>.Instance.GetSlotStep(Level, UnitId);
                AnimKey = step.ToString("D3");
                HitAnimKey = (AnimKey + "_Hit");
            }
            if (IsCastle)
            {
                RefreshShapeModel();
            }
        }

        protected void BeforeReadyBattle()
        {
            // Guard units are placed by floor: floor 1 goes to land site 1, and any other floor
            // goes to air site 2. The starting Site value is therefore always overwritten, and
            // m_IsLand and m_IsAir always end up opposite to each other.
            if (IsTeamUnit && IsGuard)
            {
                int site = Site;
                if (m_Floor == 1)
                {
                    site = 1; //只允许在陆地出生
                }
                else
                {
                    site = 2;  //只允许在空中出生
                }

                m_IsLand = site != 2;
                m_IsAir = !m_IsLand;

                // This moves the live battle unit to the chosen site through the battle unit
                // manager, rather than only setting Site.
                SubUnit unit = BattleField.GetUnit(Id);
                BattleField.BattleUnit.ChangeSite(unit, site);
            }
        }

        /// <summary>
        /// This performs the same guard placement as BeforeReadyBattle, but it applies to any
        /// guard, not only team units, and it assigns Site directly instead of moving a live unit.
        /// </summary>
        public void AfterCreate()
        {
            m_Floor = Floor;
            m_Column = Column;
            if (IsGuard)
            {
                int site = Site;
                if (m_Floor == 1)
                {
                    site = 1; //只允许在陆地出生
                }
                else
                {
                    site = 2;  //只允许在空中出生
                }

                m_IsLand = site != 2;
                m_IsAir = !m_IsLand;

                Site = site;
            }
        }

        public void RefreshFloor(Fix3 pos)
        {
            // Units with no SubUnit, and castle units, use their logical floor as the real floor.
            if (SubUnit == null || IsCastleUnit)
            {
                RealFloor = Floor;
            }
            else
            {
                // A land unit at site 1 also keeps its logical floor. All other units take their
                // floor from the SubUnit's position: 1 in land, 2 in the middle, and 3 otherwise.
                if (Site == 1 && IsLand)
                {
                    RealFloor = Floor;
                    return;
                }
                if (SubUnit.InLand)
                {
                    RealFloor = 1;
                }
                else
                {
                    if (SubUnit.InMiddle)
                    {
                        RealFloor = 2;
                    }
                    else
                    {
                        RealFloor = 3;
                    }
                }
            }
        }

        public override void RefreshDress()
        {
            base.RefreshDress();
            if (TeamData == null)
            {
                return;
            }
            // The dress id comes from the team's dress data, keyed by UnitId as a string. A
            // missing value at any step gives 0, which leaves the default model in place.
            int dressId = TeamData?.Data?.Query<DData>(HeroDressKeys.DressData)?.QueryInt(UnitId.ToString(), 0) ?? 0;
            if (dressId != 0)
            {
                DisplayCfg.RefreshConfigModel(UnitDressConfigCategory.Instance.GetDressModel(UnitId, dressId, Model));
            }
        }
    }
}
