/*
 * Clears the object's TrailRenderer when the component is created and whenever it is disabled, so
 * a re-enabled trail starts empty.
 */
using UnityEngine;

public class TrailHelper : MonoBehaviour
{
    private TrailRenderer _traiObj;
    private TrailRenderer _tempTraiObj;

    void Awake()
    {
        _traiObj = transform.GetComponent<TrailRenderer>();
        _tempTraiObj = _traiObj;
        _traiObj.Clear();
    }

    void OnDisable()
    {
        _traiObj.Clear();
    }

    void OnEnable()
    {
        _traiObj = _tempTraiObj;
    }
}
