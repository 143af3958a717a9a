using UnityEngine;

public class CameraRotateAround : MonoBehaviour {
												
	public Transform Target;
	public float Speed;
	
	// Update is called once per frame
	void Update () 
	{
		//rotate a camera around a object, used in nav for the cannon
		Camera.main.transform.RotateAround(Target.position, Vector3.up, Speed * Time.deltaTime);
	}
}
