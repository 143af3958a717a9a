// Stand-in for the Unity engine, written from the calls that src/, host/ and tests/ make (not Unity's
// code): the camera, assets as named placeholders, animators, sound written to the log, time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;

		/// <summary>
		/// The game time at the frame's start.
		/// </summary>
		public static float time => (float)Engine.Now;
	}

	public static class Screen
	{
		public static int width => 1024;
		public static int height => 768;
	}

	public static class Debug
	{
		public static void Log( object message ) => Engine.Log( message?.ToString() );
	}

	/// <summary>
	/// A perspective camera; screen points count y up from the bottom, z is the depth.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>
		/// The enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault( c => c.enabled && c.CompareTag( "MainCamera" ) );

		float Focal => Screen.height * 0.5f / (float)Math.Tan( fieldOfView * Math.PI / 360.0 );

		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			Vector3 p = Quaternion.Inverse( transform.rotation ) * ( position - transform.position );
			return new Vector3( Screen.width * 0.5f + p.x * Focal / p.z, Screen.height * 0.5f + p.y * Focal / p.z, p.z );
		}

		public Ray ScreenPointToRay( Vector3 position ) =>
			new Ray( transform.position, transform.rotation * new Vector3( position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, Focal ) );
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	/// <summary>
	/// Art is a blank placeholder with a name and a size.
	/// </summary>
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D( int width, int height )
		{
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture
	{
	}

	public class Font : Object
	{
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel( int index, bool applyExpensiveChanges ) => Engine.Log( "quality level: " + index );
	}

	public enum CursorMode
	{
		Auto
	}

	public static class Cursor
	{
		public static void SetCursor( Texture2D texture, Vector2 hotspot, CursorMode cursorMode ) => Engine.Log( "cursor: " + ( texture ? texture.name : "default" ) );
	}

	/// <summary>
	/// Keeps its bool parameters; its text lists the ones that are true.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> _Bools = new Dictionary<string, bool>();

		public void SetBool( string name, bool value ) => _Bools[ name ] = value;

		public bool GetBool( string name ) => _Bools.TryGetValue( name, out bool value ) && value;

		public override string ToString() => "Animator(" + string.Join( ", ", _Bools.Where( b => b.Value ).Select( b => b.Key ) ) + ")";
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// The log is the speakers: Play and Pause each write a line.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			if( clip )
			{
				isPlaying = true;
				Engine.Log( "sound: " + clip.name + " plays" );
			}
		}

		public void Pause()
		{
			isPlaying = false;
			Engine.Log( "sound: " + ( clip ? clip.name : "" ) + " paused" );
		}
	}

	public class ParticleSystem : Component
	{
	}
}
