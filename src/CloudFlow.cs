using UnityEngine;

public class CloudFlow : MonoBehaviour {
	
	public float m_SpeedU = 0.1f;
	
	// Update is called once per frame
	void Update () {
		
		//Increases the UVs on the material
		float offsetU = Time.time * m_SpeedU;
		
		// Offset comes from total elapsed time, so scrolling speed doesn't depend on frame rate.
		if(renderer) {
			renderer.material.mainTextureOffset = new Vector2(offsetU, 0);
		}
	}
}
