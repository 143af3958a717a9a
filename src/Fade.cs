/*
 * Changes the renderer material's alpha by FadeSpeed per second each frame. OUT keeps lowering it.
 * IN starts from the zero Awake sets and raises it. PINGPONG reverses direction at 0 and 1.
 */
using UnityEngine;

public class Fade : MonoBehaviour {
	public enum FadeType { IN, OUT, PINGPONG }
	public FadeType CurrentFadeType;
	public float FadeSpeed = 5f;
	public float FadeDelay;
	
	private bool fadeout;



	
	void Awake() {

		Color c = gameObject.renderer.material.color;
		switch(CurrentFadeType) {
			case FadeType.IN: c.a = 0; break;
		}
		
		gameObject.renderer.material.color = c;
		Invoke("Enable", FadeDelay);
	}
	
	public void Enable() {
		this.enabled  = true;
	}
	
	void Update () {
		Color c = gameObject.renderer.material.color;
		
		switch(CurrentFadeType) {
			// At FadeSpeed 5, one swing from 0 to 1 takes about 0.2 seconds.
			case FadeType.PINGPONG: if(c.a >= 1) fadeout = true; else if(c.a <= 0) fadeout = false; 
			break;
			// fadeout starts false, so IN raises alpha from the zero set in Awake.
			case FadeType.IN: if(c.a <= 0) { fadeout = false; } 
			break;
			case FadeType.OUT: fadeout = true;
			break;
		}
		
		if (fadeout) c.a -= Time.deltaTime * FadeSpeed; else c.a += Time.deltaTime * FadeSpeed;
		
		gameObject.renderer.material.color = c;
	}
}
