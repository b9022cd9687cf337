/*
 * Spawns enemies from a list of entries, each keeping its own clocks in ObejectsToSpawn. For each
 * entry, Update waits until myTime passes startSpawn. After that, every increasMaxEnemyCount
 * seconds it raises the cap by one, and every decreaseSpawnRate seconds it shortens the spawn
 * interval by one toward minSpawnRate. It spawns whenever timer runs out while enemyCount is below
 * the cap.
 */
using UnityEngine;

[System.Serializable]
public class ObejectsToSpawn
{
    public GameObject enemyToSpawn;
    public float myTime;

    [Space]
    public float startSpawn;
    [Space]
    public float decreaseSpawnRate;
    public float minSpawnRate;

    public float currentSpawnRat;

    [Space]
    public float increasMaxEnemyCount;

    public float currentMaxEnemyCount;
    [HideInInspector]
    public int enemyCount;

    [HideInInspector]
    [SerializeField] public float timer = 10f;

    [HideInInspector]
    public float enemySpawnTimer = 10f;

    [HideInInspector]
    public float enemyCountTimer = 10f;
}

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private LayerMask lm;
    [SerializeField] private float spawnRadius;

    [SerializeField] private ObejectsToSpawn[] enemy;

    private Camera myCamera;

    private void Start(){
        myCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        foreach (ObejectsToSpawn n in enemy){
            n.myTime += Time.deltaTime;

            if (n.myTime < n.startSpawn){
                continue;
            }

            n.timer -= Time.deltaTime;
            n.enemySpawnTimer -= Time.deltaTime;
            n.enemyCountTimer -= Time.deltaTime;

            if(n.enemyCountTimer <= 0){
                n.currentMaxEnemyCount += 1;
                n.enemyCountTimer = n.increasMaxEnemyCount;
            }

            if (n.currentSpawnRat > n.minSpawnRate && n.enemySpawnTimer <= 0){
                // The interval can end below minSpawnRate by less than one: 2.5 with a minimum of
                // 2 drops to 1.5, and then it stops.
                n.currentSpawnRat -= 1;
                n.enemySpawnTimer = n.decreaseSpawnRate;
            }

            // While the cap is reached only spawning waits; the timers run on, so the cap still
            // grows.
            if (n.enemyCount >= n.currentMaxEnemyCount){
                continue;
            }

            if (n.timer <= 0){
                // Spawns on a circle of spawnRadius around the camera.
                Vector3 randomPos = GetRandomPosOutsideScreen();

                Instantiate(n.enemyToSpawn, randomPos, Quaternion.identity);
                n.enemyCount += 1;
                // The interval in force at this moment sets the wait until the next spawn.
                n.timer = n.currentSpawnRat;
            }
        }
    }

    private Vector2 GetRandomPosOutsideScreen()
    {
        // Normalizing the unit-circle sample puts the point at exactly spawnRadius from the
        // camera; the cast to Vector2 drops the camera's z, so spawns sit at z = 0.
        return (Vector2)myCamera.transform.position + Random.insideUnitCircle.normalized * spawnRadius;
    }
}
