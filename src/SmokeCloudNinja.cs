/*
 * A smoke cloud whose animation events spawn a ninja at the scene's NinjaSpawn point and then
 * destroy the cloud.
 */
using UnityEngine;

public class SmokeCloudNinja : MonoBehaviour
{
    public GameObject ninja;
    public Transform ninjaSpawn;
    void Start()
    {
        
        ninjaSpawn = FindObjectOfType<NinjaSpawn>().transform;
    }

    private void DestroyCloud()
    {
        Destroy(gameObject);
    }

    private void InstantiateNinja()
    {
        Instantiate(ninja, ninjaSpawn.position, ninjaSpawn.rotation);
    }
}
