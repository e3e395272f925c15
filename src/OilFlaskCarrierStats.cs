/*
 * Enemy death that drops spawnAmount oil flasks at its position, plays hitEffect and removes the
 * object 0.75 seconds later, without running the base Die.
 */
using UnityEngine;

public class OilFlaskCarrierStats : EnemyStats
{
    [SerializeField] private int spawnAmount = 1;
    public GameObject oilFlask;

    public override void Die()
    {
        //Overrides the Die method from EnemyStats to spawn x amount of items of the scriptable object's choosing
        for (int i = 0; i < spawnAmount; i++)
        {
            Instantiate(oilFlask, transform.position, Quaternion.identity);
        }
            
        hitEffect.Play();
        Destroy(gameObject, 0.75f);
    }

}
