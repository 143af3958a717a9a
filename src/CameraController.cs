using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {
	
	/// <summary>
	/// Used to hold the time when we started the animation
	/// so we can cross fade correctly.
	/// </summary>
	private float startTime;
	
	/// <summary>
	/// The instance of the cam controller
	/// so we can just call off of it.
	/// </summary>
	public static CameraController Instance;
	
	/// <summary>
	/// Event to be used when the anmimation completes.
	/// </summary>
	public OnCamMoveDone OnAnimationDone;
	
	
	/// <summary>
	/// The camera position to start the game from (menu)
	/// </summary>
	Vector3 _GamePos = new Vector3(146.985f, 29.24808f, 145.9029f);
	/// <summary>
	/// Starting spot for the menu that we move from
	/// </summary>
	Vector3 _MenuStartPos = new Vector3(154f, 17f, 132f);
	/// <summary>
	/// The rotation for the game
	/// </summary>
	Vector3 _GameRot = new Vector3 (45f, 0f, 0f);
	/// <summary>
	/// The rotation for the menu
	/// </summary>
	Vector3 _MenuRot = new Vector3 (0f, 90f, 0f);
	/// <summary>
	/// The position of the camera for the menu
	/// </summary>
	Vector3 _MenuPos = new Vector3(109.2558f, 20.40174f, 126.4916f);
	

	/// <summary>
	/// The cam movement speed.
	/// </summary>
	public float speed = 1f;
	
	/// <summary>
	/// Awake this instance.
	/// Sets the static instance to this instance.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Sets up the main game camera
	/// starts moving from game to menu
	/// </summary>
	IEnumerator SetupCam()
	{
		// Holds the view for a second before the menu pan begins.
		yield return new WaitForSeconds(1f);
		
		startTime = Time.time;
		
		//moving from game to menu
		while(Camera.main.transform.position != _MenuPos)
		{
			// t reaches 1 after 1/speed seconds, and Lerp then returns _MenuPos exactly, which
			// ends the loop. Speed must be positive.
			float time = (Time.time - startTime) * speed;
			Camera.main.transform.position = Vector3.Lerp (_MenuStartPos, _MenuPos, time);
			
			yield return new WaitForEndOfFrame();
		}
		
		// The Wolf object is removed only once the camera has arrived.
		Destroy(GameObject.Find("Wolf"));
	}
	
	/// <summary>
	/// Moves the game camera to the specified position from the menu.
	/// </summary>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='rot'>
	/// Rot.
	/// </param>
	/// <param name='doneCallback'>
	/// Done callback.
	/// </param>
	/// <param name='seconds'>
	/// Seconds.
	/// </param>
	public void MoveGameCam(Vector3 pos, Vector3 rot, OnCamMoveDone doneCallback, int seconds)
	{
		EventManager.Instance.LockNavigation();

		//remove it from the level so it doesn't move with the level
		Camera.main.transform.parent = null;
		// Replaces any earlier callback. Only the position tween has OnComplete, so DoneCam fires
		// once per move. Both tweens use the same seconds, so the rotation ends with it.
		OnAnimationDone = doneCallback;

		//the position
		iTween.ValueTo(gameObject, iTween.Hash("from", Camera.main.transform.position, "to", pos, "time", seconds, "onupdate", "UpdateCam",
			"onupdateparams", "Vector3", "OnComplete", "DoneCam"));

		//the rotation
		iTween.ValueTo(gameObject, iTween.Hash("from", Camera.main.transform.rotation.eulerAngles, "to", rot, "time", seconds, "onupdate", "UpdateCamRot",
			"onupdateparams", "Vector3"));
	}
	
	/// <summary>
	/// Updates the camera while we move it
	/// </summary>
	/// <param name='vector'>
	/// Vector.
	/// </param>
	private void UpdateCam(Vector3 vector)
	{
		Camera.main.transform.position = vector;
	}
	
	/// <summary>
	/// Updates the rotation of the camera while we are moving it
	/// </summary>
	/// <param name='vector'>
	/// Vector.
	/// </param>
	private void UpdateCamRot(Vector3 vector)
	{
		// Euler angles are interpolated component by component, so 350 to 10 degrees turns the
		// long way round.
		Camera.main.transform.rotation = Quaternion.Euler(vector);
	}
	
	/// <summary>
	/// Dones the cam.
	/// Call are backs to the event manager
	/// </summary>
	private void DoneCam()
	{
		// The move may be started without a callback.
		if(OnAnimationDone != null)
			OnAnimationDone();
		
		Debug.Log("DO THis");
	}
	
	/// <summary>
	/// Sets up the intro game cam.
	/// </summary>
	public IEnumerator SetupGameCam()
	{
		yield return new WaitForEndOfFrame();

		//parent it back to the player so it follows!
		Camera.main.transform.parent = GameObject.Find("Player(Clone)").transform;
		EventManager.Instance.GoToIntro();		
	}
}
