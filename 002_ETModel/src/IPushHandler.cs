/*
 * Abstract base for named push handlers; the default Run completes immediately without doing any
 * work.
 */
using System;

namespace ETModel
{
    public abstract class IPushHandler
    {
        public abstract string Name { get; }
        public virtual async ETTask Run(Role role, DData args)
        {
            await ETTask.CompletedTask;
        }
    }
}
