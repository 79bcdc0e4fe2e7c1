/*
 * Runs delayed, conditional, looping and per-frame actions by creating a TaskQueue through the
 * inherited ObjectManager, giving it one task and starting it at once. Each queue gets a fresh
 * GUID. When a group name is given, the GUID is also recorded under that name so StopGroup can
 * destroy every queue of the group together. The DestroyObjectReally override removes a destroyed
 * queue's group entry, which keeps the group map matched to live queues. The delay overloads run
 * their callbacks synchronously, without creating a queue, when the time is zero or less or the
 * condition already holds. Loops reschedule themselves from their end callback.
 */
using System;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    public class TaskQueueManager : ObjectManager<TaskQueue>
    {
        /// <summary>
        /// Maps a group name to the GUIDs of queues created under it. Only non-empty names are
        /// recorded.
        /// </summary>
        private readonly MultiDictionary<string,ulong> _groupDictionary = new MultiDictionary<string,ulong>(true);

        public TaskQueueManager() { }

        public void DelayActionAfterFrames(Action end,string groupName = null)
        {
            // A fixed 0.02-second delay rather than a frame count, about one frame at 50 fps.
            DelayAction(end,0.02f,groupName);
        }
        
       
        
        /// <summary>
        /// 延时若干秒后执行action
        /// </summary>
        public void DelayAction(Action end, float delayTimeInSeconds,string groupName = null)
        {
            // A zero or negative delay runs end at once on the caller's stack. No queue is
            // created, so StopGroup cannot cancel it.
            if (delayTimeInSeconds <= 0)
            {
                if (null != end)
                {
                    end.Invoke();
                }
                return;
            }
            Create(groupName).AddTaskQueue(new TaskQueue.Task(null,null,end,delayTimeInSeconds)).Start();
        }

        /// <summary>
        /// 当达成条件时执行action
        /// </summary>
        public void DelayAction(Action end, Func<bool> isEnd,string groupName = null)
        {
            // isEnd is evaluated once right away, so it must not be null. If it already returns
            // true, end runs synchronously.
            if (isEnd())
            {
                if (null != end)
                {
                    end.Invoke();
                }
                return;
            }
            Create(groupName).AddTaskQueue(new TaskQueue.Task(null,null,end,isEnd)).Start();
        }

        /// <summary>
        /// 延时若干秒后执行action
        /// </summary>
        public  void DelayAction(Action start,Action end, float delayTimeInSeconds,string groupName = null)
        {
            // Both callbacks run at once, start before end.
            if (delayTimeInSeconds <= 0)
            {
                if (null != start)
                {
                    start.Invoke();
                }
                if (null != end)
                {
                    end.Invoke();
                }
                return;
            }
      
            Create(groupName).AddTaskQueue(new TaskQueue.Task(start,null,end,delayTimeInSeconds)).Start();
        }

        /// <summary>
        /// 当达成条件时执行action
        /// </summary>
        public  TaskQueue DelayAction(Action start,Action end, Func<bool> isEnd,string groupName = null)
        {
            if (isEnd())
            {
                if (null != start)
                {
                    start.Invoke();
                }
                if (null != end)
                {
                    end.Invoke();
                }
                // Null means the callbacks have already run, so callers must check before using
                // the result.
                return null;
            }
            
            var taskQueue = Create(groupName).AddTaskQueue(new TaskQueue.Task(start,null,end, isEnd));
            taskQueue.Start();
            // The started queue is returned so the caller can keep a handle to it.
            return taskQueue;
        }
        
        
        /// <summary>
        /// 循环执行某aciton
        /// </summary>
        /// <param name="doActionFirst">是否先执行一次</param>
        public  void LoopAction(Action action, float totalTimeInSeconds, bool doActionFirst = true,string groupName = null)
        {
            // A non-positive period is logged and rejected, and the action does not run even once.
            if (totalTimeInSeconds <= 0)
            {
                LogManager.LogError("循环时间不能小于等于0");
                return;
            }

            if (doActionFirst)
            {
                action();
            }

            // Each cycle creates a new queue with a new GUID. Its end runs the action and then
            // calls LoopAction again with doActionFirst false to schedule the next cycle.
            // StopGroup cannot stop a loop started without a group name.
            var taskQueue = Create(groupName);
             taskQueue.AddTaskQueue(
                    start: null,
                    tick: null,
                    end: () =>
                    {
                        action();
                        // 递归执行
                        LoopAction(action, totalTimeInSeconds, false,groupName);
                    },
                    isEnd: null,
                    totalTimeInSeconds: totalTimeInSeconds)
                .Start();
        }
        
        
        /// <summary>
        /// 循环执行某aciton
        /// </summary>
        /// <param name="doActionFirst">是否先执行一次</param>
        /// <param name="times">执行次数，-1为循环执行</param>
        public  void LoopAction(Action action, Func<float> getTotalTimeInSeconds, bool doActionFirst = true,string groupName = null,int times= -1)
        {
            // times counts total runs, and -1 means unlimited. With times 3 and doActionFirst
            // true: the first run leaves 2, the next cycle leaves 1, and the third leaves 0 and
            // stops the group, giving three runs. With times 1 the action runs once and no queue
            // is created.
            if (doActionFirst)
            {
                if (null != action)
                {
                    action();
                }

                if (times != -1)
                {
                    times -= 1;
                    if (times <= 0)
                    {
                        // StopGroup ignores a null group; the return is what ends the loop in that
                        // case.
                        StopGroup(groupName);
                        return;
                    }
                }
            }

            // The period is read from getTotalTimeInSeconds when each cycle's queue is built, so
            // it can change between runs.
            var taskQueue = Create(groupName);
             taskQueue.AddTaskQueue(
                    start: null,
                    tick: null,
                    end: () =>
                    {
                       if (null != action)
                       {
                           action();
                       }

                       if (times != -1)
                       {
                           times -= 1;
                           if (times <= 0)
                           {
                               StopGroup(groupName);
                               // Returning here skips the recursive call, so no further cycle is
                               // scheduled.
                               return;
                           }
                       }
                        // 递归执行
                        LoopAction(action, getTotalTimeInSeconds, false,groupName,times);
                    },
                    isEnd: null,
                    totalTimeInSeconds: getTotalTimeInSeconds())
                .Start();
        }
        
        /// <summary>
        /// 循环执行action某时间，每帧都执行tick参数action，时间到执行end结束action，帧tick返回当前时间
        /// </summary>
        public  void TickAction(Action<float> tick,Action end,float totalTimeInSeconds,string groupName = null)
        {
            // Unlike DelayAction, there is no shortcut for a zero time; a queue is always created
            // and started.
            var taskQueue = Create(groupName);
            taskQueue.AddTaskQueue(
                    start: null,
                    tick: tick,
                    end: end,
                    isEnd: null,
                    totalTimeInSeconds:totalTimeInSeconds)
                .Start();
        }
        
        /// <summary>
        /// 循环执行action某时间，每帧都执行tick参数action，时间到执行end结束action，帧tick返回当前时间
        /// </summary>
        public  void TickAction(Action<float> tick,Action end,Func<bool> isEnd,string groupName = null)
        {
            var taskQueue = Create(groupName);
            taskQueue.AddTaskQueue(
                    start: null,
                    tick: tick,
                    end: end,
                    isEnd: isEnd,
                    totalTimeInSeconds:0f)
                .Start();
        }
        /// <summary>
        /// Each call creates a new queue with its own GUID.
        /// </summary>
        public TaskQueue Create(string groupName = null)
        {
            var guid = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.TaskQueue);
            return Create(guid,groupName);
        }
        public void StopGroup(string groupName)
        {
            // A null, empty or unknown group does nothing.
            if (string.IsNullOrEmpty(groupName) || !_groupDictionary.ContainsKey(groupName))
            {
                return;
            }
            // The GUIDs are copied to an array first because DestroyObjectReally removes entries
            // from this same group as queues are destroyed.
            var toDestroyCollection = _groupDictionary[groupName].ToArray();
            if (null == toDestroyCollection)
            {
                return;
            }
            for (int i = toDestroyCollection.Length - 1; i >= 0; i--)
            {
                DestroyObject(toDestroyCollection[i]);
            }
            // Drops the key together with any GUIDs still listed under it.
            _groupDictionary.Remove(groupName);
        }

        protected override void DestroyObjectReally(TaskQueue obj)
        {
            // The entry is removed only if this GUID is still recorded under its group.
            if (!string.IsNullOrEmpty(obj.GroupName) && _groupDictionary.Contains(obj.GroupName, obj.Guid))
            {
                _groupDictionary.Remove(obj.GroupName,obj.Guid);
            }
            base.DestroyObjectReally(obj);
        }
        
        public override void Destroy()
        {
            // The group map is cleared before the base teardown of the queues.
            _groupDictionary.Clear();
            base.Destroy();
        }
        
        /// <summary>
        /// Registers the queue with the base manager before recording it in its group.
        /// </summary>
        private TaskQueue Create(ulong guid, string groupName)
        {
            var object_ = new TaskQueue(guid,groupName);
            Add(object_);
            if (!string.IsNullOrEmpty(groupName))
            {
                _groupDictionary.Add(groupName,object_.Guid);
            }
            return object_;
        }
    }
}
