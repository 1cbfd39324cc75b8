using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public partial class BuffHelper : SingleComponent<BuffHelper>
	{
        #region 特殊目标

        /// <summary>
        /// 召唤随机Boss
        /// </summary>
        private void SummonRandomBoss(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                var persent = buffData.Other.QueryInt("Hp", 0);
                var atkPersent = buffData.Other.QueryInt("Atk", 0);
                var guardianNeedCount = buffData.Other.QueryInt("Count", 0);
                int desHp = 0;
                int desAtk = 0;
                int guardianCount = 0;
                var battleUnit = buffData.BattleField.BattleUnit;
                var castle = buffData.Unit.Castle;
                var unitIds = battleUnit.GetUnitsByCamp(buffData.Unit.UnitData.RealCamp);
                unitIds.Foreach((site, units) =>
                {
                    if (unitIds != null && units.Length > 0)
                    {
                        for (int i = 0, iMax = units.Length; i < iMax; i++)
                        {
                            var u = buffData.BattleField.GetUnit(units[i]);
                            if (u != null && !u.IsDisposed && !u.IsDie && u.UnitData.IsHero && u.UnitData.UnitJob == UnitJob.Guardian)
                            {
                                guardianCount++;
                                desHp += u.MaxHp;
                                desAtk += u.UnitData.Attack;
                            }
                        }
                    }
                });

                if (guardianCount < guardianNeedCount)
                    return;

                var bossList = UnitConfigCategory.Instance.GetMonsters(MonsterType.Boss);
                var targetList = new List<int>();
                foreach (var b in bossList)
                {
                    UnitConfig u = UnitConfigCategory.Instance.Get(b);
                    if (u != null)
                    {
                        switch (u.UnitRace)
                        {
                            case UnitRace.AbyssTotems:
                                continue;
                            case UnitRace.Wall:
                                continue;
                            default:
                                if (!u.Other.QueryBoolean("CantSummoned", false))
                                {
                                    targetList.Add(b);
                                }
                                break;
                        }
                    }
                }

                var unitId = targetList[buffData.Unit.Random.Next(targetList.Count)];
                var unitConfig = UnitConfigCategory.Instance.Get(unitId);
                var targetData = buffData.BattleField.BattleUnit.CreateUnitData(buffData.Unit.TeamData, unitConfig.Id,
                    1);

                targetData.BattleData.SetSpecialAttr("Hp", (int)Fix64.New(desHp * persent / 100f));
                switch (targetData.AtkType)
                {
                    case AtkType.Physical:
                        targetData.BattleData.SetSpecialAttr("Atn", (int)Fix64.New(desAtk * atkPersent / 100f));
                        break;
                    case AtkType.Magic:
                        targetData.BattleData.SetSpecialAttr("Int", (int)Fix64.New(desAtk * atkPersent / 100f));
                        break;
                }

                var summonTarget = UnitFactory.CreateSummon(targetData, castle.Position);
                summonTarget.Logic.AddComponent<AttackComponent>();
                summonTarget.Logic.AddComponent<UnitPathComponent>();
                summonTarget.Logic.AddComponent<UnitMoveComponent>();
            }
        }

        #endregion

        #region 护盾进阶特性
        /// <summary>
        /// 添加充能护盾效果
        /// </summary>
        private void ChargerShield(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                if (buffData.Unit == null || buffData.Unit.IsDisposed || buffData.Unit.IsDie)
                {
                    return;
                }
                //添加充能护盾
                var buffConfig = Shield;
                buffConfig.Id = buffData.Config.Id;
                buffConfig.Value = buffData.Value * buffData.Unit.MaxHp / 100;
                var remainCapacity = buffData.Unit.UnitData.Shield.TotalRemainShield;
                AddBuff(buffConfig, buffData.Unit, buffData.Unit);
                if (buffData.SonBuffData != null)
                {
                    AddBuff(buffData.SonBuffData, buffData.Unit, buffData.Unit);
                }
            }
        }
        /// <summary>
        /// 检查充能护盾
        /// </summary>
        private void CheckChargerShield(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                if (buffData.Unit.UnitData.Shield.TotalRemainShield <= 1)
                {
                    var addBuffId = buffData.Other.QueryInt("Buff", 0);
                    var curUnit = buffData.Unit;
                    //添加最终效果
                    buffData.Unit.BuffComponent.RemoveBuff(buffData.SonBuffData.Id);
                    buffData.Unit.BuffComponent.RemoveBuff(buffData.Id);
                    AddBuff(addBuffId, curUnit, null);
                }
            }
        }
        #endregion

        #region 狙击系列
        /// <summary>
        /// 黄金炮台
        /// </summary>
        private void SkillCountShoot(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                var unitIds = buffData.BattleField.BattleUnit.GetUnitsByCamp(buffData.Unit.UnitData.RealCamp);
                var atkMax = 0;
                SubUnit target = null;
                unitIds.Foreach((site, unitIds) =>
                {
                    for (int i = 0, iMax = unitIds.Length; i < iMax; i++)
                    {
                        var unit = buffData.BattleField.GetUnit(unitIds[i]);
                        if (unit != null && unit.UnitData.Attack > atkMax)
                        {
                            target = unit;
                            atkMax = unit.UnitData.Attack;
                        }
                    }
                });

                if (target == null)
                {
                    return;
                }
                var addBuffId = buffData.Other.QueryInt("Buff", 0);
                AddBuff(addBuffId, target);
#if SERVER
                if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                {
                    Log.Info($"添加到：{SingleComponent<UnitHelper>.Instance.GetName(target.UnitId)}");
                }
#endif
            }
        }

        /// <summary>
        /// 复仇盾
        /// </summary>
        private void SkillCountShootEx(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {	//有层数反击
                var requireCount = buffData.Other.QueryInt("Count", 0);
                var ejection = buffData.Other.QueryInt("Ejection", 0);  //弹射目标数
                var resDamagePercen = buffData.Other.QueryInt("Damage", 0); //伤害百分比
                var resDamage = (int)(buffData.Unit.UnitData.Attack * resDamagePercen / 100f);
                var random = buffData.Unit.Random;
                var unitId = buffData.Unit.Id;

                if (buffData.RefCounter.RefCount >= requireCount)
                {
                    var battleUnit = buffData.BattleField.BattleUnit;
                    if (ShootEx(battleUnit, buffData.Unit))
                    {
                        buffData.RefCounter.Reset(0);
                    }
                }

                bool ShootEx(BattleUnitComponent battleUnit, SubUnit casterTarget)
                {
                    var targetIds = battleUnit.GetUnitsByCampExcept(casterTarget.UnitData.RealCamp);
                    var targetList = new List<long>(5);
                    targetIds.Foreach((site, unitIds) =>
                    {
                        for (int i = 0, iMax = unitIds.Length; i < iMax; i++)
                        {
                            var unit = buffData.BattleField.GetUnit(unitIds[i]);
                            if (unit != null)
                            {
                                targetList.Add(unitIds[i]);
                            }
                        }
                    });
                    if (targetList.Count == 0)
                    {
                        return false;
                    }
                    var weapon = (Weapon)WeaponFactory.Create(casterTarget, 1000);
                    weapon.BattleField = buffData.BattleField;
                    for (int i = 0; i < ejection; i++)
                    {
                        if (targetList.Count == 0)
                        {
                            break;
                        }
                        var index = random.Next(targetList.Count);
                        var targetId = targetList[index];
                        targetList.Remove(targetId);
                        var target = buffData.BattleField.GetUnit(targetId);
                        if (target == null)
                        {
                            continue;
                        }
                        var bullet = weapon.CreateBullet(unitId, false, targetId, 0, 0, default(Fix64));
                        target.Ref(buffData.BattleField.FrameRandom.Next(880, 1200));
                        var damage = buffData.Unit.GetDamage(targetId, Fix64.hundred, false, 1000, 0, 0);
                        BulletFactory.Shoot(bullet, damage, resDamage);
                    }
                    return true;
                }
            }
        }

        #endregion

        /// <summary>
        /// 内在无限力量（涅盘）
        /// </summary>
        private void FightTheDeath(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                var targetUnit = buffData.Unit;
                if (targetUnit == null || targetUnit.IsDisposed || targetUnit.IsDie)
                {
                    return;
                }

                //满血复活
                var lifeComp = targetUnit.LifeComponent;
                if (lifeComp != null)
                {
                    lifeComp.DoCure(buffData.Unit.MaxHp, buffData.FromUnit, "None", false, buffData.GetSkillKind());

                    //获得有效时间buff
                    var bossImmuneBuffId = buffData.Other.QueryInt("Buff", 0);
                    AddBuff(bossImmuneBuffId, buffData.Unit, null);
                }
            }
        }

        #region 技能加速器系列
        /// <summary>
        /// 立即冷却技能
        /// </summary>
        private void SkillCDReset(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                var unit = buffData.Unit;
                if (unit == null || unit.IsDisposed || unit.IsDie)
                {
                    return;
                }
                var skillComp = unit.SkillComponent;
                if (skillComp != null)
                {
                    var skill = skillComp.MainSkill;
                    skill?.ResetTime(skill.CoolTime);
                }
            }
        }

        /// <summary>
        /// 提升选取技能的一次性伤害
        /// </summary>
        private void OnceSkillUp(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                buffData.Unit.BuffComponent.RemoveBuff(buffData.SonBuffData.Id);
            }
        }

        /// <summary>
        /// 治疗量生成护盾
        /// </summary>
        private void CureGetShield(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                if (buffData.Unit == null || buffData.Unit.IsDisposed || buffData.Unit.IsDie)
                {
                    return;
                }
                int damageValue = (buffData.Unit.LifeComponent.LastCureHp * buffData.Value / Fix64.hundred).RawInt();
                UpdateShield(buffData, true, damageValue);
            }
        }


        /// <summary>
        /// 添加低血量额外伤害
        /// </summary>
        private void LowHpExtDamage(BuffData buffData, bool isAdd)
        {
            var onceCount = buffData.GetOnceCount(isAdd);
            var checkLine = buffData.Other.QueryFix64("LowHpLine");
            buffData.Unit.UnitData.BattleData.UpdateLowHpDamage(checkLine.RawInt(), buffData.Value / Fix64.hundred * onceCount);
        }

        /// <summary>
        /// 添加高血量额外伤害
        /// </summary>
        private void HighHpExtDamage(BuffData buffData, bool isAdd)
        {
            var onceCount = buffData.GetOnceCount(isAdd);
            var checkLine = buffData.Other.QueryFix64("LowHpLine");
            buffData.Unit.UnitData.BattleData.UpdateHighHpDamage(checkLine.RawInt(), buffData.Value / Fix64.hundred * onceCount);
        }

        /// <summary>
        /// 弓箭手伤害延迟释放：造成伤害的一定比例的伤害延迟释放
        /// </summary>
        private void ArcherDamageDelay(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                var unit = buffData.Unit;
                if (unit == null || unit.IsDisposed || unit.IsDie)
                {
                    return;
                }
                var unitDamage = buffData.Unit.LifeComponent.LastCostHp;
                var buffId = 1412;
                var addBuffData = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId));
                addBuffData.Value = unitDamage * buffData.Value / Fix64.hundred / addBuffData.LastTime;
                BuffHelper.Instance.AddBuff(addBuffData, buffData.Unit, buffData.Unit);
            }
        }

        /// <summary>
        /// 被同一个目标攻击，增加攻速
        /// </summary>
        private void SameTargerAtkSpeed(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                var unit = buffData.Unit;
                if (unit == null || unit.IsDisposed || unit.IsDie)
                {
                    return;
                }

                var targetIId = buffData.Unit.UnitData.LastAttackIID;
                if (targetIId > 0 && buffData.Unit.AtkComponent.TargetId == targetIId)
                {
                    var addBuffId = 1409;
                    var config = UnitBuffConfigCategory.Instance.Get(addBuffId);
                    var addBuffData = BuffData.Create(config);
                    addBuffData.Id = config.Id;
                    addBuffData.Value = buffData.Value;
                    BuffHelper.Instance.AddBuff(addBuffData, buffData.Unit, buffData.Unit);
                }
                else
                {
                    buffData.Unit.BuffComponent.RemoveBuff(1409);
                }
            }
        }

        #endregion

        #region 战术板系列

        //堡垒升级技能效果
        private void OnceCastleSkill(BuffData buffData, bool isAdd)
        {
            if (!isAdd) return;
            var castle = buffData.Unit?.Castle;
            if (castle == null || castle.IsDie)
            {
                return;
            }
            var tmpCounter = castle.UnitData.BattleData.OnceCastleSkill;
            if (tmpCounter == Fix64.zero)
            {
                buffData.LastIntValue = 0;
            }

            buffData.RefCounter.Reset(0);
            if (buffData.LastIntValue >= buffData.MaxCount)
            {
                return;
            }

            castle.UnitData.BattleData.OnceCastleSkill += buffData.Value / Fix64.hundred;
            buffData.LastIntValue++;
            buffData.BattleField.MsgManager.Publish("RefreshSingleBuff", buffData.Id);
            if (GlobalConstant.PrintBattleLog)
            {
                var battleField = buffData.BattleField;
                battleField.BattleInfo.AddLog($"[{buffData.LastIntValue}]堡垒技能伤害增加至 : {(tmpCounter * Fix64.hundred + buffData.Value).Format()}%", buffData.Unit.IsEnemy);
            }
        }

        /// <summary>
        /// 二重弹
        /// </summary>
        private void DoubleShoot(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.Unit != null && buffData.TargetUnit != null)
            {
                if (!CheckNeedBuff(buffData, buffData.TargetUnit))
                {
                    return;
                }

                BulletFactory.ShootBulletEx(buffData.Unit, buffData.TargetUnit, false, buffData.DamagePercent / 100f);
            }
        }

        /// <summary>
        /// 优先攻击某类型目标
        /// </summary>
        private void PriorityAtk(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null)
            {
                return;
            }
            //isHave: true表示优先攻击拥有指定buff的目标 false表示优先攻击没被添加指定buff的目标
            bool isHave = buffData.Config.Attr == 0;
            var targetNeed = buffData.Other.QueryInt("TargetNeedBuffType");
            if (targetNeed == 0)
            {
                Log.Error($"没有填写优先攻击目标必须带有的Buff类型: {buffData.Config.Id} - {buffData.Config.BuffType}");
                return;
            }
            buffData.BattleField.FightComponent.UpdateUnitCheck(buffData.Unit, isAdd, buffData.Id, targetId =>
            {
                var targetUnit = buffData.BattleField.GetUnit(targetId);
                if (targetUnit == null || targetUnit.IsDie || targetUnit.BuffComponent == null)
                {
                    return false;
                }
                var ret = targetUnit.BuffComponent.ExistBuffEx(targetNeed);
                return !isHave ? !ret : ret;
            });
        }

        /// <summary>
        /// 主动技能冷却降低
        /// </summary>
        private void DownMainCD(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }

            var mainSkill = buffData.Unit.SkillComponent?.MainSkill;
            if (mainSkill == null || mainSkill.IsRelease)
            {
                return;
            }

            var coolTime = mainSkill.CoolTime;
            Fix64 finalPerc;
            if (buffData.DamagePercent != Fix64.zero)
            {
                finalPerc = coolTime / 100 * buffData.DamagePercent;
            }
            else
            {
                finalPerc = buffData.Value;
            }
            if (finalPerc >= 0 && mainSkill.PassTime >= coolTime)
            {
                return;
            }

