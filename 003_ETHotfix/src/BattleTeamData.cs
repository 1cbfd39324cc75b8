/*
 * Turns one player's battle snapshot, held as a DData tree, into team state for a fight.
 * RefreshData resets the caches, then reads each progression system from the snapshot. Some
 * systems fill lookup tables for equips, emblems, thrones, holy items, shapes and skills. Others
 * push summed attributes into the shared BattleData.Groups, and RefreshFixedAttrs then moves the
 * fix-battle attributes out of those groups so they can be applied per hero. During battle, the
 * getters answer per-unit queries from these caches. SwitchUnit, ChangeUnit and TryReinforcements
 * move units between slots, with slot 501 holding the reserve unit, and m_InChgGuard keeps IsLose
 * from reporting defeat while a switch is pending.
 */
using ETModel;
using System.Collections.Generic;
using System.Linq;
using FP = global::Fix64;

namespace ETHotfix
{
    [HideInHierarchy]
    public class BattleTeamData : TeamData
    {
        protected int m_ResonanceHolyItemLevel; // 圣物等级
        protected int m_ResonanceHolyItemCoreLevel; // 圣物核心等级
        /// <summary>
        /// Read from resonance key p5; GetHeroEquip looks up a set group id here, keyed by equip
        /// type plus the unit's UID text, for gold or higher resonance.
        /// </summary>
        protected DData m_ResonanceEquipGroup; // 装备共鸣
        protected DData m_ResonanceSlotData; //装备共鸣的单位槽位数据

        /// <summary>
        /// Packed resonance value per equip type; GetEquipInfo decodes it into quality, level,
        /// star, awake and slevel.
        /// </summary>
        protected Dictionary<EquipType, int> m_ResonanceEquipData; // 装备共鸣品质数据
        /// <summary>
        /// Equip entities grouped by the owner IID found in each entry's "er" field; created lazily
        /// by RefreshEquip or RefreshUnitEquip.
        /// </summary>
        protected Dictionary<long, List<HeroEquipEns>> m_Equips;
        /// <summary>
        /// Holds only resonance equips whose quality is at least red and below gold; gold or higher
        /// ones are built per unit on demand in GetHeroEquip.
        /// </summary>
        protected Dictionary<EquipType, HeroEquipEns> m_ResonanceEquips; // 装备共鸣装备
        /// <summary>
        /// Emblem entities keyed by owner IID; an emblem shared through its "ers" list shows up
        /// under several owners, each with its own instance.
        /// </summary>
        protected Dictionary<long, List<EmblemEns>> m_Emblems;
        /// <summary>
        /// Thrones keyed by the numeric throne id parsed from the snapshot key.
        /// </summary>
        protected Dictionary<int, ThroneEns> m_Thrones;
        /// <summary>
        /// Slot count from the shape factory config at the current shape level; 0 when no config
        /// exists for that level.
        /// </summary>
        public int SkillSlot { get; private set; }
        public long BattleCostHp { get; set; }
        public long BattleMaxHp { get; set; }
        public long BattleHp { get; set; }
        public FP BattleHpPercent { get; set; }
        /// <summary>
        /// Entries are (skill id, level); an empty slot is kept as (0, 0) so later entries keep
        /// their positions.
        /// </summary>
        public List<(int, int)> ShapeSkills { get; protected set; }
        public List<(int, int)> CollectionSkills { get; protected set; }
        /// <summary>
        /// Keyed by shape ClassId, not by the snapshot key.
        /// </summary>
        protected Dictionary<int, ShapeEns> m_Shapes;
        protected Dictionary<int, int> m_HolyItemLevel;
        protected Dictionary<int, int> m_Benches;
        protected Dictionary<int, FP> m_TeamAttrs;
        protected Dictionary<int, int> m_HolyVaultSkills;
        protected DData m_Records;
        /// <summary>
        /// Count of unit switches waiting out their one-frame delay; while above zero IsLose
        /// returns false and TryReinforcements treats the team as multi-unit.
        /// </summary>
        protected int m_InChgGuard;
        protected List<BuffData> m_BattleBuff;
        /// <summary>
        /// Fix-battle attributes taken out of the team groups by RefreshFixedAttrs, summed per
        /// attribute key and given to each hero unit.
        /// </summary>
        protected Dictionary<string, FP> m_FixedAttrs;

        /// <summary>
        /// Rebuilds all derived state from a snapshot. Reset runs first so lists and dictionaries
        /// filled by earlier calls don't keep stale entries. The many Refresh calls feed
        /// BattleData.Groups, so RefreshFixedAttrs must follow all of them to see every fixed
        /// attribute. The computed TotalPower is written back into the snapshot as "fpower".
        /// </summary>
        private void RefreshData(DData data)
        {
            Reset();

            Data = data;
            Name = data.QueryString("Name");
            // A team counts as a player only with a positive ActorId and no IsRobot flag.
            IsPlayer = Data.QueryLong("ActorId") > 0 && !Data.QueryBoolean("IsRobot");

            var teamData = data.QueryData("team");
            m_Shape = teamData.QueryInt("Shape");
            m_TeamNo = TeamConfig.GetTeam((TeamType)teamData.QueryInt("TeamType"));
            InitShape();

            m_Records = Data.QueryData("Records");

            // Equips and emblems are read before the holy item, resonance and attribute systems;
            // their getters are used later by unit setup.
            RefreshEquip();
            RefreshEmblem();
            RefreshThrone();
            RefreshHolyItem();
            RefreshCollectionSkill();
            RefreshAppointSkill();
            RefreshReinforcementsSet();
            RefreshHolyVaultSkill();
            RefreshCollections();
            RefreshCollectionStele();
            RefreshVip();
            RefreshBless();
            RefreshEngineAttr();
            RefreshArkLab();
            RefreshZodiac();
            RefreshPicture();
            RefreshOriginAltar();
            RefreshPartAttr();
            RefreshDress();
            RefreshAppellation();
            RefreshPlayerImage();
            RefreshCastlePeakGodAttr();
            RefreshWorldTreeAttr();
            RefreshThroneFetter();
            RefreshEngineTalent();
            RefreshFishingAttr();
            RefreshFishRodAttr();
            RefreshFishsAttr();
            RefreshTitleLevelAttr();
            RefreshResonance();
            RefreshDrone();
            RefreshHeroSpirit();
            RefreshOther();
            RefreshFixedAttrs();
            RefreshTeam(); //Team需要放在最后刷新，确保能够引用到全部属性

            RefreshShape(); //RefreshTeam完后再刷新，因为注魂需要校验阵容是否已经点亮了
            var power = TotalPower;
            Data.SetLong("fpower", power);
        }

        private void RefreshEquip()
        {
            // Each child is one equip; its key becomes the entity id and its "er" field names the
            // owning unit's IID.
            var equips = Data.QueryData("Equips");
            if (equips == null || equips.Count == 0)
                return;
            foreach (var item in equips)
            {
                var v = item.Value as DData;
                var er = v.QueryLong("er");
                // The dictionary is created only when there is at least one equip, so GetUnitEquip
                // has to handle a null map.
                if (m_Equips == null)
                    m_Equips = new Dictionary<long, List<HeroEquipEns>>();
                if (!m_Equips.TryGetValue(er, out var list))
                {
                    list = new List<HeroEquipEns>();
                    m_Equips.Add(er, list);
                }
                // The null owner and false argument match how the other entities in this file are
                // created from raw snapshot entries.
                var ens = HeroEquipEns.Create(null, item.Key, v, false);
                list.Add(ens);
            }
        }
        private void RefreshEmblem()
        {
            var emblems = Data.QueryData("Emblems");
            if (emblems == null || emblems.Count == 0)
                return;
            foreach (var item in emblems)
            {
                var v = item.Value as DData;
                var er = v.QueryLong("er");
                if (m_Emblems == null)
                    m_Emblems = new Dictionary<long, List<EmblemEns>>();
                if (!m_Emblems.TryGetValue(er, out var list))
                {
                    list = new List<EmblemEns>();
                    m_Emblems.Add(er, list);
                }
                var ens = EmblemEns.Create(null, item.Key, v, false);
                list.Add(ens);
                // "ers" lists further owners; each gets a fresh EmblemEns from the same data, so
                // changes to one owner's instance don't reach the others.
                var exs = v.QueryLongList("ers");
                if (exs != null)
                {
                    foreach (var ex in exs)
                    {
                        if (!m_Emblems.TryGetValue(ex, out var _list))
                        {
                            _list = new List<EmblemEns>();
                            m_Emblems.Add(ex, _list);
                        }
                        _list.Add(EmblemEns.Create(null, item.Key, v, false));
                    }
                }
            }
        }

