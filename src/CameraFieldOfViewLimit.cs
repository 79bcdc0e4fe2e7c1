/*
 * Looks up and stores the Camera attached to the same GameObject when the component wakes.
 */
using UnityEngine;

public partial class CameraFieldOfViewLimit : MonoBehaviour
{
    private Camera _camera;

    private void Awake()
    {
        _camera = this.GetComponent<Camera>();
    }

    private void LateUpdate()
    {
    }
}
