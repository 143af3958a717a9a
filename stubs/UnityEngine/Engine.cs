// Stand-in for the Unity engine, written from the calls that src/, host/ and tests/ make (not Unity's
// code). This file is the host's part, not Unity API: the world, its frame, waking, Instantiate and
// Destroy, and the handles that host/ and tests/ use to start a scene and play it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's handle on the stand-in engine. Objects made before the first frame are the loaded
	/// scene; every frame lasts 0.02 s of game time.
	/// </summary>
	public static class Engine
	{
		internal class Call
		{
			public MonoBehaviour Owner;
			public string Name;
			public double Due;
			public float Rate;
		}

		internal class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Steps;
			public double Wake;
		}

		internal class World
		{
			public readonly List<Component> Components = new List<Component>();
			public readonly List<Object> Doomed = new List<Object>();
			public readonly List<Call> Invokes = new List<Call>();
			public readonly List<Routine> Routines = new List<Routine>();
			public readonly List<Drawn> Drawn = new List<Drawn>();
			public readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>(),
				NextDown = new HashSet<KeyCode>(), NextUp = new HashSet<KeyCode>();
			public HashSet<(Collider, Collider)> Touching = new HashSet<(Collider, Collider)>();
			public Vector2 Mouse;
			public GameObject Hover;
			public bool Loaded, Clicked;
			public long Frame;
		}

		internal static World W = new World();

		internal static double Now => W.Frame * 0.02;

		static readonly Dictionary<(Type, string, int), MethodInfo> _Methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>
		/// Where the engine's log goes: Debug.Log, sounds and the like, each line led by the game time.
		/// </summary>
		public static TextWriter Out = Console.Out;

		/// <summary>
		/// What OnGUI drew in the last frame.
		/// </summary>
		public static IReadOnlyList<Drawn> Gui => W.Drawn;

		/// <summary>
		/// Clears the world for a new scene.
		/// </summary>
		public static void Reset()
		{
			W = new World();
			RenderSettings.skybox = null;
			Random.seed = 0;
		}

		/// <summary>
		/// Makes the object a template that only Instantiate reaches.
		/// </summary>
		public static void MarkPrefab( GameObject prefab ) => prefab.Prefab = true;

		/// <summary>
		/// A key or mouse button goes down (KeyCode.Mouse0 for the left button) and stays down.
		/// </summary>
		public static void Hold( KeyCode key )
		{
			if( W.Held.Add( key ) )
			{
				W.NextDown.Add( key );
			}
		}

		public static void Release( KeyCode key )
		{
			if( W.Held.Remove( key ) )
			{
				W.NextUp.Add( key );
			}
		}

		/// <summary>
		/// Puts the pointer at pixel x, y counted from the screen's top left.
		/// </summary>
		public static void MouseAt( float x, float y ) => W.Mouse = new Vector2( x, y );

		public static void Run( float seconds )
		{
			for( long i = (long)Math.Round( seconds / 0.02 ); i > 0; i-- )
			{
				Frame();
			}
		}

		public static void Frame()
		{
			if( !W.Loaded )
			{
				W.Loaded = true;
				List<Component> scene = W.Components.ToList();
				foreach( Component c in scene.Where( c => !c.Awoken && c.Go.Live ) )
				{
					Awake( c );
				}
				scene.ForEach( Refresh );
			}

			W.Down.Clear();
			W.Down.UnionWith( W.NextDown );
			W.NextDown.Clear();
			W.Up.Clear();
			W.Up.UnionWith( W.NextUp );
			W.NextUp.Clear();

			foreach( MonoBehaviour c in Live().Where( c => !c.Started ) )
			{
				c.Started = true;
				Send( c, "Start" );
			}
			foreach( MonoBehaviour c in Live().Where( c => c.Started ) )
			{
				Send( c, "Update" );
			}
			foreach( MonoBehaviour c in Live().Where( c => c.Started ) )
			{
				Send( c, "FixedUpdate" );
			}

			Physics.Step();

			foreach( Call i in W.Invokes.Where( i => i.Due <= Now + 1e-6 ).ToList() )
			{
				if( !W.Invokes.Contains( i ) )
				{
					continue;
				}
				if( i.Rate < 0 )
				{
					W.Invokes.Remove( i );
				}
				else
				{
					i.Due += i.Rate;
				}
				Send( i.Owner, i.Name );
			}
			foreach( Routine r in W.Routines.Where( r => r.Wake <= Now + 1e-6 ).ToList() )
			{
				Step( r );
			}

			W.Drawn.Clear();
			W.Clicked = false;
			foreach( MonoBehaviour c in Live() )
			{
				GUI.Reset();
				Send( c, "OnGUI" );
			}

			Flush();
			W.Frame++;
		}

		static IEnumerable<MonoBehaviour> Live() => W.Components.ToList().OfType<MonoBehaviour>().Where( c => c.Enabled && c.Awoken && c.Go.Live && !c.Destroyed );

		static void Awake( Component c )
		{
			c.Awoken = true;
			Send( c, "Awake" );
			if( c is AudioSource a && a.playOnAwake )
			{
				a.Play();
			}
		}

		/// <summary>
		/// After the scene has loaded: wakes what has become active, then sends OnEnable or OnDisable where due.
		/// </summary>
		internal static void Wake( IEnumerable<Component> components )
		{
			if( !W.Loaded )
			{
				return;
			}
			foreach( Component c in components.ToList() )
			{
				if( !c.Awoken && c.Go.Live )
				{
					Awake( c );
				}
				Refresh( c );
			}
		}

		internal static void Refresh( Component c )
		{
			bool on = c.Awoken && c.Enabled && !c.Destroyed && c.Go.Live;
			if( on != c.EnableSent )
			{
				c.EnableSent = on;
				Send( c, on ? "OnEnable" : "OnDisable" );
			}
		}

		internal static void Later( MonoBehaviour owner, string name, float time, float rate ) =>
			W.Invokes.Add( new Call { Owner = owner, Name = name, Due = Now + time, Rate = rate } );

		internal static void Step( Routine r )
		{
			W.Routines.Remove( r );
			if( r.Owner.Destroyed || !r.Owner.Go.Live )
			{
				return;
			}
			try
			{
				if( r.Steps.MoveNext() )
				{
					r.Wake = Now + ( r.Steps.Current is WaitForSeconds s ? s.Seconds : 0.01 );
					W.Routines.Add( r );
				}
			}
			catch( Exception e )
			{
				Log( "exception: " + e );
			}
		}

		/// <summary>
		/// Calls the method of that name, public or private, declared on the behaviour's class or a base class.
		/// </summary>
		internal static void Send( Component c, string name, params object[] args )
		{
			if( !( c is MonoBehaviour ) )
			{
				return;
			}
			var key = ( c.GetType(), name, args.Length );
			if( !_Methods.TryGetValue( key, out MethodInfo m ) )
			{
				for( Type t = key.Item1; m == null && t != typeof( MonoBehaviour ); t = t.BaseType )
				{
					m = t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly )
						.FirstOrDefault( x => x.Name == name && x.GetParameters().Length == args.Length );
				}
				_Methods[ key ] = m;
			}
			try
			{
				m?.Invoke( c, args );
			}
			catch( TargetInvocationException e )
			{
				Log( "exception: " + e.InnerException );
			}
		}

		internal static void SendAll( GameObject g, string name, params object[] args )
		{
			foreach( Component c in g.Components.ToList() )
			{
				Send( c, name, args );
			}
		}

		internal static void Log( string line ) => Out.WriteLine( string.Format( CultureInfo.InvariantCulture, "{0:0.00} {1}", Now, line ) );

		/// <summary>
		/// A new component of the type, with the null public fields that Unity's loader fills filled.
		/// </summary>
		internal static Component Create( GameObject g, Type type )
		{
			var c = (Component)Activator.CreateInstance( type );
			c.Go = g;
			g.Components.Add( c );
			W.Components.Add( c );
			foreach( FieldInfo f in type.GetFields( BindingFlags.Instance | BindingFlags.Public ).Where( f => f.GetValue( c ) == null ) )
			{
				Type t = f.FieldType;
				if( t == typeof( string ) )
				{
					f.SetValue( c, "" );
				}
				else if( t.IsArray )
				{
					f.SetValue( c, Array.CreateInstance( t.GetElementType(), 0 ) );
				}
				else if( t == typeof( GUIStyle ) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof( List<> ) )
				{
					f.SetValue( c, Activator.CreateInstance( t ) );
				}
			}
			return c;
		}

		/// <summary>
		/// Copies the hierarchy: public fields copied, references into it pointed at the copies; then the copy wakes.
		/// </summary>
		internal static GameObject Clone( GameObject original, Vector3? position, Quaternion? rotation )
		{
			var map = new Dictionary<Object, Object>();
			GameObject Copy( GameObject o, Transform parent )
			{
				var g = new GameObject( o.name ) { tag = o.tag, Active = o.Active };
				map[ o ] = g;
				map[ o.transform ] = g.transform;
				g.transform.Parent = parent;
				parent?.Children.Add( g.transform );
				g.transform.localPosition = o.transform.localPosition;
				g.transform.localRotation = o.transform.localRotation;
				g.transform.localScale = o.transform.localScale;
				foreach( Component c in o.Components.Where( c => !( c is Transform ) ) )
				{
					map[ c ] = Create( g, c.GetType() );
				}
				foreach( Transform child in o.transform.Children )
				{
					Copy( child.Go, g.transform );
				}
				return g;
			}
			GameObject root = Copy( original, null );
			root.name = original.name + "(Clone)";
			foreach( var pair in map.Where( p => p.Key is Component && !( p.Key is Transform ) ) )
			{
				var to = (Component)pair.Value;
				to.Enabled = ( (Component)pair.Key ).Enabled;
				foreach( FieldInfo f in to.GetType().GetFields( BindingFlags.Instance | BindingFlags.Public ) )
				{
					f.SetValue( to, Remap( f.GetValue( pair.Key ), map ) );
				}
			}
			if( position.HasValue )
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			Wake( root.transform.GetComponentsInChildren<Component>() );
			return root;
		}

		static object Remap( object v, Dictionary<Object, Object> map )
		{
			if( v is Object o )
			{
				return map.TryGetValue( o, out Object copy ) ? copy : o;
			}
			if( v is Array a )
			{
				var b = (Array)a.Clone();
				for( int i = 0; i < a.Length; i++ )
				{
					b.SetValue( Remap( a.GetValue( i ), map ), i );
				}
				return b;
			}
			if( v is IList list && v.GetType().IsGenericType )
			{
				var b = (IList)Activator.CreateInstance( v.GetType() );
				foreach( object x in list )
				{
					b.Add( Remap( x, map ) );
				}
				return b;
			}
			return v;
		}

		/// <summary>
		/// Removes what Destroy named this frame: OnDisable, OnDestroy, then it is null.
		/// </summary>
		static void Flush()
		{
			while( W.Doomed.Count > 0 )
			{
				List<Component> doomed = W.Doomed.SelectMany( o => o is GameObject g ? g.transform.GetComponentsInChildren<Component>() : new[] { (Component)o } )
					.Where( c => !c.Destroyed ).Distinct().ToList();
				W.Doomed.Clear();
				foreach( Component c in doomed.Where( c => c.EnableSent ) )
				{
					c.EnableSent = false;
					Send( c, "OnDisable" );
				}
				foreach( Component c in doomed.Where( c => c.Awoken ) )
				{
					Send( c, "OnDestroy" );
				}
				foreach( Component c in doomed )
				{
					c.Destroyed = true;
					c.Go.Components.Remove( c );
					W.Components.Remove( c );
					if( c is Transform t )
					{
						t.Go.Destroyed = true;
						t.Parent?.Children.Remove( t );
					}
				}
				W.Invokes.RemoveAll( i => i.Owner.Destroyed );
				W.Routines.RemoveAll( r => r.Owner.Destroyed );
			}
		}
	}
}
