/*
 * Runs queued items one per System.Timers.Timer tick, on a timer that stays off until start is
 * called. Each Elapsed event dequeues at most one item and passes it to TaskHandler, setting
 * isProcessing under lockObj around the call. Interval and AutoReset can change after
 * construction. With AutoReset false, a started timer fires once and must be started again.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;

namespace DalsaVo.Timing
{
    public class TimingTask<T>:IDisposable
    {
        private System.Timers.Timer Timers_Timer = null;
        public ConcurrentQueue<T> TaskQueue = null;
        public Action<T> TaskHandler = null;
        public volatile bool isProcessing = false;
        public object lockObj = new object();
        
        public TimingTask()
        {
            // Without an interval, the timer keeps its 100 ms default and repeats, since AutoReset
            // starts as true.
            Timers_Timer = new System.Timers.Timer();
            Timers_Timer.Elapsed += new System.Timers.ElapsedEventHandler(elapsedHandlerEvent);
            TaskQueue = new ConcurrentQueue<T>();
        }

        /// <summary>
        /// 创建一个每 x ms执行一次的定时器
        /// </summary>
        /// <param name="timeInterval"></param>
        public TimingTask(int timeInterval)
        {
            Timers_Timer = new System.Timers.Timer();
            Timers_Timer.Interval = timeInterval;
            Timers_Timer.Elapsed += new System.Timers.ElapsedEventHandler(elapsedHandlerEvent);
            TaskQueue = new ConcurrentQueue<T>();
        }

        /// <summary>
        /// 创建一个每 x ms执行一次的定时器(支持是否自动重置时间，否：则只执行一次)
        /// </summary>
        /// <param name="timeInterval">定时器执行的间隔，ms</param>
        /// <param name="autoReset">是否定时循环执行</param>
        public TimingTask(int timeInterval, bool autoReset)
        {
            Timers_Timer = new System.Timers.Timer();
            Timers_Timer.Interval = timeInterval;
            // False makes the timer fire once per start call.
            Timers_Timer.AutoReset = autoReset;
            Timers_Timer.Elapsed += new System.Timers.ElapsedEventHandler(elapsedHandlerEvent);
            TaskQueue = new ConcurrentQueue<T>();
        }

        /// <summary>
        /// 是否定时循环执行
        /// </summary>
        /// <param name="autoReset"></param>
        public void setAutoReset(bool autoReset)
        {
            Timers_Timer.AutoReset = autoReset;
        }

        /// <summary>
        /// 定时循环执行的时间间隔
        /// </summary>
        /// <param name="timeInterval"></param>
        public void setInterval(int timeInterval)
        {
            // Setting this on a running timer restarts its countdown from the new value.
            Timers_Timer.Interval = timeInterval;
        }

        /// <summary>
        /// 启动定时器，开始执行异步任务
        /// </summary>
        public void start()
        {
            Timers_Timer.Start();
        }
        
        /// <summary>
        /// 停止定时器，停止执行异步任务
        /// </summary>
        public void stop()
        {
            // The flag is cleared before stopping, so it reads false even if a handler is still
            // running.
            setProcessSate(false);
            Timers_Timer.Stop();
        }

        /// <summary>
        /// 定时器执行异步任务
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private void elapsedHandlerEvent(object obj, System.Timers.ElapsedEventArgs e)
        {
            T tmpTask;
            // An empty queue or a missing handler makes the tick do nothing, and the timer keeps
            // running.
            if (TaskHandler != null && !TaskQueue.IsEmpty && TaskQueue.TryDequeue(out tmpTask))
            {
                setProcessSate(true);
                // This runs on a thread-pool thread. A handler slower than the interval can
                // overlap the next tick, since Elapsed does not wait for it.
                TaskHandler(tmpTask);
                setProcessSate(false);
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

        /// <summary>
        /// 资源释放
        /// </summary>
        public void Dispose()
        {
            // Follows the same order as stop, then releases the timer's resources.
            setProcessSate(false);
            Timers_Timer.Stop();
            Timers_Timer.Dispose();
        }
    }
}
