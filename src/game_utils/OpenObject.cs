using UnityEngine;

namespace game_utils
{
	/// <summary>
	/// Something the hero opens with the action button: chest, door, lever. open() plays the opening
	/// (the Animator bool "isOpen", OnOpenBegin); OnOpenAction (the drop) follows once, TIME_ACTION
	/// seconds later, counted in _Update.
	/// </summary>
	public class OpenObject : MonoBehaviour
	{
		// A door with openKey opens only while the hero holds the key.
		public bool openKey;

		private const float TIME_ACTION = 0.5f;

		private bool opened;
		private bool waitAction;
		private float timeAction;
		private Animator animator;
		private AudioSource audioSource;

		public void _Start()
		{
			animator = GetComponent<Animator>();
			audioSource = GetComponent<AudioSource>();
			setOpen(false);
		}

		public void _Update()
		{
			if (!waitAction)
				return;
			timeAction -= Time.deltaTime;
			if (timeAction <= 0)
			{
				waitAction = false;
				OnOpenAction();
			}
		}

		// Opens once; calling it again does nothing (the three-lever door calls it every frame).
		public void open()
		{
			if (opened)
				return;
			setOpen(true);
			OnOpenBegin();
			waitAction = true;
			timeAction = TIME_ACTION;
		}

		// The hero's action button.
		public virtual void action()
		{
			if (openKey)
			{
				// ggArher's hero has no PlayerController, so it never holds a key.
				PlayerController pc = GameUtils.getHero().GetComponent<PlayerController>();
				if (pc == null || !pc.isKey)
					return;
			}
			open();
		}

		public bool isOpen()
		{
			return opened;
		}

		protected void setOpen(bool flag)
		{
			opened = flag;
			if (animator != null)
				animator.SetBool("isOpen", flag);
		}

		public virtual void OnOpenBegin() { }

		public virtual void OnOpenAction() { }

		public void playSound(AudioClip clip)
		{
			audioSource.PlayOneShot(clip);
		}
	}
}
