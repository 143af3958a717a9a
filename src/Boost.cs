using UnityEngine;

public class Boost : MonoBehaviour {
	
	/// <summary>
	/// The position of the particle effect's origin.
	/// </summary>
	public Vector3 EffectPosition;
	
	private SpawnManager _SpawnManager;
	
	/// <summary>
	/// An enum of all the possible powerups.
	/// </summary>
	public enum BoostType
    {
		SPEED,
		RAPIDFIRE,
        ABOMB,
		MONSTERTANK
    }
	
	protected void Awake()
	{
		// Needs an object named PowerupSpawner with a SpawnManager in the scene when this pickup
		// awakes.
		_SpawnManager = GameObject.Find("PowerupSpawner").GetComponent<SpawnManager>();
	}
	
	/// <summary>
	/// Raises the trigger enter event.
	/// when the player collides with it, randomly
	/// add a script which controlls the specific powerup.
	/// </summary>
	/// <param name='collider'>
	/// Collider.
	/// </param>
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.CompareTag("Player"))
		{
			// Integer Range excludes the max, so the roll is 0 to 3 and always hits a case.
			int randBoost = Random.Range(0, 4);
			string textMessage = string.Empty;
			switch(randBoost)
			{
				// SPEED POWERUP
				case (int)BoostType.SPEED:
					//if this player already has this attribute, 
					//remove it so we can assure a full power up time on collision
					if(collider.gameObject.GetComponent<SpeedBoost>())
						Destroy(collider.gameObject.GetComponent<SpeedBoost>());
					
					// Start on the new component runs after this handler, so its timer reads
					// TotalSeconds after the 20 seconds added below.
					collider.gameObject.AddComponent<SpeedBoost>();
					textMessage = "SPEED!";
					break;
				
				//RAPID FIRE POWERUP
				case (int)BoostType.RAPIDFIRE:
					//if this player already has this attribute, 
					//remove it so we can assure a full power up time on collision
					if(collider.gameObject.GetComponent<RapidFireBoost>())
						Destroy(collider.gameObject.GetComponent<RapidFireBoost>());
					
					collider.gameObject.AddComponent<RapidFireBoost>();
					textMessage = "RAPID FIRE!";
					break;
				
				//EXPLOSIVE SHOTS POWERUP
				case (int)BoostType.ABOMB:
					//if this player already has this attribute, 
					//remove it so we can assure a full power up time on collision
					if(collider.gameObject.GetComponent<ABombBoost>())
						Destroy(collider.gameObject.GetComponent<ABombBoost>());
					
					collider.gameObject.AddComponent<ABombBoost>();
					textMessage = "EXPLOSIVE SHOTS!";
				break;
				
				//DOUBLE SIZE TREADS POWERUP
				case (int)BoostType.MONSTERTANK:
					//if this player already has this attribute, 
					//remove it so we can assure a full power up time on collision
					if(collider.gameObject.GetComponent<BigTreadsBoost>())
						Destroy(collider.gameObject.GetComponent<BigTreadsBoost>());
					
					collider.gameObject.AddComponent<BigTreadsBoost>();
					textMessage = "MONSTER TANK!";
				break;
			}
			
			//Start up the powerup timer and extend its time
			PowerupMeter.Instance.AddSeconds(20);
			// Destroy on this pickup is deferred to the end of the frame, so transform.position is
			// still valid for the text shown after it.
			PowerupMeter.Instance.StartTimer();
			
			//Add the corrosponding particle effect to the correct location
			GameObject effect = (GameObject)Instantiate(ParticleManager.Instance.GetBoost(randBoost), transform.position, Quaternion.identity);
			// GetBoost gets the same roll as the switch. Parenting makes the effect follow the
			// tank, and EffectPosition is then read in the tank's local space.
			effect.transform.parent = collider.gameObject.transform;
	        effect.transform.localPosition = EffectPosition;
			//play sound
			if(SettingsMenu.Instance.SoundOn)
	            effect.audio.Play();
			//start destroy routine
			effect.GetComponent<DestroyByTime>().Activate(1f);
			
			//then destroy this powerup
			Destroy(gameObject);
	
			//inform the spawner to update
			_SpawnManager.DecreaseSpawnCount();
			
			//show a dooberText at the spawn position
			DooberCreator.Instance.DooberText(transform.position, textMessage, Color.red);
		}
	}
}
