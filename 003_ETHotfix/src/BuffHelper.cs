/*
 * Holds the battle-side buff logic for a singleton component. ReleaseBuff and ClearBuff are entry
 * points that route a trigger or a removal list to a unit's BuffComponent. The handlers below take
 * (BuffData, bool isAdd): most apply or accumulate when isAdd is true and settle or undo when it
 * is false. Between those calls they keep per-buff state in LastIntValue, LastLongValue and
 * LastPropertyValue. Custom and CustomCheck read a method name from buffData.Other and dispatch
 * through InvokeCustom, which resolves and caches delegates by name. Awake runs InitMethod before
 * any of this is used.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[HideInHierarchy]
	public partial class BuffHelper : SingleComponent<BuffHelper>
	{
		/// <summary>
		/// 束缚盾的特殊类型
		/// </summary>
		public const int FetterShield = 1000000;

        /// <summary>
        /// Shared BuffData instances built by InitCommonBuff from fixed config ids and parented to
        /// this helper; DiscardCommonBuff disposes each non-null one and sets it back to null.
        /// </summary>
        public BuffData Shield;
        public BuffData DyingProtect;
		public BuffData HitSlow;

		private Dictionary<int, Delegate> m_MethodDict;
		/// <summary>
		/// Maps a custom method name to the delegate GetDelegate returned for it. A null result is
		/// cached too, so an unknown name is resolved only once and every later call for it returns
		/// false.
		/// </summary>
		private Dictionary<string, Delegate> m_CustomMethodDict;

		public void Awake()
		{
			InitMethod();
		}

		/// <summary>
		/// Looks up the acting unit and forwards the trigger, damage and damage type to its
		/// BuffComponent. A targetUnitId of 0 means no target and passes null. Any exception is
		/// logged as a warning instead of propagating to the caller.
		/// </summary>
		public void ReleaseBuff(BaseBattleField battleField, long unitId, long targetUnitId, MethodTriggerType triggerType, int damage = 0, long damageType = 0)
		{
			try
			{
				SubUnit unit = battleField.GetUnit(unitId);
				if (unit == null)
				{
					return;
				}

				// A dead unit still receives Dead triggers, so buffs that fire on death can run;
				// every other trigger is ignored once the unit is dead.
				if (unit.IsDie && triggerType != MethodTriggerType.Dead)
				{
					return;
				}

				SubUnit targetUnit = targetUnitId != 0 ? battleField.GetUnit(targetUnitId) : null;
				unit.BuffComponent?.ReleaseBuff(triggerType, targetUnit, damage, damageType);
			}
			catch (Exception ex)
			{
				Log.Warning(ex.ToString());
			}
		}
		/// <summary>
		/// Removes every listed ref id from the target's BuffComponent, one by one. A null or empty
		/// array, or a missing unit, does nothing; a duplicated id just repeats the removal.
		/// </summary>
		public void ClearBuff(BaseBattleField battleField, long targetId, int[] buffs)
		{
			if (buffs == null || buffs.Length == 0)
			{
				return;
			}

			SubUnit unit = battleField.GetUnit(targetId, true);
			if (unit == null)
			{
				return;
			}

			for (int i = 0; i < buffs.Length; i++)
			{
				unit.BuffComponent?.RemoveBuffByRefId(buffs[i]);
			}
		}

		private void InitCommonBuff()
		{
			Shield = CreateBuff(57);
			DyingProtect = CreateBuff(3113);
			HitSlow = CreateBuff(3100);
		}

		private void DiscardCommonBuff()
		{
			if (Shield != null)
			{
				Shield.Dispose();
				Shield = null;
			}
			if (DyingProtect != null)
			{
				DyingProtect.Dispose();
				DyingProtect = null;
			}
			if (HitSlow != null)
			{
				HitSlow.Dispose();
				HitSlow = null;
			}
		}

		/// <summary>
		/// Builds a BuffData from the UnitBuffConfigCategory entry for the id and sets this helper
		/// as its Parent.
		/// </summary>
		private BuffData CreateBuff(int id)
		{
			BuffData buffData = BuffData.Create(UnitBuffConfigCategory.Instance.Get(id));
			buffData.Parent = this;
			return buffData;
		}

		/// <summary>
		/// Gives the target buff 341 under a fresh id from the battlefield's IDGenerater, so the
		/// buff can be looked up again right after AddBuff. Returns true only when a buff with that
		/// id is then present on the target. Returns false when the target has no BuffComponent or
		/// the source has no battlefield.
		/// </summary>
		public bool AddMutiny(SubUnit target, SubUnit fromUnit)
		{
			if (target?.BuffComponent == null || fromUnit?.BattleField == null)
			{
				return false;
			}

			long buffId = fromUnit.BattleField.IDGenerater.Get();
			BuffHelper.Instance.AddBuff(341, target, fromUnit, buffId);
			BuffData buffData = target.BuffComponent?.GetBuff(buffId);
			return buffData != null;
		}

		/// <summary>
		/// Removes all buffs of type Mutiny from the target, whatever their source; a target
		/// without a BuffComponent is left alone.
		/// </summary>
		public void RemoveMutiny(SubUnit target)
		{
			if (target?.BuffComponent == null)
			{
				return;
			}
			target.BuffComponent.RemoveBuffByType(BuffType.Mutiny);
		}

		/// <summary>
		/// Returns true for a null or empty key, so a buff with no configured method passes checks.
		/// ExecuteBuff and AsyncExecuteBuff delegates return true after they are invoked; the async
		/// one is started as a coroutine. A CheckExecuteBuff delegate returns its own result. An
		/// uncached key is resolved once through GetDelegate. A null delegate returns false. Any
		/// other delegate type, or any exception thrown, is logged as an error and returns false.
		/// The whole lookup and call run under a lock on the cache.
		/// </summary>
		private bool InvokeCustom(string key, BuffData buffData, bool isAdd)
		{
			if (string.IsNullOrEmpty(key))
			{
				return true;
			}
			lock (m_CustomMethodDict)
			{
				if (!m_CustomMethodDict.ContainsKey(key))
				{
					m_CustomMethodDict[key] = GetDelegate(key);
				}
				if (m_CustomMethodDict[key] is null)
				{
					return false;
				}

				try
				{
					Delegate @delegate = m_CustomMethodDict[key];
					switch (@delegate)
					{
						case ExecuteBuff executeDel:
							executeDel(buffData, isAdd);
							break;
						case CheckExecuteBuff checkExecuteDel:
							return checkExecuteDel(buffData, isAdd);
						case AsyncExecuteBuff asyncExecuteDel:
							asyncExecuteDel(buffData, isAdd).Coroutine();
							break;
						default:
							throw new Exception("Delegate is null.");
					}
				}
				catch (Exception ex)
				{
					Log.Error($"BuffHelper-[{key}] 执行错误:\n{ex}");
					return false;
				}
				return true;
			}
		}

		private void LastCustom(BuffData buffData, bool isAdd)
		{
			Custom(buffData, isAdd);
		}

		/// <summary>
		/// Uses the stack count as a multiplier, but only for stackable buffs, and never below 1.
		/// For example, MaxCount 3 with RefCount 2 gives 2; MaxCount 1 always gives 1; RefCount 0
		/// gives 1.
		/// </summary>
		private int GetLastCount(BuffData buffData)
		{
			// 叠加次数作为系数	
			int count = 1;
			if (buffData.MaxCount > 1)
			{
				count = Math.Max(1, buffData.RefCounter.RefCount);
			}
			return count;
		}

		/// <summary>
		/// On add, each call deals either the fixed Damage or Value percent of the unit's MaxHp,
		/// times the stack count. For example, Value 5, MaxHp 10000 and 2 stacks give 500 × 2 =
		/// 1000. On removal, EndAccumulateDamage2Cure percent of the total dealt heals FromUnit: 50
		/// percent of 600 gives 300.
		/// </summary>
		private void LastPercentDamage(BuffData buffData, bool isAdd)
		{
			if (isAdd)
			{
				if (buffData.Unit == null || buffData.Unit.IsDie)
				{
					return;
				}
				int count = GetLastCount(buffData);
				int damage = buffData.Damage > 0 ? buffData.Damage : (buffData.Value / Fix64.hundred * buffData.Unit.MaxHp).int_value;
				damage *= count;

				// 发给前端的伤害上限，但是没有实产值	结算时给敌方回血
				int upper = buffData.Other.QueryFix64("Upper").int_value;

				// EndAccumulateDamage2CureByAtk 结算时将累计伤害根据敌人攻击力比例转换成治疗效果给拥有这个Buff的敌人回血
				// AccumulateAtkLimit 这里服务器实际可以累计的上限，以攻击力为系数	结束时将产值转为治疗效果给我方英雄回血
				Fix64 atkLimit = buffData.Other.QueryFix64("AccumulateAtkLimit");

				// 避免前后端的数据不一致，以服务器的为准
				if (upper == 0 && atkLimit > 0 && buffData.FromUnit != null)
				{
					// A missing Upper is derived from FromUnit's Attack: AccumulateAtkLimit 200
					// with Attack 300 gives 600. It is written back to Other so later calls reuse
					// the same cap.
					upper = (atkLimit / Fix64.hundred * buffData.FromUnit.UnitData.Attack).int_value;
					buffData.Other.SetFix64("Upper", upper);
				}

				if (upper > 0)
				{
					// With AccumulateAtkLimit the cap applies to the running total. With
					// LastIntValue 500, damage 200 and upper 600, this call deals 100. Without it,
					// the cap only limits a single call.
					if (atkLimit > 0)
					{
						if (buffData.LastIntValue + damage > upper)
						{
							damage = upper - buffData.LastIntValue;
						}
					}
					else if (damage > upper)
					{
						damage = upper;
					}
				}
				
				buffData.Unit.DamageEx(damage, false, buffData.TargetUnit.Id, SkillAniEventType.SkillBuff);
				// Dealing damage can dispose the buff, for example when the unit dies, so the
				// running total is only updated while the buff is still alive.
				if (!buffData.IsDisposed)
				{
					buffData.LastIntValue += damage;
					if (GlobalConstant.PrintBattleLog)
					{
						buffData.BattleField.BattleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}] 受到持续百分比伤害：[{damage}|{buffData.Value}%] [上限伤害|{upper}] [累计伤害|{buffData.LastIntValue}]", buffData.Unit.IsEnemy);
					}
				}
			}
			else
			{
				// 全部累计伤害转治疗进行回血
				if (buffData.LastIntValue > 0)
				{
					Fix64 percent = buffData.Other.QueryFix64("EndAccumulateDamage2Cure");
					if (percent > 0)
					{
						if (buffData.FromUnit?.LifeComponent != null)
						{
							int cure = (percent / Fix64.hundred * buffData.LastIntValue).int_value;
							buffData.FromUnit.LifeComponent.DoCure(cure, buffData.FromUnit, CureResourceType.None, false, buffData.GetSkillKind());
							if (GlobalConstant.PrintBattleLog)
							{
								buffData.BattleField.BattleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}] 受到持续百分比伤害结算治疗：[{cure}|{percent}%]", buffData.Unit.IsEnemy);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 自定义处理
		/// </summary>
		public void Custom(BuffData buffData, bool isAdd)
		{
			// Runs the method named by CustomMethod and ignores its result; CustomCheck uses
			// CustomCheckMethod and returns the result, which is true when no method is set.
			string method = buffData.Other.QueryString("CustomMethod");
			InvokeCustom(method, buffData, isAdd);
		}

		public bool CustomCheck(BuffData buffData, bool isAdd)
		{
			string method = buffData.Other.QueryString("CustomCheckMethod");
			return InvokeCustom(method, buffData, isAdd);
		}

		/// <summary>
		/// 心灵之力
		/// 攻击英雄的兵，持续降低魔抗[若该持续buff提供的效果为结束后击杀小兵增加魔抗，则自行增减该部分数量]
		/// </summary>
		private void SpiritualPower(BuffData buffData, bool isAdd)
		{
			if (isAdd)
			{
				if (buffData.Unit == null || buffData.Unit.IsDie)
				{
					return;
				}

				// The reduction is Value percent of the unit's current Res times the stack count.
				// For example, Value 10, 3 stacks and Res 200 give 60.
				int totalNum = (buffData.Value / Fix64.hundred * buffData.RefCounter.RefCount * buffData.Unit.UnitData.Res).int_value;

				// 更新
				if (buffData.LastPropertyValue == null)
				{
					// The first call registers a PropertyValue on Res; later calls overwrite that
					// same object's Value. The reduction is therefore replaced by the newest total
					// rather than added on top.
					buffData.LastPropertyValue = PropertyValue.Create(-totalNum);
					buffData.Unit.UnitAttr.Refresh(Constant.Res, buffData.LastPropertyValue);
				}
				else
				{
					buffData.LastPropertyValue.Value = -totalNum;
				}

				// 根据累计数量重新计算
				totalNum -= buffData.LastIntValue;

				// LastIntValue is still 0 only on the first application, so the AttrDown effect
				// flag is set once.
				if (buffData.LastIntValue == 0)
				{
					buffData.Unit.UnitData.SetEffectType(EffectType.AttrDown, true);
				}

				if (buffData.FromUnit != null && !buffData.FromUnit.IsDie && buffData.DamagePercent > 0)
				{
					// 增加攻击者的魔抗	最终直接取整
					buffData.FromUnit.UnitData.Groups.Refresh(buffData.Id, "Res", (totalNum * (buffData.DamagePercent / Fix64.hundred)).int_value);
					buffData.FromUnit.UnitData.SetEffectType(EffectType.AttrUp, true);
				}

				buffData.LastIntValue += totalNum;
				if (GlobalConstant.PrintBattleLog)
				{
					buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}] 受到心灵之力，魔抗下降：[{totalNum}|{buffData.Value}%]， 总下降：{buffData.LastIntValue} {buffData.Unit.UnitData.Res}", buffData.Unit.IsEnemy);
				}

			}
			else
			{
				// Undo only runs if an add created the PropertyValue. It zeroes the attacker's Res
				// group for this buff, zeroes and drops the property, clears both effect flags,
				// and resets LastIntValue so a later add starts fresh.
				if (buffData.LastPropertyValue != null)
				{
					if (buffData.FromUnit != null && buffData.FromUnit.UnitData != null && buffData.DamagePercent > 0)
					{
						buffData.FromUnit.UnitData.Groups.SetGroupValue(buffData.Id, Constant.Res, 0, false);
						buffData.FromUnit.UnitData.SetEffectType(EffectType.AttrUp, false);
					}

					buffData.LastPropertyValue.Value = 0;
					buffData.LastPropertyValue = null;
					buffData.Unit.UnitData.SetEffectType(EffectType.AttrDown, false);

					if (GlobalConstant.PrintBattleLog)
					{
						buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}] 结束心灵之力，魔抗恢复：{buffData.LastIntValue}  {buffData.Unit.UnitData.Res}", buffData.Unit.IsEnemy);
					}

					buffData.LastIntValue = 0;
				}
			}
		}

		/// <summary>
		/// On add, deals Value percent of the unit's Attack to TargetUnit; Value 150 with Attack
		/// 400 deals 600. If the target IsGuard and its team returns a battle-bottom unit, that
		/// unit takes the hit instead.
		/// </summary>
		private void ResilientMagicAtk(BuffData buffData, bool isAdd)
		{
			if (!isAdd || buffData.Unit == null)
			{
				return;
			}
			Fix64 value = buffData.Value / Fix64.hundred;
			if (value > 0)
			{
				var target = buffData.TargetUnit;
				if (target.IsGuard)
				{
					var b = target.TeamData.GetBattleBottom(false);
					if (b != null)
					{
						target = b;
					}
				}
				target.Damage((buffData.Unit.UnitData.Attack * value).int_value, false, buffData.Unit.Id, SkillAniEventType.Bullet);
			}
		}


		private void ChangeBullet(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit == null || buffData.Unit.UnitData == null)
			{
				return;
			}
			string key = buffData.Other.QueryString("CustomBullet");
			if (isAdd)
			{
				// On add, switches the unit's projectile prefab to CustomBullet. On removal,
				// clears it only if it still equals this buff's key, so a prefab set by something
				// else afterwards is kept.
				buffData.Unit.UnitData.ArrowPrefab = key;
			}
			else
			{
				if (key == buffData.Unit.UnitData.ArrowPrefab)
				{
					buffData.Unit.UnitData.ArrowPrefab = string.Empty;
				}
			}
		}
		
		/// <summary>
		/// 召唤者吸血	召唤怪可以从上层（召唤者）获得BUFF 描述基于造成的血量差
		/// </summary>
		private void SummonerLifeSteal(BuffData buffData, bool isAdd)
		{
			// Add only, and only for units with a MasterID whose master is still on the field. The
			// master is healed by Value percent of buffData.Damage: 20 percent of 500 gives 100. A
			// dead master gets nothing, but the self-heal below can still happen.
			if (!isAdd)
			{
				return;
			}
			
			if (buffData.Unit == null || buffData.Unit.IsDie || buffData.Unit.UnitData.MasterID == 0)
			{
				return;
			}
			var master = buffData.BattleField.GetUnit(buffData.Unit.UnitData.MasterID, true);
			if (master == null)
			{
				return;
			}
			
			//召唤者吸血
			var pet_per = buffData.Value / Fix64.hundred;
			int master_cure_hp = (pet_per * buffData.Damage).int_value;
			
			if (!master.IsDie)
			{
				master.LifeComponent?.DoCure(master_cure_hp, buffData.Unit, "Steal", false, buffData.GetSkillKind());
			}
			
			//Buff表里专门给召唤怪：场上若有英雄血量低于65%，召唤怪给自己回血
			Fix64 PercentageLine = buffData.Other.QueryFix64("LowHpLine");
			// HpPercent is compared as a fraction, so LowHpLine 65 becomes 0.65. The unit heals
			// itself by the same amount only when its own HP is at or under that line. A LowHpLine
			// of 0 disables the self-heal.
			bool IslifeStealToMyself = PercentageLine > 0 && (buffData.Unit.HpPercent <= (PercentageLine/ Fix64.hundred));
			if (IslifeStealToMyself)
			{
				buffData.Unit.LifeComponent?.DoCure(master_cure_hp, buffData.Unit, "Steal", false, buffData.GetSkillKind());
			}
			
			if (GlobalConstant.PrintBattleLog)
			{
				BattleInfo battleInfo = buffData.BattleField.BattleInfo;
				battleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)} 给召唤者{(IslifeStealToMyself?"（包括自己）":"")}回血 [{pet_per.ToPercent()}]: [{master_cure_hp}]", buffData.Unit.IsEnemy);
			}
		}
		
		/// <summary>
		/// 窃取技能的冷却时间
		/// </summary>
		private void StealSkillCd(BuffData buffData, bool isAdd)
		{
			if (!isAdd)
			{
				return;
			}

			if (buffData.Unit == null || buffData.Unit.IsDie)
			{
				return;
			}

			SkillData mainSkill = buffData.Unit.SkillComponent?.MainSkill;
			if (mainSkill == null)
			{
				return;
			}

			Fix64 per = buffData.Value / Fix64.hundred;
			// The time moved is CoolTime × Value percent; CoolTime 10 with Value 30 moves 3.
			// Nothing happens when the result is 0 or less.
			Fix64 time = mainSkill.CoolTime * per;
			if (time <= 0)
			{
				return;
			}
			
			//减少自身CD
			mainSkill.ResetTime(mainSkill.PassTime - time);
			
			//增加最强英雄OF按比例减少的CD
			LongArray enermies = buffData.BattleField.BattleUnit.GetUnitBySkillSite(
				buffData.Unit.EnemyCamp, SkillSite.Hero, buffData.Unit);
			SubUnit strongHero = null;
			// Picks the living enemy hero with the highest Attack; on equal Attack the first one
			// found is kept. The LongArray is disposed once the scan ends.
			for (int i = 0; i < enermies.Count; ++i)
			{
				SubUnit temp = buffData.BattleField.GetUnit(enermies[i], true);
				if (temp?.UnitData != null && !temp.IsDie)
				{
					if (strongHero == null || strongHero.UnitData.Attack < temp.UnitData.Attack)
					{
						strongHero = temp;
					}
				}
			}
			enermies.Dispose();
			
			if (strongHero != null)
			{
				SkillData heroSkill = strongHero.SkillComponent?.MainSkill;
				if (heroSkill != null)
				{
					// The chosen enemy's main skill gets PassTime + time, the mirror of the
					// PassTime - time applied to this unit's own skill above.
					heroSkill.ResetTime(heroSkill.PassTime + time);
					if (GlobalConstant.PrintBattleLog)
					{
						buffData.BattleField.BattleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(strongHero.UnitId)} 窃取技能CD {UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)} [{per.ToPercent()}]: [{time}秒]", strongHero.IsEnemy);
					}
				}
			}
		}
		
		/// <summary>
		/// 累计伤害数据， 英雄触发该BUFF后，游戏结束前，将该名英雄累计受到的伤害转换成治疗量，给添加该BUFF的敌方英雄或者兵回血
		/// </summary>
		private void AccuDamageCure(BuffData buffData, bool isAdd)
		{
			// On each add call, adds the target's LastDamage to LastLongValue. On removal, heals
			// the target by Value percent of that total after Long2Int: 20 percent of 5000 gives
			// 1000. A dead or missing target stops both paths.
			var target = GetTarget(buffData);
			if (target == null || target.IsDie)
			{
				return;
			}

			if (isAdd)
			{
				// 累计的伤害不计算护盾，溢出伤害
				buffData.LastLongValue += target.LastDamage;
			}
			else
			{
				if(buffData.LastLongValue > 0)
				{
					if (target.LifeComponent == null)
					{
						return;
					}

					var cure = (buffData.Value / Fix64.hundred * MathUtil.Long2Int(buffData.LastLongValue)).int_value;
					var realCure = target.LifeComponent.DoCure(cure, buffData.FromUnit, CureResourceType.None, false, buffData.GetSkillKind());
					if (GlobalConstant.PrintBattleLog)
					{
						buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetUnitFullName(buffData.FromUnit.UnitId)}-{UnitHelper.Instance.GetUnitFullName(target.UnitId)}] 累计受到的伤害回血 : {cure} = {MathUtil.Long2Int(buffData.LastLongValue)} * {(buffData.Value / Fix64.hundred).Format(4)}, 实际回血{realCure}", target.IsEnemy);
					}
				}
			}
		}
		/// <summary>
		/// 结束时移除敌方同一秘宝的BUFF，且自己触发时不生效
		/// </summary>
		private void EndRemoveTargetBuff(BuffData buffData, bool isAdd)
		{
			if (isAdd)
			{
				return;
			}

			var target = GetTarget(buffData);
			if (target == null || target.IsDie)
			{
				return;
			}

			// Only a positive CustomId removes anything; that buff id is removed from the target
			// returned by GetTarget when this buff ends.
			int removeBuffId = buffData.Other.QueryInt("CustomId");
			if (removeBuffId > 0)
			{
				target.BuffComponent?.RemoveBuff(removeBuffId);
			}
		}

		/// <summary>
		/// 连带-空白1秒 17035
		/// 给自己携带的BUFF产生传染效果
		/// 传染的目标只能传染未传播过的单位(不衰减，不可递归)
		/// </summary>
		private void BalancedLink_17035(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit == null || buffData.FromUnit == null || buffData.TargetUnit == null || !isAdd)
			{
				return;
			}
			int customId = buffData.Other.QueryInt("CustomId");
			bool isEnemy = buffData.FromUnit.IsEnemy;
			// The linked unit ids live in the battle data of FromUnit's side, under a key built
			// from FromUnit's Id and CustomId. At least two ids are needed, otherwise nothing
			// spreads.
			var bData = buffData.BattleField.BattleInfo.GetData(isEnemy);
			var keyName = $"LinkBuff_{buffData.FromUnit.Id}_{customId}";
			Fix64 damage = buffData.Damage;
			if (damage <= 0)
			{
				return;
			}
			List<long> linkIds = bData.QueryLongList(keyName);
			if (linkIds == null || linkIds.Count <= 1)
			{
				return;
			}
			BaseBattleField battleField = buffData.BattleField;
			long hitUnitId = buffData.Unit.Id;
			long fromUnitId = buffData.FromUnit.Id;
			Fix64 maxPercent = buffData.Value / Fix64.hundred;
			// Every other living linked unit takes DamagePercent percent of the hit's damage: 40
			// percent of 1000 gives 400. The unit that was hit and ids of 0 or less are skipped.
			int finalDamage = (buffData.DamagePercent / Fix64.hundred * damage).int_value;
			//被连带影响的其他人
			for (int i = linkIds.Count - 1; i >= 0; i--)
			{
				long id = linkIds[i];
				if (id <= 0 || id == hitUnitId)
				{
					continue;
				}
				SubUnit unit = battleField.GetUnit(id);
				if (unit == null || unit.IsDie)
				{
					continue;
				}
				unit.Damage(finalDamage, false, fromUnitId, SkillAniEventType.SkillBalancedLinkBuff);
				//检测斩杀
				if (unit.HpPercent <= maxPercent)
				{
					unit.BuffComponent?.RemoveBuff(customId);
				}
			}
		}
		
		/// <summary>
		/// 记录对其造成最高伤害值的英雄，并持续到BUFF剩余时间内获得BUFF（伤害大于等于不更新，剩余持续时间内，伤害最高的英雄可能会发生变化）
		/// </summary>
		private void RecordMaxDamageSource(BuffData buffData, bool isAdd)
		{
			// On add, records the TargetUnit hero and its damage only when the unit's LastDamage
			// is strictly above the stored best. An equal hit keeps the earlier hero. Dead,
			// unselectable or non-hero sources are ignored.
			if (isAdd)
			{
				var hero = buffData.TargetUnit;
				if (hero == null || hero.IsDie || hero.CantSelected || !hero.RefData.IsHero)
				{
					return;
				}

				int unitLastDamage = buffData.Unit.LastDamage;
				if (buffData.LastIntValue >= unitLastDamage)
				{
					return;
				}

				buffData.LastIntValue = unitLastDamage;
				buffData.LastLongValue = hero.Id;
			}
			else
			{
				// When the buff ends, SonBuffData goes to the recorded hero, if one was recorded
				// and is still found on the field.
				if (buffData.LastLongValue > 0)
				{
					var hero = buffData.BattleField?.GetUnit(buffData.LastLongValue);
					if (hero != null)
					{
						BuffHelper.Instance.AddBuff(buffData.SonBuffData, hero, buffData.FromUnit, false);
					}
				}
			}
		}
		
		/// <summary>
		/// 禁言法典 40015  单次的，血量相关的，只有英雄可以触发：给英雄添加一个30秒的Buff，30秒内获得护盾值不增加，boss技能效果间隔增加2秒
		/// 但是因为序列化Buff加the other数据1001202:40100有点勉强凑数，除了只有英雄能触发，Damage(伤害上限的百分比)参数完全无用。boss技能效果间隔延长，应该在技能相关的地方处理不是在Buff
		/// </summary>
		private void Throne_40015(BuffData buffData, bool isAdd)
		{
			if (!isAdd || buffData.Unit == null || buffData.FromUnit == null)
			{
				return;
			}

			if (Define.IsEditorMode)
			{
				if (GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
				{
					Log.Info($"第{buffData.BattleField.FrameTimer.FixedTime}秒：------契物-禁言法典");
				}
			}
			// On add, Value is dealt as flat damage from FromUnit, and then SonBuffData is added
			// to the same unit.
			buffData.Unit.Damage(buffData.Value.int_value, false, buffData.FromUnit.Id, SkillAniEventType.SkillBuff);
			BuffHelper.Instance.AddBuff(buffData.SonBuffData, buffData.Unit, buffData.FromUnit, false);
		}
		
		/// <summary>
		/// 圣光福音 40016  该Buff会无限制创建
		/// 有次数限制的，有累计血量监听，每次右方受到伤害结束时添加1个40016_2，有25s的时间间隔，只有英雄可以触发：
		///		在累计治疗量范围内（首次生效值为我方总血量 的70%），为我方符合条件的英雄添加持续Buff：40016_2，持续120秒（添加后的30s），货地了40016_2的英雄在获得治疗后继续增加持续时间1S
		///上限数值：血量上限
		/// </summary>
		private void Throne_40016(BuffData buffData, bool isAdd)
		{
			if (!isAdd || buffData.TargetUnit?.LifeComponent == null || buffData.Unit?.UnitData == null)
			{
				return;
			}
		
			if (!buffData.TargetUnit.IsHero && !buffData.TargetUnit.IsArmor)
			{
				return;
			}
		
			UnitLifeComponent life = buffData.TargetUnit.LifeComponent;
			
			//已受到的范围伤害不触发buff
			if (life.LastCureSkillKind != 8)
			{
				return;
			}
		
			long value = life.LastCureHp;
			BaseBattleField battleField = buffData.BattleField;
			string key = $"{buffData.FromUnit.Id}_Throne_40016";
			value += buffData.Unit.UnitData.BattleData.QueryLong(key);
			buffData.Unit.UnitData.BattleData.SetOther(key, value);
			if (buffData.LastLongValue == 0)
			{
				// The threshold is computed once and kept in LastLongValue: team MaxHp × (Value ×
				// 100) / 10000. For example, Value 70 and MaxHp 20000 give 14000.
				buffData.LastLongValue = (buffData.Unit.TeamData.MaxHp * ((buffData.Value * Fix64.hundred)).int_value / 10000) ;
			}
		
			if (buffData.LastLongValue == 0)
			{
				Log.Error("获取不到队伍的总血量");
				return;
			}
		
			// Integer division: a total of 30000 against 14000 gives 2 triggers' worth, but each
			// call fires at most once.
			long count = value / buffData.LastLongValue;
		
			if (Define.IsEditorMode)
			{
				if (GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
				{
					Log.Info($"第{battleField.FrameTimer.FixedTime}秒：契物-圣光福音  累计治疗量|{value} 触发阈值|{buffData.LastLongValue} 触发比例|{buffData.Value}% 当前可触发次数|{count}");
				}
			}
			
			if (count < 1)
			{
				return;
			}
		
			string _key = key + "_Time";
			//3个Buff，有25s的时间间隔
			long para = buffData.Unit.UnitData.BattleData.QueryLong(_key);
			// A stored trigger time blocks any new trigger until FixedMSTime is at least 25000
			// past it. The time is stored only when a trigger actually goes ahead.
			if (para > 0 && (battleField.FrameTimer.FixedMSTime - para) < 25000)
			{
				return;
			}
			buffData.Unit.UnitData.BattleData.SetOther(_key, battleField.FrameTimer.FixedMSTime);
			
			if (Define.IsEditorMode)
			{
				if (GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
				{
					Log.Info($"第{battleField.FrameTimer.FixedTime}秒：------契物-圣光福音  剩余可用次数|{count-1}");
				}
			}
			// Only one threshold is spent per trigger. The remainder, 16000 in the example above,
			// carries over toward the next one.
			value -= buffData.LastLongValue;
			buffData.Unit.UnitData.BattleData.SetOther(key, value);
			BuffHelper.Instance.AddBuff(buffData.SonBuffData, buffData.Unit, buffData.FromUnit, false);
			
		}
		
		/// <summary>
		/// 圣光福音 40016_2  补充增加持续时间的功能
		/// 获得该Buff后持续获得治疗时，额外增加3个Buff（持续120秒）的持续时间：每次该Buff生命周期持续攻击力 + 2秒，但最多可增加10次，总共可以额外增加持续20S时间
		/// 因为序列化数据用的是配置表的非叶子节点，导致不会执行序列化（反序列化）出来对应的BUFF然后i挂载到节点上，就通过监听挂载该BUFF的其他树节点来执行该Buff功能；必须要挂载到树节点上才能监听到
		/// </summary>
		private void Throne_40016_2(BuffData buffData, bool isAdd)
		{
			if (!isAdd || buffData.Unit?.LifeComponent == null || buffData.Unit.BuffComponent == null)
			{
				return;
			}

			// Runs only for guard units whose last cure has skill kind 8 and that carry buff
			// 10011699.
			if (!buffData.Unit.IsGuard)
			{
				return;
			}

			//已受到的范围伤害不触发buff
			if (buffData.Unit.LifeComponent.LastCureSkillKind != 8)
			{
				return;
			}

			UnitBuffComponent unitBuffComponent = buffData.Unit.BuffComponent;
			if (!unitBuffComponent.ExistBuff(10011699))
			{
				return;
			}

			// LastIntValue counts extensions granted so far and stops at Value.int_value.
			if (buffData.LastIntValue >= buffData.Value.int_value)
			{
				return;
			}

			buffData.LastIntValue++;
			
			bool extended = false;
			// Checks ids 10011699, 10011698 and 10011697, adding one to ExtTaskTime on each that
			// is present and not disposed.
			for (int i = 0; i < 3; i++)
			{
				BuffData td =  unitBuffComponent.GetBuff(10011699-i);
				if (td != null && !td.IsDisposed) //仅改变挂载2（3个：10011697、10011698、10011699）中的，10011699
				{
					td.ExtTaskTime++;
					extended = true;
				}
			}
			
			if (extended)
			{
				if (Define.IsEditorMode)
				{
					if (GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
					{
						Log.Info($"第{buffData.BattleField.FrameTimer.FixedTime}秒：------契物-圣光福音 [{buffData.Unit.GetName()}] 额外增加领域持续时间1秒");
					}
				}
			}
		}
		
		/// <summary>
		/// 优先攻击低血量	70017
		/// 醉鹅蛋糕
		/// </summary>
		private void PriorityAtkLowHp(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit == null)
			{
				return;
			}
			// LowHpLine is a percent and becomes a fraction: 30 gives 0.3. A missing or
			// non-positive value is logged as an error and nothing is registered.
			Fix64 hp = buffData.Other.QueryFix64("LowHpLine");

			if (hp <= 0)
			{
				Log.Error($"没有填写优先攻击血量比例: {buffData.Config.Id} - {buffData.Config.BuffType}");
				return;
			}
			hp /= Fix64.hundred;
			// Passes isAdd and this buff's Id to UpdateUnitCheck together with a predicate that
			// accepts only living units at or below the HP line.
			buffData.BattleField.FightComponent.UpdateUnitCheck(buffData.Unit, isAdd, buffData.Id, (targetId) =>
			{
				SubUnit unit = buffData.BattleField.GetUnit(targetId, true);
				if (unit == null || unit.IsDie)
				{
					return false;
				}
				return unit.HpPercent <= hp;
			});
		}

		/// <summary>
		/// 伤害值为总最高
		/// </summary>
		private void Damge_ToPerLowHp(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit == null || buffData.TargetUnit == null)
			{
				return;
			}

			if (!isAdd)
			{
				return;
			}
			// Both LowHpLine and DamagePercent must be positive, otherwise an error is logged and
			// nothing happens.
			Fix64 hp = buffData.Other.QueryFix64("LowHpLine") / 100; //属性h填目标应该有的血量最高值，比如说50%，（当前血量为50的敌人该buff成功增加）
			if (hp <= 0 || buffData.DamagePercent <= 0) //buff表中damage和h没有数值填写，会报错
			{
				Log.Error($"Buff没有填写正确: ConfigId|{buffData.Config.Id} - Id|{buffData.Id}");
				return;
			}
			
			if (!CheckNeedBuff(buffData, buffData.TargetUnit))
			{
				return;
				 
			}
			Fix64 curHp = buffData.TargetUnit.HpPercent;
			Fix64 percent = buffData.DamagePercent / Fix64.hundred;
			// One stack per DamagePercent step that the target's HP is below the line. LowHpLine
			// 50, target at 0.2 and DamagePercent 10 give (0.5 - 0.2) / 0.1 = 3. A target at or
			// above the line gives 0 and adds nothing.
			int stackCount = ((hp - curHp) / percent).int_value; //damage表单不同BUFF的每次增加伤害加成的比例值
			if (stackCount <= 0)
			{
				return;
			}
			
			// Each stack adds Value/100; Value 5 with 3 stacks adds 0.15 to the unit's RealDamage.
			Fix64 finalDamage = buffData.Value / 100 * stackCount;
			if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
			{
				Log.Info($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}] 对低于{hp}%血量伤害加成---{finalDamage} = {(buffData.Value / 100)} x {stackCount}");
			}
			buffData.Unit.BattleData.AddOther(BattleDataType.RealDamage.ToString(), finalDamage); 
		}

		/// <summary>
		/// 对带有其他Buff的对象造成额外伤害（按比例持续叠加）
		/// </summary>
		private void Damge_ToExistBuff(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit == null || buffData.TargetUnit == null)
			{
				return;
			}
			if (!isAdd)
			{
				return;
			}
			
			if (!CheckNeedBuff(buffData, buffData.TargetUnit))
			{
				return;
			}

			// When DamagePercent is exactly 9999999, the bonus applies only if the unit's stored
			// RealDamageType is at least 9999999.
			if (buffData.DamagePercent == 9999999 && buffData.Unit.BattleData.QueryLong(BattleDataType.RealDamageType.ToString()) < 9999999)
			{
				return;
			}
			
			// Adds Value/100 to the unit's RealDamage once per qualifying call, so repeated calls
			// keep adding.
			var finalDamage = buffData.Value / 100;
			if (Define.IsEditorMode)
			{
				if (GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
				{
					Log.Info($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}] 对减速敌人伤害加成---{finalDamage}");
				}
			}
			buffData.Unit.BattleData.AddOther(BattleDataType.RealDamage.ToString(), finalDamage); 
		}
		
		/// <summary>
		/// 连带-优先斩杀血量最少的 17035
		/// Damage = 独立30 = 获得15秒后SoulLinkWithDamage（23035）的分灵魂红色BUFF持续时间
		/// Maxpersent = kill = 0.7% = 直接斩杀低于被击中单位的血量
		/// DamagePercent = 永久 = 0%
		/// 雷神弓配合二重体战术，直击英雄后，直接击杀其影响的低于至少一个其他直接受到BUFF影响的单位除直接英雄外，BUFF持续时间内首次直击只受击者与最低血量英雄血量相同，BUFF持续时间内第二发以上直击的伤害平分，至少保证一个未受影响的单位
		/// </summary>
		private void Damge_SoulLink17035(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit == null || buffData.FromUnit == null || buffData.TargetUnit == null)
			{
				return;
			}

			int customId = buffData.Other.QueryInt("CustomId");
			bool isEnemy = buffData.FromUnit.IsEnemy;
			var bData = buffData.BattleField.BattleInfo.GetData(isEnemy);
			var keyName = $"LinkBuff_{buffData.FromUnit.Id}_{customId}";

			// At the end, if Value is positive, the shared damage stored under the AccuValue key
			// is removed, and Value percent of it heals the unit.
			if (!isAdd) //当无直接受击目标时清理全部储存的List
			{
				if (buffData.Value > 0)
				{
					var bKey = SimpleString.GetString(keyName, "AccuValue", true);
					var cValue = bData.QueryInt(bKey);
					if (cValue > 0)
					{
						bData.Remove(bKey);
						var cure = (buffData.Value / Fix64.hundred * cValue).int_value;
						buffData.Unit.LifeComponent?.DoCure(cure, buffData.FromUnit, CureResourceType.None, false, buffData.GetSkillKind());
					}
				}
				return;
 			}
			long dTargetDamgeType = buffData.Unit.BattleData.QueryLong(BattleDataType.RealDamageType.ToString());  // 1. hitUnitId BUFF中最后一击分摊伤害类型确认 
			// A RealDamageType of 50, or one above 500 and below 9999999, marks damage that is not
			// shared again here, so the call returns.
			if (dTargetDamgeType == 50 || (dTargetDamgeType >500 && dTargetDamgeType < 9999999))
			{
				return;   //确认为本次分摊伤害的反击等技能，从静态表取得的分摊伤害，绝对分摊，50为反击伤害值
			}
			Fix64 dTargetUnitDamage = buffData.Unit.BattleData.QueryFix64(BattleDataType.RealDamage.ToString()); //2.. 击中目标的剩余伤害     
			if (dTargetUnitDamage <= 0)    //分摊伤害小于等于0时，无分摊类型，该Buff已经失效
			{
				return; 
			}
			List<long> linkIds = bData.QueryLongList(keyName); //取得相关联的unitId储存列表   
			if (linkIds == null || linkIds.Count <= 1)   //如果该id的List list.Count=0 跳过分摊Damgage计算
			{
				return;
			} 
			long lowLifeUnitId = 0; //3. 先根据血量计算出最小血的数值，BUG连带的时候
			int minValue = int.MaxValue;         
			int sharedUnitCount = 0;    
			// Finds the living linked unit with the lowest Hp and counts the living linked units.
			// The lowest one is then dropped from the count, and at least two must remain.
			for (int i = linkIds.Count - 1; i >= 0; i--)
			{
				long lId = linkIds[i]; 
				SubUnit lUnit = buffData.BattleField.GetUnit(lId);
				if (lUnit == null || lUnit.IsDie) continue;
				 
				if ( minValue > lUnit.Hp)
				{
					minValue = lUnit.Hp;
					lowLifeUnitId = lId;
				}
				sharedUnitCount ++;   
			}
			if (lowLifeUnitId > 0) --sharedUnitCount; 
			if (sharedUnitCount <= 1)
			{ 
				return;
			}

			// For example, RealDamage 900 with 4 living linked units gives a count of 3 and a
			// share of 300 each.
			var singleSharedDamage = (dTargetUnitDamage / sharedUnitCount).int_value;  //单个影响目标需要分摊的Damage数值
			var _battleField = buffData.BattleField;
			var _hitUnitId = buffData.TargetUnit.Id;
			var _fromUnitId = buffData.Unit.Id;
			if (buffData.Value > 0) //累计平均伤害到BUFF持续结束，读表设置施加BUFF目标击杀目标的基础 3%
			{
				var bKey = SimpleString.GetString(keyName, "AccuValue", true);
				bData.AddInt(bKey, singleSharedDamage);
			}
			// The hit unit's RealDamage becomes one share, or 0 if it is itself the lowest-HP
			// unit.
			buffData.Unit.BattleData.SetOther(BattleDataType.RealDamage.ToString(), _fromUnitId == lowLifeUnitId ? Fix64.zero : Fix64.New(singleSharedDamage));  //血最少的角色伤害为0

			for (int i = linkIds.Count - 1; i >= 0; i--)
			{
				long lId = linkIds[i];
				// The lowest-HP unit and the hit unit take no share; every other living linked
				// unit takes one, with TargetUnit's id as the source.
				if (lId == lowLifeUnitId || lId <= 0 || lId == _fromUnitId)  //血最少的英雄不分摊
				{
					continue;
				}
				SubUnit lUnit = _battleField.GetUnit(lId);
				if (lUnit == null || lUnit.IsDie) continue;
				lUnit.Damage(singleSharedDamage, false, _hitUnitId, SkillAniEventType.SkillLinkBuff);
			}
			
		}
		
		/// <summary>
		/// Finds the buff that caused this check. It first tries a BuffData stored under CheckBuff
		/// in the unit's BattleData. Otherwise it looks up the FromBuffId on the BuffComponent of
		/// the unit GetTarget returns. It returns null when neither is found.
		/// </summary>
		BuffData GetFromBuff(BuffData buffData)
		{
			if (buffData.Unit?.UnitData == null)
				return null;
			
			var fromBuffData = buffData.Unit.UnitData.BattleData.Query<BuffData>(BattleDataType.CheckBuff.ToString());
			if (fromBuffData != null)
				return fromBuffData;
			
			long fromBuffId = buffData.Unit.UnitData.BattleData.QueryLong(BattleDataType.FromBuffId.ToString());
			if (fromBuffId > 0)
			{
				SubUnit fromUnit = GetTarget(buffData);
				if (fromUnit?.BuffComponent != null)
				{
					return fromUnit.BuffComponent.GetBuff(fromBuffId);
				}
			}
			return null;
		}

		/// <summary>
		/// 携带编年BUFF才添加Buff
		/// </summary>
		private bool Check_YiChang(BuffData buffData, bool isAdd)
		{
			// Always false on removal; true only when the source buff exists and IsYiChang.
			if (!isAdd)
			{
				return false;
			}

			var fromBuffData = GetFromBuff(buffData);
			if (fromBuffData == null || !fromBuffData.IsYiChang)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 携带指定类型的BUFF才添加Buff
		/// </summary>
		private bool Check_BuffType(BuffData buffData, bool isAdd)
		{
			// A CustomCheckBuffType of 0 accepts a source buff of any type; a positive one must
			// equal the source buff's BuffType.
			if (!isAdd)
			{
				return false;
			}

			var fromBuffData = GetFromBuff(buffData);
			if (fromBuffData?.Config == null)
			{
				return false;
			}

			int triggerBuffType = buffData.Other.QueryInt(BattleDataType.CustomCheckBuffType.ToString()); 
			if (triggerBuffType > 0)
			{
				if ((int)fromBuffData.Config.BuffType != triggerBuffType)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 检测燃爆
		/// </summary>
		private bool Check_RanBao(BuffData buffData, bool isAdd)
		{
			if (!isAdd)
			{
				return false;
			}

			// 触发者是持续灼烧
			var fromBuffData = GetFromBuff(buffData);
			if (fromBuffData?.Config == null)
			{
				return false;
			}

			// The source buff must be of type LastFire; a positive CustomCheckBuffType also
			// requires this unit to pass ExistBuffEx for that type.
			if (fromBuffData.Config.BuffType != BuffType.LastFire)
			{
				return false;
			}

			int triggerBuffType = buffData.Other.QueryInt(BattleDataType.CustomCheckBuffType.ToString()); // 触发类型
			if (triggerBuffType > 0)
			{
				var m_fromUnitBuffComponent = buffData.Unit?.BuffComponent;
				if (m_fromUnitBuffComponent == null)
				{
					return false;
				}

				if (!m_fromUnitBuffComponent.ExistBuffEx(triggerBuffType))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 抵消BUFF
		/// </summary>
		private void BeforeAdd_AgainstBuff(BuffData buffData, bool isAdd)
		{
			// When a source buff is found and CheckAllMaxCount passes, removes the CheckBuff entry
			// from the unit's BattleData.
			if (buffData.Unit?.UnitData == null || buffData.TargetUnit == null || !isAdd)
			{
				return;
			}

			var fromBuffData = GetFromBuff(buffData);
			if (fromBuffData == null)
			{
				return;
			}

			if (!CheckAllMaxCount(buffData))
			{
				return;
			}
			
			if (Define.IsEditorMode)
			{
				if (GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
				{
					Log.Info($"抵消Buff {fromBuffData.Config.BuffType}");
				}
			}

			buffData.Unit.BattleData.RemoveOther(BattleDataType.CheckBuff.ToString());
		}
	}
}
