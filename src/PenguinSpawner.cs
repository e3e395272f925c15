using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs waves in order, looping to the first after the last, and tracks spawned penguins for the
/// bear to hunt.
/// </summary>
public class PenguinSpawner : MonoBehaviour
{
    public enum SpawnState { SPAWNING, COUNTING, WAITING}

    [System.Serializable]
    public class Wave{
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

    public static PenguinSpawner instance;

    public List<GameObject> targets = new List<GameObject>();

    public SpawnState state = SpawnState.COUNTING;

    float searchCountDown = 1f;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        waveCountDown = timeBetweenWaves;
    }

    // Update is called once per frame
    void Update()
    {
        // While WAITING nothing counts down until no penguin is found.
        if(state == SpawnState.WAITING)
        {
            if(!EnemyIsAlive())
            {
                //Begin new round
                WaveCompleted();
            }
            else
            {
                return;
            }
        }

        if(waveCountDown <= 0)
        {
            // Prevents starting a second SpawnWave coroutine while one is still spawning.
            if(state != SpawnState.SPAWNING)
            {
                //Start spawning wave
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
        // Searches by tag at most every 10 seconds after the first second; between searches the
        // wave is assumed alive, so completion can lag up to 10 seconds.
        searchCountDown -= Time.deltaTime;
        if (searchCountDown <= 0f)
        {
            searchCountDown = 10f;
            
            if(GameObject.FindGameObjectWithTag("Penguin") == null)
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

        //If the waves array is at it's last element, go back to the first one.
        if(nextWave + 1 > waves.Length-1)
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
    
        for(int i = 0; i < _wave.enemyAmount; i++)
        {
            SpawnEnemy(_wave.enemy);
            // spawnRate is enemies per second; 2 gives a 0.5 second gap and 0 divides to an
            // infinite wait.
            yield return new WaitForSeconds(1f / _wave.spawnRate);
        }

        state = SpawnState.WAITING;
    }

    void SpawnEnemy(Transform _enemy)
    {
        // The upper bound is exclusive, so any of the spawn points may be used.
        Transform _sp = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
        Transform curEnemy = Instantiate(_enemy, _sp.position, _sp.rotation);
        Debug.Log("Spawning enemy: " + _enemy.name);

        targets.Add(curEnemy.gameObject);

        // After a removal the same index is checked again, since the next element shifts into it.
        for (int i = 0; i < targets.Count; i++)
        {
            //Remove null penguins when one dies.
            if (targets[i] == null)
            {
                targets.Remove(targets[i]);
                i--;
            }
        }
    }
}
