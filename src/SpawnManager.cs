/*
 * Spawns the prefab at a random spawn point on a repeating timer while enabled. Ticks are skipped
 * while a menu is open and once the count reaches MaxSpawnCount, unless MaxSpawnCount is -1, which
 * means no limit. DecreaseSpawnCount frees a slot. A win or loss disables the component, which
 * cancels the timer.
 */
using UnityEngine;

public class SpawnManager:MonoBehaviour 
{
    public GameObject GameObjectToSpawn;
    public Transform[] SpawnPoints;
    public float MinSpawnInterval;
    public float MaxSpawnInterval;
    public int MaxSpawnCount;
    private int SpawnCount;
    void Awake() 
    {
        // GetComponentsInChildren includes this object's own transform, so the parent position is
        // also a spawn point.
        SpawnPoints=transform.GetComponentsInChildren<Transform>();
    }

    void OnEnable() 
    {
        // The interval is drawn once per enable, so every spawn until the next disable uses it.
        InvokeRepeating("Spawn",0.0f,Random.Range(MinSpawnInterval,MaxSpawnInterval));
    }
    void OnDisable() 
    {
        CancelInvoke("Spawn");
    }

    void Spawn() 
    {
        if(EventManager.Instance.LoseGame || EventManager.Instance.WinGame) {
            this.enabled=false;return;
        }
        if(PauseMenu.Instance.enabled || SettingsMenu.Instance.enabled) {
            return;
        }
        if(SpawnCount>=MaxSpawnCount && MaxSpawnCount!=-1) {
            return;
        }
        // The int Range excludes its upper bound, so Length lets every transform be chosen.
        Instantiate(GameObjectToSpawn,SpawnPoints[Random.Range(0,SpawnPoints.Length)].position,Quaternion.identity);
        SpawnCount+=1;
    }

    public void DecreaseSpawnCount() 
    {
        SpawnCount-=1;
    }
}
