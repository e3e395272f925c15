/*
 * MonoBehaviour with empty Start and Update hooks; it adds no behaviour.
 */
using UnityEngine;

public class MysteryFruitPickUp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
