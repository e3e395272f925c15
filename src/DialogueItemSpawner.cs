/*
 * Spawns dialogue pickups in waves, one wave at a time, and places each wave at the spawn point
 * that matches its wave index. Update moves through three states. In COUNTING it counts down
 * timeBetweenWaves. In SPAWNING a coroutine instantiates the wave's objects. In WAITING it polls
 * until no object tagged DialoguePickUp remains, and WaveCompleted then returns it to COUNTING for
 * the next wave. After the last wave the spawner disables itself and destroys its object 5 seconds
 * later. Awake publishes the most recent spawner as the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogueItemSpawner : MonoBehaviour
{
    /// <summary>
    /// COUNTING waits for the next wave, SPAWNING blocks new coroutines while a wave is placed, and
    /// WAITING polls for the pickup.
    /// </summary>
    public enum SpawnState { SPAWNING, COUNTING, WAITING };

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
    /// <summary>
    /// Advances in step with nextWave, so spawnPoints needs at least as many entries as waves.
    /// </summary>
    private int spawnPointIndex = 0;

    public Transform[] spawnPoints;

    public float timeBetweenWaves = 5f;
    private float waveCountDown;
    public SpawnState state = SpawnState.COUNTING;

    /// <summary>
    /// Limits the tag search to once every 10 seconds, so a grabbed pickup can be noticed up to 10
    /// seconds late.
    /// </summary>
    private float searchCountDown = 10f;
    public static DialogueItemSpawner instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        waveCountDown = timeBetweenWaves;
    }

    // Update is called once per frame
    void Update()
    {
        // While a pickup may still exist, the frame ends here. Once it is gone, WaveCompleted
        // switches to COUNTING and the countdown below runs in the same frame.
        if (state == SpawnState.WAITING)
        {
            //Check if dialogue is still alive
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
            // The countdown stays at or below zero during spawning, so this guard keeps a second
            // coroutine from starting every frame.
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
        // Runs only in WAITING and reports alive until the timer expires; only then does the tag
        // search decide.
        searchCountDown -= Time.deltaTime;
        if (searchCountDown <= 0f)
        {
            searchCountDown = 10f;
            if (GameObject.FindGameObjectWithTag("DialoguePickUp") == null)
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

        // With 3 waves, completing index 2 gives 3 > 2, which ends the sequence.
        if (nextWave + 1 > waves.Length - 1)
        {
            Debug.Log("dialogue finished");
            Destroy(gameObject, 5f);
            // No further wave is counted down while the destroy is pending.
            enabled = false;
        }
        else
        {
            nextWave++;
            spawnPointIndex++;
        }

    }

    IEnumerator SpawnWave(Wave _wave)
    {
        Debug.Log("Spawning wave:" + _wave.name);
        state = SpawnState.SPAWNING;
        for (int i = 0; i < _wave.enemyAmount; i++)
        {
            SpawnEnemy(_wave.enemy);
            // The delay between spawns is 1 / spawnRate, so a spawnRate of 2 spaces the objects
            // 0.5 s apart.
            yield return new WaitForSeconds(1f / _wave.spawnRate);
        }
        // WAITING starts only after the delay that follows the last spawn.
        state = SpawnState.WAITING;
    }
    void SpawnEnemy(Transform _enemy)
    {
        Transform _spawnPoint = spawnPoints[spawnPointIndex];
        Instantiate(_enemy, _spawnPoint.position, _spawnPoint.rotation);
        Debug.Log("Spawning enemy: " + _enemy.name);
    }
}
