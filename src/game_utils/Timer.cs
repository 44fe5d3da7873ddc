using System;

namespace game_utils
{
	/// <summary>
	/// After delayMs calls onStart, then onTick count times every periodMs, then onEnd.
	/// Run by TimeManager; at most one step a frame.
	/// </summary>
	public class Timer
	{
		private float wait;
		private int count;
		private float period;
		private Action onStart, onTick, onEnd;
		private bool started;

		public Timer(int delayMs, int count, int periodMs, Action onStart, Action onTick, Action onEnd)
		{
			wait = delayMs;
			this.count = count;
			period = periodMs;
			this.onStart = onStart;
			this.onTick = onTick;
			this.onEnd = onEnd;
		}

		// true once finished
		public bool update(float ms)
		{
			wait -= ms;
			if (wait > 0)
				return false;
			if (!started)
			{
				started = true;
				onStart?.Invoke();
			}
			else
			{
				count--;
				onTick?.Invoke();
			}
			wait += period;
			if (count > 0)
				return false;
			onEnd?.Invoke();
			return true;
		}
	}
}
