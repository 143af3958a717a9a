using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test starts the scene that host/Scene.cs builds and plays it as a user would: keys, clicks, waiting.
/// </summary>
public abstract class Play
{
	protected readonly StringWriter Log = new StringWriter();

	protected Play()
	{
		Scene.Build();
		Engine.Out = Log;
		Engine.Frame();
	}

	protected static void Wait( float seconds ) => Engine.Run( seconds );

	protected static void Press( KeyCode key )
	{
		Engine.Hold( key );
		Engine.Frame();
		Engine.Release( key );
		Engine.Frame();
	}

	protected static void Drive( KeyCode key, float seconds )
	{
		Engine.Hold( key );
		Wait( seconds );
		Engine.Release( key );
	}

	protected static void Click( float x, float y )
	{
		Engine.MouseAt( x, y );
		Engine.Frame();
		Press( KeyCode.Mouse0 );
	}

	/// <summary>
	/// Clicks the middle of the last GUI entry with that text or texture.
	/// </summary>
	protected static void Click( string drawn )
	{
		Rect r = Engine.Gui.Last( d => d.Text == drawn ).Rect;
		Click( r.x + r.width / 2f, r.y + r.height / 2f );
	}

	protected static void ClickOn( Vector3 world )
	{
		Vector3 p = Camera.main.WorldToScreenPoint( world );
		Click( p.x, Screen.height - p.y );
	}

	protected static bool Shows( string text ) => Engine.Gui.Any( d => d.Text.Contains( text ) );

	protected static Drawn Entry( string text ) => Engine.Gui.Last( d => d.Text == text );

	/// <summary>
	/// The button under the icon drawn on it.
	/// </summary>
	protected static Drawn ButtonOf( string icon )
	{
		Rect r = Entry( icon ).Rect;
		return Engine.Gui.Last( d => d.Kind == "Button" && d.Rect.Contains( new Vector2( r.x, r.y ) ) );
	}

	protected static GameObject Find( string name ) => GameObject.Find( name );

	protected static void Near( Vector3 expected, Vector3 actual ) => Assert.True( ( expected - actual ).magnitude < 0.01f, expected + " != " + actual );

	protected int Count( string logged ) => Log.ToString().Split( '\n' ).Count( l => l.Contains( logged ) );

	/// <summary>
	/// Leaves the main menu with a key once it takes one; the camera flies to the farmer.
	/// </summary>
	protected static void LeaveMenu()
	{
		Wait( 2.5f );
		Press( KeyCode.W );
	}

	/// <summary>
	/// Sits through the intro until the play button and the controls are there.
	/// </summary>
	protected static void ToGame()
	{
		LeaveMenu();
		Wait( 16.1f );
	}

	protected static void StartRound()
	{
		ToGame();
		Click( "play" );
	}

	protected static GameObject Spawn( string spawner, Vector3 at ) =>
		(GameObject)Object.Instantiate( Find( spawner ).GetComponent<SpawnManager>().GameObjectToSpawn, at, Quaternion.identity );

	protected static Transform Tank => MoveByMouse.Instance.transform;
}
