using UnityEngine;

namespace game_utils
{
	/// <summary>Lifetime countdown in seconds of game time.</summary>
	public class white
	{
		private float time;

		public void toWhite(float seconds) { time = seconds; }
		public void updateWhite() { time -= Time.deltaTime; }
		public bool isWhite() { return time > 0; }
	}
}
