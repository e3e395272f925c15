/*
 * Holds a list of GameObjects and exposes the most recently awakened instance through a static
 * field.
 */
using System.Collections.Generic;
using UnityEngine;
public class ChestManager : MonoBehaviour
{
    public static ChestManager instance;
    public List<GameObject> items = new List<GameObject>();
    public void Awake()
    {
        instance = this; 
    }
}
