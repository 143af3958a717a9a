/*
 * Destroys its GameObject a set time after Activate and can leave ParticleEffect behind. Awake
 * disables the component, so Start, which schedules the removal, waits until Activate has stored
 * Seconds and enabled it. Callers therefore add the component and call Activate in the same step.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour {

	public float Seconds;
	public GameObject ParticleEffect;

	void Awake()
	{
		this.enabled = false;
	}

	public void Activate(float seconds)
	{
		Seconds = seconds;
		this.enabled = true;
	}

	void Start () {
		Invoke( "DestroyThis", Seconds );
	}

	void DestroyThis()
	{
		if( this == null )
			return;

		if( ParticleEffect != null )
		{
			GameObject GO = (GameObject)Instantiate( ParticleEffect, gameObject.transform.position, Quaternion.identity );

			if( SettingsMenu.Instance.SoundOn ) GO.audio.Play();
		}

		Destroy(gameObject);
	}
}
