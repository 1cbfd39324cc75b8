/*
 * Read-only counterpart of the derived value: a pooled IReadOnlyValue that calls a getter on each
 * read and raises PropertyChanged only when the returned change action is called.
 */
using System.ComponentModel;
using System;
namespace ETModel
{
	
	public static class ReadOnlyValueExtension
	{
		static public IReadOnlyValue Create(Func<Fix64> valueGetter,out Action callOnChange, Action release = null)
		{
			return DerivedReadOnlyValue.Create(valueGetter, out callOnChange, release);
		}
		/// <summary>
		/// The change action is discarded, so the result never raises PropertyChanged and has no
		/// release callback.
		/// </summary>
		static public IReadOnlyValue Create(Func<Fix64> f)
		{
			return DerivedReadOnlyValue.Create(f, out var callOnChange);
		}
		
		internal class DerivedReadOnlyValue: Pool<DerivedReadOnlyValue>, IReadOnlyValue
		{
			private Func<Fix64>						m_ValueGetter;
			private Action							m_Release;

			static public DerivedReadOnlyValue Create(Func<Fix64> valueGetter,out Action callOnChange, Action release = null)
			{
				// Every field is assigned again because the instance comes from a pool.
				var ret = Pool<DerivedReadOnlyValue>.Take(true);
				ret.m_ValueGetter = valueGetter;
				ret.m_Release = release;
				callOnChange = ret.OnChange;
				return ret;
			}

			public Fix64 Value
			{
				get
				{
					return m_ValueGetter();
				}
			}
			public event PropertyChangedEventHandler PropertyChanged;
			static private PropertyChangedEventArgs eventArgs = PropertyChangedEventArgsPool.I.Get("Value");
			
			/// <summary>
			/// Virtual here, unlike the writable version.
			/// </summary>
			protected virtual void OnChange()
			{
				PropertyChanged?.Invoke(this, eventArgs);
			}

			public override void Dispose()
			{
				// The release callback runs before the getter is cleared.
				m_Release?.Invoke();
				m_Release = null;
				PropertyChanged = null;
				m_ValueGetter = null;
				base.Dispose();
			}
		}
	}
}
