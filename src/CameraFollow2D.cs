using UnityEngine;
using game_utils;

/// <summary>
/// Follows the hero, keeping lookAhead units of view on the side he faces (faceLeft is set by the
/// hero when he turns). smooth is how fast the camera catches up, per second; z is kept.
/// </summary>
public class CameraFollow2D : MonoBehaviour
{
	public bool faceLeft;
	public float lookAhead = 2f;
	public float smooth = 3f;

	void LateUpdate()
	{
		Vector3 target = GameUtils.getHero().transform.position;
		target.x += faceLeft ? -lookAhead : lookAhead;

		Vector3 pos = transform.position;
		float t = smooth * Time.deltaTime;
		pos.x += (target.x - pos.x) * t;
		pos.y += (target.y - pos.y) * t;
		transform.position = pos;
	}
}
