/*
 * Base for modifiers that derive a result from a context value: subclasses supply Modify. Any
 * change of the context is re-raised as a "Context" change of the modifier. Toggling Enabled
 * raises an "Enabled" change. Dispose detaches from the context, so each modifier should be
 * disposed when it is dropped.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace ETModel
{
    /// <summary>
    /// Base type for <see cref="IModifier{T}"/>.
    /// </summary>
    /// <typeparam name="T"> The type of modifiable values. </typeparam>
    public abstract class ContextModifier<T>
        : IModifier<T>, IDisposable
        where T : IReadOnlyValue
    {
        private bool m_Enabled = true;

        public ContextModifier(T context)
        {
            var notify = (INotifyPropertyChanged)context;
            // The context must implement INotifyPropertyChanged because the cast is explicit; the
            // null check only covers a null context.
            if (notify != null) { notify.PropertyChanged += this.Chain; }
            this.Context = context;
        }

        public abstract Fix64 Modify(Fix64 given);

        public string Name { get; set; }

        public virtual bool Enabled
        {
            get
            {
                return m_Enabled;
            }

            set
            {
                // Setting the same value raises nothing.
                if (m_Enabled == value) { return; }
                m_Enabled = value;
                this.OnChange("Enabled");
            }
        }

        public T Context { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnChange(string name)
        {
            // Event args come from a shared pool, keyed by property name.
            this.PropertyChanged?.Invoke(this, PropertyChangedEventArgsPool.I.Get(name));
        }

        internal void Chain(object sender, PropertyChangedEventArgs args)
        {
            this.OnChange("Context");
        }

        public void Dispose()
        {
            var notify = (INotifyPropertyChanged)this.Context;
            // Detaching from the context and clearing this modifier's own subscribers means a
            // disposed modifier neither reacts nor notifies.
            if (notify != null) { notify.PropertyChanged -= this.Chain; }
            this.PropertyChanged = null;
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            // The name is quoted when present: Name buff gives "buff" followed by a space and then
            // the context text.
            if (this.Name != null) { text.Append('"'); text.Append(this.Name); text.Append('"'); text.Append(' '); }
            text.Append(this.Context);
            return text.ToString();
        }
    }
}
