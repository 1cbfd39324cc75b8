/*
 * Buff effect handlers and shared buff plumbing for a battle simulation. Each handler takes a
 * BuffData and an isAdd flag and changes state on buffData.Unit: anger, a fight-mana bar, shields,
 * unit sacrifice, or damage reduction that switches on and off. Some handlers subscribe to
 * "UnitDie" or schedule work on the battle field's FrameTimer. The AddBuff overloads either
 * refresh a buff the unit already holds or create a new one through BuffComponent. The shield
 * helpers scale raw amounts by GetShieldPercent over GetShieldDec and keep the raw total in
 * LastIntValue so FillShield can scale it again. InvokeTrial and InvokeAwaken look up methods by
 * name prefix and id with reflection and cache them in m_MethodDict, which InitMethod creates and
 * OnDisposed sets to null.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public partial class BuffHelper : ETModel.SingleComponent<BuffHelper>
	{
		/// <summary>
		/// 层数增：暴怒减少
		/// </summary>
		private void CalmAngry(BuffData buffData, bool isAdd)
		{
			if (isAdd && buffData.Unit != null && !buffData.Unit.IsDie)
			{
				// Value is negated, so a positive Value lowers Anger: Value 20 takes Anger 50 to
				// 30.
				var angry = -buffData.Value.int_value;
				buffData.Unit.UnitData.BattleData.Anger += angry;
				// The unit's existing Angry buff is then run with isAdd false, so it sees Anger
				// after the change.
				var angryBuff = buffData.Unit.BuffComponent.GetBuff(BuffType.Angry);
				if (angryBuff != null)
				{
					Angry(angryBuff, false);
				}
			}
		}

		/// <summary>
		/// 层数增：获取战意Buff数值增加战意条
		/// </summary>
		private void FightMana(BuffData buffData, bool isAdd)
		{
			if (!isAdd)
			{
				// On removal the stored FightMana entry is dropped; the null-conditionals allow a
				// missing unit or battle data.
				buffData.Unit?.BattleData?.RemoveOther("FightMana");
				return;
			}

			if (buffData.Unit != null && !buffData.Unit.IsDie && isAdd)
			{
				// Gain is OnceCount times Value, and the total is clamped to 0..AccumulateCount.
				// Example: OnceCount 2, Value 15, stored 80, AccumulateCount 100 gives 110, which
				// clamps to 100 and sets isMax.
				var incMana = buffData.OnceCount * buffData.Value.int_value;
				var maxMana = buffData.Other.QueryFix64("AccumulateCount").int_value;
				var data = buffData.Unit.UnitData.BattleData;
				var mana = data.QueryInt("FightMana");
				mana += incMana;
				var isMax = mana >= maxMana;
				if (isMax)
				{
					mana = maxMana;
				}
				else if (mana < 0)
				{
					mana = 0;
				}

				// The fill fraction is computed in Fix64 so it isn't integer division: mana 40 of
				// 100 gives 0.4, and full gives 1.
				Fix64 flt = mana * Fix64.one / maxMana;
				buffData.Unit.BarComponent.SetOtherBar(3);
				buffData.Unit.BarComponent.RefreshOther(flt.flt_value);
				data.SetOther("FightMana", mana);

				//满能量触发
				if (isMax && buffData.LastIntValue == 0)
				{
					buffData.LastIntValue = 1;
					if (buffData.SonBuffData != null)
					{
						BuffHelper.Instance.AddBuff(buffData.SonBuffData, buffData.Unit, buffData.FromUnit);
					}
				}
			}
		}

		/// <summary>
		/// 触发时：破盾
		/// </summary>
		private void BreakShield(BuffData buffData, bool isAdd)
		{
			// Active-triggered buffs break the holder's own shields; any other trigger type breaks
			// TargetUnit's shields.
			var target = buffData.TriggerType == TriggerType.Active ? buffData.Unit : buffData.TargetUnit;
			if (isAdd && target != null && !target.IsDie)
			{
				// When the target is aimed at through its castle, the castle's shields are cleared
				// first, then the target's own shields.
				if (target.IsCastleTarget)
				{
					var castle = target.Castle;
					if (castle != null && !castle.IsDie)
					{
						var value = castle.UnitData.Shield.TotalRemainShield;
						if (value > 0)
						{
							castle.UnitData.Shield.ClearShields(castle);
							// The amount cleared is reported through DamageCount with
							// buffData.Unit as the source, so the breaker is credited with the
							// shield it removed.
							castle.DamageCount(buffData.Unit, value, 0, buffData.GetSkillKind());
						}
					}
				}

				var remain = target.UnitData.Shield.TotalRemainShield;
				if (remain > 0)
				{
					target.UnitData.Shield.ClearShields(target);
					target.DamageCount(buffData.Unit, remain, 0, buffData.GetSkillKind());
				}
			}
		}

		/// <summary>
		/// 层数增：蜘蛛献祭
		/// </summary>
		private void SpiderSacrifice(BuffData buffData, bool isAdd)
		{
			if (isAdd && buffData.Unit != null && !buffData.Unit.IsDie)
			{
				var lastTime = buffData.LastFixValue;
				// A LastFixValue of 0 means the effect hasn't fired yet. After that, CheckTime
				// must pass on the frame timer before it can fire again.
				if (lastTime > 0 && buffData.Unit.BattleField.FrameTimer.FixedTime - lastTime < buffData.Config.CheckTime)
				{
					return;
				}

				// Fires only when HpPercent is at or below Value/100: Value 30 allows it at 0.3 or
				// lower. A LifeComponent is required because the heal below uses it.
				if (buffData.Unit.LifeComponent == null || buffData.Unit.HpPercent > buffData.Value / Fix64.hundred)
				{
					return;
				}

				SubUnit target = null;
				// Among the site-1 units of the holder's real camp, the living Spider with the
				// lowest HpPercent is chosen. The comparison is strict, so on a tie the first one
				// found is kept.
				var units = buffData.BattleField.BattleUnit.GetSiteUnitsByCamp(buffData.Unit.RealCamp, 1);
				if (units != null)
				{
					for (int i = 0; i < units.Length; i++)
					{
						var unit = buffData.BattleField.GetUnit(units[i]);
						if (unit != null && !unit.IsDie && unit.RefData.UnitRace == UnitRace.Spider)
						{
							if (target == null || target.HpPercent > unit.HpPercent)
							{
								target = unit;
							}
						}
					}
				}

				if (target != null)
				{
					// The sacrificed spider's SpiderSacrifice ability value is used as a buff id
					// and added to the holder.
					var buffId = target.UnitData.Ability.GetAbilityValue(AbilityTag.SpiderSacrifice).int_value;
					if (buffId > 0)
					{
						BuffHelper.Instance.AddBuff(buffId, buffData.Unit);
					}

					// The spider is killed before the cooldown is stamped. The heal is MaxHp/100
					// times DamagePercent: MaxHp 5000 with DamagePercent 20 heals 1000.
					target.ForceDead(buffData.Unit.Id, 9999999);
					buffData.LastFixValue = buffData.Unit.BattleField.FrameTimer.FixedTime;
					var value = (buffData.Unit.MaxHp / Fix64.hundred * buffData.DamagePercent).int_value;
					var cure = buffData.Unit.LifeComponent.DoCure(value, buffData.FromUnit, "None", false, buffData.GetSkillKind());
					if (GlobalConstant.PrintBattleLog)
					{
						buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetName(target.UnitId)}]蜘蛛献祭: 增加BuffID-{buffId} 治愈{value} 实际治愈{cure}");
					}
				}
			}
		}

		/// <summary>
		/// 铁壁
		/// </summary>
		private void IronWall(BuffData buffData, bool isAdd)
		{
			if (isAdd && buffData.Unit != null && !buffData.Unit.IsDie)
			{
				// Every GlobalAttrHelper.Invoke below passes this same key built from the buff id,
				// both when entering and when leaving the states.
				var key = AttrType.BuildKey(101, buffData.BuffId);
				// Active trigger: entering iron wall adds Value to DamageReduce and sets the
				// buff-type flag to one.
				if (buffData.TriggerType == TriggerType.Active)
				{
					GlobalAttrHelper.Instance.Invoke(buffData.Unit.UnitData.BattleData, "DamageReduce", buffData.Value, key);
					buffData.Unit.BattleUnitData.UpdateBuff((int)buffData.Config.BuffType, Fix64.one, true);
					if (GlobalConstant.PrintBattleLog)
						buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetName(buffData.Unit.UnitData.RefData.Id)}] 进入铁壁状态");
				}
				else
				{
					// Other triggers: LastValue 0 means the wall stands, and incoming Damage adds
					// up in LastIntValue. LastValue 1 means the wall is broken, and damage is
					// ignored until the delayed callback restores it.
					if (buffData.LastValue == 0)
					{
						buffData.LastIntValue += buffData.Damage;
						// The damage taken is compared with MaxHp. MaxHp 10000, 3500 taken and
						// LowHpLine 30 give 0.35 >= 0.3, so the wall breaks and the counter
						// resets.
						var percent = buffData.LastIntValue * 1f / buffData.Unit.MaxHp;
						var lowHp = buffData.Other.QueryFix64("LowHpLine") / Fix64.hundred;
						if (percent >= lowHp)
						{
							buffData.LastValue = 1;
							buffData.LastIntValue = 0;
							// The battle field and unit id are captured so the callback can look
							// the unit up again when it runs, instead of relying on buffData.Unit.
							var battleField = buffData.BattleField;
							var id = buffData.Unit.Id;
							GlobalAttrHelper.Instance.Invoke(buffData.Unit.UnitData.BattleData, "Hurt", buffData.DamagePercent, key);
							GlobalAttrHelper.Instance.Invoke(buffData.Unit.UnitData.BattleData, "DamageReduce", -buffData.Value, key);
							buffData.Unit.BattleUnitData.UpdateBuff((int)buffData.Config.BuffType, Fix64.zero, true);
							if (GlobalConstant.PrintBattleLog)
								buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetName(buffData.Unit.UnitId)}] 进入破甲状态: 易伤{buffData.DamagePercent}%");
							// After Area milliseconds the unit goes back to iron wall. A unit dead
							// by then is skipped. Note that Hurt is reverted by DamagePercent while
							// DamageReduce is restored by Value.
							battleField.FrameTimer.Delay(buffData.Area.MicroSec(), () =>
							{
								var unit = battleField.GetUnit(id);
								if (unit == null || unit.IsDie)
								{
									return;
								}

								// Restoring the wall also resets the reference counter to 0 and
								// clears the broken flag, so damage starts adding up again.
								buffData.RefCounter.Reset(0);
								buffData.LastValue = 0;
								GlobalAttrHelper.Instance.Invoke(unit.BattleData, "Hurt", -buffData.DamagePercent, key);
								GlobalAttrHelper.Instance.Invoke(unit.BattleData, "DamageReduce", buffData.Value, key);
								unit.BattleUnitData.UpdateBuff((int)buffData.Config.BuffType, Fix64.one, true);
								if (GlobalConstant.PrintBattleLog)
									battleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetName(unit.UnitId)}] 进入铁壁状态");
							});
						}
					}
				}
			}
		}

		/// <summary>
		/// 食腐
		/// </summary>
		private void Scavenge(BuffData buffData, bool isAdd)
		{
			// The LowHpLine entry is read here as the maximum number of heals, counted per unit in
			// BattleData under "ScavengeCount".
			var maxCount = buffData.Other.QueryFix64("LowHpLine").int_value;
			if (buffData.Unit != null && !buffData.Unit.IsDie)
			{
				if (isAdd)
				{
					// The subscription is made only on add, and nothing here removes it, so the
					// callback checks IsDisposed first.
					buffData.Subscribe<long>("UnitDie", (id) =>
					{
						if (buffData.IsDisposed || buffData.Unit.IsDie)
						{
							return;
						}

						var unit = buffData.BattleField.GetUnit(id);
						// Only deaths of units in a different real camp count.
						if (unit != null && unit.IsDie && buffData.Unit.UnitData.RealCamp != unit.UnitData.RealCamp)
						{
							var count = buffData.Unit.BattleData.QueryInt("ScavengeCount");
							if (count >= maxCount)
							{
								return;
							}

							var lastTime = buffData.LastFixValue;
							if (buffData.BattleField.FrameTimer.FixedTime - lastTime < buffData.Config.CheckTime)
							{
								return;
							}

							count++;
							buffData.Unit.BattleData.SetOther("ScavengeCount", count);
							buffData.LastFixValue = buffData.Unit.BattleField.FrameTimer.FixedTime;
							// The heal is UnitData.Hp times Value/100: Hp 8000 with Value 5 heals
							// 400, and the count then reads for example 1/3.
							var value = (buffData.Unit.UnitData.Hp * buffData.Value / 100f).int_value;
							var cure = buffData.Unit.LifeComponent.DoCure(value, buffData.FromUnit, "None", false, buffData.GetSkillKind());
							if (GlobalConstant.PrintBattleLog)
							{
								unit.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetName(unit.UnitData.RefData.Id)}] 食腐回血: {value}, 实际回血 {cure} {count}/{maxCount}");
							}
						}
					});
				}
			}
		}

		/// <summary>
		/// 自爆骷髅术
		/// </summary>
		private void DieDread(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit != null && !buffData.Unit.IsDie)
			{
				if (isAdd)
				{
					buffData.Subscribe<long>("UnitDie", (id) =>
					{
						if (buffData.IsDisposed || buffData.Unit.IsDie)
						{
							return;
						}

						var unit = buffData.BattleField.GetUnit(id);
						// Reacts only to the death of an enemy that is not a castle.
						if (unit != null && unit.IsDie && !unit.UnitData.IsCastle && buffData.Unit.UnitData.RealCamp != unit.UnitData.RealCamp)
						{
							var lastTime = buffData.LastFixValue;
							if (buffData.Unit.BattleField.FrameTimer.FixedTime - lastTime < buffData.Config.CheckTime)
							{
								return;
							}

							// The cooldown is stamped before the Area and TargetUnit check, so a
							// death that ends at the early return below still starts the cooldown.
							buffData.LastFixValue = buffData.Unit.BattleField.FrameTimer.FixedTime;
							LongArray others = null;
							if (buffData.Area > 0 && buffData.TargetUnit != null)
							{
								// Collects every unit of the dead unit's own camp, meaning its
								// allies, which then receive the son buff.
								others = unit.BattleField.BattleUnit.GetUnitBySkillSite(unit.UnitData.RealCamp, SkillSite.All, unit, false);
							}

							if (others == null)
							{
								return;
							}

							var s = 0;
							for (int i = 0; i < others.Length; i++)
							{
								var o = buffData.BattleField.GetUnit(others[i]);
								if (o != null && !o.IsDie && o != unit)
								{
									// With Area above zero, only units whose Fix3.Distance2 to the
									// corpse is within Area are affected; the dead unit itself is
									// skipped.
									if (buffData.Area <= 0 || Fix3.Distance2(o.Position, unit.Position) <= buffData.Area)
									{
										// AddBuff returns 1 only for a newly created buff, so s
										// counts the units that newly got the son buff, and audio
										// plays only if there is at least one.
										s += BuffHelper.Instance.AddBuff(buffData.SonBuffData, o, unit);
									}
								}
							}

							if (s > 0)
							{
								buffData.PlayAudio();
							}

							others.Dispose();
							others = null;

							if (GlobalConstant.PrintBattleLog)
							{
								buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetName(unit.UnitData.RefData.Id)}] 死亡使周围友军恐惧");
							}
						}
					});
					// Set at add time: the son buff's LastTime comes from this buff's Value before
					// any death is handled.
					buffData.SonBuffData.LastTime = buffData.Value;
				}
			}
		}

		/// <summary>
		/// 龙族逆鳞被动
		/// </summary>
		private void DragonReverse(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit == null || buffData.Unit.BattleData == null)
			{
				return;
			}

			// The same key and a sign of plus or minus one mean that an add followed by a removal
			// leaves AtkPercent unchanged.
			int sign = isAdd ? 1 : -1;
			var key = AttrType.BuildKey(101, buffData.BuffId);
			var battleData = buffData.Unit.BattleData;
			GlobalAttrHelper.Instance.Invoke(battleData, "AtkPercent", buffData.DamagePercent * sign, key);
		}

		private delegate void ExecuteTrialBuff(TrialRemainsConfig config, BattleData battleData);
		/// <summary>
		/// 调用自定义试炼Buff
		/// </summary>
		public void InvokeTrial(TrialRemainsConfig config, int buffId, BattleData battleData)
		{
			// m_MethodDict is shared with InvokeAwaken and keyed by buff id. A missing method is
			// cached as null, so reflection runs once per id and later calls only log the error.
			lock (m_MethodDict)
			{
				if (!m_MethodDict.ContainsKey(buffId))
				{
					var name = $"TrialBuff_{buffId}";
					var method = GetType().GetMethod(name, CommonUtil.MethodStaticFlag);
					if (null != method)
					{
						var m = Delegate.CreateDelegate(typeof(ExecuteTrialBuff), this, method);
						m_MethodDict[buffId] = m;
					}
					else
					{
						m_MethodDict[buffId] = null;
					}
				}
				if (m_MethodDict[buffId] == null)
				{
					Log.Error($"试炼山谷遗物自定义Buff[{buffId}]没有实现");
					return;
				}
				(m_MethodDict[buffId] as ExecuteTrialBuff)(config, battleData);
			}
		}

		private void TrialBuff_3301(TrialRemainsConfig config, BattleData data)
		{
			var baseId = 3301;
			GlobalAttrHelper.Instance.AddHeroBuff(data, (Fix64)config.AttrValue[0], false, baseId);
		}

		private void TrialBuff_3302(TrialRemainsConfig config, BattleData data)
		{
			var baseId = 3302;
			GlobalAttrHelper.Instance.AddHeroBuff(data, 0, false, baseId);
		}

		private void TrialBuff_3303(TrialRemainsConfig config, BattleData data)
		{
			var baseId = 3303;
			GlobalAttrHelper.Instance.AddHeroBuff(data, 0, false, baseId);
			// After the hero buff is added, its data is fetched and overwritten: AttrValue[1]
			// becomes Value, AttrValue[2] the son buff's LastTime, and AttrValue[0] the LowHpLine
			// entry.
			var buff = data.Buffs.RefreshAllBuff(baseId, false);
			buff.Value = config.AttrValue[1];
			buff.SonBuffData.LastTime = config.AttrValue[2];
			buff.Other = new DData("LowHpLine", config.AttrValue[0]);
		}

		private void TrialBuff_3304(TrialRemainsConfig config, BattleData data)
		{
			var baseId = 3304;
			GlobalAttrHelper.Instance.AddHeroBuff(data, config.Id, false, baseId);
		}

		private void TrialBuff_3305(TrialRemainsConfig config, BattleData data)
		{
			var baseId = 3305;
			GlobalAttrHelper.Instance.AddCastleBuff(data, config.Id, false, baseId);
		}

		private void InitMethod()
		{
			// Both invokers lock m_MethodDict, so it must exist before either one runs.
			m_MethodDict = new Dictionary<int, Delegate>();
			m_CustomMethodDict = new Dictionary<string, Delegate>();
			InitCommonBuff();
		}

		protected override void OnDisposed()
		{
			base.OnDisposed();
			m_MethodDict = null;
			m_CustomMethodDict = null;
			DiscardCommonBuff();
		}

		/// <summary>
		/// 获取存在的Buff
		/// </summary>
		public BuffData GetExistBuff(BuffData buffData, SubUnit unit)
		{
			if (buffData == null || unit == null || unit.IsDie || unit.BuffComponent == null)
			{
				return null;
			}
			// Returns null for a missing unit, a dead unit, a unit without a BuffComponent, and a
			// buff that is missing or disposed.
			var targetBuff = unit.BuffComponent.GetBuff(buffData.Id);
			if (targetBuff == null || targetBuff.IsDisposed)
			{
				return null;
			}
			return targetBuff;
		}

		/// <summary>
		/// 生产或者刷新BUFF
		/// </summary>
		/// <returns>是否是新增</returns>
		public int AddBuff(BuffData buffData, SubUnit unit, SubUnit fromUnit = null, bool ignoreDie = false)
		{
			// Returns 1 only when a new buff is created. Every refresh path returns 0, which
			// callers such as DieDread use to count new applications.
			if (buffData == null || unit == null || unit.BuffComponent == null)
			{
				return 0;
			}

			if (unit.IsDie && !ignoreDie)
			{
				return 0;
			}

			var result = 0;
			BuffData targetBuff = null;
			targetBuff = unit.BuffComponent.GetBuff(buffData.Id);
			if (targetBuff != null)
			{
				if (targetBuff.IsDisposed)
				{
					return 0;
				}

				// A refreshed buff takes the incoming OnceCount and, when one is given, the new
				// source as TargetUnit.
				targetBuff.OnceCount = buffData.OnceCount;
				if (fromUnit != null)
				{
					targetBuff.TargetUnit = fromUnit;
				}
				var noRefreshTime = targetBuff.Other.QueryBoolean("NoRefreshTime");
				// A reusable Active buff is reactivated. The timer restarts only when activation
				// succeeds and the buff was already active; isBefore is true when it was inactive.
				if (targetBuff.IsReuse && targetBuff.TriggerType == TriggerType.Active)
				{
					var isBefore = !targetBuff.IsActive;
					var b = targetBuff.ActiveBuff(false);
					// ActiveBuff can dispose the buff, so the disposal is checked again before the
					// buff is used further.
					if (targetBuff.IsDisposed)
					{
						return 0;
					}

					if (b)
					{
						SkillHelper.Instance.RefreshBuff(targetBuff, buffData.FromSkillRelease, true);
					}

					unit.BuffComponent.InvokeBuff(targetBuff, b);
					if (b && !isBefore && !noRefreshTime)
					{
						targetBuff.RefreshTask(true);
					}
					return 0;
				}

				// A non-reusable Active buff that hasn't been triggered is left untouched.
				if (targetBuff.TriggerType == TriggerType.Active && !targetBuff.IsTrigger)
				{
					return 0;
				}

				SkillHelper.Instance.RefreshBuff(targetBuff, buffData.FromSkillRelease, true);
				// Reusable buffs reset their counter to 0, shield buffs refill from their stored
				// raw amount, and all other buffs gain a stack and show their effect again.
				if (targetBuff.IsReuse)
				{
					targetBuff.RefCounter.Reset(0);
				}
				else
				{
					if (targetBuff.ShieldBuff)
					{
						BuffHelper.Instance.FillShield(targetBuff);
					}
					else
					{
						targetBuff.AddCounter(0, false);
						unit.BuffComponent?.ShowEffect(true, targetBuff);
					}
				}
				// Setting NoRefreshTime in Other keeps the remaining duration when the buff is
				// refreshed.
				if (!noRefreshTime)
				{
					targetBuff.RefreshTask(true);
				}
			}
			else
			{
				// For a new buff the source defaults to the buff's own Unit. ForeverBuff also
				// registers it with the unit's Buffs, and RandomId is passed through to
				// AddRefBuff.
				if (fromUnit == null)
				{
					fromUnit = buffData.Unit;
				}
				if (buffData.Other.QueryBoolean("ForeverBuff"))
				{
					unit.BattleData?.Buffs?.ForeverBuff(buffData);
				}
				var random = buffData.Other.QueryBoolean("RandomId");
				unit.BuffComponent.AddRefBuff(buffData, fromUnit, true, random);
				result++;
			}
			return result;
		}

		/// <summary>
		/// Buff0转换
		/// </summary>
		public int AddBuff(int buffId, SubUnit unit, SubUnit fromUnit = null, long id = 0)
		{
			if (unit == null || unit.IsDie || unit.BuffComponent == null)
			{
				return 0;
			}

			// An id without a config entry adds nothing and returns 0.
			var config = UnitBuffConfigCategory.Instance.Get(buffId);
			if (config == null)
			{
				return 0;
			}

			var result = 0;
			BuffData targetBuff = unit.BuffComponent.GetBuff(id > 0 ? id : buffId);
			if (targetBuff != null)
			{
				if (targetBuff.IsDisposed)
				{
					return 0;
				}
				var noRefreshTime = targetBuff.Other.QueryBoolean("NoRefreshTime");
				if (targetBuff.IsReuse && targetBuff.TriggerType == TriggerType.Active)
				{
					var isBefore = !targetBuff.IsActive;
					var b = targetBuff.ActiveBuff(false);
					if (targetBuff.IsDisposed)
					{
						return 0;
					}

					unit.BuffComponent.InvokeBuff(targetBuff, b);
					if (b && !isBefore && !noRefreshTime)
					{
						targetBuff.RefreshTask(true);
					}
					return 0;
				}

				if (!targetBuff.IsTrigger)
				{
					return 0;
				}

				if (fromUnit != null)
				{
					targetBuff.TargetUnit = fromUnit;
				}
				if (targetBuff.IsReuse)
				{
					targetBuff.RefCounter.Reset(0);
				}
				else
				{
					if (targetBuff.ShieldBuff)
					{
						BuffHelper.Instance.FillShield(targetBuff);
					}
					else
					{
						targetBuff.AddCounter(targetBuff.OnceCount, false);
						unit.BuffComponent?.ShowEffect(true, targetBuff);
					}
				}
				if (!noRefreshTime)
				{
					targetBuff.RefreshTask(true);
				}
			}
			else
			{ 
				if (fromUnit == null)
				{
					fromUnit = unit;
				}
				unit.BuffComponent.AddBuffEx(buffId, fromUnit, true, id);
				result++;
			}

			return result;
		}

		/// <summary>
		/// 获取护盾倍率
		/// </summary>
		public Fix64 GetShieldPercent(BuffData buffData)
		{
			// Starts from 1 plus the holder's ShieldPercent and adds the caster's modifiers,
			// counting only positive buff values. For example, 1 + 0.1 + 0.2 gives 1.3. The
			// self-cast reduction applies only when caster and holder are the same unit.
			var percent = Fix64.one + buffData.Unit.UnitData.ShieldPercent;
			// When the caster has no UnitData, only the holder's base percent is used.
			if (buffData.FromUnit.UnitData != null)
			{
				percent += buffData.FromUnit.UnitAttr.Get("ShieldTarget");
				percent += buffData.FromUnit.UnitData.Ability.GetAbilityValue(AbilityTag.ShieldPercent);

				var buff513 = buffData.FromUnit.UnitData.GetBuffValue(513);
				if (buff513 > 0)
				{
					percent += buff513;
				}

				var buff506 = buffData.FromUnit.UnitData.GetBuffValue(506);
				if (buff506 > 0)
				{
					percent += buff506;
				}

				var buff507 = buffData.FromUnit.UnitData.GetBuffValue(507);
				if (buff507 > 0)
				{
					percent += buff507;
				}

				var buff505 = buffData.FromUnit.UnitData.GetBuffValue(505);
				if (buff505 > 0)
				{
					percent += buff505;
				}

				if (buffData.FromUnit == buffData.Unit)
				{
					percent -= buffData.Unit.UnitAttr.Get("ShieldSelfDec");
				}
			}

			return percent;
		}

		/// <summary>
		/// 获取护盾削减
		/// </summary>
		public Fix64 GetShieldDec(BuffData buffData)
		{
			var dec = buffData.Unit.UnitData.ShieldDec;
			return dec;
		}

		/// <summary>
		/// 延续护盾：增益
		/// </summary>
		public void FillShield(BuffData buffData)
		{
			// LastIntValue holds the raw total that UpdateShield stored before scaling, and zero
			// or less means there is nothing to refill.
			var oldValue = buffData.LastIntValue;
			if (oldValue <= 0)
			{
				return;
			}

			var percent = GetShieldPercent(buffData);
			var dec = GetShieldDec(buffData);
			// Raw 1000 with percent 1.3 and dec 1 gives a target of 1300. FillTargetShield returns
			// the amount actually added, and that amount is what gets reported.
			oldValue = (oldValue * (percent / dec)).int_value;
			var value = buffData.Unit.UnitData.Shield.FillTargetShield(buffData.Id, oldValue);
			buffData.Unit.DamageCount(buffData.FromUnit, value, (int)DefenseType.Shield, buffData.GetSkillKind());
			buffData.Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.AddShield);
			if (GlobalConstant.PrintBattleLog && oldValue != 0)
			{
				buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitData.UnitId)}]补充[{buffData.Config.BuffType}]护盾目标值:[{oldValue}]，实际补充{value}", buffData.Unit.IsEnemy);
			}
		}

		public void UpdateShield(BuffData buffData, bool isAdd, int shieldValue = 0)
		{
			if (isAdd)
			{
				if (shieldValue <= 0)
				{
					return;
				}

				// The raw value is stored before scaling, so FillShield can apply the current
				// percent and dec again later.
				buffData.LastIntValue += shieldValue;
				var percent = GetShieldPercent(buffData);
				var dec = GetShieldDec(buffData);
				shieldValue = (shieldValue * (percent / dec)).int_value;
				buffData.Unit.UnitData.Shield.UpdateShields(buffData.Id, shieldValue);
				buffData.Unit.DamageCount(buffData.FromUnit, shieldValue, (int)DefenseType.Shield, buffData.GetSkillKind());
				buffData.Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.AddShield);
			}
			else
			{
				// RemoveShield's result is negated only for the log line, and LastIntValue is
				// cleared so a later FillShield does nothing.
				shieldValue = -buffData.Unit.UnitData.Shield.RemoveShield(buffData.Id);
				buffData.LastIntValue = 0;
				if (buffData.FromUnit != null && buffData.FromUnit.RefData.UnitJob == UnitJob.Guardian)
				{
					// When the caster's job is Guardian, removing the shield releases
					// GuardianShieldRemove from the caster toward the holder.
					ReleaseBuff(buffData.BattleField, buffData.FromUnit.Id, buffData.Unit.Id, MethodTriggerType.GuardianShieldRemove, 0, 0);
				}
			}

			if (GlobalConstant.PrintBattleLog && shieldValue != 0)
			{
				buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitData.UnitId)}]护盾变化[{buffData.Config.BuffType}]:[{shieldValue}]", buffData.Unit.IsEnemy);
			}
		}

		public void UpdateVirtualHp(BuffData buffData, bool isAdd, int hpValue)
		{
			if (isAdd)
			{
				// Adds are accumulated. A removal reverses the whole total: adds of 200 and 300
				// are removed with -500.
				buffData.LastIntValue += hpValue;
			}
			else
			{
				hpValue = -buffData.LastIntValue;
				buffData.LastIntValue = 0;
			}

			buffData.Unit.UnitData.BattleData.UpdateVirtualHp(buffData.Id, hpValue);
			if (GlobalConstant.PrintBattleLog && hpValue != 0)
			{
				buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitData.UnitId)}]虚血变化[{buffData.Config.BuffType}]:[{hpValue}]", buffData.Unit.IsEnemy);
			}
		}

		/// <summary>
		/// 增加或减少倍乘属性
		/// </summary>
		public void MultiBuff(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit != null && !buffData.Unit.IsDie && buffData.Value > 0)
			{
				// The slot at -type is raised by one for each active buff of this type and lowered
				// by one on removal, so it works as a count. The slot at type holds the combined
				// product stored as an offset.
				var type = (int)buffData.Config.BuffType;
				var oppositeType = -type;
				var multiUp = buffData.MultiUpValue;
				var count = buffData.IsReuse ? buffData.RefCounter.RefCount : buffData.OnceCount;
				Fix64 buffValue = buffData.Unit.UnitData.GetBuffValue(type); //当前独立buff值
				Fix64 percent;
				if (multiUp)
				{
					// Increasing buffs use 1 + Value/100 times count, at least 1. Decreasing buffs
					// use 1 - Value/100 times count, at least 0.0001, and are stored as 1 minus
					// the product: Value 30 gives 0.7, stored as 0.3.
					percent = Fix64.Max(Fix64.one, 1 + (buffData.Value / 100) * count);
				}
				else
				{
					percent = Fix64.Max(Fix64.New(0.0001), 1 - (buffData.Value / 100) * count);
				}
				int oppositeBuffValue = buffData.Unit.UnitData.GetBuffValue(oppositeType).int_value;
				if (isAdd)
				{
					if (oppositeBuffValue <= 0)
					{
						buffValue = percent;
						buffData.Unit.BattleUnitData.UpdateBuff(oppositeType, Fix64.one, false);
					}
					else
					{
						// LastFixValue holds this buff's current factor. When it is above zero the
						// buff is being restacked, so its old factor is divided out before the new
						// one is applied.
						if (buffData.LastFixValue <= 0)
						{
							buffData.Unit.BattleUnitData.UpdateBuff(oppositeType, Fix64.one, false);
							// A new buff compounds with the product of the ones already active.
							buffValue = multiUp ? 1 + buffValue : 1 - buffValue;
						}
						if (buffData.LastFixValue > 0)
						{
							if (multiUp)
							{
								buffValue = (1 + buffValue) / buffData.LastFixValue;
							}
							else
							{
								buffValue = (1 - buffValue) / buffData.LastFixValue;
							}
						}

						buffValue *= percent;
					}

					// Worked example, increasing: the first buff at 20% stores 0.2. A second buff
					// at 10% gives 1.2 × 1.1 - 1 = 0.32. Restacking the first buff to 40% gives
					// (1.32 / 1.2) × 1.4 - 1 = 0.54.
					buffData.LastFixValue = percent;
					if (multiUp)
					{
						buffValue -= 1;
					}
					else
					{
						buffValue = 1 - buffValue;
					}
				}
				else
				{
					if (buffData.LastFixValue > 0)
					{
						// A count of one or less means this was the last active buff, so the value
						// goes to 0. Otherwise this buff's factor is divided out: (1 + 0.32) / 1.1
						// - 1 = 0.2.
						if (oppositeBuffValue <= 1)
						{
							buffValue = 0;
						}
						else if (multiUp)
						{
							buffValue = (1 + buffValue) / buffData.LastFixValue;
							buffValue -= 1;
						}
						else
						{
							buffValue = (1 - buffValue) / buffData.LastFixValue;
							buffValue = 1 - buffValue;
						}
						buffData.LastFixValue = 0;
						//恢复基础值
						if (oppositeBuffValue > 0)
						{
							buffData.Unit.BattleUnitData.UpdateBuff(oppositeType, -Fix64.one, false);
						}
					}
				}
				buffData.Unit.BattleUnitData.UpdateBuff(type, buffValue, true);
			}
		}

		/// <summary>
		/// 层数增：处理增加单层的buff
		/// </summary>
		public void DoCount(BuffData buffData, bool isAdd, int oldCount)
		{
			if (buffData.Unit == null || buffData.Unit.IsDie)
			{
				return;
			}

			int active;
			if (isAdd)
			{
				// On add, the change is the number of stacks gained since oldCount: Value 5 going
				// from 1 to 4 stacks adds 15. On removal the amount comes from GetOnceCount, and
				// CustomCount skips the removal.
				active = buffData.RefCounter.RefCount - oldCount;
			}
			else
			{
				if (buffData.Other.QueryBoolean("CustomCount"))
				{
					return;
				}
				active = buffData.GetOnceCount(isAdd);
			}

			buffData.Unit.BattleUnitData?.UpdateBuff((int)buffData.Config.BuffType, (double)(buffData.Value.int_value * active), false);
		}

		/// <summary>
		/// 次数减：处理减少次数的buff
		/// </summary>
		public void DoUseCount(BuffData buffData, bool isAdd)
		{
			if (buffData.Unit == null)
			{
				return;
			}
			// 如果叠加次数过多，不执行一层的计算
			if (isAdd && buffData.RefCounter.RefCount > buffData.OnceCount)
			{
				return;
			}

			int active = isAdd ? 1 : -1;
			Fix64 value = buffData.Value;
			// When ValueUB and DamagePercent are both positive, Value is scaled: Value 20 with
			// DamagePercent 1.5 gives 30, applied as 0.3.
			if (buffData.Config.ValueUB > 0 && buffData.DamagePercent > 0)
			{
				value = buffData.DamagePercent * value;
			}
			buffData.Unit.BattleUnitData?.UpdateBuff((int)buffData.Config.BuffType, value / Fix64.hundred * active, false);
		}

		public string GetBuffArgs(BuffData buffData, string args)
		{
			// A null key, a disposed buff or an unknown key all give an empty string. Damage and
			// LastIntTotalValue use ToString, while the other keys use Format.
			if (args == null || buffData.IsDisposed)
				return string.Empty;
			switch (args)
			{
				case "Prob":
					return buffData.Prob.Format();
				case "Area":
					return buffData.Area.Format();
				case "DamagePercent":
					return buffData.DamagePercent.Format();
				case "Value":
					return buffData.Value.Format();
				case "LastTime":
					return buffData.LastTime.Format();
				case "CheckTime":
					return buffData.Config.CheckTime.Format();
				case "DelayTime":
					return buffData.Config.DelayTime.Format();
				case "TotalValue":
					return (buffData.Value * buffData.RefCounter.RefCount).Format();
				case "Damage":
					return buffData.Damage.ToString();
				case "LastIntTotalValue":
					return (buffData.Value * buffData.LastIntValue).ToString();
				default:
					return string.Empty;
			}
		}

		public void RefreshBuffValue(BuffData buffData, string type, Fix64 value)
		{
			// Type names not listed here are ignored without an error.
			switch (type)
			{
				case "Value":
					buffData.Value = value;
					break;
				case "Prob":
					buffData.Prob = value;
					break;
				case "Area":
					buffData.Area = value;
					break;
				case "DamagePercent":
					buffData.DamagePercent = value;
					break;
				case "LastTime":
					buffData.LastTime = value;
					break;
			}
		}

		private delegate void ExecuteAwakenBuff(UnitAwakenHeroConfig config, UnitData unit);
		/// <summary>
		/// 调用英雄觉醒自定义Buff
		/// </summary>
		public void InvokeAwaken(UnitAwakenHeroConfig config, UnitData unit)
		{
			// Uses the same lookup, caching and error logging as InvokeTrial, with the AwakenBuff_
			// prefix, keyed by config.Buff in the shared m_MethodDict.
			lock (m_MethodDict)
			{
				var buffId = config.Buff;
				if (!m_MethodDict.ContainsKey(buffId))
				{
					var name = $"AwakenBuff_{buffId}";
					var method = GetType().GetMethod(name, CommonUtil.MethodStaticFlag);
					if (null != method)
					{
						var m = Delegate.CreateDelegate(typeof(ExecuteAwakenBuff), this, method);
						m_MethodDict[buffId] = m;
					}
					else
					{
						m_MethodDict[buffId] = null;
					}
				}
				if (m_MethodDict[buffId] == null)
				{
					Log.Error($"英雄觉醒自定义Buff[{buffId}]没有实现");
					return;
				}
				(m_MethodDict[buffId] as ExecuteAwakenBuff)(config, unit);
			}
		}

		private void AwakenBuff_82(UnitAwakenHeroConfig config, UnitData unit)
		{
			// Sets a fixed DelayTime of 0.2 and takes DamagePercent from BuffValue[0].
			var data = unit.BattleData.Buffs.RefreshAllBuff(config.Buff, false);
			data.DelayTime = 0.2f;
			data.DamagePercent = config.BuffValue[0];
		}

		private void AwakenBuff_3123(UnitAwakenHeroConfig config, UnitData unit)
		{
			var data = unit.BattleData.Buffs.RefreshAllBuff(config.Buff, false);
			// BuffValue[0] is cast to int before it becomes Value, so any fraction is dropped;
			// DamagePercent comes from BuffValue[1].
			data.Value = (int)config.BuffValue[0];
			data.DamagePercent = config.BuffValue[1];
		}

		private void AwakenBuff_3124(UnitAwakenHeroConfig config, UnitData unit)
		{
			var data = unit.BattleData.Buffs.RefreshAllBuff(config.Buff, false);
			// Same layout as AwakenBuff_3123: an int Value from BuffValue[0] and DamagePercent
			// from BuffValue[1].
			data.Value = (int)config.BuffValue[0];
			data.DamagePercent = config.BuffValue[1];
		}
	}
}
