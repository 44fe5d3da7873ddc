using UnityEngine;
using game_utils;

/// <summary>
/// A lever: the hero's action switches it on and off (the three-lever door reads isOpen()).
/// Switching it on starts the platforms that wait for a lever.
/// </summary>
public class Lever : OpenObject
{
	void Start()
	{
		_Start();
	}

	override public void action()
	{
		if (isOpen())
			setOpen(false);
		else
			open();
	}

	override public void OnOpenBegin()
	{
		foreach (TranslatedKinematik tk in FindObjectsOfType<TranslatedKinematik>())
		{
			if (tk.isStartByLever)
				tk.action();
		}
	}
}
