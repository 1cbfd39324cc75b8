/*
 * Holds named hotfix proxies for timed tasks, plus an attribute that tags a task class with the
 * AppType it belongs to.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class TimeTaskComponent : SingleComponent<TimeTaskComponent>
    {
        public Dictionary<string,IHotfixProxy> Tasks = new Dictionary<string, IHotfixProxy>(); 
    }
    
    /// <summary>
    /// A class may carry only one TimeTaskAttribute, so each task class maps to a single app type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]

    public class TimeTaskAttribute:BaseAttribute
    {
        public AppType AppType { get; set; }

        public TimeTaskAttribute(AppType type)
        {
            this.AppType = type;
        }
    }
}
