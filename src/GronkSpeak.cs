using UnityEngine;

public class GronkSpeak : MonoBehaviour {
	public static GronkSpeak Instance;

	//the text instructing the player the controls
	public string SpeechText = string.Empty;

	//the style we use to draw our text
	public GUIStyle SpeechStyle = new GUIStyle();

	private bool _AllowSpeech;

	//rectangle for group of objects inside the speech box
	public Rect SpeechRect,
				BubbleRect,
				TextRect;

	//x and y offset from the gronk object
	public float X,
				Y;

	//the variable to catch gronk's animator script
	public Animator Animator;

	public string [] SpeechTextArray;
	public int CurrentText = 0;

	public Rect BackBtn,
				NextBtn,
				CloseRect;
	public GUIStyle BackArrowStyle,
					NextArrowStyle,
					CloseStyle;

	public bool ShowTextArray = false;

	void Awake()
	{
		Instance = this; //get a reference to a script
		Animator = GetComponent< Animator >(); //get a reference to the animator

		//the text instructing the player the controls
		SpeechText = "Woah! I thought you were a <color=#FF0000>wolf!</color> Anyway, I'm <color=#1464EA>Gronk</color> and this is my farm. Please help! The <color=#FF0000>wolves</color> are everywhere.";
	}

	void Start()
	{
		BackBtn   = new Rect( 0, 100f, 50f, 50f );
		NextBtn   = new Rect( 250f, 100f, 50f, 50f );
		CloseRect = new Rect( 250f, 0f, 35f, 35f );

	}

	public void IntroToGame()
	{
		SpeechRect = new Rect( 0f, 0f, 300f, 350f );

		//rectangle for the speech bubble graphic
		BubbleRect = new Rect( 0f, 0f, 300f, 250f );

		//rectangle for label with actual instructions
		TextRect = new Rect( 50f, 40f, 225f, 100f );
		// Replaces the greeting from Awake with the controls text.
		SpeechText = "Use <color=#1464EA>W, S, A, D</color> to <color=#1464EA>move.</color> Use the <color=#1464EA>Mouse to aim</color>. <color=#1464EA>Click or hold</color> the mouse <color=#1464EA>to shoot!</color>";
	
		// Offsets place the bubble relative to the farmer's screen position.
		X = -75f;
		Y = 250f;

	}

	public void ShowQuestionBlock()
	{
		QuestionBlock.Instance.gameObject.SetActive( true );

		Silence();

		// The action buttons appear two seconds after the question block is shown.
		GameGUI.Instance.Invoke( "ActivateActionBtn", 2f );
	}

	public void Panic()
	{
		Animator.SetBool( "panic", true );
	}

	public void Talk()
	{
		// Cancels a pending Silence so it does not cut off the new speech.
		CancelInvoke( "Silence" );
		
		// Each talk restarts the text array at its first page.
		CurrentText = 0;

		_AllowSpeech = true;

		Animator.SetBool( "talk", true );
	}

	public void Silence()
	{
		_AllowSpeech = false;

		Animator.SetBool( "talk", false );
	}

	public void ShowSpeechBubble()
	{
		if( _AllowSpeech )
		{
			Vector2 screenPos = Camera.main.WorldToScreenPoint( transform.position );
	
			// WorldToScreenPoint has y upward, while GUI has y downward, so y is flipped against
			// Screen.height.
			GUI.BeginGroup( new Rect( screenPos.x + X, Screen.height - ( screenPos.y + Y ), SpeechRect.width, SpeechRect.height ) );

			GUI.DrawTexture( BubbleRect, GameGUI.Instance.TalkBubble );

			if( !ShowTextArray )
			{
				GUI.Box( TextRect, SpeechText, SpeechStyle );
			}
			else
			{
				// SpeechTextArray must hold at least one entry while ShowTextArray is set.
				GUI.Box( TextRect, SpeechTextArray[ CurrentText ], SpeechStyle );
			}

			if( ShowTextArray )
			{
				// Arrows are hidden at the ends so CurrentText stays within the array.
				if( CurrentText > 0 )
				{
					if( GUI.Button( BackBtn, string.Empty, BackArrowStyle ) )
					{
						CurrentText--;
					}
				}
				
				if( CurrentText < SpeechTextArray.Length - 1 )
				{
					if( GUI.Button( NextBtn, string.Empty, NextArrowStyle ) )
					{
						CurrentText++;
					}
				}

				if( GUI.Button( CloseRect, string.Empty, CloseStyle ) )
				{
					QuestionBlock.Instance.TurnOff();
				}
			}

			GUI.EndGroup();
		}
	}
}
