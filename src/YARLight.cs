/*
 * Defines a component whose Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class YARLight : MonoBehaviour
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
