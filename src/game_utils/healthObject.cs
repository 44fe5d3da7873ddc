using UnityEngine;

namespace game_utils
{
	/// <summary>
	/// Health of a creature. A negative value passed to addHealth is damage; reaching 0 calls dead().
	/// </summary>
	public class healthObject : MonoBehaviour
	{
		// side: 2 is the hero's
		public int command;
		protected int health;
		protected int maxHealth;
		private AudioSource audioSource;

		public virtual void init()
		{
			health = maxHealth;
			audioSource = GetComponent<AudioSource>();
		}

		public void setMaxHealth(int v)
		{
			maxHealth = v;
			health = v;
		}

		public int getMaxHealth() { return maxHealth; }
		public int getHealth() { return health; }
		public bool isDead() { return health <= 0; }

		public void addHealth(int v)
		{
			// once dead nothing changes, so dead() runs once
			if (isDead())
				return;
			if (v < 0 && !onIsDisableDamage())
				return;
			health += v;
			if (health > maxHealth)
				health = maxHealth;
			if (health < 0)
				health = 0;
			onDamage(v);
			if (health == 0)
				dead();
		}

		public virtual void onDamage(int v) { }

		// true = damage may apply
		public virtual bool onIsDisableDamage() { return true; }

		protected virtual void dead() { }

		// flag true: PlayOneShot, false: the clip replaces the current one
		public void playSound(AudioClip clip, bool flag = true)
		{
			if (flag)
			{
				audioSource.PlayOneShot(clip);
				return;
			}
			audioSource.clip = clip;
			audioSource.Play();
		}
	}
}
