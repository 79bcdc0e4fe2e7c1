/*
 * Spins a prize wheel in whole-sector steps and reports the prize index when it stops. Init sets
 * the callback and the starting tilt. StartTurn computes the target angle and starts the
 * SpinTheWheel coroutine, which follows AnimationCurve, lands on the target and then calls the
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZhuanPanControl : MonoBehaviour
{
    /// <summary>
    /// 初始有的倾角
    /// </summary>
    private float _flipAngle = 25.0f;
    /// <summary>
    /// 是否在旋转
    /// </summary>
    public bool Spinning = false;

    /// <summary>
    /// 旋转曲线
    /// </summary>
    public AnimationCurve AnimationCurve;

    private int _index;
    private int _count;

    private float _everyAngle;

    private float _currentIndex;

    private Action<int> _endAction;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(Action<int> endAction = null)
    {
        _endAction = endAction;
        transform.eulerAngles = new Vector3(0, 0, _flipAngle);
        _currentIndex = 0;
    }

    /// <summary>
    /// 开始转动
    /// count 奖品的数量
    /// </summary>
    public void StartTurn(int randomTime, int index, int count)
    {
        if (Spinning)
        {
            return;
        }
        _index = index;
        _count = count;

        _everyAngle = 360.0f / count;
        // randomTime is both the number of full turns and the duration. Example: randomTime 3,
        // index 2 and count 8 give 45-degree sectors and -1080 - 90 + 25 = -1145 degrees. count
        // must be positive.
        float maxAngle = -360 * randomTime - index * _everyAngle + _flipAngle;
        StartCoroutine(SpinTheWheel(randomTime, maxAngle));
    }

    /// <summary>
    /// 指针转动
    /// time 转动时间
    /// maxAngle 最大的角度
    /// </summary>
    IEnumerator SpinTheWheel(float time, float maxAngle)
    {
        //转盘开始旋转
        Spinning = true;
        float timer = 0.0f;
        //开始角度
        float startAngle = 0;
        //设置统一的角度
        float currAngle = startAngle = transform.eulerAngles.z;
        float angle;
        // Time runs 1.2 times fast, so a 3-second spin takes about 2.5 seconds. A time of zero or
        // less jumps straight to the final angle.
        while (timer < time)
        {
            angle = (maxAngle - startAngle) * AnimationCurve.Evaluate(timer / time);
            // The wheel steps one sector once the curve has moved at least a sector. Stepped
            // positions leave out the tilt, which only the final angle includes.
            if (Math.Abs(angle - currAngle) >= _everyAngle)
            {
                currAngle = -_currentIndex * _everyAngle;
                transform.eulerAngles = new Vector3(0, 0, currAngle);
                _currentIndex++;
                if (_currentIndex >= _count)
                {
                    _currentIndex = 0;
                }
            }
            //时间的增加
            timer += Time.deltaTime * 1.2f;
            //等下一帧
            yield return null;
        }
        _currentIndex = _index;
        transform.eulerAngles = new Vector3(0, 0, maxAngle);
        //转盘旋转结束
        Spinning = false;
        if (_endAction != null)
        {
            _endAction(_index);
        }
    }
}
