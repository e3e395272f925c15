/*
 * Each frame re-finds a child SpawnItem, and EventThing uses it, doing nothing when there is no
 * child item.
 */
using UnityEngine;

public class ButtonItemDestruction : MonoBehaviour
{ 
     [SerializeField] private SpawnItem item;
     void Update()
     {
         item = GetComponentInChildren<SpawnItem>();
     }
    public void EventThing()
    {
        if(item != null)
        {
            item.Use();
        }
    }
}
