// Stand-in for the Unity engine, written from the calls that src/, host/ and tests/ make (not Unity's
// code): the transform hierarchy and its world pose.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space
	{
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform Parent;
		internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3( 1f, 1f, 1f );

		internal Vector3 LossyScale => Parent is null ? localScale : Vector3.Scale( Parent.LossyScale, localScale );

		public Vector3 position
		{
			get { return Parent is null ? localPosition : Parent.position + Parent.rotation * Vector3.Scale( Parent.LossyScale, localPosition ); }
			set
			{
				if( Parent is null )
				{
					localPosition = value;
					return;
				}
				Vector3 p = Quaternion.Inverse( Parent.rotation ) * ( value - Parent.position ), s = Parent.LossyScale;
				localPosition = new Vector3( p.x / s.x, p.y / s.y, p.z / s.z );
			}
		}

		public Quaternion rotation
		{
			get { return Parent is null ? localRotation : Parent.rotation * localRotation; }
			set { localRotation = Parent is null ? value : Quaternion.Inverse( Parent.rotation ) * value; }
		}

		/// <summary>
		/// Setting the parent keeps the world position and rotation.
		/// </summary>
		public Transform parent
		{
			get { return Parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Parent?.Children.Remove( this );
				Parent = value;
				Parent?.Children.Add( this );
				position = p;
				rotation = r;
			}
		}

		/// <summary>
		/// Moves along the own axes.
		/// </summary>
		public void Translate( Vector3 translation ) => position += rotation * translation;

		public void Rotate( Vector3 eulerAngles, Space relativeTo ) => localRotation *= Quaternion.Euler( eulerAngles );

		public void LookAt( Vector3 worldPosition )
		{
			Vector3 d = worldPosition - position;
			if( d.sqrMagnitude > 0f )
			{
				rotation = Quaternion.LookRotation( d );
			}
		}

		public void RotateAround( Vector3 point, Vector3 axis, float angle )
		{
			Quaternion q = Quaternion.AngleAxis( angle, axis );
			position = point + q * ( position - point );
			rotation = q * rotation;
		}

		/// <summary>
		/// A direct child by name, or null.
		/// </summary>
		public Transform FindChild( string name ) => Children.FirstOrDefault( c => c.Go.name == name );

		public Transform GetChild( int index ) => Children[ index ];

		public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();
	}
}
