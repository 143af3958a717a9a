// Replacement for the iTween tweening library, written from its callers in src/ (not iTween's code):
// ValueTo, with easeOutExpo, sending its values and its end by message to the target's components.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One tween, a component of its target; two tweens on one object run side by side.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutExpo
	}

	Hashtable _Args;
	float _StartTime;

	/// <summary>
	/// Key, value, key, value ...; keys are read without regard to case.
	/// </summary>
	public static Hashtable Hash( params object[] args )
	{
		var hash = new Hashtable( StringComparer.OrdinalIgnoreCase );
		for( int i = 0; i + 1 < args.Length; i += 2 )
		{
			hash[ args[ i ] ] = args[ i + 1 ];
		}
		return hash;
	}

	/// <summary>
	/// Tweens from "from" to "to" (numbers or Vector3) over "time" seconds, sending "onupdate" each frame
	/// and, at the end, "to" once more, then "oncomplete".
	/// </summary>
	public static void ValueTo( GameObject target, Hashtable args )
	{
		iTween tween = target.AddComponent<iTween>();
		tween._Args = args;
		tween._StartTime = Time.time;
	}

	void Update()
	{
		float time = Convert.ToSingle( _Args[ "time" ] ), elapsed = Time.time - _StartTime;
		bool done = elapsed >= time - 1e-4f;
		float eased = done ? 1f : 1f - (float)Math.Pow( 2.0, -10.0 * elapsed / time );
		object from = _Args[ "from" ], to = _Args[ "to" ], value;
		if( from is Vector3 a )
		{
			value = done ? (Vector3)to : a + ( (Vector3)to - a ) * eased;
		}
		else
		{
			float f = Convert.ToSingle( from ), t = Convert.ToSingle( to );
			value = done ? t : f + ( t - f ) * eased;
		}
		if( _Args[ "onupdate" ] is string update )
		{
			gameObject.SendMessage( update, value );
		}
		if( done )
		{
			if( _Args[ "oncomplete" ] is string complete )
			{
				gameObject.SendMessage( complete );
			}
			Destroy( this );
		}
	}
}
