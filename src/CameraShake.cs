/*
 * Shake is a coroutine that, each frame for duration seconds, moves the local position to a random
 * offset of up to shakeStrength on x and y, then puts back the starting position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public IEnumerator Shake(float duration, float shakeStrength)
    {
        Vector3 originalPosition = transform.localPosition;

        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            float shakenX = Random.Range(-1f, 1f) * shakeStrength;
            float shakenY = Random.Range(-1f, 1f) * shakeStrength;

            elapsedTime += Time.deltaTime;

            // The random offsets replace the original x and y rather than adding to them; only z
            // is kept.
            transform.localPosition = new Vector3(shakenX, shakenY, originalPosition.z); 
            yield return null;
        }

        transform.localPosition = originalPosition;
    }
}