        private void RefreshThrone()
        {
            var thrones = Data.QueryData("Thrones");
            if (thrones == null || thrones.Count == 0)
                return;
            foreach (var item in thrones)
            {
                var v = item.Value as DData;
                int throneId = 0;
                // A key that isn't numeric parses to 0 and is skipped by the check below.
                int.TryParse(item.Key, out throneId);
                if (throneId <= 0)
                    continue;
                if (m_Thrones == null)
                    m_Thrones = new Dictionary<int, ThroneEns>();
                // When two keys parse to the same id (e.g. "7" and "07"), the first one read is
                // kept.
                if (!m_Thrones.TryGetValue(throneId, out var _))
                    m_Thrones.Add(throneId, ThroneEns.Create(null, item.Key, v, false));
            }
        }
        private void RefreshHolyItem()
        {
            // Always a new dictionary, so GetHolyItemInfo sees an empty map rather than null when
            // the snapshot has no holy items.
            m_HolyItemLevel = new Dictionary<int, int>();
            DData holyItems = Data.QueryData("HolyItems");
            // Some battle modes replace or override the snapshot's holy item levels before they
            // are cached.
            holyItems = RefreshTrialHolyItem(holyItems);
            if (holyItems == null || holyItems.Count == 0)
                return;
            foreach (var item in holyItems)
            {
                var v = item.Value as DData;
                // Keys are unit ids; entries whose value isn't a DData are skipped.
                if (v != null)
                    m_HolyItemLevel.Add(int.Parse(item.Key), v.QueryInt("lv"));
            }
        }

        /// <summary>
        /// Works out the holy item levels to use for special modes, keyed by unit id text with the
        /// level under "lv". Battle types other than Trial, ThemeHero, ThemeHeroPVP, HeroPoetry and
        /// Maze get the input back unchanged. The result may be the input object changed in place,
        /// a new DData, or null.
        /// </summary>
        private DData RefreshTrialHolyItem(DData holyItems)
        {
            if (BattleType != BattleType.Trial
                && BattleType!= BattleType.ThemeHero
                && BattleType != BattleType.ThemeHeroPVP 
                && BattleType != BattleType.HeroPoetry 
                && BattleType != BattleType.Maze
                ){
                return holyItems;
            }
            // Theme-hero style modes: a positive ThemeHeroHolyItemLv gives every slotted unit that
            // same level. This branch returns before the BuildEquipHoly overrides below.
            if (BattleType==BattleType.ThemeHero|| BattleType == BattleType.ThemeHeroPVP || BattleType == BattleType.HeroPoetry)
            {
                int ThemeHeroHolyItemLv = Data.QueryData("team").QueryInt("ThemeHeroHolyItemLv", 0);
                if (ThemeHeroHolyItemLv > 0)
                {
                    var dDatas= Data.QueryData("team").QueryDataList("SlotInfos");
                    foreach (var item in dDatas)
                    {
                        if (holyItems == null)
                        {
                            holyItems = new DData();
                        }
                        holyItems.Set(item.QueryInt("UnitId").ToString(),new DData("lv", ThemeHeroHolyItemLv));
                    }
                    return holyItems;
                }
                return holyItems;
            }
            // Only Trial and Maze get this far.
            int mode = Data.QueryData("team").QueryInt("TrialEventType");

            // For trial event types 1 to 3, the player's own holy items are thrown away and
            // rebuilt from the slot infos. Each level is stored one lower than the slot's
            // HolyItemLv, e.g. HolyItemLv 3 becomes lv 2. Units with no holy item level, or whose
            // unit quality is 2, are left out.
            if (mode == 1 || mode == 2 || mode == 3)
            {
                var unitList = Data.QueryData("team").QueryDataList("SlotInfos");
                holyItems = new DData();
                foreach (var item in unitList)
                {
                    if (item.QueryInt("HolyItemLv") > 0
                        && UnitConfigCategory.Instance.GetUnitQuality(item.QueryInt("UnitId")) != 2)
                    {
                        holyItems.Set(item.QueryInt("UnitId").ToString(), new DData("lv", item.QueryInt("HolyItemLv") - 1));
                    }
                }
            }


            //刷新印牌圣物等级
            var dataTeam = Data.QueryData("team");
            // BuildEquipHoly is keyed by unit IID text, but the result is keyed by UnitId, so each
            // slot's IID is used to find its override.
            var unitInfos = dataTeam.QueryDataList("SlotInfos");
            var buildEquipHoly = dataTeam.QueryData("BuildEquipHoly");
            if (buildEquipHoly != null)
            {
                foreach (var slotInfo in unitInfos)
                {
                    var unitIId = slotInfo.QueryLong("IID");
                    var equipHolyInfo = buildEquipHoly.QueryData(unitIId.ToString());
                    if (equipHolyInfo != null)
                    {
                        var level = equipHolyInfo.QueryInt("Hl");
                        // A level of -1 means no override, so the level chosen above stays.
                        if (level != -1)
                        {
                            if (holyItems == null)
                            {
                                holyItems = new DData();
                            }
                            var unitId = slotInfo.QueryInt("UnitId");
                            holyItems.Set(unitId.ToString(), new DData("lv", level));
                        }
                    }
                }
            }
            return holyItems;
        }

        private void RefreshHolyVaultSkill()
        {
            m_HolyVaultSkills = new Dictionary<int, int>();
            DData data = Data.QueryData("HolyVault");
            if (data == null || data.Count == 0)
                return;
            foreach (var item in data)
            {
                // Keys are unit ids and values are taken as the vault skill id; GetHolyVaultSkill
                // returns -1 for units not listed.
                m_HolyVaultSkills.Add(int.Parse(item.Key), (int)item.Value);
            }
        }

        private void RefreshCollections()
        {
            var datas = Data.QueryData("Collections");
            if (datas == null || datas.Count <= 0)
                return;
            // One entity is created once and re-imported for each active entry, so nothing should
            // keep a reference to it across iterations.
            var entity = CollectionEns.Create(null, null, null, false);
            foreach (var kv in datas)
            {
                var v = kv.Value as DData;
                // Only entries whose "a" flag is set give attributes.
                if (!v.QueryBoolean("a"))
                    continue;
                ((IRoleEntity)entity).Reimport(kv.Key, v);
                using (var cfg = AttribCfg.Create())
                {
                    // Each collection gets its own attribute key, built from the collection
                    // segment and the entity ID, so collections don't overwrite one another.
                    cfg.AttribType = AttrType.BuildKey((int)GlobalAttrKeySegment.CollectionCategory, entity.ID);
                    cfg.IsEvent = true;
                    // GetRecordValue is passed so collection attributes can depend on the team's
                    // record counters.
                    ExtTeamAttrHelper.RefreshCollection(BattleData.Groups, cfg, entity, GetRecordValue);
                }
            }

            var aData = Data.QueryData("CollectionAttrs");
            // Second pass: each collect-value config whose flag is set in CollectionAttrs adds its
            // value under a shared key with entity id 0 and sub key 0.
            foreach (BaseAttrConfig component in CollectValueAttrConfigCategory.Instance.Values)
            {
                var flag = PlayerProfile.CollectAttrFlagValue.Check(aData, component.Id);
                if (!flag)
                    continue;
                using (var cfg = AttribCfg.Create())
                {
                    cfg.AttribType = AttrType.BuildKey((int)GlobalAttrKeySegment.CollectionCategory, 0);
                    cfg.IsEvent = true;
                    cfg.SubKey = 0;
                    ExtTeamAttrHelper.RefreshCollectValue(BattleData.Groups, cfg, component.Value, component.Attr);
                }
            }
        }

        private void RefreshCollectionStele()
        {
            var collectStele = Data.QueryData("CollectionSt");
            if (collectStele == null)
                return;
            // Map count comes from "p1" and defaults to 1, so p1 = 3 processes maps 1, 2 and 3.
            var mapCount = collectStele.QueryInt("p1", 1);
            for (int mapIndex = 1; mapIndex <= mapCount; mapIndex++)
            {
                var attrType = AttrType.BuildKey((int)GlobalAttrKeySegment.CollectionSteleCategory, mapIndex);
                // The per-map group is cleared before lit nodes are added again, so refreshing
                // doesn't count a node twice.
                BattleData.Groups.Clear(attrType);
                var cfg = AttribCfg.Create();
                cfg.AttribType = attrType;
                cfg.IsEvent = true;
                var mapInfo = CollectionSteleMapConfigCategory.Instance.GetMapInfo(mapIndex);
                foreach (var nInfo in mapInfo.Nodes.Values)
                {
                    int nodeKey = CollageHelper.GetNodeKey(mapIndex, nInfo.Coordinate());
                    // A node gives its attributes only when its bit in the snapshot's node flags
                    // is set.
                    var flag = CollectionStele.s_NodeFlag.Check(collectStele, nodeKey);
                    if (!flag)
                        continue;
                    ExtTeamAttrHelper.RefreshCollectionStele(BattleData.Groups, cfg, nodeKey);
                }
                cfg?.Dispose();
            }
        }

