/*
 * Builds and maintains a pooled hero data object for one unit. Create takes an instance from the
 * pool, binds the unit, builds a CharacterAttr from the unit config, then runs Refresh and
 * InitPower in that order. Refresh rewrites the Unit attribute group from the unit config row,
 * seeds any attribute Attr does not yet hold, and then asks the unit to recompute its attributes.
 * RefreshGrowAttr later overwrites seven of those group values with values derived from quality
 * and level. RefreshData rebinds an existing instance to another unit and repeats Refresh without
 * hooking power again.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public static class HeroDataExtensions
    {
        public static HeroData Create(UnitEns unitEns, bool isPool = false)
        {
            // The same isPool flag is passed to the attribute Init and the data Init, so pooled
            // and unpooled instances are set up consistently.
            var self = Pool<HeroData>.Take(isPool);
            self.Unit = unitEns;
            self.Attr = new CharacterAttr(unitEns.Config());
            ((CharacterAttr)self.Attr).Init(isPool);
            self.Init(isPool);
            // Refresh must run before InitPower because it calls RefreshAtkType, which sets
            // AtnScore and IntScore; InitPower hands those two scores to the power calculation for
            // the Atk entry.
            self.Refresh();
            self.InitPower();
            return self;
        }

        public static void Refresh(this HeroData self)
        {
            self.RefreshAtkType();
            // Domain and unit id are copied onto Power on every refresh, so after RefreshData
            // binds a new unit, Power points at that unit.
            self.Power.Domain = self.Unit.Domain;
            self.Power.UnitIId = self.Unit.IID;

            var cfg = UnitConfigCategory.Instance.Get(self.Unit.UnitId);
            var isClose = self.Unit.Config().IsClose;

            self.Groups.Refresh(AttributeType.Unit, (group) =>
                {
                    self.SetEnsureGroupAttr(group, "Hp", cfg.Hp);
                    self.SetEnsureGroupAttr(group, "Atn", cfg.Atn);
                    self.SetEnsureGroupAttr(group, "Def", cfg.Def);
                    self.SetEnsureGroupAttr(group, "Int", cfg.Int);
                    self.SetEnsureGroupAttr(group, "Res", cfg.Res);
                    self.SetEnsureGroupAttr(group, "Speed", cfg.Speed);
                    self.SetEnsureGroupAttr(group, "AtkSpeed", cfg.AtkSpeed);
                    // Crit is configured as a percentage and divided as a float before conversion,
                    // so a config value of 15 is stored as 0.15.
                    self.SetEnsureGroupAttr(group, "Crit", Fix64.New(cfg.Crit / 100f));
                    // 近战职业通过模型宽度扩增，远程职业用配置值
                    self.SetEnsureGroupAttr(group, "AtkArea", cfg.AtkArea + (isClose ? self.Unit.Config().BodyWidth : Fix64.zero));
                    self.SetEnsureGroupAttr(group, "AtkCount", cfg.AtkCount);
                    self.SetEnsureGroupAttr(group, "AtkWave", cfg.AtkWave);
                    self.SetEnsureGroupAttr(group, "SputArea", cfg.SputArea);
                    self.SetEnsureGroupAttr(group, "SputDamage", cfg.SputDamage);
                    self.SetEnsureGroupAttr(group, "HitSputArea", cfg.HitSputArea);
                    self.SetEnsureGroupAttr(group, "HitSputDamage", cfg.HitSputDamage);
                    self.SetEnsureGroupAttr(group, "HitValue", cfg.HitValue);
                    self.SetEnsureGroupAttr(group, "DodgeValue", cfg.DodgeValue);
                    self.SetEnsureGroupAttr(group, "Block", cfg.Block);
                    self.SetEnsureGroupAttr(group, "BreakBlock", cfg.BreakBlock);
                    // From here on the attributes have no config column, so the Unit group entry
                    // for each is reset to zero on every refresh.
                    self.SetEnsureGroupAttr(group, "DamageReduce", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "AtnReduce", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "IntReduce", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "CritResist", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "CritDamage", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "Damage", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "ToAirDamage", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "ToLandDamage", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "BossDamage", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "LadderDamage", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "Cure", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "ShieldPercent", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "DefThrough", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "ResThrough", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "ToLandDamageReduce", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "ToAirDamageReduce", Fix64.zero);
                    self.SetEnsureGroupAttr(group, "BossDamageDec", Fix64.zero);
                });

            // Runs once, after the whole Unit group has been rewritten.
            self.Unit.RefreshUnitAttr();
        }

        public static void RefreshAtkType(this HeroData self)
        {
            var c = self.Unit.Config();
            // The same Atk power weight is used for both attack kinds; only the score that is
            // switched on receives it.
            var a = AttrPowerConfigCategory.Instance.GetAttrPower($"{GlobalAttrDefine.Atk}");
            // An AtkType other than Physics or Magic leaves both scores at their previous values.
            switch ((AtkType)c.AtkType)
            {
                case AtkType.Physics: self.AtnScore.Value = a; self.IntScore.Value = Fix64.zero; break;
                case AtkType.Magic: self.AtnScore.Value = Fix64.zero; self.IntScore.Value = a; break;
            }
        }

        public static void RefreshData(this HeroData self, UnitEns unitEns)
        {
            // The existing Attr and groups are reused. Power hooks made by InitPower at creation
            // are not rebuilt here.
            self.Unit = unitEns;
            ((CharacterAttr)self.Attr).RefreshData(unitEns.Config());
            self.Refresh();
        }

        public static void Clear(this HeroData self)
        {
            // Only the attribute groups are emptied; Unit, Attr and Power keep their references.
            self.Groups.ClearAll();
        }

        /// <summary>
        /// 刷新成长
        /// </summary>
        /// <param name="self"></param>
        public static void RefreshGrowAttr(this HeroData self)
        {
            // Only these seven attributes grow with quality and level; the rest keep the flat
            // config values written by Refresh.
            self.SetConfigAttr("Hp");
            self.SetConfigAttr("Atn");
            self.SetConfigAttr("Int");
            self.SetConfigAttr("Def");
            self.SetConfigAttr("Res");
            self.SetConfigAttr("HitValue");
            self.SetConfigAttr("DodgeValue");
        }

        private static void SetConfigAttr(this HeroData self, string type)
        {
            var value = self.GetConfigAttr(type);
            self.Groups.SetGroupValue(AttributeType.Unit, type, value, true);
        }

        private static Fix64 GetConfigAttr(this HeroData self, string type)
        {
            var unitCfg = UnitEnsExtension.Config(self.Unit);
            var growCfg = UnitGrowConfigCategory.Instance.Get(unitCfg.GrowConfig);
            var quality = 0;
            var level = 1;
            // A linked unit that the domain can resolve supplies both quality and level. If Link
            // is zero or the lookup returns null, the unit's own quality is used.
            var target = self.Unit.Link > 0 ? self.Unit.Domain.GetUnit(self.Unit.Link) : null;
            if (target != null)
            {
                quality = target.Quality;
                level = target.Level;
            }
            else
            {
                quality = self.Unit.Quality;
                // A resonating unit takes its level from the domain's resonance info instead of
                // its own level, but it keeps its own quality.
                if (self.Unit.Domain.IsResonate(self.Unit.IID))
                {
                    level = self.Unit.Domain.ResonanceInfo.UnitLevel;
                }
                else
                {
                    level = self.Unit.Level;
                }
            }
            var qualityFactor = SingleComponent<UnitHelper>.Instance.GetQualityFactor(unitCfg.UnitType, unitCfg.Id, quality, type);
            var initValue = unitCfg.GetValue(type);
            var growValue = growCfg.GetValue(type);
            // Growth also depends on the unit's LevelStep and on its unit type, so two units at
            // the same level can grow differently.
            var levelGrowFactor = SingleComponent<UnitHelper>.Instance.GetGrowFactor(unitCfg.UnitType, level, self.Unit.LevelStep, type);
            // A quality factor of zero from the helper is replaced by one before the final formula
            // is applied.
            if (qualityFactor == Fix64.zero) qualityFactor = Fix64.one;
            return SingleComponent<UnitHelper>.Instance.GetConfigAttr(type, initValue, growValue, qualityFactor, levelGrowFactor);
        }

        private static void SetEnsureGroupAttr(this HeroData self, AttrGroup group, string attr, Fix64 value)
        {
            // The group value is always written. Attr is touched only when CheckAttr reports that
            // it lacks the attribute. In that case it is seeded with the group's computed value,
            // and attributes it already holds are left unchanged here.
            group.SetAttr(attr, value);
            if (!self.Attr.CheckAttr(attr))
            {
                self.Attr.Refresh(attr, group.GetPValue(attr));
            }
        }

        /// <summary>
        /// Hooks each configured power attribute into the power calculation. A hero (a guard or
        /// charger) counts the Hero rows, as a fight unit does (UnitData.PowerValue). If the unit
        /// type has no entries, power is left untouched. Defend adds nothing. Atk feeds both Int and Atn
        /// with their scores, and RefreshAtkType has already zeroed one of those scores.
        /// </summary>
        private static void InitPower(this HeroData self)
        {
            var cfg = self.Unit.Config();
            var list = AttrPowerConfigCategory.Instance.GetAttrs(cfg.IsHero ? UnitType.Hero : cfg.UnitType);
            if (list == null || list.Count <= 0) return;
            foreach (var v in list)
            {
                BaseAttr baseAttr = null;
                switch (v.Item1)
                {
                    case "Defend":
                        break;
                    case GlobalAttrDefine.Atk:
                        self.Power.RefreshPower(self.Attr.GetBaseAttr(GlobalAttrDefine.Int), self.IntScore);
                        self.Power.RefreshPower(self.Attr.GetBaseAttr(GlobalAttrDefine.Atn), self.AtnScore);
                        break;
                    default:
                        // Entries other than Atk use the score that comes with the config row
                        // (Item2), not one of the hero's score fields.
                        baseAttr = self.Attr.GetBaseAttr(v.Item1);
                        self.Power.RefreshPower(baseAttr, v.Item2);
                        break;
                }
            }
        }
    }
}
