/*
 * Sits on the main camera and keeps itself in the static shakeCamera when it wakes. It stays
 * disabled until a caller enables it; enabled, it shakes the camera about where it stands for
 * shakeTime seconds, then puts the camera back where it was and disables itself.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    public static ShakeCamera shakeCamera;
    public float shakeTime = 0.5f;
    public float shakeRange = 0.2f;
    Vector3 originPos;
    float shakeBeginTime = 0f;

    void Awake()
    {
        shakeCamera = this;
        enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The first frame after enabling records where the camera stands.
        if (shakeBeginTime == 0)
        {
            originPos = transform.position;
        }
        shakeBeginTime += Time.deltaTime;
        if (shakeBeginTime >= shakeTime)
        {
            shakeBeginTime = 0;
            transform.position = originPos;
            enabled = false;
        }
        else
        {
            transform.position = originPos + new Vector3(Random.Range(-shakeRange, shakeRange), Random.Range(-shakeRange, shakeRange), 0);
        }
    }
}
