using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// A shooter's weapon outside its normal attack: it builds arrows in the owner's look, flying
    /// from the shooter to the target, for BulletFactory.Shoot to launch.
    /// </summary>
    public class Weapon
    {
        public SubUnit Owner;
        public long DamageType;
        public BaseBattleField BattleField;

        /// <summary>
        /// The arrow carries the same parameters BulletFactory's normal shot writes; area,
        /// areaDamage and damage fill the keys of those names.
        /// </summary>
        public ArrowUnit CreateBullet(long unitId, bool playMuzzle, long targetId, int area, int areaDamage, Fix64 damage)
        {
            SubUnit unit = BattleField.GetUnit(unitId);
            SubUnit target = BattleField.GetUnit(targetId);
            Fix3 desPos = target.HitedPos;
            Fix3 fromPos = unit.Position + FixHelper.GetRealOffset(Owner.UnitData.ArrowOffset, unit.Forward);
            fromPos.z = desPos.z;
            var param = new DData
            {
                { "id",          unitId },
                { "damage",      damage },
                { "area",        (Fix64)area },
                { "areaDamage",  (Fix64)areaDamage },
                { "enemyId",     targetId },
                { "fromPos",     fromPos },
                { "desPos",      desPos },
                { "speed",       Owner.RefData.ArrowSpeed },
                { "arrowPrefab", Owner.UnitData.ArrowPrefab },
                { "damageType",  DamageType },
                { "moveType",    (int)Owner.RefData.MoveType },
            };
            ArrowUnit arrow = BattleComponent.Create<ArrowUnit>(BattleField);
            arrow.Awake(unit, param);
            return arrow;
        }
    }
}
