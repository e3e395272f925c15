/*
 * Inventory button whose Use only logs and destroys its own object.
 */
using UnityEngine;

public class HealthButton : MonoBehaviour
{
    public void Use()
    {
        Debug.Log("Item was used");
        Destroy(this.gameObject);
    }
}
