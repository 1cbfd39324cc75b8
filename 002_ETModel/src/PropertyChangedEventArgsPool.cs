/*
 * Caches one PropertyChangedEventArgs per property name behind the shared instance I, so
 * notifications reuse a single args object per name.
 */
using System.ComponentModel;
using System.Collections.Generic;
namespace ETModel
{
    public class PropertyChangedEventArgsPool
    {
        public static PropertyChangedEventArgsPool I =  new PropertyChangedEventArgsPool();
 
        public Dictionary<string, PropertyChangedEventArgs> Args;

        public PropertyChangedEventArgsPool()
        {
            Args = new Dictionary<string, PropertyChangedEventArgs>();
        }

        public PropertyChangedEventArgs Get(string name)
        {
            // The lock on Args makes the lookup and the insert one step, so concurrent callers
            // asking for the same name receive the same instance.
            lock (Args)
            {
                if (Args.TryGetValue(name, out var eventArgs))
                {
                    return eventArgs;
                }

                Args.Add(name, new PropertyChangedEventArgs(name));
                return Args[name];
            }
        }
    }
}
