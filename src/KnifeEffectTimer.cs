/*
 * Destroys its GameObject once startLifeTime seconds have passed.
 */
using UnityEngine;

public class KnifeEffectTimer : MonoBehaviour
{
    [SerializeField] float startLifeTime = 1f;
    float lifeTime; 

    void Start()
    {
        lifeTime = startLifeTime;
    }

    void Update()
    {
        // The check runs before the decrement, so destruction happens on the frame after time runs
        // out.
        if(lifeTime <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            lifeTime -= Time.deltaTime;
        }
    }
}
