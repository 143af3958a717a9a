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

    /// <summary>
    /// The type indices are not in field order: 2 is ExplosiveShot and 3 is MonsterTankBoost. Any
    /// other value gives null.
    /// </summary>
    public GameObject GetBoost(int type) {
        switch(type) {
            case(0):return SpeedBoost;
            case(1):return RapidFireBoost;
            case(3):return MonsterTankBoost;
            case(2):return ExplosiveShot;
        }
        return null;
    }
}
