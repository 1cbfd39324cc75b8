/*
 * Base for persisted, repeating admin tasks: a task runs up to Limit times, Interval seconds
 * apart, starting at BeginTime. Update arms one timer for the next run, OnTimer clears it and
 * hands the task to WebAdminComponent.Execute, and Stop cancels a pending timer. Timer and
 * NextTime are not stored, so a reloaded task has no timer until Update is called.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [BsonIgnoreExtraElements(Inherited = true)]
    public abstract class AdminTask
    {
        // 任务ID
        [BsonId]
        public long Id { get; set; }

        // 任务开始时间（秒）
        public long BeginTime { get; set; }

        // 任务结束时间（秒）
        public long EndTime { get; set; }

        // 任务间隔（秒）
        public int Interval { get; set; }

        // 任务执行次数上限
        public int Limit { get; set; }

        // 创建人
        public string Creator { get; set; }

        // 内容
        public string Content { get; set; }

        // 当前执行次数
        public int Times { get; set; }

        // 时间器
        [BsonIgnore]
        public long Timer { get; set; }

        // 下一次执行时间
        [BsonIgnore]
        public long NextTime { get; set; }

        /// <summary>
        /// 创建任务
        /// </summary>
        public static T Create<T>(string creator, long beginTime, int interval, int limit) where T : AdminTask, new()
        {
            var task = new T();
            task.Id = IdGenerater.GenerateId();
            task.Creator = creator;
            task.BeginTime = beginTime;
            task.Interval = interval;
            task.Limit = limit;
            // EndTime is the time of the last run. For example, begin 1000, interval 60 and limit
            // 3 give 1000 + 2 * 60 = 1120.
            task.EndTime = beginTime + (limit - 1) * interval;
            return task;
        }

        /// <summary>
        /// 任务进行中
        /// </summary>
        public virtual bool IsWorking() => Timer > 0;

        /// <summary>
        /// 停止任务
        /// </summary>
        public void Stop()
        {
            if (Timer > 0)
            {
                TimerComponent.Instance.Remove(Timer);
                Timer = 0;
            }
        }

        /// <summary>
        /// 更新任务
        /// </summary>
        public void Update()
        {
            // Timer == 0 keeps only one timer pending, and Times < Limit stops scheduling once the
            // run count reaches the limit. This method does not change Times.
            if (Timer == 0 && Times < Limit)
            {
                NextTime = BeginTime + Times * Interval;
                // Task times are in seconds, while TimerComponent takes milliseconds. With Times 2
                // and the values above, NextTime is 1120 and the timer fires at 1120000.
                Timer = TimerComponent.Instance.Untill(NextTime * 1000L, OnTimer);
            }
        }

        private void OnTimer()
        {
            // Timer is cleared before Execute so IsWorking reads false and a later Update can arm
            // the next run.
            Timer = 0;
            // 进入执行
            WebAdminComponent.Instance.Execute(this);
        }

        /// <summary>
        /// 导出记录
        /// </summary>
        public virtual DData Export()
        {
            var result = new DData(8);
            result.Set("id", Id);
            result.Set("begin", BeginTime);
            result.Set("end", EndTime);
            result.Set("interval", Interval);
            result.Set("limit", Limit);
            result.Set("times", Times);
            result.Set("content", Content);
            result.Set("creator", Creator);
            return result;
        }

        // 外部调用接口
        public abstract ETTask Drop();

        public abstract ETTask Save();
    }
}
