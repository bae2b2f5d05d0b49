/*
 * Drives auto-repeat taps for keys bound in a parsed key map. parseContinuousClick fills
 * contClickKeyList from the map text, and each key code maps to an "x,y,speed" string.
 * startAndCheckContinuousClick then creates one ContinuousClickThread per held key, and
 * constructing that object already starts its worker thread. The worker loops press and release
 * touch events through the shared GameControlMode, writing a one-point bag into getSendPoints
 * under its finger slot before each sendToMobile call. stopAndCheckContinuousClick and
 * stopSendContinuousClickKey end workers, and each worker sends a final release as it stops. The
 * held-key string on GameControlMode (getOperInput) is appended to on start and stripped on stop.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using EvlaZo.GameHotKey.Model;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Control
{
    public class GameControlContinuousClick
    {
        /// <summary>
        /// Appended to each parsed key code, so "65" in the map becomes the key "65&amp;"; lookups
        /// here only match codes in that form.
        /// </summary>
        public static string SEPARATOR = "&";
        private GameControlMode m_controlMode; // 按键功能对象
        /// <summary>
        /// Keyed by the same "code&amp;" strings as contClickKeyList; a start stops and removes a
        /// key's previous worker before adding a new one.
        /// </summary>
        private ConcurrentDictionary<string, ContinuousClickThread> clickThreads; // 连点 线程集合
        /// <summary>
        /// Values are "x,y,speed" strings built by parseContinuousClick and read back by
        /// ContinuousClickThread.initXYD.
        /// </summary>
        private ConcurrentDictionary<string, string> contClickKeyList; // 连点 按键集合
        /// <summary>
        /// Set to true on each successful start; no code in this class reads it or resets it.
        /// </summary>
        public bool isNeedStopThreads = false;

        public GameControlContinuousClick(GameControlMode controlMode)
        {
            m_controlMode = controlMode;
            clickThreads = new ConcurrentDictionary<string, GameControlContinuousClick.ContinuousClickThread>();
            contClickKeyList = new ConcurrentDictionary<string, string>();
        }

        /** 停止所有的连点 **/
        public void stopSendContinuousClickKey()
        {
            // Each worker gets its stop flag before stopThread interrupts and joins it, so this
            // call blocks until each worker thread has ended and sent its release.
            if (this.getClickThreads() != null && this.getClickThreads().Count > 0)
            {
                foreach (ContinuousClickThread t in this.getClickThreads().Values)
                {
                    if (t != null)
                    {
                        t.setStopThread(true);
                        t.stopThread();
                    }
                }
            }
            // Clearing drops the stopped workers, but contClickKeyList is kept, so later starts
            // still find their points.
            this.getClickThreads().Clear();
        }

        /** 停止所有的线程**/
        public void stopContinuousClickThreads()
        {
            this.stopSendContinuousClickKey();
        }

        /** "开始连点"并检测是否存在连点数据 **/
        public bool startAndCheckContinuousClick(String keyCode)
        {
            // A key already in the held-key string (a repeated key-down) returns false with
            // nothing changed, and so does any key while isVip() is false.
            if (this.getControlMode().getOperInput().Contains(keyCode) ||
                !this.getControlMode().getMainFrame().getWebUserHandler().isVip()) {
					return false;
			}
            // Keys with no parsed point also return false at the end, and the held-key string
            // stays untouched.
            if (this.getContClickKeyList().ContainsKey(keyCode))
            {
                // The key is recorded as held before its worker starts;
                // stopAndCheckContinuousClick strips it again with Replace.
                this.getControlMode().setOperInput(this.getControlMode().getOperInput() + keyCode);

                // 如果存在跟这个按键相关的 ContinuousClick
                if (this.getClickThreads().ContainsKey(keyCode))
                {
                    // A worker left for this key is stopped first with the flag, then an interrupt
                    // and join. That stop also sends its release event and frees its finger
                    // mapping, and only then is the entry removed.
                    ContinuousClickThread t = this.getClickThreads()[keyCode];
                    if (t != null)
                    {
                        t.setStopThread(true);
                        t.stopThread();
                    }
                    Constants.RemoveKeyFromConcurrentDictionary(this.getClickThreads(), keyCode);
                }

            	this.isNeedStopThreads = true;
                // 初始化thread
                if (this.getClickThreads().ContainsKey(keyCode))
                {
                    // Reached only when an entry for the key appeared after the removal above;
                    // that entry is overwritten.
                    this.getClickThreads()[keyCode] = new ContinuousClickThread(keyCode, this.getContClickKeyList()[keyCode], m_controlMode);
                }
                else
                {
                    // Creating the worker starts clicking at once, and it takes its finger slot
                    // from getNewKeyNumber only after the old worker has dropped its mapping. If
                    // parsing the stored point fails, the worker is still stored but has no
                    // thread.
                    Constants.addDataToTable(this.getClickThreads(), keyCode, new ContinuousClickThread(keyCode, this.getContClickKeyList()[keyCode], m_controlMode));
                }
                return true;
            }
            return false;
        }

        /** "停止运行连点" **/
        public bool stopAndCheckContinuousClick(String keyCode)
        {
            // Unlike start, this does not check the held-key string, so it returns true for any
            // key with parsed data while isVip() is true.
            if (this.getContClickKeyList().ContainsKey(keyCode) && this.getControlMode().getMainFrame().getWebUserHandler().isVip())
            {
                // Replace removes every occurrence of the key string from the held-key string.
                this.getControlMode().setOperInput(this.getControlMode().getOperInput().Replace(keyCode, ""));

                // 如果存在跟这个按键相关的 ContinuousClick
                if (this.getClickThreads().ContainsKey(keyCode))
                {
                    // Stopping blocks until the worker thread ends and its final release has been
                    // sent to the phone.
                    ContinuousClickThread t = this.getClickThreads()[keyCode];
                    if (t != null)
                    {
                        t.setStopThread(true);
                        t.stopThread();
                    }
                    Constants.RemoveKeyFromConcurrentDictionary(this.getClickThreads(), keyCode);
                }
                return true;
            }
            return false;
        }

        /** 解析连点数据 **/
        public void parseContinuousClick(object macros)
        {
            // The old key map is cleared first, so null or blank input leaves no keys. Running
            // workers are not touched and keep their own parsed coordinates.
            this.getContClickKeyList().Clear();
            if (macros != null && (macros.ToString()).Trim() != String.Empty)
            {
                // Entries are separated by ';' and fields by ','. Field 0 is the key code, fields 2
                // and 3 the point (the editor writes "code,CENTER,x,y,left,top,w,h,speed") and
                // field 8 the speed.
                String[] macro_info = macros.ToString().Split(';');
                // One try covers the whole loop. An entry whose first field is not an integer
                // throws from int.Parse, the entries after it are not read, and the entries before
                // it stay stored.
                try
                {
                    foreach (string s in macro_info)
                    {
                        String[] macro = s.Split(',');
                        // Entries of exactly eight fields pass this check but are stored only if a
                        // ninth field exists; shorter entries are skipped silently.
                        if (macro.Length > 7)
                        {
                            // int.Parse normalises the code, so "065" and "65" both give "65&".
                            String key_code = (int.Parse(macro[0]) + SEPARATOR);
                            String func_name = macro[2];
                            String desc = macro[3];
                            if (macro.Length > 8)
                            {
                                // Stored value is "x,y,speed", as initXYD reads it.
                                String func_args = macro[8];
                                // A key that appears twice keeps the values of its last entry.
                                if (this.getContClickKeyList().ContainsKey(key_code))
                                {
                                    this.getContClickKeyList()[key_code] = func_name + "," + desc + "," + func_args;
                                }
                                else
                                {
                                    Constants.addDataToTable(this.getContClickKeyList(), key_code, func_name + "," + desc + "," + func_args);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.SystemErr("parse continuous click - parse occur exception. e=" + e.ToString());
                }
            }
        }

        public ConcurrentDictionary<string, ContinuousClickThread> getClickThreads()
        {
            return clickThreads;
        }

        public GameControlMode getControlMode()
        {
            return m_controlMode;
        }

        public ConcurrentDictionary<string, string> getContClickKeyList()
        {
            return contClickKeyList;
        }
        /** 独立线程连点 **/
        public class ContinuousClickThread
        {
            private string keyCode; // 存放相应按键
            private int x; // 连点坐标位置
            private int y; // 连点坐标位置
            private int radX; // 扰动点
            private int radY; // 扰动点
            private int delay; // 响应延迟时间 = 1000 - (传过来的值 * 100)
            private int upDelayDown; // 松开按键的持续时间 = 100 - (传过来的值 * 10)
            private int hand; // 手指的号码
            private bool isStopThread = false; // 判断是否继续连点
            private Thread m_clickThread = null; // 连点线程
            private GameControlMode m_con_Control = null; // 按键功能对象

            /// <summary>
            /// Constructing the object starts its worker: the finger slot comes from
            /// getNewKeyNumber, then initXYD parses the point and speed and calls startThread.
            /// </summary>
            public ContinuousClickThread(string code, string xyd, GameControlMode control)
            {
                keyCode = code;
                this.m_con_Control = control;
                hand = control.getNewKeyNumber(code);
                initXYD(xyd);
            }

            /** 初始化需要连点数据(坐标,所需点击间隔时间) **/
            public void initXYD(string xyd)
            {
                // A null or empty string is logged and no thread is started, so stopThread later
                // only sends the release event.
                if (xyd != null && xyd != String.Empty)
                {
                    try
                    {
                        // Expects at least three comma fields: x, y and a speed. A missing field
                        // or a non-number throws before startThread, and the exception is logged.
                        string[] k_params = xyd.Split(',');
                        // The key map's point, in phone pixels as the taps are.
                        this.x = m_con_Control.switchMobilePointX(int.Parse(k_params[0]));
                        this.y = m_con_Control.switchMobilePointY(int.Parse(k_params[1]));
                        // Example: speed 3 gives delay 1000 - 300 = 700 ms and upDelayDown 100 -
                        // 30 = 70 ms, or roughly one tap every 770 ms. Speed 10 gives 0 and 0,
                        // which skips the first sleep and holds each press for 10 ms.
                        this.delay = 1000 - (int.Parse(k_params[2]) * 100);
                        this.upDelayDown = 100 - (int.Parse(k_params[2]) * 10);
                        // x and y are set before the thread starts, so run never reads unset
                        // coordinates.
                        startThread();
                    }
                    catch (Exception e)
                    {
                        Log.SystemErr("Continuous Click Points - Exception. " + e.ToString());
                    }
                }
                else
                {
                    Log.SystemErr("Continuous Click Points is null");
                }
            }

            /** 开始独立的连点线程 **/
            public void startThread()
            {
                // IsBackground is left false, so a running worker keeps the process alive until it
                // is stopped.
                m_clickThread = new Thread(new ThreadStart(run));
                m_clickThread.Start();
                m_clickThread.Name = "ContinuousClickSendYhread - " + keyCode;
            }

            /** 停止独立的连点线程 **/
            public void stopThread()
            {
                try
                {
                    if (m_clickThread != null)
                    {
                        // Interrupt wakes a worker blocked in Thread.Sleep with
                        // ThreadInterruptedException, which run catches and logs before ending.
                        // Join then waits, so the release below is sent after the last press.
                        m_clickThread.Interrupt();
                        m_clickThread.Join();
                    }
                }
                catch (Exception e)
                {
                    Log.UserErr("Stop the thread error.  " + e.ToString());
                }

                // 停止后 将持续点击的点 设置成弹起状态
                XYPoint pointVo = new XYPoint((int)EventType.END, radX, radY, 50);
                ConcurrentBag<XYPoint> pointList = new ConcurrentBag<XYPoint>();
                pointList.Add(pointVo);

                // The hand's entry in the shared send map is replaced by a one-point bag before
                // sendToMobile, the same pattern run uses for each event.
                if (this.m_con_Control.getSendPoints().ContainsKey(hand))
                {
                    this.m_con_Control.getSendPoints()[hand] = pointList;
                }
                else
                {
                    Constants.addDataToTable(this.m_con_Control.getSendPoints(), hand, pointList);
                }
                this.m_con_Control.sendToMobile(-1, hand, keyCode);
                // After the release is sent, the send-map entry is removed by calling
                // getNewKeyNumber(keyCode) again, and then removeKeyNumMapsByCode drops the key's
                // finger mapping.
                Constants.RemoveKeyFromConcurrentDictionary(this.m_con_Control.getSendPoints(), this.m_con_Control.getNewKeyNumber(keyCode));
                this.m_con_Control.removeKeyNumMapsByCode(keyCode);
            }

            public Boolean IsStopThread()
            {
                return isStopThread;
            }

            public void setStopThread(Boolean isStopThread)
            {
                this.isStopThread = isStopThread;
            }

            /** 连点线程 **/
            public void run()
            {
                // Any exception ends the loop, including the ThreadInterruptedException caused by
                // stopThread, which is the normal way out of a sleep.
                try
                {
                    while (true)
                    {
                        // Checked once per tap, before the delay sleep, so a worker that is awake
                        // leaves at its next pass.
                        if (IsStopThread())
                        {
                            break;
                        }

                        // A zero delay (speed 10) skips this sleep, so taps follow each other
                        // after only the press hold.
                        if (delay != 0)
                        {
                            Thread.Sleep(delay);
                        }

                        // 随机触摸点在当前位置5的半径内
                        radX = x + m_con_Control.getRandom(-5, 5);
                        radY = y + m_con_Control.getRandom(-5, 5);
                        Console.WriteLine("radX= " + radX + ", radY= " + radY);
                        // Each event goes out alone: the hand's bag in getSendPoints is replaced,
                        // not appended to, and sendToMobile is then called with -1 as its first
                        // argument.
                        XYPoint pointVo = new XYPoint((int)EventType.BEGIN, radX, radY, 50); // 按下
                        ConcurrentBag<XYPoint> pointList = new ConcurrentBag<XYPoint>();
                        pointList.Add(pointVo);

                        if (this.m_con_Control.getSendPoints().ContainsKey(hand))
                        {
                            this.m_con_Control.getSendPoints()[hand] = pointList;
                        }
                        else
                        {
                            Constants.addDataToTable(this.m_con_Control.getSendPoints(), hand, pointList);
                        }
                        this.m_con_Control.sendToMobile(-1, hand, keyCode);

                        //按下-弹起 的时间
                        if (upDelayDown != 0)
                        {
                            Thread.Sleep(upDelayDown);
                        }
                        else
                        {
                            // A zero hold falls back to 10 ms, so the press and release are never
                            // sent back to back.
                            Thread.Sleep(10);
                        }
                        // The release is sent at the unjittered x and y, unlike the press.
                        pointVo = new XYPoint((int)EventType.END, x, y, 50); // 弹起
                        pointList = new ConcurrentBag<XYPoint>();
                        pointList.Add(pointVo);

                        if (this.m_con_Control.getSendPoints().ContainsKey(hand))
                        {
                            this.m_con_Control.getSendPoints()[hand] = pointList;
                        }
                        else
                        {
                            Constants.addDataToTable(this.m_con_Control.getSendPoints(), hand, pointList);
                        }
                        this.m_con_Control.sendToMobile(-1, hand, keyCode);
                    }
                }
                catch (Exception e)
                {
                    Log.SystemErr("start continuous click. " + e.ToString());
                }
            }
        }
    }
}
