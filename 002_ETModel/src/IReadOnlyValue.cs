using System.ComponentModel;

namespace ETModel
{
    /// <summary>
    /// A number that can be read and watched for changes.
    /// </summary>
    public interface IReadOnlyValue : INotifyPropertyChanged
    {
        Fix64 Value { get; }
    }
}
