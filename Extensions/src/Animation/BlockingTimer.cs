using System.Threading;

namespace Animation
{
	/// <summary>
	/// An animation timer that lets no tick through until the previous one is released, so a slow consumer is never
	/// handed a second batch while it still draws the first.
	/// </summary>
	public class BlockingTimer : AsyncTimer
	{
		private int pending;

		public BlockingTimer(int interval, TimeManager manager)
			: base(interval, manager)
		{
		}

		/// <summary>
		/// Ends the tick in progress; the next tick passes again.
		/// </summary>
		public void Release()
		{
			Interlocked.Exchange(ref pending, 0);
		}

		protected override void Tick(object state)
		{
			if (Interlocked.CompareExchange(ref pending, 1, 0) == 0)
				base.Tick(state);
		}
	}
}
