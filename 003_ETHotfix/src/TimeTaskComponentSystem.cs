/*
 * Builds a component's set of time tasks by reflection, both when it wakes and on hot reload.
 * Existing tasks are disposed and cleared first. Then each type tagged with TimeTaskAttribute
 * whose AppType matches the running app is instantiated and stored under its Name. Creating a task
 * starts its scheduler through the ATimeTask constructor.
 */
using System;
using ETModel;
namespace ETHotfix
{
    [ObjectSystem]
    public class TimeTaskAwakeSystem : AwakeSystem<TimeTaskComponent>
    {
        public override void Awake(TimeTaskComponent self)
        {
            TimeTaskComponentSystem.Load(self);
        }
    }
    [ObjectSystem]
    public class TimeTaskLoadSystem : LoadSystem<TimeTaskComponent>
    {
        public override void Load(TimeTaskComponent self)
        {
            TimeTaskComponentSystem.Load(self);
        }
    }
    public static class TimeTaskComponentSystem
    {
        public static void Load(this TimeTaskComponent self)
        {
            // Disposing the old tasks first stops their schedulers, so a reload does not leave the
            // previous copies still firing.
            foreach (var item in self.Tasks.Values)
            {
                item.Dispose();
            }
            self.Tasks.Clear();
            foreach (Type type in Game.EventSystem.GetTypes(typeof (TimeTaskAttribute)))
            {
                
                object[] attrs = type.GetCustomAttributes(typeof (TimeTaskAttribute), false);
                if (attrs.Length == 0)
                {
                    continue;
                }

                // Only the first TimeTaskAttribute on the type is read.
                TimeTaskAttribute attr = (TimeTaskAttribute)attrs[0];
                if (!attr.AppType.Is(App.AppType)) continue;
                
                var timeTask = Activator.CreateInstance(type) as ATimeTask;
                // Task names act as keys, so each task type needs a distinct Name.
                self.Tasks.Add(timeTask.Name, timeTask);
            }
        }
    }
}
