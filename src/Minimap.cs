using UnityEngine;

public class Minimap : MonoBehaviour {
	
	/// <summary>
	/// The rendertexture of the minimap
	/// </summary>
	public RenderTexture Map;
	/// <summary>
	/// The material of the minimap.
	/// </summary>
	public Material MapMaterial;
	
	/// <summary>
	/// The instance of the minimap
	/// </summary>
	public static Minimap Instance;
	
	void Awake()
	{
		// The last instance to awaken becomes the one other scripts reach.
		Instance = this;
	}
	
	/// <summary>
	/// Used to draw the texture to the player hud
	/// </summary>
	void OnGUI()
	{
		// OnGUI runs several times per frame, so drawing only on Repaint avoids drawing again on
		// layout and input passes.
		if (Event.current.type.Equals(EventType.Repaint))
		{
			Graphics.DrawTexture(new Rect(0, 0, 150, 150), Map, MapMaterial);
		}
	}
}
