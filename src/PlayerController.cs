/*
 * Simpler keyboard mover. W and S translate 0.15 units per frame along the local forward axis, and
 * A and D turn one degree per frame, with no game-state checks.
 */
using UnityEngine;

public class PlayerController:MonoBehaviour 
{
    void Start() 
    {
    }

    void Update() 
    {
        if(Input.GetKey(KeyCode.W)) {
            this.transform.Translate(Vector3.forward*0.15f);
        }
        if(Input.GetKey(KeyCode.S)) {
            this.transform.Translate(-Vector3.forward*0.15f);
        }

        if(Input.GetKey(KeyCode.A)) {
            this.transform.Rotate(-Vector3.up,Space.Self);
        }
        if(Input.GetKey(KeyCode.D)) {
            this.transform.Rotate(Vector3.up,Space.Self);
        }
    }
}
