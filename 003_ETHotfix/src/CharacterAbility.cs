/*
 * Holds a character's abilities as one entry per AbilityTag and lets callers add, set, subtract
 * and read their values. Plain abilities come from Ability.Create, single-value ones from
 * ValueAbility and keyed ones from MultAbility. The first add or set for a tag creates the entry
 * with the given value. Later calls change it only when the stored ability is active and of the
 * matching kind. Readers return zero for absent, inactive or mismatched abilities. Dispose runs
 * OnDispose on every entry and then drops the dictionary.
 */
using System.Collections.Generic;
using ETModel;
namespace ETHotfix
{
    /// <summary>
    /// 角色能力
    /// </summary>
    public class CharacterAbility : Charater
    {
        public Dictionary<AbilityTag, IAbility> Abilities;

        /// <summary>
        /// Starts with an empty ability map; entries appear only through the Add and Set methods.
        /// </summary>
        public CharacterAbility(UnitData unitData)
        {
            Abilities = new Dictionary<AbilityTag, IAbility>();
        }

        public override void Init(bool isPool = false)
        {

        }

        public override void Dispose()
        {
            base.Dispose();

            Abilities.Foreach((key, val) =>
            {
                val.OnDispose();
            });

            Abilities = null;
        }

        /// <summary>
        /// 检查能力是否生效
        /// </summary>
        public bool CheckAbility(AbilityTag tag)
        {
            // True only when the tag is present and its ability reports IsActive; an absent tag
            // gives false.
            return Abilities.TryGetValue(tag, out IAbility value) && value.IsActive;
        }

        /// <summary>
        /// 刷新能力
        /// </summary>
        public void RefreshAbility(AbilityTag tag, bool isAdd)
        {
            // When isAdd is true, a parameterless ability is added and an existing one is kept as
            // it is. When false, the ability is disposed and removed.
            if (isAdd)
            {
                this.AddAbility(tag);
                return;
            }

            this.RemoveAbility(tag);
        }

        /// <summary>
        /// 移除能力
        /// </summary>
        public void RemoveAbility(AbilityTag tag)
        {
            // The ability is disposed before it leaves the map. An absent tag does nothing.
            if (Abilities.TryGetValue(tag, out IAbility value))
            {
                value.OnDispose();
                Abilities.Remove(tag);
            }
        }

        /// <summary>
        /// 添加无参数能力
        /// </summary>
        public void AddAbility(AbilityTag tag)
        {
            // A tag that already has an ability is ignored, so the first ability created for it
            // stays.
            if (!Abilities.ContainsKey(tag))
            {
                Abilities.Add(tag, Ability.Create(tag));
            }
        }

        /// <summary>
        /// 添加单参数能力
        /// </summary>
        public void AddAbility(AbilityTag tag, Fix64 value)
        {
            // If the tag already has an entry, it changes only when it is active and a
            // ValueAbility; otherwise it keeps its value. For example, adding 5 and then 3 to a
            // new tag creates it at 5 and then raises it to 8 while it is active.
            if (Abilities.TryGetValue(tag, out IAbility v))
            {
                if (v.IsActive)
                {
                    if (v is ValueAbility abValue)
                    {
                        abValue.AddValue(value);
                    }
                }
            }
            else
            {
                Abilities.Add(tag, ValueAbility.Create(tag, value));
            }
        }

        /// <summary>
        /// 添加符参数能力
        /// </summary>
        public void AddAbility(AbilityTag tag, int key, Fix64 value)
        {
            // Keyed abilities follow the same rule. The first call creates a MultAbility holding
            // this key and value, and later calls add under the key only to an active MultAbility.
            if (Abilities.TryGetValue(tag, out IAbility v))
            {
                if (v.IsActive)
                {
                    if (v is MultAbility multAbility)
                    {
                        multAbility.AddValue(key, value);
                    }
                }
            }
            else
            {
                Abilities.Add(tag, MultAbility.Create(tag, key, value));
            }
        }

        /// <summary>
        /// 设置此能力的值,值为固定值
        /// </summary>
        public void SetAbility(AbilityTag tag, Fix64 value)
        {
            // Unlike AddAbility, this replaces the stored value. An absent tag is created with the
            // value as its start.
            if (Abilities.TryGetValue(tag, out IAbility v))
            {
                if (v.IsActive)
                {
                    if (v is ValueAbility valueAbility)
                    {
                        valueAbility.SetValue(value);
                    }
                }
            }
            else
            {
                Abilities.Add(tag, ValueAbility.Create(tag, value));
            }
        }

        /// <summary>
        /// 设置此能力的值
        /// </summary>
        public void SetAbility(AbilityTag tag, int key, Fix64 value)
        {
            if (Abilities.TryGetValue(tag, out IAbility v))
            {
                if (v.IsActive)
                {
                    if (v is MultAbility multAbility)
                    {
                        multAbility.SetValue(key, value);
                    }
                }
            }
            else
            {
                Abilities.Add(tag, MultAbility.Create(tag, key, value));
            }
        }

        /// <summary>
        /// 减少能力的值，注意：递减，而非直接调用AddValue(-value),可能会造成计算错误
        /// </summary>
        public void SubAbility(AbilityTag tag, Fix64 value)
        {
            // Subtracting from an absent tag does nothing; unlike Add and Set, it never creates an
            // entry.
            if (Abilities.TryGetValue(tag, out IAbility val))
            {
                if (val.IsActive)
                {
                    if (val is ValueAbility abValue)
                    {
                        abValue.SubValue(value);
                    }
                }
            }
        }

        /// <summary>
        /// 减少能力的值
        /// </summary>
        public void SubAbility(AbilityTag tag, int key, Fix64 value)
        {
            if (Abilities.TryGetValue(tag, out IAbility val))
            {
                if (val.IsActive)
                {
                    if (val is MultAbility multAbility)
                    {
                        multAbility.SubValue(key, value);
                    }
                }
            }
        }

        /// <summary>
        /// 获取能力
        /// </summary>
        public IAbility GetAbility(AbilityTag tag)
        {
            if (Abilities.TryGetValue(tag, out IAbility value))
            {
                return value;
            }

            // Null when the tag has no ability.
            return default;
        }

        /// <summary>
        /// 获取能力的值，以便规则支持
        /// </summary>
        public Fix64 GetAbilityValue(AbilityTag tag)
        {
            if (Abilities.TryGetValue(tag, out IAbility val))
            {
                // An ability of another type under this tag reads as zero, and so does an inactive
                // one.
                if (val is ValueAbility abValue)
                {
                    if (!val.IsActive)
                    {
                        return Fix64.zero;
                    }

                    return abValue.Value;
                }
            }

            return Fix64.zero;
        }

        /// <summary>
        /// 获取能力的值，以便规则支持
        /// </summary>
        public Fix64 GetAbilityValue(AbilityTag tag, int rule)
        {
            if (Abilities.TryGetValue(tag, out IAbility val))
            {
                // Activity is checked before the type here. The result is zero unless an active
                // MultAbility answers for the rule.
                if (!val.IsActive)
                {
                    return Fix64.zero;
                }

                if (val is MultAbility abValue)
                {
                    return abValue.GetAbilityValue(rule);
                }
            }

            return Fix64.zero;
        }
    }
}
