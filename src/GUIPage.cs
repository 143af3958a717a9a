/*
 * Base class for centred pop-up pages drawn with immediate-mode GUI. Enabling a page tweens PageY
 * from StartingPageY to 0 so the page slides into place, and disabling it puts PageY back at the
 * start. Draw must be called from inside an OnGUI pass, which GameGUI does for its pause and
 * settings pages. Button labels and their callbacks sit in two parallel arrays matched by index.
 */
using UnityEngine;


public delegate void OnButtonPress();

public class GUIPage : MonoBehaviour
{


	public GUIStyle TitleStyle, BtnStyle;
	public string Title = string.Empty;

	/// <summary>
	/// Each label is matched with the ButtonPresses entry at the same index, so that array needs at
	/// least as many entries.
	/// </summary>
	public string [] Buttons;

	public Rect BackRect, TitleRect, ButtonRect, CloseRect;

	public float angle;

	public Vector2 pivotPoint;

	public OnButtonPress [] ButtonPresses;

	public void PressButton( OnButtonPress pressCallback )
	{
		if( pressCallback != null )
		{
			pressCallback ();
		}

	}

	public float PageY, StartingPageY;

	public GUIStyle CloseStyle = new GUIStyle();

	public virtual void OnEnable()
	{
		// iTween calls UpdatePageY by name on each tween step, so that method's name and float
		// parameter must not change.
		iTween.ValueTo( gameObject, iTween.Hash( "from", StartingPageY, "to", 0, "time", 1, "onupdate", "UpdatePageY", "onupdateparams", "float", "easetype", iTween.EaseType.easeOutExpo ) );
	}

	public virtual void OnDisable()
	{
		PageY = StartingPageY;
	}

	void UpdatePageY( float y )
	{
		PageY = y;
	}

	public virtual void Draw()
	{
		GUI.Box( new Rect( 0f, 0f, Screen.width, Screen.height), string.Empty );

		// The group is centred on screen and moved down by PageY, so a negative StartingPageY
		// makes the page drop in from above.
		GUI.BeginGroup( new Rect( Screen.width * 0.5f - BackRect.width * 0.5f, Screen.height * 0.5f - BackRect.height * 0.5f + PageY, BackRect.width, BackRect.height ) );

		// The old matrix is saved so the rotation applies only to the title, and it is put back
		// before the buttons are drawn.
		Matrix4x4 oldMatrix = GUI.matrix;
		GUIUtility.RotateAroundPivot( angle, pivotPoint );

		GUI.color = Color.black;
		// The black copy, drawn 2 pixels down and right, acts as a shadow behind the white title.
		GUI.Label( new Rect( TitleRect.x + 2f, TitleRect.y + 2f, TitleRect.width, TitleRect.height ), Title, TitleStyle );

		GUI.color = Color.white;
		GUI.Label( TitleRect, Title, TitleStyle );

		GUI.matrix = oldMatrix;

		for( int i = 0; i < Buttons.Length; ++i )
		{
			// Buttons stack down the page with a 15-pixel gap: with a height of 40 they start at
			// ButtonRect.y, y + 55 and y + 110.
			if( GUI.Button( new Rect( ButtonRect.x, ButtonRect.y + ( i * ( ButtonRect.height + 15f ) ), ButtonRect.width, ButtonRect.height ), Buttons[ i ], BtnStyle ) )
			{
				PressButton( ButtonPresses[ i ] );
			}
		}

		bool isMouseOver = CloseRect.Contains( Event.current.mousePosition );
		
		GUI.color = ( isMouseOver ? GameGUI.Instance.HoverColor : Color.white );
		
		if( GUI.Button( CloseRect, string.Empty, CloseStyle ) )
		{
			// Disabling the page triggers OnDisable, which resets PageY so the slide-in plays
			// again next time.
			this.enabled = false;
		}

		GUI.color = Color.white;

		GUI.EndGroup();
	}
}
