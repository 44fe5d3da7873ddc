using UnityEngine;
using game_utils;
using utils;

/// <summary>
/// Летучая мишны.
/// 
/// </summary>
public class BatEye : UI_HeadlthObject
{
	// Use this for initialization
	void Start()
	{
		countMoney = Constans.MONEY_BAT_EYE.getVal();
		animator = GetComponent<Animator> ();
		rb2D = GetComponent<Rigidbody2D> ();
		translatedKinematik = GetComponent<TranslatedKinematik> ();
		setMaxHealth(Constans.HP_BAT_EYE);
		init ();
	}

	// Update is called once per frame
	void Update()
	{

	}

	// Call when       end animation "dead".
	public void onDeadEndAnimation()
	{
		// stop animations
		animator.enabled = false;

		// remove target colider
		PlayerController pc = Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
		// The player object carries PlayerController, ggArher or ggArher_2; whichever is present drops
		// this bat from its target list.
		if (pc != null)
		{
			pc.removeTarget(GetComponent<healthObject>());
		}
		else
		{
			ggArher ggArher = Utils.GameObjectFindByName("Player").GetComponent<ggArher>();
			if (ggArher != null) ggArher.removeTarget(GetComponent<healthObject>());
			else Utils.GameObjectFindByName("Player").GetComponent<ggArher_2>().removeTarget(GetComponent<healthObject>());
		}

		// own destroy;
		GameUtils.getTimeManager().createTimer(1000, delegate { Destroy(gameObject); });

	}
}
