// Stand-in for the Unity engine, written from the calls that src/, host/ and tests/ make (not Unity's
// code): input state that the host sets, and an immediate GUI that records what it draws, with buttons
// that take clicks.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		W, A, S, D, P, Escape, R, M, Q, Mouse0
	}

	public static class Input
	{
		public static bool GetKey( KeyCode key ) => Engine.W.Held.Contains( key );
		public static bool GetKeyDown( KeyCode key ) => Engine.W.Down.Contains( key );
		public static bool GetKeyUp( KeyCode key ) => Engine.W.Up.Contains( key );
		public static bool anyKeyDown => Engine.W.Down.Count > 0;

		public static bool GetMouseButton( int button ) => GetKey( KeyCode.Mouse0 + button );
		public static bool GetMouseButtonDown( int button ) => GetKeyDown( KeyCode.Mouse0 + button );
		public static bool GetMouseButtonUp( int button ) => GetKeyUp( KeyCode.Mouse0 + button );

		/// <summary>
		/// In pixels, y counted up from the bottom.
		/// </summary>
		public static Vector3 mousePosition => new Vector3( Engine.W.Mouse.x, Screen.height - Engine.W.Mouse.y, 0f );

		public static void ResetInputAxes()
		{
			Engine.W.Down.Clear();
			Engine.W.Up.Clear();
		}
	}

	/// <summary>
	/// One entry of what OnGUI drew: kind, rectangle on the screen, text or texture, and whether GUI.enabled was off.
	/// </summary>
	public class Drawn
	{
		public string Kind, Text;
		public Rect Rect;
		public bool Off;
		public Color Color;

		public override string ToString() =>
			Kind + " " + Rect + " \"" + Text + "\"" + ( Off ? " off" : "" ) + ( Color.Equals( Color.white ) ? "" : " " + Color );
	}

	public enum EventType
	{
		Repaint
	}

	public class Event
	{
		public static Event current => new Event();

		public EventType type => EventType.Repaint;

		/// <summary>
		/// The mouse in GUI space (y down), relative to the current group.
		/// </summary>
		public Vector2 mousePosition => new Vector2( Engine.W.Mouse.x - GUI.Offset.x, Engine.W.Mouse.y - GUI.Offset.y );
	}

	public enum TextAnchor
	{
		MiddleCenter
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public Vector2 contentOffset;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState(), focused = new GUIStyleState(), active = new GUIStyleState();
	}

	public class GUIContent
	{
		internal readonly Texture Image;

		public GUIContent( Texture image )
		{
			Image = image;
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static Matrix4x4 matrix;

		static readonly Stack<Vector2> _Groups = new Stack<Vector2>();

		internal static Vector2 Offset => _Groups.Count > 0 ? _Groups.Peek() : Vector2.zero;

		/// <summary>
		/// Each OnGUI starts with a white colour, GUI on and no group.
		/// </summary>
		internal static void Reset()
		{
			color = Color.white;
			enabled = true;
			_Groups.Clear();
		}

		public static void BeginGroup( Rect position ) => _Groups.Push( new Vector2( Offset.x + position.x, Offset.y + position.y ) );

		public static void EndGroup() => _Groups.Pop();

		public static void Box( Rect position, string text, GUIStyle style = null ) => Draw( "Box", position, text, style );

		public static void Label( Rect position, string text, GUIStyle style ) => Draw( "Label", position, text, style );

		public static void Label( Rect position, GUIContent content, GUIStyle style ) => Draw( "Label", position, content.Image ? content.Image.name : "", style );

		public static void DrawTexture( Rect position, Texture image ) => Draw( "Texture", position, image ? image.name : "", null );

		/// <summary>
		/// True in the frame when the left button goes up inside the button while GUI is on; one button takes a click.
		/// </summary>
		public static bool Button( Rect position, string text, GUIStyle style )
		{
			Rect r = Draw( "Button", position, text, style );
			if( !enabled || Engine.W.Clicked || !Input.GetMouseButtonUp( 0 ) || !r.Contains( Engine.W.Mouse ) )
			{
				return false;
			}
			return Engine.W.Clicked = true;
		}

		/// <summary>
		/// Adds an entry at the screen rectangle; an empty text shows the style's background instead.
		/// </summary>
		static Rect Draw( string kind, Rect r, string text, GUIStyle style )
		{
			r.x += Offset.x;
			r.y += Offset.y;
			if( string.IsNullOrEmpty( text ) && style != null && style.normal.background )
			{
				text = style.normal.background.name;
			}
			Engine.W.Drawn.Add( new Drawn { Kind = kind, Rect = r, Text = text, Off = !enabled, Color = color } );
			return r;
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Turns GUI.matrix in Unity; the drawn list records no rotation.
		/// </summary>
		public static void RotateAroundPivot( float angle, Vector2 pivotPoint )
		{
		}
	}

	public static class Graphics
	{
		public static void DrawTexture( Rect screenRect, Texture texture, Material mat ) => GUI.DrawTexture( screenRect, texture );
	}
}
