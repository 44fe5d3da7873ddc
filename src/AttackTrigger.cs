using System.Collections;
using UnityEngine;
using game_utils;

/// <summary>
/// The hero's melee reach, a trigger on his child "attackTrigger": targets holds the healthObjects
/// whose colliders are inside it, other than the hero himself.
/// </summary>
public class AttackTrigger : MonoBehaviour
{
	public ArrayList targets = new ArrayList();

	void OnTriggerEnter2D(Collider2D other)
	{
		healthObject ho = other.GetComponent<healthObject>();
		if (ho != null && ho.transform != transform.parent)
			targets.Add(ho);
	}

	void OnTriggerExit2D(Collider2D other)
	{
		targets.Remove(other.GetComponent<healthObject>());
	}
}
