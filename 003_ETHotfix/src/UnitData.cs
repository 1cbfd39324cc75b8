/*
 * Holds one battle unit's data and rebuilds its attributes from layered groups. Create attaches
 * the data to a parent and runs Awake, which binds the battle field, takes Id from the instance
 * id, stores the team and camps, and then Initialize builds the record, display data, attribute
 * groups, battle data bound to those groups, abilities and shield. DoRefresh writes the unit's
 * config values into its own group, then calls the empty virtual hooks, which subclasses override
 * to feed equipment, holy items, thrones and the like into Groups through the protected helpers
 * here. Last it folds the team's groups and then the unit's groups into UnitAttr. Most read-only
 * properties read live from Cfg, from the config row looked up by Cfg.UnitId, from UnitAttr or
 * from Ability, so they follow later refreshes.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// One unit of a team in battle: its saved record (Cfg), its config row (RefData), the
    /// attribute groups every source writes into (Groups) and the attributes they resolve to
    /// (UnitAttr), its abilities, battle values and shields. The live fighter is SubUnit, built
    /// from this data with the same Id.
    /// </summary>
    public abstract class UnitData : BattleComponent
    {
        #region Create and lifecycle

        /// <summary>
        /// Builds the data with an empty record and no refresh, so UnitAttr stays null and the
        /// attribute getters cannot be read until the caller fills Cfg and calls Refresh. The
        /// parent is set before Awake runs.
        /// </summary>
        public static T Create<T>(Component parent, TeamData team) where T : UnitData, new()
        {
            T data = new T();
            data.Parent = parent;
            data.Awake(team);
            return data;
        }

        /// <summary>
        /// Builds the data from a saved record: Awake(team, db) fills Cfg and refreshes, so the
        /// attributes are ready when this returns.
        /// </summary>
        public static T Create<T>(Component parent, TeamData team, DData db) where T : UnitData, new()
        {
            T data = new T();
            data.Parent = parent;
            data.Awake(team, db);
            return data;
        }

        /// <summary>Id in the battle (the SubUnit built from this data has the same one).</summary>
        public long Id { get; protected set; }
        /// <summary>
        /// The saved record: UnitId, Level, Quality, Awaken and the unit AI are all read through
        /// it, and RefData is looked up by its UnitId on every access.
        /// </summary>
        public UnitDataCfg Cfg;
        public UnitDisplayData DisplayCfg;
        /// <summary>
        /// Stays null until the first DoRefresh or DoRefreshHomeGuard creates it; every attribute
        /// getter below reads it.
        /// </summary>
        public CharacterAttr UnitAttr { get; protected set; }
        public CharacterAbility Ability { get; protected set; }
        /// <summary>
        /// Attribute groups keyed by source type; each change is pushed into UnitAttr through
        /// OnGroupChange, and BattleData is bound to the same groups in Initialize.
        /// </summary>
        public AttrGroups Groups;
        public BattleData BattleData { get; protected set; }
        public UnitShield Shield { get; protected set; }
        public SubUnit SubUnit;

        protected TeamData m_TeamData;
        /// <summary>
        /// Virtual so a subclass can answer with another team than the one stored by Awake; Slot,
        /// Floor, Column and Shape all go through this property.
        /// </summary>
        public virtual TeamData TeamData => m_TeamData;
        public virtual int DataType => TeamData.TYPE_COMBAT;
        /// <summary>A team unit takes its place (floor, column, land or air) from the team.</summary>
        public virtual bool IsTeamUnit => true;

        /// <summary>
        /// Id copies the component's InstanceId after the base init; OnDisposed sets it back to 0.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();
            Id = InstanceId;
        }

        /// <summary>
        /// The order matters: the battle field is set before OnInit, and the team is stored before
        /// Initialize so anything built there can reach it. BattleCamp and RealCamp start equal;
        /// IsEnemy and EnemyCamp read BattleCamp, while IsEnemyNow reads RealCamp.
        /// </summary>
        public virtual void Awake(TeamData team)
        {
            SetBattle(team.BattleField);
            OnInit();
            m_TeamData = team;
            RealCamp = BattleCamp = team.BattleCamp;
            Initialize();
        }

        /// <summary>
        /// The unit record of a team slot: its saved values fill Cfg, and the unit is refreshed
        /// from them. Its hatred (how many attackers it draws) and defy (it ignores hatred) start
        /// from its config row, the PvP columns in a PvP fight; skills and buffs change them later.
        /// </summary>
        public virtual void Awake(TeamData team, DData data)
        {
            // Awake(team) runs first so Cfg exists; Cfg must be filled before Refresh, because
            // DoRefresh reads the config row through Cfg.UnitId.
            Awake(team);
            Cfg.Refresh(data);
            Refresh();
            bool isPvP = BattleField.IsPvP;
            // Set after the refresh, straight from the config row, so any earlier value in
            // BattleData is overwritten.
            BattleData.Hatred = isPvP ? RefData.HatredPvP : RefData.Hatred;
            BattleData.Defy = isPvP ? RefData.DefyPvP : RefData.Defy;
        }

        /// <summary>
        /// Groups is created before BattleData so it can be bound to them; RegisterEvents comes
        /// last, when every part a subclass might subscribe to exists.
        /// </summary>
        protected virtual void Initialize()
        {
            Cfg = UnitDataCfg.Create();
            DisplayCfg = UnitDisplayData.Create();
            Groups = AttrGroups.Create(OnGroupChange, true);
            BattleData = BattleData.Create(this, true);
            BattleData.BindAttribGroup(Groups);
            Ability = new CharacterAbility(this);
            Ability.Init(true);
            Shield = new UnitShield();
            RegisterEvents();
        }

        /// <summary>
        /// Empty here; a subclass overrides it to subscribe to events, and it is called once from
        /// Initialize.
        /// </summary>
        protected virtual void RegisterEvents()
        {
        }

        /// <summary>
        /// Groups can change before the first refresh creates UnitAttr; those changes are skipped
        /// here and picked up by the RefreshGroup call at the end of DoRefresh.
        /// </summary>
        protected void OnGroupChange(string attr, PropertyValue value)
        {
            UnitAttr?.Refresh(attr, value);
        }

        /// <summary>
        /// Parts built in Initialize and DoRefresh are disposed; the shield, the SubUnit, the team
        /// and the callbacks are only dropped, not disposed here.
        /// </summary>
        protected override void OnDisposed()
        {
            Groups?.Dispose();
            Groups = null;
            BattleData?.Dispose();
            BattleData = null;
            Ability?.Dispose();
            Ability = null;
            UnitAttr?.Dispose();
            UnitAttr = null;
            Cfg?.Dispose();
            Cfg = null;
            DisplayCfg?.Dispose();
            DisplayCfg = null;
            Shield = null;
            SubUnit = null;
            m_TeamData = null;
            MutinyOverAction = null;
            ArrowPrefab = null;
            Id = 0;
        }

        #endregion

        #region Refresh

        /// <summary>
        /// The base DoRefresh takes the team flag but does not read it; subclasses that override
        /// DoRefresh receive it.
        /// </summary>
        public void Refresh(bool team = false)
        {
            DoRefresh(team);
        }

        /// <summary>
        /// Rebuilds the attributes: the unit's own config values at its level and quality, then
        /// every outer source (equipment, holy item, throne, zodiac, base, dress, emblem, drone,
        /// hero spirit) through the hooks, then the team's and the unit's groups.
        /// </summary>
        protected virtual void DoRefresh(bool team = false)
        {
            UnitConfig cfg = RefData;
            // First refresh creates and initialises the attribute set from the config row; later
            // ones reload it from the row, which picks up a changed UnitId.
            if (UnitAttr == null)
            {
                UnitAttr = new CharacterAttr(cfg);
                UnitAttr.Init(true);
            }
            else
            {
                UnitAttr.RefreshData(cfg);
            }
            // The arrow prefab is reset from the config on each refresh.
            ArrowPrefab = cfg.ArrowPrefab;
            // The unit's own group is written before the hooks, so the outer sources land on top
            // of fresh config values.
            RefreshConfigAttr(cfg);
            OnRefreshUnitEquipsAttr();
            OnRefreshHolyItemAttrAndSkill();
            OnRefreshHolyVaultSkill();
            OnRefreshThroneAttrAndSkill();
            OnRefreshZodiacAttrAndSkill();
            OnRefreshCollectionSkill();
            OnRefreshDressAttr();
            OnRefreshUnitEmblemAttrAndSkill();
            OnRefreshDroneSkill();
            OnRefreshHeroSpiritSkill();
            RefreshDress();
            // Team groups are applied before the unit's own; with no team the null-conditional
            // passes null.
            UnitAttr.RefreshGroup(TeamData?.Groups);
            UnitAttr.RefreshGroup(Groups);
        }

        /// <summary>Home guard units keep only their config values: no outer source applies.</summary>
        protected void DoRefreshHomeGuard()
        {
            // Unlike DoRefresh, no hook, dress or team group is applied, so only the config values
            // and whatever is already in the unit's groups reach the attributes.
            UnitConfig cfg = RefData;
            UnitAttr = UnitAttr ?? new CharacterAttr(cfg);
            UnitAttr.RefreshData(cfg);
            RefreshConfigAttr(cfg);
            UnitAttr.RefreshGroup(Groups);
        }

        /// <summary>
        /// The unit's own group (AttributeType.Unit): config values, the growing ones scaled by
        /// quality and level as the hero data does.
        /// </summary>
        protected void RefreshConfigAttr(UnitConfig cfg)
        {
            // Only Hp, Atn, Int, Def, Res, HitValue and DodgeValue go through the quality and
            // level scaling; the rest are taken raw from the row.
            Groups.Refresh(AttributeType.Unit, group =>
            {
                group.SetAttr("Hp", GetConfigAttr(cfg, "Hp"));
                group.SetAttr("Atn", GetConfigAttr(cfg, "Atn"));
                group.SetAttr("Int", GetConfigAttr(cfg, "Int"));
                group.SetAttr("Def", GetConfigAttr(cfg, "Def"));
                group.SetAttr("Res", GetConfigAttr(cfg, "Res"));
                group.SetAttr("HitValue", GetConfigAttr(cfg, "HitValue"));
                group.SetAttr("DodgeValue", GetConfigAttr(cfg, "DodgeValue"));
                group.SetAttr("Speed", cfg.Speed);
                group.SetAttr("AtkSpeed", cfg.AtkSpeed);
                // Config Crit is a percent: 15 in the row becomes 0.15.
                group.SetAttr("Crit", Fix64.New(cfg.Crit / 100f));
                // Close-range units reach past their own body: AtkArea 1 with BodyWidth 0.5 gives
                // 1.5; ranged units keep the row's area.
                group.SetAttr("AtkArea", cfg.AtkArea + (cfg.IsClose ? cfg.BodyWidth : Fix64.zero));
                group.SetAttr("AtkCount", cfg.AtkCount);
                group.SetAttr("AtkWave", cfg.AtkWave);
                group.SetAttr("SputArea", cfg.SputArea);
                group.SetAttr("SputDamage", cfg.SputDamage);
                group.SetAttr("HitSputArea", cfg.HitSputArea);
                group.SetAttr("HitSputDamage", cfg.HitSputDamage);
                group.SetAttr("Block", cfg.Block);
                group.SetAttr("BreakBlock", cfg.BreakBlock);
            });
        }

        private Fix64 GetConfigAttr(UnitConfig cfg, string type)
        {
            UnitHelper helper = SingleComponent<UnitHelper>.Instance;
            // A zero quality factor (no quality row for this type) is treated as one, so a missing
            // row leaves the value unscaled instead of zeroing it.
            Fix64 qualityFactor = helper.GetQualityFactor(cfg.UnitType, cfg.Id, Quality, type);
            if (qualityFactor == Fix64.zero)
            {
                qualityFactor = Fix64.one;
            }
            // With no grow config row for this unit the grow value is zero.
            Fix64 growValue = UnitGrowConfigCategory.Instance.Get(cfg.GrowConfig)?.GetValue(type) ?? Fix64.zero;
            // The level factor uses the record's level and its level step.
            Fix64 levelGrowFactor = helper.GetGrowFactor(cfg.UnitType, Level, Cfg.LevelStep, type);
            // The helper combines the row's base value with the grow value and both factors into
            // the final attribute.
            return helper.GetConfigAttr(type, cfg.GetValue(type), growValue, qualityFactor, levelGrowFactor);
        }

        /// <summary>
        /// Empty hooks called in this order by DoRefresh; a subclass overrides the ones its sources
        /// need, using the protected helpers below.
        /// </summary>
        protected virtual void OnRefreshUnitEquipsAttr() { }
        protected virtual void OnRefreshHolyItemAttrAndSkill() { }
        protected virtual void OnRefreshHolyVaultSkill() { }
        protected virtual void OnRefreshThroneAttrAndSkill() { }
        protected virtual void OnRefreshZodiacAttrAndSkill() { }
        protected virtual void OnRefreshCollectionSkill() { }
        protected virtual void OnRefreshDressAttr() { }
        protected virtual void OnRefreshUnitEmblemAttrAndSkill() { }
        protected virtual void OnRefreshDroneSkill() { }
        protected virtual void OnRefreshHeroSpiritSkill() { }

        /// <summary>
        /// No throne at this level; subclasses that carry one return it.
        /// </summary>
        public virtual ThroneEns GetThrone()
        {
            return null;
        }

        /// <summary>
        /// Base version uses the config model at the unit's level; virtual so a subclass can apply
        /// a dress instead.
        /// </summary>
        public virtual void RefreshDress()
        {
            DisplayCfg.RefreshConfigModel(Level, RefData.Model);
        }

        public void RefreshConfigModel()
        {
            // Always the config model, whatever RefreshDress does in a subclass.
            DisplayCfg.RefreshConfigModel(Level, RefData.Model);
        }

        public void RefreshModel()
        {
            // Goes through the virtual RefreshDress, so a subclass's dress logic applies.
            RefreshDress();
        }

        /// <summary>Re-reads the unit's groups after values were written into them directly.</summary>
        public void RefreshDynamic()
        {
            // Does not rebuild the config values or run the hooks, only re-reads the unit's
            // groups.
            UnitAttr.RefreshGroup(Groups);
        }

        protected void RefreshThroneAttr(Dictionary<string, Fix64> attrs)
        {
            // Written into the throne group of the unit's own groups.
            ExtTeamAttrHelper.RefreshThroneAttr(Groups, AttributeType.Throne, attrs);
        }

        /// <summary>Writes a set of dress bonuses as the unit's dress group.</summary>
        protected void RefreshDressAttrData(Dictionary<string, Fix64> attrs)
        {
            // The group is refreshed as a whole from the given dictionary.
            Groups.Refresh(AttrType.DressAttr, group =>
            {
                foreach (var kv in attrs)
                {
                    group.SetAttr(kv.Key, kv.Value);
                }
            });
        }

        /// <summary>
        /// Applies the values a battle config row gives this unit (e.g. "Hp", "Atn") as its special
        /// attributes, percents converted when isCheck; a zero in the row counts as unset unless
        /// isBuffZero.
        /// </summary>
        public void SetSpecialValue(DData data, bool isCheck = false, bool isBuffZero = false)
        {
            // Null data leaves the special attributes untouched.
            if (data == null)
            {
                return;
            }
            foreach (string key in data.Keys)
            {
                // For example {Hp: 500, Atn: 0} sets only Hp, unless isBuffZero, which also writes
                // Atn as 0.
                if (!isBuffZero && data.QueryFix64(key) == Fix64.zero)
                {
                    continue;
                }
                BattleData.SetSpecialAttr(key, data, false, isCheck);
            }
        }

        /// <summary>Pins the battle attributes to their current values (the special group).</summary>
        public void FixedBattleAttr()
        {
            // Reads the attributes as they stand, so it must follow a refresh; only these five are
            // pinned.
            foreach (string key in new[] { "Hp", "Atn", "Int", "Def", "Res" })
            {
                BattleData.SetSpecialAttr(key, UnitAttr.Get(key));
            }
        }

        /// <summary>Adds a behaviour (by key) to the unit's battle data.</summary>
        public void RefreshBehave(string key, bool isAdd)
        {
            // With isAdd false the battle data is left as it is.
            if (isAdd)
            {
                BattleData.UpdateBehave(key);
            }
        }

        /// <summary>Gives the unit a skill by its full id (level folded in); isReset sets its count to one instead of adding one.</summary>
        public void AddSkill(int skillId, bool isReset = false)
        {
            // Goes into the skill list of the battle data, unlike the behaviour skills below,
            // which are added by key.
            BattleData.UpdateSkills(skillId, 1, isReset);
        }

        /// <summary>Drone skill of the team's drone at its star level.</summary>
        protected void RefreshDroneSkill(int droneId, int level)
        {
            // No row, or a skill id of zero, adds nothing.
            var cfg = DroneStarConfigCategory.Instance.GetConfig(droneId, level);
            if (cfg != null && cfg.Skill > 0)
            {
                AddSkill(cfg.Skill);
            }
        }

        /// <summary>A collection skill at its level.</summary>
        protected void RefreshCollectionSkill(int skillId, int level)
        {
            // The level is folded into the id before the skill is added.
            AddSkill(SkillHelper.GetSkillId(skillId, level));
        }

        /// <summary>Adds a skill, by id with its level folded in, as a behaviour by its skill key.</summary>
        private void RefreshBehaveSkill(int skillId, int level)
        {
            // A skill id of zero or less means no skill; otherwise the folded id is turned into
            // its skill key and added as a behaviour.
            if (skillId > 0)
            {
                RefreshBehave(UnitSkillConfigCategory.Instance.GetSkillKey(SkillHelper.GetSkillId(skillId, level)), true);
            }
        }

        /// <summary>An emblem slot's skill at its level.</summary>
        protected void RefreshEmbleBehaveSkill(int skillId, int level)
        {
            RefreshBehaveSkill(skillId, level);
        }

        /// <summary>The vault skill the team gives this unit (a skill id from the vault table).</summary>
        protected void RefreshHolyVaultBehaveSkill(int skillId)
        {
            // Vault skills always count as level 1.
            RefreshBehaveSkill(skillId, 1);
        }

        /// <summary>The throne's skill, at the skill level its quality and star give.</summary>
        protected void RefreshThroneBehaveSkill(int classId, int star)
        {
            // The skill id comes from the throne row and its level from the star row of its
            // quality; a missing row or a skill level of zero adds nothing.
            var cfg = ThroneConfigCategory.Instance.Get(classId);
            var starCfg = cfg == null ? null : ThroneStarConfigCategory.Instance.GetConfig(cfg.Quality, star);
            if (starCfg != null && starCfg.SkillLv > 0)
            {
                RefreshBehaveSkill(cfg.Skill, starCfg.SkillLv);
            }
        }

        /// <summary>The skill of a zodiac at the team's level for it.</summary>
        protected void RefreshZodiacBehaveSkill(int zodiacId, int level)
        {
            // The zodiac's group and the team's level pick the attribute row; its skill is already
            // a behaviour key, so it goes straight to RefreshBehave.
            var cfg = ZodiacConfigCategory.Instance.Get(zodiacId);
            var attrCfg = cfg == null ? null : ZodiacAttrConfigCategory.Instance.GetConfig(cfg.Group, level);
            if (!string.IsNullOrEmpty(attrCfg?.Skill))
            {
                RefreshBehave(attrCfg.Skill, true);
            }
        }

        /// <summary>The holy item's skill: the one of its level or the nearest lower level.</summary>
        protected void RefreshHolyItemBehaveSkill(int level)
        {
            // Looked up by this unit's config id.
            string key = HolyItemConfigCategory.Instance.GetSkillForLevel(UnitId, level);
            if (!string.IsNullOrEmpty(key))
            {
                RefreshBehave(key, true);
            }
        }

        /// <summary>Holy item attributes of its level (group 112), zero or unnamed entries skipped.</summary>
        protected void RefreshHolyItemAttr(int level)
        {
            // Cleared first so a rerun at another level replaces the old values instead of adding
            // to them; Item1 holds the names and Item2 the values at the same index.
            Groups.Clear(AttributeType.HolyItem);
            var attrs = HolyItemConfigCategory.Instance.GetAllAttrForLevel(UnitId, level);
            if (attrs.Item1 == null)
            {
                return;
            }
            for (int i = 0; i < attrs.Item1.Length; i++)
            {
                if (string.IsNullOrEmpty(attrs.Item1[i]) || attrs.Item2[i] == 0)
                {
                    continue;
                }
                Groups.GetGroup(AttributeType.HolyItem, true).AddAttr(attrs.Item1[i], Fix64.New(attrs.Item2[i]));
            }
        }

        /// <summary>Holy core attributes of its level (group 117).</summary>
        protected void RefreshHolyItemCoreAttr(int level)
        {
            // Cleared first like the holy item group; an unknown level leaves the group empty.
            Groups.Clear(AttributeType.HolyCore);
            HolyItemResonanceLvConfig cfg = HolyItemResonanceLvConfigCategory.Instance.Get(level);
            if (cfg == null)
            {
                return;
            }
            foreach (var kv in cfg.GetAttrs())
            {
                Groups.GetGroup(AttributeType.HolyCore, true).AddAttr(kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// Adds an emblem's three attributes, each scaled by (1 + its attr roll) / 100, and its
        /// skill cooldown cut, to the emblem group (116).
        /// </summary>
        protected void RefreshEmblemAttr(EmblemEns emblem)
        {
            // A null emblem adds nothing.
            if (emblem == null)
            {
                return;
            }
            var cfg = emblem.GetConfig();
            AttrGroup group = Groups.GetGroup(AttributeType.Emblem, true);
            // Values are added, not set: for AttrValue1 200 and an attr roll of 4, 200 × 5 / 100
            // adds 10.
            group.AddAttr(cfg.Attr1, cfg.AttrValue1 * (1 + emblem.Attr) / Fix64.hundred);
            group.AddAttr(cfg.Attr2, cfg.AttrValue2 * (1 + emblem.Attr) / Fix64.hundred);
            group.AddAttr(cfg.Attr3, cfg.AttrValue3 * (1 + emblem.Attr) / Fix64.hundred);
            // A CD of 5 adds 0.05 SkillCD; zero or less adds none.
            if (emblem.CD > 0)
            {
                group.AddAttr("SkillCD", emblem.CD / Fix64.hundred);
            }
        }

        /// <summary>A worn equipment's attributes into the equip group (111); non-int values are stored in hundredths.</summary>
        protected void RefreshEquipAttr(HeroEquipEns equip)
        {
            RefreshEquipAttrs(EquipHelper.GetEquipAttrs(equip));
        }

        /// <summary>Customised equipment (id, level, star, awake, strengthen level) into the equip group.</summary>
        protected void RefreshCustomizeEquipAttr(int classId, int level, int star, int awake, int sLevel)
        {
            // A class id of zero or less means no item and adds nothing.
            if (classId > 0)
            {
                RefreshEquipAttrs(EquipHelper.GetEquipAttrs(classId, level, star, awake, sLevel));
            }
        }

        private void RefreshEquipAttrs(Dictionary<string, Fix64> attrs)
        {
            foreach (var kv in attrs)
            {
                // Attributes kept as whole numbers are added as they are; the rest are stored in
                // hundredths, so 250 becomes 2.5.
                bool isInt = SingleComponent<GlobalAttrHelper>.Instance.GetAttrIsInt(kv.Key);
                Groups.GetGroup(AttrType.UnitEquip, true).AddAttr(kv.Key, isInt ? kv.Value : kv.Value / Fix64.hundred);
            }
        }

        /// <summary>Set skills of the worn equipment: each set adds the skills whose piece counts are met.</summary>
        protected void RefreshEquipBehaveSkill(List<HeroEquipEns> equips)
        {
            // The config category counts the worn pieces of each set; the counts go to
            // RefreshEquipGroupSkills.
            RefreshEquipGroupSkills(EquipGroupSkillConfigCategory.Instance.GetEquipGroupSkills(equips));
        }

        /// <summary>
        /// Same as the overload above, for equipment given as saved records.
        /// </summary>
        protected void RefreshEquipBehaveSkill(List<DData> equips)
        {
            RefreshEquipGroupSkills(EquipGroupSkillConfigCategory.Instance.GetEquipGroupSkills(equips));
        }

        private void RefreshEquipGroupSkills(Dictionary<int, int> counts)
        {
            // Each set's two thresholds are checked on their own: with Need1 2 and Need2 4, four
            // pieces add both skills, three add only Skill1. Sets with no row are skipped, and set
            // skills are always level 1.
            foreach (var kv in counts)
            {
                var cfg = EquipGroupSkillConfigCategory.Instance.Get(kv.Key);
                if (cfg == null)
                {
                    continue;
                }
                if (cfg.Skill1 > 0 && kv.Value >= cfg.Need1)
                {
                    RefreshBehaveSkill(cfg.Skill1, 1);
                }
                if (cfg.Skill2 > 0 && kv.Value >= cfg.Need2)
                {
                    RefreshBehaveSkill(cfg.Skill2, 1);
                }
            }
        }

        /// <summary>A castle takes the model of the team's shape, when it has one.</summary>
        protected void RefreshShapeModel()
        {
            // Shape is zero without a team, and then the model is left as it is.
            if (Shape <= 0)
            {
                return;
            }
            var cfg = ShapesConfigCategory.Instance.Get(Shape);
            if (cfg != null)
            {
                DisplayCfg.RefreshConfigModel(cfg.Model);
            }
        }

        #endregion

        #region Record and config

        /// <summary>
        /// These read through the record, so they change as soon as Cfg does.
        /// </summary>
        public int UnitId => Cfg.UnitId;
        public long UnitIID { get => Cfg.IID; set => Cfg.IID = value; }
        public int Level => Cfg.Level;
        public int Quality => Cfg.Quality;
        public int Awaken => Cfg.Awaken;
        public UnitAI UnitAi
        {
            get => (UnitAI)Cfg.UnitAi;
            set => Cfg.UnitAi = (int)value;
        }
        /// <summary>
        /// Looked up from the config category on every access, not cached.
        /// </summary>
        public UnitConfig RefData => UnitConfigCategory.Instance.Get(UnitId);
        public UnitType UnitType => RefData.UnitType;
        public UnitRace Race => RefData.UnitRace;
        public UnitJob UnitJob => RefData.UnitJob;
        public UnitAttr Attr => RefData.UnitAttr;
        /// <summary>The element the unit's attacks carry.</summary>
        public int AtkAttr => (int)RefData.UnitAttr;
        public AtkType AtkType => RefData.AtkType;
        // A value set in battle (NPChangeAtkType) overrides the configured one.
        private int? m_UnitAtkType;
        /// <summary>
        /// Once set, the configured value is no longer read for this unit.
        /// </summary>
        public int UnitAtkType { get => m_UnitAtkType ?? RefData.UnitAtkType; set => m_UnitAtkType = value; }
        public bool IsClose => RefData.IsClose;
        public int[] FloorAI => RefData.FloorAI;
        private Fix3? m_ArrowOffset;
        /// <summary>
        /// Same override rule: a set offset hides the config's offset.
        /// </summary>
        public Fix3 ArrowOffset { get => m_ArrowOffset ?? FixHelper.Array2Vector(RefData.ArrowOffset); set => m_ArrowOffset = value; }
        public string ArrowPrefab;
        /// <summary>
        /// The display data's model when it has one, else the config's model.
        /// </summary>
        public string Model => DisplayCfg?.ConfigModel ?? RefData.Model;
        /// <summary>
        /// A model name that is not a number gives 0.
        /// </summary>
        public int ModelId => int.TryParse(RefData.Model, out var model) ? model : 0;
        public string CastleModel => RefData.Model;
        public int ConfigChild => RefData.Child;
        public int Shape => TeamData?.Shape ?? 0;
        /// <summary>
        /// The first skill in the config row, or 0 when the row lists none.
        /// </summary>
        public int MainSkill => RefData.Skills != null && RefData.Skills.Length > 0 ? RefData.Skills[0] : 0;

        public bool IsHero => RefData.IsHero;
        public bool IsComponent => RefData.IsComponent;
        public bool IsCastle => UnitType == UnitType.Castle;
        public bool IsBattleCastle => RefData.IsCastle;
        public bool IsNormalCastle => IsCastle && !IsBattleCastle;
        public bool IsGuard => UnitType == UnitType.Guard;
        public bool IsArmor => UnitType == UnitType.Armor;
        public bool IsArmy => UnitType == UnitType.Army;
        public bool IsTurret => UnitType == UnitType.Turret;
        public bool IsAmplifier => UnitType == UnitType.Amplifier;
        public bool IsCharger => UnitType == UnitType.Charger;
        public bool IsSingle => UnitType == UnitType.Single;
        public bool IsMonster => UnitType == UnitType.Monster;
        public bool IsWall => Race == UnitRace.Wall;
        public bool IsCastleTarget => IsGuard || IsArmor;
        /// <summary>The castle and the parts fixed on it.</summary>
        public bool IsCastleUnit => IsCastle || IsArmy || IsTurret || IsArmor || IsAmplifier || IsSingle;
        /// <summary>
        /// Children made through OnCreateChild get ParentData set, so an army with a parent is a
        /// child army.
        /// </summary>
        public bool IsMainArmy => IsArmy && ParentData == null;
        public bool IsChildArmy => IsArmy && ParentData != null;
        public bool IsBoss => RefData.MonsterType == MonsterType.Boss;
        public bool IsCanMoveUnit => RefData.MoveType != MoveType.None;
        public bool CanAttack => RefData.AtkCount > 0;
        public bool ExistHp => RefData.Hp > 0;
        /// <summary>
        /// Decided by the slot the team gives this unit, not by the unit's type.
        /// </summary>
        public bool IsReinforcementsSlot => UnitSlotConfigCategory.Instance.IsReinforcements(Slot);
        public bool IsReinforcements => UnitType == UnitType.Reinforcements;
        public bool IsAttackComp => IsCastleUnit && CanAttack;
        public bool MathUnitType(UnitType type) => UnitType == type;

        public bool IsDomain => m_TeamData?.IsDomainData ?? false;
        /// <summary>
        /// Checked by the record's instance id; false without a team.
        /// </summary>
        public bool InTeam => TeamData?.HasUnit(UnitIID) ?? false;

        #endregion

        #region Place and camp

        public BattleCamp BattleCamp;
        public BattleCamp RealCamp;
        public BattleCamp EnemyCamp => BattleCamp == BattleCamp.Player ? BattleCamp.Enemy : BattleCamp.Player;
        public bool IsEnemy => BattleCamp == BattleCamp.Enemy;
        public bool IsEnemyNow => RealCamp == BattleCamp.Enemy;
        public bool IsRight;
        public bool IsRightNow;
        public int Direct;
        public int PriorityTeamNo;
        public string AnimKey;
        public string HitAnimKey;

        protected bool m_IsLand = true;
        protected bool m_IsAir;
        /// <summary>
        /// Setting IsLand also sets the air flag to its opposite; subclasses can set m_IsAir on its
        /// own, which is why IsRealLand checks both.
        /// </summary>
        public bool IsLand
        {
            get => m_IsLand;
            set { m_IsLand = value; m_IsAir = !value; }
        }
        public bool IsRealLand => m_IsLand && !m_IsAir;

        private int m_Site;
        /// <summary>1 land, 2 air; unset, the config's deploy site.</summary>
        public int Site
        {
            // A set site of zero or less falls back to the config row.
            get => m_Site > 0 ? m_Site : RefData.UnitSite;
            set => m_Site = value;
        }
        public SkillSite SkillSite => (SkillSite)RefData.AtkSite;

        /// <summary>
        /// Slot, floor and column are 0 without a team.
        /// </summary>
        public int Slot => TeamData?.GetSlot(this) ?? 0;
        public virtual int Floor => TeamData?.GetFloor(this) ?? 0;
        public virtual int Column => TeamData?.GetColumn(this) ?? 0;

        /// <summary>An attack site reaches this unit when it is All or the unit's own site.</summary>
        public bool MatchSite(SkillSite site)
        {
            // For example an air attack site (2) does not reach a land unit (site 1).
            return site == SkillSite.All || (int)site == Site;
        }

        /// <summary>A floor AI list, when there is one, names the castle floors this unit attacks; a unit on no floor (0, the field) is always matched.</summary>
        public bool MatchFloor(int floor)
        {
            int[] floors = FloorAI;
            // For example with FloorAI {1, 3}, floor 2 does not match, floor 3 does, and floor 0
            // always does.
            return floor <= 0 || floors == null || floors.Length == 0 || Array.IndexOf(floors, floor) >= 0;
        }

        #endregion

        #region Summon, parts and mutiny

        public bool IsSummon;
        public long MasterID;
        public int MasterSkill;
        public bool Invincible;
        /// <summary>
        /// Ability-based flags are read from the ability set on each access, so they follow buffs
        /// added or removed in battle.
        /// </summary>
        public bool SameMasterTarget => Ability.CheckAbility(AbilityTag.SameMasterTarget);
        public bool LockCurTarget => Ability.CheckAbility(AbilityTag.LockCurTarget);
        public bool CantRelive;
        public bool ResistHitBack => Ability.CheckAbility(AbilityTag.ResistHitBack);
        public bool RaceTeleport;
        public bool InterruptAttack;
        public Fix64 LifeTime;
        /// <summary>
        /// Any positive life time counts as a limited life.
        /// </summary>
        public bool ExistLiveTime => LifeTime > Fix64.zero;
        public bool IsInvincible => Invincible;
        public long LastAttackIID;
        public long MutinyID;
        public int MutinyNum => Ability.GetAbilityValue(AbilityTag.MutinyNum).int_value;
        public long MutinyDamage;
        public Action MutinyOverAction;
        public int TempCostHp;
        public int InAbnormalCount => Ability.GetAbilityValue(AbilityTag.InAbnormalCount).int_value;
        public UnitData ParentData;
        public int Num => RefData.Num;

        public void RefreshChildNum()
        {
        }

        public Fix3 GetChildPos(int index)
        {
            return Fix3.zero;
        }

        public int GetChildLevel(int index, int level)
        {
            return level;
        }

        public virtual UnitData CreateChild(int index)
        {
            return null;
        }

        /// <summary>
        /// Must run after the child's Awake, since it writes the child's record; the child gets a
        /// fresh instance id from the battle, this unit's child config id and a level from
        /// GetChildLevel, which here is the parent's own level, then is refreshed so its attributes
        /// follow the new record.
        /// </summary>
        protected void OnCreateChild(UnitData child, int index)
        {
            child.ParentData = this;
            child.Cfg.IID = BattleField.IDGenerater.Get();
            child.Cfg.UnitId = ConfigChild;
            child.Cfg.Level = GetChildLevel(index, Level);
            child.Refresh();
        }

        public string GetSyncSkin(List<string> skins)
        {
            return null;
        }

        public string GetConfigSkinName(string name)
        {
            return name;
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Read from the resolved attributes, so they need a refresh first.
        /// </summary>
        public int Hp => UnitAttr.GetInt("Hp");
        public int Atn => UnitAttr.GetInt("Atn");
        public int Int => UnitAttr.GetInt("Int");
        public int Def => UnitAttr.GetInt("Def");
        public int Res => UnitAttr.GetInt("Res");
        /// <summary>The attack the unit hits with: Atn for physical attackers, Int for magic ones (an int like Atn and Int).</summary>
        public int Attack => GetAttack(AtkType);
        /// <summary>
        /// Uses the base value of the attribute, unlike Attack, which reads the total; magic
        /// attackers use Int, the rest Atn.
        /// </summary>
        public Fix64 BaseAttack => AtkType == AtkType.Magic ? UnitAttr.GetBaseValue("Int") : UnitAttr.GetBaseValue("Atn");
        public Fix64 AtkSpeed => UnitAttr.Get("AtkSpeed");
        public Fix64 Speed => UnitAttr.Get("Speed");
        public Fix64 AtkArea => UnitAttr.Get("AtkArea");
        public int AtkCount => UnitAttr.GetInt("AtkCount");
        public int AtkWave => UnitAttr.GetInt("AtkWave");
        public Fix64 AtkWaveTime => RefData.WaveTime;
        public int Catapult => Ability.GetAbilityValue(AbilityTag.Catapult).int_value;
        public Fix64 SputArea => UnitAttr.Get("SputArea");
        public Fix64 SputDamage => UnitAttr.Get("SputDamage");
        public Fix64 HitSputArea => UnitAttr.Get("HitSputArea");
        public Fix64 HitSputDamage => UnitAttr.Get("HitSputDamage");
        public Fix64 Crit => UnitAttr.Get("Crit");
        public Fix64 CritResist => UnitAttr.Get("CritResist");
        public Fix64 CritDamage => UnitAttr.Get("CritDamage");
        public Fix64 CritedDamageDec => UnitAttr.Get("CritedDamageDec");
        public Fix64 LadderCritedDamageDec => UnitAttr.Get("LadderCritedDamageDec");
        public Fix64 HitValue => UnitAttr.Get("HitValue");
        public Fix64 DodgeValue => UnitAttr.Get("DodgeValue");
        public Fix64 Hit => UnitAttr.Get("Hit");
        public Fix64 Dodge => UnitAttr.Get("Dodge");
        public Fix64 Block => UnitAttr.Get("Block");
        public Fix64 BreakBlock => UnitAttr.Get("BreakBlock");
        public Fix64 Resilient => UnitAttr.Get("Resilient");
        public Fix64 LifeSteal => UnitAttr.Get("LifeSteal");
        public Fix64 Control => UnitAttr.Get("Control");
        public Fix64 SkillUp => UnitAttr.Get("SkillUp");
        public Fix64 SkillCD => UnitAttr.Get("SkillCD");
        public Fix64 SkillCDAdd => UnitAttr.Get("SkillCDAdd");
        public Fix64 SkillCDDec => UnitAttr.Get("SkillCDDec");
        public Fix64 SkillFixCD => UnitAttr.Get("SkillFixCD");
        public bool SkillCDZero => Ability.CheckAbility(AbilityTag.SkillCDZero);
        public Fix64 SkillRefreshCD => Ability.GetAbilityValue(AbilityTag.SkillRefreshCD);
        public Fix64 AtkRefreshCD => Ability.GetAbilityValue(AbilityTag.AtkRefreshCD);
        public Fix64 SkillDamage => UnitAttr.Get("SkillDamage");
        public Fix64 SkillDamageReduce => UnitAttr.Get("SkillDamageReduce");
        public Fix64 LordSkillDamage => UnitAttr.Get("LordSkillDamage");
        public Fix64 FinalSkillHurt => UnitAttr.Get("FinalSkillHurt");
        public Fix64 DamagePercent => UnitAttr.Get("Damage");
        public Fix64 DamageAppend => UnitAttr.Get("DamageAppend");
        public Fix64 DamageReduce => UnitAttr.Get("DamageReduce");
        public Fix64 DamageDec => UnitAttr.Get("DamageDec");
        public Fix64 AtkDamageReduce => UnitAttr.Get("AtkDamageReduce");
        public Fix64 NormalDamage => UnitAttr.Get("NormalDamage");
        public Fix64 NormalDamageDec => Ability.GetAbilityValue(AbilityTag.NormalDamageDec);
        public Fix64 FinalDamage => UnitAttr.Get("FinalDamage");
        public Fix64 AtnHurt => UnitAttr.Get("AtnHurt");
        public Fix64 IntHurt => UnitAttr.Get("IntHurt");
        public Fix64 AtnReduce => UnitAttr.Get("AtnReduce");
        public Fix64 IntReduce => UnitAttr.Get("IntReduce");
        public Fix64 RestrainDamage => UnitAttr.Get("RestrainDamage");
        public Fix64 BeRestrainDamageDec => UnitAttr.Get("BeRestrainDamageDec");
        public Fix64 SameTargetDamage => UnitAttr.Get("SameTargetDamage");
        public Fix64 BossDamage => UnitAttr.Get("BossDamage");
        public Fix64 BossDamageDec => UnitAttr.Get("BossDamageDec");
        public Fix64 MonsterDamageValue => UnitAttr.Get("MonsterDamageValue");
        public Fix64 MonsterDamageDec => UnitAttr.Get("MonsterDamageDec");
        public Fix64 ToMonsterDamage => UnitAttr.Get("ToMonsterDamage");
        public Fix64 PlayerDamage => UnitAttr.Get("PlayerDamage");
        public Fix64 PlayerDamageValue => UnitAttr.Get("PlayerDamageValue");
        public Fix64 PlayerDamageDec => UnitAttr.Get("PlayerDamageDec");
        public Fix64 LadderDamage => UnitAttr.Get("LadderDamage");
        public Fix64 LadderDamageValue => UnitAttr.Get("LadderDamageValue");
        public Fix64 CastlerDamage => UnitAttr.Get("CastlerDamage");
        public Fix64 TowerDamage => UnitAttr.Get("TowerDamage");
        public Fix64 AbyssTotemsDamage => UnitAttr.Get("AbyssTotemsDamage");
        public Fix64 LordDamageDec => UnitAttr.Get("LordDamageDec");
        public Fix64 AbnormalNumDamage => UnitAttr.Get("AbnormalNumDamage");
        public Fix64 KillLowMonster => Ability.GetAbilityValue(AbilityTag.KillLowMonster);
        public Fix64 MaxHurtHpPercent => UnitAttr.Get("MaxHurtHpPercent");
        public Fix64 MaxSkillHurtHpPercent => UnitAttr.Get("MaxSkillHurtHpPercent");
        public Fix64 CurePercent => UnitAttr.Get("Cure");
        public Fix64 CureDec => UnitAttr.Get("CureDec");
        public Fix64 CureTarget => UnitAttr.Get("CureTarget");
        public Fix64 CureTargetDec => UnitAttr.Get("CureTargetDec");
        public Fix64 ShieldPercent => UnitAttr.Get("ShieldPercent");
        public Fix64 ShieldDec => UnitAttr.Get("ShieldDec");
        public int ElectricReturnValue => Ability.GetAbilityValue(AbilityTag.ElectricReturnValue).int_value;
        public Fix64 SummonTime => UnitAttr.Get("SummonTime");
        public int SummonNum => UnitAttr.GetInt("SummonNum");
        public Fix64 SummonMultiple => UnitAttr.Get("SummonMultiple");
        public Fix64 SummonHumanMultiple => UnitAttr.Get("SummonHumanMultiple");
        public Fix64 SummonStrengthen => UnitAttr.Get("SummonStrengthen");
        /// <summary>
        /// The unit's power, as a hero's power on the role is made (HeroData.InitPower): each
        /// attribute its kind counts in AttrPowerConfig times its weight, Atk the attack of the
        /// unit's kind, Defend nothing; a hero (a guard or charger) counts the Hero rows. No
        /// attribute holds a power of its own.
        /// </summary>
        public int PowerValue
        {
            get
            {
                // Heroes use the Hero rows whatever their own type; with no rows for the type the
                // power is 0.
                var list = AttrPowerConfigCategory.Instance.GetAttrs(IsHero ? UnitType.Hero : RefData.UnitType);
                if (list == null) return 0;
                int power = 0;
                foreach (var (attr, weight) in list)
                {
                    if (attr == "Defend") continue;
                    // Each term is cut to an int before it is added: with weights Hp 1 and Atk 2,
                    // Hp 1000 and attack 300 give 1000 + 600 = 1600.
                    power += (weight * (attr == GlobalAttrDefine.Atk ? GetDouble(UnitAttribute.Atk) : UnitAttr.Get(attr))).int_value;
                }
                return power;
            }
        }
        /// <summary>
        /// False when the unit has no battle field.
        /// </summary>
        public bool InLadderBattle => BattleField?.BattleType == BattleType.Ladder;

        public Fix64 GetAttrValue(string attr) => UnitAttr.Get(attr);
        public Fix64 GetSummonExAttrValue(string attr) => UnitAttr.Get("Summon" + attr);
        /// <summary>
        /// The target's unit type picks which variant of the ability value is read.
        /// </summary>
        public Fix64 GetAbilityValue(SubUnit target, AbilityTag tag) => Ability.GetAbilityValue(tag, AttrType.GetEnumType(target.UnitType));
        public Fix64 GetExtAttrValue(CharacterAttr attr, string key, UnitData target) => attr.Get(key);

        /// <summary>The attribute named as the UnitAttribute value (Atk: the attack of the unit's kind).</summary>
        public Fix64 GetDouble(UnitAttribute attr)
        {
            // Atk goes through Attack, so it is Atn or Int by attack type; any other value is read
            // under its enum name as the attribute key.
            if (attr == UnitAttribute.Atk)
            {
                return Attack;
            }
            return UnitAttr.Get(attr.ToString());
        }

        public long GetLong(UnitAttribute attr) => (long)GetDouble(attr);

        /// <summary>With the unit's special (fixed) value added.</summary>
        public long GetTotalLong(UnitAttribute attr) => (long)(GetDouble(attr) + BattleData.GetSpecialAttr(attr.ToString()));

        /// <summary>
        /// Every attack type other than Magic uses Atn.
        /// </summary>
        public int GetAttack(AtkType type)
        {
            return type == AtkType.Magic ? Int : Atn;
        }

        public Fix64 GetDefend(AtkType type)
        {
            return type == AtkType.Magic ? UnitAttr.Get("Res") : UnitAttr.Get("Def");
        }

        /// <summary>
        /// Magic attacks read ResThrough, every other type DefThrough; the normal variant below
        /// reads one key whatever the type.
        /// </summary>
        public Fix64 GetDefendThrough(AtkType type) => UnitAttr.Get(type == AtkType.Magic ? "ResThrough" : "DefThrough");
        public Fix64 GetNormalDefendThrough(AtkType type) => UnitAttr.Get("DefendThrough");
        /// <summary>
        /// The key is the race's enum name followed by "Damage".
        /// </summary>
        public Fix64 GetRaceDamage(int race) => UnitAttr.Get((UnitRace)race + "Damage");
        /// <summary>
        /// Site 2 is air; any other site reads the land attribute.
        /// </summary>
        public Fix64 GetSiteDamage(int site) => UnitAttr.Get(site == 2 ? "ToAirDamage" : "ToLandDamage");
        public Fix64 GetSiteDamageValue(int site) => UnitAttr.Get(site == 2 ? "ToAirDamageValue" : "ToLandDamageValue");
        public Fix64 GetSiteHitValue(int site) => UnitAttr.Get(site == 2 ? "ToAirHitValue" : "ToLandHitValue");
        public Fix64 GetSiteDodgeValue(int site) => UnitAttr.Get(site == 2 ? "ToAirDodgeValue" : "ToLandDodgeValue");
        public Fix64 GetDodge(int job) => UnitAttr.Get((UnitJob)job + "Dodge");
        public Fix64 GetJobDamageDec(UnitData from) => UnitAttr.Get(from.UnitJob + "DamageDec");
        public Fix64 GetDamageByTarget(SubUnit target) => UnitAttr.Get(target.UnitType + "Damage");
        public Fix64 GetLowHpDamage(int hpPercent) => BattleData.GetLowHpDamage(hpPercent);
        public Fix64 GetHighHpDamage(int hpPercent) => BattleData.GetHighHpDamage(hpPercent);
        public Fix64 GetLowHpSelfDamage(int hpPercent) => BattleData.GetLowHpSelfDamage(hpPercent);
        public Fix64 GetHighHpSelfDamage(int hpPercent) => BattleData.GetHighHpSelfDamage(hpPercent);
        public Fix64 GetLowDistDamage(Fix64 dist) => BattleData.GetLowDistDamage(dist);
        public Fix64 GetHighDistDamage(Fix64 dist) => BattleData.GetHighDistDamage(dist);

        /// <summary>
        /// The composed values of one type (ComposeBattleAttrHelper.GetTypes) the unit holds.
        /// </summary>
        public Fix64 GetCustomBuffValue(SubUnit target, int type)
        {
            // Sums every composed value of the given type; with no list, or no entry of that type,
            // the result is zero.
            Fix64 value = Fix64.zero;
            List<ComposeBattleAttr> attrs = BattleData.ComposeBattleAttrs;
            if (attrs == null)
            {
                return value;
            }
            for (int i = 0; i < attrs.Count; i++)
            {
                if (attrs[i].Type == type)
                {
                    value += attrs[i].Value;
                }
            }
            return value;
        }

        /// <summary>Buff values the unit keeps by buff type; see BattleUnitData.</summary>
        public virtual Fix64 GetBuffValue(int type) => Fix64.zero;
        public virtual int GetBuffIntValue(int type) => 0;

        /// <summary>
        /// Counts per effect kind; adding and removing an effect move the count by one.
        /// </summary>
        private readonly Dictionary<EffectType, int> m_EffectTypes = new Dictionary<EffectType, int>();

        /// <summary>Counts the effects of each kind (attribute up, down...) on the unit.</summary>
        public void SetEffectType(EffectType type, bool isAdd)
        {
            // An absent kind reads as 0, so the first add stores 1.
            m_EffectTypes.TryGetValue(type, out int count);
            m_EffectTypes[type] = count + (isAdd ? 1 : -1);
        }

        public void PrintFeatureLog(DData featureData, UnitSkillConfig config, FeatureTarget featureTarget)
        {
            // Only logs when battle logging is on; the line is tagged with whether the unit is on
            // the enemy side.
            if (GlobalConstant.PrintBattleLog)
            {
                BattleField.BattleInfo.AddLog($"[{UnitId}] {config.Id} {featureTarget} -> {featureData}", IsEnemy);
            }
        }

        #endregion
    }
}
