/*
 * While attached, raises the sibling MoveByMouse Speed by 0.2. When the component expires after
 * the power-up duration, or is removed sooner, OnDestroy subtracts the 0.2 again.
 */
using UnityEngine;

public class SpeedBoost:MonoBehaviour
{
    void Start() 
    {
        gameObject.GetComponent<MoveByMouse>().Speed+=0.2f;
        Invoke("DestroyThis",PowerupMeter.Instance.TotalSeconds);
    }
    void OnDestroy() 
    {
        if(IsInvoking("DestroyThis")) {
            CancelInvoke("DestroyThis");
        }

        gameObject.GetComponent<MoveByMouse>().Speed-=0.2f;
    }
    void DestroyThis() 
    {
        Destroy(this);
    }
}
