/*
 * Draws a full-screen splash image with a loading bar centred near the bottom of the screen. The
 * bar is filled in proportion to AssetsLoaded out of TotalAssets, which other code sets through
 * the singleton.
 */
using UnityEngine;

public class LoadScreen : MonoBehaviour
{
    
	public static LoadScreen Instance;

	public GUIStyle LoadStyle;

	public Texture2D SplashScreen, EmptyBar, Bar;

	public float AssetsLoaded, TotalAssets = 5f;

	void Awake()
	{
		Instance = this;
	}


    void OnGUI()
    {
		GUI.DrawTexture( new Rect( 0f, 0f, Screen.width, Screen.height ), SplashScreen );
		
		// The filled part scales with progress: 2 of 5 assets gives 150 * 0.4 = 60 pixels.
		float barWidth = 150f * ( AssetsLoaded / TotalAssets );
		
		GUI.BeginGroup( new Rect( Screen.width * 0.5f - 75f, Screen.height - 70, 150f, 50f ) );
		GUI.DrawTexture( new Rect( 0, 0, 150f, 50f ), EmptyBar );
		GUI.DrawTexture( new Rect( 0, 0, barWidth, 50f ), Bar );
		GUI.Label( new Rect( 0, 0, 150f, 50f ), "Loading..", LoadStyle );
		GUI.EndGroup();
    }
}
