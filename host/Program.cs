/*
 * Each input line is split on spaces and passed to Do. Do either feeds keys and the pointer to
 * Engine and runs frames, or prints state. Show walks a transform tree recursively, printing one
 * line per object.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game: builds the scene, runs its first frame, then runs frames on the commands typed
/// one a line, while the engine's log is printed as it goes.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Engine.Frame();
		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
			// Blank lines and lines whose first word starts with # are skipped rather than
			// reported.
			if( words.Length > 0 && !words[ 0 ].StartsWith( "#" ) && !Do( words ) )
			{
				Console.WriteLine( "cannot read: " + line );
			}
		}
	}

	static bool Do( string[] words )
	{
		KeyCode key = default;
		float x = 0f, y = 0f;
		// Enum.IsDefined rejects bare numbers such as 999, which Enum.TryParse would accept as a
		// key.
		bool hasKey = words.Length == 2 && Enum.TryParse( words[ 1 ], out key ) && Enum.IsDefined( key );
		bool hasPoint = words.Length == 3 && Number( words[ 1 ], out x ) && Number( words[ 2 ], out y );
		switch( words[ 0 ] )
		{
			case "hold" when hasKey:
				Engine.Hold( key );
				break;
			case "release" when hasKey:
				Engine.Release( key );
				break;
			// Two frames run, so the key counts as just down in the first and just up in the
			// second.
			case "press" when hasKey:
				Engine.Hold( key );
				Engine.Frame();
				Engine.Release( key );
				Engine.Frame();
				break;
			case "mouse" when hasPoint:
				Engine.MouseAt( x, y );
				break;
			// One frame runs with the pointer at its new place before the button press, so a click
			// takes three frames in all.
			case "click" when hasPoint:
				Engine.MouseAt( x, y );
				Engine.Frame();
				Do( new[] { "press", "Mouse0" } );
				break;
			// Engine.Run turns seconds into whole 0.02 s frames, so wait 1 runs 50 frames and wait
			// 0.005 runs none.
			case "wait" when words.Length == 2 && Number( words[ 1 ], out x ) && x >= 0f:
				Engine.Run( x );
				break;
			case "gui" when words.Length == 1:
				foreach( Drawn drawn in Engine.Gui )
				{
					Console.WriteLine( "  " + drawn );
				}
				break;
			// FindObjectsOfType reaches only live objects, so prefabs and inactive or destroyed
			// trees are not listed.
			case "show" when words.Length == 1:
				foreach( Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where( t => t.parent == null ) )
				{
					Show( root, "  " );
				}
				break;
			// The remaining words form the name, so a name with spaces such as Main Camera works;
			// Find sees only live objects.
			case "show":
				string name = string.Join( " ", words.Skip( 1 ) );
				GameObject found = GameObject.Find( name );
				if( found == null )
				{
					Console.WriteLine( "no active object named " + name );
				}
				else
				{
					Show( found.transform, "  " );
				}
				break;
			default:
				return false;
		}
		return true;
	}

	/// <summary>
	/// The invariant culture makes 1.5 read the same under every locale.
	/// </summary>
	static bool Number( string word, out float value ) => float.TryParse( word, NumberStyles.Float, CultureInfo.InvariantCulture, out value );

	/// <summary>
	/// One line an object: pose, its point on the screen (pixels from the top left, as for mouse), components.
	/// </summary>
	static void Show( Transform t, string indent )
	{
		Camera cam = Camera.main;
		// With no main camera the point stays zero, and its z of 0 leaves the screen part out.
		Vector3 screen = cam ? cam.WorldToScreenPoint( t.position ) : Vector3.zero;
		string components = string.Join( ", ", t.gameObject.GetComponents<Component>().Where( c => !( c is Transform ) )
			.Select( c => ( c is Animator ? c.ToString() : c.GetType().Name ) + ( c is Behaviour b && !b.enabled ? " (off)" : "" ) ) );
		// Screen y is flipped by Screen.height so it counts from the top, as mouse does; a point
		// with z not above 0 lies behind the camera and gets no screen part.
		Console.WriteLine( string.Format( CultureInfo.InvariantCulture, "{0}{1} at {2} rotation {3} scale {4}{5}: {6}", indent, t.gameObject.name,
			t.position, t.rotation.eulerAngles, t.localScale, screen.z > 0f ? string.Format( CultureInfo.InvariantCulture, " screen ({0:0}, {1:0})", screen.x, Screen.height - screen.y ) : "", components ) );
		foreach( Transform child in t )
		{
			Show( child, indent + "  " );
		}
	}
}
