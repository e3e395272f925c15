/*
 * Chest that, after the base chest opens and spawns its items, adds spawnLength more random items
 * from AnimalChestManager at the same spawn points.
 */
using UnityEngine;

public class AnimalChestInteractable : Chest_Interactable
{
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }

    public override void Interact()
    {
        base.Interact();
        for (int i = 0; i < spawnLength; i++)
        {
            // The items list must not be empty, since it is indexed without a count check.
            Instantiate(AnimalChestManager.instance.items[Random.Range(0, AnimalChestManager.instance.items.Count)], spawnLocation[i].position, Quaternion.identity);
        }
    }
}