        private void RefreshCollectionSkill()
        {
            // Theme-hero battles don't use the player's collection skills.
            if (BattleType == BattleType.ThemeHero || BattleType == BattleType.ThemeHeroPVP)
                return;
            var slots = Data.QueryIntList("CollectionSkills");
            var skills = Data.QueryData("Skills");
            if (skills != null && slots != null)
            {
                if (CollectionSkills == null)
                    CollectionSkills = new List<(int, int)>();
                for (int i = 0, len = slots.Count; i < len; ++i)
                {
                    // An empty slot keeps a (0, 0) placeholder so entries keep their slot
                    // positions.
                    if (slots[i] == 0)
                    {
                        CollectionSkills.Add((0, 0));
                        continue;
                    }
                    // Skill levels are stored under the UID text of the skill id. A non-zero slot
                    // whose level reads 0 is left out of the list, unlike an empty slot.
                    int level = skills.QueryInt(RadixHelper.UID(slots[i]));
                    if (level > 0)
                        CollectionSkills.Add((slots[i], level));
                }
            }
        }

        private void RefreshAppointSkill()
        {
            var team = Data.QueryData("team");
            var appkeyTids = team.QueryIntList("AppointKeys");
            var appvalueIids= team.QueryLongList("AppointValues");
            // Keys and values are paired by index, so lists of different length are ignored as a
            // whole.
            if (appkeyTids == null ||appvalueIids == null || appkeyTids.Count != appvalueIids.Count) return;
            for (int i = 0; i < appkeyTids.Count; i++)
            {
                var tid = appkeyTids[i];
                var iid= appvalueIids[i];
                // A repeated key takes the value paired with its last occurrence.
                IID2Appoint[tid] = iid;
            }
        }
        private void RefreshReinforcementsSet()
        {
            var data = Data.QueryData("team").QueryData("ReinforcementsSet");
            if (data == null || data.Count <= 0) return;
            if (Slot2ReinforcementsSet == null)
                Slot2ReinforcementsSet = new Dictionary<int, HashSet<int>>();
            else
                Slot2ReinforcementsSet.Clear();
            // Only reserve slot 501 is read; its list of ids becomes a set, so repeated ids count
            // once.
            int slot = 501;
            var d = data.QueryIntList(slot.ToString());
            if(d!=null&&d.Count>0)
            {
                Slot2ReinforcementsSet.Add(slot, new HashSet<int>());
                for (int i=0;i<d.Count;i++)
                {
                    Slot2ReinforcementsSet[slot].Add(d[i]);
                }
            }
        }
        private void RefreshArkLab()
        {
            // Theme-hero battles skip shapes, shape skills and shape fetter attributes.
            if (BattleType == BattleType.ThemeHero || BattleType == BattleType.ThemeHeroPVP)
                return;
            if (m_Shapes == null)
                m_Shapes = new Dictionary<int, ShapeEns>();
            var datas = Data.QueryData("Shapes");
            if (datas != null)
            {
                foreach (var item in datas)
                {
                    var v = item.Value as DData;
                    var ens = ShapeEns.Create(null, item.Key, v, false);
                    // Keyed by ClassId, so CurShape and GetCurShapeEns look shapes up by class
                    // rather than by snapshot key.
                    m_Shapes.Add(ens.ClassId, ens);
                }
            }
            var skills = Data.QueryIntList("SkillSlots");
            var skillLvs = Data.QueryData("Skills");
            if (skillLvs != null && skills != null)
            {
                if (ShapeSkills == null)
                    ShapeSkills = new List<(int, int)>();
                for (int i = 0, len = skills.Count; i < len; ++i)
                {
                    // Same layout as CollectionSkills: (0, 0) for empty slots, and non-zero skills
                    // with level 0 are left out.
                    if (skills[i] == 0)
                    {
                        ShapeSkills.Add((0, 0));
                        continue;
                    }
                    int level = skillLvs.QueryInt(RadixHelper.UID(skills[i]));
                    if (level > 0)
                        ShapeSkills.Add((skills[i], level));
                }
            }

            int artisanLevel = GetShapeLevel();
            var shapeCfg = ShapeFactoryConfigCategory.Instance.Get(artisanLevel);
            SkillSlot = shapeCfg?.Slot ?? 0;
            // Exchange rate from the factory config, 0 without a config; GetShapeAttrs receives it
            // for every owned shape.
            FP exchange = shapeCfg?.Exchange ?? 0;

            Dictionary<string, FP> dic = new Dictionary<string, FP>();
            foreach (var pair in m_Shapes)
            {
                // Each shape's base, star-extra and later artisan attributes are summed into one
                // dictionary before one push under ShapeCategory.
                CastleHelper.Instance.GetShapeAttrs(pair.Key, pair.Value, exchange, dic);
                var cfg = ShapesConfigCategory.Instance.Get(pair.Value.ClassId);
                var starCfg = ShapesStarConfigCategory.Instance.GetConfig(cfg.Group, pair.Value.Star);
                starCfg?.GetExtAttrs(dic);
            }
            CastleHelper.Instance.FillArtisanAttr(artisanLevel, dic);
            ExtTeamAttrHelper.RefreshShapeAttr(BattleData.Groups, (int)GlobalAttrKeySegment.ShapeCategory, dic);

            // The dictionary is reused for fetters, so it is cleared before the second push under
            // its own segment.
            dic.Clear();
            var shapeFetter = Data.QueryData("ShapeFetter");
            if (shapeFetter != null)
            {
                var shapeFetterIds = ShapeFetterConfigCategory.Instance.Keys;
                foreach (var shapeFetterId in shapeFetterIds)
                {
                    var fetterLv = PlayerProfile.ShapeFetters.Get(shapeFetter, shapeFetterId);
                    if (fetterLv > 0)
                    {
                        // Shape fetter configs are looked up with the stored level as is, unlike
                        // throne fetters, which use level minus one.
                        var shapeFetterAttrConfig = ShapeFetterAttrConfigCategory.Instance.GetConfig(shapeFetterId, fetterLv);
                        foreach (var attrInfo in shapeFetterAttrConfig.GetAttrs())
                        {
                            dic.AddValue(attrInfo.Attr, attrInfo.Value);
                        }
                    }
                }
            }
            ExtTeamAttrHelper.RefreshShapeAttr(BattleData.Groups, (int)GlobalAttrKeySegment.ShapeFetterCategory, dic);
        }

        void RefreshThroneFetter()
        {
            Dictionary<string, FP> dic = new Dictionary<string, FP>();

            var throneFetter = Data.QueryData("ThroneFetter");
            if (throneFetter != null)
            {
                var throneFetterIds = ThroneFetterConfigCategory.Instance.Keys;
                foreach (var id in throneFetterIds)
                {
                    var fetterLv = PlayerProfile.ThroneFetters.Get(throneFetter, id);
                    if (fetterLv > 0)
                    {
                        // The config index is the stored fetter level minus one, e.g. level 1
                        // reads config entry 0.
                        var ThroneFetterAttrConfig = ThroneFetterAttrConfigCategory.Instance.GetConfig(id, fetterLv - 1);
                        foreach (var attrInfo in ThroneFetterAttrConfig.GetAttrs())
                        {
                            dic.AddValue(attrInfo.Attr, attrInfo.Value);
                        }
                    }
                }
            }
            // This is called even when nothing was added, so the push happens with an empty
            // dictionary too.
            ExtTeamAttrHelper.RefreshThroneAttr(BattleData.Groups, (int)GlobalAttrKeySegment.ThroneFetterCategory, dic);
        }

        void RefreshEngineTalent()
        {
            Dictionary<string, FP> dic = new Dictionary<string, FP>();
            var throneFetter = Data.QueryData("EngineTalent");
            if(throneFetter != null)
            {
                var throneFetterIds = EngineTalentConfigCategory.Instance.Keys;
                foreach(var id in throneFetterIds)
                {
                    // Levels are read from the packed star values in EngineTalent for every
                    // configured talent id; ids at level 0 add nothing.
                    var fetterLv = EngineTalentInfo.StarValue.Get(throneFetter, id);
                    if(fetterLv > 0)
                    {
                        var EngineTalentAttrConfig = EngineTalentConfigCategory.Instance.Get(id);
                        foreach (var attrInfo in EngineTalentAttrConfig.GetAttrInfos(fetterLv))
                        {
                            dic.AddValue(attrInfo.Attr, attrInfo.Value);
                        }
                    }
                }
            }
            ExtTeamAttrHelper.RefreshEngineTalent(BattleData.Groups, (int)GlobalAttrKeySegment.EngineTalentCategory, dic);
        }

