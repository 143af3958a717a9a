// Stand-in for the Unity engine, written from the calls that src/, host/ and tests/ make (not Unity's
// code): objects, components and behaviours, Invoke and coroutines. See Engine.cs for the frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
	/// <summary>
	/// Base of everything the engine owns; a destroyed object compares equal to null, as in Unity.
	/// </summary>
	public class Object
	{
		internal bool Destroyed;

		public string name { get; set; } = "";

		public static bool operator ==( Object a, Object b ) => IsNull( a ) ? IsNull( b ) : !IsNull( b ) && ReferenceEquals( a, b );
		public static bool operator !=( Object a, Object b ) => !( a == b );
		public static implicit operator bool( Object o ) => !IsNull( o );
		static bool IsNull( Object o ) => o is null || o.Destroyed;

		/// <summary>
		/// Removes the object at the end of the frame (a GameObject with its children).
		/// </summary>
		public static void Destroy( Object obj )
		{
			if( obj )
			{
				Engine.W.Doomed.Add( obj );
			}
		}

		public static Object Instantiate( Object original ) => Engine.Clone( (GameObject)original, null, null );

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ) => Engine.Clone( (GameObject)original, position, rotation );

		public static T[] FindObjectsOfType<T>() where T : Object => Engine.W.Components.Where( c => c.Go.Live ).OfType<T>().ToArray();
	}
#pragma warning restore CS0660, CS0661

	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		internal bool Active = true, Prefab;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }

		public GameObject( string name )
		{
			this.name = name;
			transform = (Transform)Engine.Create( this, typeof( Transform ) );
		}

		public bool activeSelf => Active;

		/// <summary>
		/// Active itself and in every parent, not a prefab and not destroyed: what frames, Find and physics reach.
		/// </summary>
		internal bool Live => !Destroyed && !Prefab && Active && ( transform.Parent is null || transform.Parent.Go.Live );

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();

		public bool CompareTag( string tag ) => this.tag == tag;

		public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component
		{
			Component c = Engine.Create( this, typeof( T ) );
			Engine.Wake( new[] { c } );
			return (T)c;
		}

		public void SetActive( bool value )
		{
			if( Active != value )
			{
				Active = value;
				Engine.Wake( transform.GetComponentsInChildren<Component>() );
			}
		}

		public void SendMessage( string methodName ) => Engine.SendAll( this, methodName );

		public void SendMessage( string methodName, object value ) => Engine.SendAll( this, methodName, value );

		public static GameObject Find( string name ) => FindObjectsOfType<Transform>().Select( t => t.Go ).FirstOrDefault( g => g.name == name );

		public static GameObject[] FindGameObjectsWithTag( string tag ) => FindObjectsOfType<Transform>().Select( t => t.Go ).Where( g => g.tag == tag ).ToArray();
	}

	public class Component : Object
	{
		internal GameObject Go;
		internal bool Enabled = true, Awoken, Started, EnableSent;

		public GameObject gameObject => Go;
		public Transform transform => Go.transform;
		public Renderer renderer => Go.renderer;
		public Collider collider => Go.collider;

		public T GetComponent<T>() => Go.GetComponent<T>();

		/// <summary>
		/// The components of type T on this object and every object below it.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => Tree( transform ).SelectMany( t => t.Go.Components.OfType<T>() ).ToArray();

		public bool CompareTag( string tag ) => Go.CompareTag( tag );

		static IEnumerable<Transform> Tree( Transform t ) => new[] { t }.Concat( t.Children.SelectMany( Tree ) );
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A change on a woken, active object sends OnEnable or OnDisable.
		/// </summary>
		public bool enabled
		{
			get { return Enabled; }
			set { Enabled = value; Engine.Refresh( this ); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke( string methodName, float time ) => Engine.Later( this, methodName, time, -1f );

		public void InvokeRepeating( string methodName, float time, float repeatRate ) => Engine.Later( this, methodName, time, repeatRate );

		public void CancelInvoke( string methodName ) => Engine.W.Invokes.RemoveAll( i => ReferenceEquals( i.Owner, this ) && i.Name == methodName );

		public bool IsInvoking( string methodName ) => Engine.W.Invokes.Exists( i => ReferenceEquals( i.Owner, this ) && i.Name == methodName );

		/// <summary>
		/// Runs the routine at once up to its first yield, then once a frame or after the seconds it waits for.
		/// </summary>
		public void StartCoroutine( IEnumerator routine ) => Engine.Step( new Engine.Routine { Owner = this, Steps = routine } );
	}

	public sealed class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds( float seconds )
		{
			Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
