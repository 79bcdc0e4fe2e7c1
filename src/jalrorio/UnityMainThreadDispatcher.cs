using System;
using System.Collections.Generic;

namespace jalrorio
{
    /// <summary>
    /// Runs actions queued from any thread on the main thread, in queue order, in the next Update.
    /// </summary>
    public class UnityMainThreadDispatcher : SingletonMonoBehaviour<UnityMainThreadDispatcher>
    {
        private readonly Queue<Action> executionQueue = new Queue<Action>();

        public void Enqueue(Action action)
        {
            lock (executionQueue)
            {
                executionQueue.Enqueue(action);
            }
        }

        private void Update()
        {
            int count;
            lock (executionQueue)
            {
                count = executionQueue.Count;
            }
            for (int i = 0; i < count; i++)
            {
                Action action;
                lock (executionQueue)
                {
                    action = executionQueue.Dequeue();
                }
                action();
            }
        }
    }
}
