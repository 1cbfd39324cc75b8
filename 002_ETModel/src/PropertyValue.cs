/*
 * Pooled, mutable Fix64 value that raises PropertyChanged with the shared "Value" args on each
 * assignment and can restore a stored default.
 */
using System.ComponentModel;
namespace ETModel
{
	public class PropertyValue: Pool<PropertyValue>, IValue
    {
        protected Fix64			m_DefaultValue;
        protected Fix64			m_Value;
        /// <summary>
        /// Assigned once when the object is constructed, so a pooled instance keeps the same IID
        /// each time it is reused.
        /// </summary>
        public readonly long IID = IdGenerater.GenerateId();
        public virtual Fix64 Value
        {
            get
            {
                return m_Value;
            }
            // Notifies on every assignment, even when the new value equals the old one.
            set
            {
                m_Value = value;
                PropertyChanged?.Invoke(this, s_ValueEventArgs);
            }
        }


        /// <summary>
        /// Goes through the Value setter, so restoring the default also notifies subscribers.
        /// </summary>
        public void SetDefault()
        {
            Value = m_DefaultValue;
        }

        public void SetDefault(Fix64 defaultValue)
        {
            m_DefaultValue = defaultValue;
        }
		
    
        public static PropertyValue Defult = Create((Fix64)0,false);

		/// <summary>
		/// Takes a pooled instance, or a fresh one when isPool is false. Dispose resets
		/// m_DefaultValue to zero, so a nonzero default on the taken instance is logged as an
		/// error; the value is assigned anyway.
		/// </summary>
		public static PropertyValue Create(Fix64 value,bool isPool = true)
		{
			var ret = PropertyValue.Take(isPool);
            if (ret.m_DefaultValue != Fix64.zero)
            {
	            Log.Error($"错误值： {value}  {ret.m_DefaultValue}");
            }
			ret.Value = value;
			return ret;
		}

		
		
		public event PropertyChangedEventHandler PropertyChanged;

		
		protected virtual void OnChange(string propertyName)
		{
			PropertyChanged?.Invoke(this, PropertyChangedEventArgsPool.I.Get(propertyName));
		}

		/// <summary>
		/// Clears both values and all subscribers before base.Dispose, so a reused instance starts
		/// at zero with no listeners.
		/// </summary>
		public override void Dispose()
		{
			m_DefaultValue = Fix64.zero;
			m_Value = Fix64.zero;
			PropertyChanged = null;
            base.Dispose();
		}

		static private PropertyChangedEventArgs s_ValueEventArgs = PropertyChangedEventArgsPool.I.Get("Value");
	}
}
