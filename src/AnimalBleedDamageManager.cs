using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a shared one-second bleed loop for an enemy; each entry in tickTimer is one stacked bleed
/// with its remaining ticks.
/// </summary>
public class AnimalBleedDamageManager : MonoBehaviour
{
    private EnemyStats enemyStats;
    public int bleedDamage = 5;
    public List<int> tickTimer = new List<int>();
    // Start is called before the first frame update
    void Start()
    {
        enemyStats = GetComponent<EnemyStats>();
    }

    public void ApplyBleedEffect(int ticks)
    {
        // Only the first bleed starts the coroutine; later bleeds just join the running loop, so
        // damage per second stays bleedDamage however many stack.
        if (tickTimer.Count <= 0)
        {
            tickTimer.Add(ticks);
            StartCoroutine(Bleed());
        }
        else
        {
            tickTimer.Add(ticks);
        }
    }

    /// <summary>
    /// Destroys the parent when there is one, so the whole enemy hierarchy goes, not just this
    /// child.
    /// </summary>
    void SimulateDeath()
    {
        tickTimer.Clear();
        if (enemyStats.gameObject.transform.parent != null)
        {
            Destroy(enemyStats.gameObject.transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private IEnumerator Bleed()
    {
        while (tickTimer.Count > 0)
        {
            // Every active bleed loses one tick per second, e.g. bleeds of 3 and 5 ticks end after
            // 3 and 5 seconds.
            for(int i = 0; i < tickTimer.Count; i++)
            {
                tickTimer[i]--;
            }

            if (enemyStats != null)
            {
                enemyStats.currentHealth -= bleedDamage;
                if (enemyStats.currentHealth <= 0)
                {                   
                    SimulateDeath();
                }

            }
            // Removes finished bleeds, a bleed of zero ticks too; the loop stops at once when none
            // remain, so a later bleed starts the only loop.
            tickTimer.RemoveAll(i => i <= 0);
            if (tickTimer.Count > 0)
                yield return new WaitForSeconds(1f);
        }
    }
}
