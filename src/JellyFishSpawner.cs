/*
 * Runs enemy waves as a loop of three states. COUNTING waits out timeBetweenWaves, SPAWNING is set
 * while SpawnWave places the wave's enemies one by one, and WAITING lasts until no object tagged
 * JellyFish is found. After that the next wave is chosen, wrapping back to the first.
 */
using UnityEngine;
using System.Collections;

public class JellyFishSpawner : MonoBehaviour
{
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

    public Transform[] spawnPoints;
    public float timeBetweenWaves = 5f;

    private float waveCountDown;
    public SpawnState state = SpawnState.COUNTING;
    /// <summary>
    /// Counts down only while EnemyIsAlive is being called, and is not reset when a new wave
    /// starts.
    /// </summary>
    private float searchCountDown = 10f;

    void Start()
    {
        waveCountDown = timeBetweenWaves;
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
            // SpawnWave sets SPAWNING before its first yield, so later frames do not start a
            // second coroutine while the countdown stays at or below 0.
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
        searchCountDown -= Time.deltaTime;
        // Between searches the method reports enemies as alive, so a cleared wave can take up to
        // 10 s to be noticed.
        if (searchCountDown <= 0f)
        {
            searchCountDown = 10f;
            if (GameObject.FindGameObjectWithTag("JellyFish") == null)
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

        // With three waves, finishing index 2 gives 3 > 2, so the next wave wraps to 0.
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
    IEnumerator SpawnWave(Wave _wave)
    {
        Debug.Log("Spawning wave:" + _wave.name);
        state = SpawnState.SPAWNING;

        for (int i = 0; i < _wave.enemyAmount; i++)
        {
            SpawnEnemy(_wave.enemy);
            // With spawnRate 2, each enemy follows the previous one after 0.5 s.
            yield return new WaitForSeconds(1f / _wave.spawnRate);
        }

        state = SpawnState.WAITING;
    }

    void SpawnEnemy(Transform _enemy)
    {
        Transform _sp = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
        Instantiate(_enemy, _sp.position, _sp.rotation);

        Debug.Log("Spawning enemy: " + _enemy.name);
    }
}