        public int GetShapeLevel()
        {
            // 0 when no snapshot is set yet or it lacks ShapeLv.
            return Data?.QueryInt("ShapeLv") ?? 0;
        }

        /// <summary>
        /// Linear scan of ShapeSkills for the first entry with this skill id; 0 when it isn't there
        /// or the list hasn't been built.
        /// </summary>
        public int GetShapeSkillLevel(int skill)
        {
            if (ShapeSkills == null)
                return 0;
            for (int i = 0, len = ShapeSkills.Count; i < len; ++i)
            {
                if (ShapeSkills[i].Item1 == skill)
                    return ShapeSkills[i].Item2;
            }
            return 0;
        }

        /// <summary>
        /// Looks up through the Shape property, while GetCurShapeEns below uses the m_Shape field
        /// read from the team data.
        /// </summary>
        public ShapeEns CurShape => (m_Shapes?.ContainsKey(Shape) ?? false) ? m_Shapes[Shape] : null;
        public override ShapeEns GetCurShapeEns()
        {
            if (m_Shapes != null && m_Shapes.TryGetValue(m_Shape, out var shapeEns))
            {
                return shapeEns;
            }
            return null;
        }
        private void RefreshZodiac()
        {
            var zodiac = Data.QueryData("Zodiac");
            if (zodiac == null || zodiac.Count <= 0)
                return;
            var sValue = ZodiacInfo.s_StarValue;
            long key = (long)GlobalAttrKeySegment.ZodiacCategory;
            // The zodiac segment is cleared first because both loops below add to the same key.
            Groups.Clear(key);
            foreach (var config in ZodiacConfigCategory.Instance.Values)
            {
                var level = sValue.Get(zodiac, config.Id);
                // Skill-star constellations give no attributes here.
                if (level > 0 && config.Type != ZodiacType.SkillStar)
                    ExtTeamAttrHelper.RefreshZodiac(Groups, key, config.Job, config.Group, level);
            }

            //星座塔层数加成
            var totalLevel = zodiac.QueryInt("lv");
            // Stele bonuses: stepping stops at the first config whose Level is above the total, so
            // the loop depends on configs coming in ascending Level order. Each reached config
            // gives min(StepLv, total − Level) steps, e.g. total 25, Level 20, StepLv 10 gives 5,
            // and Level 10 gives 10.
            foreach (var config in ZodiacSteleConfigCategory.Instance.Values)
            {
                if (totalLevel < config.Level)
                    break;
                var num = System.Math.Min(config.StepLv, totalLevel - config.Level);
                if (num > 0)
                    ExtTeamAttrHelper.RefreshZodiac(Groups, key, config.Group, num);
            }
        }
        private void RefreshVip()
        {
            // Vip and bless attributes are applied only for a positive level.
            var vip = Data.QueryInt("Vip");
            if (vip > 0)
                ExtTeamAttrHelper.RefreshVipAttr(BattleData.Groups, vip);
        }

        private void RefreshBless()
        {
            var bless = Data.QueryInt("Bless");
            if (bless > 0)
                ExtTeamAttrHelper.RefreshBlessAttr(BattleData.Groups, bless);
        }

        private void RefreshPicture()
        {
            var pictureLevels = Data.QueryData("HeroPictureLv");
            if (pictureLevels == null)
                return;
            Dictionary<string, FP> dic = new Dictionary<string, FP>();
            // Attribute keys are this hero-type text followed by Hp, Atk or Defend, summed across
            // all units that have a picture level.
            var atrrType = $"{UnitType.Hero}";
            foreach (var kv in pictureLevels)
            {
                // A key that isn't numeric parses to 0 and is skipped with non-positive levels.
                int.TryParse(kv.Key, out int unitId);
                int pictureLevel = (int)kv.Value;
                if (unitId <= 0 || pictureLevel <= 0)
                    continue;

                dic.AddValue(atrrType + "Hp", UnitPictureConfigCategory.Instance.GetPictureValue(unitId, PictureValueType.Hp, pictureLevel));
                dic.AddValue(atrrType + "Atk", UnitPictureConfigCategory.Instance.GetPictureValue(unitId, PictureValueType.Attack, pictureLevel));
                dic.AddValue(atrrType + "Defend", UnitPictureConfigCategory.Instance.GetPictureValue(unitId, PictureValueType.Defend, pictureLevel));
            }
            ExtTeamAttrHelper.RefreshPictureAttr(BattleData.Groups, dic);
        }

        private void RefreshOriginAltar()
        {
            var originAltar = Data.QueryData("OriginAltar");
            if (originAltar == null)
                return;
            // Same per-map walk as RefreshCollectionStele; the map count comes from "p1",
            // defaulting to 1.
            var mapCount = originAltar.QueryInt("p1", 1);
            for (int mapIndex = 1; mapIndex <= mapCount; mapIndex++)
            {
                var attrType = AttrType.BuildKey((int)GlobalAttrKeySegment.OriginAltarCategory, mapIndex);
                BattleData.Groups.Clear(attrType);
                var cfg = AttribCfg.Create();
                cfg.AttribType = attrType;
                cfg.IsEvent = true;
                var mapInfo = OriginAltarMapConfigCategory.Instance.GetMapInfo(mapIndex);
                foreach (var nInfo in mapInfo.Nodes.Values)
                {
                    // Nodes with a non-positive type give no attributes and are skipped before
                    // their flag is checked.
                    if (nInfo.Type <= 0)
                        continue;
                    int nodeKey = OriginAltarMapInfo.GetNodeKey(mapIndex, nInfo.Coordinate());
                    var flag = OriginAltarInfo.s_NodeFlag.Check(originAltar, nodeKey);
                    if (!flag)
                        continue;
                    ExtTeamAttrHelper.RefreshOriginAltar(BattleData.Groups, cfg, nodeKey);
                }
                cfg?.Dispose();
            }

        }

        private void RefreshPartAttr()
        {
            var partData = Data.QueryData("PartData");
            // The part data is passed as read, even when the key is missing.
            ExtTeamAttrHelper.RefreshPartAddtionAttr(BattleData.Groups, partData);
        }

        private void RefreshEngineAttr()
        {
            var engineLevel = Data.QueryInt("EngineLevel");
            ExtTeamAttrHelper.RefreshEngineAttr(BattleData.Groups, engineLevel);
        }

        private void RefreshDress()
        {
            var haveDressList = Data.QueryIntList("HaveDressList");
            if (haveDressList == null)
                return;
            Dictionary<string, FP> dic = new Dictionary<string, FP>();
            foreach (var dressId in haveDressList)
            {
                // Dress ids with no config are skipped; owned dresses add their "have" bonuses,
                // summed per attribute key.
                UnitDressConfig config = UnitDressConfigCategory.Instance.Get(dressId);
                if (config != null)
                {
                    foreach (var kv in config.GetHaveAdd())
                    {
                        if (!dic.ContainsKey(kv.Key))
                        {
                            dic.Add(kv.Key, 0);
                        }
                        dic[kv.Key] += kv.Value;
                    }
                }
            }

            ExtTeamAttrHelper.RefreshDressAttr(BattleData.Groups, dic);
        }

        private void RefreshAppellation()
        {
            var appellationList = Data.QueryIntList("AppellationList");
            if (appellationList == null)
                return;
            Dictionary<string, FP> dic = new Dictionary<string, FP>();
            var atrrType = $"{UnitType.Hero}";
            foreach (var appellationId in appellationList)
            {
                FigureItemConfig config = FigureItemConfigCategory.Instance.Get(appellationId);
                if (config != null)
                {
                    // Attr1 and Attr2 of the figure item are merged into the running totals, so
                    // the same attribute from many appellations adds up.
                    Dictionary<string, float> havaAdd = new Dictionary<string, float>();
                    if (config.Attr1 != null)
                    {
                        havaAdd.Add(config.Attr1, config.AttrValue1);
                    }
                    if (config.Attr2 != null)
                    {
                        havaAdd.Add(config.Attr2, config.AttrValue2);
                    }
                    foreach (var kv in havaAdd)
                    {
                        if (!dic.ContainsKey(kv.Key))
                        {
                            dic.Add(kv.Key, 0);
                        }
                        dic[kv.Key] += kv.Value;
                    }
                }
            }

            ExtTeamAttrHelper.RefreshAppellationAttr(BattleData.Groups, dic);
        }

