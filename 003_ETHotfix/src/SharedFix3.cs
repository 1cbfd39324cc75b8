/*
 * Wraps a Fix3 as a behaviour-tree shared value that Newtonsoft.Json can store. The serializer
 * callbacks copy the three fixed-point components into float fields before writing, and rebuild
 * Value from those fields with Fix3.New after reading. Equality needs the same runtime type and an
 * equal Value. The ordering operators only log an error.
 */
using System;
using NPBehave;
using Newtonsoft.Json;

namespace ETHotfix
{
    [Serializable]
    public class SharedFix3: ASharedValueBase<Fix3>, IEquatable<SharedFix3>
    {
        /// <summary>
        /// Float copies of Value's components are the only state written to JSON, so Value survives
        /// a round trip only at float precision.
        /// </summary>
        [JsonProperty]
        private float m_Fix3ValueX;
        [JsonProperty]
        private float m_Fix3ValueY;
        [JsonProperty]
        private float m_Fix3ValueZ;
        
        public override Type ValueType
        {
            get { return typeof(Fix3); }
        }

        /// <summary>
        /// This runs from OnSerializing, so the float fields are current only right after a
        /// serialize.
        /// </summary>
        public void OnBeforeSerialize()
        {
            m_Fix3ValueX = (float) Value.x;
            m_Fix3ValueY = (float) Value.y;
            m_Fix3ValueZ = (float) Value.z;
        }

        [System.Runtime.Serialization.OnSerializing]
        private void OnSerializing(System.Runtime.Serialization.StreamingContext context)
        {
            OnBeforeSerialize();
        }

        public void OnAfterDeserialize()
        {
            // For example, stored fields 1.5, 0 and -2 give Fix3.New(1.5, 0, -2).
            Value = Fix3.New(m_Fix3ValueX, m_Fix3ValueY, m_Fix3ValueZ);
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            OnAfterDeserialize();
        }
        
        public bool Equals(SharedFix3 other )
        {
            if ((System.Object) other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The runtime types must match exactly, so an instance of a subclass never equals a
            // plain SharedFix3.
            if (this.GetType() != other.GetType()) return false;
            return this.Value == other.GetValue();
        }

        public override bool Equals(System.Object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((SharedFix3) obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        /// <summary>
        /// Two nulls are equal, and a null left side is unequal to any non-null. A null right side
        /// reaches Equals, which returns false.
        /// </summary>
        public static bool operator ==(SharedFix3 lhs, SharedFix3 rhs)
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

        public static bool operator !=(SharedFix3 lhs, SharedFix3 rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Fix3 has no ordering here. Each of the four operators logs an error and returns false,
        /// so for the same pair both a &gt; b and a &lt;= b are false.
        /// </summary>
        public static bool operator >(SharedFix3 lhs, SharedFix3 rhs)
        {
            ETModel.Log.Error("shared value not support >.");
            return false;
        }

        public static bool operator <(SharedFix3 lhs, SharedFix3 rhs)
        {
            ETModel.Log.Error("shared value not support <.");
            return false;
        }

        public static bool operator >=(SharedFix3 lhs, SharedFix3 rhs)
        {
            ETModel.Log.Error("shared value not support >=.");
            return false;
        }

        public static bool operator <=(SharedFix3 lhs, SharedFix3 rhs)
        {
            ETModel.Log.Error("shared value not support <=.");
            return false;
        }
    }
}
