/*
 * Plays the Animation's default clip a set delay after the object is enabled, and rewinds it to
 * its first frame when the object is disabled. The delayed call is made by Invoke using the method
 * name, so renaming PlayAnimation breaks it; OnDisable cancels that call so a disabled object does
 * not start playing later.
 */
namespace com.bribevex.SDK
{
    using UnityEngine;
    using com.bribevex.Common;

    [RequireComponent(typeof(Animation))]
    public class UDFAnimationNormal : MonoBehaviour
    {

        [SerializeField]
        private float _delayTime;
        
        void OnEnable()
        {
            Invoke("PlayAnimation", _delayTime);
        }

        /// <summary>
        /// 失能播放下一帧即可
        /// </summary>
        void OnDisable()
        {
            var anim = GetComponent<Animation>();
            anim.Play(anim.clip.name);
            anim[anim.clip.name].time = 0;
            anim.Sample();
            anim.Stop();
            CancelInvoke("PlayAnimation");
        }

        private void PlayAnimation()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            var comp = GetComponent<Animation>();
            comp.Stop();
            comp.Play(comp.clip.name);
        }

    }
}
