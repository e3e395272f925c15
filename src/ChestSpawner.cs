/*
 * Spawns chests in waves. It counts down timeBetweenWaves, spawns the current wave one object at a
 * time at random spawn points, then waits until no object tagged SpawnedChest remains. State moves
 * from COUNTING to SPAWNING to WAITING and back. After the last wave, nextWave stays where it is,
 * so that wave repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChestSpawner : MonoBehaviour
{
    [System.Serializable]
    public class Wave
    {
        public string name;
        public Transform enemy;
        public int enemyAmount;
        public float spawnRate;
    }

    public enum SpawnState
    {
        SPAWNING,
        COUNTING,
        WAITING
    }

    public Wave[] waves;
    private int nextWave = 0;

    [SerializeField]
    private int spawnPointIndex = 2;
    public Transform[] spawnPoints;
    public float timeBetweenWaves = 5f;
    private float waveCountDown;

    public SpawnState state = SpawnState.COUNTING;
    [SerializeField]
    private float searchCountDown = 10f;
    private float startSearchTime;
    public static ChestSpawner instance;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        waveCountDown = timeBetweenWaves;
        startSearchTime = searchCountDown;
    }

    void Update()
    {
        if (state == SpawnState.WAITING)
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

        if (waveCountDown <= 0)
        {
            // The SPAWNING check stops a second coroutine from starting during a wave, because
            // waveCountDown stays at or below zero until WaveCompleted resets it.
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

    bool EnemyIsAlive()
    {
        // The tag search runs only once every startSearchTime seconds and reports true in between,
        // so the end of a wave can be noticed up to that long after the last chest is gone.
        searchCountDown -= Time.deltaTime;
        if (searchCountDown <= 0f)
        {
            searchCountDown = startSearchTime;
            if (GameObject.FindGameObjectWithTag("SpawnedChest") == null)
            {
                return false;
            }
        }

        return true;
    }

    void WaveCompleted()
    {
        Debug.Log("dialogue grabbed");

        state = SpawnState.COUNTING;
        waveCountDown = timeBetweenWaves;

        

        if (nextWave + 1 > waves.Length-1)
        {
            Debug.Log("dialogue finished");
        }
        else
        {
            nextWave++;
        }
    }

    IEnumerator SpawnWave(Wave _wave)
    {
        Debug.Log("Spawning wave:" + _wave.name);
        state = SpawnState.SPAWNING;

        for (int i = 0; i < _wave.enemyAmount; i++)
        {
            SpawnEnemy(_wave.enemy);
            // A spawnRate of 2 gives a 0.5-second gap between spawns.
            yield return new WaitForSeconds(1f / _wave.spawnRate);
        }

        state = SpawnState.WAITING;
    }

    void SpawnEnemy(Transform _enemy)
    {
        Transform _sp = spawnPoints[Random.Range(0, spawnPointIndex)];

        Instantiate(_enemy, _sp.position, _sp.rotation);
        Debug.Log("Spawning enemy: " + _enemy.name);
    }
}
