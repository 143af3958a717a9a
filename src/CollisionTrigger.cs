/*
 * When any collider not tagged Player enters the trigger, it spawns OnDestroyEffect, which removes
 * itself after 0.5 seconds, and destroys this object if an effect is assigned. It then calls
 * RotateByMouse.Explosion at its position in every case.
 */
using UnityEngine;

public class CollisionTrigger : MonoBehaviour {

	public GameObject OnDestroyEffect;

	void OnTriggerEnter(Collider other)
	{

		if( other.gameObject.CompareTag("Player") )
		{
			return;
		}

		if( OnDestroyEffect != null )
		{
			GameObject GO = (GameObject)Instantiate(OnDestroyEffect, gameObject.transform.position, Quaternion.identity);
			GO.AddComponent<DestroyByTime>().Activate(0.5f);

			if( SettingsMenu.Instance.SoundOn ) GO.audio.Play();

			Destroy(gameObject);
		}
		// The second argument is 5 while the PowerupMeter object carries an ABombBoost component,
		// otherwise 2.
		RotateByMouse.Instance.Explosion(gameObject.transform.position, (PowerupMeter.Instance.gameObject.GetComponent<ABombBoost>()) ? 5 : 2 );

	}
}
