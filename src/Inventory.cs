/*
 * Holds slot objects and full flags; the static instance points at the latest Awake.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public static Inventory instance;
    public bool[] isFull;
    public GameObject[] slots;

    private void Awake()
    {
        instance = this;
    }
}
