/*
 * Runs queued tasks one at a time from a per-frame Tick, always working on the task at the front
 * of _actions, and reports an overall progress fraction. Start begins the front task. Each Tick
 * then advances ProcessedPercent and ticks the current task; once that task reports done, the
 * queue ends it, removes it and starts the next. When no tasks remain and progress has reached 1,
 * the queue marks itself for destruction and calls EndSignal once. Each Task keeps a
 * back-reference to its queue and skips its callbacks once the queue is marked.
 */
using System;

namespace com.bribevex.Common
{
    public class TaskQueue : GuidObject
    {
        private const int ProcessingActionIndex = 0; //刚刚处理完的Action下标
        private const float MinProcessTimeInSeconds = 0.5f; //最小的总执行时间

        private const float MaxProcessSpeedInSeconds = 4f; //最大的
        private const float MinProcessSpeedInSeconds = 0.8f;
        private const float ProcessSpeedGrowthInSeconds = 0.4f;

        public Action EndSignal;
        private bool _isStarting = false;

        private readonly System.Collections.Generic.List<Task> _actions = new System.Collections.Generic.List<Task>();
        private bool _pause = false;
        /// <summary>
        /// Counts every task ever added and is never reduced on removal, so it stays the fixed
        /// denominator for progress.
        /// </summary>
        private int _queueTotalSize = 0;

        public TaskQueue(ulong guid, string groupName = null) : base(guid)
        {
            GroupName = groupName;
        }

        public string GroupName { get; private set; }
        public float TotalTimeInSeconds { get; private set; }
        public float ProcessedPercent { get; private set; }

        private Task _processingTask => _actions.Count > 0 ? _actions[0] : null;

        private float QueueProcessPercent => _queueTotalSize > 0 ? 1 - MathUtils.SafeDivideFloat(_actions.Count, _queueTotalSize) : 1;

        /// <summary>
        /// Progress the queue reaches once the current task finishes: with 4 tasks added and 3
        /// left, it is 1 - 2/4 = 0.5, while QueueProcessPercent is 0.25.
        /// </summary>
        private float QueueProcessPercentEnd =>
            _queueTotalSize > 0 && _actions.Count > 0 ? 1 - (_actions.Count - 1) / (float) _queueTotalSize : 1;

        /// <summary>
        /// Returns this so additions can be chained, or null for a null task; adding does not start
        /// the task.
        /// </summary>
        public TaskQueue AddTaskQueue(Task task)
        {
            if (task == null) return null;
            _actions.Add(task);
            _queueTotalSize++;
            TotalTimeInSeconds += task.TotalTimeInSeconds;
            task.TaskQueue = this;
            return this;
        }

        public TaskQueue AddTaskQueue(Action start, Action<float> tick = null, Action end = null,
            Func<bool> isEnd = null,
            float totalTimeInSeconds = 0)
        {
            // A non-null isEnd makes a predicate-ended task and totalTimeInSeconds is then
            // ignored; otherwise the task ends by elapsed time.
            return AddTaskQueue(isEnd != null
                ? new Task(start, tick, end, isEnd)
                : new Task(start, tick, end, totalTimeInSeconds));
        }

        public TaskQueue AddTaskQueue(Action start, float totalTimeInSeconds)
        {
            return AddTaskQueue(new Task(start, null, null, totalTimeInSeconds));
        }

        public void PauseOrRestart(bool isPause = false)
        {
            _pause = isPause;
        }

        public void Start(Action endAction = null)
        {
            if (IsNeedDestroy) return;
            _isStarting = true;
            // Start runs again after each finished task, reapplying this 0.5 second minimum and
            // lifting ProcessedPercent to the completed fraction.
            TotalTimeInSeconds = Math.Max(TotalTimeInSeconds, MinProcessTimeInSeconds);
            ProcessedPercent = QueueProcessPercent;
            if (endAction != null) EndSignal = endAction;
            if (_processingTask != null) _processingTask.Start();
        }

