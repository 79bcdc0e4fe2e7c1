/*
 * Defines the payload passed into camera motion states and the base class those states share. The
 * helper's ChangeCameraMotionState calls Enter with the payload, which stores it and runs OnEnter;
 * the helper then calls Tick each LateUpdate and OnExit on stop, and the base OnExit fires the
 * payload's callback when one is set.
 */
using System;
using com.bribevex.SDK.Curvy;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    /// <summary>
    /// 镜头事件基础抽象类
    /// </summary>
    public class ICameraMotionStateEvent
    {
        /// <summary>
        /// 相关事件的摄像机位置
        /// </summary>
        public Transform CameraTransform { get { return ManagerMediator.SceneCamera.transform; } }

        /// <summary>
        /// 动作状态事件执行完成后的回调函数
        /// </summary>
        public Action OnExit { get; set; }

        public int ExcuteCountPerFrame { get { return 0; } }
    }

    /// <summary>
    /// 镜头动作状态抽象类
    /// </summary>
    public abstract class AbsCameraMotionState
    {
        //上下文环境
        protected readonly CameraMonoBehaviourHelper Context;
        /// <summary>
        /// Null when entered without a payload; the base OnExit then does nothing.
        /// </summary>
        protected ICameraMotionStateEvent StateChangeEvent;

        protected AbsCameraMotionState(CameraMonoBehaviourHelper context)
        {
            Context = context;
        }

        public void Enter(ICameraMotionStateEvent changeEvent)
        {
            StateChangeEvent = changeEvent;
            OnEnter();
        }

        public virtual void OnExit()
        {
            if (StateChangeEvent == null || StateChangeEvent.OnExit == null)
            {
                return;
            }

            StateChangeEvent.OnExit();
        }

        protected virtual void OnEnter()
        {

        }

        public abstract void Tick(float deltaTime);
    }
}
