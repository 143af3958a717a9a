// Stand-in for the Unity engine, written from the calls that src/, host/ and tests/ make (not Unity's
// code): colliders as world-aligned boxes or spheres, triggers, mouse messages, raycasts, and the
// agents that walk straight to their goal.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A box of half size H grown by radius R, centred at C: a box has R 0, a sphere H 0.
	/// </summary>
	internal struct Shape
	{
		public Vector3 C, H;
		public float R;
	}

	public class Collider : Component
	{
		public bool isTrigger;

		internal virtual Shape World() => Box( Vector3.zero, Vector3.zero );

		/// <summary>
		/// Scaled by the object's scale; its rotation is ignored.
		/// </summary>
		internal Shape Box( Vector3 center, Vector3 size )
		{
			Vector3 s = Vector3.Scale( transform.LossyScale, size ) * 0.5f;
			return new Shape { C = transform.position + Vector3.Scale( transform.LossyScale, center ), H = new Vector3( Math.Abs( s.x ), Math.Abs( s.y ), Math.Abs( s.z ) ) };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3( 1f, 1f, 1f );

		internal override Shape World() => Box( center, size );
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Shape World()
		{
			Vector3 s = transform.LossyScale;
			Shape shape = Box( center, Vector3.zero );
			shape.R = radius * Math.Max( Math.Abs( s.x ), Math.Max( Math.Abs( s.y ), Math.Abs( s.z ) ) );
			return shape;
		}
	}

	/// <summary>
	/// The box of its mesh's bounds.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override Shape World() => sharedMesh ? Box( sharedMesh.bounds.center, sharedMesh.bounds.size ) : base.World();
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest collider that the ray meets from outside, triggers included.
		/// </summary>
		public static bool Raycast( Ray ray, out RaycastHit hitInfo )
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach( Collider c in Object.FindObjectsOfType<Collider>() )
			{
				float t = Hit( ray, c.World() );
				if( t >= 0f && t < best )
				{
					best = t;
					hitInfo.point = ray.Origin + ray.Direction * t;
					hitInfo.Collider = c;
				}
			}
			return best < float.MaxValue;
		}

		public static Collider[] OverlapSphere( Vector3 position, float radius ) =>
			Object.FindObjectsOfType<Collider>().Where( c => Touch( c.World(), new Shape { C = position, R = radius } ) ).ToArray();

		static bool Touch( Shape a, Shape b )
		{
			float d = 0f;
			for( int i = 0; i < 3; i++ )
			{
				float gap = Math.Max( 0f, Math.Abs( a.C[ i ] - b.C[ i ] ) - a.H[ i ] - b.H[ i ] );
				d += gap * gap;
			}
			return d <= ( a.R + b.R ) * ( a.R + b.R );
		}

		/// <summary>
		/// The distance along the ray to the shape, or -1 where it misses or starts inside.
		/// </summary>
		static float Hit( Ray ray, Shape s )
		{
			if( s.R > 0f )
			{
				Vector3 m = ray.Origin - s.C;
				float b = Vector3.Dot( m, ray.Direction ), c = m.sqrMagnitude - s.R * s.R;
				return c <= 0f || b > 0f || b * b < c ? -1f : -b - (float)Math.Sqrt( b * b - c );
			}
			float near = 0f, far = float.MaxValue;
			for( int i = 0; i < 3; i++ )
			{
				float o = ray.Origin[ i ] - s.C[ i ], d = ray.Direction[ i ];
				if( Math.Abs( d ) < 1e-9f )
				{
					if( Math.Abs( o ) > s.H[ i ] )
					{
						return -1f;
					}
					continue;
				}
				float t1 = ( -s.H[ i ] - o ) / d, t2 = ( s.H[ i ] - o ) / d;
				near = Math.Max( near, Math.Min( t1, t2 ) );
				far = Math.Min( far, Math.Max( t1, t2 ) );
			}
			return near > 0f && near <= far ? near : -1f;
		}

		/// <summary>
		/// The frame's physics: agents walk, trigger pairs that start or stop touching are told, and the
		/// object under the mouse gets its mouse messages.
		/// </summary>
		internal static void Step()
		{
			foreach( NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>().Where( a => a.enabled ) )
			{
				agent.Walk();
			}

			Collider[] all = Object.FindObjectsOfType<Collider>();
			Shape[] shapes = all.Select( c => c.World() ).ToArray();
			var touching = new HashSet<(Collider, Collider)>();
			for( int i = 0; i < all.Length; i++ )
			{
				for( int j = i + 1; j < all.Length; j++ )
				{
					if( ( all[ i ].isTrigger || all[ j ].isTrigger ) && !ReferenceEquals( all[ i ].Go, all[ j ].Go ) && Touch( shapes[ i ], shapes[ j ] ) )
					{
						touching.Add( ( all[ i ], all[ j ] ) );
					}
				}
			}
			Engine.World w = Engine.W;
			foreach( var (a, b) in touching.Where( p => !w.Touching.Contains( p ) ).ToList() )
			{
				Engine.SendAll( a.Go, "OnTriggerEnter", b );
				Engine.SendAll( b.Go, "OnTriggerEnter", a );
			}
			foreach( var (a, b) in w.Touching.Where( p => !touching.Contains( p ) && all.Contains( p.Item1 ) && all.Contains( p.Item2 ) ).ToList() )
			{
				Engine.SendAll( a.Go, "OnTriggerExit", b );
				Engine.SendAll( b.Go, "OnTriggerExit", a );
			}
			w.Touching = touching;

			Camera cam = Camera.main;
			GameObject over = cam && Raycast( cam.ScreenPointToRay( Input.mousePosition ), out RaycastHit hit ) ? hit.Collider.Go : null;
			if( !ReferenceEquals( over, w.Hover ) )
			{
				if( w.Hover )
				{
					Engine.SendAll( w.Hover, "OnMouseExit" );
				}
				if( over )
				{
					Engine.SendAll( over, "OnMouseEnter" );
				}
				w.Hover = over;
			}
			if( over )
			{
				Engine.SendAll( over, "OnMouseOver" );
			}
		}
	}

	/// <summary>
	/// Walks straight toward its goal at speed units a second and stops there.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;

		Vector3? _Goal;

		public bool SetDestination( Vector3 target )
		{
			_Goal = target;
			return true;
		}

		public void Stop() => _Goal = null;

		internal void Walk()
		{
			if( _Goal.HasValue )
			{
				Vector3 d = _Goal.Value - transform.position;
				float step = speed * Time.deltaTime;
				transform.position = d.magnitude <= step ? _Goal.Value : transform.position + d.normalized * step;
				_Goal = d.magnitude <= step ? null : _Goal;
			}
		}
	}
}
