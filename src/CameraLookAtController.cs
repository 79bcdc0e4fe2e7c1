/*
 * Orbits a camera around a target transform, re-evaluated in every LateUpdate from mouse, touch
 * and keyboard input. Input picks a mode each frame: a left drag turns the camera, and a right
 * drag, any drag with Left Shift held, or three touches pans the target horizontally. Two touches
 * cancel dragging. After that, the scroll wheel or a two-finger pinch scales the orbit distance,
 * and the Horizontal and Vertical axes slide the target over the ground. Finally the camera is
 * placed _distance behind the target along its own view direction, so input changes only the
 * target, the angles and the distance directly.
 */
using com.bribevex.Common;
using UnityEngine;

/// <summary>
/// （从 U3D Procedural Animation 书中摘抄出来的代码） 
/// 控制 Camera 绕着 指定的 Target 对象的 鼠标滚轮缩放 把摄像机沿着 z 轴做线性变换即可，不过这里为了效果好一点，缩放用了指数（底为自然底数） 
/// 拖动鼠标时，摄像机的角度始终指向目标对象（这一步通过调整摄像机的 rotation 来实现，在此过程中不改变摄像机的 position ） 
/// 由于用户有可能在控制摄像机分分钟来回缩放镜头，因此必须每帧都计算出 distance 的值 
/// </summary>
public class CameraLookAtController : MonoBehaviour
{
    /// <summary>
    /// - 该脚本挂在要控制的摄像机身上
    /// </summary>
   
    [SerializeField] 
    private Transform _lookAt;
    [SerializeField]
    private float _speed = 10f;

    /// <summary>
    /// Orbit radius. It is measured from the target in Start and in the LookAt setter, is changed
    /// afterwards only by zooming, and is kept at no less than 0.01.
    /// </summary>
    private float _distance;
    /// <summary>
    /// Holds yaw in degrees, taken from euler y; _cameraAngleY holds pitch, taken from euler x.
    /// </summary>
    private float _cameraAngleX;
    private float _cameraAngleY;
    /// <summary>
    /// Pointer position of the previous frame, used to turn drags into per-frame pixel offsets.
    /// </summary>
    private Vector3 _mousePosition;

    enum MouseButtonState
    {
        Normal, LeftButtonDown, RightButtonDown
    }

    private MouseButtonState _mouseButtonState;


    /// <summary>
    /// Setting a target turns the camera toward it and takes the current separation as the new
    /// orbit distance. A null target leaves _distance unchanged and makes LateUpdate return early.
    /// </summary>
    public Transform LookAt
    {
        set
        {
            _lookAt = value;
            transform.LookAt(_lookAt);

            if (null != _lookAt)
            {
                _distance = null == _lookAt ? 0 : Vector3.Distance(_lookAt.position, transform.position);
            }
        }
    }

    void Start()
    {
        if (null != _lookAt)
        {
            transform.LookAt(_lookAt);
            _distance = Vector3.Distance(_lookAt.position, transform.position);
        }

        // The running angles start from the camera's current rotation, so the first drag continues
        // from it instead of snapping.
        var euler = transform.eulerAngles;
        _cameraAngleX = euler.y;
        _cameraAngleY = euler.x;

        _mouseButtonState = MouseButtonState.Normal;
        _mousePosition = Input.mousePosition;
    }

