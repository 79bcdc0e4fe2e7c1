/*
 * Turns on the attached camera's depth texture while this component is enabled, in edit mode as
 * well as play mode, and turns it off again when the component is disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnableDepthTexture : MonoBehaviour
{
    public bool EnableInEditor = true;

    void OnEnable()
    {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }

    void OnDisable()
    {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;
    }
}
