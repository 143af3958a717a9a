/*
 * Turret aiming and firing. Each frame a ray from the mouse through the main camera picks the
 * point the turret faces. A left click fires once, and holding the button repeats Fire every
 * ReloadInterval; all firing is cancelled while the game is over or a menu is open. Fire spawns a
 * muzzle effect and a projectile at the turret's first child, using the bomb projectile when the
 * parent carries ABombBoost, and records it as a Bullet. Update then steps each live bullet toward
 * its target and drops entries whose object is gone.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each bullet stores its firing point as Origin and its aim point as Target.
/// </summary>
public class Bullet {
    public Vector3 Origin;
    public Vector3 Target;
    /// <summary>
    /// A destroyed projectile compares equal to null under Unity's object equality, which is how
    /// Update prunes its entry.
    /// </summary>
    public GameObject Obj;

    public bool Move=true;

    public Bullet(Vector3 _origin,Vector3 _target,GameObject _obj) {
        Origin=_origin;
        Target=_target;
        Obj=_obj;
    }
}

public class RotateByMouse:MonoBehaviour
{
    public static RotateByMouse Instance;
    void Awake() 
    {
        Instance=this;
    }

    public GameObject FireParticleEffect;

    public GameObject Projectile;
    public GameObject ABombProjectile;

    private Vector3 _TurretLocation;
    public List<Bullet> Bullets=new List<Bullet>();

    private Vector3 terrainPoint;

    public float _ReloadTime;
    public float ReloadInterval=1.0f;

    public void Fire() {
        if(PauseMenu.Instance.enabled) {return;}
        if(SettingsMenu.Instance.enabled) {return;}
        GameObject fireEffect=(GameObject)Instantiate(FireParticleEffect,_TurretLocation,Quaternion.identity);
        fireEffect.GetComponent<DestroyByTime>().Activate(0.25f);

        // The ABombBoost lookup is used as a bool, true while that component is present on the
        // turret's parent.
        GameObject projectile=(GameObject)Instantiate(gameObject.transform.parent.gameObject.GetComponent<ABombBoost>()?ABombProjectile:Projectile,_TurretLocation,Quaternion.identity);
        Bullets.Add(new Bullet(_TurretLocation,terrainPoint,projectile)); 
        // Projectiles are destroyed after 4 seconds, which also ends their Bullet entries.
        projectile.AddComponent<DestroyByTime>().Activate(4.0f);
    }

    void Update() 
    {
        if(EventManager.Instance.LoseGame || PauseMenu.Instance.enabled || SettingsMenu.Instance.enabled || EventManager.Instance.WinGame) {
            CancelInvoke("Fire");
            return;
        }
        Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit=new RaycastHit();
        if(Physics.Raycast(ray,out hit)) 
        {
            // Turret location and target are refreshed only when the ray hits a collider;
            // otherwise repeating fire keeps the last values.
            _TurretLocation=this.transform.GetChild(0).position;
            terrainPoint=hit.point;
            this.transform.LookAt(terrainPoint);
            // A click fires at once if the reload time has passed, then blocks the next click for
            // three quarters of the interval: with ReloadInterval 1.0, another click works 0.75
            // seconds later. Holding the button starts a repeat whose first shot comes one full
            // interval after the press.
            if(Input.GetMouseButtonDown(0) && Time.time>_ReloadTime) {
                Invoke("Fire",0.0f);
                _ReloadTime=Time.time+(ReloadInterval*0.75f);
            }
            if(Input.GetMouseButton(0)) {
                if(!IsInvoking("Fire")) {
                    InvokeRepeating("Fire",ReloadInterval,ReloadInterval);
                }
            }
            else {
                CancelInvoke("Fire");
            }
        }

        for(int i=Bullets.Count-1;i>=0;i--) {
            // Counting down, removing at i shifts only bullets already moved, so none is skipped.
            if(Bullets[i].Obj==null) {
                Bullets.RemoveAt(i);
            }
            else {
                // Each bullet moves one unit per frame along its current forward, then turns
                // toward its target for the next step.
                Bullets[i].Obj.transform.Translate(Vector3.forward);
                Bullets[i].Obj.transform.LookAt(Bullets[i].Target);
            }
        }
    }

    /// <summary>
    /// Every collider tagged Enemy within range loses 50 health and is checked, so an enemy with
    /// several colliders in range is hit once per collider.
    /// </summary>
    public void Explosion(Vector3 _position,float _range) {
        Collider[] colliders=Physics.OverlapSphere(_position,_range);
        for(int i=0;i<colliders.Length;i++) {
            if(colliders[i].gameObject.CompareTag("Enemy")) {
                colliders[i].gameObject.GetComponent<Enemy>().Health-=50;
                colliders[i].gameObject.GetComponent<Enemy>().CheckHealth();
            }
        }
    }
}
