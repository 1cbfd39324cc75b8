/*
 * Models one battle unit in a deterministic fixed-point fight, covering how it attacks, how it is
 * damaged, how it dies and where it stands. The attacker calls GetIsCrit and GetDamage with a
 * target id. The number that comes back is passed to the target's Damage, which runs DoDamage1
 * (immunity and dodge), DoDamage2 (transfer, share, reflect, caps), DoDamage3 (life loss),
 * AfterDamage (lifesteal, reflect, counters) and Dying, in that order. The stages share state
 * through UnitData, scratch keys in BattleData such as RealDamage, the buff helper and
 * BattleField's message manager. Init must run first, because it binds the data, camp flags,
 * components and selection holds that every other member reads.
 */
using System;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	[HideInHierarchy]
	public class SubUnit : BaseUnit
	{
		/// <summary>
		/// Compared against BattleData.Hatred in IsHatredFull; Init resets it to zero on every
		/// spawn and relive.
		/// </summary>
		public int HatredCount;
		/// <summary>
		/// Holds the life actually lost on the latest hit (DoDamage3's result), written just before
		/// OnDamageAction fires so listeners can read it.
		/// </summary>
		public int LastDamage;
		/// <summary>
		/// Called with this unit after each hit that reaches DoDamage3 through DamageEx; Init nulls
		/// it so subscriptions do not survive a relive.
		/// </summary>
		public Action<SubUnit> OnDamageAction;

		public long DieTime;
		/// <summary>
		/// Zero on first spawn and incremented on each relive Init; PlayAppearAnim only plays the
		/// entrance animation while it is zero.
		/// </summary>
		public int DieCount;
		public UnitBuffComponent BuffComponent;
		public UnitSkillComponent SkillComponent;
		public UnitBarComponent BarComponent;
		public UnitLifeComponent LifeComponent;
		public AttackComponent AtkComponent;
		public UnitMoveComponent MoveComponent;
		/// <summary>
		/// When false the unit reports IsDie as true and carries one extra unselectable hold in
		/// CantSelectedCount.
		/// </summary>
		public bool Enable;
		/// <summary>
		/// Unmirrored hit point offset, filled by RefreshUnitPos (falling back to the center
		/// offset) and flipped by Forward in HitedOffset.
		/// </summary>
		protected Fix3 m_HitedOffset;
		/// <summary>
		/// Last known camp; BattleCamp refreshes it from UnitData only while alive, so a dead unit
		/// keeps the camp it died in.
		/// </summary>
		private BattleCamp m_BattleCamp;

		/// <summary>
		/// Returns whether an attack from this unit on targetId crits. Only normal attacks and
		/// skill ids at or above 9999999 can crit; reflect, transfer and other types return false
		/// at once, without the OnEndCrit step that every later exit goes through. Normal attacks
		/// pass through forced-crit buffs before a random roll. Skills crit only through
		/// MainSkillCanCrit or the last-hit rule.
		/// </summary>
		public bool GetIsCrit(long targetId, long damageType)
		{
			bool normal = this.IsNormalAtk(damageType);
			bool skill = damageType >= 9999999;

			if (!normal && !skill) return false; // 反弹、转移那些不算暴击

			bool result = false;
			SubUnit target = this.BattleField.GetUnit(targetId);

			// A missing target or one without data never crits, but the decision still reaches
			// OnEndCrit.
			if (target == null || target.UnitData == null) return OnEndCrit(result, damageType, target);

			// The sign of the target's buff value 631 drives three cases: zero together with a
			// ResistCrit buff blocks every crit, a negative value blocks normal-attack crits, and
			// a positive value blocks skill crits.
			var resistCrit = target.UnitData.GetBuffValue(631);

			if (resistCrit == Fix64.zero && target.BuffComponent.ExistBuff(BuffType.ResistCrit))
			{
				return OnEndCrit(result, damageType, target);
			}

			if (normal)
			{
				if (resistCrit < Fix64.zero) return OnEndCrit(result, damageType, target);

				if (this.BuffComponent.ExistBuff(BuffType.NoCrit)) return OnEndCrit(result, damageType, target);

				// Each live SureCrit buff forces a crit on its own. It does so either
				// unconditionally, when its LowHpLine is not positive, or when the target's HP in
				// percent is at or below the line and the buff's UnitType matches the target. A
				// Hero-type buff also accepts Guard and Charger targets. Example: target at
				// 300/1000 gives 30, so a line of 40 qualifies.
				var list = this.BuffComponent.GetBuffList(BuffType.SureCrit);
				if (list != null)
				{
					for (int i = 0; i < list.Count; i++)
					{
						var buff = this.BuffComponent.GetBuff(list[i]);
						// The buff list holds ids, so a buff that is missing or already disposed
						// is skipped rather than read.
						if (buff == null || buff.IsDisposed) continue;

						var lowHpLine = buff.Other.QueryFix64("LowHpLine");
						if (lowHpLine <= Fix64.zero) return OnEndCrit(true, damageType, target);
					
						if (Fix64.New(target.Hp) / target.MaxHp * 100 <= lowHpLine)
						{
							if (buff.UnitType == UnitType.Hero)
							{
								if (target.UnitType == UnitType.Hero || 
								    target.UnitType == UnitType.Guard || 
								    target.UnitType == UnitType.Charger)
								{
									return OnEndCrit(true, damageType, target);
								}
							}

							if (buff.UnitType == target.UnitType)
							{
								return OnEndCrit(true, damageType, target);
							}
						}
					}
				}
				
				// A positive result from UseBuff on OnceSureCrit forces this crit ahead of the
				// counter and threshold checks below.
				if (this.BuffComponent.UseBuff(BuffType.OnceSureCrit, true) > Fix64.zero)
				{
					result = true;
					return OnEndCrit(result, damageType, target);
				}

				// Buff value 400 acts as a counter of guaranteed crits: each use writes it back
				// one lower. Example: 2 gives crits on the next two normal attacks, then the
				// normal roll resumes. AfterDamage removes the CritCount buff once the value is no
				// longer positive.
				var buffKey = 400;
				var buffValue = this.UnitData.GetBuffValue(buffKey).int_value;
				
				if (buffValue > 0) // 必暴击
				{
					buffValue--;
					this.BattleUnitData.UpdateBuff(buffKey, buffValue, true);
					result = true;
					return OnEndCrit(result, damageType, target);
				}

				// Buff value 12 is compared with the target's HpPercent, a fraction from 0 to 1.
				// Example: 0.3 forces a crit whenever the target is below 30% HP.
				Fix64 lowHpRate = this.UnitData.GetBuffValue(12); // 必暴击(低于自身血量时)
				if (lowHpRate > Fix64.zero && lowHpRate > target.HpPercent)
				{
					result = true;
					return OnEndCrit(result, damageType, target);
				}
			
				// The crit succeeds only when the roll drawn from Random.Next(one, 10000) is below
				// the summed rate; a rate of zero or less skips the roll and leaves false.
				var criteRate = this.GetCritValue(target, false);
				if (criteRate > 0) result = Random.Next(Fix64.one, 10000) < criteRate;
			}
			else
			{
				if (resistCrit > Fix64.zero) return OnEndCrit(result, damageType, target); // 暴击抵挡

				// An unavailable skill id cannot crit, and returning here also avoids the
				// SkillRelease lookup below.
				if (BattleField.UnAvailableSkill(damageType))
					return OnEndCrit(result, damageType, target);

				var data = this.BattleField.SkillRelease.Get(damageType);
				var skillData = data.Query<SkillData>(DKey.SkillData);
			
				// With MainSkillCanCrit, a main skill rolls against the skill variant of the crit
				// rate, which adds SkillCrit and leaves out buff value 636.
				if (this.BuffComponent.GetBuff(BuffType.MainSkillCanCrit) != null && skillData.IsMainSkill) // 技能暴击
				{
					Fix64 skillCritValue = GetCritValue(target, true);
			
					if (skillCritValue > 0) result = Random.Next(Fix64.one, 10000) < skillCritValue;
					return OnEndCrit(result, damageType, target);
				}

				// A skill flagged LastSameTargetCrit crits on the invocation whose index equals
				// its ShootCount, unless the release is marked NoSameTarget. Example: with
				// ShootCount 3, only the third shot crits.
				if (skillData.Other.QueryBoolean("LastSameTargetCrit") &&
				    !data.QueryBoolean(DKey.NoSameTarget) &&
				    data.QueryInt(DKey.InvokeIndex) == skillData.Config.ShootCount)
				{
					result = true;
					return OnEndCrit(result, damageType, target);
				}
			}

			return OnEndCrit(result, damageType, target);
		}

		/// <summary>
		/// Sums the crit rate: the attacker's Crit plus target buff 396 minus the target's
		/// CritResist, then plus buff 351 minus target buff 411. This partial sum is floored at
		/// zero before the remaining conditional terms are added. Example: Crit 3000 against
		/// CritResist 4000 floors to 0, and only the later terms can raise it.
		/// </summary>
		private Fix64 GetCritValue(SubUnit target, bool isSkill)
		{
			Fix64 criteRate = this.UnitData.Crit + target.UnitData.GetBuffValue(396) - target.UnitData.CritResist;
			criteRate += this.UnitData.GetBuffValue(351) - target.UnitData.GetBuffValue(411);
			criteRate = Fix64.Max(0, criteRate);

			// Buff value 636 counts for normal attacks only; it is the value OnEndCrit zeroes
			// after a normal crit, so it acts as an accumulating pity bonus.
			if (isSkill == false)
				criteRate += this.UnitData.GetBuffValue(636);
			
			criteRate += this.UnitData.GetCustomBuffValue(target, 5);
			
			if (target.UnitData.GetBuffValue(625) > 0)
			{
				criteRate += this.UnitData.GetBuffValue(419);
			}

			// The target's own buff value 8 raises the chance of being crit, and it is applied
			// only when positive.
			if (target.UnitData.GetBuffValue(8) > 0)
			{
				criteRate += target.UnitData.GetBuffValue(8);
			}

			if (isSkill)
			{
				criteRate += this.UnitAttr.Get("SkillCrit");
			}

			return criteRate;
		}

		/// <summary>
		/// Passes isCrit through unchanged. As a side effect, when the attacker holds
		/// CritCompensate buffs and a normal attack crits, it zeroes buff value 636 and resets each
		/// of those buffs' RefCounter, so the compensation restarts from nothing after every crit.
		/// </summary>
		private bool OnEndCrit(bool isCrit, long damageType, SubUnit target)
		{
			var objs = this.BuffComponent?.GetBuffList(BuffType.CritCompensate);
			if (objs != null && objs.Count > 0)
			{
				if (isCrit && IsNormalAtk(damageType))
				{
					this.BattleUnitData.UpdateBuff(636, Fix64.zero, true, false);

					for (int i = 0; i < objs.Count; i++)
					{
						this.BuffComponent?.GetBuff(objs[i])?.RefCounter.Reset(0);
					}

					if (GlobalConstant.PrintBattleLog)
					{
						BattleField.BattleInfo.AddLog("[CritCompensate] 暴击重置补偿", this.IsEnemy, true);
					}
				}
			}

			return isCrit;
		}

		/// <summary>
		/// Shorthand for GetDamage with an attack percent of one; calType 1 with no calValue uses
		/// raw attack with no defense reduction.
		/// </summary>
		public int GetDamageEx(long targetId, bool isCrit = false, long damageType = DamageType.Buff, int calType = 0) //0 normal 1 skillcitical
		{
			return GetDamage(targetId, Fix64.one, isCrit, damageType, calType);
		}

		/// <summary>
		/// Computes outgoing damage against targetId in fixed stages. The base attack is multiplied
		/// by the crit multiplier, then by max(MinDamagePercent, 1 + bonus - reduction). Append
		/// damage is then added, followed by multiplication by max(0, 1 - decay), the final percent
		/// and attackPercent, and the per-target final rules run last. Example: base 1000, crit 1.5
		/// gives 1500; bonus 0.3 and reduction 0.1 give 1800; append 100 gives 1900; decay 0.2
		/// gives 1520; final factors of 1 leave 1520.
		/// </summary>
		public int GetDamage(long targetId, Fix64 attackPercent, bool isCrit = false, long damageType = DamageType.Buff, int calType = 0, Fix64 calValue = default(Fix64)) //0 normal 1 skillcitical
		{
			SubUnit target = BattleField?.GetUnit(targetId);
			// A missing or dead target or a zero attackPercent yields 0, before any buffs are read
			// or consumed.
			if (target == null || target.IsDie || attackPercent == Fix64.zero)
				return 0;

			if (target.Invincible)
				return 0;

			var originDamage = GetFinalAttack(target, damageType, calType, calValue); // 基础伤害
			 Fix64 damage = originDamage; // 最终伤害
			     
			Fix64 critMulti = 0; // 暴击增益
			if (isCrit)
			{
				critMulti = GetCritAddition(target);
				damage = damage * critMulti;
			}

			// Logs and yields 0 when either side's UnitData is disposed; the crit multiplier above
			// has already been computed by this point.
			if (this.UnitData.IsDisposed || target.UnitData.IsDisposed)
			{
				Log.Error($"[{UnitId}] 单位已经被释放");
				return 0;
			}

			Fix64 damagePercent = GetDamagePercentAddition(target, damageType); // 总伤害加成

			Fix64 damageReduce = GetDamageReduce(target, damageType); // 总伤害减免

			// Flooring at MinDamagePercent keeps large reductions from driving damage to zero or
			// negative before the flat additions.
			var realCalDamagePercent = Fix64.Max(CommonConfig.MinDamagePercent, 1 + damagePercent - damageReduce);

			damage *= realCalDamagePercent;
			     
			// Append damage is based on originDamage, so it is not raised by the crit multiplier
			// or the percent bonus.
			Fix64 appendDamage = GetAppendDamage(target, originDamage, isCrit, damageType); // 额外伤害
			damage += appendDamage;

			// Decay is clamped so that a decay total above 1 gives zero, not negative damage.
			Fix64 decPercent = Fix64.Max(Fix64.zero, 1 - GetDamageDec(target, damageType));
			damage *= decPercent;

			Fix64 finalPercent = GetDamagePercent(target, damageType); // 最后伤害加成
			damage *= finalPercent;

			// GetAttackPercent may raise the caller's percent for some skills before it is
			// applied.
			attackPercent = GetAttackPercent(target, attackPercent, damageType); // 百分比挂钩伤害
			damage *= attackPercent;
			damage = GetFinalDamage(damage, target, damageType);

			return damage.int_value;
		}

		/// <summary>
		/// Picks the attack value. calType 1 without calValue uses raw attack and ignores defense.
		/// calType 1 with a calValue passes it as an extra defense multiplier. Any other calType
		/// uses the standard defense reduction. Normal attacks are then scaled by the BaseAtk
		/// attribute when it is positive.
		/// </summary>
		private Fix64 GetFinalAttack(SubUnit target, long damageType, int calType, Fix64 calValue)
		{
			Fix64 attack;
			if (calType == 1)
			{
				// default(Fix64) serves as "not supplied", so an explicit zero calValue behaves
				// the same as none.
				if (calValue == default(Fix64))
				{
					attack = GetRealAttack(this.UnitData.AtkType);
				}
				else
				{
					attack = GetCalAttack(this.UnitData.AtkType, target, damageType, calValue);
				}
			}
			else
			{
				attack = GetCalAttack(this.UnitData.AtkType, target, damageType);
			}

			if (IsNormalAtk(damageType))
			{
				var fixBase = this.UnitData.UnitAttr.Get("BaseAtk");
				if (fixBase > 0) attack *= fixBase;
			}

			return attack;
		}

		/// <summary>
		/// Starts from UnitData.GetAttack for the attack type. Crit2Atk buffs turn crit into an
		/// attack percentage, each yielding floor(Crit*100 / DamagePercent) * Value. Example with
		/// one buff: Crit 0.25 gives 25; with DamagePercent 5 that is 5 steps, and Value 2 gives
		/// +10%.
		/// </summary>
		public Fix64 GetRealAttack(AtkType atkType)
		{
			Fix64 realAttack = Fix64.New(this.UnitData.GetAttack(atkType));
			// 暴击转攻击增益
			var crit2Atk = this.BuffComponent.GetBuffResult(BuffType.Crit2Atk, (critBuff) =>
			{
				return Fix64.Floor(this.UnitData.Crit * 100 / critBuff.DamagePercent).int_value * critBuff.Value;
			});
			if (crit2Atk > Fix64.zero)
			{
				Fix64 realAdd = realAttack * (crit2Atk / Fix64.hundred);
				realAttack += realAdd;
			}
			
			// Buff value 337 adds that fraction of attack for each death BattleInfo counts for
			// this unit's side flag. Example: 0.05 with 3 deaths adds 15%.
			var damageAtk = this.UnitData.GetBuffValue(337);
			if (damageAtk > Fix64.zero)
			{
				var dieNum = BattleField.BattleInfo.GetDieNum(IsEnemy);
				if (dieNum > 0)
				{
					Fix64 mulNum = realAttack * (damageAtk * dieNum);
					realAttack += mulNum;
				}
			}

			return realAttack;
		}


		/// <summary>
		/// Reduces attack by the target's defense. The defense share left is 1 minus fixed and
		/// general penetration, floored at 0 and optionally multiplied by finalDefPercent. The
		/// mitigation is then 5d/(5d + 4.5a), clamped to at most 90%. Example: attack 1000 against
		/// effective defense 900 gives 4500/9000 = 0.5, so 500. Very high defense still leaves 10%
		/// of attack.
		/// </summary>
		private Fix64 GetCalAttack(AtkType atkType, SubUnit target, long damageType = 1,
			Fix64 finalDefPercent = default(Fix64))
		{
			Fix64 attack = GetRealAttack(atkType); // 获得攻击力

			bool normalAtk = IsNormalAtk(damageType);
			// 穿防
			Fix64 defThrough = Fix64.zero;
			// Normal attacks use the per-type normal penetration, and everything else uses
			// SkillDefendThrough.
			if (normalAtk)
			{
				defThrough = this.UnitData.GetNormalDefendThrough(atkType);
			}
			else
			{
				defThrough = this.UnitData.UnitAttr.Get("SkillDefendThrough");
			}

			// 与atktype对应的需要穿防类型
			Fix64 fixedValue = UnitData.GetDefendThrough(atkType);
			if (atkType == AtkType.Physics)
				fixedValue += this.UnitData.GetCustomBuffValue(target, 1);
			
			if (target.UnitData.Floor == 3)
				fixedValue += this.UnitData.UnitAttr.Get("Floor3TargeDefendThrough");
			
			Fix64 realDefPercent = Fix64.one - fixedValue - defThrough;
			realDefPercent = Fix64.Max(realDefPercent, Fix64.zero);
			// A supplied finalDefPercent scales the defense share after the floor, so it cannot
			// make it negative.
			if (finalDefPercent != default(Fix64))
			{
				realDefPercent *= finalDefPercent;
			}
			
			Fix64 defense = (Fix64) target.UnitData.GetDefend(atkType);
			// The floor at zero guards against a negative defense value turning mitigation into a
			// bonus.
			Fix64 defenseNeg = Fix64.Max(Fix64.zero, defense * realDefPercent);
		
			var hitPercent = defenseNeg * 5f / (defenseNeg * 5f + attack * 4.5f);
			hitPercent = Fix64.Clamp(hitPercent, Fix64.zero, 90f / Fix64.hundred);

			return attack * (1 - hitPercent);
		}

		/// <summary>
		/// 暴击增益
		/// </summary>
		private Fix64 GetCritAddition(SubUnit target)
		{
			Fix64 critMulti = 1;

			// The multiplier starts from the attacker's CritDamage, loses the target's crit damage
			// reductions and gains the target's buff value 7. Example: 2.0 - 0.3 + 0.1 = 1.8.
			critMulti = this.UnitData.CritDamage;

			// The ladder reduction applies only in ladder battles when the target is a castle.
			if (this.UnitData.InLadderBattle && target.UnitData.IsCastle)
			{
				critMulti -= target.UnitData.LadderCritedDamageDec;
			}

			critMulti -= target.UnitData.CritedDamageDec;
			critMulti += target.UnitData.GetBuffValue(7);

			return critMulti;
		}

		/// <summary>
		/// 伤害加成
		/// </summary>
		private Fix64 GetDamagePercentAddition(SubUnit target, long damageType)
		{
			Fix64 damagePercent = this.UnitData.DamagePercent + this.UnitData.GetRaceDamage((int) target.UnitData.Race);

			if (target.UnitData.IsMonster)
			{
				damagePercent += this.UnitData.GetSiteDamage(target.UnitData.Site); // 空对地 
			}

			// HpPercent is a fraction, so it is scaled to a whole percent. Example: 0.456 becomes
			// 45.
			int calValue = (HpPercent * 100).int_value;
			damagePercent += this.UnitData.GetLowHpSelfDamage(calValue); // 自身低血量伤害加深
			damagePercent += this.UnitData.GetHighHpSelfDamage(calValue); // 自身高血量伤害加深
			calValue = (target.HpPercent * 100).int_value;
			damagePercent += this.UnitData.GetLowHpDamage(calValue); // 目标低血量伤害加成
			damagePercent += this.UnitData.GetHighHpDamage(calValue); // 目标高血量伤害加成

			// The same magnitude2 measure of distance feeds both the near and far bonuses.
			Fix64 testDist = (target.Position - Position).magnitude2;
			damagePercent += this.UnitData.GetLowDistDamage(testDist); // 近距离伤害加成
			damagePercent += this.UnitData.GetHighDistDamage(testDist); // 远距离伤害加成
			
			this.BattleData.SetOther(DKey.RealDamage, Fix64.zero);
			this.BattleData.SetOther(DKey.RealDamageType, damageType);
			SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, this.Id, target.Id, MethodTriggerType.CalRealDamage);
			damagePercent += this.BattleData.QueryFix64(DKey.RealDamage);

			// 种族克制
			if (UnitRestrainConfigCategory.Instance.IsRestrain(this.UnitData.Race, target.UnitData.Race))
			{
				// Race restraint adds a fixed 0.2 plus the attacker's RestrainDamage, minus the
				// target's BeRestrainDamageDec.
				damagePercent += 0.2f;
				damagePercent += this.UnitData.RestrainDamage;
				damagePercent -= target.UnitData.BeRestrainDamageDec;
			}

			if (this.BattleType == BattleType.Ladder)
			{
				damagePercent += this.UnitData.LadderDamage;
			}
			
			// 自定义属性加成
			damagePercent += this.UnitData.GetCustomBuffValue(this, 7);
			damagePercent += this.UnitData.GetDamageByTarget(target);


			// Scales with the number of abnormal states on the target. Example: 0.05 with 3 states
			// adds 0.15.
			var numDamagePer = (Fix64) this.UnitData.AbnormalNumDamage;
			if (numDamagePer > 0 && target.BuffComponent.InAbnormal)
			{
				damagePercent += numDamagePer * target.BuffComponent.InAbnormalNum;
			}

			if (target.UnitData.IsClose) damagePercent += this.UnitData.UnitAttr.Get("AtkCloseDamage");
			else damagePercent += this.UnitData.UnitAttr.Get("AtkRangeDamage");

			if (this.UnitData.AtkType == AtkType.Physics)
				damagePercent += target.UnitData.AtnHurt;
			else damagePercent += target.UnitData.IntHurt;

			var fixStun = target.UnitData.GetBuffValue(11);
			if (fixStun > 0)
			{
				damagePercent += fixStun;
				damagePercent += this.UnitData.GetBuffValue(417);
			}

			if (target.BuffComponent.ExistBuff(BuffType.Pester)) // 骚扰
			{
				damagePercent += this.UnitData.GetBuffValue(418);
			}
			
			damagePercent += target.UnitAttr.Get("Hurt") + target.UnitData.GetBuffValue(343);

			// Ability tag 10002 is looked up three times, keyed by the target's unit type, race
			// and floor, and the results stack.
			damagePercent += this.UnitData.Ability.GetAbilityValue(AbilityTag.AbilityTag_10002, AttrType.GetEnumType(target.UnitType));
			damagePercent += this.UnitData.Ability.GetAbilityValue(AbilityTag.AbilityTag_10002, AttrType.GetEnumType(target.UnitData.Race));
			damagePercent += this.UnitData.Ability.GetAbilityValue(AbilityTag.AbilityTag_10002, AttrType.GetEnumType((UnitFloor) target.UnitData.Floor));
			
			// A summoned target whose master is alive has the damage lowered by the master's buff
			// value 512.
			if (target.UnitData.IsSummon && target.UnitData.MasterID > 0)
			{
				SubUnit masterUnit = this.BattleField.GetUnit(target.UnitData.MasterID);
				if (masterUnit != null && !masterUnit.IsDie)
				{
					var masterDamageSubPercent = masterUnit.UnitData.GetBuffValue(512);
					if (masterDamageSubPercent > 0)
					{
						damagePercent -= masterDamageSubPercent;
					}
				}
			}

			if (this.UnitData.UnitJob == UnitJob.Archer)
			{
				damagePercent += target.UnitData.GetBuffValue(516);
			}
			if (BattleField.IsPvP) // PvP下，强力角色伤害加成/兑换赛事专属加成
			{
				damagePercent += this.UnitData.CastlerDamage;
			}
			
			// Castle, charger and armor targets are mutually exclusive here. A non-wall castle
			// gains half of buff value 443, and a boss target gains the full 443 again further
			// down.
			if (target.UnitData.IsCastle)
			{
				if (target.UnitData.Race == UnitRace.Wall)
				{
					damagePercent += this.UnitData.TowerDamage;
				}
				else
				{
					damagePercent += target.UnitData.GetBuffValue(443) / 2;
				}
			}
			else if (target.UnitData.IsCharger)
			{
				damagePercent += this.UnitData.GetBuffValue(422);
			}
			else if (target.UnitData.IsArmor)
			{
				damagePercent += this.UnitAttr.Get("AtkArmorDamage");
			}
			
			if (IsNormalAtk(damageType)) // 普攻
			{
				// Same step formula as Crit2Atk, but Value is divided by 100 so the result is a
				// fraction. Example: Crit 0.25, DamagePercent 5, Value 2 gives 5 * 0.02 = 0.1.
				var crit2DamagePercent =
					this.BuffComponent.GetBuffResult(BuffType.Crit2ExtDamage, (critBuff) =>
					{
						return Fix64.Floor(this.UnitData.Crit * 100 / critBuff.DamagePercent).int_value *
						       (critBuff.Value / Fix64.hundred);
					});
				if (crit2DamagePercent > Fix64.zero) damagePercent += crit2DamagePercent;
				
				// LastAttackIID is written by AfterDamage on each normal hit, so the bonus applies
				// from the second consecutive normal attack on the same target.
				if (this.UnitData.LastAttackIID == target.Id) damagePercent += this.UnitData.SameTargetDamage;
			}
			if (target.IsBoss) damagePercent += this.UnitData.BossDamage + target.UnitData.GetBuffValue(443);

			if (BattleField.IsRealPvp) // PvP下，强力角色伤害加成/兑换赛事专属加成
			{
				damagePercent += this.UnitData.PlayerDamage;
			}
			
			if (target.UnitData.Race == UnitRace.AbyssTotems) // 深渊图腾
			{
				damagePercent += this.UnitData.AbyssTotemsDamage;
			}

			if (target.UnitData.IsSummon) // 目标是召唤物
			{
				damagePercent += this.UnitData.GetBuffValue(442);
			}

			if (this.UnitData.IsSummon) // 施法者是召唤
			{
				damagePercent += target.UnitData.GetBuffValue(440);
			}

			if (target.UnitData.UnitType == UnitType.Monster)
			{
				damagePercent += this.UnitData.ToMonsterDamage;
			}
			
			return damagePercent;
		}

		/// <summary>
		/// 额外伤害
		/// </summary>
		private Fix64 GetAppendDamage(SubUnit target, Fix64 attack, bool isCrit, long damageType)
		{
			Fix64 addDamage = Fix64.zero;
			Fix64 fixValue = this.UnitData.DamageAppend;
			addDamage += attack * fixValue;

			if (target.UnitData.IsMonster)
			{
				addDamage += this.UnitData.MonsterDamageValue;
				addDamage += this.UnitData.GetSiteDamageValue(target.UnitData.Site); // 空对地/地对空
			}

			if (this.BattleType == BattleType.Ladder)
			{
				addDamage += this.UnitData.LadderDamageValue;
			}

			// pvp 攻击玩家
			if (target.TeamData.IsCastle)
			{
				addDamage += this.UnitData.PlayerDamageValue;
			}

			BuffData crit2DamageBuff;
			if ((crit2DamageBuff = this.BuffComponent.GetBuff(BuffType.Crit2Damage)) != null)
			{
				Fix64 damagePercent =
					(crit2DamageBuff.Value + Fix64.Floor(this.UnitData.Crit * 100 / crit2DamageBuff.Area).int_value *
					 crit2DamageBuff.DamagePercent) / 100f;
				
				var damageLimit = crit2DamageBuff.Other.QueryFix64("DamageLimit");
				
				Fix64 value = Fix64.zero;
				var add = damagePercent * target.MaxHp;
				if (damageLimit > Fix64.zero)
				{
					value = attack * damageLimit / Fix64.hundred;
					
					if (add > value) add = value;
				}
				
				addDamage += add;
				
				if (GlobalConstant.PrintBattleLog)
				{
					this.BattleField.BattleInfo.AddLog(
						$"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]暴击转最大血量伤害比例: {damagePercent.Format()} * {target.MaxHp} = {(damagePercent * target.MaxHp).int_value}  (伤害上限:{value} = {attack} * {damageLimit / Fix64.hundred})",
						this.IsEnemy);
				}
			}
			
			// While the guaranteed-crit counter in buff value 400 is positive, buff value 503 is
			// added as flat damage.
			if (this.UnitData.GetBuffValue(400) > 0)
			{
				addDamage += this.UnitData.GetBuffValue(503);
			}

			return addDamage;
		}

		/// <summary>
		/// 伤害减免
		/// </summary>
		private Fix64 GetDamageReduce(SubUnit target, long damageType)
		{
			Fix64 damageReducePercent = Fix64.zero;

			damageReducePercent += target.UnitData.GetJobDamageDec(this.UnitData);
			damageReducePercent += target.UnitData.DamageReduce;
			damageReducePercent += target.UnitData.GetCustomBuffValue(target, 9);

			if (target.BattleUnitData?.Shield != null && target.BattleUnitData.Shield.TotalRemainShield > 0)
			{
				damageReducePercent += target.UnitAttr.Get("ExistShieldDamageReduce");
			}

			if (this.IsNormalAtk(damageType))
			{
				damageReducePercent += target.UnitData.AtkDamageReduce;
			}
			else if (damageType >= 9999999 || damageType == 50)
			{
				damageReducePercent += target.UnitData.SkillDamageReduce;
				damageReducePercent += target.UnitData.GetBuffValue(620);
			}

			// Boss attackers use BossDamageDec; MonsterDamageDec applies only to non-boss monster
			// attackers.
			if (IsBoss)
			{
				damageReducePercent += target.UnitData.BossDamageDec;
			}
			else if (this.UnitData.IsMonster)
			{
				damageReducePercent += target.UnitData.MonsterDamageDec;
			}

			// IsLord is true when this attacker's own castle is alive and is not of the Wall race.
			if (IsLord)
			{
				damageReducePercent += target.UnitData.LordDamageDec;
			}
			
			if (target.UnitData.IsCastle)
			{
				damageReducePercent += target.UnitData.GetBuffValue(510);
			}

			if (this.UnitData.IsSummon)
			{
				damageReducePercent += target.UnitData.GetBuffValue(427);
			}


			if (this.UnitData.IsClose)
				damageReducePercent += target.UnitData.UnitAttr.Get("AtkCloseReduce");
			else damageReducePercent += target.UnitData.UnitAttr.Get("AtkRangeReduce");

			if (this.UnitData.AtkType == AtkType.Physics)
				damageReducePercent += target.UnitData.AtnReduce;
			else damageReducePercent += target.UnitData.IntReduce;

			if (BattleField.IsRealPvp)
			{
				damageReducePercent += target.UnitData.PlayerDamageDec;
			}
			
			if (this.UnitData.IsMonster)
			{
				if (this.UnitData.Site == 1)
				{
					damageReducePercent += target.UnitData.UnitAttr.Get("ToLandDamageReduce");
				}
				else if (this.UnitData.Site == 2)
				{
					damageReducePercent += target.UnitData.UnitAttr.Get("ToAirDamageReduce");
				}
			}

			return damageReducePercent;
		}

		/// <summary>
		/// 伤害衰减
		/// </summary>
		private Fix64 GetDamageDec(SubUnit target, long damageType)
		{
			Fix64 damageDecPercent = this.UnitData.DamageDec;

			damageDecPercent += this.UnitData.GetAbilityValue(target, AbilityTag.AbilityTag_10003);
			
			// Each call with a positive buff value 323 spends one DamageDecCount charge, including
			// calls for hits that are later dodged.
			var addDmgDec = this.UnitData.GetBuffValue(323);
			if (addDmgDec > 0)
			{
				damageDecPercent += addDmgDec;
				this.BuffComponent?.CostBuffCount(BuffType.DamageDecCount, 1);
			}

			if (IsNormalAtk(damageType))
			{
				damageDecPercent += this.UnitData.NormalDamageDec;
			}

			return damageDecPercent;
		}

		/// <summary>
		/// 最终伤害百分比
		/// </summary>
		private Fix64 GetDamagePercent(SubUnit target, long damageType)
		{
			Fix64 damagePercent = Fix64.one;
			if (IsNormalAtk(damageType)) // 普攻
			{
				damagePercent *= this.UnitData.RefData.HarmRatio;
				damagePercent *= 1 + this.UnitData.NormalDamage;
				// Once Damage
				var bufftype = BuffType.OnceDamage;
				// OnceDamage is consumed on the first normal attack that computes damage, whether
				// or not that hit lands.
				Fix64 value  = this.UnitData.GetBuffValue((int) bufftype);
				if (value > Fix64.zero)
				{
					damagePercent *= 1 + value;
					this.BuffComponent?.RemoveBuffByType(bufftype);
				}
				
				if (target.IsArmor)
				{
					bufftype = BuffType.OnceArmorDamage;
					value = this.UnitData.GetBuffValue((int)bufftype);
					if (value > Fix64.zero)
					{
						damagePercent *= 1 + value;
						this.BuffComponent?.RemoveBuffByType(bufftype);	
					}
				}

				if (target.IsCastleTarget && this.UnitData.IsBoss && this.RefData.IsClose && CommonConfig.CloseBoss2Castle > Fix64.zero)
				{
					damagePercent *= CommonConfig.CloseBoss2Castle;
				}
			}

			Fix64 finalPercent = 1 + this.UnitData.UnitAttr.Get("FinalDamageEx");

			if (target?.UnitData != null)
			{
				damagePercent *= 1 - target.UnitData.GetCustomBuffValue(this, 6);

				finalPercent -= target.UnitAttr.Get("FinalDamageReduceEx");
			}

			if (finalPercent <= CommonConfig.MinDamagePercent)
			{
				finalPercent = CommonConfig.MinDamagePercent;
			}

			damagePercent *= finalPercent;

			// A FinalDamage of zero means unset and is skipped, not treated as a multiplier of
			// zero.
			if (this.UnitData.FinalDamage != Fix64.zero)
			{
				damagePercent *= this.UnitData.FinalDamage;
			}

			return damagePercent;
		}

		/// <summary>
		/// For skill ids with a positive buff value 562, that value is added to attackPercent when
		/// the main skill's NormalCount is a multiple of 3, which includes 0.
		/// </summary>
		private Fix64 GetAttackPercent(SubUnit target, Fix64 attackPercent, long damageType)
		{
			if (!IsNormalAtk(damageType) && damageType >= 9999999 && 
			    this.UnitData.GetBuffValue(562) > 0)
			{
				if (this.SkillComponent.MainSkill.NormalCount % 3 == 0) //特殊技能飞3下造伤加
				{
					//非普攻加成
					attackPercent += this.UnitData.GetBuffValue(562);
				}
			}

			return attackPercent;
		}

		/// <summary>
		/// Applies the target's DamageDecByMaxHp buffs. Each sets a limit of
		/// MaxHp*DamagePercent/100 and cuts damage by Value% when damage is above it (IsUp) or
		/// below it (otherwise). Each buff works on the already-cut value. Example: MaxHp 10000,
		/// 10% gives 1000; 1500 with IsUp and Value 40 gives 900.
		/// </summary>
		private Fix64 GetFinalDamage(Fix64 damage, SubUnit target, long damageType)
		{
			var buffList = target.BuffComponent?.GetBuffList(BuffType.DamageDecByMaxHp);
			if (buffList != null)
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					var buff = target.BuffComponent?.GetBuff(buffList[i]);
					if (buff != null)
					{
						var quitAbove = buff.Other.QueryBoolean("IsUp");
						var limitDamage = target.MaxHp * buff.DamagePercent / Fix64.hundred;
						if (quitAbove ? damage > limitDamage : damage < limitDamage)
						{
							damage *= Fix64.Max(Fix64.zero, 1 - buff.Value / Fix64.hundred);
						}
					}
				}
			}
			
			// In Explore battles, a unit whose RealCamp is not Enemy deals at least MaxHp *
			// DECIMAL_DOT_1 * (2 + min(Level/300, 4)). Example: Level 600 gives 2 + 2 = 4 times
			// DECIMAL_DOT_1 of the target's MaxHp.
			if (this.BattleType == BattleType.Explore && this.IsEnemy == false)
			{
				var limit = Fix64.DECIMAL_DOT_1 * (2 + Fix64.Min(Fix64.New(this.Level) / 300, 4));
				var add = target.MaxHp * limit;
				if (damage < add)
				{
					damage = add;
				}
			}

			return damage;
		}

		/// <summary>
		/// Against a non-guard target it hits that target once and returns 1. Against a guard it
		/// walks three floors or columns of the guard's team, hitting each selectable unit through
		/// DoMeleeAttackEx until atkCount hits are reached; a non-positive atkCount sets no cap.
		/// This branch returns atkCount as passed.
		/// </summary>
		public int DoMeleeAttack(SubUnit defer, Fix64 atkPercent, int atkCount = 1, bool isArea = false)
		{
			int count = 0;
			if (defer == null)
				return count;

			if (defer.IsGuard)
			{
				TeamData team = defer.TeamData;
				// Floors are used unless this is an area attack and RefData defines SputColumnAI,
				// in which case columns are walked in that array's order.
				bool random = !isArea || !RefData.Other.ContainsKey(UnitDataField.SputColumnAI);
				int floorState = 3;
				int[] aryState = random ? RefData.FloorAI : RefData.Other.QueryIntArray(UnitDataField.SputColumnAI, false);
				for (int i = 0; i < floorState; i++)
				{
					// If the order array has fewer than three entries, the default order 1, 2, 3
					// is used.
					int n = aryState.Length >= floorState ? aryState[i] : i + 1;
					LongArray ids = random
						? team.GetBattleFloorUnits(n, false)
						: team.GetBattleColumnUnits(n, false);
					if (ids != null)
					{
						for (int j = 0, jc = ids.Length; j < jc; j++)
						{
							SubUnit subUnit = this.BattleField.GetUnit(ids[j]);
							if (subUnit != null && !subUnit.CantSelected)
							{
								this.DoMeleeAttackEx(subUnit, atkPercent);
								count++;
								if (atkCount > 0 && count >= atkCount) break;
							}
						}

						// The unit id array is disposed after each floor or column.
						ids.Dispose();
					}

					// An area attack stops after the first floor or column that produced any hit.
					if ((atkCount > 0 && count >= atkCount) || (isArea && count > 0)) break;
				}

				return atkCount;
			}

			DoMeleeAttackEx(defer, atkPercent);
			count++;
			return count;
		}

		public void DoMeleeAttackEx(SubUnit defer, Fix64 atkPercent)
		{
			this.BattleField.FightComponent.Attack(this.Id, defer.Id, atkPercent, true, 0L, this.UnitData.AtkAttr, false);
		}

		/// <summary>
		/// Accepts units in the enemy camp and units of this unit's own team, and rejects units
		/// without a team.
		/// </summary>
		public bool CheckCampEnable(SubUnit target)
		{
			if (target?.TeamData == null)
				return false;

			if (target.BattleCamp == this.EnemyCamp)
				return true;

			if (target.TeamData == this.TeamData) // 自己的
				return true;

			return false;
		}

		/// <summary>
		/// Returns the castle's position shifted on x by a display width: place 1 uses body width,
		/// 2 head width and 3 middle width; any other place adds nothing. With no castle it returns
		/// the zero vector.
		/// </summary>
		public Fix3 GetCastlePos(int place = 1)
		{
			Fix3 pos = Fix3.zero;
			SubUnit castle = this.Castle;
			if (castle != null)
			{
				Fix64 width = Fix64.zero;
				switch (place)
				{
					case 1:
						width = this.Castle.UnitData.DisplayCfg.BodyWidth;
						break;
					case 3:
						width = this.Castle.UnitData.DisplayCfg.MiddleWidth;
						break;
					case 2:
						width = this.Castle.UnitData.DisplayCfg.HeadWidth;
						break;
				}

				pos = castle.Position;
				pos.x += width;
			}

			return pos;
		}

		// 自身在战场上的全身宽度  
		public Fix64 FullBodyWidth
		{
			get
			{
				// Castle units report their castle's body width, component units report zero, and
				// others report BodyWidth plus GlobalConstant.DefaultBody.
				if (this.IsCastle)
					return this.Castle.UnitData.DisplayCfg.BodyWidth;
				
				if (this.RefData.IsComponent)
					return Fix64.zero;
				
				return this.RefData.BodyWidth + GlobalConstant.DefaultBody;
			}
		}

		public bool InAir
		{
			get
			{
				// Castle units use their fixed Floor, 1 to 3, instead of height; other units
				// compare y with BattleInfo's MiddleStartY and HighStartY bands.
				if (UnitData != null && UnitData.IsCastleUnit)
				{
					return UnitData.Floor > 1;
				}
				return this.Position.y >= this.BattleField.BattleInfo.MiddleStartY;
			}
		}

		public bool InMiddle
		{
			get
			{
				if (UnitData != null && UnitData.IsCastleUnit)
				{
					return UnitData.Floor == 2;
				}
				return this.Position.y >= this.BattleField.BattleInfo.MiddleStartY &&
				       this.Position.y < this.BattleField.BattleInfo.HighStartY;
			}
		}

		public bool InLand
		{
			get
			{
				if (UnitData != null && UnitData.IsCastleUnit)
				{
					return UnitData.Floor == 1;
				}
				return this.Position.y < this.BattleField.BattleInfo.MiddleStartY;
			}
		}

		public Fix64 GetMapLimit(bool isLeft, bool isBattleField, bool isClose)
		{
			// GetBattleLimit also leaves a width in BattleInfo.TempWidth, which is copied into
			// DisplayCfg.CurWidth; GetCalDist reads that copy straight after calling this.
			Fix64 limit = this.BattleField.GetBattleLimit(
				isLeft, isBattleField, this.Position.y, FullBodyWidth, isClose);

			this.UnitData.DisplayCfg.CurWidth = this.BattleField.BattleInfo.TempWidth;

			return limit;
		}

		/// <summary>
		/// Melee attackers facing a castle, or a guard with a castle, measure the x gap to the
		/// castle minus the wall width that GetMapLimit stores. Every other pair uses magnitude2
		/// between positions.
		/// </summary>
		public Fix64 GetCalDist(SubUnit target, ref Fix64 atkArea)
		{
			Fix64 testDist = Fix64.zero;
			
			bool testOther = true;
			if (this.UnitData.IsClose)
			{
				if (target.IsCastle || (target.IsGuard && target.Castle != null))
				{
					// 如果是近战攻击城堡，计算与城墙的距离
					testDist = Fix64.Abs(target.Castle.Position.x - this.Position.x);
					this.GetMapLimit(!target.IsRight, true, this.UnitData.Site == 1);
					Fix64 widthOffset = this.UnitData.DisplayCfg.CurWidth;
					if (widthOffset != Fix64.zero)
					{
						testDist -= Fix64.Abs(widthOffset);
					}

					testOther = false;
				}
			}
			
			if (testOther)
			{
				testDist = (target.Position - this.Position).magnitude2;
			}

			return testDist;
		}

		public bool CheckTrigger(Fix3 pos)
		{
			return CheckTrigger(pos, Fix64.zero);
		}
		
		/// <summary>
		/// Guards in columns 1 to 3 compare from a fixed x of (2.5 + column) * -Forward. Example:
		/// column 2 with Forward 1 gives -4.5. Other units use their real position.
		/// </summary>
		public Fix3 GetComparePos()
		{
			if (false == IsGuard || null == UnitData)
				return this.Position;
			
			Fix3 pos = this.Position;
			int pillar = this.UnitData.Column;
			if (pillar >= 1 && pillar <= 3)
			{
				pos.x = (Fix64)((2.5 + pillar) * -Forward);
			}

			return pos;
		}

		/// <summary>
		/// Hit test against a box around the unit. Horizontally it extends inverse_1_2 + BodyWidth
		/// + offset either side of the x shifted by CenterOffset. Vertically it runs from 0.1 below
		/// the feet to HeadOffset.y + offset above them.
		/// </summary>
		public bool CheckTrigger(Fix3 pos, Fix64 offset)
		{
			Fix3 self = this.Position;
			self.x += this.CenterOffset.x;

			Fix3 dis = pos - self;
			return Fix64.Abs(dis.x) <= Fix64.inverse_1_2 + RefData.BodyWidth + offset &&
			       dis.y >= -0.1f && dis.y <= this.HeadOffset.y + offset;
		}
		
		public bool CheckTriggerX(Fix3 pos, Fix64 offset)
		{
			Fix3 self = this.Position;
			self.x += this.CenterOffset.x;
			return Fix64.Abs((pos - self).x) <= Fix64.inverse_1_2 + RefData.BodyWidth + offset;
		}

		/// <summary>
		/// First rejects positions behind the facing. With a negative forward, pos must not be left
		/// of this unit; otherwise it must not be right of it. Castle units then test an interval
		/// built from the castle position, CastleSize, area and the wall width that GetBattleLimit
		/// stores; other units use FixHelper.IsForwardArea.
		/// </summary>
		public bool CheckForward(Fix3 pos, Fix64 area, int forward)
		{
			if (forward < 0)
			{
				if (this.Position.x > pos.x)
					return false;
			}
			else if (this.Position.x < pos.x) return false;
			
			bool isInRange;
			if (this.IsCastleTarget || this.IsCastle)
			{
				var castle = this.Castle;
				var ctlPos = castle.Position;
				castle.BattleField.GetBattleLimit(forward < 0, true, pos.y, Fix64.zero, true); //获得坐标
				Fix64 width = castle.BattleField.BattleInfo.TempWidth;
				Fix64 left, right;
				if (castle.IsRight)
				{
					left = ctlPos.x - area + width;
					right = ctlPos.x + MapComponent.CastleSize + area;
				}
				else
				{
					left = ctlPos.x - MapComponent.CastleSize - area;
					right = ctlPos.x + area + width;
				}
				isInRange = pos.x <= right && pos.x >= left;
			}
			else
			{
				isInRange = FixHelper.IsForwardArea(pos.x, this.Position.x, area, forward > 0);
			}

			return isInRange;
		}
		
		/// <summary>
		/// With zero offset pos.y must lie between 0.1 below the feet and the head. Otherwise the
		/// band pos.y ± |offset| only has to overlap that range.
		/// </summary>
		public bool CheckTriggerY(Fix3 pos, Fix64 offset)
		{
			Fix64 min = this.Position.y - 0.1f;
			Fix64 max =  this.Position.y + this.HeadOffset.y;
			
			if (offset == Fix64.zero)
			{
				return pos.y >= min && pos.y <= max;
			}

			if (offset < 0)
			{
				offset = -offset;
			}

			Fix64 sMin = pos.y - offset;
			Fix64 sMax = pos.y + offset;
			return sMin <= max && sMax >= min;
		}

		//判断直线是否击中单位
		public bool CheckTriggerLine(Fix3 startPos, Fix3 endPos, bool noCheckCastle = false)
		{
			return CheckTriggerLine(startPos, endPos, Fix64.zero, noCheckCastle);
		}

		/// <summary>
		/// Tests only along x. The segment is ordered, and the unit's interval is either its castle
		/// span or its body half-width plus offset. It hits when the interval covers the segment or
		/// when either interval edge lies inside the segment. Example: body [4, 6] and segment [5,
		/// 10] hit because 6 lies inside. A zero-length segment counts only when covered.
		/// </summary>
		public bool CheckTriggerLine(Fix3 startPos, Fix3 endPos, Fix64 offset, bool noCheckCastle = false)
		{
			bool result = false;
			Fix64 min, max;

			Fix64 mostLeft = startPos.x;
			Fix64 mostRight = endPos.x;
			
			if (mostLeft > mostRight)
			{
				var tempX = mostRight;
				mostRight = mostLeft;
				mostLeft= tempX;
			}

			if (!noCheckCastle && (this.IsCastle || this.IsCastleTarget))
			{
				var castle = this.Castle;
				var ctlPos = castle.Position;
				castle.BattleField.GetBattleLimit(!this.IsRight, true, startPos.y, Fix64.zero, 
					true); //获得城墙坐标
				Fix64 width = castle.BattleField.BattleInfo.TempWidth;
	
				if (castle.IsRight)
				{
					min = ctlPos.x - offset + width;
					max = ctlPos.x + MapComponent.CastleSize + offset;
				}
				else
				{
					min = ctlPos.x - MapComponent.CastleSize - offset;
					max = ctlPos.x + offset + width;
				}
			}
			else
			{
				Fix64 halfWidth = Fix64.inverse_1_2 + this.RefData.BodyWidth + offset;

				min = this.Position.x - halfWidth;
				max = this.Position.x + halfWidth;
			}

			result = min <= mostLeft && max >= mostRight;

			if (!result && mostLeft != mostRight) // 点不算
			{
				result = (min >= mostLeft && min <= mostRight) || (max >= mostLeft && max <= mostRight);
			}

			return result;
		}
		
		public bool CheckTriggerLineRect(Fix3 startPos, Fix3 endPos, Fix64 offset)
		{
			bool result = false;
			
			// Castle units keep the one-axis line test; other units use a true segment and
			// rectangle intersection around CenterPos.
			if (this.IsCastle || this.IsCastleTarget)
			{
				result = this.CheckTriggerLine(startPos, endPos, offset);
			}
			else
			{
				result = FixHelper.IsLineIntersectRectangle(startPos, endPos, this.CenterPos,
					Fix64.inverse_1_2 + this.RefData.BodyWidth + offset, this.HeadOffset.y * Fix64.inverse_1_2);
			}

			return result;
		}

		/// <summary>
		/// Clamps pos into a box around CenterPos, with half-width FullBodyWidth and half-height
		/// half of HeadOffset.y, to find the nearest box point. The test passes when that point is
		/// within radius by magnitude2.
		/// </summary>
		public bool CheckInArea(Fix3 pos, Fix64 radius)
		{
			Fix3 center = this.CenterPos;
			
			Fix3 distance = (pos - center);
			Fix64 halfW = Fix64.Abs(FullBodyWidth);
			Fix64 halfH = this.HeadOffset.y * Fix64.inverse_1_2;
			
			distance.x = Fix64.Clamp(distance.x, -halfW, halfW);
			distance.y = Fix64.Clamp(distance.y, -halfH, halfH);

			distance += center;

			return (pos - distance).magnitude2 <= radius;
		}

		public bool CheckInAreaPoint(Fix3 pos, Fix64 radius)
		{
			return (pos - this.Position).magnitude2 <= radius;
		}

		/// <summary>
		/// Ellipse test with the horizontal radius equal to radius and the vertical radius 0.4
		/// times it; points on the boundary fail because the comparison is strict.
		/// </summary>
		public bool CheckInOvalPoint(Fix3 pos, Fix64 radius)
		{
			Fix64 x = this.Position.x - pos.x;
			Fix64 y = this.Position.y - pos.y;
			
			Fix64 longRadius = radius;
			Fix64 shortRadius = radius * 0.4f;
			
			return x * x / longRadius / longRadius + y * y / shortRadius / shortRadius < 1;
		}

		/// <summary>
		/// Same nearest-box test as CheckInArea, except that pos must lie on the facing side of the
		/// center and not above it.
		/// </summary>
		public bool CheckInForwardSector(Fix3 pos, Fix64 radius, int forward)
		{
			Fix3 center = this.CenterPos;
			
			if (forward < 0)
			{
				if (center.x > pos.x)
					return false;
			}
			else if (center.x < pos.x) return false;
			
			if (center.y < pos.y) return false;
			
			Fix3 distance = (pos - center);
			Fix64 halfW = Fix64.Abs(FullBodyWidth);
			Fix64 halfH = this.HeadOffset.y * Fix64.inverse_1_2;
			
			distance.x = Fix64.Clamp(distance.x, -halfW, halfW);
			distance.y = Fix64.Clamp(distance.y, -halfH, halfH);

			distance += center;

			return (pos - distance).magnitude2 <= radius;
		}

		/// <summary>
		/// Overlap of two axis-aligned boxes: pos with half extents swidth and sheight, and the
		/// body box around CenterPos.
		/// </summary>
		public bool CheckInRect(Fix3 pos, Fix64 swidth, Fix64 sheight)
		{
			Fix3 center = this.CenterPos;
			Fix64 w = Fix64.Abs(FullBodyWidth);
			Fix64 h = this.HeadOffset.y * Fix64.inverse_1_2;

			return MathUtil.IsOverlapping(pos.x - swidth, pos.y - sheight, pos.x + swidth, pos.y + sheight,
				center.x - w, center.y - h, center.x + w, center.y + h);
		}

		/// <summary>
		/// Distance from the center to the line through pos with direction slope -2, i.e. 2x + y =
		/// 2*pos.x + pos.y. The divisor 2.24 approximates the normal's length sqrt(5). Body width
		/// is subtracted before comparing with area.
		/// </summary>
		public bool CheckObliqueLine2XLeft(Fix3 pos, Fix64 area)
		{
			Fix3 center = this.CenterPos;
			Fix64 w = Fix64.Abs(FullBodyWidth);

			Fix64 c = Fix64.New(2) * pos.x + pos.y;
			return Fix64.Abs(Fix64.New(-2) * center.x + Fix64.New(-1) * center.y + c) / Fix64.New(2.24) - w <= area;
		}

		/// <summary>
		/// Mirror of the left test for the line y - 2x = pos.y - 2*pos.x, which has slope 2.
		/// </summary>
		public bool CheckObliqueLine2XRight(Fix3 pos, Fix64 area)
		{
			Fix3 center = this.CenterPos;
			Fix64 w = Fix64.Abs(FullBodyWidth);

			Fix64 c = Fix64.New(-2) * pos.x + pos.y;
			return Fix64.Abs(Fix64.New(2) * center.x + Fix64.New(-1) * center.y + c) / Fix64.New(2.24) - w <= area;
		}

		public float GetAnimTime(string anim)
		{
			return SingleComponent<SpineDataComponent>.Instance.GetAnimTime(this.ModelId, anim);
		}

		/// <summary>
		/// Scales animation playback to the attack interval. The interval is SpecialAtkSpeed when
		/// positive, otherwise CfgAtkSpeed, and the clip length falls back to inverse_1_5 when not
		/// positive. Short clips play at cfg/AtkSpeed; long ones at clip/max(0.1, cfg-0.2) *
		/// cfg/AtkSpeed. Example: cfg 1.0, AtkSpeed 0.5, clip 1.2 gives 1.2/0.8 * 2 = 3.0. The
		/// result never drops below DECIMAL_DOT_3.
		/// </summary>
		public Fix64 GetAtkMotionSpeed(string motion)
		{
			Fix64 motionSpeed = Fix64.one;
			Fix64 cfgAtkSpeed = this.UnitData.BattleData.SpecialAtkSpeed > 0 ? this.UnitData.BattleData.SpecialAtkSpeed : this.UnitData.BattleData.CfgAtkSpeed;

			Fix64 timeR = (Fix64)GetAnimTime(motion);
			if (timeR <= Fix64.zero) timeR = Fix64.inverse_1_5;

			if (timeR < cfgAtkSpeed - 0.2f) // 动作比攻速短（0.2）
			{
				motionSpeed = cfgAtkSpeed / this.UnitData.AtkSpeed; // 动作的播放时间 = 配置个攻速
			}
			else // 攻速加快时，动作需要调快播放且把动画变成按开始时间和结束时间的差值来播
			{
				motionSpeed = timeR / Fix64.Max(0.1f, cfgAtkSpeed - 0.2f) * (cfgAtkSpeed / this.UnitData.AtkSpeed);
			}

			if (motionSpeed < Fix64.DECIMAL_DOT_3)
			{
				motionSpeed = Fix64.DECIMAL_DOT_3;
			}
				
			return motionSpeed;
		}

		/// <summary>
		/// The "Atk" alias resolves to Int for magic attackers and Atn for all others.
		/// </summary>
		public Fix64 GetBaseAttr(string attrType)
		{
			if (attrType == "Atk")
			{
				if (this.UnitData.AtkType == AtkType.Magic) attrType = "Int";
				else attrType = "Atn";
			}

			return this.UnitData.UnitAttr.GetBaseValue(attrType);
		}

		/// <summary>
		/// Plays only on the first life and not when the battle sets NoAppear. While the clip runs,
		/// the unit holds one custom AI count and one unselectable hold and hides its bar. The
		/// completion callback returns to Idle and undoes each of those one for one, so the counts
		/// stay balanced.
		/// </summary>
		public void PlayAppearAnim()
		{
			if (this.DieCount == 0)
			{
				if (this.BattleField.BattleInfo.Other.QueryBoolean(DKey.NoAppear))
					return;
				
				string animator = this.RefData.Other.QueryString(UnitAttrField.Motion_AppearX, null);
				if (!string.IsNullOrEmpty(animator))
				{
					this.RefreshCustomeAI(true, 1);
					this.AddCanSelect();
					this.BarComponent.ShowBar(false);
					this.SpineBone.Play(animator, 1, () =>
					{
						this.SetUnitState(UnitState.Idle);
						this.BarComponent.ShowBar(true);
						this.ReleaseCanSelect();
						this.RefreshCustomeAI(false, 1);
					});
				}
			}
		}

		/// <summary>
		/// These three flags are set only in Init, from UnitType and UnitData.
		/// </summary>
		public bool IsCastle { get; private set; }
		public bool IsCastleTarget { get; private set; }
		public bool IsNormalCastle { get; private set; }
		
		public bool IsCastleUnit
		{
			get { return IsCastle || IsCastleTarget; }
		}

		/// <summary>
		/// Caches the level so a value remains readable after UnitData is cleared; the same applies
		/// to m_Quality.
		/// </summary>
		private int m_Level;
		public int Level
		{
			get
			{
				if (this.UnitData != null) m_Level = this.UnitData.Level;

				return m_Level;
			}
		}
		
		private int m_Quality;
		public int Quality
		{
			get
			{
				if (this.UnitData != null) m_Quality = this.UnitData.Quality;

				return m_Quality;
			}
		}
		
		public bool IsSummon { get; private set; }

		public long MasterID { get; private set; }

		public void ShowGo(bool isShow)
		{
		}

		public string GetName()
		{
			return SingleComponent<UnitHelper>.Instance.GetUnitTopName(this.UnitId);
		}

		/// <summary>
		/// Null when the unit has no model, as decided by LoadGameObject.
		/// </summary>
		public SpineBoneComponent SpineBone
		{
			get
			{
				if (!this.ExistModel) return null;
				return this.Logic?.GetComponent<SpineBoneComponent>();
			}
		}

		public bool ExistModel { get; private set; }

		/// <summary>
		/// True when this unit's castle exists, is alive and is not of the Wall race;
		/// GetDamageReduce uses it to apply the target's LordDamageDec.
		/// </summary>
		public bool IsLord
		{
			get
			{
				var castle = this.Castle;
				return castle != null && !castle.IsDie && !(castle.UnitData.Race == UnitRace.Wall);
			}
		}

		public bool IsBoss
		{
			get { return this.UnitData.IsBoss; }
		}

		public UnitType UnitType { get; private set; }

		public TeamData TeamData
		{
			get
			{
				// Units whose data has no team fall back to the first team of their current camp
				// that BattleField associates with them.
				if (this.UnitData?.TeamData == null)
					return this.BattleField?.GetFirstTeamByUnit(this.BattleCamp, this);

				return this.UnitData?.TeamData;
			}
		}

		public TeamData EnemyTeamData
		{
			get { return this.BattleField?.GetFirstTeamByUnit(this.EnemyCamp, this); }
		}
		
		
		public BattleTeamData BattleTeamData
		{
			get { return this.TeamData as BattleTeamData; }
		}

		public SubUnit Castle
		{
			get
			{
				// A castle is its own Castle; other units reach theirs through their team.
				if (this.IsCastle)
					return this;

				return this.TeamData?.Castle?.SubUnit;
			}
		}

		public SubUnit EnemyCastle
		{
			get { return this.EnemyTeamData?.Castle?.SubUnit; }
		}
		
		public SubUnit GetCastle(bool isEnemy)
		{
			if (!isEnemy)
				return this.Castle;
			else
				return this.EnemyCastle;
		}

		// 底层坐标
		public Fix3 HitedOffset
		{
			// The stored offset is in unmirrored space; multiplying x by Forward flips it to the
			// side the unit faces.
			get { var pos = this.m_HitedOffset; pos.x *= this.Forward; return pos; }
		}

		// 底层坐标
		public Fix3 HitedPos
		{
			get { return this.Position + HitedOffset; }
		}

		public bool IsHero
		{
			// Counts only Guard and Charger; the SureCrit check in GetIsCrit tests UnitType.Hero
			// separately.
			get { return this.UnitType == UnitType.Guard || this.UnitType == UnitType.Charger; }
		}

		public bool IsGuard
		{
			get { return this.UnitType == UnitType.Guard; }
		}

		public bool IsCharger
		{
			get { return this.UnitType == UnitType.Charger; }
		}

		public bool IsArmor
		{
			get { return this.UnitType == UnitType.Armor; }
		}

		public bool CantAttack
		{
			get
			{
				if (this.UnitData.CanAttack == false)
					return true;

				if (this.InCustomAI)
					return true;

				return false;
			}
		}

		/// <summary>
		/// This getter has a side effect. When a buff forbids attacking and the unit is not in
		/// ground, it forces the Idle state. The state check runs first, so a unit busy in another
		/// state returns true without being reset.
		/// </summary>
		public bool IsUnAbleAttack
		{
			get
			{
				if (this.UnitState != UnitState.Idle && this.UnitState != UnitState.Run)
					return true;

				if (this.SkillComponent != null && SkillComponent.InSkillCount > 0)
					return true;

				if (this.MoveComponent != null && this.MoveComponent.IsHitBack)
					return true;
				
				if (this.BuffComponent != null && this.BuffComponent.UnableAtk)
				{
					if (!this.InGround)
						this.SetUnitState(UnitState.Idle);
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Same idle-forcing side effect as IsUnAbleAttack, triggered by a buff that forbids
		/// movement.
		/// </summary>
		public bool IsUnAbleMove
		{
			get
			{
				if (this.SkillComponent != null && SkillComponent.InSkillCount > 0)
					return true;

				if (this.BuffComponent != null && this.BuffComponent.UnableMove)
				{
					if (!this.InGround)
						this.SetUnitState(UnitState.Idle);
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Backing count of unselectable holds. The getter adds 1 while Enable is false and counts
		/// the holds only while UnitAttr is set. AddCanSelect and ReleaseCanSelect change it
		/// through a read of the getter and a write to the setter.
		/// </summary>
		private int m_CantCount;
		public int CantSelectedCount
		{
			get
			{
				int count = 0;
				if (!Enable)
					count += 1;
				if (this.UnitAttr != null)
					count += m_CantCount;

				return count;
			}
			private set
			{
				m_CantCount = value;
			}
		}

		public bool CantSelected
		{
			get
			{
				return IsDie || this.CantSelectedCount > 0;
			}
		}

		public bool InGround
		{
			get
			{
				UnitGroundComponent ugc = this.Logic?.GetComponent<UnitGroundComponent>();
				return ugc != null && ugc.InGround;
			}
		}

		public bool Invincible
		{
			get
			{
				bool rst = false;
				if (this.BuffComponent != null)
				{
					rst = this.BuffComponent.Invincible;
				}

				return rst;
			}
		}

		/// <summary>
		/// Pooled reference counter; while its count is positive the unit is under custom AI and
		/// CantAttack reports true.
		/// </summary>
		private RefCounter m_CustomAI;

		public bool InCustomAI
		{
			get { return m_CustomAI != null && m_CustomAI.RefCount > 0; }
		}

		public Fix64 LeftLimit
		{
			get { return this.GetMapLimit(true, false, this.RefData.IsClose && this.UnitData.Site == 1); }
		}

		public Fix64 RightLimit
		{
			get { return this.GetMapLimit(false, false,  this.RefData.IsClose && this.UnitData.Site == 1); }
		}

		public BattleCamp RealCamp { get; private set; }
		
		public BattleCamp BattleCamp
		{
			get
			{
				// Refreshed only while alive, so mutiny camp changes show here, while RealCamp
				// keeps the camp set at Init.
				if (this.IsDie == false)
					this.m_BattleCamp = this.UnitData.BattleCamp;

				return this.m_BattleCamp;
			}
		}

		public BattleCamp EnemyCamp
		{
			get { return this.BattleCamp == BattleCamp.Player ? BattleCamp.Enemy : BattleCamp.Player; }
		}

		public BattleCamp GetBattleCamp(bool isEnemy)
		{
			if (!isEnemy)
				return this.BattleCamp;
			else
				return this.EnemyCamp;
		}

		/// <summary>
		/// Derives from RealCamp, so it ignores mutiny; GetBattleCamp follows the current camp.
		/// </summary>
		public BattleCamp GetRealBattleCamp(bool isEnemy)
		{
			BattleCamp camp = this.RealCamp;
			if (isEnemy)
			{
				camp = BattleHelper.EnemyCamp(this.RealCamp);
			}
			else
			{
				camp = this.RealCamp;
			}

			return camp;
		}

		public bool IsEnemy
		{
			// Uses RealCamp, which is fixed at Init; IsEnemyNow below follows the current,
			// possibly mutinied, camp.
			get {  return this.RealCamp == BattleCamp.Enemy; }
		}
		
		public bool IsEnemyNow
		{
			get {  return this.BattleCamp == BattleCamp.Enemy; }
		}

		public bool IsRight { get; set; }

		public bool IsRightNow { get; set; }

		private bool m_InRelive;

		public bool InRelive
		{
			// Reads as true only while the unit is also dead, so a stale flag on a living unit is
			// ignored.
			get { return m_InRelive && IsDie == true; }
			set { m_InRelive = value; }
		}

		bool m_IsDie = false;

		public bool IsDie
		{
			get { return m_IsDie == true || this.Enable == false; }
			// The setter publishes UnitAliveState only when a unit becomes dead during battle;
			// setting false, as Init does, publishes nothing.
			set
			{
				m_IsDie = value;
				if (this.BattleField.InBattle == true && m_IsDie)
				{
					this.BattleField.MsgManager.Publish($"UnitAliveState", Id, !m_IsDie);
				}
			}
		}

		public int Hp
		{
			get
			{
				// Dead units report 0, and units without a LifeComponent report full MaxHp.
				if (IsDie)
					return 0;

				if (this.LifeComponent == null)
					return this.MaxHp;
				return this.LifeComponent.CurHp;
			}
		}

		private int m_MaxHp;
		public int MaxHp
		{
			get
			{
				// MaxHp is cached while alive so that HpPercent and damage formulas still see the
				// last value after death.
				if (this.IsDie == false)
					this.m_MaxHp = this.UnitData.Hp;

				return m_MaxHp;
			}
		}
		
		public Fix64 HpPercent
		{
			get
			{
				// Returns a fraction from 0 to 1, and 0 when MaxHp is not positive, which avoids a
				// division by zero.
				var mh = this.MaxHp;
				if (mh <= 0)
					return Fix64.zero;
				return Fix64.New(this.Hp) / mh;
			}
		}

		/// <summary>
		/// A summon with a lifetime spawned during battle adds one to its team's SummonNum, which
		/// Dead subtracts again. If it has the share ability it subscribes to split incoming damage
		/// with its peers.
		/// </summary>
		protected virtual void RegisterMsg()
		{
			if (this.UnitData.IsSummon && this.UnitData.ExistLiveTime && this.BattleField.InBattle &&
			    this.UnitData.TeamData != null)
			{
				this.TeamData.BattleData.SummonNum++;
				if (this.UnitData.Ability.CheckAbility(AbilityTag.AbilityTag_SummonShareEach))
				{
					this.Subscribe<int, long, long>(BattleMsg.SummonShareEach, OnSummonShareEach, true);
				}
			}
		}

		/// <summary>
		/// Shared damage arrives as type 101, which DoDamage2 excludes from sharing, so a shared
		/// portion is never broadcast again.
		/// </summary>
		private void OnSummonShareEach(int damage, long id, long fromUnitId)
		{
			this.OnDamage(damage, id, fromUnitId, 101);
		}

		/// <summary>
		/// The id is the unit that broadcast the share, so that unit skips its own message, as does
		/// any call naming a missing or dead source.
		/// </summary>
		void OnDamage(int damage, long id, long fromUnitId, long damageType = 0)
		{
			if (this.IsDie)
				return;

			SubUnit subUnit = this.BattleField.GetUnit(id);
			if (subUnit == null || subUnit.IsDie || subUnit == this)
				return;

			this.Damage(damage, false, fromUnitId, damageType);
		}

		#region 初始化

		/// <summary>
		/// Frame updates and message subscriptions are registered only for real battles (BattleType
		/// not None).
		/// </summary>
		public virtual void Awake(UnitData data, Fix3 worldPos)
		{
			Init(data, worldPos, false);

			if (BattleType != BattleType.None)
			{
				RegisterMsg();
				this.BattleField.FrameTimer.BattleFrameUpdate += this.OnBattleUpdate;
			}
		}

		/// <summary>
		/// Binds a unit to its data for a first spawn or a relive, and the order matters. Data,
		/// flags and camp are set first, then any previous logic object is dropped before Awake.
		/// The unit is registered with BattleUnit and given selection holds, then the model and
		/// components load, and finally spawn events are published.
		/// </summary>
		public void Init(UnitData data, Fix3 worldPos, bool isRelive)
		{
			data.SubUnit = this;
			this.UnitData = data;
			this.BattleData = this.UnitData.BattleData;
			this.BattleType = data.TeamData.BattleType;
			this.IsRight = this.IsRightNow = data.TeamData.IsRightSide;
			this.UnitId = this.UnitData.UnitId;
			this.UnitType = this.RefData.UnitType;
			this.Position = worldPos;
			this.UnitState = UnitState.Idle;
			this.IsDie = false;
			this.InRelive = false;
			this.HatredCount = 0;
			this.DieTime = 0;
			// Clears all unselectable holds left from a previous life before new ones are added
			// below.
			this.CantSelectedCount = 0;
			this.OnDamageAction = null;

			if (isRelive)
			{
				this.DieCount++;
				this.BattleData?.SetBoolean(DKey.DelayRelive, false);
			}
			else this.DieCount = 0;

			// Passing -1 disposes any custom AI counter left from a previous life, whatever its
			// count.
			this.RefreshCustomeAI(false, -1);
			this.IsCastle = this.UnitType == UnitType.Castle;
			this.IsCastleTarget = this.UnitType == UnitType.Guard || this.UnitType == UnitType.Armor;
			this.IsNormalCastle = this.UnitData.IsNormalCastle;
			this.RealCamp = this.m_BattleCamp = this.UnitData.RealCamp;
			this.UnitAttr = this.UnitData.UnitAttr;
			this.m_Level = this.UnitData.Level;
			this.m_Quality = this.UnitData.Quality;
			this.IsSummon = this.UnitData.IsSummon;
			this.MasterID = this.UnitData.MasterID;

			if (this.Logic != null)
			{
				if (BattleField.IsLogic)
					this.RemoveComponent<ServerLogicUnit>();
				this.Logic = null;
			}
			this.Awake();
			this.BattleField.BattleUnit.AddBattleUnit(this);
			// The unit starts with one unselectable hold, one more for races at or beyond Prefab,
			// and one more when BattleData carries InitCantSelect. Each needs a ReleaseCanSelect
			// before the unit can be targeted.
			this.AddCanSelect();
			
			if (RefData.UnitRace >= UnitRace.Prefab)
			{
				this.AddCanSelect();
			}

			if (this.BattleData?.QueryBoolean(DKey.InitCantSelect) ?? false)
			{
				this.BattleData.RemoveOther(DKey.InitCantSelect);
				this.AddCanSelect();
			}
			
			LoadGameObject(SpawnType.Unit);

			this.Logic.AddComponent<UnitBuffComponent>();
			this.Logic.AddComponent<UnitBarComponent>();

			this.BattleField.MsgManager.Publish($"AfterUnitInit", Id);
			if (IsBoss && !IsSummon)
				this.BattleField.MsgManager.Publish($"AfterLoadBoss", Id);
			
			this.BattleField.MsgManager.Publish($"UnitAlive", Id, true);
			if (this.BattleField.InBattle)
			{
				this.PlayAppearAnim();
			}
		}

		/// <summary>
		/// Dead units do nothing. Once the battle stops, non-castle units are forced to Idle if the
		/// battle is over; otherwise LogicUpdate runs.
		/// </summary>
		public virtual void OnBattleUpdate()
		{
			if (this.IsDie)
				return;

			if (BattleField.InBattle == false)
			{
				if (BattleField.IsOver && !IsCastle)
				{
					this.SetUnitState(UnitState.Idle);
				}
				return;
			}
			LogicUpdate();
		}
		
		/// <summary>
		/// Forwards the frame to BattleInfo and ends a mutiny once the unit is dead, its mutiny
		/// time has passed or its side has no units left. Exceptions are logged so that one unit's
		/// failure does not break the frame loop.
		/// </summary>
		private void LogicUpdate()
		{
			try
			{
				this.BattleField.BattleInfo.OnUnitUpdate(this);

				var time = BattleField.BattleUnit.GetMutinyTime(Id);
				if (time > 0)
				{
					if (this.IsDie || this.BattleField.FrameTimer.FixedTime >= time || this.BattleField.BattleInfo.GetAllNum(this.IsEnemy) <= 0)
					{
						BattleField.BattleUnit.SetMutinyUnit(Id, Fix64._one, 0);
					}
				}
			}
			catch (Exception e)
			{
				Log.Error(e.ToString());
			}
		}
		
		public override void LoadGameObject(SpawnType spawnType)
		{
			ModelId = this.UnitData.Model;
			ExistModel = !RefData.HideModel && !string.IsNullOrEmpty(ModelId);
			if (ExistModel)
			{
				// Prefab races and model ids that do not parse as integers switch the spawn type
				// to Battle, which in turn leaves ExistModel false.
				if (RefData.UnitRace == UnitRace.Prefab || !int.TryParse(ModelId, out _))
				{
					// 当模型不是数值类型时
					spawnType = SpawnType.Battle;
				}
				ExistModel = ExistModel && spawnType == SpawnType.Unit;
			}

			this.FlipX = this.BattleField.GetCastleDirect(TeamData) < 0;

			base.LoadGameObject(spawnType);
			if (this.UnitData != null)
			{
				LocalScale = Fix3.one * this.RefData.Scale;
			}
			else
			{
				LocalScale = Fix3.one;
			}

			// Offsets depend on LocalScale, so RefreshUnitPos has to run after the scale is set.
			RefreshUnitPos();

			if (ExistModel)
			{
				Logic.AddComponent<SpineBoneComponent>();
				return;
			}

			SetFlipX(this.FlipX);
		}

		public void RefreshModel()
		{
		}

		protected override void OnRefreshBefore()
		{
		}

		/// <summary>
		/// Computes center, head and hit offsets. A castle with a matching config takes the
		/// config's y as its center and 1.8 times that as its head. Other units raise RefData's
		/// offsets by add = (HpOffset + 1) * 0.8 / scale: half of add for the center, add plus 0.2
		/// (guided) or 0.1 for the head. Example: HpOffset 0 at scale 2 gives add 0.4.
		/// </summary>
		public void RefreshUnitPos()
		{
			if (this.UnitData == null || BattleField == null) return;

			bool normal = true;
			if (IsCastle)
			{
				int step = SingleComponent<SlotHelper>.Instance.GetSlotStep(this.UnitData.Level, this.UnitData.UnitId);
				int stepId = 47 + step;
				var cfg = SingleComponent<CastleHelper>.Instance.GetCastleConfig(this.UnitData.CastleModel, stepId);
				if (cfg != null)
				{
					m_CenterOffset = Fix3.New(Fix64.zero, cfg.Offset.y);
					m_HeadOffset = m_CenterOffset * 1.8f;
					normal = false;
				}
			}

			if (normal)
			{
				m_HeadOffset = RefData.HeadOffset;
				m_CenterOffset = RefData.CenterOffset;

				Fix64 add = (RefData.HpOffset + 1) * 0.8f / LocalScale.x;
				m_CenterOffset += Fix3.up * (0.5f * add);
				m_HeadOffset += Fix3.up * (add + (this.Other.QueryBoolean(UnitDataField.ExistGuide, false) ? 0.2f : 0.1f));
			}

			// A zero hit offset falls back to the center offset.
			m_HitedOffset = RefData.HitedOffset;
			if (m_HitedOffset == Fix3.zero)
			{
				m_HitedOffset = m_CenterOffset;
			}
		}

		public virtual void OnInited()
		{
		}

		protected virtual void OnPreStateChange(UnitState unitState)
		{
		}

		#endregion

		#region CustomeAI控制

		/// <summary>
		/// Adding creates a pooled counter if none exists and retains count. Releasing with a
		/// positive count drops that many. A negative count, or a count that has fallen to zero or
		/// below, disposes the counter and nulls it. Example: Ref retains 1 and later releases 1,
		/// which leaves no counter.
		/// </summary>
		public void RefreshCustomeAI(bool isAdd, int count = 1)
		{
			if (isAdd)
			{
				if (this.m_CustomAI == null)
				{
					this.m_CustomAI = Pool<RefCounter>.Take();
				}

				this.m_CustomAI.Retain(count);
			}
			else
			{
				if (this.m_CustomAI != null)
				{
					if (count > 0)
					{
						this.m_CustomAI.Release(count);
					}
					if (count < 0 || this.m_CustomAI.RefCount <= 0)
					{
						this.m_CustomAI.Dispose();
						this.m_CustomAI = null;
					}
				}
			}
		}

		#endregion

		#region 战斗逻辑

		/// <summary>
		/// Only units whose real camp is Enemy report HP loss to the team total. In Against battles
		/// only heroes report, in boss-damage battles only the boss, and from Test_Sum onward only
		/// castles. NoRecordDamage units report nothing at all. Armor always triggers a
		/// RefreshArmor message.
		/// </summary>
		public void SendCostHp(int cost)
		{
			if (this.IsEnemy)
			{
				bool isRefresh = true;
				if (this.RefData.Other.QueryBoolean("NoRecordDamage"))
				{ // 无记录
					return;
				}

				if (BattleField.BattleKind == BattleKind.Against)
				{
					if (!this.RefData.IsHero)
					{
						isRefresh = false;
					}
				}
				else if (BattleField.IsBossDamage)
				{
					if (BattleField.Boss != this) // 记录boss伤害
					{
						isRefresh = false;
					}
				}
				else if (BattleField.BattleKind >= BattleKind.Test_Sum && !this.IsCastle)
				{
					isRefresh = false;
				}
				
				if (isRefresh)
				{
					this.BattleField.RefreshTeamHp(this.TeamData, cost);
				}
			}

			if (this.IsArmor)
			{
				this.BattleField.MsgManager.Publish("RefreshArmor", this.Id);
			}
		}

		/// <summary>
		/// Kills the unit once; disposed or already dead units are ignored.
		/// </summary>
		public virtual void Dead(long fromId = 0)
		{
			if (this.IsDisposed || this.IsDie)
				return;
			
			// IsDie is set first, so any re-entrant Dead or damage call made by the hooks below
			// returns at once.
			this.IsDie = true;
			this.InRelive = false;
			
			this.BattleData.SetOther(DKey.DieSourceId, fromId);
			
			//死亡时，如果是支援召唤物，需要减少召唤物数量
			if (this.BattleField.InBattle && this.UnitData.IsSummon && this.UnitData.ExistLiveTime)
			{
				this.UnitData.TeamData.BattleData.SummonNum--;
			}
			//如果是召唤物，能增加阿修罗技能充能
			if (this.UnitData.IsSummon && this.UnitData.MasterID > 0 && this.UnitData.MasterSkill > 0)
			{
				var master = this.BattleField.GetUnit(this.UnitData.MasterID);
				if (master != null && master.SkillComponent != null)
				{
					master.SkillComponent.GetSkillData(this.UnitData.MasterSkill)?.RefreshSummon();
				}
			}

			if (!this.InCustomAI)
			{
				this.SkillComponent.CheckSkills(false);
			}

			if (this.IsArmor)
			{
				this.BattleField.MsgManager.Publish("RefreshArmor", this.Id);
			}
			
			OnDead?.Invoke();
			// OnDead fires at most once per death, because it is cleared after invoking.
			OnDead = null;
			
			// 死亡前更新
			LogicUpdate();
			
			SingleComponent<BuffHelper>.Instance.ReleaseBuff(
				this.BattleField, this.Id, fromId, MethodTriggerType.Dead);
			this.BattleField.MsgManager.Publish($"UnitAlive", Id, false);
			
			//死亡时通知召唤者死亡buff触发
			if (this.IsSummon)
			{
				SubUnit hero = this.BattleField.BattleUnit.Get(this.MasterID, false);
				if (hero != null && hero.IsDie == false)
				{
					SingleComponent<BuffHelper>.Instance.ReleaseBuff(
						this.BattleField, MasterID, Id, MethodTriggerType.SummonDie);
				}
			}
			
			this.BattleField.MsgManager.Publish($"UnitDie", this.Id); // 死亡消息
			this.BattleField.ClearCampAttrGroup(this.BattleCamp, this.Id);
			this.BattleField.ClearCampAttrGroup(this.EnemyCamp, this.Id);
			this.BattleField.BattleUnit.SetMutinyUnit(Id, Fix64._one, 0);

			// Resets the counters used by AddSkillCoolTime, which checks IsDie after its wait and
			// does not decrement again.
			this.BattleData.CantCooldown = 0;
			this.BattleData.CantRelease = 0;
			
			this.BattleField.BattleUnit.RemoveBattleUnit(this.Id, false);
		}

		/// <summary>
		/// The model, skills and buffs are cleared before the base pre-dispose runs.
		/// </summary>
		public override void PreDispose()
		{
			this.Logic.ClearModel();
			this.SkillComponent?.PreDispose();
			this.BuffComponent?.ClearBuffs();
			base.PreDispose();
		}

		protected override void OnDisposed()
		{
			// Unhooks the frame update added in Awake, and disposes any custom AI counter whatever
			// its count.
			this.BattleField.FrameTimer.BattleFrameUpdate -= this.OnBattleUpdate;
			base.OnDisposed();
			this.RefreshCustomeAI(false, -1);
			m_HitedOffset = Fix3.zero;
		}
		
		/// <summary>
		/// Marks the unit dead and removes it from BattleUnit without the death hooks, buff
		/// triggers or messages that Dead runs.
		/// </summary>
		public virtual void Clear(bool isDispose = true)
		{
			if (this.IsDisposed) 
				return;
			
			this.IsDie = true;
			this.BattleField.BattleUnit.RemoveBattleUnit(this.Id, isDispose);
		}

		/// <summary>
		/// Kills outright, skipping the damage pipeline. The recorded damage is current HP plus
		/// shield. A summon killed by its own master credits no killer (fromId becomes 0). Returns
		/// the amount recorded, or 0 if the unit was already dead.
		/// </summary>
		public int ForceDead(long fromId, long damageType)
		{
			int hp = 0;
			if (!IsDie)
			{
				if (fromId > 0 && this.UnitData != null && this.UnitData.IsSummon && this.UnitData.MasterID > 0)
				{
					SubUnit master = BattleField.GetUnit(this.UnitData.MasterID);
					if ((master == null ? 0 : master.Id) == fromId)
					{
						fromId = 0;
					}
				}
				var lifeCmt = this.LifeComponent;
				if (lifeCmt != null)
				{
					hp = lifeCmt.CurHp + lifeCmt.CurShield;

					SendCostHp(hp);

					SubUnit fromUnit = fromId > 0 ? BattleField.GetUnit(fromId) : null;
					DamageCount(fromUnit, hp, 0, GetSkillKind(damageType));
				}

				Dead(fromId);
			}

			return hp;
		}
		
		/// <summary>
		/// Direct overrides the argument, with a negative value meaning flipped. Otherwise immobile
		/// bosses and castles flip when their real camp is Enemy.
		/// </summary>
		public void SetFlipX(bool isFlipX)
		{
			if (this.UnitData.Direct != 0)
			{
				isFlipX = this.UnitData.Direct < 0;
			}
			else if ((!this.UnitData.IsCanMoveUnit && this.IsBoss) || this.UnitData.IsCastle)
			{
				isFlipX = this.IsEnemy;
			}

			this.FlipX = isFlipX;
		}

		/// <summary>
		/// Changes state and plays its animation, returning the animation name or empty. Run is
		/// refused when the unit cannot move, and a dead unit accepts only Die. Any pending
		/// animation action is flushed first. States above Run leave ground and stealth. A
		/// BattleData motion overrides the default clip, and without a SpineBone the action runs at
		/// once.
		/// </summary>
		public string SetUnitState(UnitState unitState, Action action = null, bool isSendAnim = true,
			float motionSpeed = 1)
		{
			if (unitState == UnitState.Run)
			{
				if ((this.MoveComponent != null && this.MoveComponent.MoveSpeed <= 0) ||
				    (this.BuffComponent != null && this.BuffComponent.UnableMove))
					return string.Empty;
			}
			
			this.SpineBone?.InvokeAnimAction();
			
			if (IsDie && unitState != UnitState.Die)
			{
				return string.Empty;
			}

			string animator = string.Empty;
			bool stateChange = true;
			// Repeating Idle, Run or Die is not a state change, but repeating Attack or Skill is,
			// so the pre and post hooks run again for each new attack.
			if (this.UnitState == unitState && (this.UnitState < UnitState.Attack || this.UnitState == UnitState.Die))
			{
				stateChange = false;
			}
			
			if (stateChange)
				OnPreStateChange(unitState);
			
			this.UnitState = unitState;
			if (isSendAnim)
			{
				if (this.UnitState > UnitState.Run)
				{
					this.Logic.GetComponent<UnitGroundComponent>()?.ExitGround();
					this.Logic.GetComponent<UnitStealthComponent>()?.ExitStealth();
				}

				string motion = string.Empty; // 强制动作
				bool loop = false;
				switch (UnitState)
				{
					case UnitState.Idle:
						if (this.IsNormalCastle)
						{
							animator = this.Logic.GetComponent<CastleComponent>()?.AnimKey;
						}
						else
						{
							animator = GlobalConstant.Idle;
							motion = this.UnitData.BattleData.QueryString("Motion_Idle");
						}
						loop = true;
						break;
					case UnitState.Run:
						if (this.IsNormalCastle)
						{
							animator = this.Logic.GetComponent<CastleComponent>()?.MoveAnimKey;
						}
						else
						{
							animator = GlobalConstant.Move;
							motion = this.UnitData.BattleData.QueryString("Motion_Move");
						}
						loop = true;
						break;
					case UnitState.Attack:
						if (this.IsNormalCastle)
						{
							animator = this.Logic.GetComponent<CastleComponent>()?.AtkAnimKey;
						}
						else
						{
							int specialCount = this.UnitData.BattleData.QueryInt("Motion_SkillAtkNum");
							if (specialCount > 0 && specialCount <= SpineDataComponent.SkillAtkAnimTypes.Count)
							{
								// Random.Next picks one of the first specialCount skill-attack
								// clips; the count is accepted only within the table's size.
								animator = SpineDataComponent.SkillAtkAnimTypes[Random.Next(specialCount)];
							}
							else if (this.RefData.AtkAnimCount > 0 && this.RefData.AtkAnimCount <= SpineDataComponent.AtkAnimTypes.Count)
							{
								animator = SpineDataComponent.AtkAnimTypes[Random.Next(this.RefData.AtkAnimCount)];
							}
							else
							{
								animator = GlobalConstant.Attack;
							}
							 
							motion = this.UnitData.BattleData.QueryString("Motion_Attack");
						}
						break;
					case UnitState.Skill:
						if (this.IsNormalCastle)
						{
							animator = this.Logic.GetComponent<CastleComponent>()?.AnimKey + "_Skill";
						}
						else
						{
							animator = GlobalConstant.Skill;
						}
						motion = this.UnitData.BattleData.QueryString("Motion_Skill");
						break;
					case UnitState.Die:
						if (this.IsNormalCastle)
						{
							animator = this.Logic.GetComponent<CastleComponent>()?.AnimKey + "_Broken";
						}
						else if (!this.BattleData.QueryBoolean(DKey.DeadDisplay))
						{
							animator = GlobalConstant.Die;
							motion = this.UnitData.BattleData.QueryString("Motion_Die");
						}
						break;
				}
				
				if (!string.IsNullOrEmpty(motion))
				{
					animator = motion; // 强制动作
				}
				
				if (!string.IsNullOrEmpty(animator))
				{
					if (this.SpineBone != null)
					{
						this.SpineBone.Play(animator, motionSpeed, action, loop, UnitState.Die == this.UnitState);
					}
					else if (action != null)
					{
						action.Invoke();
					}
				}
			}

			if (stateChange)
				OnStateChanged();
			
			return animator;
		}

		protected virtual void OnStateChanged()
		{
		}

		#endregion

		#region Check

		/// <summary>
		/// A charger with no enemy castle targets on its team is never full; otherwise it is full
		/// once HatredCount reaches BattleData.Hatred.
		/// </summary>
		public bool IsHatredFull()
		{
			if (this.RefData.UnitType == UnitType.Charger && !this.TeamData.ExistBattleCastleTargets())
				return false;

			return this.UnitData.BattleData.Hatred <= this.HatredCount;
		}

		/// <summary>
		/// Type 0 is a normal attack. Skill ids above 9999999 count as normal when their config's
		/// release type is NormalAtk or flags NormalAtk. Every other type, 9999999 itself included,
		/// is not a normal attack.
		/// </summary>
		public bool IsNormalAtk(long damageType)
		{
			bool normal = damageType == 0;
			if (damageType > 9999999 && !BattleField.UnAvailableSkill(damageType))
			{
				UnitSkillConfig cfg = BattleField.SkillRelease.Get(damageType)
					.Query<UnitSkillConfig>(DKey.Config);
				normal = cfg.SkillReleaseType == SkillReleaseType.NormalAtk || cfg.Other.QueryBoolean("NormalAtk");
			}

			return normal;
		}
		
		/// <summary>
		/// 获得技能类型
		/// </summary>
		/// <param name="damageType"></param>
		/// <returns></returns>
		public int GetSkillKind(long damageType)
		{
			// Type 0 yields 52, a skill id yields its category's kind, and any other type yields
			// 0.
			bool normal = damageType == 0;
			int skillKind = 0;
			if (damageType > 9999999 && !BattleField.UnAvailableSkill(damageType))
			{
				UnitSkillConfig cfg = this.BattleField.SkillRelease.Get(damageType).Query<UnitSkillConfig>(DKey.Config);
				skillKind = UnitSkillConfigCategory.Instance.GetSkillKind(cfg.Id);
			}

			if (normal)
			{
				skillKind = 52; // 普攻
			}
			
			return skillKind;
		}

		/// <summary>
		/// 是否是主技能
		/// </summary>
		/// <param name="damageType"></param>
		/// <returns></returns>
		public bool IsMainSkill(long damageType)
		{
			bool skill = false;
			if (damageType > 9999999 && !BattleField.UnAvailableSkill(damageType))
			{
				UnitSkillConfig cfg = this.BattleField.SkillRelease.Get(damageType).Query<UnitSkillConfig>(DKey.Config);
				skill = cfg.SkillReleaseType == SkillReleaseType.Active || cfg.SkillReleaseType == SkillReleaseType.MainPassive;
			}

			return skill;
		}

		#endregion

		#region 受击

		/// <summary>
		/// Cheap gates before the full pipeline: no positive damage, unselectable unit, no life
		/// left, or type 502 against a monster type of Tower or later all return 0.
		/// </summary>
		public int Damage(int damage, bool isCrit = false, long fromUnitId = 0, long damageType = 0, int attr = 0)
		{
			if (damage <= 0)
				return 0;

			if (CantSelected) // 不可选中状态，不能扣血，跳过
				return 0;
			
			if (this.LifeComponent == null || this.LifeComponent.CurHp == 0)
				return 0;

			if (damageType == 502 && (int)this.RefData.MonsterType >= (int)MonsterType.Tower)
				return 0;

			return DamageEx(damage, isCrit, fromUnitId, damageType, attr);
		}

		/// <summary>
		/// Runs the full incoming-damage pipeline and returns the life actually lost. The order is
		/// immunity and dodge, then transfer and caps, then life loss, then post-hit effects, then
		/// the death check, and finally buff and message triggers chosen by damage type. Any stage
		/// that yields 0 ends the hit with no triggers.
		/// </summary>
		public int DamageEx(int damage, bool isCrit = false, long fromUnitId = 0, long damageType = 0, int attr = 0)
		{
			if (this.IsDie || this.UnitData == null)
				return 0;

			if (BattleType == BattleType.Explore)
			{
				if (IsEnemy == false && (this.UnitData.IsCastleTarget || this.UnitData.IsCharger)) 
					return 0;
			}
			
			// Self-inflicted damage goes through DamageSelf, which skips dodge, transfers and
			// triggers.
			if (fromUnitId == Id)
				return DamageSelf(damage, isCrit, damageType);

			bool normalAtk = IsNormalAtk(damageType);
			if (normalAtk) // 普攻
			{
				// The Attack trigger fires before dodge is checked, so it fires even for attacks
				// that miss.
				SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, fromUnitId, Id, MethodTriggerType.Attack, damage);
			}

			SubUnit fromUnit = BattleField.GetUnit(fromUnitId);
			if (fromUnit == null)
			{
				if (this.BattleType != BattleType.Explore)
				{
					// A missing source is logged outside Explore battles, and the hit is dropped
					// in every case.
					Log.Error("damage fromunit is null!");					
				}
				return 0;
			}

			if (DoDamage1(fromUnit, damage, damageType, attr) == 0) return 0;
			
		 	if ((damage = DoDamage2(fromUnit, damage, damageType, fromUnitId, isCrit, attr)) == 0)
		 		return 0;
			
			int resDamage = DoDamage3(fromUnit, damage, attr, isCrit, damageType);
			// LastDamage is written before OnDamageAction so listeners can read this hit's result.
			this.LastDamage = resDamage;
			OnDamageAction?.Invoke(this);
			
			AfterDamage(fromUnit, damage, resDamage, damageType, isCrit, attr); // 伤害结束后统一处理 

			// Dying runs after AfterDamage, so lifesteal, reflect and counters still apply on a
			// killing blow.
			Dying(damage, isCrit, fromUnit, attr);

			if (this.BattleField == null)
				return resDamage;

			if (normalAtk) // 普攻
			{
				this.BattleField.MsgManager.Publish("BattleUnitCheck", fromUnit, this, "Check_Hit");
				
				SingleComponent<BuffHelper>.Instance.ReleaseBuff(
					this.BattleField, fromUnitId, Id, MethodTriggerType.Hit, resDamage, damageType);
				
				// Hited triggers and checks are skipped when the hit killed the unit.
				if (!this.IsDie)
				{
					this.BattleField.MsgManager.Publish("BattleUnitCheck", fromUnit, this, "Check_Hited");
				
					SingleComponent<BuffHelper>.Instance.ReleaseBuff(
						this.BattleField, this.Id, fromUnitId, MethodTriggerType.Hited, resDamage, damageType);
				}
			}
			else
			{
				if (this.IsMainSkill(damageType))
				{
					SingleComponent<BuffHelper>.Instance.ReleaseBuff(
						this.BattleField, fromUnitId, Id, MethodTriggerType.SkillHit, resDamage, damageType);
				}
				this.BattleField.MsgManager.Publish("BattleUnitCheck", fromUnit, this, "Check_AnySkillHited"); 
			}

			if (DamageType.NoResilient(damageType))
			{
				this.BattleField.MsgManager.Publish("BattleUnitCheck", fromUnit, this, "Check_AnyHited");
				
				SingleComponent<BuffHelper>.Instance.ReleaseBuff(
					this.BattleField, this.Id, fromUnitId, MethodTriggerType.AnyHited, resDamage, damageType);
			}

			// Damage triggers need a positive result, and only normal attacks and skill ids raise
			// them.
			if ((damageType >= 9999999 || normalAtk) && resDamage > 0)
			{
				this.BattleField.MsgManager.Publish("BattleUnitCheck", fromUnit, this, "Check_Damage");
				
				SingleComponent<BuffHelper>.Instance.ReleaseBuff(
					this.BattleField, fromUnitId, Id, MethodTriggerType.Damage, resDamage, damageType);
				
				if (!this.IsDie)
				{
					SingleComponent<BuffHelper>.Instance.ReleaseBuff(
						this.BattleField, this.Id, fromUnitId, MethodTriggerType.MainHited, resDamage, damageType);
				}

				if (fromUnit.UnitData.AtkType == AtkType.Physics)
				{
					SingleComponent<BuffHelper>.Instance.ReleaseBuff(
						this.BattleField, fromUnitId, Id, MethodTriggerType.DamagePhysics, resDamage, damageType);
				}
				else if (fromUnit.UnitData.AtkType == AtkType.Magic)
				{
					SingleComponent<BuffHelper>.Instance.ReleaseBuff(
						this.BattleField, fromUnitId, Id, MethodTriggerType.DamageMagic, resDamage, damageType);
				}
			}

			return resDamage;
		}

		/// <summary>
		/// Damage from a unit to itself takes only the life loss and the death check, with no
		/// dodge, no transfer and no AfterDamage.
		/// </summary>
		public int DamageSelf(int damage, bool isCrit = false, long damageType = 0)
		{
			var fromUnit = this;
			
			var resDamage = DoDamage3(fromUnit, damage, 0, isCrit, damageType);
			this.LastDamage = resDamage;

			Dying(damage, isCrit, fromUnit);

			return resDamage;
		}

		int DoDamageCheck(SubUnit fromUnit, int damage, long damageType, string checkType)
		{
			return this.DoDamageTriggerEx(fromUnit, damage, damageType, checkType, MethodTriggerType.Active);
		}
		
		int DoDamageBuff(SubUnit fromUnit, int damage, long damageType, MethodTriggerType triggerType)
		{
			return this.DoDamageTriggerEx(fromUnit, damage, damageType, null, triggerType);
		}

		/// <summary>
		/// Lets hero units rewrite incoming damage. The amount is stored as RealDamage with its
		/// type, then either buffs for triggerType fire or, for Active, a BattleUnitCheck message
		/// is published. Handlers may overwrite RealDamage, and its int value is returned.
		/// Non-heroes return the damage unchanged.
		/// </summary>
		int DoDamageTriggerEx(SubUnit fromUnit, int damage, long damageType, string checkType, MethodTriggerType triggerType)
		{
			if (!this.RefData.IsHero) 
				return damage;
			
			this.BattleData.SetOther(DKey.RealDamage, (Fix64)damage);
			this.BattleData.SetOther(DKey.RealDamageType, damageType);
			// EAI被动
			if (triggerType != MethodTriggerType.Active)
			{
				SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, Id, fromUnit.Id, triggerType, damage);
			}
			else
			{
				this.BattleField.MsgManager.Publish("BattleUnitCheck", fromUnit, this, checkType);
			}

			damage = this.BattleData.QueryFix64(DKey.RealDamage).int_value;
		
			return damage;
		}

		/// <summary>
		/// Returns 0 for a hit that is absorbed or avoided, otherwise the damage unchanged.
		/// Immunity and invincibility are checked first, then the attacker's UnableHit buff. Types
		/// 501 to 999 and NoDodge targets skip every dodge roll. The remaining rolls are the
		/// hit-versus-dodge ratio, the normal-attack dodges and LuckyDodge.
		/// </summary>
		int DoDamage1(SubUnit fromUnit, int damage, long damageType, int attr)
		{
			if (this.IsDisposed || this.IsDie || UnitData.IsInvincible)
			{
				return 0;
			}

			bool normalAtk = IsNormalAtk(damageType);
			if (this.UnitData.IsCastle && normalAtk)
			{
				// The castle sound plays before invincibility is checked, so it plays even for
				// hits that then deal nothing.
				SingleComponent<AudioComponent>.Instance.PlaySound(1006, this.BattleField.BattleId);
			}

			if (this.Invincible) // 无敌
			{
				return 0;
			}
			
			if (normalAtk && fromUnit != null && fromUnit.BuffComponent != null && fromUnit.BuffComponent.UnableHit)
			{
				return 0;
			}

			//不可闪避类型直接跳过闪避
			int fromJob = 0;
			if (fromUnit?.UnitData != null)
			{
				fromJob = (int) fromUnit.UnitData.UnitJob;
			}
			if (damageType > 500 && damageType < 1000 || BuffComponent.ExistBuff(BuffType.NoDodge))
				return damage;
				
			if ((damageType >= 9999999 || normalAtk) && fromUnit?.UnitData != null) // 逃避判定
			{
				Fix64 searchMiss = fromUnit.UnitData.HitValue + (this.UnitData.IsMonster
					? fromUnit.UnitData.GetSiteHitValue(this.UnitData.Site)
					: 0);
				Fix64 deferMiss = this.UnitData.DodgeValue + (fromUnit.UnitData.IsMonster
					? this.UnitData.GetSiteDodgeValue(fromUnit.UnitData.Site)
					: 0);
				
				// The ratio of attacker accuracy to target evasion is clamped between 0.55 and 1,
				// so the target keeps at most a 45% evasion share.
				Fix64 searchMissPercent = Fix64.Clamp((searchMiss + 500) * (Fix64.one + fromUnit.UnitData.Hit) /
				                                      ((deferMiss + 500) * (Fix64.one + this.UnitData.Dodge)), Fix64.New(0.55f), Fix64.one);
				if (Random.Next(Fix64.one, 10000) > searchMissPercent)
				{
					if (GlobalConstant.PrintBattleLog)
					{
						BattleField.BattleInfo.AddLog(
							SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.UnitId) + " 闪避 (" + (searchMissPercent * 100).Format() + "%)",
							this.IsEnemy);
					}

					return 0;
				}
			}
			
			if (normalAtk) // 闪避判定 普通攻击
			{ 
				if (this.UnitData.GetBuffValue(620) > 0) // 毒影闪避普攻 ,直接skip，不处理伤害
				{
					if (GlobalConstant.PrintBattleLog)
					{
						BattleField.BattleInfo.AddLog(
							SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.UnitId) + " 影流身法闪避普攻",
							this.IsEnemy);
					}

					return 0;
				}

				Fix64 rate;
				if (fromUnit != null && !fromUnit.UnitData.IsClose)
				{
					rate = this.UnitData.GetBuffValue(373);
					if (rate > 0 && Random.Next(Fix64.one, 10000) < rate)
					{
						if (GlobalConstant.PrintBattleLog)
						{
							BattleField.BattleInfo.AddLog(
								SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.UnitId) + " 闪避远程伤害 (" + (rate * 100).Format() + "%)",
								this.IsEnemy);
						}

						return 0;
					}
				}
								
				// Job-based dodge is keyed by the attacker's UnitJob, which is 0 when the attacker
				// has no data.
				rate = this.UnitData.GetDodge(fromJob);
				if (rate > 0 && Random.Next(Fix64.one, 10000) < rate)
				{
					if (GlobalConstant.PrintBattleLog)
					{
						this.BattleField.BattleInfo.AddLog(
							$"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.UnitId)} 闪避 ({(rate * 100).Format()}%) -> [{(UnitJob) fromJob}]",
							this.IsEnemy);
					}
					
					return 0;
				}

				rate = this.UnitAttr.Get("DodgeAtk");
				if (rate > 0 && Random.Next(Fix64.one, 10000) < rate)
				{
					if (GlobalConstant.PrintBattleLog)
					{
						this.BattleField.BattleInfo.AddLog(
							SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.UnitId) + " 闪避普攻伤害 (" + (rate * 100).Format() + "%)]",
							this.IsEnemy);
					}

					return 0;
				}

				if (fromUnit == null)
				{
					rate = Fix64.zero;
				}
				else
				{
					if (fromUnit.UnitData.AtkType == AtkType.Physics)
						rate = this.UnitAttr.Get("DodgePhysics");
					else rate = this.UnitAttr.Get("DodgeMagic");
				}

				if (rate > 0 && Random.Next(Fix64.one, 10000) < rate)
				{
					if (GlobalConstant.PrintBattleLog)
					{
						this.BattleField.BattleInfo.AddLog(
							$"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.UnitId)} 闪避{fromUnit.UnitData.AtkType}普攻伤害 ({(rate * 100).Format()}%)]",
							this.IsEnemy);
					}

					return 0;
				}
			}

			// LuckyDodge has a cooldown: it rolls only once the current fixed time has passed
			// LastFixValue, its rate is Value/100, and a success moves the next allowed time
			// forward by Inteval.
			var luckyD = this.BuffComponent.GetBuff(BuffType.LuckyDodge);
			if (luckyD != null && luckyD.LastFixValue < this.BattleField.FrameTimer.FixedTime)
			{
				Fix64 rate = luckyD.Value / Fix64.hundred;
				if (rate > 0 && Random.Next(Fix64.one, 10000) < rate)
				{
					if (GlobalConstant.PrintBattleLog)
					{
						this.BattleField.BattleInfo.AddLog(
							SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.UnitId) + " 幸运闪避 (" + (rate * 100).Format() + "%)",
							this.IsEnemy);
					}

					luckyD.LastFixValue = this.BattleField.FrameTimer.FixedTime + luckyD.Other.QueryFix64("Inteval");
					return 0;
				}
			}

			return damage;
		}

		/// <summary>
		/// Adjusts landed damage before life loss, and types 502 and 998 skip it entirely. The
		/// order is skill multiplier and hero checks, PreHited buffs, custom reduction, block,
		/// damage shift, execution, summon share, shield steal, reflex curtain, then the skill and
		/// overall HP caps. Changing the order changes which steps see reduced values.
		/// </summary>
		int DoDamage2(SubUnit fromUnit, int damage, long damageType, long fromUnitId, bool isCrit, int attr)
		{
			if (damageType == 502 || damageType == 998)
			{ 
				return damage; // 真伤和buff直接跳过伤害转移检测
			}

			bool normalAtk = IsNormalAtk(damageType);
			// 终伤系数
			if (!normalAtk && damageType >= 9999999)
			{
				Fix64 skillHurtPercent = damage * this.UnitData.FinalSkillHurt;
				damage = skillHurtPercent.int_value;
				
				if (this.RefData.IsHero)
				{
					damage = this.DoDamageCheck(fromUnit, damage, damageType, "Check_PreHeroSkillHited");
				}
			}
			if (DamageType.NoResilient(damageType))
			{
				damage = this.DoDamageBuff(
					fromUnit, damage, damageType, MethodTriggerType.PreHited);
			}
			this.BattleData.SetOther(DKey.RealDamageType, damageType);
			
			// 自定义免伤
			Fix64 reduceResult = this.UnitData.GetCustomBuffValue(this, 8);
			// A custom reduction of 1 or more removes the hit; smaller positive values scale it.
			// Example: 0.25 on 1000 leaves 750.
			if (reduceResult >= Fix64.one)
			{
				damage = 0;
			}
			else if (reduceResult > Fix64.zero)
			{
				Fix64 calMaxDmg = damage * (Fix64.one - reduceResult);
				damage = calMaxDmg.int_value;
			}

			Fix64 blockRate = this.UnitData.Block - fromUnit.UnitData.BreakBlock;
			if (blockRate > 0 && Random.Next(Fix64.one, 10000) < blockRate)
			{
				// Block divides rather than subtracts. Example: BlockReduce 0.5 with no config
				// bonus gives 1000 / 1.5 = 666.
				Fix64 value = damage / (1 + this.UnitAttr.Get("BlockReduce") + CommonConfig.BlockReduce / Fix64.hundred);
				damage = value.int_value;
			}

			BuffData transData = this.BuffComponent?.GetBuff(BuffType.ShiftDamage);
			// Shifting skips type 102, so damage that was already shifted is not shifted again.
			// Two units sharing onto each other are logged, not processed.
			if (transData != null && transData.FromUnit.IsDie == false && 102 != damageType && DamageType.NoResilient(damageType))
			{
				var transData2 = transData.FromUnit.BuffComponent?.GetBuff(BuffType.ShiftDamage);
				if (transData2 == null || transData2.FromUnit != this) // 分担对象没有被我分担
				{
					if (transData.FromUnit == this) // 自身添加护盾
					{
						Log.Error(
							$"[{BattleField?.BattleType}-{BattleField?.BattleInfo?.Seed}-{SingleComponent<UnitHelper>.Instance.GetUnitTopName(this.UnitId)}]转移buff 给自身加了");
					}
					else
					{
						// The shifted share is DamagePercent% of the hit, limited by the sharer's
						// ability shield stored under tag 10011 for this buff's id. Example: 30%
						// of 1000 is 300, so with a shield of 200 only 200 moves and the shield is
						// zeroed. With no shield left nothing moves and the buff is disposed.
						Fix64 transDamage = damage * transData.DamagePercent / Fix64.hundred;
						int oriTransDamage = transDamage.int_value;
						var oriShield = transData.FromUnit.UnitData.Ability.GetAbilityValue(
							AbilityTag.AbilityTag_10011, (int) transData.Id);
						if (oriShield < oriTransDamage)
						{
							if (oriShield <= Fix64.zero)
							{
								oriTransDamage = 0;
							}
							else
							{
								oriTransDamage = oriShield.int_value;
								transData.FromUnit.UnitData.Ability.SetAbility(AbilityTag.AbilityTag_10011, (int) transData.Id, Fix64.zero);
							}
						}
						else
						{
							transData.FromUnit.UnitData.Ability.SetAbility(AbilityTag.AbilityTag_10011, (int) transData.Id,
								oriShield - oriTransDamage);
						}

						if (oriTransDamage > 0)
						{
							transData.FromUnit.OnDamage(oriTransDamage, this.Id, fromUnitId,
								102);
							damage -= oriTransDamage;
						}
						else
						{
							transData.Dispose();
						}

						damage = damage < 0 ? 0 : damage;

						if (GlobalConstant.PrintBattleLog && fromUnit != null && fromUnit.UnitData != null)
						{
							BattleField.BattleInfo.AddLog(
								$"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(fromUnit.RefData.Id)}"
								+ $" -> {SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.RefData.Id)} 伤害转移: "
								+ $"(实际伤害 {damage}) 转移伤害 {oriTransDamage} 转移比例 {(transData.DamagePercent).Format()}%)", this.IsEnemy);
						}
					}
				}
				else
				{
					Log.Error($"[{BattleField?.BattleType}-{BattleField?.BattleInfo?.Seed}-{SingleComponent<UnitHelper>.Instance.GetUnitTopName(this.UnitId)}{SingleComponent<UnitHelper>.Instance.GetUnitTopName(transData2.FromUnit.UnitId)}]循环转移伤害");
				}
			}
			if (fromUnit != null && fromUnit.IsDie == false) // 统计
			{
				// Execution: a non-boss monster at or below the attacker's KillLowMonster HP
				// fraction takes 999999999, which guarantees the kill.
				if (this.UnitData.IsMonster && !this.IsBoss &&
				    (this.HpPercent <= fromUnit.UnitData.KillLowMonster)) // 处决
				{
					damage = 999999999;
				}
			}
			if (damage > 0 && damageType != 101) // 召唤物只处理第一次伤害（屏蔽分摊伤害与召唤物死亡时的伤害）
			{
				//是否是支援赛事的召唤物，同时队伍相同召唤物大于2个
				int sumSum = this.UnitData.TeamData.BattleData.SummonNum;
				// Summon share: totalEach = damage * share value, and each = totalEach /
				// SummonNum. This unit keeps damage - totalEach + each and broadcasts each to the
				// other summons. Example: 900 with share 0.6 and 3 summons gives 540 and 180, so
				// 540 is kept.
				if (sumSum > 0 && this.UnitData.IsSummon && sumSum > 1 &&
				    this.UnitData.Ability.CheckAbility(AbilityTag.AbilityTag_SummonShareEach))
				{
					var sumEach = damage * this.UnitData.Ability.GetAbilityValue(AbilityTag.AbilityTag_SummonShareEach);
					var totalEach = sumEach.int_value;
					var each = (int) (totalEach * 1f / sumSum);
					damage = damage - totalEach + each;
					
					// 发送给其他单位
					this.BattleField.MsgManager.Publish(BattleMsg.SummonShareEach, each, this.Id, fromUnitId);
				}
			}

			if (fromUnit != null && !fromUnit.IsDie)
			{
				this.UnitData.Shield.StealShields(this, fromUnit);
				
				Fix64 shieldValue = Fix64.zero;
				if (normalAtk)
				{
					shieldValue += fromUnit.UnitData.GetBuffValue(622);
				}
				else if (damageType >= 9999999)
				{
					shieldValue += fromUnit.UnitData.GetBuffValue(437);
				}

				if (shieldValue > 0)
				{
					fromUnit.UnitData.BattleData.OnceShieldAdd += shieldValue; // 普攻吸护盾
				}
			}
			
			// Reflex curtain: if the attacker carries a ReflexCurtain placed by this unit, and
			// this unit carries none from the attacker, damage * the attacker's buff value 445
			// goes back to the attacker. For guards it goes to the team's bottom unit. This unit
			// keeps damage * (1 - DamagePercent/100). Skills unavailable to BattleField, or whose
			// MainID is 1600401, are not reflected.
			if (fromUnit != null && !fromUnit.IsDie) // 反弹伤害 幕布
			{
				BuffData reflexBuffDa;
				if ((reflexBuffDa = fromUnit.BuffComponent?.GetBuff(BuffType.ReflexCurtain)) != null &&
				    reflexBuffDa.FromUnit != null &&
				    reflexBuffDa.FromUnit == this)
				{
					BuffData reflex2BuffData = this.BuffComponent?.GetBuff(BuffType.ReflexCurtain);
					if (reflex2BuffData == null || reflex2BuffData.FromUnit == null || reflex2BuffData.FromUnit != fromUnit)
					{
						bool isReflect = true;
						if (damageType >= 9999999)
						{
							//-- 传奇召唤表示该技能不能反射
							if (this.BattleField.UnAvailableSkill(damageType))
							{
								isReflect = false;
							}
							else
							{
								UnitSkillConfig cfg = this.BattleField.SkillRelease.Get(damageType)
									.Query<UnitSkillConfig>(DKey.Config);
								//-- 传奇火球爆炸 不算技能 触发反弹
						        isReflect = cfg != null && cfg.MainID != 1600401;
							}
						}

						if (isReflect)
						{
							var refRate = fromUnit.UnitData.GetBuffValue(445);
							var refDam = damage * refRate;
							int realRef = refDam.int_value;
							SubUnit damageTarget = fromUnit;
							if (damageTarget.IsGuard)
							{
								var bottom = damageTarget.TeamData.GetBattleBottom(false);
								if (bottom != null)
									damageTarget = bottom;
							}

							damageTarget.Damage(realRef, isCrit, this.Id, damageType);
							
							BattleField.MsgManager.Publish("BattleUnitCheck", this, damageTarget, "ReflexCurtain");
							
							var redata = damage * (Fix64.one - reflexBuffDa.DamagePercent / Fix64.hundred);
							var redamage = redata.int_value;
							if (GlobalConstant.PrintBattleLog)
							{
								this.BattleField.BattleInfo.AddLog(
									$"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(fromUnit.UnitId)}]幕布反射: {realRef} = {refRate.Format()} * {damage}" +
									$"\n 伤害减免后实际伤害: {redamage} = (1 - {(reflexBuffDa.DamagePercent / Fix64.hundred).Format()}) * {damage}",
									this.IsEnemy);
							}

							damage = redamage;
						}
					}
				}
			}
			
			// Skill hits are capped at MaxSkillHurtHpPercent of MaxHp, but only when that value
			// lies strictly between 0 and 1. Example: MaxHp 10000 at 0.2 caps at 2000.
			if (!normalAtk && damageType >= 9999999)
			{
				Fix64 maxDamagePercent = this.UnitData.MaxSkillHurtHpPercent;
				if (maxDamagePercent > Fix64.zero && maxDamagePercent < Fix64.one)
				{
					Fix64 calMaxDmg = MaxHp * maxDamagePercent;
					int maxDmg = calMaxDmg.int_value;
					if (damage > maxDmg)
					{
						damage = maxDmg;
					}
				}
			}
			
			//伤血系数，技能伤害与普通伤害均会触发,计算方式：目标当前血量 * 系数 (当前血量存在波动，就是突然掉血的时候会有波动)
			Fix64 maxHurtPercent = this.UnitData.MaxHurtHpPercent;
			if (maxHurtPercent > Fix64.zero && maxHurtPercent < Fix64.one)
			{
				Fix64 maxDmg = MaxHp * maxHurtPercent;
				int calMaxDmg = maxDmg.int_value;
				if (damage > calMaxDmg)
				{
					damage = calMaxDmg;
				}
			}

			return damage;
		}

		/// <summary>
		/// 处理掉血
		/// </summary>
		int DoDamage3(SubUnit fromUnit, int damage, int attr, bool isCrit, long damageType)
		{
			var resDamage = 0;
			this.LifeComponent.DoDamage(damage, out resDamage, false, fromUnit, damageType);

			if (GlobalConstant.PrintBattleLog)
			{
				string damanageAttr;

				if (this.IsNormalAtk(damageType)) damanageAttr = "普攻 | ";
				else if (damageType == 1) damanageAttr = "其它 | ";
				else if (damageType == 11) damanageAttr = "溅射 | ";
				else if (damageType == 101) damanageAttr = "分担 | ";
				else if (damageType == 102) damanageAttr = "转移 | ";
				else if (damageType == 100) damanageAttr = "反弹 | ";
				else if (damageType == 998) damanageAttr = "真伤 | ";
				else if (damageType == 50) damanageAttr = "Buff | ";
				else damanageAttr = "技能 | ";

				this.BattleField.BattleInfo.AddLog(
					$"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(fromUnit.RefData.Id)} -> [{damanageAttr + (UnitAttr) attr}] {SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.RefData.Id)} [{damage}] {(isCrit ? "暴击" : string.Empty)}, 伤害{resDamage}, 血量{Hp}/{MaxHp}",
					this.IsEnemy ? 2 : 1);

				this.BattleField.BattleInfo.AddLog($"\n{"<color=#4B4A46FF>"}[{fromUnit.Id} -> {this.Id}]</color>",
					this.IsEnemy ? 2 : 1, isLogData: true);
			}

			return resDamage;
		}

		/// <summary>
		/// Post-hit effects for both sides. It records damage stats, fires crit or no-crit triggers
		/// and applies lifesteal, and the target's resilience reflects damage back. Normal hits
		/// also roll poison, record the last target, may reset the attacker's main skill cooldown
		/// and splash, and normal or splash hits add discomfort damage.
		/// </summary>
		void AfterDamage(SubUnit fromUnit, int damage, int resDamage, long damageType, bool isCrit, int attr, int random = 0)
		{
			if (fromUnit == null || fromUnit.UnitData == null)
				return;

			if (fromUnit.UnitData.IsRealLand) // CV的物理攻击，解除脱离地面状态
			{
				SingleComponent<BuffHelper>.Instance.ClearBuff(this.BattleField, this.Id, CommonConfig.RB_GroundAtked); // 触地buff清除
			}
			
			bool normalAtk = IsNormalAtk(damageType);
			
			// 处理被攻击统计
			DamageCount(fromUnit, resDamage, 0, GetSkillKind(damageType)); // 统计造成的伤害

			// 处理打击者身上的吸血
			long fromId = fromUnit.Id;
			SubUnit fromCastle = fromUnit.Castle;
			if (isCrit)
			{
				// Once the guaranteed-crit counter in buff value 400 is no longer positive, the
				// crit that used it removes the CritCount buff.
				var count = fromUnit.UnitData.GetBuffValue(400);
				if (count.int_value <= 0)
				{
					fromUnit.BuffComponent?.RemoveBuffByType(BuffType.CritCount);
				}
				
				this.BattleField.MsgManager.Publish(BattleMsg.Crit, fromUnit, this, damage); //暴击消息
				
				SingleComponent<BuffHelper>.Instance.ReleaseBuff(
					this.BattleField, fromId, Id, MethodTriggerType.Crit, resDamage);
				if (fromCastle != null)
				{
					fromCastle.BuffComponent?.ReleaseBuff(
						MethodTriggerType.Crit, this, resDamage);
				}
			}
			else
			{
				SingleComponent<BuffHelper>.Instance.ReleaseBuff(
					this.BattleField, fromId, Id, MethodTriggerType.NoCrit, resDamage);
			}
			
			// Lifesteal is LifeSteal plus buff value 348 while the LifeStealHola source is alive
			// within its Area, capped at MaxLifeSteal and applied to the life actually lost.
			// Example: 0.2 of 500 heals 100.
			Fix64 lifeSlience = fromUnit.UnitData.LifeSteal;
			var lifeData = fromUnit.BuffComponent?.GetBuff(BuffType.LifeStealHola);
			if (lifeData != null && lifeData.FromUnit != null && lifeData.FromUnit.IsDie == false)
			{
				if ((lifeData.FromUnit.Position - Position).magnitude2 <= lifeData.Area)
				{
					lifeSlience += fromUnit.UnitData.GetBuffValue(348);
				}
			}

			if (lifeSlience > 0)
			{
				lifeSlience = Fix64.Min(lifeSlience, CommonConfig.MaxLifeSteal);
				var lifeRecured = lifeSlience * resDamage;
				var realRecured = lifeRecured.int_value;
				int skillKind = GetSkillKind(damageType);
				int realAdd = fromUnit.LifeComponent?.DoCure(realRecured, fromUnit, DKey.Steal, false, skillKind) ?? 0;
				if (GlobalConstant.PrintBattleLog)
				{
					this.BattleField.BattleInfo.AddLog(
						SingleComponent<UnitHelper>.Instance.GetUnitFullName(fromUnit.RefData.Id)
						+ " 生命偷取 [" + lifeSlience.ToPercent() + "]: [" + realRecured + "] 实际|" + realAdd,
						this.IsEnemy);
				}
			}

			// Resilience reflects part of the damage to the attacker. It applies only to types
			// that NoResilient accepts, and it gains extra terms for shields, normal attacks and
			// summoned attackers.
			Fix64 resilient = Fix64.zero;
			//普攻，技能都算
			if (DamageType.NoResilient(damageType))
			{
				resilient = this.UnitData.Resilient;
				var fixed2 = this.UnitData.GetBuffValue(464);
				if (this.LifeComponent.CurShield > 0 && fixed2 > Fix64.zero)
					resilient += fixed2;

				// 只有普攻适应
				if (normalAtk)
				{
					if (fromUnit.UnitData.AtkType == AtkType.Physics)
						resilient += this.UnitData.GetBuffValue(471);
					else resilient += this.UnitData.GetBuffValue(472);
					resilient += this.UnitData.GetBuffValue(473);
				}
				
				if (fromUnit.UnitData.IsSummon)
				{
					resilient += this.UnitData.GetBuffValue(362);
				}
			}

			if (normalAtk)
			{
				var poisonR = fromUnit.UnitData.Ability.GetAbilityValue(AbilityTag.AbilityTag_12);
				var rand = poisonR.int_value;
				if (rand > 0 && Random.Next(Fix64.one, 10000) < rand)
				{
					SingleComponent<BuffHelper>.Instance.AddBuff(SingleComponent<BuffHelper>.Instance.HitSlow, this, fromUnit);
				}

				// Feeds SameTargetDamage in GetDamagePercentAddition on the next normal attack.
				fromUnit.UnitData.LastAttackIID = this.Id;
				
				// 攻击重置cd
				if (fromUnit.UnitData.AtkRefreshCD > 0)
				{
					var sc = fromUnit.SkillComponent;
					if (sc != null && sc.ExistActive)
					{
						var mainSkill = sc.MainSkill;
						// The reset is rolled only while the main skill is still cooling down
						// (CDPercent below 1).
						if (mainSkill.CDPercent < 1 && Random.Next(Fix64.one, 10000) < fromUnit.UnitData.AtkRefreshCD)
						{
							mainSkill.ResetTime((Fix64)mainSkill.CoolTime.flt_value);
						}
					}
				}

				if (fromUnit.UnitData.HitSputDamage > 0)
				{
					this.DoHitSput(fromUnit);
				}
				
				// Normal attacks reflect based on the computed damage, while skills below reflect
				// based on the life actually lost.
				this.DoResilientDamage(resilient, fromUnit, damage, isCrit);
			}
			else
			{
				if (damageType >= 9999999)
				{ 
					this.BattleField.MsgManager.Publish(BattleMsg.SkillHited, fromUnit, this, damageType);
					fromUnit.SkillComponent?.OnTriggerSkill(RefTriggerType.SkillDamage, damageType, this, (data) =>
					{
						data.SetInt(DKey.CauseSkillDamage, resDamage);
					});
					this.DoResilientDamage(resilient, fromUnit, resDamage, isCrit);
				}
			}
			
			// Extra damage of type 50, equal to the attacker's buff value 626, follows normal and
			// splash hits; a zero value is dropped by Damage's gate.
			if (normalAtk || damageType == 11)
			{
				Fix64 discomfortAdd = fromUnit.UnitData.GetBuffValue(626);
				Damage(discomfortAdd.int_value, false, fromUnit.Id, 50);
			}
		}

		/// <summary>
		/// Splashes a normal hit onto the attacker's other targets in its skill site. Melee splash
		/// only reaches the facing side, within body width + 0.3 + area. HitSputCount caps the
		/// number of hits, and 0 means all candidates. When this unit is a guard, the splash
		/// instead goes to its team's castle-sorted units, and after that any other guard is
		/// skipped.
		/// </summary>
		private void DoHitSput(SubUnit fromUnit)
		{
			LongArray lis = this.BattleField.BattleUnit.GetUnitBySkillSite(
				fromUnit.UnitData.EnemyCamp, fromUnit.UnitData.SkillSite, fromUnit, false);
			SubUnit attacker = fromUnit;
			int count = fromUnit.UnitAttr.GetInt("HitSputCount");
			if (count == 0)
				count = lis.Length;
			
			Fix64 area = Fix64.Max(fromUnit.UnitData.HitSputArea, fromUnit.UnitData.AtkArea);
			
			bool attHero = false;
			for (var i = 0; i < lis.Length; i++)
			{
				SubUnit target = this.BattleField.GetUnit(lis[i]);
				if (target == null)
					continue;

				if (target.IsGuard && target.TeamData.ExistBattleBottom())
					continue;

				if (attHero && target.IsGuard && target.Castle != null) 
					continue;
				
				// This unit itself is only hit again when it is a guard, which routes the splash
				// through the castle ordering.
				if (target == this)
				{
					if (!target.IsGuard) continue;
				}
				else
				{
					if (target.IsDie || target.CantSelected) 
						continue;
					
					if (fromUnit.UnitData.IsClose)
					{
						if (fromUnit.Forward < 0)
						{
							if (target.Position.x > fromUnit.Position.x)
								continue;
						}
						else if (target.Position.x < fromUnit.Position.x) 
							continue;
					}

					Fix64 barRadius = target.RefData.BodyWidth + 0.3f;
					Fix64 dist = attacker.GetCalDist(target, ref barRadius);
					if (dist > barRadius + area)
						continue;
				}

				if (IsGuard)
				{
					attHero = true;
					LongArray targetIds = LongArray.Create(6);
					SingleComponent<SkillHelper>.Instance.GetCastleSort(targetIds, fromUnit, this.TeamData.TeamList, null, null, 99, false, 0, null, 0, null);
					for (int j = 0; j < targetIds.Count; j++)
					{
						SubUnit target2 = this.BattleField.GetUnit(targetIds[j]);
						if (target2 == null || target2 == this || target2.CantSelected) continue;
						
						bool isCrit = attacker.GetIsCrit(target2.Id, 1);
						target2.Damage(
							attacker.GetDamage(target2.Id, attacker.UnitData.HitSputDamage, isCrit, 1),
							isCrit,
							attacker.Id, 1);
						count--;

						if (count <= 0) 
							break;
					}
					targetIds.Dispose();
				}
				else
				{
					bool isCrit = attacker.GetIsCrit(target.Id, 1);
					target.Damage(
						attacker.GetDamage(target.Id, attacker.UnitData.HitSputDamage, isCrit, 1),
						isCrit,
						attacker.Id, 1);
					count--;
				}

				if (count <= 0)
					break;
			}
			
			lis.Dispose();
			lis = null;
		}

		/// <summary>
		/// Reflects resDamage * resilient back as type 100. A guard attacker is replaced by its
		/// team's bottom unit when one exists.
		/// </summary>
		private void DoResilientDamage(Fix64 resilient, SubUnit fromUnit, int resDamage, bool isCrit)
		{
			if (resilient > Fix64.zero)
			{
				SubUnit damageTarget = fromUnit;
				if (damageTarget.IsGuard)
				{
					var guard = damageTarget.TeamData.GetBattleBottom(false);
					if (guard != null)
						damageTarget = guard;
				}
				damageTarget.Damage((resDamage * resilient).int_value, isCrit, this.Id, 100);
			}
		}
		#endregion

		#region 死亡

		/// <summary>
		/// Despite its name this adds an unselectable hold; ReleaseCanSelect removes holds, one by
		/// default.
		/// </summary>
		public void AddCanSelect()
		{
			CantSelectedCount += 1;
		}

		public void ReleaseCanSelect(int count = -1)
		{
			CantSelectedCount += count;
		}
		
		/// <summary>
		/// Handles a unit reaching zero HP. Dying buffs fire first, and HP is read again before
		/// each later step, so healing or revival from a hook cancels the death. KillSputDamage
		/// then splashes type 11 damage onto units within 2, kill triggers fire for the killer and
		/// this unit's castle, and finally Dead runs.
		/// </summary>
		public virtual void Dying(int damage, bool isCrit = false, SubUnit fromUnit = null, int attr = 0)
		{ 
			if (IsDie)
				return;
			var lc = this.LifeComponent;
			if (lc != null && lc.CurHp == 0)
			{
				this.BuffComponent?.ReleaseBuff(MethodTriggerType.Dying, fromUnit, damage);
				
				if (lc.CurHp == 0)
				{
					this.OnDying?.Invoke();
				}

				if (lc.CurHp == 0)
				{
					//扩散死亡
					if (fromUnit != null && fromUnit.UnitData != null && fromUnit.UnitAttr.Get("KillSputDamage") > 0)
					{
						LongArray lis = this.BattleField.BattleUnit.GetUnitBySkillSite(
							fromUnit.UnitData.EnemyCamp, fromUnit.UnitData.SkillSite, fromUnit, false);
						SubUnit attacker = fromUnit;
						
						for (var i = 0; i < lis.Length; i++)
						{
							SubUnit target = this.BattleField.GetUnit(lis[i]);
							if (target == null || target.IsDie || target == this || target.CantSelected) 
								continue;
							
							if (target.IsGuard && target.TeamData.ExistBattleBottom())
								continue;
								
							Fix64 dist = (target.Position - Position).magnitude2;
							if (fromUnit.UnitAttr.Get("KillSputDamage") > 0 &&
							    dist <= 2) //引爆赛 斧子伤害
							{
								isCrit = attacker.GetIsCrit(target.Id, 1);
								target.Damage(
									attacker.GetDamage(target.Id, attacker.UnitAttr.Get("KillSputDamage"), isCrit, 1),
									isCrit, attacker.Id, 11);
							}
							
						}
						
						lis.Dispose();
						lis = null;
					}
					
					if (fromUnit != null)
					{
						this.BattleField.MsgManager.Publish("BattleUnitCheck", fromUnit, this, "Check_Kill");
						fromUnit.BuffComponent?.ReleaseBuff(MethodTriggerType.Kill, this, damage);
					}
					
					SubUnit castle = this.Castle;
					if (castle != null)
					{
						castle.BuffComponent?.ReleaseBuff(MethodTriggerType.Kill, this, damage);	
					}

					var fromId = fromUnit?.Id ?? 0;
					this.Dead(fromId);
				}
			}
		}
		#endregion

		#region 统计
		
		/// <summary>
		/// Publishes damage stats to the right owner. Mutinied attackers are credited through their
		/// MutinyID, monsters by unit id, summons by their master and part units by their parent. A
		/// dealt entry (type 0) also records the same amount as damage taken (type 1) through a
		/// recursive call.
		/// </summary>
		public void DamageCount(SubUnit fromUnit, int value, int type, int skillKind = 0)
		{
			if (fromUnit?.UnitData == null || value <= 0 || !this.BattleField.EnableLog)
				return;
			
			// A unit's own type 0 damage is not recorded, but the recursive type 1 call passes
			// this check, which is how damage taken is logged.
			if (fromUnit == this && type == 0)
				return;

			if (this.RefData.Other.QueryBoolean(DKey.NoRecordDamage))
				return;

			long fromId = fromUnit.Id;
			if (fromUnit.UnitData.BattleCamp != fromUnit.UnitData.RealCamp) // 角色叛变
			{
				SubUnit tmpl = this.BattleField.GetUnit(fromUnit.UnitData.MutinyID);
				if (tmpl != null && tmpl.UnitData.IsMonster)
				{
					fromId = tmpl.UnitId;
				}
				else
				{
					fromId = tmpl?.UnitId ?? 0;
				}

				fromUnit.UnitData.MutinyDamage += value;
			}
			else
			{
				if (fromUnit.UnitData.IsMonster)
				{
					fromId = fromUnit.UnitData.UnitId;
				}
				else if (fromUnit.UnitData.IsSummon && fromUnit.UnitData.MasterID > 0)
				{
					SubUnit master = BattleField.GetUnit(fromUnit.UnitData.MasterID);
					fromId = master?.Id ?? 0;
				}
				else if (fromUnit is PartUnit)
				{
					PartUnit pu = (PartUnit) fromUnit;
					if (pu.ParentID > 0)
					{
						fromId = pu.ParentID;
					}
				}
			}
			
			if (fromId > 0)
			{
				BattleField.MsgManager.Publish(BattleMsg.DamageCount, this.Id, fromId, value, type);
				if (type == 0)
				{
					// 承伤统计
					DamageCount(this, value, 1, skillKind); //承伤量
				}
			}
		}
		#endregion

		public void ShowEarly(int hpP, int skillP, bool isEnemy)
		{
		}

		/// <summary>
		/// Holds the unit's reference counter (the custom AI hold) for delayMs.
		/// </summary>
		public void Ref(int delayMs)
		{
			// Id is captured so that the delayed release is skipped if this object was disposed or
			// reused for another unit in the meantime.
			long id = this.Id;
			RefreshCustomeAI(true);
			this.BattleField.FrameTimer.Delay(delayMs, () =>
			{
				if (!this.IsDisposed && this.Id == id)
				{
					RefreshCustomeAI(false);
				}
			});
		}

		/// <summary>
		/// Stops the skills cooling down for time ms, so their remaining cooldown grows by that
		/// time; cantRelease also holds their release meanwhile.
		/// </summary>
		public async ETTask AddSkillCoolTime(int time, bool cantRelease, ETCancellationToken cancellationToken)
		{
			BattleData data = this.UnitData.BattleData;
			data.CantCooldown++;
			if (cantRelease) data.CantRelease++;
			// The counters go back down only if the unit is still alive and not disposed after the
			// wait.
			await this.BattleField.FrameTimer.WaitAsync(time, cancellationToken);
			// Dead already set both counters back to zero.
			if (this.IsDisposed || this.IsDie)
				return;
			data.CantCooldown--;
			if (cantRelease) data.CantRelease--;
		}
	}
}
