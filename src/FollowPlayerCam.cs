using UnityEngine;

public class FollowPlayerCam : MonoBehaviour
{
    [SerializeField] public Transform target;
    public Vector3 offset;
    public float speed;


    void LateUpdate()
    {
        if (target != null)
        {
            // Eases toward the target's offset point by speed times the fixed step each frame.
            transform.position = Vector3.Lerp(transform.position, target.position + offset, speed * Time.fixedDeltaTime);
        }
    }
}
