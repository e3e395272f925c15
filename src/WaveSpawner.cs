/*
 * Spawns enemies in waves, looping through the waves array and adding one enemy to every wave each
 * time the loop wraps. Update runs a three-state machine. In COUNTING it waits timeBetweenWaves.
 * In SPAWNING the SpawnWave coroutine instantiates the wave's enemies one by one at a spawn point.
 * In WAITING it checks about once a second for any object tagged Enemy, and when none is found
 * WaveCompleted returns to COUNTING and advances to the next wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveSpawner : MonoBehaviour
{
    public enum SpawnState { SPAWNING, COUNTING, WAITING }

    [System.Serializable]
    public class Wave {
        public string name;
        public Transform enemy;
        public int enemyAmount;
        public float spawnRate;
    }

    public Wave[] waves;
    /// <summary>
    /// Index in waves of the next wave to spawn; it starts at 0.
    /// </summary>
    private int nextWave ;

    public Transform[] spawnPoints;
    public Transform spawnPoint;

    public float timeBetweenWaves = 5f;
    private float waveCountDown;

    /// <summary>
    /// Chosen once in Start from 0 to 3, since the int overload excludes 4, so every enemy uses the
    /// same spawn point and spawnPoints needs at least four entries.
    /// </summary>
    public int index;

    public SpawnState state = SpawnState.COUNTING;
    /// <summary>
    /// Time left until the next search for the Enemy tag.
    /// </summary>
    private float searchCountDown = 1f;

    void Start()
   
    {
        waveCountDown = timeBetweenWaves;
        index = Random.Range(0, 4);
    }

    void Update()
    {
        if (state == SpawnState.WAITING)
        {
            if (!EnemyIsAlive())
            {
                //Begin new round
                WaveCompleted();
            }
            else
            {
                // While enemies remain, the wave countdown stays frozen.
                return;
            }
        }

        if (waveCountDown <= 0)
        {
            if (state != SpawnState.SPAWNING)
            {
                // SpawnWave sets SPAWNING before its first yield, so this guard keeps later frames
                // from starting a second coroutine.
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
        searchCountDown -= Time.deltaTime;
        if (searchCountDown <= 0f)
        {
            searchCountDown = 1f;
            if (GameObject.FindGameObjectWithTag("Enemy") == null)
            {
                return false;
            }
        }
        // Between searches this reports true, so a wave can only finish on a frame when a search
        // actually runs.
        return true;
    }

    void WaveCompleted()
    {
        Debug.Log("Wave Completed");
        state = SpawnState.COUNTING;
        waveCountDown = timeBetweenWaves;

        // Wrapping past the last wave adds one enemy to every wave; for example, three waves of 2,
        // 3 and 4 become 3, 4 and 5 on the next loop.
        if (nextWave + 1 > waves.Length - 1)
        {
            Debug.Log("loop");
            for (int i = 0; i < waves.Length; i ++)
            {
                waves[i].enemyAmount++;
            }
            nextWave = 0;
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
            // The wait between spawns is 1 / spawnRate seconds, for example 0.5 s at a rate of 2,
            // and it also follows the last enemy before WAITING begins.
            yield return new WaitForSeconds(1f / _wave.spawnRate);
        }


        state = SpawnState.WAITING;

        yield break;
    }

    void SpawnEnemy(Transform _enemy)
    {
        spawnPoint = spawnPoints[index];
        Instantiate(_enemy, spawnPoint.position, spawnPoint.rotation);
        Debug.Log("Spawning enemy: " + _enemy.name);
    }
}
