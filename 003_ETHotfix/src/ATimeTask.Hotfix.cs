/*
 * Base for scheduled jobs: the constructor creates a TimeScheduler named after the task, wires its
 * start, step and end events to overridable hooks, lets the subclass configure it in Setup and
 * then starts it. Dispose releases the scheduler and clears the reference.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class ATimeTask : IHotfixProxy
    {
        public abstract string Name { get; }
        protected abstract void Setup();
        protected ATimeTask()
        {
            // Name is read here, before any derived constructor body runs, so an override must not
            // depend on fields that a derived constructor sets.
            m_Scheduler = TimeScheduler.Create(Name)
                .AddStartEvent(OnStart)
                .AddStepEvent(OnStep)
                .AddEndEvent(OnStop);
            // Setup runs after m_Scheduler is assigned, so subclasses can set its time and step on
            // it.
            Setup();
            
            // Starting only after Setup means the schedule is fully configured before the
            // scheduler starts.
            m_Scheduler.Start(true);
        }
        
        protected TimeScheduler m_Scheduler;
        public TimeScheduler Scheduler => m_Scheduler;

        public void Dispose()
        {
            m_Scheduler.Dispose();
            m_Scheduler = null;
        }
        
        protected virtual void OnStart(TimeScheduler scheduler)
        {
        }
        
        protected virtual void OnStep(TimeScheduler scheduler)
        {
        }
        
        protected virtual void OnStop(TimeScheduler scheduler)
        {
        }
    }
}
