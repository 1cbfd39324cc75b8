/*
 * Defines a generic admin-task base that ties storage to the concrete task type T, and three task
 * kinds that carry target lists. Drop and Save find the stored document by Id through Mongo.Admin,
 * and each subclass adds its targets to the base export.
 */
using System;
using MongoDB.Driver;
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    public abstract class AdminTask<T> : AdminTask where T : AdminTask
    {
        public override async ETTask Drop()
        {
            try
            {
                // Stop runs before the delete; a failure in either is logged, not rethrown, so
                // awaiting Drop does not surface it.
                Stop();
                await Mongo.Admin.DeleteAsync<T>(v => v.Id == Id);
            }
            catch (Exception e)
            {
                ETModel.Log.Error(e);
            }
        }

        public override ETTask Save()
        {
            // Replaces the stored T whose Id matches this task's Id with this instance.
            return Mongo.Admin.ReplaceAsync<T>(v => v.Id == Id, this as T);
        }

        protected AdminTask() { }
    }

    public class AdminHornTask : AdminTask<AdminHornTask>
    {
        public int[] Targets { get; set; }

        public override DData Export()
        {
            DData r = base.Export();
            r.Set("targets", Targets);
            return r;
        }
    }

    public class AdminDistMailTask : AdminTask<AdminDistMailTask>
    {
        public int[] Targets { get; set; }

        public bool HasAttach { get; set; }

        /// <summary>
        /// Export adds only targets to the base data, not HasAttach.
        /// </summary>
        public override DData Export()
        {
            DData r = base.Export();
            r.Set("targets", Targets);
            return r;
        }
    }

    public class AdminRoleMailTask : AdminTask<AdminRoleMailTask>
    {
        public string[] Targets { get; set; }

        public bool HasAttach { get; set; }

        public override DData Export()
        {
            DData r = base.Export();
            r.Set("targets", Targets);
            return r;
        }
    }
}
