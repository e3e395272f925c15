/*
 * Chest opened with the interaction key: it plays the player's attack animation and melee sound,
 * opens, drops random ChestManager items and destroys its parent after three seconds.
 */
using UnityEngine;

public class Chest_Interactable : InteractableObject
{
   public Transform[] spawnLocation;
   public int spawnLength;

   Animator animator;
   public override void Start()
   {
      base.Start();
      animator = GetComponent<Animator>();
   }

   public override void Update()
   {
      base.Update();
   }
   
   public override void Interact()
   {
      base.Interact();
      PlayerMovement.instance.animator.SetTrigger("Attack");
      AudioManager.instance.Play("PlayerMelee");
      
      animator.SetTrigger("Open");
      Debug.Log("Chest Animation registered");

      if (ChestManager.instance.items.Count != 0)
      {
         // spawnLength must not exceed the length of spawnLocation; each pick is independent, so
         // the same item can drop more than once.
         for (int i = 0; i < spawnLength; i++)
         {
            Instantiate(ChestManager.instance.items[Random.Range(0, ChestManager.instance.items.Count)], spawnLocation[i].position, Quaternion.identity);
         }
      }
      Debug.Log("Item spawned");
      Destroy(transform.parent.gameObject, 3f);
   }
}