#if SERVER
            if (GlobalConstant.PrintBattleLog)
            {
                if (buffData.DamagePercent > 0)
                {
                    buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}减少主技能冷却： {coolTime.Format()} * {(buffData.DamagePercent / 100).Format()} = {finalPerc.Format()}", buffData.Unit.IsEnemy);
                }
                else
                {
                    buffData.BattleField.BattleInfo.AddLog(SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId) + "减少主技能冷却： " + finalPerc.Format(), buffData.Unit.IsEnemy);
                }
            }
#endif
            if (!mainSkill.IsRelease)
            {
                mainSkill.ResetTime(mainSkill.PassTime + finalPerc);
            }
        }

        /// <summary>
        /// 添加低距离额外伤害
        /// </summary>
        private void LowDistExtDamage(BuffData buffData, bool isAdd)
        {
            var onceCount = buffData.GetOnceCount(isAdd);
            var checkLine = buffData.Other.QueryFix64("LowHpLine");
            buffData.Unit.UnitData.BattleData.UpdateLowDistDamane(checkLine.RawInt(), buffData.Value / Fix64.hundred * onceCount);
        }

        /// <summary>
        /// 添加高距离额外伤害
        /// </summary>
        private void HighDistExtDamage(BuffData buffData, bool isAdd)
        {
            var onceCount = buffData.GetOnceCount(isAdd);
            var checkLine = buffData.Other.QueryFix64("LowHpLine");
            buffData.Unit.UnitData.BattleData.UpdateHighDistDamane(checkLine.RawInt(), buffData.Value / Fix64.hundred * onceCount);
        }

        private void ElementAtkEffect(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                var needCount = buffData.Other.QueryInt("Count", 0);
                if (buffData.RefCounter.RefCount <= needCount)
                {
                    return;
                }
                var disappearTime = buffData.Other.QueryInt("Time", 0);
                var addBuff = buffData.Other.QueryInt("Buff", 0);
                var newBuff = BuffData.Create(UnitBuffConfigCategory.Instance.Get(addBuff));
                newBuff.Value = buffData.Value;
                newBuff.MaxCount = 1;
                var tmpSonBuff = newBuff.SonBuffData;
                if (tmpSonBuff != null)
                {
                    var buffType = tmpSonBuff.Config.BuffType;
                    if (buffType == BuffType.LastFire || buffType == BuffType.Electrical)
                    {
                        tmpSonBuff.DamagePercent = buffData.Value;
                    }
                    tmpSonBuff.LastTime = disappearTime;
                }
                else
                {
                    newBuff.LastTime = disappearTime;
                }
                this.AddBuff(newBuff, buffData.Unit);
                buffData.RefCounter.Clear();
            }
        }

        /// <summary>
        /// 铠甲单位死亡Buff
        /// </summary>
        private void ArmorDieBuff(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                var addBuffId = buffData.Other.QueryInt("Buff");
                var buffConfig = UnitBuffConfigCategory.Instance.Get(addBuffId);
                var units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.FromUnit.UnitData.RealCamp, SkillSite.Hero, buffData.FromUnit);
                for (int i = 0; i < units.Length; i++)
                {
                    var targetUnit = buffData.BattleField.GetUnit(units[i]);
                    if (targetUnit != null && targetUnit.RefData.IsHero)
                    {
                        var tmpData = BuffData.Create(buffConfig);
                        tmpData.Value = buffData.Value;
#if SERVER
                        if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                        {
                            Log.Info($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(targetUnit.UnitId)}] ---{tmpData.Value}");
                        }
#endif
                        AddBuff(tmpData, targetUnit);
                    }
                }
                units.Dispose();
                units = null;
            }
        }

        #endregion

        #region 障碍物系列

        /// <summary>
        /// 毒液喷吐
        /// </summary>
        private void PoisonSpit(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }
            var fromUnit = buffData.FromUnit;
            int counter = 1;
            if (buffData.MaxCount > 1)
            {
                counter = UnityEngine.Mathf.Max(1, buffData.RefCounter.RefCount);
            }

            Fix64 finalDamage = buffData.Damage * counter;
            //击杀后释放技能
            var tmpUnit = buffData.Unit;
            var releaseSkill = buffData.Other.QueryFix64("KillSkill").RawInt();
            if (buffData.Unit.Damage(finalDamage.RawInt(), false, buffData.TargetUnit.Id, 50, 0) > 0 
                && tmpUnit.IsDie && releaseSkill > 0 && fromUnit != null && fromUnit.SkillComponent != null)
            {
                //杀死 释放确定技能
                fromUnit.SkillComponent.ReleaseSkill(releaseSkill, tmpUnit.Position);
            }
        }

        /// <summary>
        /// 雷暴
        /// </summary>
        private void Thunderous(BuffData buffData, bool isAdd)
        {
            if (!isAdd)
            {
                return;
            }
            if (buffData.TargetUnit == null || buffData.TargetUnit.BuffComponent == null)
            {
                return;
            }

            var markBuff = buffData.TargetUnit.BuffComponent.GetBuff(BuffType.ThunderousMark);
            if (markBuff == null)
            {
                return;
            }

            markBuff.AddCounter(0);
            if (markBuff.RefCounter.RefCount >= markBuff.MaxCount)
            {
                markBuff.Dispose();
            }
            buffData.BattleField.MsgManager.Publish("RefresThunderousMark", buffData.TargetUnit.Id, false);
        }

		#endregion

        #region 触发效果

        /// <summary>
        /// 获取目标
        /// </summary>
        public SubUnit GetTarget(BuffData buffData)
        {
            if (buffData == null || buffData.BattleField == null)
            {
                return null;
            }

            var customTargetId = buffData.Other.QueryLong("CustomTargetId");
            if (customTargetId != 0)
            {
                return buffData.BattleField.GetUnit(customTargetId, false);
            }

            var customTarget = buffData.Other.QueryInt("CustomTarget");
            if (customTarget < 0)  
            {
                return null;
            }

            switch (customTarget)
            {
                case 0:
                case 1: //buff所在者
                    return buffData.Unit;
                case 2: //buff目标
                    return buffData.TargetUnit;
                case 3: //buff来源
                    return buffData.FromUnit;
                case 4: //比如召唤物: 被召唤者
                    if (buffData.Unit == null || !buffData.Unit.IsSummon)
                    {
                        return null;
                    }
                    return buffData.BattleField.GetUnit(buffData.Unit.UnitData.MasterID);
            }
            return null;
        }

        /// <summary>
        /// 获取目标
        /// </summary>
        public LongArray GetTargetArray(BuffData buffData)
        {
            if (buffData == null || buffData.IsDisposed)
            {
                return null;
            }

            LongArray units = null;
            var customTarget = buffData.Other.QueryInt("CustomTarget");
            //比如召唤物 召唤的单位
            if (customTarget == 6)
            {
                SkillData skillData = null;
                if (buffData.DamagePercent > 0)
                {
                    skillData = buffData.Unit.SkillComponent?.GetSkillData(buffData.DamagePercent.RawInt());
                }
                else
                {
                    skillData = buffData.Unit.SkillComponent?.MainSkill;
                }
                units = skillData?.SummonUnit;
            }

            return units;
        }

        /// <summary>
        /// 触发技能
        /// </summary>
        private void TriggerSkill(BuffData buffData, bool isAdd)
        {
            if (!isAdd)
            {
                return;
            }
            var target = GetTarget(buffData);
            if (target == null)
            {
                var units = GetTargetArray(buffData);
                if (units != null)
                {
                    for (int i = 0; i < units.Count; i++)
                    {
                        if (buffData.IsDisposed || buffData.BattleField == null)
                        {
                            break;
                        }
                        target = buffData.BattleField.GetUnit(units[i]);
                        TriggerTargetSkill(buffData, target);
                    }
                    return;
                }
            }
            else
            {
                TriggerTargetSkill(buffData, target);
            }
        }

        /// <summary>
        /// 针对某个目标触发技能
        /// </summary>
        private void TriggerTargetSkill(BuffData buffData, SubUnit target)
        {
            if (target == null || target.SkillComponent == null)
            {
                return;
            }
            var skillId = buffData.Value.RawInt();
            var skillData = target.SkillComponent.GetSkillData(skillId);
            if (skillData != null)
            {	//满足释放的条件
                if (skillData.IsRelease && (skillData.Config.SkillReleaseType == SkillReleaseType.Active
                    || skillData.Config.AttackAnim > 0 || skillData.Config.Other.QueryBoolean("IsExclusive")))
                {	//脱战主动技能 攻击动画触发技能 独占技能 不能触发
                    return;
                }
                if (!skillData.Deployer.IsBaseTrigger())
                {	//不满足技能释放的基本条件，取消释放
                    return;
                }
                //触发释放
                var trigPos = GlobalConstant.DefaultFix3;
                var customPos = buffData.Other.QueryInt("CustomSkillPos");
                var customTarget = buffData.Other.QueryInt("CustomSkillTarget");
                var customFlag = buffData.Other.QueryBoolean("CustomSkillAdd");
                var customData = buffData.Other.QueryData("CustomSkillArgs");
                if (!customFlag && customData == null && customTarget == 0)
                {
                    //技能原本位置释放
                    if (customPos == 0)
                    {
                        skillData.ReleaseSkill();
                    }
                    else
                    {
                        switch (customPos)
                        {
                            case 1:
                                trigPos = buffData.Unit.Position;
                                break;
                            case 4:
                                trigPos = buffData.Unit.HeadPos;
                                break;
                            case 2:
                                trigPos = buffData.TargetUnit.Position;
                                break;
                        }
                        skillData.ReleaseSkill(trigPos, false);
                    }
                    return;
                }

                SubUnit customTargetUnit = null;
                switch (customTarget)
                {
                    case 1:
                        customTargetUnit = buffData.Unit;
                        break;
                    case 2:
                        customTargetUnit = buffData.TargetUnit;
                        break;
                    case 3:
                        customTargetUnit = buffData.FromUnit;
                        break;
                    case 4:
                        customTargetUnit = buffData.Unit.IsSummon ? buffData.BattleField.BattleUnit.Get(buffData.Unit.MasterID, false) : null;
                        break;
                }
                switch (customPos)
                {
                    case 1:
                        trigPos = buffData.Unit.Position;
                        break;
                    case 4:
                        trigPos = buffData.Unit.HeadPos;
                        break;
                    case 2:
                        trigPos = buffData.TargetUnit.Position;
                        break;
                    case 3:
                        trigPos = customTargetUnit.Position;
                        break;
                    default:
                        trigPos = skillData.GetPosition();
                        break;
                }
                var castId = buffData.BattleField.IDGenerater.Get();
                var skillParams = skillData.Deployer.CreateReleaseData(castId, castId, customTargetUnit, null);
                skillParams.Set("Position", trigPos);
                if (customFlag)
                {
                    skillParams.Set("Flag", customFlag);
                }
                if (customData != null)
                {
                    skillParams.Copy(customData);
                }
                skillData.Deployer.DeploySkill(castId);
                return;
            }
        }

        /// <summary>
        /// 触发Buff
        /// </summary>
        private void TriggerBuff(BuffData buffData, bool isAdd)
        {
            if (!isAdd)
            {
                return;
            }
            var target = GetTarget(buffData);
            if (target == null)
            {
                var units = GetTargetArray(buffData);
                if (units != null)
                {
                    for (int i = 0; i < units.Count; i++)
                    {
                        target = buffData.BattleField.GetUnit(units[i]);
                        AddBuff(buffData.SonBuffData, target, buffData.FromUnit);
                    }
                    return;
                }
            }
            else
            {
                AddBuff(buffData.SonBuffData, target, buffData.FromUnit);
            }
        }

        /// <summary>
        /// 触发伤害
        /// </summary>
        private void TriggerDamage(BuffData buffData, bool isAdd)
        {
            if (!isAdd)
            {
                return;
            }
            var target = GetTarget(buffData);
            if (target == null || target.IsDie)
            {
                return;
            }
            if (buffData.FromUnit?.UnitData == null)
            {
                Log.Error($"来源单位为空: {buffData.BattleType} {buffData.IsDisposed} {buffData.FromUnit?.UnitId ?? 0}");
                return;
            }
            Fix64 finalDamage;
            if (buffData.DamagePercent > Fix64.zero)
            {
                finalDamage = buffData.FromUnit.GetDamage(target.Id, buffData.DamagePercent / Fix64.hundred);
            }
            else
            {
                finalDamage = buffData.Value.RawInt();
            }
            Fix64 reducePercAdd = Fix64.one;
            if (buffData.Abnormal)
            {   //减伤
                reducePercAdd = Fix64.one - target.UnitData.UnitAttr.Get("AbnormalDamageReduce");
                if (buffData.FromUnit?.UnitData != null)
                {	//提伤
                    reducePercAdd += buffData.FromUnit.UnitData.UnitAttr.Get("ToAbnormalDamage");
                }

                if (reducePercAdd < CommonConfig.MinDamagePercent)
                {
                    reducePercAdd = CommonConfig.MinDamagePercent;
                }
                finalDamage = finalDamage * reducePercAdd;
            }
            target.Damage(finalDamage.RawInt(), false, buffData.FromUnit.Id, 50, 0);
        }

        /// <summary>
        /// 血量回复
        /// </summary>
        private void CureVirtualHp(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }
            var value = 0;
            if (isAdd)
            {
                if (buffData.LastFixValue != Fix64.zero
              && buffData.Unit.BattleField.FrameTimer.FixedTime < buffData.LastFixValue)
                {
                    return;
                }
                if (buffData.LastLongValue == 0)
                {
                    buffData.LastLongValue = 1;
                    buffData.CancelTask();

                    buffData.Cancel = BattleComponent.Create<BattleCancellationTokenSource>(buffData.BattleField);
                    var heal = buffData.Other.QueryFix64("Time");
                    var buffId = buffData.Id;
                    buffData.Unit.BattleField.FrameTimer.Delay(heal.MicroSec(), () =>
                    {
                        if (buffData.IsDisposed || buffData.Id != buffId)
                        {
                            return;
                        }
                        buffData.CancelTask();
                        buffData.LastLongValue = 0;
                        if (buffData.LastIntValue <= 0)
                        {
                            return;
                        }
                        var sumValue = (buffData.LastIntValue / Fix64.hundred * buffData.DamagePercent).RawInt();
                        if (GlobalConstant.PrintBattleLog)
                        {
                            buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}虚血回复 : {sumValue} = {buffData.LastIntValue} " +
                                $"* {(buffData.DamagePercent / Fix64.hundred).Format()}", buffData.Unit.IsEnemy);
                        }
                        BuffHelper.Instance.UpdateVirtualHp(buffData, false, 0);
                        buffData.LastFixValue = buffData.Unit.BattleField.FrameTimer.FixedTime + buffData.Other.QueryFix64("Inteval");
                        buffData.Unit.LifeComponent.DoCure(sumValue, buffData.FromUnit, "None", false, buffData.GetSkillKind());
                    }, buffData.Cancel.Token);
                }
                value = (buffData.Damage / Fix64.hundred * buffData.Value).RawInt();
                if (value <= 0)
                {
                    return;
                }
            }

            BuffHelper.Instance.UpdateVirtualHp(buffData, isAdd, value);
        }

        /// <summary>
        /// 濒死，立即回复虚血
        /// </summary>
        private void DyingCureVirtualHp(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }
            var list = buffData.Unit.BuffComponent.GetBuffList(BuffType.CureVirtualHp);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    var tmp = buffData.Unit.BuffComponent.GetBuff(list[i]);
                    if (tmp != null && !tmp.IsDisposed && tmp.LastIntValue > 0)
                    {
                        buffData.CancelTask();
                        tmp.LastLongValue = 0;
                        var sumValue = (tmp.LastIntValue / Fix64.hundred * tmp.DamagePercent).RawInt();
                        if (GlobalConstant.PrintBattleLog)
                        {
                            tmp.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(tmp.Unit.UnitId)}濒死虚血回复 : {sumValue} = {tmp.LastIntValue} " +
                                $"* {(tmp.DamagePercent / Fix64.hundred).Format()}", tmp.Unit.IsEnemy);
                        }
                        BuffHelper.Instance.UpdateVirtualHp(tmp, false, 0);
                        tmp.LastFixValue = tmp.Unit.BattleField.FrameTimer.FixedTime + tmp.Other.QueryFix64("Inteval");
                        tmp.Unit.LifeComponent.DoCure(sumValue, buffData.FromUnit, "None", false, buffData.GetSkillKind());
                    }
                }
            }
        }
        #endregion
    }
}
