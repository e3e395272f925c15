/*
 * Boss component whose attack range also sets the radius of its Light2D. EatBait deals atkDamage
 * to the EnemyStats on Bait.instance. DestroyGameObject marks the boss as found in GameManager and
 * removes it.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal; 

public class MiyazakiAE : MonoBehaviour
{
    [SerializeField]
    private int atkDamage = 5;
    /// <summary>
    /// Copied into MiyazakiAI on state entry; a range of 2 gives a light outer radius of 2.
    /// </summary>
    public float atkRange = 2f;
    [SerializeField]
    private Light2D light;

    private void Start()
    {
        light = GetComponent<Light2D>();
        if (light != null)
        {
            light.pointLightOuterRadius = atkRange;
        }
    }

    private void EatBait()
    {
        // Requires Bait.instance to exist; a bait without EnemyStats takes no damage.
        EnemyStats bait = Bait.instance.GetComponent<EnemyStats>();
        if (bait != null)
        {
            bait.TakeDamage(atkDamage);
        }

    }

    private void DestroyGameObject()
    {
        GameManager.instance.foundMiyazaki = true;
        Destroy(gameObject);
    }
}
