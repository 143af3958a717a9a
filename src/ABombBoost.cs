using UnityEngine;

public class ABombBoost : MonoBehaviour {

	/// <summary>
	/// Invokes the method to destory the script, based on the power up time
	/// </summary>
	protected void Start()
	{
		// Lifetime is the meter's total seconds when this component starts, not a fixed duration.
		Invoke("DestroyThis", PowerupMeter.Instance.TotalSeconds);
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
		}
	}
	
	/// <summary>
	/// Destroys this player attribute.
	/// </summary>
	void DestroyThis()
	{
		Destroy(this);
	}
}
