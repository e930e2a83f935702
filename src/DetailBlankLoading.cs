/*
 * Spins the attached object while the Rotating flag set by StartRotate holds. Each frame the
 * coroutine lowers the raw z component of the local rotation quaternion by Speed times the frame
 * time, and wraps it back to 1 once it drops below -1. StopRotate clears the flag and stops the
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class DetailBlankLoading : MonoBehaviour
{
    private bool Rotating;
    public void StartRotate()
    {
        Rotating = true;
        StartCoroutine("Brighten");
    }

    public void StopRotate()
    {
        Rotating = false;
        StopCoroutine("Brighten");
    }

    private IEnumerator Brighten()
    {
        while (Rotating)
        {
            Quaternion originalRotation = transform.localRotation;
            float z = originalRotation.z - Speed * Time.deltaTime;
            if (z < -1f)
            {
                z = 1f;
            }
            transform.localRotation = new Quaternion(originalRotation.x, originalRotation.y, z, originalRotation.w);
            yield return null;
        }
    }

    private float Speed = 2f;
}
