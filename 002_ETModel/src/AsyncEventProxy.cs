/*
 * Adapts a function returning ETTask to IAsyncEvent. Handle awaits it and sends any exception to
 * Log.Error instead of passing it on to the awaiting caller.
 */
using System;

namespace ETModel
{
    public class AsyncEventProxy: IAsyncEvent
    {
        private readonly Func<object, ETTask> action;

        public AsyncEventProxy(Func<object, ETTask> action)
        {
            this.action = action;
        }

        public Type GetEventType()
        {
            return null;
        }
        
        public async ETTask Handle(object arg)
        {
            try
            {
                await action(arg);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
