/*
 * When a Bullet-tagged collider enters, it spawns ExplosiveEffect, which removes itself after
 * three seconds. It then calls RotateByMouse.Explosion with 15 at the barrel's position and
 * destroys the barrel.
 */
using UnityEngine;

public class ExplosiveBarrel : MonoBehaviour {

	public GameObject ExplosiveEffect;



	void OnTriggerEnter(Collider other)
	{
		if( other.gameObject.CompareTag("Bullet") )
		{
			GameObject GO = (GameObject)Instantiate(ExplosiveEffect, transform.position, Quaternion.identity);
			GO.AddComponent<DestroyByTime>().Activate(3f);
			RotateByMouse.Instance.Explosion( transform.position, 15f );

			Destroy(gameObject);
		}
	}
}
