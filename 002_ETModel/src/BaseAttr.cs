/*
 * Computes one named attribute from a base value plus four sub-values (RatioValue, PlusTimes,
 * PlusTimes2, ExtValue), each its own Modifiable created on first use. InitializeModifiers wires
 * these sub-values as modifiers of the main value, with a different set for AtkSpeed and for
 * integer attributes. RefreshExtValue, RefreshPlusValue and RefreshRatioValue attach outside
 * PropertyValues as modifiers of one sub-value. m_AttrSources makes sure any source is attached at
 * most once. Change notifications from the main value are re-raised from this object.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ETModel
{
    public class BaseAttr : Pool<BaseAttr>, IModifiableValue
    {
        private string m_Name;
        private Modifiable m_Modifiable;

        private IModifiable m_RatioValue;
        private IModifiable m_PlusTimes;
        private IModifiable m_PlusTimes2;
        private IModifiable m_ExtValue;

        /// <summary>
        /// RatioValue, PlusTimes and PlusTimes2 start from 1 and ExtValue from 0, except for
        /// AtkSpeed, where InitializeModifiers creates ExtValue starting from 1.
        /// </summary>
        public IModifiable RatioValue { get { if (m_RatioValue == null) { m_RatioValue = Modifiable.Create(PropertyValue.Create(1f), true, true); }return m_RatioValue; } }
        public IModifiable PlusTimes { get { if (m_PlusTimes == null) { m_PlusTimes = Modifiable.Create(PropertyValue.Create(1f), true, true); }return m_PlusTimes; } }
        public IModifiable PlusTimes2
        {
            get
            {
                if (m_PlusTimes2 == null) { m_PlusTimes2 = Modifiable.Create(PropertyValue.Create(1), true, true); }
                return m_PlusTimes2;
            }
        }
        public IModifiable ExtValue { get { if (m_ExtValue == null) { m_ExtValue = Modifiable.Create(PropertyValue.Create(0), true, true); }return m_ExtValue; } }
        /// <summary>
        /// Holds the IIDs of PropertyValues already wired into this attribute. Dispose leaves it
        /// untouched, so both Create overloads clear it.
        /// </summary>
        private Dictionary<long, byte> m_AttrSources = new Dictionary<long, byte>();

        public static BaseAttr Create(string name, Fix64 initialValue, bool isInt)
        {
            BaseAttr attr = Take(true);
            attr.m_Name = name;
            attr.m_AttrSources.Clear();
            // This overload wraps the number in a new PropertyValue created with true as its
            // second argument.
            attr.m_Modifiable = Modifiable.Create(PropertyValue.Create(initialValue, true), true, true);
            // InitializeModifiers must run after m_Modifiable is set, because Modifiers reads that
            // object's collection.
            attr.InitializeModifiers(isInt);
            attr.m_Modifiable.PropertyChanged += attr.Chain;
            return attr;
        }

        public static BaseAttr Create(string name, PropertyValue initialValue, bool isInt)
        {
            BaseAttr attr = Take(true);
            attr.m_Name = name;
            attr.m_AttrSources.Clear();
            attr.m_Modifiable = Modifiable.Create(initialValue, false, true);
            // The wrapped value's own IID is recorded so later Refresh calls cannot attach it as a
            // modifier of itself.
            attr.m_AttrSources[initialValue.IID] = 1;
            attr.InitializeModifiers(isInt);
            attr.m_Modifiable.PropertyChanged += attr.Chain;
            return attr;
        }

        protected void Chain(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Re-raises changes of the inner value with this BaseAttr as sender, so listeners
            // subscribe here and never to the inner Modifiable.
            PropertyChanged?.Invoke(this, args);
        }

        public override void Dispose()
        {
            m_Modifiable?.Dispose();
            m_Modifiable = null;
            m_RatioValue?.Dispose();
            m_RatioValue = null;
            m_PlusTimes?.Dispose();
            m_PlusTimes = null;
            m_PlusTimes2?.Dispose();
            m_PlusTimes2 = null;
            m_ExtValue?.Dispose();
            m_ExtValue = null;
            // Dropping subscribers keeps a pooled instance from notifying its previous owner.
            PropertyChanged = null;
            base.Dispose();
        }

        private void InitializeModifiers(bool isInt)
        {
            // AtkSpeed divides by all three sub-values instead of multiplying, and ExtValue is
            // created here with an initial value of 1 rather than the getter's 0.
            if (m_Name == "AtkSpeed")
            {
                Modifiers.Add(Modifier.Divide(PlusTimes));
                Modifiers.Add(Modifier.Divide(PlusTimes2));
                m_ExtValue = Modifiable.Create(PropertyValue.Create(1f), true, true);
                Modifiers.Add(Modifier.Divide(ExtValue));
            }
            else
            {
                // Non-integer attributes get only the ExtValue addition; integer ones also get
                // PlusTimes before it, and PlusTimes2 and RatioValue after it, as multipliers.
                if (isInt)
                {
                    Modifiers.Add(Modifier.Times(PlusTimes));
                }
                Modifiers.Add(Modifier.Plus(ExtValue));
                if (isInt)
                {
                    Modifiers.Add(Modifier.Times(PlusTimes2));
                    Modifiers.Add(Modifier.Times(RatioValue));
                }
            }
        }

        public void RefreshExtValue(PropertyValue attrValue, bool isPlusValue)
        {
            // A source already seen is ignored, and this includes the initial value.
            if (m_AttrSources.ContainsKey(attrValue.IID))
            {
                return;
            }
            if (isPlusValue)
            {
                ExtValue.Modifiers.Add(Modifier.Plus(attrValue));
            }
            else
            {
                if (m_Name == "AtkSpeed")
                {
                    // For AtkSpeed the sign is read once, when the source is attached: a positive
                    // value goes to PlusTimes, a zero or negative one to ExtValue, and a later
                    // change of sign does not move it.
                    if (attrValue.Value > 0)
                    {
                        PlusTimes.Modifiers.Add(Modifier.Plus(attrValue));
                    }
                    else
                    {
                        ExtValue.Modifiers.Add(Modifier.Plus(attrValue));
                    }
                }
                else
                {
                    PlusTimes.Modifiers.Add(Modifier.Plus(attrValue));
                }
            }

            m_AttrSources[attrValue.IID] = 1;
        }
        public void RefreshPlusValue(PropertyValue attrValue)
        {
            if (m_AttrSources.ContainsKey(attrValue.IID))
            {
                return;
            }
            switch (m_Name)
            {
                default:
                    // The incoming value's default is set to one before it becomes a multiplier;
                    // the switch has only a default case, so every attribute name takes this path.
                    attrValue.SetDefault(Fix64.one);
                    PlusTimes2.Modifiers.Add(Modifier.Times(attrValue));
                    break;
            }
            m_AttrSources[attrValue.IID] = 1;
        }

        public void RefreshRatioValue(PropertyValue attrValue)
        {
            if (m_AttrSources.ContainsKey(attrValue.IID))
            {
                return;
            }
            switch (m_Name)
            {
                default:
                    // Sources are added onto RatioValue, which itself starts at 1 and multiplies
                    // integer attributes.
                    RatioValue.Modifiers.Add(Modifier.Plus(attrValue));
                    break;
            }
            m_AttrSources[attrValue.IID] = 1;
        }

        /// <summary>
        /// Modifiers, Initial and Value all forward to the inner Modifiable, so they are only
        /// usable between Create and Dispose.
        /// </summary>
        public ICollection<IModifier> Modifiers { get => m_Modifiable.Modifiers; }

        #region 接口实现

        public IReadOnlyValue Initial => m_Modifiable.Initial;

        public Fix64 Value => m_Modifiable.Value;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
