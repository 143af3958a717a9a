/*
 * Makes the fence a trigger that stops enemies and wears down as they attack it. When an
 * Enemy-tagged object enters, it is set to bite, its agent is halted, and it is given a reference
 * to this fence; leaving clears that reference. Each TakeDamage call removes one health point,
 * tilts the fence joint further over, spawns a short-lived hit effect, and opens the lose menu
 * when health reaches zero.
 */
using UnityEngine;

public class Fence : MonoBehaviour
{

	public Texture2D EmptyBar, Bar;

	private float CurrentHealth, MaxHealth = 10f;

	private Transform FenceJoint;

	public float RotationAmount;

	private float DestroyedRotation = -90f;

	public bool IsDestroyed
	{
		get
		{
			return CurrentHealth <= 0f;
		}
	}

	void Awake()
	{
		// The existing collider is replaced by a trigger mesh collider built from the skinned
		// mesh, so contact follows the fence's real shape.
		Destroy( collider );
		MeshCollider meshCollider = gameObject.AddComponent< MeshCollider >();
		meshCollider.sharedMesh = gameObject.GetComponent< SkinnedMeshRenderer >().sharedMesh;
		meshCollider.isTrigger = true;
		CurrentHealth = MaxHealth;
		FenceJoint = gameObject.transform.parent.transform.FindChild( "joint1" );

		// Spreads the full tilt evenly over the health points: -90 / 10 gives -9 degrees per hit.
		RotationAmount = DestroyedRotation / MaxHealth;
	}

	void OnTriggerEnter( Collider other )
	{
		if( other.gameObject.CompareTag( "Enemy" ) )
		{
			Enemy e = other.GetComponent< Enemy >();
			e.animator.SetBool( "Bite", true );
			e.agent.Stop();
			e.AttackingFence = true;
			e.Fence = this;
		}
	}

	void OnTriggerExit( Collider other )
	{
		if( other.gameObject.CompareTag( "Enemy" ) )
		{
			Enemy e = other.GetComponent< Enemy >();
			e.AttackingFence = false;
			e.Fence = null;
		}
	}

	public void TakeDamage()
	{
		// No damage is taken while a menu is open or after the game has been won or lost.
		if( PauseMenu.Instance.enabled ||
			SettingsMenu.Instance.enabled ||
			EventManager.Instance.LoseGame ||
			EventManager.Instance.WinGame )
		{
			return;
		}

		// Health stops at zero and the lose menu is opened only on the hit that reaches it.
		if( IsDestroyed )
		{
			return;
		}

		CurrentHealth--;

		Quaternion rot = FenceJoint.transform.localRotation;
		// The angle comes from hits taken, not from the previous angle: with 7 health left the
		// joint sits at -9 * 3 = -27 degrees, and at 0 health it sits at -90.
		rot.eulerAngles = new Vector3( RotationAmount * ( MaxHealth - CurrentHealth ), rot.eulerAngles.y, rot.eulerAngles.z );
		FenceJoint.transform.localRotation = rot;

		GameObject go = (GameObject)Instantiate( ParticleManager.Instance.FenceHit, transform.position + new Vector3( 0f, 1f, 0f ), Quaternion.identity );
		go.AddComponent< DestroyByTime >().Activate( 0.5f );

		if( SettingsMenu.Instance.SoundOn )
		{
			go.audio.Play();
		}

		if( IsDestroyed )
		{
			EventManager.Instance.GoToLoseMenu();
		}
	}


}
