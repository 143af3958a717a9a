/*
 * Drives one walking enemy. Awake sends its NavMeshAgent toward the object named FenceTrigger with
 * the Walk animation on. Touching a Player collider flattens it and hands it to CheckHealth, which
 * schedules its removal. Update halts it while the pause or settings menu is open, freezes it once
 * EventManager reports a win or loss, and otherwise calls Fence.TakeDamage at most once per
 * AttackInterval while Fence is set.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public float Health;
	public NavMeshAgent agent;
	private GameObject FenceTrigger;
	public Animator animator;
	private float AttackInterval = 1f;
	public bool AttackingFence;
	public float AttackTime;
	public Fence Fence;
	private bool Halted;

	private bool IsFlat {
		get {
			// An exact float match, true only after Flatten has set this scale.
			return gameObject.transform.localScale.y == 0.1f;
		}
	}

	private bool IsDead {
		get {
			return Health <= 0;
		}
	}
		
	void Awake()
	{
		agent = gameObject.GetComponent<NavMeshAgent>();
		animator = gameObject.GetComponent<Animator>();
		animator.SetBool("Walk", true);
		FenceTrigger = GameObject.Find("FenceTrigger");
		agent.SetDestination(FenceTrigger.transform.position );
	}

	public void Flatten()
	{
		gameObject.transform.localScale = new Vector3(1, 0.1f, 1);
	}

	void OnTriggerEnter(Collider other)
	{
		if( other.gameObject.CompareTag("Player") )
		{
			Flatten();

			CheckHealth();
		}
	}

	/// <summary>
	/// Runs only for a dead or flattened enemy. The Die animation is skipped when flat. The gem
	/// roll happens only while no DestroyByTime is attached, and the component added just below
	/// makes that the first call. The object is then removed one second later with DeadEffect02.
	/// </summary>
	public void CheckHealth()
	{
		if( IsDead || IsFlat )
		{
			if( !IsFlat )
			{
				animator.SetBool("Die", true);
			}

			//random chance to create gem

			if( gameObject.GetComponent<DestroyByTime>() == null )
			{
				// The integer overload excludes 100, so values 0 to 25 give a 26 in 100 chance of
				// a gem plus one second on the PowerupMeter.
				int rand = Random.Range(0, 100);
				if( rand <= 25 )
				{
					DooberCreator.Instance.DooberGem( transform.position, "+1" );
					PowerupMeter.Instance.AddSeconds(1);
				}
			}

			gameObject.AddComponent<DestroyByTime>().ParticleEffect = ParticleManager.Instance.DeadEffect02;
			gameObject.GetComponent<DestroyByTime>().Activate(1f);

			animator.SetBool("Walk", false);
			agent.Stop();

		}

	}

	void AttackFence()
	{
		if( Fence != null )
			Fence.TakeDamage();
	}

	void Update () {

		// Halted records the stop so the path can be requested again once the menu closes, since
		// Stop alone does not resume.
		if( PauseMenu.Instance.enabled || SettingsMenu.Instance.enabled )
		{
			agent.Stop();
			Halted = true;
			return;
		}

		// A wolf halted by a menu walks on toward the fence once the menu closes.
		if( Halted )
		{
			Halted = false;
			agent.SetDestination( FenceTrigger.transform.position );
		}

		if( EventManager.Instance.WinGame )
		{
			animator.SetBool("Bite", false);
			this.enabled = false;
			return;
		}

		if(EventManager.Instance.LoseGame)
		{
			animator.SetBool("GameOver", true);
			this.enabled = false;
			return;
		}


		// Dead or flat enemies stay stopped, and without a Fence nothing is attacked.
		if( IsDead || IsFlat || Fence == null )
		{
			if(IsDead || IsFlat)
			{
				agent.Stop();
			}
			if(IsDead)
			{
				animator.SetBool("Die", true);
			}
			else if( IsFlat )
			{
				animator.SetBool("Bite", false);
			}
			return;
		}

		// AttackTime starts at 0, so the first bite lands on the first eligible frame. At
		// Time.time 12.3 the next is due at 13.3.
		if( Time.time >= AttackTime )
		{
			AttackTime = Time.time + AttackInterval;
			AttackFence();
		}
	}
}
