/*
 * Animates short-lived GUI sprites and labels, called doobers, in screen pixels with a top-left
 * origin. Each Fire method builds a Doober and appends it to the shared Doobers list. FixedUpdate
 * advances every entry through UpdateDoober and drops expired ones, and OnGUI paints what remains
 * through DrawDoobers. DooberText and DooberGem convert world positions to GUI coordinates first.
 * The list is created lazily if it is null, so either loop may run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DooberCreator : MonoBehaviour {

	public List<Doober> Doobers;
	public Texture2D IconDoober;
	public Texture2D GemDoober;
	public static DooberCreator Instance;
	
	public GUIStyle DooberStyle = new GUIStyle();
	public GUIStyle TextStyle = new GUIStyle();
	/// <summary>
	/// GUI y grows downward, so a positive y pulls doobers toward the bottom of the screen at 980
	/// pixels per second squared.
	/// </summary>
	public Vector3 DooberGravity = new Vector3(0, 980, 0);
	public float DooberBounceDampening = 0.8f;
	public float DooberLifetime = 5f;
	public float GemLifetime = 5f;
	/// <summary>
	/// Seconds of remaining lifetime over which a doober's alpha ramps down to zero.
	/// </summary>
	public float FadeStart = 0.25f;
	/// <summary>
	/// With 3, a doober rebounds three times, and the fourth floor contact drops RemainingBounces
	/// to -1 and zeroes its velocity.
	/// </summary>
	public int MaxBounces = 3;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// initialPosition is the icon's centre, since the rect is shifted back by half its size.
	/// BouncePoint is compared with the rect's top, so a 64-pixel icon started at y 300 has its top
	/// at 268 and bounces when the top would pass 300. The icon must not be null.
	/// </summary>
	public void FireDoober(Texture2D icon, Vector3 initialVelocity, Vector3 initialPosition)
	{
		Doober doober = new Doober();
		doober.Icon = icon;
		doober.DrawRect = new Rect(initialPosition.x, initialPosition.y, icon.width, icon.height);
		doober.DrawRect.x -= doober.DrawRect.width / 2f;
		doober.DrawRect.y -= doober.DrawRect.height / 2f;
		doober.Velocity = initialVelocity;
		doober.Gravity = DooberGravity;
		doober.Lifetime = DooberLifetime;
		doober.BouncePoint = initialPosition.y;
		doober.BounceDampening = DooberBounceDampening;
		doober.RemainingBounces = MaxBounces;
		
		Doobers.Add(doober);
	}

	public void FireDoober(Texture2D icon, string text, Vector3 gravity, Vector3 initialVelocity, Vector3 initialPosition )
	{
		Doober doober = new Doober();
		doober.Icon = icon;
		// Without an icon the rect falls back to 100 by 50 pixels, and gravity comes from the
		// caller instead of DooberGravity.
		doober.DrawRect = new Rect(initialPosition.x, initialPosition.y, (icon != null ? icon.width : 100), ( icon != null ? icon.height : 50) );
		doober.DrawRect.x -= doober.DrawRect.width / 2f;
		doober.DrawRect.y -= doober.DrawRect.height / 2f;
		doober.Velocity = initialVelocity;
		doober.Gravity = gravity;
		doober.Lifetime = DooberLifetime;
		doober.BouncePoint = initialPosition.y;
		doober.BounceDampening = DooberBounceDampening;
		doober.RemainingBounces = MaxBounces;

		// Text is replaced only for a non-empty string, so the Doober keeps its empty default,
		// which DrawDoobers treats as no label.
		if( text != string.Empty )
		{
			doober.Text = text;
		}
		
		Doobers.Add(doober);
	}

	/// <summary>
	/// A text-only doober with no gravity, a two-second life and no bounces. With zero initial
	/// velocity, as DooberText passes, UpdateDoober skips all motion and the label only counts down
	/// and fades in place.
	/// </summary>
	public void FireTextDoober(Color color, string text, Vector3 initialVelocity, Vector3 initialPosition )
	{
		Doober doober = new Doober();
		doober.Icon = null;
		doober.DrawRect = new Rect(initialPosition.x, initialPosition.y, 100, 50);
		doober.DrawRect.x -= doober.DrawRect.width / 2f;
		doober.DrawRect.y -= doober.DrawRect.height / 2f;
		doober.Velocity = initialVelocity;
		doober.Gravity = Vector3.zero;
		doober.Lifetime = 2f;
		doober.BouncePoint = initialPosition.y;
		doober.BounceDampening = DooberBounceDampening;
		doober.RemainingBounces = 0;

		if( text != string.Empty )
		{
			doober.Text = text;
		}

		GUIStyle newStyle = new GUIStyle();
		newStyle.font = DooberStyle.font;
		newStyle.fontSize = 35;
		// DrawDoobers places text labels to the right of DrawRect, and this offset moves the drawn
		// text 225 pixels back to the left within that label.
		newStyle.contentOffset = new Vector2(-225, 0f);
		newStyle.normal.textColor = color;
		newStyle.alignment = TextAnchor.MiddleCenter;
		doober.Style = newStyle;
		Doobers.Add(doober);
	}

	public void FireGemDoober( string text, Vector3 initialVelocity, Vector3 initialPosition )
	{
		Doober doober = new Doober();
		doober.Icon = GemDoober;
		// The gem is drawn at a quarter of its texture size.
		doober.DrawRect = new Rect(initialPosition.x, initialPosition.y, GemDoober.width*0.25f, GemDoober.height*0.25f);
		doober.DrawRect.x -= doober.DrawRect.width / 2f;
		doober.DrawRect.y -= doober.DrawRect.height / 2f;
		doober.Velocity = initialVelocity;
		doober.Gravity = DooberGravity;
		doober.Lifetime = GemLifetime;
		doober.BouncePoint = initialPosition.y;
		doober.BounceDampening = DooberBounceDampening;
		doober.RemainingBounces = MaxBounces;
		
		if( text != string.Empty )
		{
			doober.Text = text;
		}
		
		// The shared DooberStyle object is assigned, not a copy, so later changes to it affect
		// gems already on screen.
		doober.Style = DooberStyle;
		Doobers.Add(doober);
	}

	public void DooberText( Vector3 worldPosition, string text, Color color )
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint( worldPosition );
		// WorldToScreenPoint measures y from the bottom, while GUI measures from the top. This
		// reduces to Screen.height minus y, so on a 600-pixel screen a y of 150 becomes 450.
		screenPos.y = Screen.height * ( 1 - ( screenPos.y / Screen.height ) );
		
		FireTextDoober( color, text, Vector3.zero, screenPos );

	}

	public void DooberGem( Vector3 worldPosition, string text )
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint( worldPosition );
		screenPos.y = Screen.height * ( 1 - ( screenPos.y / Screen.height ) );
		
		Vector3 velocity = Vector3.zero;
		// Sideways drift is between -50 and 60 pixels per second. The integer y range is negative,
		// so the gem first moves up the screen before gravity brings it back.
		velocity.x = Random.Range(-50f, 60f);
		velocity.y = Random.Range(-100, -300);
		
		FireGemDoober( text, velocity, screenPos );
		
	}

	/// <summary>
	/// Each doober starts fully opaque. Below FadeStart its alpha is Lifetime / FadeStart, so 0.1
	/// seconds left with FadeStart 0.25 gives alpha 0.4. Text is drawn as a black copy 2 pixels
	/// right and down, then in the fading colour on top, and finally the icon. GUI.color is
	/// restored afterwards so later OnGUI code is unaffected.
	/// </summary>
	public void DrawDoobers()
	{
		if(Doobers == null)
		{
			Doobers = new List<Doober>();
		}
		Color oldColor = GUI.color;
		
		bool beenDrawn = false;
		
		foreach(Doober drawDoober in Doobers)
		{
			
			GUI.color = Color.white;
			if( drawDoober.Lifetime < FadeStart )
			{
				GUI.color = Color.Lerp( new Color(1,1,1,0), Color.white, drawDoober.Lifetime / FadeStart );
			}
			if( drawDoober.Text != string.Empty )
			{
				Color fade = GUI.color;
				GUI.color = new Color( 0, 0, 0, fade.a );
				GUI.Label( new Rect( drawDoober.DrawRect.x + drawDoober.DrawRect.width + 7, drawDoober.DrawRect.y+2, drawDoober.DrawRect.width*2, drawDoober.DrawRect.height ),  drawDoober.Text, drawDoober.Style);
				GUI.color = fade;
				GUI.Label( new Rect( drawDoober.DrawRect.x + drawDoober.DrawRect.width + 5 , drawDoober.DrawRect.y, drawDoober.DrawRect.width*2, drawDoober.DrawRect.height ),  drawDoober.Text, drawDoober.Style);
			}

			GUI.Label(drawDoober.DrawRect, new GUIContent( drawDoober.Icon ), drawDoober.Style );
		}
		
		GUI.color = oldColor;
		
		if(beenDrawn)
			Input.ResetInputAxes();
	}

	void FixedUpdate()
	{
		if(Doobers == null)
		{
			Doobers = new List<Doober>();
		}

		// Walking backwards lets RemoveAt shift later entries without skipping the element that
		// follows a removal.
		for(int i= Doobers.Count - 1; i >= 0; i--)
		{
			if(Doobers[i].UpdateDoober())
			{
				Doobers.RemoveAt(i);
			}
		}
	}
	
	void OnGUI() {

		DrawDoobers();
	}

	/// <summary>
	/// One sprite's state. DrawRect is in GUI pixels and Velocity in pixels per second, and
	/// UpdateDoober mutates both in place.
	/// </summary>
	public class Doober
	{
		public Texture2D Icon;
		public Rect DrawRect;
		public Vector3 Velocity;
		public Vector3 Gravity;
		public float Lifetime;
		public float BouncePoint;
		public float BounceDampening;
		public int RemainingBounces;
		public string Text = string.Empty;
		public GUIStyle Style = new GUIStyle();

		/// <summary>
		/// Returns true once Lifetime drops below zero, telling FixedUpdate to remove the doober.
		/// Movement happens only while Velocity is nonzero, so a stopped doober stays where it is.
		/// Gravity is applied to Velocity before the position step.
		/// </summary>
		public bool UpdateDoober()
		{
			if( Velocity != Vector3.zero )
			{
				Velocity += Gravity * Time.fixedDeltaTime;
				
				//   x += (t*Vx)
				
				DrawRect.x += Velocity.x * Time.fixedDeltaTime;
				
				// The right edge includes a 5-pixel gap plus one more width when there is text,
				// because the label is drawn beside the icon with that extra room.
				float right = DrawRect.x + DrawRect.width + 5 + (Text != string.Empty ? DrawRect.width : 0 );
				
				// The horizontal step is undone while Velocity.x is kept, so a doober at a screen
				// edge stays pinned there horizontally on each later step.
				if( DrawRect.x < 0 || right > Screen.width )
				{
					DrawRect.x += -(Velocity.x * Time.fixedDeltaTime);
				}

				float y = DrawRect.y + Velocity.y * Time.fixedDeltaTime;
				
				// Passing the floor reverses the vertical speed and scales it by BounceDampening,
				// turning 400 into -320 at 0.8, and snaps the top to BouncePoint.
				if(y > BouncePoint)
				{
					Velocity.y *= -BounceDampening;
					DrawRect.y = BouncePoint;
					
					RemainingBounces --;
					
					if(RemainingBounces < 0)
					{
						Velocity = Vector3.zero;
					}
				}
				else
				{
					DrawRect.y = y;
				}
			}
			
			// Lifetime runs down whether the doober is moving or not.
			Lifetime -= Time.fixedDeltaTime;
			
			return Lifetime < 0;
		}
	}
}
