/*
 * Moves a hall camera along its z axis between a set of stop offsets measured from a default
 * position. StartController stores the default position, the stop offsets, the starting stop and a
 * callback, then enables the component. On enabling, OnEnable subscribes the swipe handlers to
 * InputDevice signals, and OnDisable removes them again. While a swipe runs, OnSwipe shifts the
 * camera by the horizontal drag. When it ends, OnSwipeEnd picks the nearest stop, tweens there
 * through MoveCameraTo and reports the chosen index. Each of these moves is gated by CanSwipe.
 */
using System;
using com.bribevex.Common;
using com.bribevex;
using com.bribevex.SDK;
using UnityEngine;

public class CameraHallController : MonoBehaviour
{
    /// <summary>
    /// Origin for the offsets: each stop in _fixedValues is added to this z to get a world camera
    /// z.
    /// </summary>
    private Vector3 _defaultPosition;
    /// <summary>
    /// Stop offsets along z. The swipe bounds and the nearest-stop search use element 0 as the
    /// lower end and the last element as the upper end.
    /// </summary>
    private float[] _fixedValues;
    private int _currentFixedIndex;

    /// <summary>
    /// Receives the new stop index after a swipe ends and the move to that stop has been started.
    /// </summary>
    private Action<int> _swipeEndAction;

    /// <summary>
    /// The fields are stored even when the index check below fails. In that case the camera stays
    /// where it is and no initial move happens.
    /// </summary>
    public void StartController(Vector3 defaultPosition, int fixedIndex, float[] fixedValues,Action<int> swipeEndAction)
    {
        // Enabling the component triggers OnEnable if it was disabled, and OnEnable hooks up the
        // swipe signals.
        enabled = true;

        _defaultPosition = defaultPosition;
        _currentFixedIndex = fixedIndex;
        _fixedValues = fixedValues;
        _swipeEndAction = swipeEndAction;

        if (fixedValues == null || fixedValues.Length <= 0 ||
            fixedIndex < 0 || fixedIndex >= fixedValues.Length) return;

        MoveCameraTo(_currentFixedIndex, true);
    }

    private void OnEnable()
    {
        InputDevice.Instance.OnSwipeBeginSignal.AddListener(OnSwipeBegin);
        InputDevice.Instance.OnSwipeSignal.AddListener(OnSwipe);
        InputDevice.Instance.OnSwipeEndSignal.AddListener(OnSwipeEnd);
    }

    private void OnDisable()
    {
        InputDevice.Instance.OnSwipeBeginSignal.RemoveListener(OnSwipeBegin);
        InputDevice.Instance.OnSwipeSignal.RemoveListener(OnSwipe);
        InputDevice.Instance.OnSwipeEndSignal.RemoveListener(OnSwipeEnd);
    }


    void OnSwipeBegin()
    {
    }



    /// <summary>
    /// Gate read by OnSwipe, OnSwipeEnd and MoveCameraTo; while it returns false, none of them
    /// moves the camera.
    /// </summary>
    private bool CanSwipe
    {
        get
        {
            return false;
        }
    }

    private void OnSwipe()
    {
        //大厅最多向后滑动（小位移量）个单位
        if (_fixedValues == null || _fixedValues.Length <= 1 || CanSwipe == false)
        {
            return;
        }

        // The swipe handlers need at least two stops, because they use both the first and the last
        // stop as bounds.
        var cameraValue = this.GetComponent<Camera>().transform.position;
        var currentValue = cameraValue.z - _defaultPosition.z; //获取当前距离

        // The allowed overshoot is half the span between the first and last stop. For example,
        // stops {0, 10, 20} give 10, so the z offset is passed to MinMax with bounds -10 and 30
        // while dragging.
        var fixedCheckValue = (_fixedValues[_fixedValues.Length - 1] - _fixedValues[0]) * 0.5f;
        // The drag's x delta times HallCameraSwipeSpeedRate is added to the current offset, so a
        // horizontal swipe moves the camera along z while x and y stay put.
        var nextValue = new Vector3(cameraValue.x, cameraValue.y, _defaultPosition.z +
                                                                  MathUtils.MinMax(currentValue +
                                                                                   InputDevice.Instance.DeltaPosition.x *
                                                                                   ManagerMediator.ConfigManager
                                                                                       .ClientGameConfig
                                                                                       .HallCameraSwipeSpeedRate,
                                                                      _fixedValues[0] - fixedCheckValue,
                                                                      _fixedValues[_fixedValues.Length - 1] +
                                                                      fixedCheckValue));
        this.GetComponent<Camera>().transform.position = nextValue;
    }

    private void OnSwipeEnd()
    {
        //在负数还是正数 转换成 和默认位置的距离。后 判断最近的距离
        if (_fixedValues == null || _fixedValues.Length <= 1 || CanSwipe == false)
        {
            return;
        }

        var currentValue = this.GetComponent<Camera>().transform.position.z; //获取当前位置
        var distance = currentValue - _defaultPosition.z; //获取当前距离
        // An offset beyond the end stops is passed through MinMax with the first and last stop as
        // bounds, so that the loop below can find an interval for it.
        if (!MathUtils.IsBetweenTwo(distance, _fixedValues[0], _fixedValues[_fixedValues.Length - 1]))
        {
            distance = MathUtils.MinMax(distance, _fixedValues[0], _fixedValues[_fixedValues.Length - 1]);
        }

        // Walks the stop intervals from the last pair down. Each interval containing the offset
        // overwrites the index, so the lowest such interval decides. Taking IsBetweenTwo as a
        // range test: with stops {0, 10, 20}, an offset of 13 lies in 10..20 with midpoint 15 and
        // gives index 1, while 17 gives index 2.
        for (var i = _fixedValues.Length - 2; i >= 0; i--)
        {
            if (!MathUtils.IsBetweenTwo(distance, _fixedValues[i], _fixedValues[i + 1])) continue;

            var halfValue = (_fixedValues[i] + _fixedValues[i + 1]) * 0.5f;
            _currentFixedIndex = MathUtils.IsBetweenTwo(distance, _fixedValues[i], halfValue) ? i : i + 1;
        }

        // The tween is started before the callback runs, so listeners get the new index while the
        // camera is still moving.
        MoveCameraTo(_currentFixedIndex, false);
        if (_swipeEndAction != null)
        {
            _swipeEndAction(_currentFixedIndex);
        }
    }


    /// <summary>
    /// With immediately set, the camera jumps straight to the stop. Otherwise a decelerating tween
    /// runs over HallCameraSwipeMoveTime, and its completion callback calls back here with
    /// immediately set so the camera lands exactly on the stop.
    /// </summary>
    private void MoveCameraTo(int index, bool immediately)
    {
        if (_fixedValues == null || index < 0 || index >= _fixedValues.Length || CanSwipe == false) return;

        // 关卡镜头位置
        var lastPosition = this.GetComponent<Camera>().transform.position;
        // Only z changes; x and y are kept from the current position.
        var nextPosition = new Vector3(lastPosition.x, lastPosition.y, _defaultPosition.z + _fixedValues[index]);


        if (immediately)
        {
            this.GetComponent<Camera>().transform.position = nextPosition;
        }
        else
        {
            TweenBase.DoPositionActingWithConstantDeceleration(gameObject , lastPosition, nextPosition,
                ManagerMediator.ConfigManager.ClientGameConfig.HallCameraSwipeMoveTime, 0, () =>
                {
                    MoveCameraTo(index, true);
                });
        }
    }
}
