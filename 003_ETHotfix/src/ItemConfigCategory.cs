/*
 * Loads the item table and builds lookup indexes and random-reward generators on top of it.
 * OnInitialized first walks the loaded rows once, skips locked ones, and fills the private
 * indexes: usable ids, weights, lowest id per type, ids per type, ids per chip type, ids per type
 * and quality, and artifact materials. Only after that pass do the Init methods add generated rows
 * to dict by copying a template row and overriding a few fields, so generated rows appear in none
 * of those indexes. GetRandomItems routes a random-reward row by its ItemType to the unit,
 * equipment, artifact, chip or shape pickers, and each returns item id to count. EndInit publishes
 * the category through the static Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config((int)ModelType.Server | (int)AppType.AllServer)]
	public class ItemConfigCategory : ACategory<ItemConfig>
	{
        /// <summary>
        /// Ids of unlocked rows with IsUse set, kept free of duplicates by the Contains check;
        /// GetAllUseItems hands out this same list.
        /// </summary>
        private List<int> m_UseItems;
        /// <summary>
        /// For each item type, the smallest id among unlocked rows of that type; ItemType2ID and
        /// the type overload of GetItemIcon use it as that type's representative.
        /// </summary>
        private Dictionary<ItemType, int> m_Type2ID;
        /// <summary>
        /// All unlocked ids of each item type, in the order dict.Foreach visits them.
        /// </summary>
        private Dictionary<ItemType, List<int>> m_Type2IID;
        /// <summary>
        /// Ids grouped by ChildType read as a ChipType, filled only for rows that CompareUtil.Is
        /// matches against ItemType.Chip.
        /// </summary>
        private Dictionary<ChipType, List<int>> m_Chip2IID;
        /// <summary>
        /// Weight of each unlocked row whose NoSpace is false; rows with NoSpace set are left out,
        /// so GetItemWeightByID gives 0 for them.
        /// </summary>
        private Dictionary<int, int> m_ID2Weight;
        /// <summary>
        /// Unlocked ids bucketed first by item type and then by Quality; GetItemsByQualityType and
        /// GetHeroEquip read it.
        /// </summary>
        private Dictionary<ItemType, Dictionary<Quality, List<int>>> m_QualityIDs;
        /// <summary>
        /// Maps a Compound value to the first collection-material row found with it; GetStardustMat
        /// reads it.
        /// </summary>
        private Dictionary<int, int> m_ArtMats;

        /// <summary>
        /// Set in EndInit. GetIsLimit reads rows through this field and not through this, so it
        /// needs EndInit to have run.
        /// </summary>
        public static ItemConfigCategory Instance;

        /// <summary>
        /// Every index gets a new container here, so running this again starts them empty instead
        /// of adding to old contents.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_UseItems = new List<int>();
            m_ArtMats = new Dictionary<int, int>();
            m_Type2ID = new Dictionary<ItemType, int>();
            m_Type2IID = new Dictionary<ItemType, List<int>>();
            m_Chip2IID = new Dictionary<ChipType, List<int>>();
            m_QualityIDs = new Dictionary<ItemType, Dictionary<Quality, List<int>>>();
            m_ID2Weight = new Dictionary<int, int>();

            // A locked row is skipped before any index is touched, but it stays in dict, so Get
            // still returns it.
            dict.Foreach((key, value) =>
            {
                ItemConfig config = value;
                if (config.IsLock) { return; }
                if (config.IsUse && !m_UseItems.Contains(config.Id)) { m_UseItems.Add(config.Id); }
                // Add throws if the same Id reaches this line twice, unlike the indexer writes
                // used for the other maps.
                if (!config.NoSpace) { m_ID2Weight.Add(config.Id, config.weight); }
                // Keeps the minimum id whatever the visiting order: rows 305 and 301 of one type
                // leave 301 in place.
                if (!m_Type2ID.ContainsKey(config.ItemType) || m_Type2ID[config.ItemType] > config.Id) { m_Type2ID[config.ItemType] = config.Id; }
                if (!m_Type2IID.ContainsKey(config.ItemType))
                {
                    m_Type2IID.Add(config.ItemType, new List<int>());
                }
                m_Type2IID[config.ItemType].Add(config.Id);
                // Quality is read for every row, including chips, because the quality buckets
                // below take all unlocked rows.
                Quality quality = (Quality)config.Quality;
                if (CompareUtil.Is(config.ItemType, ItemType.Chip))
                {
                    ChipType chipType = (ChipType)config.ChildType;
                    if (!m_Chip2IID.ContainsKey(chipType))
                    {
                        m_Chip2IID.Add(chipType, new List<int>());
                    }
                    m_Chip2IID[chipType].Add(config.Id);
                }
                else if (ItemHelper.IsCollectionMateria(config.Id) && config.Compound > 0 && !m_ArtMats.ContainsKey(config.Compound))
                {
                    // Only rows that are not chips reach here, and the ContainsKey guard makes the
                    // first material seen with a given Compound win.
                    m_ArtMats.Add(config.Compound, config.Id);
                }
                // Creates the outer and inner buckets on first use, so any type and quality pair
                // found in the rows gets a list.
                if (!m_QualityIDs.ContainsKey(config.ItemType))
                {
                    m_QualityIDs.Add(config.ItemType, new Dictionary<Quality, List<int>>());
                }
                if (!m_QualityIDs[config.ItemType].ContainsKey(quality))
                {
                    m_QualityIDs[config.ItemType].Add(quality, new List<int>());
                }
                m_QualityIDs[config.ItemType][quality].Add(config.Id);
            });
            // These run after the tables are built, and each reads its base template with
            // Get(99xx), so those template rows must exist in the item config; a missing one gives
            // a null base and CopyDB fails on first use. The collection, figure, relic, dress,
            // emblem and fish tables load only where the game server runs (their [Config] roles),
            // while this table loads on every server role, so their items are made only there.
            InitUnit(UnitConfigCategory.Instance);
            // CollectionConfigCategory.Instance is null-checked before use, while
            // UnitConfigCategory and ThroneConfigCategory instances are passed on unchecked.
            if (CollectionConfigCategory.Instance != null) InitCollection(CollectionConfigCategory.Instance);
            if (FigureItemConfigCategory.Instance != null) InitFigureItem(FigureItemConfigCategory.Instance);
            InitThrone(ThroneConfigCategory.Instance);
            if (RelicConfigCategory.Instance != null) InitRelicItem(RelicConfigCategory.Instance);
            if (UnitDressConfigCategory.Instance != null) InitDress(UnitDressConfigCategory.Instance);
            if (EmblemConfigCategory.Instance != null) InitEmblem(EmblemConfigCategory.Instance);
            if (FishConfigCategory.Instance != null) InitFish(FishConfigCategory.Instance);
        }

        /// <summary>
        /// Each hero unit, and each unit of a listed type, gets a whole-unit item with the unit's
        /// own id plus a piece item. Heroes also get a spirit item and an advanced spirit item;
        /// other units get one refine-part item per PartQuality. Every write is guarded by
        /// ContainsKey, so a row already in the item table keeps its own values and is never
        /// replaced.
        /// </summary>
        void InitUnit(UnitConfigCategory inst)
        {
            ItemConfig itemNormalUnitConfigBase = Get(9900);
            ItemConfig itemNormalUnitChipConfigBase = Get(9901);
            ItemConfig itemHeroSpiritConfigBase = Get(9909);
            ItemConfig itemAdvHeroSpiritConfigBase = Get(9910);
            foreach (UnitConfig unitConfig in inst.Values)
            {
                // Any unit that is not a hero and not Turret, Armor, Amplifier or Army gets no
                // generated items.
                if (unitConfig.IsHero || unitConfig.UnitType == UnitType.Turret || unitConfig.UnitType == UnitType.Armor || unitConfig.UnitType == UnitType.Amplifier || unitConfig.UnitType == UnitType.Army)
                {
                    int itemConfigId;
                    if (!dict.ContainsKey(unitConfig.Id))
                    {
                        ItemConfig itemConfig = new ItemConfig();
                        // CopyDB gives a data object from the template row; the Set calls that
                        // follow replace only the named fields, and all others keep the template's
                        // values.
                        DData data = itemNormalUnitConfigBase.CopyDB();
                        data.SetInt("Id", unitConfig.Id);
                        data.SetInt("Quality", unitConfig.Quality);
                        data.SetInt("Icon", unitConfig.Id);
                        data.Set("UnitType", unitConfig.UnitType);
                        data.Set("Name", unitConfig.Name);
                        itemConfig.Import(data);
                        dict[unitConfig.Id] = itemConfig;
                    }

                    // The piece id comes from the unit's GetPieceId; its Compound field is set to
                    // the unit id, and IsUse is true only for hero pieces.
                    itemConfigId = unitConfig.GetPieceId();
                    if (!dict.ContainsKey(itemConfigId))
                    {
                        ItemConfig itemConfig = new ItemConfig();
                        DData data = itemNormalUnitChipConfigBase.CopyDB();
                        data.SetInt("Id", itemConfigId);
                        data.SetInt("Quality", unitConfig.Quality);
                        data.SetInt("Icon", unitConfig.Id);
                        data.SetInt("Compound", unitConfig.Id);
                        data.SetBoolean("IsUse", unitConfig.IsHero);
                        data.Set("UnitType", unitConfig.UnitType);
                        data.Set("Name", $"{unitConfig.Name}碎片");
                        itemConfig.Import(data);
                        dict[itemConfigId] = itemConfig;
                    }
                    if (unitConfig.IsHero)
                    {
                        itemConfigId = unitConfig.GetSpiritId();
                        //英魂
                        if (!dict.ContainsKey(itemConfigId))
                        {
                            ItemConfig itemConfig = new ItemConfig();
                            DData data = itemHeroSpiritConfigBase.CopyDB();
                            data.SetInt("Id", itemConfigId);
                            var quality = unitConfig.Quality;
                            // A quality of 0 is raised to 1 for the spirit row's Quality only.
                            // CompoundNum below still looks up the raw unitConfig.Quality, so a
                            // quality-0 hero gets Quality 1 with the count for 0.
                            if (quality == 0)
                            {
                                quality = 1;
                            }
                            data.SetInt("Quality", quality);
                            data.SetInt("Icon", unitConfig.Id);
                            // The spirit's Compound points at the id one above its own.
                            data.SetInt("Compound", itemConfigId + 1);
                            data.SetInt("CompoundNum", HeroSpiritConfigCategory.Instance.GetHeroSpiritCompNum(unitConfig.Quality));
                            data.Set("UnitType", unitConfig.UnitType);
                            data.Set("Name", $"{unitConfig.Name}英魂");
                            itemConfig.Import(data);
                            dict[itemConfigId] = itemConfig;
                        }
                        //至臻英魂
                        itemConfigId = unitConfig.GetAdvSpiritId();
                        // The advanced spirit sets no Quality, Compound or CompoundNum, so those
                        // come from the 9910 template unchanged.
                        if (!dict.ContainsKey(itemConfigId))
                        {
                            ItemConfig itemConfig = new ItemConfig();
                            DData data = itemAdvHeroSpiritConfigBase.CopyDB();
                            data.SetInt("Id", itemConfigId);
                            data.SetInt("Icon", unitConfig.Id);
                            data.Set("UnitType", unitConfig.UnitType);
                            data.Set("Name", $"{unitConfig.Name}至臻英魂");
                            itemConfig.Import(data);
                            dict[itemConfigId] = itemConfig;
                        }
                    }
                    else
                    {
                        //精炼部件
                        foreach (var quality in GlobalConstant.PartQuality)
                        {
                            // Unit id times 1000 plus the part quality: unit 2105 with quality 3
                            // gives 2105003. These rows set no Name, so they keep the chip
                            // template's name.
                            int refineId = unitConfig.Id * 1000 + quality;
                            if (!dict.ContainsKey(refineId))
                            {
                                ItemConfig itemConfig = new ItemConfig();
                                DData data = itemNormalUnitChipConfigBase.CopyDB();
                                data.SetInt("Id", refineId);
                                data.SetInt("Quality", quality);
                                data.SetInt("Icon", unitConfig.Id);
                                data.Set("UnitType", unitConfig.UnitType);
                                data.Set("ItemType", ItemType.Unit);//精炼部件itemType等同于单位
                                itemConfig.Import(data);
                                dict[refineId] = itemConfig;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as the unit items, using the 9902 and 9903 templates, with a whole item and
        /// a piece per collection and no UnitType. Existing rows with the same ids are left alone.
        /// </summary>
        void InitCollection(CollectionConfigCategory inst)
        {
            ItemConfig itemNormalUnitConfigBase = Get(9902);
            ItemConfig itemNormalUnitChipConfigBase = Get(9903);
            foreach (var item in inst.Values)
            {
                // The as cast gives null for any value that is not a CollectionConfig, and the
                // next line would then throw.
                var collConfig = item as CollectionConfig;
                if (!dict.ContainsKey(collConfig.Id))
                {
                    ItemConfig itemConfig = new ItemConfig();
                    DData data = itemNormalUnitConfigBase.CopyDB();
                    data.SetInt("Id", collConfig.Id);
                    data.SetInt("Quality", collConfig.Quality);
                    data.SetInt("Icon", collConfig.Id);
                    data.SetString("Name", collConfig.Name);
                    itemConfig.Import(data);
                    dict[collConfig.Id] = itemConfig;
                }

                // ItemHelper.GetPieceId turns the collection id into its piece id.
                int itemConfigId = ItemHelper.GetPieceId(collConfig.Id);
                if (!dict.ContainsKey(itemConfigId))
                {
                    ItemConfig itemConfig = new ItemConfig();
                    DData data = itemNormalUnitChipConfigBase.CopyDB();
                    data.SetInt("Id", itemConfigId);
                    data.SetInt("Quality", collConfig.Quality);
                    data.SetInt("Icon", collConfig.Id);
                    data.SetString("Name", $"{collConfig.Name}碎片");
                    itemConfig.Import(data);
                    dict[itemConfigId] = itemConfig;
                }
            }
        }

        /// <summary>
        /// Imports each figure row's whole data as an item row under the same id. With no
        /// ContainsKey guard, it replaces any item-table row that has that id.
        /// </summary>
        void InitFigureItem(FigureItemConfigCategory inst)
        {
            foreach (IConfig config in inst.Values)
            {
                FigureItemConfig figureConfig = config as FigureItemConfig;
                ItemConfig itemConfig = new ItemConfig();
                itemConfig.Import(figureConfig.GetReadOnlyData());
                dict[figureConfig.Id] = itemConfig;
            }
        }
        /// <summary>
        /// Same as InitFigureItem, but for relic rows: each is copied whole and replaces any row
        /// with the same id.
        /// </summary>
        void InitRelicItem(RelicConfigCategory inst)
        {
            foreach (IConfig config in inst.Values)
            {
                RelicConfig relicConfig = config as RelicConfig;
                ItemConfig itemConfig = new ItemConfig();
                itemConfig.Import(relicConfig.GetReadOnlyData());
                dict[relicConfig.Id] = itemConfig;
            }
        }

        /// <summary>
        /// Writes a whole item and a piece for every throne with no ContainsKey guard, so generated
        /// rows replace item-table rows with the same ids. Name is never set, so both rows keep
        /// their template names.
        /// </summary>
        void InitThrone(ThroneConfigCategory inst)
        {
            ItemConfig itemNormalUnitConfigBase = Get(9904);
            ItemConfig itemNormalUnitChipConfigBase = Get(9905);
            foreach (var item in inst.Values)
            {
                var throneConfig = item as ThroneConfig;
                {
                    ItemConfig itemConfig = new ItemConfig();
                    DData data = itemNormalUnitConfigBase.CopyDB();
                    data.SetInt("Id", throneConfig.Id);
                    data.SetInt("Quality", throneConfig.Quality);
                    data.SetInt("Icon", throneConfig.Id);
                    itemConfig.Import(data);
                    dict[throneConfig.Id] = itemConfig;
                }
                {
                    ItemConfig itemConfig = new ItemConfig();
                    DData data = itemNormalUnitChipConfigBase.CopyDB();
                    int itemConfigId = ItemHelper.GetPieceId(throneConfig.Id);
                    data.SetInt("Id", itemConfigId);
                    data.SetInt("Quality", throneConfig.Quality);
                    data.SetInt("Icon", throneConfig.Id);
                    itemConfig.Import(data);
                    dict[itemConfigId] = itemConfig;
                }
            }
        }

        /// <summary>
        /// One item per dress, with its id built from the unit and dress index. Existing ids are
        /// replaced.
        /// </summary>
        void InitDress(UnitDressConfigCategory inst)
        {
            ItemConfig itemNormalUnitConfigBase = Get(9906);
            foreach (var item in inst.Values)
            {
                var unitDress = item as UnitDressConfig;
                {
                    ItemConfig itemConfig = new ItemConfig();
                    DData data = itemNormalUnitConfigBase.CopyDB();
                    // UnitID 2105 with Index 3 gives 210500 + 10 + 3 = 210513. The Icon field
                    // below uses this item id, not the unit id.
                    int itemConfigId = unitDress.UnitID * 100 + 10 + unitDress.Index;
                    data.SetInt("Id", itemConfigId);
                    data.SetInt("Quality", unitDress.Quality);
                    data.SetInt("Icon", itemConfigId);
                    data.Set("ItemType", ItemType.UnitDress);
                    itemConfig.Import(data);
                    dict[itemConfigId] = itemConfig;
                }
            }
        }

        /// <summary>
        /// Only Ornamental emblems get items, one for each key in the emblem-skill table. This
        /// needs EmblemSkillConfigCategory.Instance to be set, because it is read without a null
        /// check.
        /// </summary>
        void InitEmblem(EmblemConfigCategory inst)
        {
            var emblemSkilllList = EmblemSkillConfigCategory.Instance.Keys;
            ItemConfig itemNormalUnitConfigBase = Get(9907);
            foreach (var item in inst.Values)
            {
                var emblemCongfig = item as EmblemConfig;
                if (emblemCongfig.EmblemType == EmblemType.Ornamental)
                {
                    foreach (var skill in emblemSkilllList)
                    {
                        ItemConfig itemConfig = new ItemConfig();
                        DData data = itemNormalUnitConfigBase.CopyDB();
                        // Emblem 45 with skill key 7 gives 4507. The skill also goes into SubIcon,
                        // and the emblem id goes into Icon.
                        int itemConfigId = emblemCongfig.Id * 100 + skill;
                        data.SetInt("Id", itemConfigId);
                        data.SetInt("Quality", emblemCongfig.Quality);
                        data.SetInt("Icon", emblemCongfig.Id);
                        data.SetInt("SubIcon", skill);
                        data.Set("ItemType", ItemType.Emblem);
                        itemConfig.Import(data);
                        dict[itemConfigId] = itemConfig;
                    }
                }
            }
        }

        /// <summary>
        /// Each fish becomes an item under the fish's own id, copied from the 9908 template and
        /// typed Fish, replacing any existing row with that id.
        /// </summary>
        void InitFish(FishConfigCategory inst)
        {
            ItemConfig itemNormalUnitConfigBase = Get(9908);
            foreach (var item in inst.Values)
            {
                var fishCongfig = item as FishConfig;
                ItemConfig itemConfig = new ItemConfig();
                DData data = itemNormalUnitConfigBase.CopyDB();
                int itemConfigId = fishCongfig.Id;
                data.SetInt("Id", itemConfigId);
                data.SetInt("Quality", fishCongfig.Quality);
                data.SetInt("Icon", fishCongfig.Id);
                data.Set("ItemType", ItemType.Fish);
                itemConfig.Import(data);
                dict[itemConfigId] = itemConfig;
            }
        }

        /// <summary>
        /// Returns the internal list itself, so a caller that changes it changes the index.
        /// </summary>
        public List<int> GetAllUseItems()
        {
            return m_UseItems;
        }

        /// <summary>
        /// Missing ids give ItemType.None and not an exception.
        /// </summary>
        public ItemType GetItemType(int key)
        {
            ItemConfig itemConfig = Get(key);
            if (itemConfig != null)
            {
                return itemConfig.ItemType;
            }
            return ItemType.None;
        }

        /// <summary>
        /// Like GetItemType, but a Chip row is reported as the specific chip item type named by its
        /// ChildType. A chip type not in the switch stays ItemType.Chip.
        /// </summary>
        public ItemType GetItemTypeEx(int key)
        {
            var type = ItemType.None;
            ItemConfig itemConfig = Get(key);
            if (itemConfig != null)
            {
                type = itemConfig.ItemType;
                if (type == ItemType.Chip)
                {
                    var chipType = (ChipType)itemConfig.ChildType;
                    switch (chipType)
                    {
                        case ChipType.UnitChip: type = ItemType.UnitChip; break;
                        case ChipType.ArtifactChip: type = ItemType.CollChip; break;
                        case ChipType.BoxChip: type = ItemType.BoxChip; break;
                        case ChipType.ShapeChip: type = ItemType.ShapeChip; break;
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Gives 0 for ids with no row.
        /// </summary>
        public int GetChildType(int key)
        {
            ItemConfig itemConfig = Get(key);
            if (itemConfig != null)
            {
                return itemConfig.ChildType;
            }
            return 0;
        }

        /// <summary>
        /// Uses the lowest-id row of the type. For an unknown type, ItemType2ID logs and returns 0,
        /// and the icon of row 0 is then looked up, which gives 0 when there is no such row.
        /// </summary>
        public int GetItemIcon(ItemType type)
        {
            int key = ItemType2ID(type);
            return GetItemIcon(key);
        }

        public int GetItemIcon(int key)
        {
            ItemConfig itemConfig = Get(key);
            if (itemConfig != null)
            {
                return itemConfig.Icon;
            }
            return 0;
        }

        /// <summary>
        /// Logs the missing type and returns 0 instead of throwing.
        /// </summary>
        public int ItemType2ID(ItemType itemType)
        {
            if (m_Type2ID.ContainsKey(itemType))
            {
                return m_Type2ID[itemType];
            }
            Log.Error($"{itemType}");
            return 0;
        }

        /// <summary>
        /// Returns the row's quality together with the id of the unit that the row maps to through
        /// GetUnitConfig. If there is no unit the id is returned unchanged, and if there is no row
        /// the quality is 0.
        /// </summary>
        public (int, int) TryGetPartId(int id)
        {
            int quality = 0;
            ItemConfig itemConfig = Get(id);
            if (itemConfig != null)
            {
                quality = itemConfig.Quality;
                UnitConfig unitConfig = itemConfig.GetUnitConfig();
                if (unitConfig != null)
                {
                    id = unitConfig.Id;
                }
            }

            return (id, quality);
        }

        /// <summary>
        /// If the item table has no row, it falls back to the unit table's quality for that id. If
        /// neither source applies, the result is Quality.Green.
        /// </summary>
        public Quality GetItemQuality(int key)
        {
            ItemConfig itemConfig = Get(key);
            if (itemConfig != null)
            {
                return (Quality)itemConfig.Quality;
            }
            if (UnitHelper.Instance != null && UnitConfigCategory.Instance.Get(key) != null)
            {
                return (Quality)UnitConfigCategory.Instance.GetUnitQuality(key);
            }
            return Quality.Green;
        }
        /// <summary>
        /// ChildType is used as a bit position: ChildType 2 gives EquipType value 4. Ids with no
        /// row give 0.
        /// </summary>
        public EquipType GetEquipType(int key)
        {
            ItemConfig itemConfig = Get(key);
            if (itemConfig != null)
            {
                return (EquipType)(1 << itemConfig.ChildType);
            }
            return (EquipType)0;
        }

        /// <summary>
        /// Unlike GetEquipType, the raw ChildType is cast directly, with no shift.
        /// </summary>
        public REquip GetREquipType(int key)
        {
            ItemConfig itemConfig = Get(key);
            if (itemConfig != null)
            {
                return (REquip)itemConfig.ChildType;
            }
            return REquip.None;
        }
        /// <summary>
        /// Raw ChildType cast; ids with no row give 0.
        /// </summary>
        public ChipType GetChipType(int key)
        {
            ItemConfig itemConfig = Get(key);
            if (itemConfig != null)
            {
                return (ChipType)itemConfig.ChildType;
            }
            return (ChipType)0;
        }

        /// <summary>
        /// Raw ChildType cast; ids with no row give RChipType.None.
        /// </summary>
        public RChipType GetRChipType(int key)
        {
            ItemConfig itemConfig = Get(key);
            if (itemConfig != null)
            {
                return (RChipType)itemConfig.ChildType;
            }
            return RChipType.None;
        }

        /// <summary>
        /// True only when the row exists and Limit is positive.
        /// </summary>
        public bool GetIsLimit(int key)
        {
            var config = Instance.Get(key);
            if (config != null && config.Limit > 0) { return true; }
            return false;
        }

        /// <summary>
        /// 生成指定装备
        /// </summary>
        /// <param name="equipType"></param>
        /// <param name="quality"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        public int GetRandomEquip(EquipType equipType, Quality quality, RandomX random = null)
        {
            if (random == null)
            {
                random = RandomX.I;
            }
            // Draws one matching equipment id and returns the first key. A null or empty result
            // falls through to the log and returns 0.
            var result = GetRandomEquip(equipType, quality, 1, random);
            if (result != null)
            {
                foreach (var item in result)
                {
                    return item.Key;
                }
            }
            Log.Error($"不存在装备类型:{equipType}，品质：{quality}");
            return 0;
        }

        /// <summary>
        /// 随机生成装备
        /// </summary>
        /// <param name="equipType"></param>
        /// <param name="quality"></param>
        /// <param name="amount"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        private Dictionary<int, int> GetRandomEquip(EquipType equipType, Quality quality, int amount, RandomX random)
        {
            // Scans every Equip id and keeps those whose ChildType bit CompareUtil.Is matches
            // against equipType and whose quality equals the requested one exactly. Only Equip
            // rows present at indexing time are searched.
            int q = (int)quality;
            if (m_Type2IID.TryGetValue(ItemType.Equip, out var idList))
            {
                List<int> list = new List<int>();
                foreach (var id in idList)
                {
                    ItemConfig config = Get(id);
                    if (CompareUtil.Is(equipType, (EquipType)(1 << config.ChildType)) && config.Quality == q)
                    {
                        list.Add(config.Id);
                    }
                }
                // The filtered list goes to SelectItemsAsDict with the requested amount even when
                // it is empty; the not-found log below covers only a missing Equip index.
                return random.SelectItemsAsDict(list, amount);
            }
            Log.Error($"不存在装备类型:{equipType}，品质：{quality}");
            return null;
        }

        private Dictionary<int, int> GetRandomEquip(ItemConfig config, int amount, RandomX random)
        {
            // The random-equip row's ChildType picks the slot: All, Weapon or Ornaments, or
            // otherwise the ChildType is treated as a bit position as in GetEquipType.
            REquip rEquip = (REquip)config.ChildType;
            switch (rEquip)
            {
                case REquip.All:
                    return GetRandomEquip(EquipType.All, (Quality)config.Quality, amount, random);
                case REquip.RAEquip:
                    return GetRandomEquip(EquipType.Weapon, (Quality)config.Quality, amount, random);
                case REquip.RDEquip:
                    return GetRandomEquip(EquipType.Ornaments, (Quality)config.Quality, amount, random);
                default:
                    EquipType equipType = (EquipType)(1 << config.ChildType);
                    // A ChildType whose shifted bit is zero, such as 32 which wraps to 1 << 0,
                    // does not reach this check; only a result equal to EquipType.None is logged.
                    if (equipType != EquipType.None) { return GetRandomEquip(equipType, (Quality)config.Quality, amount, random); }
                    Log.Error($"不存在当前随机种类：{config.ChildType}，itemConfig:{config.Id}");
                    return null;
            }
        }

        /// <summary>
        /// Every box chip is a candidate, with no quality filter.
        /// </summary>
        private Dictionary<int, int> GetRandomBoxChip(int amount, RandomX random)
        {
            if (m_Chip2IID.ContainsKey(ChipType.BoxChip))
            {
                return random.SelectItemsAsDict(m_Chip2IID[ChipType.BoxChip], amount);
            }
            Log.Error("不包含宝箱碎片配置");
            return null;
        }

        /// <summary>
        /// One shape chip id is picked, and the whole amount is placed on that single id.
        /// </summary>
        private Dictionary<int, int> GetRandomShapeChip(Quality quality, int amount, RandomX random, bool isLimit = false)
        {
            if (m_Chip2IID.ContainsKey(ChipType.ShapeChip))
            {
                var idList = GetShapeChipList(quality, isLimit);
                var id = random.SelectItem(idList);
                return new Dictionary<int, int>() { { id, amount } };
            }
            Log.Error("不包含形态碎片配置");
            return null;
        }

        /// <summary>
        /// Needs the ShapeChip entry in m_Chip2IID to exist, because the indexer below throws
        /// otherwise; GetRandomShapeChip checks for it before calling.
        /// </summary>
        public List<int> GetShapeChipList(Quality quality, bool isLimit = false)
        {
            var idList = new List<int>();
            foreach (var id in m_Chip2IID[ChipType.ShapeChip])
            {
                // The shape id is the chip id divided by 10: chip 30421 belongs to shape 3042.
                var shapeId = id / 10;
                var shapeConfig = ShapesConfigCategory.Instance.GetConfig(shapeId);
                // A chip is kept only if its shape exists, is not disabled, has the same limited
                // flag, and the chip's own quality matches.
                if (shapeConfig != null && !shapeConfig.IsDisable() && isLimit == shapeConfig.IsLimit && GetItemQuality(id) == quality)
                {
                    idList.Add(id);
                }
            }
            return idList;
        }

        /// <summary>
        /// The quality comes from the random row's Quality field. One shape item is picked, and the
        /// whole amount goes to it.
        /// </summary>
        private Dictionary<int, int> GetRandomShape(ItemConfig config, int amount, RandomX random, bool isLimit = false)
        {
            var quality = config.Quality;
            var idList = GetShapeList(quality, isLimit);
            var id = random.SelectItem(idList);
            return new Dictionary<int, int>() { { id, amount } };
        }

        /// <summary>
        /// Returns each matching shape's Item id, not the shape id, filtered by enabled state,
        /// limited flag and exact quality.
        /// </summary>
        public List<int> GetShapeList(int quality, bool isLimit = false)
        {
            var idList = new List<int>();
            foreach (ShapesConfig shape in ShapesConfigCategory.Instance.GetAll())
            {
                if (shape.IsDisable()) { continue; }
                if (isLimit != shape.IsLimit) { continue; }
                if (quality != shape.Quality) { continue; }
                idList.Add(shape.Item);
            }
            return idList;
        }

        /// <summary>
        /// Draws one artifact piece of the given quality; returns 0 if the draw fails.
        /// </summary>
        public int GetRandomCollectionChip(Quality quality, RandomX random = null)
        {
            if (random == null)
            {
                random = RandomX.I;
            }
            var result = GetRandomCollectionChip((int)quality, 1, random);
            if (result != null)
            {
                foreach (var item in result)
                {
                    return item.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// 神器碎片
        /// </summary>
        /// <param name="config"></param>
        /// <param name="amount"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        private Dictionary<int, int> GetRandomCollectionChip(ItemConfig config, int amount, RandomX random)
        {
            // A quality above 5 means the quality itself is rolled from
            // CommonConfig.ArtifactQuality and raised to at least 2; qualities up to 5 are used as
            // given.
            if (config.Quality > 5)
            {
                if (amount == 1)
                {
                    int quality = Math.Max(2, random.Select(CommonConfig.ArtifactQuality));
                    return GetRandomCollectionChip(quality, amount, random);
                }
                // 避免神器数量直接送神器但由于数量导致需求比神器需求的全部碎片多
                var multiResult = random.SelectMulti(CommonConfig.ArtifactQuality, amount);
                Dictionary<int, int> result = new Dictionary<int, int>();
                foreach (var item in multiResult)
                {
                    int quality = item.Key;
                    if (quality < 2) { quality = 2; }
                    var dict = GetRandomCollectionChip(quality, item.Value, random);
                    if (dict != null)
                    {
                        foreach (var dItem in dict)
                        {
                            if (!result.ContainsKey(dItem.Key)) { result[dItem.Key] = dItem.Value; }
                            else { result[dItem.Key] += dItem.Value; }
                        }
                    }
                }
                return result;
            }
            return GetRandomCollectionChip(config.Quality, amount, random);
        }

        /// <summary>
        /// Picks one common collection of the given quality and puts the whole amount on a single
        /// piece id, which SelectItem derives through ItemHelper.GetPieceId.
        /// </summary>
        private Dictionary<int, int> GetRandomCollectionChip(int quality, int amount, RandomX random)
        {
            var idList = CollectionConfigCategory.Instance.GetQualityCollections(quality, CollectType.Common);
            if (idList.Count == 0)
            {
                Log.Error($"神器不存在品质{(Quality)quality}单位");
                return null;
            }
            var id = random.SelectItem(idList, ItemHelper.GetPieceId);
            return new Dictionary<int, int>() { { id, amount } };
        }

        /// <summary>
        /// 随机生成一个神器
        /// </summary>
        /// <param name="config"></param>
        /// <param name="amount"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        private Dictionary<int, int> GetRandomCollection(ItemConfig config, int amount, RandomX random)
        {
            // The same roll as for artifact pieces, but for whole artifacts; here each
            // returned key counts 1 and not the amount drawn.
            if (config.Quality > 5)
            {
                if (amount == 1)
                {
                    int quality = Math.Max(2, random.Select(CommonConfig.ArtifactQuality));
                    return GetRandomCollection(quality, amount, random);
                }
                // 避免神器数量直接送神器但由于数量导致需求比神器需求的全部碎片多
                var multiResult = random.SelectMulti(CommonConfig.ArtifactQuality, amount);
                Dictionary<int, int> result = new Dictionary<int, int>();
                foreach (var item in multiResult)
                {
                    int quality = item.Key;
                    if (quality < 2) { quality = 2; }
                    var dict = GetRandomCollection(quality, item.Value, random);
                    if (dict != null)
                    {
                        foreach (var dItem in dict)
                        {
                            if (!result.ContainsKey(dItem.Key)) { result[dItem.Key] = 1; }
                            else { result[dItem.Key] += 1; }
                        }
                    }
                }
                return result;
            }
            return GetRandomCollection(config.Quality, amount, random);
        }

        /// <summary>
        /// Unlike the piece version, this draws amount collection ids through SelectItemsAsDict
        /// instead of putting the whole amount on one id.
        /// </summary>
        private Dictionary<int, int> GetRandomCollection(int quality, int amount, RandomX random)
        {
            var idList = CollectionConfigCategory.Instance.GetQualityCollections(quality, CollectType.Common);
            if (idList.Count == 0)
            {
                Log.Error($"神器不存在品质{(Quality)quality}单位");
                return null;
            }
            return random.SelectItemsAsDict(idList, amount);
        }

        /// <summary>
        /// 道具类型
        /// </summary>
        /// <param name="config"></param>
        /// <param name="amount"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        public Dictionary<int, int> GetRandomItems(ItemConfig config, int amount, RandomX random = null, bool containCharger = true)
        {
            // A null random falls back to the shared RandomX.I.
            if (random == null)
            {
                random = RandomX.I;
            }
            switch (config.ItemType)
            {
                case ItemType.RUnit:
                    UnitType unitType = config.UnitType;
                    // With containCharger false, a hero roll is turned into a Guard roll.
                    if (unitType == UnitType.Hero && !containCharger)
                    {
                        unitType = UnitType.Guard;
                    }
                    return GetRandomUnit(unitType, (Quality)config.Quality, config.ChildType, amount, random);
                case ItemType.REquip:
                    return GetRandomEquip(config, amount, random);
                case ItemType.RCollection:
                    return GetRandomCollection(config, amount, random);
                case ItemType.RChip:
                    return GetRandomChip(config, amount, random);
                case ItemType.RShape:
                    // IsLimit is read from the row's Other data and defaults to false.
                    return GetRandomShape(config, amount, random, config.Other.QueryBoolean("IsLimit", false));
            }
            Log.Error($"不存在当前随机种类：{config.ItemType}，itemConfig:{config.Id}");
            return null;
        }

        /// <summary>
        /// Dispatches on the random-chip row's ChildType. The artifact case gets the whole row, so
        /// its quality-above-5 roll still applies.
        /// </summary>
        private Dictionary<int, int> GetRandomChip(ItemConfig config, int amount, RandomX random)
        {
            switch ((RChipType)config.ChildType)
            {
                case RChipType.RUnitChip:
                    return GetRandomUnitChip(config.UnitType, (Quality)config.Quality, amount, random);
                case RChipType.RArtifactChip:
                    return GetRandomCollectionChip(config, amount, random);
                case RChipType.RBoxChip:
                    return GetRandomBoxChip(amount, random);
                case RChipType.RShapeChip:
                    return GetRandomShapeChip((Quality)config.Quality, amount, random, config.Other.QueryBoolean("IsLimit", false));
            }
            Log.Error($"不存在当前随机种类：{config.ChildType}，itemConfig:{config.Id}");
            return null;
        }

        /// <summary>
        /// 获得单元
        /// </summary>
        /// <param name="childType"></param>
        /// <param name="quality"></param>
        /// <param name="amount">数量</param>
        /// <param name="random"></param>
        /// <returns></returns>
        private Dictionary<int, int> GetRandomUnit(UnitType unitType, Quality quality, int childType, int amount, RandomX random)
        {
            var idList = UnitConfigCategory.Instance.GetUnitIdList(unitType, quality, true);
            // A ChildType from 1 to 9 is read as a UnitRace filter; 0 and values of 10 and above
            // leave the list unfiltered.
            if (childType > 0 && childType < 10)//当child属于某种族时
            {
                UnitRace race = (UnitRace)childType;
                // Goes backwards so that RemoveAt only shifts entries that have already been
                // checked; removing index 1 of three leaves index 0 still to visit.
                for (int i = idList.Count - 1; i >= 0; i--)
                {
                    var id = idList[i];
                    var unit = UnitConfigCategory.Instance.Get(id);
                    if (unit == null || unit.UnitRace != race)
                    {
                        idList.RemoveAt(i);
                    }
                }
            }
            // An empty list, whether from the lookup or from the race filter, logs and returns
            // null.
            if (idList.Count == 0)
            {
                Log.Error($"单位类型{unitType}不存在品质{quality}单位");
                return null;
            }
            return random.SelectItemsAsDict(idList, amount);
        }

        /// <summary>
        /// 获得单位碎片
        /// </summary>
        /// <param name="unitType"></param>
        /// <param name="quality"></param>
        /// <param name="amount"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        private Dictionary<int, int> GetRandomUnitChip(UnitType unitType, Quality quality, int amount, RandomX random)
        {
            var idList = UnitConfigCategory.Instance.GetUnitIdList(unitType, quality, false);
            if (idList.Count == 0)
            {
                Log.Error($"单位类型{unitType}不存在品质{quality}单位");
                return null;
            }
            // ItemHelper.Instance.GetUnitPieceID is passed to SelectItemsAsDict along with the
            // unit ids drawn.
            return random.SelectItemsAsDict(idList, amount, ItemHelper.Instance.GetUnitPieceID);
        }

        /// <summary>
        /// Never returns null; an unknown type gives a new empty list, while a known type gives the
        /// internal list itself.
        /// </summary>
        public List<int> GetItemsByType(ItemType itemType)
        {
            if (m_Type2IID.ContainsKey(itemType))
            {
                return m_Type2IID[itemType];
            }
            return new List<int>();
        }

        /// <summary>
        /// Gives 0 for ids not indexed, including locked rows and rows with NoSpace set.
        /// </summary>
        public int GetItemWeightByID(int classId)
        {
            if (m_ID2Weight.ContainsKey(classId))
            {
                return m_ID2Weight[classId];
            }
            return 0;
        }

        /// <summary>
        /// Unlike GetItemsByType, this returns null when the type or quality bucket is missing.
        /// </summary>
        public List<int> GetItemsByQualityType(ItemType itemType, Quality quality)
        {
            if (m_QualityIDs.ContainsKey(itemType) && m_QualityIDs[itemType].ContainsKey(quality))
            {
                return m_QualityIDs[itemType][quality];
            }
            return null;
        }

        /// <summary>
        /// 获得星辰材料
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public int GetStardustMat(int itemId)
        {
            if (m_ArtMats.TryGetValue(itemId, out var mat)) { return mat; }
            return 0;
        }

        /// <summary>
        /// Returns the first equipment of that quality whose ChildType matches, in indexing order,
        /// or 0 if none matches.
        /// </summary>
        public int GetHeroEquip(int childType, Quality quality)
        {
            if (m_QualityIDs.ContainsKey(ItemType.Equip) && m_QualityIDs[ItemType.Equip].ContainsKey(quality))
            {
                foreach (var equipId in m_QualityIDs[ItemType.Equip][quality])
                {
                    ItemConfig itemConfig = Get(equipId);
                    if (itemConfig.ChildType == childType)
                    {
                        return equipId;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// A fixed id for each of four races; any other race gives 0.
        /// </summary>
        public int GetRaceBlueCard(UnitRace race)
        {
            switch (race)
            {
                case UnitRace.Human: return 1971;
                case UnitRace.Demon: return 1972;
                case UnitRace.Elf: return 1973;
                case UnitRace.Machinery: return 1975;
            }
            return 0;
        }

        /// <summary>
        /// 随机获取暗金污染石
        /// </summary>
        /// <returns></returns>
        public int GetRandomDimmingSoulStone(RandomX random = null)
        {
            if (random == null)
            {
                random = RandomX.I;
            }
            // Picks uniformly between the two fixed ids.
            return random.SelectItem(new int[] { 1811, 1815 });
        }

        /// <summary>
        /// 获取种族污染石
        /// </summary>
        /// <param name="race"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        public int GetRaceSoulStone(UnitRace race, Quality quality)
        {
            if (quality == Quality.Orange)
            {
                switch (race)
                {
                    case UnitRace.Human: return 1812;
                    case UnitRace.Demon: return 1813;
                    case UnitRace.Elf: return 1814;
                    case UnitRace.Machinery: return 1816;
                    case UnitRace.Demigod: return 1811;
                    case UnitRace.Darkin: return 1815;
                }
            }
            else if (quality == Quality.Purple)
            {
                switch (race)
                {
                    case UnitRace.Human: return 1802;
                    case UnitRace.Demon: return 1803;
                    case UnitRace.Elf: return 1804;
                    case UnitRace.Machinery: return 1806;
                    case UnitRace.Demigod: return 1800;
                    case UnitRace.Darkin: return 1800;
                }
            }
            return 0;
        }

        /// <summary>
        /// Linear search through the fixed UnitQualityItems array.
        /// </summary>
        public bool IsUnitQualityUpItem(int itemId)
        {
            for(int i = 0; i < UnitQualityItems.Length; i++)
            {
                if(UnitQualityItems[i] == itemId)
                {
                    return true;
                }
            }
            return false;
        }

        public UnitRace GetUnitQualityUpItemRace(int itemId)
        {
            // Expects a row for itemId; a missing row gives null, and the next line then throws.
            ItemConfig itemConfig = Get(itemId);
            return itemConfig.GetUnitQualityUpItemRace();
        }

        /// <summary>
        /// Both filters use IsUnitRaceEqual on the row's ChildType, and passing None turns a filter
        /// off. Every listed id must have a row, or Get returns null and itemConfig.Quality throws.
        /// </summary>
        public List<int> GetUnitQualityListByRaceAndQuality(UnitRace race, Quality quality, UnitRace subRace = UnitRace.None)  // 没有应该传none
        {
            List<int> ids = new List<int>();
            for (int i = 0; i < UnitQualityItems.Length; i++)
            {
                ItemConfig itemConfig = Get(UnitQualityItems[i]);
                if (itemConfig.Quality == (int)quality)
                {
                    if (race == UnitRace.None || ((UnitRace)itemConfig.ChildType).IsUnitRaceEqual(race))
                    {
                        if (subRace == UnitRace.None || ((UnitRace)itemConfig.ChildType).IsUnitRaceEqual(subRace))
                        {
                            ids.Add(UnitQualityItems[i]);
                        }
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Unlike the list version, this compares ChildType with the race as exact integers and
        /// returns the first match in array order, or 0 if nothing matches.
        /// </summary>
        public int GetUnitQualityItemByRaceAndQuality(UnitRace race, Quality quality)
        {
            for (int i = 0; i < UnitQualityItems.Length; i++)
            {
                ItemConfig itemConfig = Get(UnitQualityItems[i]);
                if (itemConfig.Quality == (int)quality && itemConfig.ChildType == (int)race)
                {
                    return UnitQualityItems[i];
                }
            }

            return 0;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(ItemConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "ItemConfig";
            }
        }

        /// <summary>
        /// Instance is assigned only after base.EndInit returns.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

        /// <summary>
        /// The eighteen unit quality-up item ids that the IsUnitQualityUpItem and race-and-quality
        /// lookups search through.
        /// </summary>
        private readonly int[] UnitQualityItems = new int[] { 1510, 1511, 1512, 1513, 1520, 1521, 1530, 1531, 1540, 1541, 1550, 1551, 1560, 1561, 1570, 1571, 1580, 1581 };
    }
}
