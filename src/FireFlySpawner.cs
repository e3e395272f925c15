/*
 * Runs firefly waves in a loop and keeps a list of the spawned fireflies. The countdown, spawn,
 * wait and advance steps match the other wave spawners. Here the wait searches for the FireFly
 * tag. The static instance and the targets list give other code a way to reach the spawned
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireFlySpawner : MonoBehaviour
{

    public float timeBetweenWaves = 5f; 
    [System.Serializable]
    public class Wave 
    {
        public string name;
        public Transform enemy;
        public int enemyAmount;
        public float spawnRate;
    }

    public Wave[] waves;
    private int nextWave = 0; 

    public Transform[] spawnPoints;

    public enum SpawnState { SPAWNING, COUNTING, WAITING};
    public SpawnState state = SpawnState.COUNTING;

    /// <summary>
    /// Starts at 1 so the first search comes 1 s into the first wait; after that it is reset to 10.
    /// </summary>
    float searchCountDown = 1f;

    private float waveCountDown;

    public static FireFlySpawner instance;

    /// <summary>
    /// Spawned fireflies; destroyed entries become null and are pruned on each spawn.
    /// </summary>
    public List<GameObject> targets = new List<GameObject>();

    void Awake()
    {
        // A later-woken spawner replaces this one as the static instance.
        instance = this;
    }

    void Start()
    {
        waveCountDown = timeBetweenWaves;
    }

    void Update()
    {
        if(state == SpawnState.WAITING)
        {
            if (!EnemyIsAlive()) 
            {
                WaveCompleted();
            }
            else 
            {
                return;
            }
        }

        // No new wave starts while one is spawning; while waiting, Update has already returned.
        if(waveCountDown <= 0) 
        {
            if (state != SpawnState.SPAWNING) 
            {
                StartCoroutine(SpawnWave(waves[nextWave]));
            }   
        }
        else
        {
            waveCountDown -= Time.deltaTime;    
        }
    }

    //Detecting fireflies on scene
    bool EnemyIsAlive()
    {
        // Between searches this reports enemies alive without looking.
        searchCountDown -= Time.deltaTime;
        if (searchCountDown <= 0f) 
        {
            searchCountDown = 10f;
            if (GameObject.FindGameObjectWithTag("FireFly") == null) 
            {
                return false;
            }
        }
        return true;
    }

    void WaveCompleted()
    {
        Debug.Log("Wave Completed");
        state = SpawnState.COUNTING;
        waveCountDown = timeBetweenWaves;

        // Index wraps to 0 after the last wave, so waves repeat without end.
        if (nextWave + 1 > waves.Length - 1) 
        {
            Debug.Log("loop");
            nextWave = 0; 
        }
        else 
        {
            nextWave++;
        }
    }

    IEnumerator SpawnWave (Wave _wave)
    {
        Debug.Log("Spawning wave:" + _wave.name);
        state = SpawnState.SPAWNING;

        for (int i = 0; i < _wave.enemyAmount; i++)
        {
            SpawnEnemy(_wave.enemy);

            // A spawnRate of 4 gives 0.25 s between fireflies.
            yield return new WaitForSeconds(1f / _wave.spawnRate);
        }

        state = SpawnState.WAITING;
    }

    void SpawnEnemy (Transform _enemy)
    {
        //spawn enemy
        int randomPoint = Random.Range(0, spawnPoints.Length);
        Transform sp = spawnPoints[randomPoint];
        Transform enemy = Instantiate(_enemy, sp.position, sp.rotation);
        Debug.Log("Spawning enemy: " + _enemy.name);

        // The new firefly is added before pruning, so it is never removed here.
        targets.Add(enemy.gameObject);
        //Loop to remove null gameobjects from List
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i] == null) 
            {
                targets.Remove(targets[i]);
                // Removing shifts later items down one place, so the same index is checked again.
                i--;
            }
        }

    }
}