        private void RefreshPlayerImage()
        {
            var playerImageList = Data.QueryIntList("PlayerImageList");
            if (playerImageList == null)
                return;
            Dictionary<string, FP> dic = new Dictionary<string, FP>();
            // Player images come from the same figure item config table as appellations and are
            // summed the same way.
            foreach (var appellationId in playerImageList)
            {
                FigureItemConfig config = FigureItemConfigCategory.Instance.Get(appellationId);
                if (config != null)
                {
                    Dictionary<string, float> havaAdd = new Dictionary<string, float>();
                    if (config.Attr1 != null)
                    {
                        havaAdd.Add(config.Attr1, config.AttrValue1);
                    }
                    if (config.Attr2 != null)
                    {
                        havaAdd.Add(config.Attr2, config.AttrValue2);
                    }
                    foreach (var kv in havaAdd)
                    {
                        if (!dic.ContainsKey(kv.Key))
                        {
                            dic.Add(kv.Key, 0);
                        }
                        dic[kv.Key] += kv.Value;
                    }
                }
            }
            ExtTeamAttrHelper.RefreshPlayerImageAttr(BattleData.Groups, dic);
        }

        private void RefreshCastlePeakGodAttr()
        {
            var castlePeakGod = Data.QueryInt("CastlePeakGod");
            ExtTeamAttrHelper.RefreshCastlePeakGodAttr(BattleData.Groups, castlePeakGod);
        }

        private void RefreshWorldTreeAttr()
        {
            var worldTree = Data.QueryInt("WorldTree");
            ExtTeamAttrHelper.RefreshWorldTreeAttr(BattleData.Groups, worldTree);
        }

        public void RefreshFishingAttr()
        {
            // Fishing attributes use the fishing level together with the rod star.
            var fishLv = Data.QueryInt("FishLv");
            var fishRodStar = Data.QueryInt("FishRodStar");
            ExtTeamAttrHelper.RefreshFishingAttr(BattleData.Groups, fishLv, fishRodStar);
        }

        public void RefreshFishRodAttr()
        {
            // The rod uses its own level key, FishRodLv, but shares the FishRodStar value with
            // RefreshFishingAttr.
            var fishLv = Data.QueryInt("FishRodLv");
            var fishRodStar = Data.QueryInt("FishRodStar");
            ExtTeamAttrHelper.RefreshFishRodAttr(BattleData.Groups, fishLv, fishRodStar);
        }

        public void RefreshFishsAttr()
        {
            Dictionary<string, FP> dic = new Dictionary<string, FP>();
            var dData = Data.QueryData("Fishs");
            if (dData != null)
            {
                foreach (var item in dData)
                {
                    var v = item.Value as DData;
                    var fish = FishEns.Create(null, item.Key, v, false);
                    // Each fish's attributes come from its config at the fish's level, read from
                    // the Attr/AttrValue column pairs, and are summed into one dictionary.
                    var attrDic = EquipHelper.BuildMulti(FishConfigCategory.Instance.Get(fish.FishId).GetAttrConfig(fish.FishLevel), "Attr", "AttrValue");
                    foreach(var val in attrDic)
                    {
                        dic.AddValue(val.Key, val.Value);
                    }
                }
            }
            ExtTeamAttrHelper.RefreshFishsAttr(BattleData.Groups, (int)GlobalAttrKeySegment.FishCategory, dic);
        }

        public void RefreshTitleLevelAttr()
        {
            var titleLv = Data.QueryInt("TitleLv");
            ExtTeamAttrHelper.RefreshTitleLevelAttr(BattleData.Groups, titleLv);
        }
        
        private void RefreshDrone()
        {
            var droneInfos = Data.QueryData("Drones");
            if (droneInfos == null || droneInfos.Count == 0)
                return;
            Dictionary<string, FP> dic = new Dictionary<string, FP>();
            // One drone entity is reused for every entry through Reimport; its attributes are read
            // right away, before the next entry overwrites it.
            DroneEns ens = DroneEns.Create(null, "0", null, false);
            foreach (var item in droneInfos)
            {
                var v = item.Value as DData;
                ((IRoleEntity)ens).Reimport(item.Key, v);
                if (ens != null)
                {
                    DroneHelper.Instance.GetDroneAttr(ens, ens.ClassId, ens.Level, ens.BreakLevel, ens.StarLevel,true,false, dic);
                }
            }

            ExtTeamAttrHelper.RefreshDroneAttr(BattleData.Groups, (int)GlobalAttrKeySegment.DroneCategory, dic);
        }
        //HeroSpirit  英魂基础属性数
        private void RefreshHeroSpirit()
        {
            string teamData = "HeroSpirit";
            // Skipped entirely when the snapshot lacks HeroSpirit, so the group for that segment
            // isn't refreshed.
            if (!Data.ContainsKey(teamData))
                return;
            var data = Data.QueryData(teamData);

            BattleData.Groups.Refresh((long)GlobalAttrKeySegment.HeroSpiritCategory, attr =>
            {
                foreach (var item in data.Keys)
                {
                    bool isInt = SingleComponent<GlobalAttrHelper>.Instance.GetAttrIsInt(item);
                    // Integer attributes are used as stored; others are stored as percentages and
                    // divided by 100, e.g. 250 becomes 2.5.
                    attr.AddAttr(item, data.QueryFix64(item) / (isInt ? 1 : FP.hundred));
                }
            });
        }
        private void RefreshOther()
        {
            string teamData = "TeamPlus";
            // TeamPlus is a single fixed-point bonus applied to the team's base through
            // GlobalAttrHelper.BasePlus.
            if (!Data.ContainsKey(teamData))
                return;
            var plus = Data.QueryFix64(teamData);
            SingleComponent<GlobalAttrHelper>.Instance.BasePlus(BattleData, plus, (long)OppoTargetType.Team);
        }
        /// <summary>
        /// Moves every fix-battle attribute with a final config out of the team groups. Non-value
        /// attributes are scaled by 100 (0.15 becomes 15) and summed into m_FixedAttrs, and the
        /// group entry is reset to default. When the battle field bans outer attributes, the entry
        /// is still reset but nothing is recorded.
        /// </summary>
        protected void RefreshFixedAttrs()
        {
            if(m_FixedAttrs == null)
            {
                m_FixedAttrs = new Dictionary<string, FP>();
            }
            foreach (var g in Groups.Groups.Values)
            {
                foreach (var value in g.Attrs)
                {
                    if (AttrConfig.CheckFixBattle(value.Key))
                    {
                        AttrConfig attrConfig = AttrConfigCategory.Instance.GetFinalConfig(value.Key);
                        if (attrConfig != null)
                        {
                            if (BattleField.NoOuterAttrs)
                            {
                                value.Value.SetDefault();
                                continue;
                            }
                            var val = value.Value.Value;
                            if (!attrConfig.IsValue)
                                val *= FP.hundred;
                            if (!m_FixedAttrs.ContainsKey(value.Key))
                                m_FixedAttrs[value.Key] = 0;
                            m_FixedAttrs[value.Key] += val;
                            value.Value.SetDefault();
                        }
                    }
                }
            }
        }
        protected void RefreshResonance()
        {
            //装备共鸣，解锁
            var resonance = Data.QueryData("resonance");
            // New dictionaries each refresh, so an earlier refresh's resonance equips never carry
            // over.
            m_ResonanceEquips = new Dictionary<EquipType, HeroEquipEns>();
            m_ResonanceEquipData = new Dictionary<EquipType, int>();
            // Empty DData objects make InResonanceUnit and InResonanceHolyItem return false. The
            // holy item and core level fields keep whatever they held before.
            if (resonance == null)
            {
                m_ResonanceSlotData = new DData();
                m_ResonanceEquipGroup = new DData();
                return;
            }
            foreach (var equipType in GlobalConstant.EquipTypes)
            {
                int resonanceEquip = ResonanceInfo.EquipResonanceValue.Get(resonance, (int)equipType);
                m_ResonanceEquipData.Add(equipType, resonanceEquip);
                var equipInfo = resonanceEquip.GetEquipInfo();
                // Only qualities from red up to, but not including, gold are built here once per
                // equip type; gold or higher is built per unit in GetHeroEquip.
                if (equipInfo.Quality.IsQualitySmaller(Quality.Gold) && equipInfo.Quality.IsQualityGreaterOrEqual(Quality.Red))
                {
                    //一维数组, 这里的type为2的n次方
                    var classID = ItemConfigCategory.Instance.GetHeroEquip((int)System.Math.Log((int)equipType, 2), (Quality)equipInfo.Quality);
                    DData data = new DData();
                    data.Set("lv", equipInfo.Level).
                        Set("st", equipInfo.Star).
                        Set("ak", equipInfo.Awake).
                        Set("ak", equipInfo.Awake).
                        Set("slv", equipInfo.SLevel).
                        Set("ClassId", classID);
                    // IID 0 marks an equip that belongs to no single unit; the same instance is
                    // returned for every resonance unit.
                    ResonanceEquipEns resonanceEquipEns = EquipEnsExtension.GenerateResonanceEquip(0, data);
                    m_ResonanceEquips.Add(equipType, resonanceEquipEns as HeroEquipEns);
                }
            }
            // Slot membership, the set groups and the resonance holy item levels come from these
            // keys of the resonance data.
            m_ResonanceSlotData = resonance.QueryData("p21");
            m_ResonanceEquipGroup = resonance.QueryData("p5");
            m_ResonanceHolyItemLevel = resonance.QueryInt("p6");
            m_ResonanceHolyItemCoreLevel = resonance.QueryInt("p8");
        }
        /// <summary>
        /// Hero units get every fixed attribute collected by RefreshFixedAttrs through
        /// GlobalAttrHelper.Invoke. Every unit, hero or not, then has FixedBattleAttr applied.
        /// </summary>
        public override void RefreshBattleUnitBaseAttr(UnitData unitData)
        {
            if (unitData.IsHero)
            {
                //注魂属性
                this.m_FixedAttrs?.Foreach((key, value) => SingleComponent<GlobalAttrHelper>.Instance.Invoke(unitData.BattleData, key, value));
            }
            //基础属性降低
            unitData.FixedBattleAttr();
        }
        public override int DataType => (int)TeamDataType.Battle;
        /// <summary>
        /// Read from the battle field each time, so the type depends on the field this team is
        /// attached to.
        /// </summary>
        public override BattleType BattleType => BattleField.BattleType;

