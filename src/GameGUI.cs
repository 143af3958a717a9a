/*
 * Draws the in-game HUD as a singleton: the speech bubble, then the play, pause and settings
 * buttons in the screen corners, then any open pause or settings page on top. Each button is an
 * invisible GUI.Button with its icon drawn 10 pixels inside it, tinted with HoverColor while the
 * mouse is over it. The Show flags choose which buttons appear, and each button is greyed out
 * while states held by EventManager, GronkSpeak and the menus would make it meaningless.
 */
using UnityEngine;

public class GameGUI : MonoBehaviour
{


	public GUIStyle PlayStyle, PauseStyle, SettingsStyle;
	public Texture2D Play, Pause, Settings, TalkBubble, BtnBackground;

	/// <summary>
	/// Set in Awake and read by other scripts, such as GUIPage for HoverColor and MainMenu for
	/// UsingSettingsBtn.
	/// </summary>
	public static GameGUI Instance;
	/// <summary>
	/// These hold the PauseMenu and SettingsMenu components on this object, typed as GUIPage so
	/// OnGUI can call Draw on them.
	/// </summary>
	private GUIPage _Pause, _Settings;

	public bool ShowPauseBtn = false,
				ShowPlayBtn = false,
				ShowSettingsBtn = true,
				UsingSettingsBtn = false;

	public bool PlayBtnIsLocked = false;

	public GUIStyle BtnStyle = new GUIStyle();

	public Color NormalColor = Color.white,
				 HoverColor = Color.white;

	/// <summary>
	/// Computed on every access, so it follows changes in screen size; it is a 60 by 60 square 5
	/// pixels in from the bottom-right corner.
	/// </summary>
	private Rect _PlayRect //rectangle of the play button since we use it more than once
	{
		get
		{
			return new Rect( Screen.width - 65, Screen.height - 65, 60f, 60f );
		}
	}

	private Rect _PauseRect //rectangle of the pause button since we use it more than once
	{
		get
		{
			// Sits to the left of the settings button, which takes the top-right corner.
			return new Rect( Screen.width - 130, 5, 60f, 60f );
		}
	}

	private Rect _SettingsRect //rectangle of the setting button since we use it more than once
	{
		get
		{
			return new Rect( Screen.width - 65, 5, 60f, 60f );
		}
	}

	/// <summary>
	/// Shows the play and pause buttons and turns on the talk bubble; GronkSpeak schedules this by
	/// name with Invoke, so the method name must stay the same.
	/// </summary>
	public void ActivateActionBtn()
	{
		EventManager.Instance.ResetNavigation();
		ShowPlayBtn = true;
		
		GetComponent< TalkBubble >().enabled = true;


		Instance.ShowPauseBtn = true;

	}

	void Awake()
	{
		Instance = this;

		_Pause = GetComponent< PauseMenu >();
		_Settings = GetComponent< SettingsMenu >();
	}

	#region GUI
	/// <summary>
	/// Shows the buttons based on conditions and redraws when mouse hovers over buttons
	/// </summary>
	void OnGUI()
	{
		GronkSpeak.Instance.ShowSpeechBubble();

		bool isMouseOver = false;

		if( ShowPlayBtn )
		{
			isMouseOver = _PlayRect.Contains( Event.current.mousePosition );

			
				// Play can be pressed only when no game has ended, no text pages are showing, no
				// menu is open and no CountDown is pending on EventManager.
				GUI.enabled = !EventManager.Instance.WinGame &&
							  !EventManager.Instance.LoseGame &&
							  !GronkSpeak.Instance.ShowTextArray &&
							  !PauseMenu.Instance.enabled &&
							  !SettingsMenu.Instance.enabled &&
							  !EventManager.Instance.IsInvoking( "CountDown" );

				if( GUI.Button( _PlayRect, string.Empty, BtnStyle ) )
				{
					EventManager.Instance.Play();
				}

				// GUI.enabled is global GUI state, so it is restored straight away to keep it from
				// greying out the controls drawn after this one.
				GUI.enabled = true;

		
			PowerupMeter.Instance.DrawBar();

			GUI.color = ( isMouseOver ? HoverColor : NormalColor );
			// The icon is inset 10 pixels on each side, so on the 60-pixel button it is drawn at
			// 40 by 40.
			GUI.DrawTexture( new Rect( _PlayRect.x + 10, _PlayRect.y + 10, _PlayRect.width - 20f, _PlayRect.height - 20f ), Play );
		}

		if( ShowPauseBtn )
		{
			GUI.color = Color.white;

			isMouseOver = _PauseRect.Contains( Event.current.mousePosition );

			GUI.enabled = !GronkSpeak.Instance.ShowTextArray &&
						  !SettingsMenu.Instance.enabled &&
						  !EventManager.Instance.WinGame &&
						  !EventManager.Instance.LoseGame;

				if( GUI.Button( _PauseRect, string.Empty, BtnStyle ) )
				{
					// Clicking toggles the pause page, which OnGUI then draws at its end.
					_Pause.enabled = !_Pause.enabled;
				}

				GUI.enabled = true;

			
			GUI.color = ( isMouseOver ? HoverColor : NormalColor );
			GUI.DrawTexture( new Rect( _PauseRect.x + 10, _PauseRect.y + 10, _PauseRect.width - 20f, _PauseRect.height - 20f ), Pause );
		}

		if( ShowSettingsBtn )
		{
			GUI.color = Color.white;

			isMouseOver = _SettingsRect.Contains( Event.current.mousePosition );

			// Stored so MainMenu can tell that a key press was a click on this button and not a
			// request to start the game.
			UsingSettingsBtn = isMouseOver;

			GUI.enabled = !PauseMenu.Instance.enabled;

			if( GUI.Button( _SettingsRect, string.Empty, BtnStyle ) )
			{
				_Settings.enabled = !_Settings.enabled;
			}

			GUI.enabled = true;

			GUI.color = ( isMouseOver ? HoverColor : NormalColor );
			GUI.DrawTexture( new Rect( _SettingsRect.x + 10, _SettingsRect.y + 10, _SettingsRect.width - 20f, _SettingsRect.height - 20f ), Settings );
		}

		GUI.color = Color.white;

		// The pages are drawn last so they sit over the HUD buttons.
		if( _Pause.enabled )
		{
			_Pause.Draw();
		}

		if( _Settings.enabled )
		{
			_Settings.Draw();
		}


	}
	#endregion
}
