/*
 * Wraps a Fix64 as a shared value for Newtonsoft.Json. It copies the value into one float field
 * when serializing and rebuilds it with Fix64.New after deserializing. Equality follows the same
 * runtime-type and Value rules as the Fix3 wrapper. The ordering operators compare the GetValue
 * results directly.
 */
using System;
using NPBehave;
using Newtonsoft.Json;

namespace ETHotfix
{
    [Serializable]
    public class SharedFix64: ASharedValueBase<Fix64>, IEquatable<SharedFix64>
    {
        /// <summary>
        /// This is the only persisted state. Because of the float cast, a Fix64 with more precision
        /// than a float can hold comes back rounded.
        /// </summary>
        [JsonProperty]
        private float m_Fix64Value;
        
        public override Type ValueType
        {
            get { return typeof(Fix64); }
        }

        public void OnBeforeSerialize()
        {
            m_Fix64Value = (float) Value;
        }

        [System.Runtime.Serialization.OnSerializing]
        private void OnSerializing(System.Runtime.Serialization.StreamingContext context)
        {
            OnBeforeSerialize();
        }

        public void OnAfterDeserialize()
        {
            // This runs from OnDeserialized, so Value is set only once the serializer has filled
            // the field.
            Value = Fix64.New(m_Fix64Value);
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            OnAfterDeserialize();
        }


        public bool Equals(SharedFix64 other )
        {
            if ((System.Object) other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (this.GetType() != other.GetType()) return false;
            return this.Value == other.GetValue();
        }

        public override bool Equals(System.Object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((SharedFix64) obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        /// <summary>
        /// null == null is true, and a null left side against a non-null is false. A null right
        /// side makes Equals return false.
        /// </summary>
        public static bool operator ==(SharedFix64 lhs, SharedFix64 rhs)
        {
            if ((System.Object) lhs == null)
            {
                if ((System.Object) rhs == null)
                {
                    return true;
                }

                return false;
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(SharedFix64 lhs, SharedFix64 rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Unlike ==, the ordering operators do not check for null, so a null operand throws
        /// NullReferenceException when GetValue is called.
        /// </summary>
        public static bool operator >(SharedFix64 lhs, SharedFix64 rhs)
        {
            return lhs.GetValue() > rhs.GetValue();
        }

        public static bool operator <(SharedFix64 lhs, SharedFix64 rhs)
        {
            return lhs.GetValue() < rhs.GetValue();
        }

        public static bool operator >=(SharedFix64 lhs, SharedFix64 rhs)
        {
            return lhs.GetValue() >= rhs.GetValue();
        }

        public static bool operator <=(SharedFix64 lhs, SharedFix64 rhs)
        {
            return lhs.GetValue() <= rhs.GetValue();
        }
    }
}
