using System.Threading;

namespace Animation
{
	/// <summary>
	/// Something driven by an animation timer: each tick moves it on by a distance in milliseconds of animation time.
	/// </summary>
	public interface TimeManager
	{
		void Trigger(int dist);
		void Release();
	}

	/// <summary>
	/// A timer that ticks on a pool thread every update interval and hands its manager the animation time that passed,
	/// scaled by the relative speed (percent).
	/// </summary>
	public class AsyncTimer
	{
		protected TimeManager manager;
		protected int interval;
		protected int relativeSpeed = 100;
		private Timer timer;

		public AsyncTimer(int interval, TimeManager manager)
		{
			this.interval = interval;
			this.manager = manager;
		}

		public bool IsRunning()
		{
			return timer != null;
		}

		public void Start()
		{
			lock (this)
			{
				if (timer == null)
					timer = new Timer(Tick, null, interval, interval);
			}
		}

		public void Stop()
		{
			lock (this)
			{
				if (timer != null)
					timer.Dispose();
				timer = null;
			}
		}

		public void ToggleTimer()
		{
			if (IsRunning())
				Stop();
			else
				Start();
		}

		public void SetRelativeSpeed(int modifier)
		{
			relativeSpeed = modifier;
		}

		public void SetUpdateInterval(int interval)
		{
			lock (this)
			{
				this.interval = interval;
				if (timer != null)
					timer.Change(interval, interval);
			}
		}

		public int GetInterval()
		{
			return interval;
		}

		protected virtual void Tick(object state)
		{
			if (manager != null)
				manager.Trigger(interval * relativeSpeed / 100);
		}
	}
}
