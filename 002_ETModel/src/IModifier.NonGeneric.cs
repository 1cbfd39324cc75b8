using System;
using System.ComponentModel;

namespace ETModel
{
    /// <summary>
    /// One step applied to a value; a change to the step (its operand or Enabled) is raised so the
    /// value can be read again.
    /// </summary>
    public interface IModifier : INotifyPropertyChanged, IDisposable
    {
        bool Enabled { get; }

        Fix64 Modify(Fix64 given);
    }
}
