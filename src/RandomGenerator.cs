using UnityEngine;

/// <summary>
/// The cyclops' meteor rain: once isgo is set, drops perfab count times, one every period seconds,
/// at a random x within width around this object; then clears isgo.
/// </summary>
public class RandomGenerator : MonoBehaviour
{
	public bool isgo;
	public GameObject perfab;
	public float width = 6f;
	public int count = 10;
	public float period = 0.3f;

	private int countGo;
	private float currTime;

	void Update()
	{
		if (!isgo)
			return;
		currTime -= Time.deltaTime;
		if (currTime > 0)
			return;
		currTime = period;

		Vector3 pos = transform.position;
		pos.x += Random.Range(-width / 2, width / 2);
		Instantiate(perfab, pos, Quaternion.identity);

		countGo++;
		if (countGo >= count)
		{
			countGo = 0;
			isgo = false;
		}
	}
}
