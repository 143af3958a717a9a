/*
 * Waits for any key press to leave the main menu and start the game camera setup, then disables
 * and hides itself. Key presses are ignored while the settings button is hovered or the settings
 * menu is open.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public static MainMenu Instance;

	void Awake()
	{
		Instance = this;

		// Enable is called by name after 2.5 seconds, so keys pressed before then do not start the
		// game while this component starts out disabled.
		Invoke( "Enable", 2.5f );
	}

	void Enable()
	{
		enabled = true;
	}

	void Update()
	{
		if( Input.anyKeyDown )
		{
			if( GameGUI.Instance.UsingSettingsBtn )
			{
				return;
			}

			if( SettingsMenu.Instance.enabled )
			{
				return;
			}

			Camera cam = Camera.main;

			// The coroutine is started on the CameraController because this object is deactivated
			// straight after.
			cam.GetComponent< CameraController >().StartCoroutine( cam.GetComponent< CameraController >().SetupGameCam() );


			enabled = false;

			gameObject.SetActive( false );
		
		}
	}
}
