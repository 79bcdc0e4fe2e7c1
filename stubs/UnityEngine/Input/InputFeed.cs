// Host API of the engine stand-in (not Unity's): feeds touches, keys and axes to UnityEngine.Input one frame
// at a time and delivers the pointer events of each touch to the UI (UnityEngine.EventSystems).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandIn
{
    public static class InputFeed
    {
        private static readonly Queue<Action> s_Steps = new Queue<Action>();

        public static bool Pending
        {
            get { return s_Steps.Count > 0; }
        }

        public static void Tap(Vector2 position)
        {
            Enqueue(() => Press(0, position, null));
            Enqueue(() => Release(0, null));
        }

        public static void TwoFingerTap(Vector2 first, Vector2 second)
        {
            Enqueue(() =>
            {
                Press(0, first, null);
                Press(1, second, null);
            });
            Enqueue(() =>
            {
                Release(0, null);
                Release(1, null);
            });
        }

        public static void Press(Vector2 position)
        {
            Enqueue(() => Press(0, position, null));
        }

        public static void Move(Vector2 position)
        {
            Enqueue(() => Move(0, position));
        }

        public static void Release()
        {
            Enqueue(() => Release(0, null));
        }

        public static void Key(KeyCode key)
        {
            Enqueue(() =>
            {
                Input.HeldKeys.Add(key);
                Input.DownKeys.Add(key);
            });
            Enqueue(() =>
            {
                Input.HeldKeys.Remove(key);
                Input.UpKeys.Add(key);
            });
        }

        public static void Type(GameObject target, string text)
        {
            Enqueue(() =>
            {
                var field = target == null ? null : target.GetComponent<UnityEngine.UI.InputField>();
                if (field != null)
                {
                    field.text = text;
                }
            });
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.Axes[axisName] = value;
        }

        internal static void Click(GameObject target, Vector2 position)
        {
            Enqueue(() => Press(0, position, target));
            Enqueue(() => Release(0, target));
        }

        private static void Enqueue(Action step)
        {
            s_Steps.Enqueue(step);
        }

        private static int IndexOf(int fingerId)
        {
            return Input.CurrentTouches.FindIndex(t => t.fingerId == fingerId);
        }

        private static void Press(int fingerId, Vector2 position, GameObject target)
        {
            var touch = new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began };
            var index = IndexOf(fingerId);
            if (index >= 0)
            {
                Input.CurrentTouches[index] = touch;
            }
            else
            {
                Input.CurrentTouches.Add(touch);
            }
            if (fingerId == 0)
            {
                Input.MousePosition = position;
                Input.HeldButtons[0] = true;
                Input.DownButtons[0] = true;
            }
            EventDelivery.Press(fingerId, position, target);
        }

        private static void Move(int fingerId, Vector2 position)
        {
            var index = IndexOf(fingerId);
            if (index < 0)
            {
                return;
            }
            var touch = Input.CurrentTouches[index];
            touch.deltaPosition = position - touch.position;
            touch.position = position;
            touch.phase = TouchPhase.Moved;
            Input.CurrentTouches[index] = touch;
            if (fingerId == 0)
            {
                Input.MousePosition = position;
            }
            EventDelivery.Move(fingerId, position);
        }

        private static void Release(int fingerId, GameObject target)
        {
            var index = IndexOf(fingerId);
            if (index < 0)
            {
                return;
            }
            var touch = Input.CurrentTouches[index];
            touch.phase = TouchPhase.Ended;
            Input.CurrentTouches[index] = touch;
            if (fingerId == 0)
            {
                Input.HeldButtons[0] = false;
                Input.UpButtons[0] = true;
            }
            EventDelivery.Release(fingerId, target);
        }

        internal static void OnFrameStarting()
        {
            Input.BeginFrame();
            if (s_Steps.Count > 0)
            {
                s_Steps.Dequeue()();
            }
        }

        internal static void Reset()
        {
            s_Steps.Clear();
            Input.Clear();
            EventDelivery.ResetAll();
        }
    }
}
