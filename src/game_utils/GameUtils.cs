using UnityEngine;

namespace game_utils
{
	public class GameUtils
	{
		private static TimeManager timeManager;

		public static GameObject getHero()
		{
			return GameObject.Find("Player");
		}

		public static Camera getCamera()
		{
			return Camera.main;
		}

		// one per scene: the old one reads as null once its scene is gone
		public static TimeManager getTimeManager()
		{
			if (timeManager == null)
				timeManager = new GameObject("TimeManager").AddComponent<TimeManager>();
			return timeManager;
		}
	}
}
