/*
 * Holds effect prefab references and maps a boost type, given as the integer value of
 * Boost.BoostType, to its pickup effect prefab. Any other value yields null. Awake publishes the
 * component as the static Instance.
 */
using UnityEngine;

public class ParticleManager:MonoBehaviour 
{
    public static ParticleManager Instance;
    void Awake() 
    {
        Instance=this;
    }
    public GameObject DeadEffect02;
    public GameObject FenceHit;
    public GameObject SpeedBoost;
    public GameObject RapidFireBoost;
    public GameObject MonsterTankBoost;
    public GameObject ExplosiveShot;

    public GameObject GetBoost(int type) {
        switch(type) {
            case((int)Boost.BoostType.SPEED):return SpeedBoost;
            case((int)Boost.BoostType.RAPIDFIRE):return RapidFireBoost;
            case((int)Boost.BoostType.MONSTERTANK):return MonsterTankBoost;
            case((int)Boost.BoostType.ABOMB):return ExplosiveShot;
        }
        return null;
    }
}
