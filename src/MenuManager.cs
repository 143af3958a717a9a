/*
 * Runs the end-of-game flow and the 3D menus. Update toggles pause with P or Escape once the pause
 * button exists, and after a win or loss resets the round when R is pressed. OnGUI draws the win
 * or lose panel, borrowing its layout from SettingsMenu and sliding it in with the PageY tween
 * started by WinLose. CreateMenu keeps at most one menu object alive, destroying the old one
 * before building the new one.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	public static MenuManager Instance;

	public enum MenuType
	{
		MAIN, TUTORIAL, LOSE, WIN, PAUSE, INTRO
	}

	/// <summary>
	/// Prefabs that CreateMenu copies; one field per MenuType value.
	/// </summary>
	public GameObject MainMenu, TutorialMenu, LoseMenu, WinMenu, Pause, Intro;

    private GameObject _CurrentMenu;

	private MenuType _CurrentMenuType;


	public Rect BtnRect, BtnRect1;

	public GUIStyle BtnStyle;

	public Rect ButtonRect;

	public GUIStyle ButtonStyle;

	/// <summary>
	/// Starts 450 pixels above its resting place so the end panel is off screen until WinLose
	/// tweens it to 0.
	/// </summary>
	public float PageY = -450f;

	void Awake()
	{

		Instance = this;
	}

	void Update()
	{
		// Keyboard pausing works only once the HUD pause button is shown, which keeps it from
		// working during the intro.
		if( GameGUI.Instance.ShowPauseBtn )
		{
			if( Input.GetKeyUp( KeyCode.P ) || Input.GetKeyUp( KeyCode.Escape ) )
			{
				PauseMenu.Instance.enabled = !PauseMenu.Instance.enabled;
			}
		}

		if( EventManager.Instance.WinGame || EventManager.Instance.LoseGame )
		{
			// Restart clears leftover particle effects, resets the timer, player and fence, clears
			// the win and lose flags, stops spawning and removes every enemy.
			if( Input.GetKeyUp( KeyCode.R ) )
			{
				ParticleSystem [] ParticleSystems = GameObject.FindObjectsOfType< ParticleSystem >();

				for( int i = 0; i < ParticleSystems.Length; ++i )
				{
					Destroy( ParticleSystems[ i ].gameObject );
				}

				EventManager.Instance.BestTime = 0;
				EventManager.Instance.StopTimer();

				MoveByMouse.Instance.Restart();
				EventManager.Instance.CreateNewFence();

				if( EventManager.Instance.WinGame )
				{
					// After a win the round length is scaled by WinCount, for example 60 seconds
					// with a WinCount of 2 becomes 120.
					EventManager.Instance.TotalSeconds = EventManager.Instance.TotalSeconds * EventManager.Instance.WinCount;
				}

				// Clearing both flags hides the end panel, because OnGUI draws it only while one
				// of them is set.
				EventManager.Instance.WinGame = false;
				EventManager.Instance.LoseGame = false;
				RotateByMouse.Instance.enabled = true;
				EventManager.Instance._ShowTimer = false;

				EventManager.Instance.EnableSpawning( false );

				GameObject [] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );

				for( int i = 0; i < enemies.Length; ++i )
				{
					Destroy( enemies[ i ] );
				}
			}
		}
	}

	public void WinLose()
	{
		PageY = -450;

		// Tweens PageY from -450 to 0 over one second; iTween calls UpdatePageY by name on each
		// step.
		iTween.ValueTo( gameObject, iTween.Hash( "from", -450, "to", 0, "time", 1, "onupdate", "UpdatePageY", "onupdateparams", "float", "easetype", iTween.EaseType.easeOutExpo ) );
	}

	void UpdatePageY( float y )
	{
		PageY = y;
	}

	void OnGUI()
	{
		if( EventManager.Instance.WinGame || EventManager.Instance.LoseGame )
		{
			GUI.Box( new Rect( 0f, 0f, Screen.width, Screen.height ), string.Empty );

			// Reuses the settings page's size, title placement, rotation and style so the end
			// panel looks like the other pages; PageY moves it down as the tween runs.
			GUI.BeginGroup( new Rect( Screen.width * 0.5f - SettingsMenu.Instance.BackRect.width * 0.5f, Screen.height * 0.5f - SettingsMenu.Instance.BackRect.height * 0.5f + PageY, SettingsMenu.Instance.BackRect.width, SettingsMenu.Instance.BackRect.height ) );

			string title = ( EventManager.Instance.WinGame ? "You Win!" : "You Lose!" );

			Matrix4x4 oldMatrix = GUI.matrix;
			GUIUtility.RotateAroundPivot( SettingsMenu.Instance.angle, SettingsMenu.Instance.pivotPoint );

			GUI.color = Color.black;
			GUI.Label( new Rect( SettingsMenu.Instance.TitleRect.x + 2f, SettingsMenu.Instance.TitleRect.y + 2f, SettingsMenu.Instance.TitleRect.width, SettingsMenu.Instance.TitleRect.height ), title, SettingsMenu.Instance.TitleStyle );

			GUI.color = Color.white;
			GUI.Label( SettingsMenu.Instance.TitleRect, title, SettingsMenu.Instance.TitleStyle );

			GUI.matrix = oldMatrix;

			GUI.color = Color.black;
			// The black copy offset by 2 pixels is a drop shadow, and its key letter is black as
			// well so the shadow stays one colour.
			GUI.Box( new Rect( ButtonRect.x + 2f, ButtonRect.y + 2f, ButtonRect.width, ButtonRect.height ), "Press <color=#000000>R</color> to Play Again", ButtonStyle );
			
			GUI.color = Color.white;
			GUI.Box( ButtonRect, "Press <color=#1464EA>R</color> to Play Again", ButtonStyle );

			GUI.EndGroup();
		}
	}


	/// <summary>
	/// Formats BestTime in seconds: 125 gives 2 and 5, returned as "2 : 05", while 45 gives just
	/// "45" with no minutes part.
	/// </summary>
	public string GetBestTime()
	{
		int minutes = EventManager.Instance.BestTime / 60;
		int seconds = EventManager.Instance.BestTime % 60;
		string secondsStr = seconds.ToString();
		
		if( seconds < 10 )
		{
			secondsStr = "0" + seconds;
		}

		if( EventManager.Instance.BestTime > ( minutes * 60 ) + seconds )
		{
			return string.Empty;
		}
		return ( minutes > 0 ? minutes.ToString() + " : " + secondsStr : secondsStr );
	}

    /// <summary>
    /// creates a menu based on the type given
    /// </summary>
    public void CreateMenu( MenuType type )
    {

		// Only one menu object exists at a time, so any previous one is destroyed first.
		RemoveExistingMenus();

		GameObject go = null;

        switch ( type )
        {
            case MenuType.MAIN:
                go = ( GameObject )Instantiate( MainMenu );
                break;

            case MenuType.LOSE:
				// Created far below the scene, then parented to the camera and placed 2 units
				// below it so it moves with the view.
				go = ( GameObject )Instantiate( LoseMenu, new Vector3( 0f, -1000f, 0f ), Quaternion.identity );
				go.transform.parent = Camera.main.transform;
				go.transform.localPosition = new Vector3( 0f, -2f, 0f );
				go.transform.localRotation = Quaternion.Euler( Vector3.zero );
				go.transform.FindChild( "Lose" ).GetComponent< Animator >().enabled = true;
				// Setting LoseGame here is what makes Update accept R and OnGUI show the lose
				// panel.
				EventManager.Instance.LoseGame = true;
                break;

            case MenuType.PAUSE:
				go = ( GameObject )Instantiate( Pause, new Vector3( 0f, -1000f, 0f ), Quaternion.identity );
				go.transform.parent = Camera.main.transform;
				go.transform.localPosition = new Vector3( 0f, -2f, 0f );
				go.transform.localRotation = Quaternion.Euler( Vector3.zero );
				go.transform.FindChild( "Pause" ).GetComponent< Animator >().enabled = true;
                break;

            case MenuType.TUTORIAL:
                go = ( GameObject )Instantiate( TutorialMenu );
                break;

            case MenuType.WIN:
				go = ( GameObject )Instantiate( WinMenu, new Vector3( 0f, -1000f, 0f ), Quaternion.identity );
				go.transform.parent = Camera.main.transform;
				go.transform.localPosition = new Vector3( 0f, -2f, 0f );
				go.transform.localRotation = Quaternion.Euler( Vector3.zero );
				go.transform.FindChild( "Win" ).GetComponent< Animator >().enabled = true;
				EventManager.Instance.WinGame = true;
				break;
			case MenuType.INTRO:
				go = (GameObject)Instantiate( Intro, new Vector3( 0f, -1000f, 0f ), Quaternion.identity );
				go.transform.parent = Camera.main.transform;
				// The intro sits above and in front of the camera, and its Animator is on the root
				// object, not on a named child.
				go.transform.localPosition = new Vector3( 0f, 5f, 5f );
				go.transform.localRotation = Quaternion.Euler( Vector3.zero );
				go.GetComponent<Animator>().enabled = true;
				break;
        }

        // A type with no case leaves go null, so the tracked menu is cleared.
        _CurrentMenu = go;
        _CurrentMenuType = type;
    }

    /// <summary>
    /// removes the active menu in the scene
    /// </summary>
    public void RemoveExistingMenus()
    {
        if ( _CurrentMenu != null )
        {
            Destroy( _CurrentMenu );
            _CurrentMenu = null;
        }
    }
}
