using UnityEngine;

/// <summary>
/// The key pickup: ggColide gives it to the hero only while isEnabled.
/// </summary>
public class KeyEvent : MonoBehaviour
{
	public bool isEnabled = true;
}
