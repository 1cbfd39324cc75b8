/*
 * Pooled read-only wrapper around a Fix64 constant; Modifier uses it to turn literals into
 * IReadOnlyValue contexts.
 */
using System;
using System.ComponentModel;

namespace ETModel
{
	public class ReadOnlyValue : Pool<ReadOnlyValue>, IReadOnlyValue
	{
		static private PropertyChangedEventArgs s_EventArgs = PropertyChangedEventArgsPool.I.Get("Value");

		private Fix64			m_Value;
		public Fix64			Value { get { return m_Value; } }

		/// <summary>
		/// Takes a pooled instance and stores the value directly, without raising PropertyChanged.
		/// </summary>
		static public ReadOnlyValue Create(Fix64 value)
		{
			var ret = ReadOnlyValue.Take(true);
			ret.m_Value = value;
			return ret;
		}
		
		static public ReadOnlyValue Create(Fix64 value, Action callOnChange)
		{
			var ret = ReadOnlyValue.Take(true);
			ret.m_Value = value;
			callOnChange  = ret.OnChange;
			return ret;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnChange()
		{
			PropertyChanged?.Invoke(this, s_EventArgs);
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		/// <summary>
		/// Zeroes the value and drops subscribers before the object goes back to the pool.
		/// </summary>
		public override void Dispose()
        {
            m_Value = Fix64.zero;
			PropertyChanged = null;
            base.Dispose();
        }
    }
}