        public override void Tick(float deltaTimeInSecond)
        {
            try
            {
                // Nothing advances until Start has been called, and pausing freezes both progress
                // and the current task.
                if (!_isStarting || IsNeedDestroy || _pause) return;
                TickPercent(deltaTimeInSecond);
                TickProcess(deltaTimeInSecond);
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }
        }

        private void TickPercent(float deltaTimeInSecond)
        {
            // Progress grows by a fixed 0.034 per tick whatever deltaTimeInSecond is, so a full 0
            // to 1 takes 30 ticks. It is capped at the point the current task would reach.
            ProcessedPercent += 0.034f;
            if (ProcessedPercent > QueueProcessPercentEnd) ProcessedPercent = QueueProcessPercentEnd;
        }

        private void TickProcess(float deltaTimeInSecond)
        {
            // With an empty queue Start sets progress to 1, so the first Tick ends it; after the
            // last task, progress must climb to 1 before this check passes.
            if (IsEnd()) End(); //检查结束
            if (_processingTask == null) return;
            _processingTask.Tick(deltaTimeInSecond);
            if (_processingTask.IsEnd())
            {
                _processingTask.End();
                if (_actions.Count > 0) _actions.RemoveAt(ProcessingActionIndex); //移除结束的一个
                // Start is called only when another task is left, so the last removal starts
                // nothing.
                if (_processingTask != null) Start(); //自动执行下一个
            }
        }

        public bool IsEnd()
        {
            if (_actions.Count <= 0 && ProcessedPercent >= 1) return true;
            return false;
        }

        private void End()
        {
            // The IsNeedDestroy guard makes EndSignal fire at most once.
            if (IsNeedDestroy) return;
            ProcessedPercent = 1;
            IsNeedDestroy = true;
            if (EndSignal != null) EndSignal();
        }

        public class Task
        {
            private readonly Action _start;
            private readonly Action<float> _tick;
            private readonly Action _end;
            private readonly Func<bool> _isEnd;
            private readonly bool _isUseTime;
            public TaskQueue TaskQueue;
            private float _processedTimeInSeconds;
            private readonly float _totalTimeInSeconds;

            public Task(Action start, Action<float> tick, Action end,
                Func<bool> isEnd)
            {
                _start = start;
                _tick = tick;
                _end = end;
                _isEnd = isEnd;
                _isUseTime = false;

                _processedTimeInSeconds = 0;
                _totalTimeInSeconds = 0;
            }

            public Task(Action start, Action<float> tick, Action end,
                float totalTimeInSeconds)
            {
                _start = start;
                _tick = tick;
                _end = end;
                _isEnd = null;
                _isUseTime = true;

                _processedTimeInSeconds = 0;
                _totalTimeInSeconds = totalTimeInSeconds;
            }

            private Task()
            {
            }

            public float TotalTimeInSeconds => _totalTimeInSeconds;

            public void Start()
            {
                try
                {
                    if (TaskQueue != null && TaskQueue.IsNeedDestroy) return;
                    if (_start == null) return;
                    _start();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            public void Tick(float deltaTimeInSecond)
            {
                try
                {
                    if (TaskQueue != null && TaskQueue.IsNeedDestroy) return;
                    if (_isUseTime) _processedTimeInSeconds += deltaTimeInSecond;
                    if (_tick != null) _tick(deltaTimeInSecond);
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            public void End()
            {
                try
                {
                    if (TaskQueue != null && TaskQueue.IsNeedDestroy) return;
                    if (_end == null) return;
                    _end();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            public bool IsEnd()
            {
                try
                {
                    // Ends only once elapsed time is strictly greater: with a total of 1 and 0.5
                    // per tick, that is the third tick, not the second.
                    if (_isUseTime) return _processedTimeInSeconds > _totalTimeInSeconds;
                    // Without a predicate, a task not based on time never ends.
                    return _isEnd != null && _isEnd();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                    // A predicate that throws is treated as finished, so the queue can move on.
                    return true;
                }
            }
        }
    }
}
