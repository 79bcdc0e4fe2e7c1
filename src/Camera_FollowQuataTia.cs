/*
 * Orbits the camera around targetPos using one-finger touch drags and pinches, or mouse drags and
 * the scroll wheel. Each LateUpdate turns the drag into angular velocities and adds them to the
 * heading and pitch. It then clamps the pitch between yMinLimit and yMaxLimit and lets the
 * velocities decay. Finally it places the camera distance units from targetPos along the new view
 * direction. Input is skipped while the pointer is over a UI element.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using com.bribevex.Common;

/// @class Camera_FollowQuataTia
/// @brief 多人游戏主城的摄像机脚本
public class Camera_FollowQuataTia : MonoBehaviour
{
    /// @brief 摄像机围绕角色运转的目标点
    public Vector3 targetPos;
    /// @brief 是否来自触控
    public bool _isTouch;

    /// @brief 摄像机距离目标点的距离
    public float distance = 6.0f;
    /// @brief Y轴的角度
    public float rotationYAxis = 0.0f; // for heading

    /// @brief X轴的角度
    public float rotationXAxis = 0.0f; // for pitch
    /// @brief X轴圆弧运动的变化速度
    public float velocityX = 0.0f;
    /// @brief Y轴圆弧运动的变化速度
    public float velocityY = 0.0f;

    /// @brief 触控旋转速度
    private float roteSpeed = 0f;
    /// @brief 距离的增加或减少动画
    private bool _isDistanceAnim = false;

    /// @brief 左右滑动速度
    public float xSpeed = 0.5f;
    /// @brief 上下滑动速度
    public float ySpeed = 0.5f;

    /// @brief 摄像机Y轴上最小的角度（单位度）
    public float yMinLimit = 5.0f;
    /// @brief 摄像机Y轴上最大的角度（单位度）
    public float yMaxLimit = 85.0f;

    /// @brief 摄像机移动的最近距离
    public float distanceMin = 5f;
    /// @brief 摄像机移动的最远距离
    public float distanceMax = 8f;

    /// @brief 速度减速因子
    public float smoothTime = 0.1f;

    /// @brief 飘字的位移
    private float _msgDistance = 0f;

    /// @brief 是否自动旋转
    private bool _isAutoRote = false;

    /// @brief 鼠标拖动中记录的上次位置
    private Vector3 _mousePos;
    /// @brief 是否滑动镜头中（区分单点点击与滑动）
    private bool _moveMouse = false;
    /// @brief 缩放变化量
    private float dz;

    // -----------------------------------------------------------------------
    /// @brief 初始化第三人称摄像机控制器
    void Start()
    {
        Vector3 vec = transform.eulerAngles;
        vec.x = 90.0f;
        rotationYAxis = vec.y;
        rotationXAxis = vec.x;

        // Touch mode is forced here, so the mouse branch of LateUpdate runs only if _isTouch is
        // cleared afterwards from outside this script.
        _isTouch = true;

        Init();
    }

    // -----------------------------------------------------------------------
    /// @brief 初始化
    private void Init()
    {
        velocityX = 0;
        velocityY = 0;

        // The transform's Euler x becomes the pitch (rotationYAxis) and its y the heading
        // (rotationXAxis), which matches the argument order Quaternion.Euler gets in LateUpdate.
        rotationYAxis = transform.rotation.eulerAngles.x;
        rotationXAxis = transform.rotation.eulerAngles.y;

        roteSpeed = distanceMin * .1f;
    }

    // -----------------------------------------------------------------------
    // 摄像机跟随
    private Touch _touch;
    /// @brief 主城摄像机移动
    void LateUpdate()
    {
        if (_isTouch)
        {
            // 移动端通用，不依赖DataManager
            if (UnityEngine.Input.touchCount == 1 && !IsPointerOverUIObject())
            {
                _touch = Input.GetTouch(0);

                if ( _touch.phase == TouchPhase.Began)
                {
                    _mousePos = _touch.position;
                    _isAutoRote = false;
                }
                if (_touch.phase == TouchPhase.Moved)
                {
                    var dis = Vector3.Distance(_touch.position, _mousePos);
                    if (dis > 50)
                    {
                        Debug.Log(dis);
                    }
                }
                // This applies on every one-finger frame, whatever the phase. With the defaults, a
                // 20 pixel horizontal move adds 0.5 * 20 * 0.5 * 0.1 = 0.5 degrees of heading
                // velocity. An upward move lowers velocityY because of the minus sign.
                velocityX += xSpeed * _touch.deltaPosition.x * roteSpeed * 0.1f;
                velocityY -= ySpeed * _touch.deltaPosition.y * roteSpeed * 0.1f;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                _isAutoRote = false;
                _mousePos = UnityEngine.Input.mousePosition;
                _moveMouse = false;

            }

            if (Input.GetMouseButtonUp(0))
            {
                _moveMouse = false;
            }

            if (Input.GetMouseButton(0) && !IsPointerOverUIObject())
            {
                velocityX += xSpeed * UnityEngine.Input.GetAxis("Mouse X") * distance * 0.3f;
                velocityY -= ySpeed * UnityEngine.Input.GetAxis("Mouse Y") * distance * 0.3f;

                if (UnityEngine.Vector3.Distance(_mousePos, UnityEngine.Input.mousePosition) > 10 && !_moveMouse)
                {
                    _moveMouse = true;
                }
            }
        }

        rotationXAxis += velocityX;
        rotationYAxis += velocityY;
        // limit y rotation
        rotationYAxis = ClampAngle(rotationYAxis, yMinLimit, yMaxLimit);
        Quaternion rotation = Quaternion.Euler(rotationYAxis, rotationXAxis, 0);
        Quaternion rotation2 = rotation;
        transform.rotation = rotation;
        // With smoothTime 0.1 each frame keeps 90% of the velocity, so a flick keeps turning the
        // camera for a few frames and then fades. A smoothTime of 0 never decays and 1 stops at
        // once.
        velocityX = Mathf.Lerp(velocityX, 0, smoothTime);
        velocityY = Mathf.Lerp(velocityY, 0, smoothTime);

        if (_isTouch)
        {
            if (!IsPointerOverUIObject())
            {
                Zoom();
            }
        }
        else
        {
            if (!IsPointerOverUIObject() && !_isDistanceAnim)
            {
                // Wheel input is multiplied by the whole zoom range. With range 3, a wheel value
                // of 0.1 brings the camera 0.3 closer, and the result stays within distanceMin to
                // distanceMax.
                distance = Mathf.Clamp(distance - UnityEngine.Input.GetAxis("Mouse ScrollWheel") * (distanceMax - distanceMin), distanceMin, distanceMax);
            }
        }
        Vector3 tmpPos = new Vector3(0.0f, 0.0f, -distance);
        // Rotating (0, 0, -distance) by the view rotation and adding targetPos puts the camera
        // behind targetPos on its line of sight, so it always faces targetPos.
        Vector3 position = rotation2 * tmpPos + targetPos;
        transform.position = position;
    }

    // -----------------------------------------------------------------------
    private List<RaycastResult> results;
    private PointerEventData eventDataCurrentPosition;

    /// <summary>
    /// Raycasts a pointer event at the mouse position against every raycaster of
    /// EventSystem.current, which must exist; any hit counts as over UI. A new list is allocated on
    /// each call.
    /// </summary>
    private bool IsPointerOverUIObject()
    { 
        //实例化点击事件  
        eventDataCurrentPosition = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);

        //将点击位置的屏幕坐标赋值给点击事件
        eventDataCurrentPosition.position = new Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);

        results = new List<RaycastResult>();
        //向点击处发射射线  
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        return results.Count > 0;
    }

    // 放大或者缩小
    private void Zoom()
    {
        if (Input.touchCount < 2)
        {
            return;
        }

        if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
        {
            Vector2 oldPos1 = Input.GetTouch(0).position;
            Vector2 oldPos2 = Input.GetTouch(1).position;
            Vector2 distanceOld = oldPos1 - oldPos2;
            // Despite the names, distanceOld is the current finger separation and distanceNew is
            // last frame's, rebuilt by removing this frame's movement.
            Vector2 distanceNew = distanceOld - (Input.GetTouch(0).deltaPosition - Input.GetTouch(1).deltaPosition);
            var scale = MathUtils.SafeDivideFloat(distanceNew.magnitude , distanceOld.magnitude);
            // Spreading the fingers from 100 to 200 pixels gives scale 0.5 and dz = -ln(0.5) *
            // 1.25 ≈ 0.87. With range 3 the distance then falls by about 2.6 before clamping, so
            // spreading zooms in.
            dz = -Mathf.Log(scale) * 1.25f;
            distance = Mathf.Clamp(distance - dz * (distanceMax - distanceMin), distanceMin, distanceMax);
        }

    }

    /// <summary>
    /// Wraps only once by 360 and only outside ±360, then clamps. For example, 370 with limits 5
    /// and 85 becomes 10, and -10 becomes 5.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }

        if (angle > 360f)
        {
            angle -= 360f;
        }

        return Mathf.Clamp(angle, min, max);
    }

    bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势  
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        // Returns true when the new pair of points is farther apart than the old pair, which is a
        // spreading gesture; equal distances count as shrinking.
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2)
        {
            //放大手势  
            return true;
        }
        else
        {
            //缩小手势  
            return false;
        }
    }
}
