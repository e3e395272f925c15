/*
 * Lets the player spawn a sulfur object by pressing J while standing within atkRange of this
 * object, but only while PlayerCombat's nextAtkTime is at or below zero. Each spawn lands on a
 * randomly chosen spawn point and plays a particle effect.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class SulfurPoolLogic : MonoBehaviour
{
    [SerializeField] private PlayerMovement player;
    [SerializeField] private PlayerCombat playerCombat;
    [SerializeField] private float atkRange;
    [SerializeField] private GameObject sulfur;
    [SerializeField] private Transform[] spawnPoints;
    [SerializeField] private Light2D light2D;
    [SerializeField] private ParticleSystem spawnEffect;

    void Start()
    {
        player = PlayerMovement.instance;
        playerCombat = PlayerCombat.instance;
        light2D = GetComponent<Light2D>();
        // The light's outer radius is set to atkRange, so the lit circle shows how close the
        // player must be.
        light2D.pointLightOuterRadius = atkRange;
    }
    private void Update()
    {
        if (player != null && Vector2.Distance(transform.position, player.transform.position) <= atkRange && player != null && playerCombat != null)
        {
            if (Input.GetKeyDown(KeyCode.J) && playerCombat.nextAtkTime <= 0)
            {
                Instantiate(sulfur, spawnPoints[Random.Range(0,spawnPoints.Length)].position,Quaternion.identity);
                spawnEffect.Play();
            }
        }
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, atkRange);
    }
}
