/*
 * Creates battle units in two stages. The first picks a concrete unit class from the UnitType and
 * awakens it with its data and position. The second attaches the logic components that type needs
 * and runs the unit's init, selection and update hooks. CreateSummon builds a summoned unit and
 * fires the master's Summon-triggered buffs instead.
 */
using ETModel;

namespace ETHotfix
{
    public static class UnitFactory
    {
        public static T Create<T>(BaseBattleField baseBattle, UnitData unitData, UnitType unitType, Fix3 worldPos) where T : SubUnit
        {
            // The unit takes its id from unitData.Id.
            return Create<T>(unitData.Id, baseBattle, unitData, unitType, worldPos);
        }

        private  static T Create<T>(long id, BaseBattleField baseBattle, UnitData unitData, UnitType unitType, Fix3 worldPos) where T : SubUnit
        {
            SubUnit unit = null;
            // Castle uses the base SubUnit and Guard uses GuardUnit. Monster, Charger and Summon
            // share ChargerUnit, while Army, Single and type values 21 to 23 use PartUnit.
            switch (unitType)
            {
                case UnitType.Castle:
                    {
                        unit = BattleComponent.CreateWithId<SubUnit>(baseBattle, id);
                        unit.Awake(unitData, worldPos);
                    }
                    break;
                case UnitType.Guard:
                    {
                        unit = BattleComponent.CreateWithId<GuardUnit>(baseBattle, id);
                        unit.Awake(unitData, worldPos);
                    }
                    break;
                case UnitType.Monster:
                case UnitType.Charger:
                case UnitType.Summon:
                    {
                        unit = BattleComponent.CreateWithId<ChargerUnit>(baseBattle, id);
                        unit.Awake(unitData, worldPos);
                    }
                    break;
                case UnitType.Army:
                case UnitType.Single:
                default:
                    {
                        // Example: a type value of 22 passes and becomes a PartUnit. A value of 30
                        // logs an error and leaves unit null, so the second stage returns
                        // default(T).
                        if (unitType != UnitType.Army && unitType != UnitType.Single && ((int)unitType < 21 || (int)unitType > 23))
                        {
                            Log.Error($"请添加指定类型{unitType}的Unit创建");
                            break;
                        }
                        unit = BattleComponent.CreateWithId<PartUnit>(baseBattle, id);
                        unit.Awake(unitData, worldPos);
                    }
                    break;
            }
            return Create<T>(unit, unitType);
        }

        public static T Create<T>(SubUnit unit, UnitType unitType) where T : SubUnit
        {
            if (unit == null) 
                return default(T);
            switch (unitType)
            {
                case UnitType.Castle:
                    {
                        unit.Logic.AddComponent<CastleComponent>().Init();
                    }
                    break;
                case UnitType.Charger:
                case UnitType.Summon:
                    {
                        // Chargers and summons whose UnitRace value is 998 or more get no attack,
                        // path or move components.
                        if ((int)unit.RefData.UnitRace < 998)
                        {
                            unit.Logic.AddComponent<AttackComponent>();//计时器的操作要在前端
                            unit.Logic.AddComponent<UnitPathComponent>();
                            unit.Logic.AddComponent<UnitMoveComponent>();
                        }
                    }
                    break;
                case UnitType.Guard:
                    {
                        unit.Logic.AddComponent<AttackComponent>();
                    }
                    break;
                case UnitType.Monster:
                    {
                        unit.Logic.AddComponent<AttackComponent>();
                        unit.Logic.AddComponent<UnitPathComponent>();
                        unit.Logic.AddComponent<UnitMoveComponent>();
                    }
                    break;
                case UnitType.Army:
                    {
                        unit.Logic.AddComponent<AttackComponent>();
                    }
                    break;
                case UnitType.Single:
                    break;
                default:
                    {
                        // Values 21 to 23 get an AttackComponent only when the unit can attack.
                        if ((int)unitType < 21 || (int)unitType > 23)
                        {
                            Log.Error($"请添加指定类型{unitType}的Unit创建");
                        }
                        else if (unit.UnitData.CanAttack)
                        {
                            unit.Logic.AddComponent<AttackComponent>();
                        }
                    }
                    break;
            }
            unit.OnInited();
            unit.ReleaseCanSelect();
            // BattleInfo is told about the unit only while the battlefield is not in battle;
            // OnBattleUpdate runs in both cases.
            if (!unit.BattleField.InBattle)
            {
                unit.BattleField.BattleInfo.OnUnitUpdate(unit);
            }
            unit.OnBattleUpdate();
            // The cast throws InvalidCastException if T does not match the class chosen for the
            // type, for example T = GuardUnit with UnitType.Army.
            return (T)unit;
        }
        public static SubUnit CreateSummon(UnitData unitData, Fix3 worldPos)
        {
            SubUnit unit = BattleComponent.CreateWithId<ChargerUnit>(unitData.BattleField, unitData.Id);
            unit.Awake(unitData, worldPos);
            // The unit is awakened before the master's Summon-trigger buffs are released onto it.
            // No type components are attached and OnInited is not called here.
            SingleComponent<BuffHelper>.Instance.ReleaseBuff(unit.BattleField, unit.UnitData.MasterID, unitData.Id, MethodTriggerType.Summon);
            return unit;
        }
    }

}
