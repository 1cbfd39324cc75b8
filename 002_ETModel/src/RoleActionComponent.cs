/*
 * Per-player queue that runs role actions one at a time, in the order they were added. Add wraps
 * each action so that its exceptions are logged, enqueues it and calls Dispatch. Dispatch
 * schedules a single run, either through the static Dispatcher hook or on the next frame.
 * IsDispatch stops a second run from being scheduled while one is pending or active. Run drains
 * the queue through the player's Dispatch call, then clears IsDispatch and dispatches again for
 * anything still queued.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class RoleActionComponent : Component
    {
        /// <summary>
        /// When set, this hook replaces the default next-frame scheduling in Dispatch.
        /// </summary>
        public static Action<RoleActionComponent> Dispatcher;

        public Player Player;

        /// <summary>
        /// 待派发的消息队列，这个队列中的消息是等待Role派发执行的，派发顺序和添加的顺序一致
        /// </summary>
        public Queue<RoleAction> Queue;

        /// <summary>
        /// 是否等待Role执行消息
        /// </summary>
        public bool IsDispatch;

        /// <summary>
        /// 正在执行的消息
        /// </summary>
        public RoleAction Current;

        public void Awake(Player player)
        {
            Player = player;
            Queue = new Queue<RoleAction>();
            IsDispatch = false;
        }

        public void Add(Action<Role> action, string actionName)
        {
            Queue.Enqueue(new RoleAction
            {
                Action = (role) =>
                {
                    // Exceptions stay inside the wrapper, so one failing action does not stop the
                    // actions queued after it.
                    try
                    {
                        action.Invoke(role);
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Execute action {actionName} fail with exception: {e}");
                    }
                    return ETTask.CompletedTask;
                },
                Name = actionName,
            });
            Dispatch();
        }
        public void Add(Func<Role, ETTask> action, string actionName)
        {
            Queue.Enqueue(new RoleAction
            {
                Action = async (role) =>
                {
                    try
                    {
                        await action.Invoke(role);
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Execute action {actionName} fail with exception: {e}");
                    }
                },
                Name = actionName,
            });
            Dispatch();
        }

        private void Dispatch()
        {
            if (IsDispatch)
                return;
            if (Queue.Count == 0)
                return;
            // Set before scheduling, so Adds made before or during the run only enqueue their
            // action.
            IsDispatch = true;
            if (Dispatcher != null)
            {
                Dispatcher.Invoke(this);
            }
            else
            {
                Game.PostFrame(DoDispatch);
            }
        }

        private void DoDispatch()
        {
            // Runs Run through PlayerComponent.Dispatch for this player's ActorId, under the name
            // RoleAction.
            SingleComponent<PlayerComponent>.Instance.Dispatch(Player.ActorId, Run, "RoleAction", 10000).Coroutine();
        }

        private async ETTask Run()
        {
            try
            {
                // A role logged off may be recycled (its player disposed, Role null) while this
                // run waits for the player's lock; as DoRecycleInactive does for a player gone by
                // then, nothing is run.
                if (IsDisposed)
                    return;
                try
                {
                    // The outer loop checks the queue again after EndAction, picking up actions
                    // enqueued while EndAction was being awaited.
                    while (Queue.Count > 0)
                    {
                        Player.BeginAction(false);
                        while (Queue.Count > 0)
                        {
                            Current = Queue.Dequeue();
                            await Current.Action(Player.Role);
                        }
                        await Player.EndAction(false);
                    }
                }
                catch (Exception e)
                {
                    Player.LogError($"Execute role action fail with exception: {e}");
                }
                finally
                {
                    // Cleared even on failure, so the next Dispatch can schedule a new run.
                    Current = null;
                    IsDispatch = false;
                }
                // Schedules another run if actions remain, such as those left behind when
                // BeginAction or EndAction threw.
                Dispatch();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }

    public class RoleAction
    {
        public Func<Role, ETTask> Action;
        public string Name;
    }
}
