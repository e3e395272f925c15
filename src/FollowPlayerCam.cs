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
            // The target position is multiplied by speed and the fixed step, so the camera sits at
            // that scaled point rather than easing toward it.
            transform.position = (target.position + offset) * speed * Time.fixedDeltaTime;
        }
    }
}
