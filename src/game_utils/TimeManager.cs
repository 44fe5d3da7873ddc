using System;
using System.Collections.Generic;
using UnityEngine;

namespace game_utils
{
	/// <summary>Runs the timers on game time (they stop while timeScale is 0).</summary>
	public class TimeManager : MonoBehaviour
	{
		private List<Timer> timers = new List<Timer>();

		public Timer createTimer(int ms, Action action)
		{
			return createTimerMulty(ms, 0, 0, null, null, action);
		}

		public Timer createTimerMulty(int delayMs, int count, int periodMs, Action onStart, Action onTick, Action onEnd)
		{
			Timer t = new Timer(delayMs, count, periodMs, onStart, onTick, onEnd);
			timers.Add(t);
			return t;
		}

		void Update()
		{
			float ms = Time.deltaTime * 1000;
			// a copy: callbacks may add timers
			foreach (Timer t in timers.ToArray())
				if (t.update(ms))
					timers.Remove(t);
		}
	}
}
