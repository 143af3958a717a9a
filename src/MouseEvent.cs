/*
 * Highlights the object while the mouse is over it and, on a left-button release over it, sends
 * the message named by FunctionCall to the scene object named by BehaviorName. The original colour
 * is stored in Awake and restored when the mouse leaves.
 */
using UnityEngine;

public class MouseEvent : MonoBehaviour 
{

    public string BehaviorName;
    public string FunctionCall;
    GameObject BehaviorObject;
    public Color HighlightColor = Color.white;
    Color PreviousColor = Color.white;

    void Awake()
    {
		PreviousColor = gameObject.renderer.material.color;
        // The target is found once, by name, in Awake, so it must already exist in the scene at
        // that point.
        BehaviorObject = GameObject.Find( BehaviorName );
    }

    void OnMouseEnter()
    {
		gameObject.renderer.material.color = HighlightColor;
    }

	void OnMouseOver()
	{
		// Reacting to the release, not the press, means a click counts only if the button is let
		// go while still over the object.
		if (Input.GetMouseButtonUp (0))
		{
			BehaviorObject.SendMessage (FunctionCall);
		}
	}

    void OnMouseExit()
    {
		gameObject.renderer.material.color = PreviousColor;
    }
}
