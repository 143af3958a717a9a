using UnityEngine;

public class Boundary : MonoBehaviour {
	
	/// <summary>
	/// Raises the trigger enter event.
	/// Teleports the player back to the intro
	/// icnase they try to escape
	/// </summary>
	/// <param name='other'>
	/// Other.
	/// </param>
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("Player"))
		{
			// Sends the player to a fixed point in the arena; only position is reset, rotation is
			// kept.
			other.gameObject.transform.position = new Vector3(165, 0, 128);
			
			//have gronk respond to the player
			
			GronkSpeak.Instance.Talk();
			GronkSpeak.Instance.SpeechText = "Why are you leaving? I need your help!";
			// Clears the speech two seconds after it is shown.
			GronkSpeak.Instance.Invoke("Silence", 2f);
		}
	}
}
