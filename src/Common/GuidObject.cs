/*
 * Abstract base for objects identified by a ulong GUID that is fixed at construction. It gives
 * subclasses empty virtual Tick, FixedTick and Destroy hooks, and an IsNeedDestroy flag that
 * starts false.
 */
using UnityEngine.Events;

namespace com.bribevex.Common
{
    /// <summary>
    /// 拥有GUID的对象
    /// </summary>
    public abstract class GuidObject : IObject
    {

        #region ctors
        protected GuidObject(ulong guid)
        {
            Guid = guid;
            IsNeedDestroy = false;
        }

        #endregion

        #region functions

        public virtual void Tick(float deltaTimeInSecond)
        {

        }

        public virtual void FixedTick(float deltaTimeInSecond)
        {

        }

        public virtual void Destroy()
        {

        }

        public override string ToString()
        {
            // Prints the raw GUID as a decimal number.
            return Guid.ToString();
        }

        #endregion

        #region properties

        public ulong Guid { get; private set; }

        public bool IsNeedDestroy { get; set; }

        #endregion

        /// <summary>
        /// A UnityEvent subclass whose listeners take no arguments.
        /// </summary>
        public class GuidObjectEvent : UnityEvent
        {

        }
    }
}
