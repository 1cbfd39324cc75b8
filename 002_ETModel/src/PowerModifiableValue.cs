/*
 * Sums power contributions as integer modifiers on an inner Modifiable that starts at 0, and
 * exposes the total as a long. RefreshPower adds one contribution per call and Clear removes them
 * all. Every change is re-raised to instance listeners and, when a Domain is set, to the static
 * change hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{

    public class PowerModifiableValue : Pool<PowerModifiableValue>, IModifiableValue
    {
        public static Action<Role> s_ChangeAction;
        public static Action<Role, long> s_ChangeUnitAction;
        public long Power => Value.int_value;
        public long UnitIId;
        public Role Domain;
        private Modifiable m_Modifiable;

        public static PowerModifiableValue Create(bool isPool = true)
        {
            var powerModifiableValue = Pool<PowerModifiableValue>.Take(isPool);

            // The inner value starts at 0, so Power stays 0 until modifiers are added.
            powerModifiableValue.m_Modifiable = Modifiable.Create(PropertyValue.Create(0, isPool), true, isPool);
            powerModifiableValue.m_Modifiable.PropertyChanged += powerModifiableValue.Chain;


            return powerModifiableValue;
        }

        public override void Dispose()
        {
            Domain = null;
            UnitIId = 0;
            PropertyChanged = null;
            m_Modifiable?.Dispose();
            m_Modifiable = null;
            base.Dispose();
        }

        protected virtual void Chain(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Instance listeners are told first; the static hooks run only when Domain is set, and
            // the per-unit hook only for a positive UnitIId.
            PropertyChanged?.Invoke(this, PropertyChangedEventArgsPool.I.Get("PowerModifiableValue"));
            if (Domain != null)
            {
                s_ChangeAction?.Invoke(Domain);
                if(UnitIId > 0)
                {
                    s_ChangeUnitAction?.Invoke(Domain, UnitIId);
                }
            }
        }

        public void RefreshPower(BaseAttr attr, Fix64 value)
        {
            var attrValue = PropertyValue.Create(value);
            RefreshPower(attr, attrValue);
        }

        public void RefreshPower(BaseAttr attr, PropertyValue value)
        {
            // The contribution comes from Zip over value and attr with their product reduced to
            // its int_value. Each call adds a new modifier, so repeated calls stack until Clear.
            var dvalue = value.Zip(attr, (a, b) => (Fix64)(a * b).int_value);
            Modifiers.Add(Modifier.IntegerPlus(dvalue));
        }

        public void Clear()
        {
            Modifiers.Clear();
        }


        #region 接口实现

        public IReadOnlyValue Initial => m_Modifiable.Initial;

        public ICollection<IModifier> Modifiers => m_Modifiable.Modifiers;

        public Fix64 Value => m_Modifiable.Value;

        #endregion
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
