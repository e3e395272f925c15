using UnityEngine;

public class NinjaSpawn : MonoBehaviour
{
    public int totalClones = 5;
    public int ninjaCounter;
    public GameObject exit;

    private void Update()
    {
        // The exit appears only when the counter is greater than totalClones; with the default 5
        // that means 6 deaths, the last one with no clone left to spawn.
        if (ninjaCounter > totalClones)
        {
            if (exit.activeSelf == false)
            {
                exit.SetActive(true);
            }
        }
    }
}
