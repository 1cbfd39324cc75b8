/*
 * Wraps a getter and setter pair as a pooled IValue whose Value reads and writes straight through
 * the delegates. The creator gets back an action that raises PropertyChanged, so the creator
 * decides when listeners hear of a change. An optional release callback runs when the object is
 * disposed.
 */
using System.ComponentModel;
using System;
namespace ETModel
{
	
	public static class PropertyValueExtension
	{
      
        static public IValue Create(Func<Fix64> getter, Action<Fix64> setter,out Action callOnChange, Action release = null)
		{
			return DerivedValue.Create(getter, setter,out callOnChange, release);
		}

       
      
		
        internal class DerivedValue : Pool<DerivedValue>, IValue
        {
            private Func<Fix64> m_Getter;
            private Action<Fix64> m_Setter;
            private Action m_Release;

            /// <summary>
            /// Fields are reassigned on every take from the pool, and callOnChange is bound to this
            /// instance's OnChange.
            /// </summary>
            static public DerivedValue Create(Func<Fix64> getter, Action<Fix64> setter, out Action callOnChange, Action release = null)
			{
				var ret =  Pool<DerivedValue>.Take(true);
				ret.m_Getter = getter;
				ret.m_Setter = setter;
				ret.m_Release = release;
				callOnChange = ret.OnChange;
				return ret;

			}

			/// <summary>
			/// Nothing is cached: each read calls the getter, and setting Value raises no event by
			/// itself.
			/// </summary>
			public Fix64 Value
            {
                get
                {
                    return m_Getter();
                }
                set
                {
                    m_Setter(value);
                }
            }
			
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Static, so one "Value" args object is shared by every instance.
            /// </summary>
            static private PropertyChangedEventArgs s_EventArgs = PropertyChangedEventArgsPool.I.Get("Value");
			

            protected void OnChange()
            {
                PropertyChanged?.Invoke(this, s_EventArgs);
            }

            /// <summary>
            /// Release runs while the delegates are still set, and handlers are cleared so no old
            /// listener stays attached.
            /// </summary>
            public override void Dispose()
			{
                m_Release?.Invoke();
                m_Release = null;
                m_Getter = null;
				m_Setter = null;
                base.Dispose();
                PropertyChanged = null;
			}


        }
    }
}
