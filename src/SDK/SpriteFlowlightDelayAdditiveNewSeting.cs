/*
 * After _delayTime, scrolls the _FlowlightTex offset of the Image's material from
 * _offsetStartValue to _offsetEndValue over _duraturnTime. It repeats every _duraturnTime +
 * _intervalTime until it has run _count times, or without end when _isLoop is set. Enabling the
 * component starts the sequence and disabling stops it. Awake must find an Image so the material
 * exists before the first tween writes to it.
 */
using com.bribevex.Common;
using com.bribevex.Context;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Moves the flow-light texture offset from start to end in loops, grouped by this.ToString()
    /// plus the instance id so it can be stopped.
    /// </summary>
    public class SpriteFlowlightDelayAdditiveNewSeting : MonoBehaviour
    {
        [SerializeField]
        private MoveDirection _moveDirection;//移动方向
        [SerializeField]
        private bool _isLoop;//是否循环

        [SerializeField]
        private int _count;//播放多少次

        [SerializeField]
        private float _offsetStartValue;//从哪里开始移动，默认0，应为浮点不精确，请勿更改
        [SerializeField]
        private float _offsetEndValue=1;//到哪里结束移动，默认1

        [SerializeField]
        private float _duraturnTime = 1f;//一次流动多长时间

        [SerializeField]
        private float _intervalTime = 1f;//两次流动间隔时间
        [SerializeField]
        private float _delayTime;//启用后延迟多长时间开始

        private Image _image;//获取材质
        /// <summary>
        /// The material the tween writes to. It is set in Awake from _image.material.
        /// </summary>
        private Material _material;
        public void Awake()
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }
            if (_image == null)
            {
                LogManager.LogError("_image == null:");
                return;
            }

            if (_material == null)
            {
                _material = _image.material;
            }
            MaterialInit();
        }

        public void OnEnable()
        {
            Move();
        }

        /// <summary>
        /// Unity never calls this name by itself; OnDisable stops the loop.
        /// </summary>
        public void OnDisEnable()
        {
            Distory();
        }

        private void OnDisable()
        {
            Distory();
        }

        private void Distory()
        {
            ManagerMediator.TaskQueueManager.StopGroup(this.ToString() + GetInstanceID());
        }

        private void Move()
        {
            // Stops any earlier delay and loop first, so enabling the component again does not
            // stack loops.
            Distory();
            // Captured by the loop closure, so the count carries over between passes and restarts
            // at zero on each Move.
            int count = 0;
            //延迟
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                //循环
                ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    count++;
                    // The group is stopped before this pass's tween starts, so the last pass still
                    // plays. With _count 3 there are three passes; _count 0 or 1 both give one
                    // pass.
                    if (_isLoop == false && count >= _count)
                        ManagerMediator.TaskQueueManager.StopGroup(this.ToString() + GetInstanceID());

                    DoValueActing(_offsetStartValue, _offsetEndValue);

                }, () => { return _duraturnTime + _intervalTime; }
                , false, this.ToString() + GetInstanceID());
            }, _delayTime, this.ToString() + GetInstanceID());
        }

        private void DoValueActing(float start,float end)
        {
            // A linear tween from start to end over _duraturnTime that calls SetFlowlightOffset
            // with each value.
            TweenBase.DoValueActing(SetFlowlightOffset, start, end, _duraturnTime, Ease.Linear);
        }

        private void MaterialInit()
        {
        }

        #region 方法
        private void SetFlowlightOffset(float value)
        {
            bool IsHorizontal = _moveDirection == MoveDirection.Horizontal;
            // Horizontal moves x while y stays at 1.0. Any other direction moves y while x stays
            // at 0.
            _material.SetTextureOffset("_FlowlightTex", IsHorizontal
                ? new Vector2(value, 1.0f)
                : new Vector2(0, value));
        }
        #endregion
    }
}
