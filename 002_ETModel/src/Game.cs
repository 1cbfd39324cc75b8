using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// The process-wide roots: the event system, the scene and the object pool, and the main-loop
	/// steps that Program.Main runs once per pass.
	/// </summary>
	public static class Game
	{
		private static EventSystem s_EventSystem;

		private static Scene s_Scene;

		private static ObjectPool s_ObjectPool;

		private static Queue<Action> s_FrameActions = new Queue<Action>();

		private static Queue<Action> s_FrameActions2 = new Queue<Action>();

		public static EventSystem EventSystem
		{
			get
			{
				return s_EventSystem ??= new EventSystem();
			}
		}

		public static Scene Scene
		{
			get
			{
				return s_Scene ??= new Scene();
			}
		}

		public static ObjectPool ObjectPool
		{
			get
			{
				return s_ObjectPool ??= new ObjectPool();
			}
		}

		/// <summary>
		/// Work posted from other threads runs first, so its continuations are in place before the
		/// components update.
		/// </summary>
		public static void Update()
		{
			OneThreadSynchronizationContext.Instance.Update();
			EventSystem.Update();
		}

		public static void LateUpdate()
		{
			EventSystem.LateUpdate();
		}

		/// <summary>
		/// Ends a pass: fixed-update handlers, then the actions posted with PostFrame. Actions posted
		/// while these run wait for the next pass.
		/// </summary>
		public static void FrameUpdate()
		{
			EventSystem.FixedUpdate();

			ObjectHelper.Swap(ref s_FrameActions, ref s_FrameActions2);
			while (s_FrameActions2.Count > 0)
			{
				Action action = s_FrameActions2.Dequeue();
				try
				{
					action();
				}
				catch (Exception e)
				{
					Log.Error(e);
				}
			}
		}

		/// <summary>
		/// Runs action at the end of the current main-loop pass.
		/// </summary>
		public static void PostFrame(Action action)
		{
			s_FrameActions.Enqueue(action);
		}

		/// <summary>
		/// Disposes the scene with every component in it, then the pool.
		/// </summary>
		public static void Close()
		{
			s_Scene?.Dispose();
			s_Scene = null;
			s_ObjectPool?.Dispose();
			s_ObjectPool = null;
		}
	}
}
