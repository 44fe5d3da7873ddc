using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// A bar of countPart parts, hp of them shown. Child 0 is the part (inactive in the prefab, so a
	/// disabled bar shows nothing); while enabled the bar copies it up to countPart parts in a row
	/// and shows the first hp of them.
	/// </summary>
	public class UI_HealthBar : MonoBehaviour
	{
		public int hp;
		public int countPart;
		// distance between parts
		private const float STEP = 0.12f;

		void Update()
		{
			while (transform.childCount < countPart)
			{
				GameObject part = Instantiate(transform.GetChild(0).gameObject);
				part.transform.SetParent(transform, false);
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform part = transform.GetChild(i);
				part.localPosition = new Vector3((i - (countPart - 1) / 2f) * STEP, 0, 0);
				part.gameObject.SetActive(i < hp);
			}
		}
	}
}
