/*
 * Runs polar bear waves in a loop. COUNTING counts down timeBetweenWaves. SpawnWave then spawns a
 * wave's enemies at random points and switches to WAITING. WAITING checks the scene for the
 * PolarBear tag. WaveCompleted resets the countdown and moves to the next wave, wrapping to the
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentSpawner : MonoBehaviour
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
    /// Seconds between tag searches while waiting; the first search comes 10 s into the wait.
    /// </summary>
    float searchCountDown = 10f;

    private float waveCountDown;

    void Start()
    {
        waveCountDown = timeBetweenWaves;
    }

    void Update()
    {
        if(state == SpawnState.WAITING)
        {
            // While enemies remain, the rest of Update is skipped, so the wave countdown does not
            // move.
            if (!EnemyIsAlive()) 
            {
                WaveCompleted();
            }
            else 
            {
                return;
            }
        }

        if(waveCountDown <= 0) 
        {
            // waveCountDown stays at or below zero during spawning, so this guard is what keeps a
            // second coroutine from starting.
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

    //Detecting polar bears on scene
    bool EnemyIsAlive()
    {
        // The tag is looked up only once per 10 s; between searches enemies are taken to be alive.
        searchCountDown -= Time.deltaTime;
        if (searchCountDown <= 0f) 
        {
            searchCountDown = 10f;
            if (GameObject.FindGameObjectWithTag("PolarBear") == null) 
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

        // With 3 waves, finishing index 2 gives 2+1 > 2, so the next wave is index 0.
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

            // With spawnRate 2 enemies come out 0.5 s apart.
            yield return new WaitForSeconds(1f / _wave.spawnRate);
        }

        state = SpawnState.WAITING;
    }

    void SpawnEnemy (Transform _enemy)
    {
        //spawn enemy
        int randomPoint = Random.Range(0, spawnPoints.Length);
        Transform sp = spawnPoints[randomPoint];
        Instantiate(_enemy, sp.position, sp.rotation);
        Debug.Log("Spawning enemy: " + _enemy.name);
    }
}