        public override long TotalPower => GetPower();

        public override long MaxHp
        {
            get
            {
                // Adds up MaxHp of the castle target units, leaving out armor units, and then adds
                // the leader's sub unit.
                var targets = CastleTargets;
                long maxHp = 0;
                if (targets != null)
                {
                    for (int i = 0; i < targets.Count; i++)
                    {
                        var unit = BattleField?.GetUnit(targets[i], true);
                        if (unit != null && !unit.IsArmor)
                            maxHp += unit.MaxHp;
                    }
                }
                if (Leader != null)
                {
                    var leaderUnit = Leader.SubUnit;
                    if (leaderUnit != null)
                        maxHp += leaderUnit.MaxHp;
                }
                return maxHp;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The subscription depends on BattleType, and OnDisposed checks the same condition to
            // unsubscribe, so the battle type must not change in between.
            if (BattleType != BattleType.None)
                BattleField.FrameTimer.BattleFrameUpdate += OnBattleUpdate;
        }

        protected override void OnDisposed()
        {
            if (BattleType != BattleType.None)
                BattleField.FrameTimer.BattleFrameUpdate -= OnBattleUpdate;
            base.OnDisposed();
            // Unlike Reset, which empties collections and keeps them, disposal drops the
            // references entirely.
            SkillSlot = 0;
            m_Records = null;
            m_Equips = null;
            m_Emblems = null;
            m_Thrones = null;
            ShapeSkills = null;
            CollectionSkills = null;
            m_Shapes = null;
            m_Benches = null;
            m_HolyItemLevel = null;
            m_TeamAttrs = null;
            m_FixedAttrs = null;
            m_HolyVaultSkills = null;
            m_InChgGuard = 0;

            BattleCostHp = 0;
            BattleMaxHp = 0;
            BattleHp = 0;
            BattleHpPercent = FP.zero;
            // Buffs are disposed one by one before the list is dropped.
            if (m_BattleBuff != null)
            {
                for (int i = 0; i < m_BattleBuff.Count; i++)
                {
                    var item = m_BattleBuff[i];
                    item.Dispose();
                }
                m_BattleBuff = null;
            }
        }

        protected override void Reset(bool clearUnit = true)
        {
            // Collections are emptied but kept, so the Refresh methods that create maps lazily
            // reuse them. m_HolyItemLevel and the resonance maps are replaced anyway during the
            // refresh.
            base.Reset(clearUnit);
            SkillSlot = 0;
            m_Records = null;
            m_Equips?.Clear();
            m_Emblems?.Clear();
            m_Thrones?.Clear();
            ShapeSkills?.Clear();
            CollectionSkills?.Clear();
            m_Shapes?.Clear();
            m_Benches?.Clear();
            m_HolyItemLevel?.Clear();
            m_HolyVaultSkills?.Clear();
            m_TeamAttrs?.Clear();
            m_FixedAttrs?.Clear();
            //装备共鸣缓存信息
            m_ResonanceEquipData?.Clear();
            m_ResonanceEquipGroup?.Clear();
            m_ResonanceEquips?.Clear();
            m_ResonanceSlotData?.Clear();
            if (m_BattleBuff != null)
            {
                for (int i = 0; i < m_BattleBuff.Count; i++)
                {
                    var item = m_BattleBuff[i];
                    item.Dispose();
                }
                m_BattleBuff = null;
            }
        }

        protected override void OnGroupChange(string attr, PropertyValue value)
        {
            base.OnGroupChange(attr, value);
        }

        public override void Refresh()
        {
            // Rebuilds from the snapshot already held, e.g. after outside code changed it; Reset
            // inside RefreshData clears derived state first.
            RefreshData(Data);
        }

        public override IEnumerable<int> GetBenchList()
        {
            // Null, not an empty sequence, when no bench data is held.
            if (m_Benches == null)
                return null;
            return m_Benches.Keys;
        }

        public override bool InBench(int unitId)
        {
            // GetBenchQuality returns -1 for units not on the bench, so any quality of 0 or more
            // counts as benched.
            return GetBenchQuality(unitId) >= 0;
        }

        public override void GetShapes(List<ShapeEns> list)
        {
            // The caller's list is cleared first and then filled with every cached shape.
            list.Clear();
            if (m_Shapes != null)
            {
                foreach (var v in m_Shapes)
                {
                    list.Add(v.Value);
                }
            }
        }

        public void OnReadyBattle()
        {
            RefreshRaceBonus();
        }
        private void OnBattleUpdate()
        {
        }
        public bool InResonanceUnit(long unitIID)
        {
            // Slot membership is tested with the UID form of the unit IID.
            return m_ResonanceSlotData?.Values?.Contains(RadixHelper.UID(unitIID)) ?? false;
        }
        //检查是否在共鸣槽位
        public bool InResonanceHolyItem(int unitID)
        {
            // Unlike InResonanceUnit, this tests the raw unit id against the same slot data.
            return m_ResonanceSlotData?.Values?.Contains(unitID) ?? false;
        }
        public int GetRecordValue(GlobalAttrRequire attrRequire)
        {
            if (m_Records == null) return 0;
            // Record values are stored under a key built from a fixed category with the
            // requirement type as the second part; 0 when no records were read.
            var key = RecordKey.GetKey(1501, (int)attrRequire);
            return m_Records.QueryInt(key);
        }

        /// <summary>
        /// Null when the unit has no equips cached.
        /// </summary>
        public List<HeroEquipEns> GetUnitEquip(long unitIID)
        {
            if (m_Equips != null && m_Equips.TryGetValue(unitIID, out var list))
                return list;
            return null;
        }
        //临时添加属性
        public void RefreshUnitEquip(BattleUnitData unitData)
        {
            // Builds the equip list from the unit's own config only for units with no list yet, so
            // snapshot equips already read by RefreshEquip take precedence.
            if (unitData == null || unitData.Cfg?.Equips == null)
                return;
            if (m_Equips == null)
                m_Equips = new Dictionary<long, List<HeroEquipEns>>();
            else if (m_Equips.ContainsKey(unitData.UnitIID))
                return;
            // The list is registered even when every config entry is empty, so later calls return
            // early.
            m_Equips[unitData.UnitIID] = new List<HeroEquipEns>();
            foreach (string key in unitData.Cfg.Equips.Keys)
            {
                DData heroEquip = unitData.Cfg.Equips.QueryData(key);
                if (heroEquip != null && heroEquip.Count > 0)
                {
                    var ens = EquipEnsExtension.GenerateHeroEquip(unitData.UnitIID, heroEquip);
                    m_Equips[unitData.UnitIID].Add(ens);
                }
            }
        }
        /// <summary>
        /// Looks for an equip of the given type in three steps. First the unit's own equips,
        /// matched by 1 &lt;&lt; ChildType, e.g. ChildType 2 matches type 4. Then the prebuilt
        /// red-to-below-gold resonance equip. Then, for a resonance unit at gold or higher, a
        /// resonance equip built from its group.
        /// </summary>
        public override HeroEquipEns GetHeroEquip(long iid, int unitId, EquipType type)
        {
            List<HeroEquipEns> list = null;
            HeroEquipEns resonanceEquip = null;
            if (m_Equips != null && m_Equips.TryGetValue(iid, out list) && list != null)
            {
                foreach (var item in list)
                {
                    ItemConfig cfg = ItemConfigCategory.Instance.Get(((ItemEns)item).ClassId);
                    if ((1 << cfg.ChildType) == (int)type)
                        return item;
                }
            }
            // When the unit isn't in a resonance slot, the lookups after && aren't run and null is
            // returned. When a prebuilt equip exists, the condition fails with resonanceEquip set,
            // and that equip is returned at the end.
            if(this.InResonanceUnit(iid)&& !m_ResonanceEquips.TryGetValue(type, out resonanceEquip)&& m_ResonanceEquipData.TryGetValue(type, out var resonanceEquipID))
            {
                var resonanceEquipInfo=resonanceEquipID.GetEquipInfo();
                if(resonanceEquipInfo.Quality.IsQualityGreaterOrEqual(Quality.Gold))
                {
                    var key = RadixHelper.UID(iid);
                    //装备
                    int groupId = this.m_ResonanceEquipGroup?.QueryInt(type + key, 0) ?? 0; 
                    // The stored group id is tried first; if it has no config, the group is taken
                    // from the unit's own resonance config, and only for units present in this
                    // team.
                    EquipGroupSkillConfig groupCfg = EquipGroupSkillConfigCategory.Instance.Get(groupId);
                    if (groupCfg == null)//装备套装没有成功
                    {
                        if (!this.HasUnit(iid))
                            return null;
                        groupId = EquipResonanceConfigCategory.Instance.GetEquipResonanceGroup(unitId);
                        groupCfg = EquipGroupSkillConfigCategory.Instance.Get(groupId);
                    }
                    if (groupId <= 0)
                        return null;
                    var classId = groupCfg.GetEquip(type); //获得装备装备id
                    DData data = new DData();
                    var resonanceEquipIID = RadixHelper.UID(IdGenerater.GenerateId());
                    data.Set("lv", resonanceEquipInfo.Level).
                        Set("st", resonanceEquipInfo.Star).
                        Set("ak", resonanceEquipInfo.Awake).
                        Set("slv", resonanceEquipInfo.SLevel).
                        Set("ClassId", classId);
                    // A new entity is made on every call for gold or higher resonance, with no
                    // caching.
                    ResonanceEquipEns resonanceEquipEns = EquipEnsExtension.GenerateResonanceEquip(iid, data);
                    return resonanceEquipEns as HeroEquipEns;
                }
            }

            return resonanceEquip;
        }
        public List<EmblemEns> GetUnitEmblems(long unitIID)
        {
            if (m_Emblems != null && m_Emblems.TryGetValue(unitIID, out var list))
                return list;
            return null;
        }

        public override int GetHolyItemLevel(int unitId)
        {
            return GetHolyItemInfo(unitId).Item2;
        }

        public override (bool, int) GetHolyItemInfo(int unitId)
        {
            // A resonance slot overrides the unit's own holy item: the first item is true and the
            // level is the shared resonance level.
            if (InResonanceHolyItem(unitId))// 检查是否在共鸣槽位
                return (true, m_ResonanceHolyItemLevel);
            if (m_HolyItemLevel != null && m_HolyItemLevel.TryGetValue(unitId, out var lv))
                return (false, lv);
            // -1 means no holy item, so GetHolyItemLevel returns -1 for such units.
            return (false, -1);
        }
        public override int GetHolyCoreLevel(int unitId)
        {
            // The resonance slot returns the core level read from p8.
            if (InResonanceHolyItem(unitId))// 检查是否在共鸣槽位
                return m_ResonanceHolyItemCoreLevel;
            return base.GetHolyCoreLevel(unitId);
        }

        public override int GetHolyVaultSkill(int unitId)
        {
            if (m_HolyVaultSkills != null && m_HolyVaultSkills.TryGetValue(unitId, out var id))
                return id;
            // -1 when the unit has no vault skill.
            return -1;
        }

        public override ThroneEns GetThroneLevel(long unitIID)
        {
            if (m_Thrones == null || m_Thrones.Count <= 0)
                return base.GetThroneLevel(unitIID);

            // Returns the first cached throne whose unit list holds this IID; otherwise the base
            // lookup decides.
            foreach (var pair in m_Thrones)
            {
                if (pair.Value.Units != null && pair.Value.Units.Contains(unitIID))
                    return pair.Value;
            }

            return base.GetThroneLevel(unitIID);
        }

        public override ThroneEns GetInjectThrone(int throneId)
        {
            // With no cached thrones, or an unknown id, the base GetThroneLevel is asked with the
            // throne id.
            if (m_Thrones == null || m_Thrones.Count <= 0)
                return base.GetThroneLevel(throneId);

            if (m_Thrones.TryGetValue(throneId, out var throne))
                return throne;

            return base.GetThroneLevel(throneId);
        }

        public override bool IsLose()
        {
            // A switch waiting for its frame delay means a unit is about to appear, so the team
            // isn't lost yet.
            if (m_InChgGuard > 0)
                return false;
            // While reinforcement is allowed, an unused reserve in slot 501 keeps the team alive.
            if (BattleData.QueryFix64("NoReReinforcements") <= 0)
            {
                int reinforcementsSlot = 501;
                var unitData = GetUnitBySlot(reinforcementsSlot);
                if (unitData != null && !unitData.BattleData.QueryBoolean("IsUp"))
                    return false;
            }
            return base.IsLose();
        }

        public int GetBenchQuality(int unitId)
        {
            if (m_Benches == null || !m_Benches.ContainsKey(unitId))
                return -1;
            return m_Benches[unitId];
        }


        public override int GetZodiacLevel(int id)
        {
            // Read straight from the snapshot on each call, not from the attribute caches.
            var data = Data.QueryData("Zodiac");
            if (data != null)
            {
                return ZodiacInfo.s_StarValue.Get(data, id);
            }
            return 0;
        }

        public override int GetDroneLevel(int id)
        {
            var data = Data.QueryData("Drones");
            if (data != null)
            {
                var v = data.QueryData(id.ToString());
                // A new drone entity is built from the snapshot entry on each call just to read
                // its level.
                return DroneEns.Create(null, id.ToString(), v, false).Level;
            }
            return 0;
        }
        public override int GetDroneStarLevel(int id)
        {
            var data = Data.QueryData("Drones");
            if (data != null)
            {
                var v = data.QueryData(id.ToString());
                return DroneEns.Create(null, id.ToString(), v, false).StarLevel;
            }
            return 0;
        }

        /// <summary>
        /// Returns ChargeBuff minus a reduction that depends on battle type. Normal non-elite and
        /// Tower subtract ChargeDecBuff, e.g. 20 − 5 = 15. Elite normal levels subtract nothing.
        /// Every other battle type starts with the reduction equal to ChargeBuff, so the result is
        /// 0. Non-positive ChargeBuff is returned unchanged.
        /// </summary>
        public override FP GetChargeValue() 
        {
            FP chargeBuff = Data.QueryFix64("ChargeBuff");
            if (chargeBuff > FP.zero)
            {
                var decBuff = chargeBuff;
                if (BattleType == BattleType.Normal)
                {
                    if (SingleComponent<LevelHelper>.Instance.GetBattleEnemyType(BattleField.BattleInfo.Chapter, BattleField.BattleInfo.Level) != 0)
                    {
                        //精英副本怒气减少buff无效
                        decBuff = FP.zero;
                    }
                    else
                    {
                        decBuff = Data.QueryFix64("ChargeDecBuff");
                    }
                }
                else if (BattleType == BattleType.Tower)
                {
                    decBuff = Data.QueryFix64("ChargeDecBuff");
                }

                chargeBuff = chargeBuff - decBuff;
            }
            return chargeBuff;
        }
        
        public override FP GetChargeValue2() { return Data.QueryFix64("ChargeBuff2"); }

        public async ETTask SwitchUnit(int slot, DData newData,
            SwitchUnitType switchType = SwitchUnitType.None, bool isInit = false)
        {
            if (BattleField?.FrameTimer == null || newData == null) return;
            // The guard is raised before the one-frame wait so IsLose and TryReinforcements see
            // the pending switch, and it is lowered on both the failed and the successful path.
            ++m_InChgGuard;
            if (!await BattleField.FrameTimer.WaitAsync(1))
            {
                --m_InChgGuard;
                return;
            }

            --m_InChgGuard;

            var oldUnit = this.GetUnitBySlot(slot)?.SubUnit;

            UnitData newUnitData;
            var unitId = oldUnit?.UnitId ?? 0;
            // The old unit's name is taken before ChangeUnit clears it, for the switch log line.
            var oldName = unitId > 0 ? SingleComponent<UnitHelper>.Instance.GetUnitTopName(unitId) : "";
            // isDispose is false, so the old unit is cleared without disposal.
            newUnitData = this.ChangeUnit(slot, newData, false, switchType);
            if (newData != null)
            {
                Castle?.SubUnit?.Logic?.GetComponent<CastleComponent>().RefreshUnits();
                BattleField.BattleInfo.AddLog($"切换槽位 [{slot}] : {oldName} > {SingleComponent<UnitHelper>.Instance.GetUnitTopName(newData.QueryInt("UnitId"))}");
            }
            else
            {
                BattleField.BattleInfo.AddLog($"移除槽位 [{slot}] : {oldName}");
            }

            var newUnit = newUnitData?.SubUnit;
            // The new unit is added to the battle field's unit cache so it can be found right
            // away.
            if (newUnit != null)
                BattleField.RefreshUnitCache(newUnit);

            if (switchType == SwitchUnitType.Reinforcements)
            {
                // A reinforcement starts unselectable (see ChangeUnit); a fixed-update action
                // releases that state afterwards.
                if (newUnit != null)
                    BattleField.BattleInfo?.AddFixedUpdateAction(result => newUnit.ReleaseCanSelect());
            }
        }

        /// <summary>
        /// Replaces whatever sits in the slot with a unit built from data, or only removes it when
        /// data is null. Slot 0 is refused. If the slot already holds the unit with the same IID,
        /// nothing changes and null is returned.
        /// </summary>
        public UnitData ChangeUnit(int slot, DData data, bool isDispose, SwitchUnitType switchType = SwitchUnitType.None)
        {
            if (slot == 0) return null;
            var unitIId = data?.QueryLong("IID") ?? 0L;
            var removeUnit = GetUnitBySlot(slot);
            if (removeUnit != null)
            {
                if (unitIId == removeUnit.UnitIID)
                    return null;

                var oldUnit = removeUnit.SubUnit;
                if (oldUnit != null)
                {
                    // These flags mark the old unit as replaced; TryReinforcements checks IsChange
                    // and won't send a reserve for a unit removed this way.
                    oldUnit.BattleData.SetBoolean("RemoveUnit", true);
                    oldUnit.BattleData.SetBoolean("IsChange", true);
                    oldUnit.Clear(isDispose);
                }
                UnbindUnit(slot, removeUnit);
            }

            if (data == null)
                return null;

            var unitId = data.QueryInt("UnitId");
            // Data without a positive IID gets a fresh one from the battle field, written back so
            // the snapshot and the unit agree.
            if (unitIId <= 0)
            {
                unitIId = BattleField.IDGenerater.Get();
                data.SetLong("IID", unitIId);
            }
            data.SetInt("Slot", slot);

            // All three lookups and the slot binding are set together; UnbindUnit and RebindUnit
            // keep the same set in step.
            m_IID2Slot[unitIId] = slot;
            m_ID2Unit[unitId] = unitIId;
            var unitData = UnitData.Create<BattleUnitData>(this, this, data);
            m_Units[unitIId] = unitData;
            BindUnit(slot, unitData, true);

            BattleField.DamageCount?.AddUnit(unitData);

            if (switchType == SwitchUnitType.Reinforcements)
            {
                unitData.BattleData.SetBoolean("IsReinforcements", true);
                //替补1s内不能被选中
                unitData.BattleData.SetBoolean("InitCantSelect", true);
            }
            return unitData;
        }

        /// <summary>
        /// Exact inverse of the registration in ChangeUnit: unbinds the slot and drops the IID,
        /// unit-id and unit entries.
        /// </summary>
        public void UnbindUnit(int slot, UnitData unit)
        {
            BindUnit(slot, unit, false);
            m_IID2Slot.Remove(unit.UnitIID);
            m_ID2Unit.Remove(unit.UnitId);
            m_Units.Remove(unit.UnitIID);
        }

        /// <summary>
        /// Registers an existing unit again, possibly under a new IID, without building new data.
        /// </summary>
        public void RebindUnit(int slot, UnitData unit)
        {
            var unitIId = unit.UnitIID;
            m_IID2Slot[unitIId] = slot;
            m_ID2Unit[unit.UnitId] = unitIId;
            m_Units[unitIId] = unit;
            BindUnit(slot, unit, true);
        }

        /// <summary>
        /// Sends the reserve unit from slot 501 into a slot after its unit dies. It does nothing
        /// outside battle, with no reserve, when the reserve is already up, when reinforcement is
        /// off, or when the dead unit isn't really dead, is reviving or was switched out.
        /// </summary>
        public async ETTask TryReinforcements(int slot, SubUnit dieUnit, bool isInit = false)
        {
            if (!BattleField.InBattle)
                return;

            int fromSlot = 501;
            var reinforcementsUnit = GetUnitBySlot(fromSlot);
            if (reinforcementsUnit == null || reinforcementsUnit.BattleData.QueryBoolean("IsUp"))
                return;

            if (dieUnit != null && (!dieUnit.IsDie || dieUnit.InRelive || dieUnit.UnitData.BattleData.QueryBoolean("IsChange")))
                return;

            if (BattleData.QueryFix64("NoReReinforcements") > 0)
                return;

            // A team counts as multi-unit when a switch is pending or guards or leaders are
            // present in battle.
            var isMultUnit = m_InChgGuard > 0 || ExistBattleGuards() || ExistBattleLeaders();
            // Slots up to 106 are guard slots; anything above is a normal slot.
            var slotType = slot <= 106 ? UnitType.Guard : UnitType.Normal;
            var reinforcementSlotType = reinforcementsUnit.IsGuard ? UnitType.Guard : UnitType.Normal;
            // On a type mismatch, a single-unit team sends the reserve to the first slot of its
            // own type (101 for a guard, 201 otherwise); a multi-unit team cancels instead.
            if (reinforcementSlotType != slotType)
            {
                if (!isMultUnit)
                    slot = reinforcementsUnit.IsGuard ? 101 : 201;
                else
                    return;
            }

            if (!IsEnableReinforcements(slot, fromSlot, isMultUnit))
                return;

            // A multi-unit team waits ReinforcementsTime before entering, recording the target
            // slot under slot 501's key in OtherData in the meantime. Every condition is checked
            // again after the wait, since the battle may have ended or the unit may have revived.
            if (isMultUnit && !isInit)
            {
                var key = SingleComponent<BattleValueComponent>.Instance.Int2Str(fromSlot);
                OtherData.SetInt(key, slot);
                var result = await BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(CommonConfig.ReinforcementsTime));
                if (!result)
                    return;
                OtherData?.Remove(key);
                if (IsDisposed || BattleField.IsOver)
                    return;
                if (BattleData.QueryFix64("NoReReinforcements") > 0)
                    return;
                if (reinforcementsUnit.BattleData.QueryBoolean("IsUp"))
                    return;
                if (dieUnit != null && (!dieUnit.IsDie || dieUnit.InRelive || dieUnit.UnitData.BattleData.QueryBoolean("IsChange")))
                    return;
            }

            // IsUp stays set, so the reserve is used only once, and IsLose no longer counts it.
            reinforcementsUnit.BattleData.SetBoolean("IsUp", true);
            UnbindUnit(fromSlot, reinforcementsUnit);
            // The reserve entry in slot 501 gets a fresh IID. If OriginData carries the former
            // IID, the unit registered from it can't share a key with the reserve entry in m_Units
            // and m_IID2Slot.
            reinforcementsUnit.UnitIID = BattleField.IDGenerater.Get();
            RebindUnit(fromSlot, reinforcementsUnit);
            var originData = reinforcementsUnit.BattleData.QueryData("OriginData");
            // The unit is rebuilt in the target slot from the reserve's stored OriginData, going
            // through the guarded one-frame switch.
            await SwitchUnit(slot, originData, SwitchUnitType.Reinforcements, isInit);
        }
    }
}
