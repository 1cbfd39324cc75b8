using System;

namespace ETModel
{
	/// <summary>
	/// A value running from From to To over Duration of the owner's time (TweenTime), along a
	/// curve (TweenHandle.TweenType, linear when none is set). Each step gives UpdateAction the
	/// progress (0 to 1) and the value, the last one with progress 1, after which the tween is
	/// completed; a cancelled token kills it without another call. After Start the owner steps it
	/// with Update once a frame; after AsyncStart it steps itself once per wait of
	/// TweenTimeInterval and ends with true when it ran to the end, false when it was cancelled or
	/// killed. Dispose gives it back to the pool; a wait still pending then ends with false.
	/// </summary>
	public class Tween : Pool<Tween>
	{
		private Func<float> m_Time;
		private Func<ETCancellationToken, ETTask<bool>> m_TimeInterval;
		private Func<float, float, float, float> m_Curve;
		private Action<float, float> m_UpdateAction;
		private ETCancellationToken m_Token;
		private float m_From;
		private float m_To;
		private float m_Duration;
		private float m_StartTime;
		private bool m_IsRunning;
		private bool m_IsKilled;
		private bool m_IsAsync;
		private int m_Serial;

		public bool IsCompleted { get; private set; }

		public Tween TweenTime(Func<float> time)
		{
			this.m_Time = time;
			return this;
		}

		public Tween TweenTimeInterval(Func<ETCancellationToken, ETTask<bool>> timeInterval)
		{
			this.m_TimeInterval = timeInterval;
			return this;
		}

		public Tween Curve(Func<float, float, float, float> curve)
		{
			this.m_Curve = curve;
			return this;
		}

		public Tween From(float from)
		{
			this.m_From = from;
			return this;
		}

		public Tween To(float to)
		{
			this.m_To = to;
			return this;
		}

		public Tween Duration(float duration)
		{
			this.m_Duration = duration;
			return this;
		}

		public Tween CancelToken(ETCancellationToken token)
		{
			this.m_Token = token;
			return this;
		}

		public Tween UpdateAction(Action<float, float> updateAction)
		{
			this.m_UpdateAction = updateAction;
			return this;
		}

		public void Start()
		{
			this.m_StartTime = this.m_Time();
			this.m_IsRunning = true;
		}

		public async ETTask<bool> AsyncStart()
		{
			this.m_IsAsync = true;
			this.Start();
			int serial = this.m_Serial;
			Func<ETCancellationToken, ETTask<bool>> interval = this.m_TimeInterval;
			ETCancellationToken token = this.m_Token;
			while (true)
			{
				bool waited = await interval(token);
				// Disposed (and maybe taken again) while waiting: nothing here is ours any more.
				if (serial != this.m_Serial)
				{
					return false;
				}
				if (!waited)
				{
					this.Kill();
				}
				this.Step();
				if (this.IsCompleted)
				{
					return !this.m_IsKilled;
				}
			}
		}

		public void Update()
		{
			if (!this.m_IsAsync)
			{
				this.Step();
			}
		}

		private void Step()
		{
			if (!this.m_IsRunning || this.IsCompleted)
			{
				return;
			}
			if (this.m_Token != null && this.m_Token.IsCancel())
			{
				this.Kill();
				return;
			}
			float percent = this.m_Duration <= 0 ? 1f : Math.Min(1f, (this.m_Time() - this.m_StartTime) / this.m_Duration);
			float value = (this.m_Curve ?? TweenUtil.Linear)(this.m_From, this.m_To, percent);
			if (percent >= 1f)
			{
				this.IsCompleted = true;
			}
			this.m_UpdateAction?.Invoke(percent, value);
		}

		/// <summary>
		/// Ends the tween where it is; it counts as completed, so its owner lets it go.
		/// </summary>
		public void Kill()
		{
			if (!this.IsCompleted)
			{
				this.m_IsKilled = true;
				this.IsCompleted = true;
			}
			this.m_IsRunning = false;
		}

		public override void Dispose()
		{
			this.m_Time = null;
			this.m_TimeInterval = null;
			this.m_Curve = null;
			this.m_UpdateAction = null;
			this.m_Token = null;
			this.m_From = this.m_To = this.m_Duration = this.m_StartTime = 0f;
			this.m_IsRunning = this.m_IsKilled = this.m_IsAsync = false;
			this.IsCompleted = false;
			this.m_Serial++;
			base.Dispose();
		}
	}
}
