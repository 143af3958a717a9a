using UnityEngine;

public class WaterFlow : MonoBehaviour 
{
	public float m_SpeedU = 0.1f;
    	public float m_SpeedV = -0.1f;
	
	// Update is called once per frame
	void Update () 
	{
        
		//Increases the UVs on the material
		float offsetU = Time.time * m_SpeedU;
		float offsetV = Time.time * m_SpeedV;
		
		if(renderer) 
		{
			// Both axes come from elapsed time each frame, so speed stays independent of frame
			// rate.
			renderer.material.mainTextureOffset = new Vector2(offsetU, offsetV);
		}
	}
}