    void LateUpdate()
    {
        if (null == _lookAt)
        {
            return;
        }

        // While no button was held last frame, the stored position is refreshed here, so the first
        // frame of a drag gives a zero offset even if the pointer moved in between.
        if (MouseButtonState.Normal == _mouseButtonState)
        {
            _mousePosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            _mouseButtonState = MouseButtonState.LeftButtonDown;
        }
        else if (Input.GetMouseButton(1))
        {
            _mouseButtonState = MouseButtonState.RightButtonDown;
        }
        else
        {
            _mouseButtonState = MouseButtonState.Normal;
        }

        // Modifiers apply only while a button is held. Left Shift or three touches turn any drag
        // into a pan, and two touches drop back to Normal so that a pinch is not also read as a
        // drag.
        if (MouseButtonState.Normal != _mouseButtonState)
        {
            if (Input.GetKey(KeyCode.LeftShift))
            {
                _mouseButtonState = MouseButtonState.RightButtonDown;
            }

            if (Input.touchCount == 3)
            {
                _mouseButtonState = MouseButtonState.RightButtonDown;
            }
            else if (Input.touchCount == 2)
            {
                _mouseButtonState = MouseButtonState.Normal;
            }
        }


        
        switch (_mouseButtonState)
        {
            case MouseButtonState.Normal:
                break;
            case MouseButtonState.LeftButtonDown:
        
                //  鼠标拖动时。摄像机转向 目标对象
                Vector3 offsetLB = Input.mousePosition - _mousePosition;
                // Screen width maps to 180 degrees on both axes. For example, a 192 px move on a
                // 1920 px wide screen turns the camera by 18 degrees.
                _cameraAngleX += offsetLB.x * 180 / Screen.width;
                _cameraAngleY -= offsetLB.y * 180 / Screen.width;
                //由于 euler angles 的范围是0-360度，所以在实际开发中，进行数学运算时不可避免地要对 euler angles 进行处理， 
                //但是 如果想随时获得某个角度的绝对值的话，就不能用 %360 来处理，因为对负数的求余结果还是负数。       

                if (180 < _cameraAngleX)
                {
                    _cameraAngleX -= 360;
                }
                else if (_cameraAngleX < -180)
                {
                    _cameraAngleX += 360;
                }

                if (180 < _cameraAngleY)
                {
                    _cameraAngleY -= 360;
                }
                else if (_cameraAngleY < -180)
                {
                    _cameraAngleY += 360;
                }

                transform.rotation = Quaternion.Euler(_cameraAngleY, _cameraAngleX, 0);
                break;
            case MouseButtonState.RightButtonDown:
              
                Vector3 offsetRB = Input.mousePosition - _mousePosition;
                var camera = this.GetComponent<Camera>();
                var fov = camera.fieldOfView;
                // World units per pixel at the target's distance, since the visible height there
                // is 2 * distance * tan(fov/2). For example, distance 10 and fov 60 give about
                // 11.55 units over 1080 px, roughly 0.0107 per pixel. The minus sign moves the
                // target opposite to the drag.
                var anchorScale = -2.0f * _distance * Mathf.Tan(0.5f * fov * Mathf.Deg2Rad) / camera.pixelHeight;
                // The pixel offset is turned into camera space and its y is dropped, so panning
                // moves the target only horizontally.
                var offset = transform.rotation * offsetRB * anchorScale;
                offset.y = 0;
                _lookAt.position += offset;
                break;
        }

		// 缩放鼠标指针
        {
            float offsetScrollWheel = Input.GetAxis("Mouse ScrollWheel");
            if (2 == Input.touchCount)
            {
                // 求出 手指 平移间隔 和 伸展间隔 的比值
                Vector2 lastPosition = Input.touches[0].position - Input.touches[1].position;
                Vector2 nextPosition = lastPosition - (Input.touches[0].deltaPosition - Input.touches[1].deltaPosition);
                float offsetMagnitude = lastPosition.magnitude / nextPosition.magnitude;
                // The ratio is held within 0.5..2, and its natural log then serves as a scroll
                // amount. For example, fingers moving from 200 to 220 px apart give a ratio of 1.1
                // and a log of about 0.095.
                offsetMagnitude = Mathf.Max(0.5f, offsetMagnitude);
                offsetMagnitude = Mathf.Min(2, offsetMagnitude);  
                offsetMagnitude = Mathf.Log(offsetMagnitude);
                offsetScrollWheel = offsetMagnitude;
            }

            if (false == MathUtils.IsEqual(offsetScrollWheel, 0))
            {
                // Dividing by e to the offset scales the distance by the inverse ratio. The 0.095
                // pinch above takes a distance of 10 to about 9.09, zooming in; a negative scroll
                // or a closing pinch increases the distance.
                _distance /= Mathf.Exp(offsetScrollWheel);
                if (_distance < 0.01f)
                {
                    _distance = 0.01f;
                }
            }
        }

		// 沿 Global x 正轴 总是方向不变的向右方移动
        {
            float offset = Input.GetAxis("Horizontal");
            if (false == MathUtils.IsEqual(offset, 0))
            {
                // The camera's right vector with y removed, normalised when it has length, so a
                // full axis value moves the target _speed units per second whatever the camera's
                // pitch.
                Vector3 right = transform.right;
                right.y = 0;
                if (0.0001f < right.sqrMagnitude)
                {
                    right.Normalize();
                }
                right *= _speed * offset * Time.deltaTime;
                _lookAt.position += right;
            }
        }

		// 沿着前方移动
        {
            float offset = Input.GetAxis("Vertical");
            if (false == MathUtils.IsEqual(offset, 0))
            {
                // Right crossed with up gives the horizontal forward direction; for example, right
                // (1,0,0) yields (0,0,1).
                Vector3 forward = Vector3.Cross(transform.right, Vector3.up);
                forward.y = 0;
                if (0.0001f < forward.sqrMagnitude)
                {
                    forward.Normalize();
                }
                forward *= _speed * offset * Time.deltaTime;
                _lookAt.position += forward;
            }
        }

        // Runs after all input has been handled, so this frame's rotation, zoom and target moves
        // are applied together, with the camera _distance back along its local -z from the target.
        transform.position = transform.rotation * new Vector3(0, 0, -_distance) + _lookAt.position;
        // Stored so that next frame's drag offset is measured from here.
        _mousePosition = Input.mousePosition;
    }
}
