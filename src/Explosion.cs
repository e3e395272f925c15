using UnityEngine;

/// <summary>
/// Removes the explosion when its animation event fires.
/// </summary>
public class Explosion : MonoBehaviour
{
    void DeathAnimationEvent()
    {
        Destroy(this.gameObject);
    }
}
