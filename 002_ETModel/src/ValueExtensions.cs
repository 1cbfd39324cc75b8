/*
 * Builds derived values from other values. Each derived value subscribes a relay handler to its
 * sources, and the handler calls the derived value's change action. Its release callback removes
 * that handler on dispose. OnChange attaches a plain action and returns a disposable that detaches
 * it.
 */
using System;
using System.ComponentModel;

namespace ETModel
{
    public static class ValueExtensions
    {
        /// <summary>
        /// Each Dispose call runs the stored action again.
        /// </summary>
        private class ActionDisposable : IDisposable
        {
            private Action action;
            public ActionDisposable(Action action)
            {
                this.action = action;
            }
            public void Dispose()
            {
                action.Invoke();
            }

        }

        /// <summary>
        /// The source keeps the lambda subscribed until the derived value is disposed, which
        /// unsubscribes it, so the source never calls into the pooled object after that.
        /// </summary>
        public static IReadOnlyValue Select(this IReadOnlyValue v, Func<Fix64,Fix64> func)
		{
            // Declared null first so the release lambda can capture the variable before the
            // handler exists; it is assigned after Create because the handler needs callOnChange.
            PropertyChangedEventHandler onChange = null;
            // func is reapplied on every read: with a doubling func and a source of 3 the result
            // reads 6, and after the source becomes 5 it reads 10.
            var newPv = ReadOnlyValueExtension.Create(()=>{ return func(v.Value); }, out var callOnChange, () => { v.PropertyChanged -= onChange; });
            onChange = (a, b) => { callOnChange(); };
            v.PropertyChanged += onChange;
			return newPv;
		}

        public static IReadOnlyValue Zip(this IReadOnlyValue v, IReadOnlyValue w, Func<Fix64, Fix64, Fix64> func)
        {
            PropertyChangedEventHandler onChange = null;
            // A single handler serves both sources, so a change in either raises one notification.
            // Dispose removes the handler from both.
            var newValue = ReadOnlyValueExtension.Create(() => { return func(v.Value, w.Value); }, out var callOnChange, () => { v.PropertyChanged -= onChange; w.PropertyChanged -= onChange; });
            onChange = (a, b) => { callOnChange(); };
            v.PropertyChanged += onChange;
            w.PropertyChanged += onChange;
            return newValue;
        }

        public static IValue Select(this IValue v, Func<Fix64, Fix64> get, Action<IValue, Fix64> set)
		{
            PropertyChangedEventHandler onChange = null;
            // Writes go through set with the source, so set decides how x is pushed back into v.
            // The derived value notifies only when v raises.
            var newPv = PropertyValueExtension.Create(()=>{ return get(v.Value); },(x)=>{ set(v,x); }, out var callOnChange, () => { v.PropertyChanged -= onChange; });
            onChange = (a,b)=>{callOnChange();};
            v.PropertyChanged += onChange;
			return newPv;
		}

        public static IDisposable OnChange<T>(this T v, Action<T> action) where T : INotifyPropertyChanged
        {
            void OnPropertyChanged(object source, PropertyChangedEventArgs args)
            {
                // The action receives the source itself, not the event arguments.
                action(v);
            }
            v.PropertyChanged += OnPropertyChanged;
            void Unsubscribe()
            {
                v.PropertyChanged -= OnPropertyChanged;
            }
            return new ActionDisposable(Unsubscribe);
        }
	}
}
