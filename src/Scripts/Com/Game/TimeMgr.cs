/*
 * Runs code on Unity's main thread. It forwards Update and LateUpdate to subscribers and drives
 * timers whose clocks tick on worker threads. InvokeFunction creates a TimerEvent, whose
 * System.Threading.Timer only counts due calls. MainThreadRepateMethod, started from Awake through
 * InvokeRepeating, then polls every TimerEvent so the callbacks run on the main thread. A finished
 * TimerEvent removes itself through TimeMgr.instance.Remove, which adjusts the shared loop
 * counters in the middle of the pass.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Scripts.Com.Game
{
    /// <summary>
    /// 注意不需要时记得销毁
    /// </summary>
    public class TimeMgr : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last TimeMgr to wake becomes the shared one; TimerEvent relies on
        /// it to remove itself.
        /// </summary>
        public static TimeMgr instance = null;

        public delegate void UpdateEventHandel();

        public event UpdateEventHandel UpdateEvent;

        public delegate void LateUpdateEventHandel();

        public event LateUpdateEventHandel LateUpdateEvent;

        private float intervalTime = 0.01f;

        private List<TimerEvent> myTimerEventList = new List<TimerEvent>();

        private bool isPause;

        /// <summary>
        /// count and index are fields so that Remove, called from a callback, can shift the loop
        /// running in MainThreadRepateMethod.
        /// </summary>
        static int count;
        int index;

        void Awake()
        {
            instance = this;
            InvokeRepeating("MainThreadRepateMethod", 0, intervalTime);
        }

        public void Update()
        {
            if (UpdateEvent != null)
            {
                UpdateEvent();
            }
        }

        public void LateUpdate()
        {
            if (LateUpdateEvent != null)
            {
                LateUpdateEvent();
            }
        }

        /// <summary>
        /// 定时器
        /// </summary>
        /// <param name="maxTimes">执行的次数，超过这个次数将不再执行</param>
        /// <param name="deltaTime">在这个时间之后开始执行</param>
        /// <param name="interval">之后每隔这个时间执行一次</param>
        /// <param name="callBack">回调函数</param>
        public TimerEvent InvokeFunction(int maxTimes, int deltaTime, int interval, UIComman.VoidDelegate callBack)
        {

            // deltaTime and interval go straight to System.Threading.Timer, so both are
            // milliseconds, and an interval of 0 fires once. For example, (3, 1000, 500, f) calls
            // f at about 1.0 s, 1.5 s and 2.0 s and then removes itself.
            TimerEvent timeEvent = new TimerEvent(maxTimes, deltaTime, interval, callBack);
            myTimerEventList.Add(timeEvent);
            return timeEvent;
        }

        public TimerEvent InvokeFunction(UIComman.VoidDelegate callBack)
        {
            // A due time of 0 and a period of 0 make the worker timer fire once, so the callback
            // runs on the next poll.
            TimerEvent timeEvent = new TimerEvent(1, 0, 0, callBack);
            myTimerEventList.Add(timeEvent);
            return timeEvent;
        }

        void MainThreadRepateMethod()
        {
            if (isPause)
            {
                return;
            }

            // count is read once per pass, so timers added by callbacks wait for the next poll.
            count = myTimerEventList.Count;
            index = 0;

            while (index < count)
            {
                myTimerEventList[index].MainThreadCall();
                index++;
            }
        }

        /// <summary>
        /// 暂停所有计时器
        /// </summary>
        public void Pause()
        {
            // Worker timers keep counting while paused; their calls pile up in calledTimes and all
            // run on the first poll after CanclePause.
            isPause = true;
        }

        /// <summary>
        /// 取消暂停
        /// </summary>
        public void CanclePause()
        {
            isPause = false;
        }

        /// <summary>
        /// Disposes every worker timer and then drops the list, so a later InvokeFunction or Remove
        /// on this instance throws.
        /// </summary>
        void OnDestroy()
        {
            foreach (TimerEvent itm in myTimerEventList)
            {
                itm.Dispose();
            }
            myTimerEventList = null;
        }

        public void Remove(TimerEvent timerEvent)
        {
            //计数
            myTimerEventList.Remove(timerEvent);
            // Example: in [A, B, C], A removes itself at index 0, so count becomes 2 and index -1.
            // The loop's index++ brings index back to 0, which is now B, so nothing is skipped.
            count--;
            index--;
        }

        //计算游戏进度
        /// <summary>
        /// 计算经过半小时的倍数
        /// </summary>
        /// <returns>过去了半小时的倍数整数</returns>
        public static int PassHalfAnHour(long lastGetTicks)
        {
            // DateTime ticks are 100 ns, so 10,000,000 make one second. Local time is used and
            // only whole half hours count: 3,700 seconds gives 3700 / 1800 = 2.
            long t = DateTime.Now.Ticks - lastGetTicks;

            long second = t / TimeSpan.TicksPerSecond;
            //经过了多少个二分之一个小时
            return (int)(second / 1800L);
        }

        public static long TicksToSecond(long ticks)
        {
            return ticks / TimeSpan.TicksPerSecond;
        }

        public static long SecondToTicks(long second)
        {
            return second * TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// 转化为时分秒表示形式
        /// </summary>
        public static string SencondToStandard(int seconds)
        {
            // Prints from the first non-zero unit; that unit has no padding and later units get
            // two digits. 3725 gives 1, 2, 5 and "1:02:05"; 125 gives "2:05"; 3600 gives
            // "1:00:00"; 0 gives an empty string.
            int[] numbers = new int[3];
            numbers[0] = seconds / 3600;
            numbers[1] = (seconds - (numbers[0] * 3600)) / 60;
            numbers[2] = (seconds % 60);

            string s = string.Empty;
            bool beginAdd = false;

            for (int i = 0; i < 3; i++)
            {
                //不管分秒没有为0的情况
                if (!beginAdd)
                {
                    if (numbers[i] != 0)
                    {
                        beginAdd = true;
                        s += numbers[i].ToString();
                    }
                }
                else
                {
                    if (numbers[i] > 9)
                    {
                        s += ":" + numbers[i].ToString();
                    }
                    else
                    {
                        s += ":0" + numbers[i].ToString();
                    }
                }
            }

            return s;
        }
    }

    /// <summary>
    /// Links a worker-thread timer to the main thread: the timer only records that calls are due,
    /// and TimeMgr's polling runs them.
    /// </summary>
    public class TimerEvent : IDisposable
    {
        private UIComman.VoidDelegate callBack;
        private Timer currentTimer;
        /// <summary>
        /// Counts the calls the timer may still record; it reaches 0 on the last one and is set to
        /// -1 once cleanup has run.
        /// </summary>
        private int remainTimes;
        private bool called;
        /// <summary>
        /// Calls recorded but not yet run, so several ticks between two polls run one after
        /// another.
        /// </summary>
        private int calledTimes;

        public TimerEvent(int maxTimes, int deltaTime, int interval, UIComman.VoidDelegate callBack)
        {
            remainTimes = maxTimes;
            this.callBack = callBack;
            currentTimer = new Timer(TimerCallBack, null, deltaTime, interval);
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it only updates counters and touches no Unity object.
        /// </summary>
        void TimerCallBack(System.Object sender)
        { 
            // Once remainTimes reaches 0, later ticks are ignored, though the timer keeps firing
            // until disposed.
            lock (this)
            if (remainTimes > 0)
            {
                called = true;
                remainTimes--;
                calledTimes++;
            }
        }

        //只在主线程中执行，保证对Unity的访问
        public void MainThreadCall()
        {
            // A worker tick waits for this pass, so no call is counted between the loop and the
            // last-call check below.
            lock (this)
            if (called)
            {
                called = !called;
                //这里的回调可以对UNITY进行操作    
                if (callBack != null)
                {
                    // Example: with a 5 ms interval and about 20 ms between polls, around four
                    // calls are pending and all run here in one go.
                    while (calledTimes > 0)
                    {
                        callBack();
                        calledTimes--;
                    }
                }

                // 0 means the last allowed call has just run. Setting it to -1 stops this cleanup
                // from running twice, and then the event leaves TimeMgr's list and stops its
                // timer.
                if (remainTimes == 0)
                {
                    remainTimes--;
                    TimeMgr.instance.Remove(this);
                    Dispose();
                }
            }
        }

        /// <summary>
        /// Stops the worker timer and drops the callback; a later MainThreadCall may still clear
        /// called but runs nothing.
        /// </summary>
        public void Dispose()
        {
            currentTimer.Dispose();
            callBack = null;
        }
    }
}
