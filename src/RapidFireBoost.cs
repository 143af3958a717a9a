/*
 * While attached, lowers the turret's ReloadInterval by 0.25 seconds. The timed self-destroy, or
 * any earlier removal, runs OnDestroy, which adds the 0.25 back.
 */
using UnityEngine;

public class RapidFireBoost:MonoBehaviour
{
    void Start() 
    {
        RotateByMouse.Instance.ReloadInterval-=0.25f;
        Invoke("DestroyThis",PowerupMeter.Instance.TotalSeconds);
    }
    void OnDestroy() 
    {
        if(IsInvoking("DestroyThis")) {
            CancelInvoke("DestroyThis");
        }

        RotateByMouse.Instance.ReloadInterval+=0.25f;
    }
    void DestroyThis() 
    {
        Destroy(this);
    }
}
