/*
 * Waits on a pooled list of ETTask values, either all at once with Run or one after another with
 * Sequence. Run starts one detached watcher per task. Each watcher logs any exception, bumps the
 * shared m_Count, and completes the internal m_Task once the counter reaches the list count.
 * Progress exposes that counter. Instances come from the pool through Create and give their list
 * back on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    public class MultiTask: Pool<MultiTask>
    {
        private List<ETTask> m_Tasks;
        private ETTask m_Task;
        private int m_Count;
        
        public int Count => m_Tasks.Count;
        public int Progress => m_Count;

        public static MultiTask Create()
        {
            MultiTask multiTask = Take(true);
            multiTask.m_Tasks = Pools.GetList<ETTask>();
            return multiTask;
        }
        
        public override void Dispose()
        {
            // The null check means a second Dispose does not release the list again.
            if (m_Tasks != null)
            {
                Pools.Release(m_Tasks);
                m_Task = null;
                m_Tasks = null;
                m_Count = 0;
            }

            base.Dispose();
        }

        public MultiTask Add(ETTask task)
        {
            if (task == null)
            {
                return this;
            }

            m_Tasks.Add(task);
            return this;
        }
        
        public async ETTask Run()
        {
            if (m_Tasks == null || m_Tasks.Count == 0)
            {
                return;
            }

            m_Task = ETTask.Create(true);
            int iCnt = m_Tasks.Count;
            for (int i = 0; i < iCnt; i++)
            {
                WaitTask(m_Tasks[i]).Coroutine();
            }
            // If every watcher already finished synchronously, the counter already equals Count
            // and the await is skipped. For example, two completed tasks leave m_Count at 2.
            if (m_Count < Count)
            {
                await m_Task;
            }
        }

        private async ETVoid WaitTask(ETTask task)
        {
            try
            {
                await task;
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            finally
            {
                // Counting in finally lets a failed task still count, so Run does not hang when
                // one task throws.
                ++m_Count;
                if (m_Count >= Count)
                {
                    m_Task.SetResult();
                }
            }
        }

        public async ETTask Sequence()
        {
            if (m_Tasks == null || m_Tasks.Count == 0)
            {
                return;
            }

            for (int i = 0, iCnt = m_Tasks.Count; i < iCnt; ++i)
            {
                // Unlike WaitTask, this does not catch, so an exception ends the loop and Sequence
                // with it.
                await m_Tasks[i];
                ++m_Count;
            }
        }
    }
}
