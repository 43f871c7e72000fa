/*
 * A Dictionary that wraps each value in a NotifyDicItem stamped with the time it was stored, and
 * expires old entries with a System.Threading.Timer. Each tick removes every entry older than
 * cacheTheNumberOfSeconds and passes each removed pair to the constructor's callback. When a tick
 * finds the dictionary empty, the timer is stopped, and the next Add restarts it with the
 * constructor's dueTime and period. If isWhetherToSendChanges is set, Add, Remove and Clear also
 * raise ItemsChanged. Shared state is guarded by lock(this).
 */
using DalsaVo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DalsaVo.CustomizeDataStructures
{
    public class NotifyDicWithPeriodOfValidity<TKey, TValue> : Dictionary<TKey, NotifyDicItem<TValue>>
    {
        #region 属性
        /// <summary>
        /// 是否发送发送变化事件
        /// </summary>
        public bool isWhetherToSendChanges { get; set; } = false;
        /// <summary>
        /// 缓存的时间数量，单位秒
        /// 超过该时间将会回调通知
        /// </summary>
        public int cacheTheNumberOfSeconds { get; set; } = 1800;
        #endregion
        #region 定时器相关
        /// <summary>
        /// Milliseconds before the first tick. The default of -1 (Timeout.Infinite), like a period
        /// of -1, leaves the timer disabled, so no sweep ever runs unless real values are given.
        /// </summary>
        protected int dueTime { get; set; } = -1;
        /// <summary>
        /// 定时器时间间隔
        /// </summary>
        protected int period { get; set; } = -1;
        /// <summary>
        /// Given to the Timer, which hands it back to timerCallFun; that method passes it as the
        /// first argument of each expiry callback.
        /// </summary>
        protected object state { get; set; } = null;
        /// <summary>
        /// 定时器类
        /// </summary>
        private Timer timer { get; set; } = null;
        /// <summary>
        /// 定时器是否因字典为空而停止
        /// </summary>
        private bool timerStopped = false;
        #endregion

        #region 构造函数
        /// <summary>
        /// Invoked once for each expired entry, after that entry has been removed.
        /// </summary>
        private Action<object, KeyValuePair<TKey, NotifyDicItem<TValue>>> actionCallback = null;
        public NotifyDicWithPeriodOfValidity(
            Action<object,KeyValuePair<TKey,NotifyDicItem<TValue>>> action,
            int dueTime = -1, int period = -1, object state = null,
            int cacheTheNumberOfSeconds = 1800, bool isWhetherToSendChanges = false)
        {
            #region 初始化通知字典变量
            this.cacheTheNumberOfSeconds = cacheTheNumberOfSeconds;
            this.isWhetherToSendChanges = isWhetherToSendChanges;
            #endregion
            #region 初始化定时器
            // Kept so that resetTimer can restart the timer on the same schedule after it was
            // stopped for emptiness.
            this.dueTime = dueTime;
            this.period = period;
            this.state = state;
            initTimer(action, state, dueTime, period);
            #endregion
        }

        /// <summary>
        /// Each call creates a new item stamped with the current time, including the throwaway
        /// items built for events and for ContainsValue.
        /// </summary>
        protected NotifyDicItem<TValue> packagingValue(TValue value)
        {
            return new NotifyDicItem<TValue>(value);
        }
        #endregion
        /// <summary>
        /// 空的键值对列表
        /// </summary>
        public static List<KeyValuePair<TKey, NotifyDicItem<TValue>>> Empty => new List<KeyValuePair<TKey, NotifyDicItem<TValue>>>();
        #region 定时器方法
        public void initTimer(Action<object,KeyValuePair<TKey,NotifyDicItem<TValue>>> action, object state, int dueTime, int period)
        {
            this.actionCallback = action;
            // Does not update the stored dueTime and period, so resetTimer still uses the values
            // given to the constructor.
            timer = new Timer(new TimerCallback(timerCallFun), state, dueTime, period);
        }
        /// <summary>
        /// Runs on a thread-pool thread. Expired entries are collected under the lock, but they are
        /// removed and reported outside it, and Remove takes the lock itself.
        /// </summary>
        protected void timerCallFun(object obj)
        {
            Console.WriteLine(string.Format("通道在线检查定时器调用：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            if(Count < 1)
            {
                lock (this)
                {
                    // Count is checked again inside the lock, so an Add that ran after the first
                    // check keeps the timer running.
                    if (Count < 1)
                    {
                        // Disables the timer. timerStopped tells Add that it must call resetTimer.
                        timer.Change(-1, -1);
                        timerStopped = true;
                    }
                }
            }
            else
            {
                lock (this)
                {
                    // Enumeration is done under the same lock that Add and Remove hold, because
                    // changing the dictionary during a foreach throws.
                    foreach (var item in this)
                    {
                        if (item.Value.exceedingTheSpecifiedSeconds(cacheTheNumberOfSeconds))
                        {
                            // itemList is a shared scratch list and is emptied at the end of every
                            // sweep.
                            itemList.Add(item);
                        }
                    }
                }

                foreach (var item in itemList)
                {
                    // Goes through the new Remove, so an expiry also raises ItemsChanged when
                    // notifications are enabled.
                    Remove(item.Key);
                    actionCallback?.Invoke(obj, item);
                }
                itemList.Clear();
            }
        }
        private List<KeyValuePair<TKey, NotifyDicItem<TValue>>> itemList = new List<KeyValuePair<TKey, NotifyDicItem<TValue>>>();
        protected void resetTimer()
        {
            // Restores the dueTime and period given to the constructor, so an Add after the timer
            // stopped restarts the countdown to the next sweep.
            timer.Change(dueTime, period);
        }
        #endregion
        #region 对外部分、回调
        /// <summary>
        /// The pair sent out wraps the value in a new NotifyDicItem, so its mTime is the time of
        /// the notification, not the stored timestamp. Operation types other than Add and Remove
        /// raise nothing.
        /// </summary>
        private void whetherToSendChanges(NotifyDicItemOperationType opType, TKey key, TValue value)
        {
            if (isWhetherToSendChanges)
            {
                switch (opType)
                {
                    case NotifyDicItemOperationType.Add:
                        List<KeyValuePair<TKey, NotifyDicItem<TValue>>> lpl_1 = new List<KeyValuePair<TKey, NotifyDicItem<TValue>>>();
                        lpl_1.Add(new KeyValuePair<TKey, NotifyDicItem<TValue>>(key, packagingValue(value)));
                        // Argument order is removed, then added. An add reports an empty removed
                        // list and a one-item added list.
                        OnItemsChanged(Empty, lpl_1);
                        break;
                    case NotifyDicItemOperationType.Remove:
                        List<KeyValuePair<TKey, NotifyDicItem<TValue>>> lpl_2 = new List<KeyValuePair<TKey, NotifyDicItem<TValue>>>();
                        lpl_2.Add(new KeyValuePair<TKey, NotifyDicItem<TValue>>(key, packagingValue(value)));
                        OnItemsChanged(lpl_2, Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces the value and resets its timestamp, which gives the entry another full
        /// cacheTheNumberOfSeconds before it expires. An absent key is not added and the method
        /// returns false. No event is raised.
        /// </summary>
        public bool updateValueByKey(TKey key,TValue value)
        {
            bool isUpdataSurccess = false;
            NotifyDicItem<TValue> tmp = null;
            if (TryGetValue(key, out tmp))
            {
                tmp.updateV(value);
                isUpdataSurccess = true;
            }
            return isUpdataSurccess;
        }
        /// <summary>
        /// 添加缓存
        /// </summary>
        public new void Add(TKey key, TValue value)
        {
            lock (this)
            {
                // A duplicate key is silently ignored, and the first value and its timestamp are
                // kept. Dictionary.Add would throw here.
                if (ContainsKey(key))
                {
                    return;
                }
            }
            // This call resolves to the protected NotifyDicItem overload, which does the base
            // insert under the lock.
            Add(key, packagingValue(value));
            lock (this)
            {
                // Restarts the timer only if a sweep stopped it because the dictionary was empty.
                if (timerStopped)
                {
                    timerStopped = false;
                    resetTimer();
                }
            }
            whetherToSendChanges(NotifyDicItemOperationType.Add, key, value);
        }
        protected new void Add(TKey key, NotifyDicItem<TValue> value)
        {
            lock (this)
            {
                base.Add(key, value);
            }
        }
        public new bool ContainsValue(TValue value)
        {
            // Equals is called on the given value, so for reference types it must be non-null. The
            // scan is linear and takes no lock.
            return ContainsValue(packagingValue(value));
        }
        protected new bool ContainsValue(NotifyDicItem<TValue> value)
        {
            foreach (var item in Values)
            {
                if (value.v.Equals(item.v))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 删除该缓存点
        /// </summary>
        public new bool Remove(TKey key)
        {
            // A missing key returns false and raises no event.
            if (!ContainsKey(key)) return false;

            // Read before removal, so the notification can carry the removed value.
            var veVal = this[key];
            bool isRemoveSuccess = false;
            lock (this)
            {
                isRemoveSuccess = base.Remove(key);
            }
            whetherToSendChanges(NotifyDicItemOperationType.Remove, key, veVal.v);
            return isRemoveSuccess;
        }
        /// <summary>
        /// 清空缓存
        /// </summary>
        public new void Clear()
        {
            // The timer is left running, and the next tick on an empty dictionary stops it.
            if (isWhetherToSendChanges == false)
            {
                base.Clear();
            }
            else
            {
                // The snapshot is taken before clearing, so the event lists every removed pair
                // with its stored timestamp.
                var pl = this.ToArray();
                base.Clear();
                OnItemsChanged(pl.ToList(), Empty);
            }
        }
        /// <summary>
        /// Unwraps the stored item. For a missing key, value is default(TValue) and the method
        /// returns false.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            NotifyDicItem<TValue> tmp = null;
            bool isEx = TryGetValue(key, out tmp);
            if (tmp != null)
            {
                value = tmp.v;
            }
            else
            {
                value = default(TValue);
            }
            return isEx;
        }

        protected new bool TryGetValue(TKey key, out NotifyDicItem<TValue> value)
        {
            return base.TryGetValue(key, out value);
        }

        public event ListItemsChangedEventHandler<KeyValuePair<TKey, NotifyDicItem<TValue>>> ItemsChanged;
        protected void OnItemsChanged(IList<KeyValuePair<TKey, NotifyDicItem<TValue>>> removedItems, IList<KeyValuePair<TKey, NotifyDicItem<TValue>>> addedItems)
        {
            ItemsChanged?.Invoke(this, new ItemsChangedEventArgs<KeyValuePair<TKey, NotifyDicItem<TValue>>>(removedItems, addedItems));
        }
        #endregion
    }
    #region 运行时返回信息
    /// <summary>
    /// 通知字典的值项
    /// </summary>
    /// <typeparam name="V">值的类型</typeparam>
    public class NotifyDicItem<V>
    {
        /// <summary>
        /// The creation time becomes the starting point for expiry.
        /// </summary>
        public NotifyDicItem(V v)
        {
            this.v = v;
            mTime = TimeUtils.GetUnixTime(DateTime.Now);
        }
        /// <summary>
        /// 创建或最后更新的时间
        /// </summary>
        public long mTime { get; set; }
        /// <summary>
        /// 保存的值对象
        /// </summary>
        public V v { get; set; }
        /// <summary>
        /// 超过指定时间
        /// </summary>
        /// <param name="seconds">指定的时间秒</param>
        public bool exceedingTheSpecifiedSeconds(int seconds)
        {
            // With the default of 1800, an item expires once GetUnixTime(now) passes mTime +
            // 1,800,000.
            return TimeUtils.GetUnixTime(DateTime.Now) > (mTime + seconds * 1000) ? true : false;
        }
        public string elmCreateTimeStr()
        {
            return TimeUtils.GetDateTimeStringFromUnix(mTime.ToString());
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        public void updateV(V v)
        {
            // Resetting mTime here is what lets updateValueByKey extend an entry's life.
            this.v = v;
            this.mTime = TimeUtils.GetUnixTime(DateTime.Now);
        }
    }
    #endregion
}
