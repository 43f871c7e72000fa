/*
 * Runs queued items one at a time off a System.Threading.Timer. Each tick dequeues at most one
 * item and calls TaskHandler with it and a callback that reschedules the timer. A handler keeps
 * the queue moving by calling that callback. triggerOneHandler starts a tick at once when no
 * handler is marked in progress. isProcessing is set under lockObj around each call.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace DalsaVo.Timing
{
    public  class TimingSerializeTask<T> : IDisposable
    {
        private Timer timer = null;
        public volatile Task<bool> task = null;
        public ConcurrentQueue<T> TaskQueue = null;
        public Action<T, Action<int,int>> TaskHandler = null;
        protected Action<int,int> continueHandlerAction = null;
        public volatile bool isProcessing = false;
        public object lockObj = new object();

        public TimingSerializeTask()
        {
            // The timer is created stopped, so nothing runs until triggerOneHandler is called.
            timer = new Timer(taskProcessing, null, Timeout.Infinite, Timeout.Infinite);
            // Handlers reach the timer only through this delegate. Because it is an
            // Action<int,int>, the default period is lost and both values must be passed; for
            // example, (5000, -1) fires once after 5 s.
            continueHandlerAction += continueHandler;
            TaskQueue = new ConcurrentQueue<T>();
        }
        
        public TimingSerializeTask(int dueTime)
        {
            // The timer fires once after dueTime, then waits for a reschedule or a trigger.
            timer = new Timer(taskProcessing, null, dueTime, Timeout.Infinite);
            continueHandlerAction += continueHandler;
            TaskQueue = new ConcurrentQueue<T>();
        }

        /// <param name="dueTime">首次延迟时间</param>
        /// <param name="period">相当于设置定时器的周期</param>
        public TimingSerializeTask(int dueTime, int period)
        {
            timer = new Timer(taskProcessing, null, dueTime, period);
            continueHandlerAction += continueHandler;
            TaskQueue = new ConcurrentQueue<T>();
        }
        
        /// <summary>
        /// 定时器执行的异步任务
        /// </summary>
        /// <param name="state"></param>
        public virtual void taskProcessing(object state)
        {
            Logger.Debug(string.Format("定时器开始执行定时任务，当前任务总数：{0}", TaskQueue.Count));
            T tmpTask;
            // Only one item is taken per tick; the rest wait for later ticks.
            if (TaskHandler != null && !TaskQueue.IsEmpty && TaskQueue.TryDequeue(out tmpTask))
            {
                setProcessSate(true);
                TaskHandler(tmpTask, continueHandlerAction);
                setProcessSate(false);
            }
        }

        private void continueHandler(int dueTime,int period= -1)
        {
            timer?.Change(dueTime, period);
        }

        public void triggerOneHandler()
        {
            if(isProcessing != true)
            {
                lock(this)
                {
                    if(isProcessing != true)
                    {
                        timer?.Change(0, Timeout.Infinite);
                        // Holding the lock for 100 ms makes concurrent callers wait, giving the
                        // callback time to set isProcessing before they recheck it.
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// 设置进程状态
        /// </summary>
        /// <param name="state"></param>
        private void setProcessSate(bool state)
        {
            lock (lockObj)
            {
                isProcessing = state;
            }
        }

        public void Dispose()
        {
            timer?.Dispose();
        }
    }
}
