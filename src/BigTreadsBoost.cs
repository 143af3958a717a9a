using UnityEngine;
using System.Collections;

public class BigTreadsBoost : MonoBehaviour {

	/// <summary>
	/// The speed the treads grow/shrink
	/// </summary>
	private float _ScaleSpeed = 3;
	
	/// <summary>
	/// Invokes the method to destory the script, based on the power up time
	/// </summary>
	protected void Start()
	{
		Invoke("DestroyThis", PowerupMeter.Instance.TotalSeconds);
		
		// Grow run lifts the tank 0.2; the shrink run passes -0.2 to set it back down.
		StartCoroutine(UpdateTreads(new Vector3(1.5f, 1.5f, 1.75f), 0.2f));
		
		//add the new move speed
		gameObject.GetComponent<MoveByMouse>().Speed += .05f;
	}
	
	/// <summary>
	/// Cancel invoke when the script is destroyed so 
	/// it doesn't try call DestroyThis when its not there
	/// </summary>
	void OnDestroy()
	{
		if(IsInvoking("DestroyThis"))
		{
			CancelInvoke("DestroyThis");
			// Removed before the shrink run, so the lift from Start is undone here.
			gameObject.transform.position -= new Vector3(0, 0.2f, 0);
		}
		gameObject.GetComponent<MoveByMouse>().Speed -= .05f;
		//reset to its original scale
		gameObject.GetComponent<MoveByMouse>().LeftTread.localScale = new Vector3(1, 1, 1);
        gameObject.GetComponent<MoveByMouse>().RightTread.localScale = new Vector3(1, 1, 1);
	}
	
	/// <summary>
	/// Animates the trears to pop out slightly, 
	/// showing the player has monster treads.
	/// </summary>
	IEnumerator UpdateTreads(Vector3 newScale, float liftY)
	{
		float startTime = Time.time;
		Transform lTread = gameObject.GetComponent<MoveByMouse>().LeftTread;
		Transform rTread = gameObject.GetComponent<MoveByMouse>().RightTread;
		Vector3 tankPos = gameObject.transform.position;
		gameObject.transform.position = new Vector3(tankPos.x, tankPos.y + liftY, tankPos.z);
		
		//Animate the treads to the new scale
		while (lTread.localScale != newScale)
        {            
           // Lerp from the current scale with t growing 3 per second reaches the target exactly by
           // about 0.33 s, which ends the loop.
           float time = (Time.time - startTime) * _ScaleSpeed;  
            
			lTread.localScale = Vector3.Lerp(lTread.localScale, newScale, time);
			rTread.localScale = Vector3.Lerp(rTread.localScale, newScale, time);
            yield return new WaitForEndOfFrame();
        }
		
		// Only the shrink run removes the component; the grow run just ends.
		if(newScale == new Vector3(1, 1, 1))
		{
			Destroy(this);
		}
	}
	
	/// <summary>
	/// Shrinks the treads and destroys this script.
	/// </summary>
	private void DestroyThis()
	{
		// Removal waits for the shrink animation, which destroys this component when it finishes.
		StartCoroutine(UpdateTreads(new Vector3(1, 1, 1), -0.2f));
	}
}
