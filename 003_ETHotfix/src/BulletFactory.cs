/*
 * Builds and launches projectiles for battle units. ShootBullet and ShootBulletEx fill a parameter
 * bag from the shooter's unit data, and SkillShoot fills one from a skill's config and its release
 * entry. Both then create an ArrowUnit, awaken it with that bag, attach an ArrowPathComponent,
 * register it with the battle's unit component and start it toward the target. Shoot takes a
 * bullet that is already built and settles its hit on the frame timer rather than on a path.
 * GetShootTime and its two helpers turn a start point, an end point and a speed into a flight
 * time.
 */
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    public static class BulletFactory
    {
        /// <summary>
        /// Plain attack at full damage: forwards to ShootBulletEx with a damage percent of
        /// Fix64.one.
        /// </summary>
        public static bool ShootBullet(SubUnit unit, SubUnit target, bool playMuzzle = false)
        {
            return BulletFactory.ShootBulletEx(unit, target, playMuzzle, Fix64.one);
        }

        public static bool ShootBulletEx(SubUnit unit, SubUnit target, bool playMuzzle, Fix64 damagePercent)
        {
            // A null target fires nothing and returns false; every other path returns true.
            if (target == null) return false;
            Fix3 offset = Fix3.zero;
            // The configured arrow offset is adjusted for the shooter's Forward before it is added
            // to its position, so the launch point follows the way the unit faces.
            offset += FixHelper.GetRealOffset(unit.UnitData.ArrowOffset, unit.Forward);
            long desId = target.Id;
            Fix3 fromPos = unit.Position + offset;
            Fix3 desPos = target.HitedPos;
            // The start point takes the target's z, so start and end share one z value.
            fromPos.z = desPos.z;
            var param = Pool<DData>.Take();
            param.Add("id", unit.Id);
            param.Add("damage", damagePercent);
            param.Add("area", unit.UnitData.SputArea);
            param.Add("areaDamage", unit.UnitData.SputDamage);
            param.Add("enemyId", desId);
            param.Add("fromPos", fromPos);
            param.Add("desPos", desPos);
            param.Add("hitMagic", unit.UnitData.GetConfigSkinName(unit.RefData.HitMagic));
            param.Add("fallMagic", unit.UnitData.GetConfigSkinName(unit.RefData.FallMagic));
            param.Add("speed", unit.RefData.ArrowSpeed);
            param.Add("arrowPrefab", unit.UnitData.ArrowPrefab);
            // Plain shots carry damageType 0, while SkillShoot stores its release id in this same
            // slot.
            param.Add("damageType", 0L);
            param.Add("moveType", (int)unit.RefData.MoveType);
            param.Add("skillSite", unit.UnitData.SkillSite);
            param.Add("stayTime", unit.RefData.ArrowStayTime);
            param.Add("arrowAttr", unit.UnitData.AtkAttr);
            param.Add("rangehitback", unit.RefData.RangeHitBack);
            // The arrow is awakened with the bag, given its path component and registered as in
            // flight, and only then does MoveTo start it.
            ArrowUnit arrow = BattleComponent.Create<ArrowUnit>(unit.BattleField);
            arrow.Awake(unit, param);
            ArrowPathComponent path = arrow.Logic.AddComponent<ArrowPathComponent>();
            arrow.BattleField.BattleUnit.AddArrow(arrow);
            path.MoveTo(unit, target);
            return true;
        }

        public static bool SkillShoot(SubUnit unit, SubUnit target, SkillData skillData, Fix64 extDamagePercent, long releaseID)
        {
            if (target == null) return false;
            long desId = target.Id;
            Fix3 desPos = target.HitedPos;
            Fix3 offset = Fix3.zero;
            // A MagicOffset with at least two entries replaces the unit's arrow offset; a shorter
            // one falls back to the arrow offset.
            if(skillData.Config.MagicOffset.Length > 1)
                offset += FixHelper.GetRealOffset(FixHelper.Array2Vector(skillData.Config.MagicOffset), unit.Forward);
            else
                offset += FixHelper.GetRealOffset(unit.UnitData.ArrowOffset, unit.Forward);
            long arrowReleaseId = releaseID;
            // && binds tighter than ||, so this reads NormalAtk OR (MainPassive AND UnitAtkType
            // 0). A MainPassive skill of a unit with UnitAtkType 1 keeps its releaseID.
            if (skillData.Config.SkillReleaseType == SkillReleaseType.NormalAtk 
                || skillData.Config.SkillReleaseType == SkillReleaseType.MainPassive && skillData.Unit.RefData.UnitAtkType == 0)
            {//远程不攻击英雄不计buff次数
                arrowReleaseId = 0L;
            }
            Fix3 fromPos = unit.Position + offset;
            fromPos.z = desPos.z;
            // ReleaseDamage is a percentage: 150 becomes 1.5, and an extDamagePercent of 0.5 then
            // gives 0.75.
            Fix64 dam = unit.BattleField.SkillRelease.Get(releaseID).QueryFix64("ReleaseDamage") / 100f;
            dam *= extDamagePercent;//击中比例
            // Adds one reference to the release entry for each arrow fired; the arrow carries
            // releaseID in its bag.
            unit.BattleField.SkillRelease.RefRetain(releaseID);
            var param = new DData
                    {
                        { "id",           unit.Id },
                        { "damage",       dam },
                        { "area",         skillData.Config.BackDamage == 0 ? skillData.Area : Fix64.zero },    // 0--法术溅射，非0--返弹溅射距离
                        { "areaDamage",   dam },
                        { "enemyId",      desId },
                        { "fromPos",      fromPos },
                        { "desPos",       desPos },
                        { "hitMagic",     skillData.Config.HitMagic },
                        { "fallMagic",    skillData.Config.EndMagic },
                        { "speed",        skillData.Config.ShootSpeed },
                        { "arrowPrefab",  skillData.Config.MagicPrefab },
                        { "damageType",   arrowReleaseId },
                        { "moveType",     skillData.Config.ShootType },
                        { "skillSite",    skillData.Config.SkillSite },
                        { "stayTime",      unit.RefData.ArrowStayTime },
                        { "arrowAttr",     skillData.Config.Attr },
                        { "rangehitback",  skillData.Config.RangeHitBack },
                        { "distDamage",    skillData.GetAttrValue(skillData.Config.DistDamage) },
                        { "distArea",      skillData.Config.DistArea },
                        { "releaseID",    releaseID },
                    };
            ArrowUnit arrow = BattleComponent.Create<ArrowUnit>(unit.BattleField);
            arrow.Awake(unit, param);
            ArrowPathComponent path = arrow.Logic.AddComponent<ArrowPathComponent>();
            arrow.BattleField.BattleUnit.AddArrow(arrow);//增加一个发射中弓箭
            path.MoveTo(unit, target);
            return true;
        }
        
        /// <summary>
        /// Launches a bullet a Weapon built: it is registered as a flying arrow and, after its flight
        /// time, hits its target for damage as the bullet's damage type and then for resDamage as a
        /// plain hit (the form chain lightning deals its resDamage in); a dead shooter deals
        /// nothing.
        /// </summary>
        public static void Shoot(ArrowUnit bullet, int damage, int resDamage)
        {
            BaseBattleField battleField = bullet.BattleField;
            long arrowId = bullet.Id;
            SubUnit owner = bullet.Owner;
            // ownerId is captured now so the callback can check that the owner object still has
            // the same Id when the delay ends.
            long ownerId = owner.Id;
            // The target is looked up once, at launch; enemyId, damageType, moveType, desPos and
            // speed are all read from the bullet's DBean.
            SubUnit target = battleField.GetUnit(bullet.DBean.QueryLong("enemyId"));
            long damageType = bullet.DBean.QueryLong("damageType");
            Fix64 time = GetShootTime((MoveType)bullet.DBean.QueryInt("moveType"), bullet.Position, bullet.DBean.QueryFix3("desPos"), bullet.DBean.QueryFix64("speed"));
            battleField.BattleUnit.AddArrow(bullet);
            // The arrow leaves the in-flight list when the delay fires, whether or not any damage
            // was dealt.
            battleField.FrameTimer.Delay(FixHelper.MicroSec(time), () =>
            {
                // Damage itself skips a target that died or cannot be selected.
                if (!owner.IsDie && owner.Id == ownerId && target != null)
                {
                    target.Damage(damage, false, ownerId, damageType);
                    target.Damage(resDamage, false, ownerId);
                }
                battleField.BattleUnit.RemoveArrow(arrowId);
            });
        }

        public static Fix64 GetShootTime(MoveType type, Fix3 startPos, Fix3 endPos, Fix64 speed)
        {
            // MoveType.Bias uses the arc estimate; every other move type uses the straight-line
            // time.
            Fix64 time = Fix64.zero;
            if (type == MoveType.Bias)
            {
                time = BulletFactory.ParabolaTime(startPos, endPos, speed);
            }
            else
            {
                time = BulletFactory.LineTime(startPos, endPos, speed);
            }
            return time;
        }

        public static Fix64 LineTime(Fix3 startPos, Fix3 endPos, Fix64 speed) 
        {
            // Fix3.Distance2 of the two points divided by speed: a Distance2 of 10 at speed 5
            // gives 2.
            return Fix3.Distance2(startPos, endPos) / speed;
        }

        public static Fix64 ParabolaTime(Fix3 startPos, Fix3 endPos, Fix64 speed)
        {
            // The arc is estimated through a Bezier control point: Distance2 from start to control
            // plus control to end, divided by speed.
            Vector3 control = BezierUtils.GetControlPoint(startPos.Vector3, endPos.Vector3, 5, 3);
            return (Fix3.Distance2(startPos, control) + Fix3.Distance2(control, endPos)) / speed;
        }
        
        public static async ETTask ChainLightning(string effect, Fix3 startPos, Fix3 endPos, BaseBattleField battleField, Fix64 percent, bool showDisplay, SubUnit bindUnit = null)
        {
            // Waits GlobalConstant.ChainLightningTime on the battle's frame timer, converted by
            // FixHelper.MicroSec, and then completes.
            Fix64 chaintime = GlobalConstant.ChainLightningTime;
            await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(chaintime));
        }
    }
}
