/*
 * Animation events fire a bullet from here, turned 180 degrees about this object's up axis, then
 * destroy the sparks.
 */
using UnityEngine;

public class Sparks : MonoBehaviour
{
    public GameObject bulletPrefab;
    private void AnimationEvent()
    {
        Instantiate(bulletPrefab, transform.position, Quaternion.AngleAxis(180f, transform.up));
    }
    private void DestroyObject()
    {
        Destroy(gameObject);
    }
}
