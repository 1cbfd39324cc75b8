/*
 * Times a synchronous or an awaited action with a Stopwatch and returns the elapsed whole
 * milliseconds.
 */
using System;
using System.Diagnostics;

namespace ETModel
{
    public class Runwatch
    {
        /// <summary>
        /// 运行Action并返回时间
        /// </summary>
        /// <param name="action">要执行的Action</param>
        /// <returns>运行时间</returns>
        public static long Run(Action action)
        {
            Stopwatch stopWatch  = new Stopwatch();
            stopWatch.Start();
            action();
            stopWatch.Stop();
            long time = stopWatch.ElapsedMilliseconds;
            return time;
        }

        /// <summary>
        /// 异步运行Action并返回时间
        /// </summary>
        /// <param name="action">要执行的Action</param>
        /// <returns>运行时间</returns>
        public static async ETTask<long> Run(Func<ETTask> action)
        {
            Stopwatch stopWatch  = new Stopwatch();
            stopWatch.Start();
            // Measures wall-clock time until the task completes, so any waiting inside the action
            // is counted; if the action throws, no time is returned and the exception propagates.
            await action();
            stopWatch.Stop();
            long time = stopWatch.ElapsedMilliseconds;
            return time;
        }
    }
}
