/*
 * Runs a trial battle that carries hero state between fights. On entry it applies the remains
 * bonuses listed in the player's team data and the enemy level's percentage boosts. Loading
 * restores HP for guard and charger slots from saved per-unit data, and battle start restores
 * skill and holy-item cooldown progress the same way. At the end, or when exporting,
 * RefreshBaattleData snapshots each hero's HP, skill and holy percentages into PlayerData, keyed
 * by unit IID, and EnemyData, keyed by slot. It uses the same HpP/SkillP/HolyP names that loading
 * reads.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class TrialBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.Trial;
        public TrialEventType TrialType;
        public int NodeId;
        public override TeamType TeamType => TeamType.PVE_ELITE_CHALLENGE;

        public override bool BeforeBattleResult => true;

        public DData PlayerData;
        public DData EnemyData;

        public override bool PreJumpBeforeFight => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Clearing the snapshots here lets a reused instance build fresh ones, because
            // RefreshBaattleData skips its work while PlayerData is set.
            PlayerData = null;
            EnemyData = null;
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            // Each id in "Remains" is a remains config applied through RefreshAttr. A null list
            // applies none.
            var ids = PlayerTeam.Data.QueryData("team").QueryIntList("Remains");
            if (ids != null)
                foreach (var id in ids)
                    RefreshAttr(id);
            RefreshEnemyAttr();
            FillLogDb.SetInt("nodeId", NodeId);
            FillLogDb.SetInt("eventType", (int) TrialType);
            // The limit is set after base.OnEnterBattle so the base value does not replace it.
            BattleTime = 180;
        }

        public override void FillData(DData data)
        {
            NodeId = data.QueryInt("nodeId");
            TrialType = (TrialEventType) data.QueryInt("eventType");
        }

        /// <summary>
        /// Applies one remains bonus, chosen by its config type. Type 1 adds each listed attribute
        /// at its own config value. Type 2 scales by the saved win count, and type 3 scales by how
        /// many matching heroes are fielded. Types 4 and 5 invoke the buff on the player or the
        /// enemy team, and type 6 updates the castle's behaviour. An unknown id or type does
        /// nothing.
        /// </summary>
        private void RefreshAttr(int configId)
        {
            var cfg = TrialRemainsConfigCategory.Instance.Get(configId);
            if (cfg == null)
                return;
            switch (cfg.Type)
            {
                case 1:
                    RefreshTeamAttr(BattleCamp.Player, cfg);
                    break;
                case 2:
                {
                    var data = PlayerTeam.Data.QueryData("team").QueryData("RemainsWin").QueryData(configId.ToString());
                    if (data != null && data.Count > 0)
                    {
                        var value = data.QueryInt("v");
                        if (value > 0)
                        {
                            // The saved count is capped at AttrValue[1], and AttrValue[0] is the
                            // bonus per count. For example, with AttrValue {5, 10} and a saved "v"
                            // of 14, the count is capped to 10, giving 50 for every listed
                            // attribute.
                            if (value > cfg.AttrValue[1])
                                value = cfg.AttrValue[1];

                            var v = cfg.AttrValue[0] * value;
                            RefreshTeamAttr(BattleCamp.Player, cfg, v);
                        }
                    }
                }
                    break;
                case 3:
                {
                    // Counts heroes whose race appears in cfg.Race. The break stops a hero from
                    // being counted twice. For example, three matching heroes triple each
                    // attribute's config value.
                    var num = 0;
                    var units = PlayerTeam.GetUnitDatas();
                    for (var i = 0; i < units.Count; i++)
                    {
                        var unit = units[i];
                        if (unit.IsHero)
                        {
                            for (var j = 0; j < cfg.Race.Length; j++)
                            {
                                if ((int) unit.RefData.UnitRace == cfg.Race[j])
                                {
                                    num++;
                                    break;
                                }
                            }
                        }
                    }

                    if (num > 0)
                        RefreshTeamAttr(BattleCamp.Player, cfg, multiple: num);
                }
                    break;
                case 4:
                    SingleComponent<BuffHelper>.Instance.InvokeTrial(cfg, cfg.Buff, PlayerTeam.BattleData);
                    break;
                case 5:
                    SingleComponent<BuffHelper>.Instance.InvokeTrial(cfg, cfg.Buff, EnemyTeam.BattleData);
                    break;
                case 6:
                    PlayerTeam.Castle.BattleData.UpdateBehave(cfg.Behave);
                    break;
            }
        }

        /// <summary>
        /// Adds each attribute in config.Attr to every non-null team in the camp, multiplied by
        /// multiple. A value equal to the Fix64 default means each attribute uses its own
        /// AttrValue[j]. Any other value is applied to all attributes alike.
        /// </summary>
        private void RefreshTeamAttr(BattleCamp battleCamp, TrialRemainsConfig config, Fix64 value = new Fix64(),
            int multiple = 1)
        {
            var isConfig = value == default(Fix64);
            var list = GetCampTeams(battleCamp);
            if (list != null)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    var battle = list[i];
                    if (battle != null)
                    {
                        for (var j = 0; j < config.Attr.Length; j++)
                        {
                            Fix64 v = isConfig ? config.AttrValue[j] : value;
                            SingleComponent<GlobalAttrHelper>.Instance.Invoke(battle.BattleData, config.Attr[j], v * multiple, 35);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Boosts every enemy team by the HP, attack, intelligence, defence and resistance
        /// percentages of the trial level whose id is stored in the enemy team data. An unknown
        /// level id adds nothing.
        /// </summary>
        private void RefreshEnemyAttr()
        {
            var id = EnemyTeam.Data.QueryData("team").QueryInt("ConfigId");
            var cfg = TrialLevelConfigCategory.Instance.Get(id);
            if (cfg == null)
                return;

            var list = GetCampTeams(BattleCamp.Enemy);
            if (list != null)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    var battle = list[i];
                    if (battle != null)
                    {
                        SingleComponent<GlobalAttrHelper>.Instance.Invoke(battle.BattleData, "HpPercent", cfg.HpPercent, 37);
                        SingleComponent<GlobalAttrHelper>.Instance.Invoke(battle.BattleData, "AtnPercent",
                            cfg.AtnPercent, 37);
                        SingleComponent<GlobalAttrHelper>.Instance.Invoke(battle.BattleData, "IntPercent",
                            cfg.IntPercent, 37);
                        SingleComponent<GlobalAttrHelper>.Instance.Invoke(battle.BattleData, "DefPercent",
                            cfg.DefPercent, 37);
                        SingleComponent<GlobalAttrHelper>.Instance.Invoke(battle.BattleData, "ResPercent",
                            cfg.ResPercent, 37);
                    }
                }
            }
        }

        protected override void OnLoad()
        {
            LoadLevel().Coroutine();
        }

        /// <summary>
        /// Restores saved HP once PreloadBattle succeeds. If it fails, the method returns before
        /// RefreshLoadState.
        /// </summary>
        private async ETTask LoadLevel()
        {
            if (!await BattleInfo.PreloadBattle(false))
                return;

            // Only the guard and charger robot slots are restored, for both sides.
            var ids = new List<int>();
            foreach (var slot in GlobalConstant.GuardRoboteSlot)
                ids.Add(slot);
            foreach (var slot in GlobalConstant.ChargerRoboteSlot)
                ids.Add(slot);
            
            var pdata = PlayerTeam.Data.QueryData("team").QueryData("TrialData");
            foreach (var slot in ids)
            {
                var unit = PlayerTeam.GetUnitBySlot(slot);
                if (unit != null)
                {
                    // Player units are looked up in TrialData by their IID string.
                    var d = pdata.QueryData(unit.UnitIID.ToString());
                    unit.SubUnit?.LifeComponent.FixHpPercent(d.QueryInt("HpP"));
                }
            }

            var edatas = EnemyTeam.Data.QueryData("team").QueryDataList("SlotsData");
            foreach (var slot in ids)
            {
                var unit = EnemyTeam.GetUnitBySlot(slot);
                if (unit != null)
                {
                    // Enemy units are matched by the SlotId field of each SlotsData entry, and
                    // only the first match is used.
                    foreach (var edata in edatas)
                    {
                        if (edata.QueryInt("SlotId") == slot)
                        {
                            unit.SubUnit?.LifeComponent.FixHpPercent(edata.QueryInt("HpP"));
                            break;
                        }
                    }
                }
            }

            RefreshLoadState();
        }

        /// <summary>
        /// After the base start, resets each restored unit's main skill timer to the saved SkillP.
        /// The holy-item skill is reset only when the unit has a holy item level other than -1, a
        /// non-zero holy cool time, and a saved HolyP that is not -1. RefreshBaattleData writes -1
        /// for dead heroes and for heroes without a holy skill.
        /// </summary>
        public override void OnStartBattle()
        {
            base.OnStartBattle();
            var ids = new List<int>();
            foreach (var slot in GlobalConstant.GuardRoboteSlot)
                ids.Add(slot);
            foreach (var slot in GlobalConstant.ChargerRoboteSlot)
                ids.Add(slot);

            var pdata = PlayerTeam.Data.QueryData("team").QueryData("TrialData");
            foreach (var slot in ids)
            {
                var unit = PlayerTeam.GetUnitBySlot(slot);
                if (unit != null)
                {
                    var d = pdata.QueryData(unit.UnitIID.ToString());
                    unit.SubUnit?.SkillComponent.MainSkill.ResetTimePercent(d.QueryInt("SkillP"));
                    if (unit.TeamData.GetHolyItemLevel(unit.UnitId) != -1)
                    {
                        if ((unit.SubUnit?.SkillComponent?.GetHolyCoolTime().int_value ?? 0) != 0 && d.QueryInt("HolyP") != -1)
                            unit.SubUnit?.SkillComponent.HolyItemSkill.ResetTimePercent(d.QueryInt("HolyP"));
                    }
                }
            }
            
            var edatas = EnemyTeam.Data.QueryData("team").QueryDataList("SlotsData");
            foreach (var slot in ids)
            {
                var unit = EnemyTeam.GetUnitBySlot(slot);
                if (unit != null)
                {
                    foreach (var edata in edatas)
                    {
                        if (edata.QueryInt("SlotId") == slot)
                        {
                            unit.SubUnit?.SkillComponent.MainSkill.ResetTimePercent(edata.QueryInt("SkillP"));
                            if (unit.TeamData.GetHolyItemLevel(unit.UnitId) != -1)
                            {
                                if ((unit.SubUnit?.SkillComponent?.GetHolyCoolTime().int_value ?? 0) != 0 && edata.QueryInt("HolyP") != -1)
                                    unit.SubUnit?.SkillComponent.HolyItemSkill.ResetTimePercent(edata.QueryInt("HolyP"));
                            }
                            break;
                        }
                    }
                }
            }
        }

        #region Export

        /// <summary>
        /// Builds the snapshot on first export and attaches both halves to the base export.
        /// </summary>
        public override DData ExportQuickData(bool isFull = true)
        {
            var data = base.ExportQuickData(isFull);
            RefreshBaattleData();
            data.SetData("playerData", PlayerData);
            data.SetData("enemyData", EnemyData);
            return data;
        }

        #endregion

        /// <summary>
        /// Adopting the copied snapshots makes the later RefreshBaattleData calls keep them rather
        /// than rebuild.
        /// </summary>
        public override void CopyBattleResult(DData db)
        {
            base.CopyBattleResult(db);
            PlayerData = db.QueryData("playerData");
            EnemyData = db.QueryData("enemyData");
        }

        public override void OverBattle()
        {
            // Runs before base.OverBattle so the snapshot reflects the final state.
            RefreshBaattleData();
            base.OverBattle();
        }

        /// <summary>
        /// Builds PlayerData and EnemyData once. It returns at once if PlayerData already exists,
        /// whether from an earlier call or from CopyBattleResult. Each hero gets HpP as HpPercent ×
        /// 100, or 0 when dead. A dead hero keeps SkillP and HolyP at -1. A live one gets the main
        /// skill percent, or 0 if missing, and the holy percent, or -1 if missing.
        /// </summary>
        private void RefreshBaattleData()
        {
            if (PlayerData != null)
                return;
            PlayerData = new DData();
            EnemyData = new DData();
            foreach (var unit in PlayerTeam.GetUnitDatas())
            {
                if (unit.IsHero)
                {
                    var hp = unit.SubUnit.IsDie ? 0 : (unit.SubUnit.LifeComponent.HpPercent * 100).int_value;
                    var skillP = -1;
                    var holyP = -1;
                    // A hero whose scaled HP comes out as 0 is treated like a dead one and keeps
                    // -1 for both timers.
                    if (hp > 0)
                    {
                        skillP = unit.SubUnit?.SkillComponent?.MainSkill?.GetPercent() ?? 0;
                        holyP = unit.SubUnit?.SkillComponent?.HolyItemSkill?.GetPercent() ?? -1;
                    }
                    PlayerData.Add(unit.UnitIID.ToString(), new DData("HpP", hp, "SkillP", skillP, "HolyP", holyP));
                }
            }

            foreach (var unit in EnemyTeam.GetUnitDatas())
            {
                if (unit.IsHero)
                {
                    var hp = unit.SubUnit.IsDie ? 0 : (unit.SubUnit.LifeComponent.HpPercent * 100).int_value;
                    var skillP = -1;
                    var holyP = -1;
                    if (hp > 0)
                    {
                        skillP = unit.SubUnit?.SkillComponent?.MainSkill?.GetPercent() ?? 0;
                        holyP = unit.SubUnit?.SkillComponent?.HolyItemSkill?.GetPercent() ?? -1;
                    }
                    // Enemies are keyed by slot, not by IID, to match the SlotId lookup used when
                    // restoring.
                    EnemyData.Add(EnemyTeam.GetSlot(unit.UnitIID).ToString(), new DData("HpP", hp, "SkillP", skillP, "HolyP", holyP));
                }
            }
        }
    }
}
