/*
 * Smoothly moves this object toward a point offset from cam by height and distance in cam's local
 * space, always facing cam.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform cam;
    public float height;
    public float distance;
    // Use this for initialization
    void Start()
    {

    }

    void LateUpdate()
    {
        transform.LookAt(cam);
        Vector3 targetPosition = cam.TransformPoint(0, height, distance);
        // The blend factor 2*deltaTime closes about 3% of the gap per frame at 60 fps.
        transform.position = Vector3.Lerp(transform.position, targetPosition, 2 * Time.deltaTime);

    }
}
