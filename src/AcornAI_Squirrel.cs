using UnityEngine;

public class AcornAI_Squirrel : MonoBehaviour
{
    public Vector2 target;

    // speed of acorn bullet
    public float speed;
    // Update is called once per frame
    void Update()
    {
        // moves towards acorn bullet to target position of squirrel
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
    
}
