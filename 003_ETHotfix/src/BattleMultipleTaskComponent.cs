/*
 * Runs a group of ETTasks and reports whether all of them finished before the component was
 * disposed. Tasks are queued with AddTask, and Run starts each one and awaits m_TCS. RunTask
 * completes m_TCS with true when the m_Count countdown reaches zero, while OnDisposed completes it
 * with false. Run disposes the component at the end, so each instance runs once, and its
 * OnComplete actions fire during that disposal.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class BattleMultipleTaskComponent : BattleComponent
    {
        List<ETTask> m_Tasks;
        int m_Count;
        ETTask<bool> m_TCS;
        Action onComplete;
        protected override void OnDisposed()
        {
            base.OnDisposed();
            if (onComplete != null)
            {
                onComplete();
                onComplete = null;
            }
            if (m_Tasks != null)
            {
                Pools.Release(m_Tasks);
                m_Tasks = null;
            }
            m_Count = 0;
            if (m_TCS != null)
            {
                var tcs = m_TCS;
                m_TCS = null;
                tcs.SetResult(false);
            }
        }

        private async ETVoid RunTask(ETTask task, int index)
        {
            await task;
            // A task that finishes after disposal, or after the group has already completed, is
            // ignored.
            if (IsDisposed || m_TCS == null)
            {
                return;
            }
            m_Count--;
            if (m_Count <= 0)
            {
                var tcs = m_TCS;
                m_TCS = null;
                tcs.SetResult(true);
            }
        }

        public void AddTask(ETTask task)
        {
            // Once Run has created m_TCS, new tasks are refused; the call logs an error and drops
            // the task.
            if (m_TCS != null)
            {
                Log.Error("在任务进行时加入新的任务，请检查！");
                return;
            }
            if (m_Tasks == null)
            {
                m_Tasks = Pools.GetList<ETTask>();
            }
            m_Tasks.Add(task);
        }

        public async ETTask<bool> Run()
        {
            bool result = true;
            if (m_Tasks != null && m_Tasks.Count > 0)
            {
                m_TCS = ETTask<bool>.Create(false);
                m_Count = m_Tasks.Count;
                for (int i = 0; i < m_Tasks.Count; i++)
                {
                    var task = m_Tasks[i];
                    RunTask(task, i).Coroutine();
                }
                // If every task was already complete, RunTask counted m_Count down to zero inside
                // the loop and set m_TCS. There is then nothing to await, and result stays true.
                if (m_Count > 0)
                {
                    result = await m_TCS;
                }
            }
            Dispose();
            return result;
        }

        public void OnComplete(Action action)
        {
            onComplete += action;
        }
    }
}
