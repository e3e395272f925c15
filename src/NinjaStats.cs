using UnityEngine;

public class NinjaStats : BossStats
{
    public GameObject ninjaSpawnSmokeCloud;
    public GameObject regularSmokeCloud;
    

    public NinjaSpawn ninjaLogic;
    
    public override void Start()
    {
        base.Start();
        ninjaLogic = FindObjectOfType<NinjaSpawn>();
    }

    public override void Die()
    {

        // Every death leaves a smoke cloud, whether the ninja respawns or not.
        Instantiate(regularSmokeCloud, transform.position, Quaternion.identity);

        //If the game hasn't run out of clones
        if (ninjaLogic.ninjaCounter < ninjaLogic.totalClones)
        {
            Instantiate(ninjaSpawnSmokeCloud, ninjaLogic.transform.position, ninjaLogic.transform.rotation); 
            ninjaLogic.ninjaCounter = ninjaLogic.ninjaCounter + 1;
            Destroy(gameObject);
        }
        //If the game has run out of clones
        else if(ninjaLogic.ninjaCounter >= ninjaLogic.totalClones)
        {
            // On the last death the dialogue pickup drops, if one is set, instead of another
            // clone, and the count passes totalClones, which opens the exit.
            ninjaLogic.ninjaCounter = ninjaLogic.ninjaCounter + 1;
            if(dialougueSprite != null)
            Instantiate(dialougueSprite, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }

    }
}
