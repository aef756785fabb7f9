/*
 * Turns the object toward the camera every LateUpdate, then rolls it around the camera's forward
 * axis by angle degrees.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Utilities;

public class FaceCamera : MonoBehaviour
{
    public float angle=0f;

    private Transform camera;

    private static Transform GetCamera()
    {
        return CameraControl.Instance.camera.transform;
    }

    public void Start()
    {
        camera = GetCamera();
    }

    public void LateUpdate()
    {
        // Searches for CameraControl again when the cached transform is missing or destroyed.
        if (!camera)
            camera = FindObjectOfType<CameraControl>().camera.transform;
        
        transform.LookAt(camera.position);
        // The roll is applied after LookAt, so angle is an offset from facing the camera.
        transform.RotateAround(transform.position, camera.forward, angle);

    }
}
