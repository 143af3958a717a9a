// Stand-in for the Unity engine, written from the calls that src/, host/ and tests/ make (not Unity's
// code): vectors, rotations, colours, rectangles and the random roll.
using System;
using System.Globalization;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2( 0f, 0f );

		public static implicit operator Vector2( Vector3 v ) => new Vector2( v.x, v.y );
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3( 0f, 0f, 0f );
		public static Vector3 up => new Vector3( 0f, 1f, 0f );
		public static Vector3 forward => new Vector3( 0f, 0f, 1f );

		internal float this[ int i ] => i == 0 ? x : i == 1 ? y : z;

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt( sqrMagnitude );
		public Vector3 normalized => magnitude > 1e-5f ? this * ( 1f / magnitude ) : zero;

		public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		public static Vector3 operator -( Vector3 a ) => new Vector3( -a.x, -a.y, -a.z );
		public static Vector3 operator *( Vector3 a, float d ) => new Vector3( a.x * d, a.y * d, a.z * d );

		/// <summary>
		/// Approximate, as in Unity.
		/// </summary>
		public static bool operator ==( Vector3 a, Vector3 b ) => ( a - b ).sqrMagnitude < 9.99999944E-11f;
		public static bool operator !=( Vector3 a, Vector3 b ) => !( a == b );

		/// <summary>
		/// t is clamped to [0, 1].
		/// </summary>
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) => a + ( b - a ) * Math.Clamp( t, 0f, 1f );

		public static Vector3 Scale( Vector3 a, Vector3 b ) => new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );

		/// <summary>
		/// Unity's Dot and Cross are public; here they are internal.
		/// </summary>
		internal static float Dot( Vector3 a, Vector3 b ) => a.x * b.x + a.y * b.y + a.z * b.z;

		internal static Vector3 Cross( Vector3 a, Vector3 b ) => new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );

		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z );
	}
#pragma warning restore CS0660, CS0661

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion( 0f, 0f, 0f, 1f );

		/// <summary>
		/// Rotates about Z, then X, then Y, as Unity does.
		/// </summary>
		public static Quaternion Euler( float x, float y, float z ) =>
			AngleAxis( y, Vector3.up ) * AngleAxis( x, new Vector3( 1f, 0f, 0f ) ) * AngleAxis( z, Vector3.forward );

		public static Quaternion Euler( Vector3 euler ) => Euler( euler.x, euler.y, euler.z );

		public static Quaternion AngleAxis( float angle, Vector3 axis )
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360.0;
			float s = (float)Math.Sin( h );
			return new Quaternion( n.x * s, n.y * s, n.z * s, (float)Math.Cos( h ) );
		}

		/// <summary>
		/// Looks along the direction with no roll.
		/// </summary>
		internal static Quaternion LookRotation( Vector3 forward )
		{
			Vector3 f = forward.normalized;
			return Euler( Degrees( Math.Asin( Math.Clamp( -f.y, -1f, 1f ) ) ), Degrees( Math.Atan2( f.x, f.z ) ), 0f );
		}

		internal static Quaternion Inverse( Quaternion q ) => new Quaternion( -q.x, -q.y, -q.z, q.w );

		/// <summary>
		/// Angles in [0, 360) for Euler's order.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				double m10 = 2.0 * ( x * y + w * z ), m11 = 1.0 - 2.0 * ( x * x + z * z ), cosX = Math.Sqrt( m10 * m10 + m11 * m11 );
				double pitch = Math.Atan2( -2.0 * ( y * z - w * x ), cosX );
				if( cosX < 1e-5 )
				{
					return new Vector3( Degrees( pitch ), Degrees( Math.Atan2( -2.0 * ( x * z - w * y ), 1.0 - 2.0 * ( y * y + z * z ) ) ), 0f );
				}
				return new Vector3( Degrees( pitch ), Degrees( Math.Atan2( 2.0 * ( x * z + w * y ), 1.0 - 2.0 * ( x * x + y * y ) ) ), Degrees( Math.Atan2( m10, m11 ) ) );
			}
			set { this = Euler( value ); }
		}

		static float Degrees( double radians )
		{
			double d = radians * 180.0 / Math.PI % 360.0;
			return (float)( d < 0.0 ? d + 360.0 : d + 0.0 );
		}

		public static Quaternion operator *( Quaternion a, Quaternion b ) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			var u = new Vector3( q.x, q.y, q.z );
			Vector3 t = Vector3.Cross( u, v ) * 2f;
			return v + t * q.w + Vector3.Cross( u, t );
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b, float a )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color( 1f, 1f, 1f, 1f );
		public static Color black => new Color( 0f, 0f, 0f, 1f );
		public static Color red => new Color( 1f, 0f, 0f, 1f );
		public static Color yellow => new Color( 1f, 0.92f, 0.016f, 1f );

		public static Color Lerp( Color a, Color b, float t )
		{
			t = Math.Clamp( t, 0f, 1f );
			return new Color( a.r + ( b.r - a.r ) * t, a.g + ( b.g - a.g ) * t, a.b + ( b.b - a.b ) * t, a.a + ( b.a - a.a ) * t );
		}

		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a );
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains( Vector2 point ) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height );
	}

	/// <summary>
	/// GUI.matrix is kept and given back; the drawn list has no rotation.
	/// </summary>
	public struct Matrix4x4
	{
	}

	public struct Ray
	{
		internal readonly Vector3 Origin, Direction;

		public Ray( Vector3 origin, Vector3 direction )
		{
			Origin = origin;
			Direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		/// <summary>
		/// Unity gives the hit collider through a public collider property; here it is an internal
		/// field that only Physics.Raycast fills.
		/// </summary>
		internal Collider Collider;
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds( Vector3 center, Vector3 size )
		{
			this.center = center;
			this.size = size;
		}
	}

	/// <summary>
	/// The same seed gives the same rolls, so every run is the same run.
	/// </summary>
	public static class Random
	{
		/// <summary>
		/// Starts from seed 0 on every run, where Unity picks a different starting seed each run;
		/// for any seed, the rolls also differ from the ones Unity's generator gives.
		/// </summary>
		static System.Random _Roll = new System.Random( 0 );
		static int _Seed;

		public static int seed
		{
			get { return _Seed; }
			set { _Seed = value; _Roll = new System.Random( value ); }
		}

		/// <summary>
		/// From min up to max, max excluded.
		/// </summary>
		public static int Range( int min, int max ) => min + (int)( _Roll.NextDouble() * ( max - min ) );

		/// <summary>
		/// Never returns max, since NextDouble stays below 1, whereas Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range( float min, float max ) => min + (float)_Roll.NextDouble() * ( max - min );
	}
}
