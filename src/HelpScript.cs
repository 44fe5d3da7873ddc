using UnityEngine;

/// <summary>
/// A help sign: its message object is shown while the hero stands in this trigger (ggColide calls
/// show() on enter and Ok() on exit).
/// </summary>
public class HelpScript : MonoBehaviour
{
	public GameObject message;

	public void show()
	{
		message.SetActive(true);
	}

	public void Ok()
	{
		message.SetActive(false);
	}
}
