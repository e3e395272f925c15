using UnityEngine;

public class AcornAI_Squirrel : MonoBehaviour
{
    Vector2 target;

    // speed of acorn bullet
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        // The target is read once at spawn, so the acorn flies to where the squirrel aimed then
        // and stops there.
        target = SquirrelAI.instance.shootingDirection;
    }

    // Update is called once per frame
    void Update()
    {
        // moves towards acorn bullet to target position of squirrel
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
    
}
