/*
 * Serializable parameterless UnityEvent, so listeners can be assigned in the Inspector.
 */
using UnityEngine.Events;

namespace com.bribevex.SDK
{
    [System.Serializable]
    public class TweenEvent : UnityEvent { }
}
