/*
 * Collects key presses and releases from hooks into bags and applies them to the game control mode
 * on a timer thread. handlerHotKey filters by key-enabled state and game-mode keys, handles
 * aim-key release and Shift speed directly, and queues game keys. The mouse handlers queue without
 * that filtering. Each tick forwards every held key via hotkeyAdd and each released key once via
 * hotkeyRemove. Held keys with no release for over 2 s are force-released. init must be called to
 * start the timer.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Control;

namespace EvlaZo.GameHotKey.Hotkey
{
    /// <summary>
    /// 热键监听与处理
    /// </summary>
    public class GameHotKeyHandler
    {
        private GameControlMode controlMode;
        // 初始化定时器，与按键事件触发异步
        private Timer timer;
        private const int spacing = 2000;
        /// <summary>
        /// pressedLock guards adds to pressedKeys and the tick's forwarding of them; releasedLock
        /// guards removals and the releasedKeys bag.
        /// </summary>
        private byte[] pressedLock = new byte[0];
        private byte[] releasedLock = new byte[0];
        private byte[] lockTimer = new byte[1];

        // 变量
        private ConcurrentBag<int> pressedKeys = new ConcurrentBag<int>();
        /// <summary>
        /// Updated only by keyPressed and keyReleased, not the *Other variants, so
        /// isHaveNoRealKeyPressed ignores keys queued through those.
        /// </summary>
        private ConcurrentBag<int> realPressedKeys = new ConcurrentBag<int>();
        private ConcurrentBag<int> releasedKeys = new ConcurrentBag<int>();

        /// <summary>
        /// Time of the last game-mode key press. The timer compares it with now to detect a press
        /// with no release.
        /// </summary>
        private TimeSpan checkTime = new TimeSpan(DateTime.Now.Ticks);
        /// <summary>
        /// Armed by a game-mode press and disarmed by any game-mode release, even of a different
        /// key. If it is still armed more than 2000 ms after checkTime, the timer force-releases
        /// all pressed keys.
        /// </summary>
        private bool isTriggerClearHotkey = false;

        /// <summary>
        /// Once the connection-lost branch has cleared the bags, it stays off until
        /// setNeedTimerClear(true) re-arms it.
        /// </summary>
        private bool isNeedTimerClear = true;

        public GameHotKeyHandler(GameControlMode controlMode)
        {
            this.controlMode = controlMode;
        }

        /// <summary>
        /// 定时检测是否有按键按下和弹起
        /// </summary>
        private Timer getTimer()
        {
            if (timer == null)
            {
                // Fires immediately, then every HOTKEY_SEND_DELAY ms on a thread-pool thread. The
                // "KeyTimer" state is not read by doTimerRun.
                timer = new System.Threading.Timer(doTimerRun, "KeyTimer", 0, GameHotkeyConstant.HOTKEY_SEND_DELAY);
            }
            return timer;
        }
        /// <summary>
        /// 定时器运行
        /// </summary>
        /// <param name="state"></param>
        private void doTimerRun(object state)
        {
            try
            {
                if (controlMode.getMainFrame().getConnectionLogic() != null && controlMode.getMainFrame().getConnectionLogic().IsConnected())
                {
                    double sinceLastPressMs;
                    DateTime now = System.DateTime.Now;
                    TimeSpan sinceLastPress = new TimeSpan(now.Ticks);
                    sinceLastPress = sinceLastPress.Subtract(checkTime);
                    // Duration makes the gap positive even if the clock moved backward.
                    sinceLastPress = sinceLastPress.Duration();
                    sinceLastPressMs = sinceLastPress.TotalMilliseconds;

                    if (getTriggerClearHotkey() && sinceLastPressMs > 2000)
                    {
                        setTriggerClearHotkey(false);
                        cleanAbnormalKeys();
                    }
                    // Nothing is forwarded while the main frame reports isStartSigmaInput or keys
                    // are disabled; the bags keep their contents until a later tick.
                    if (!controlMode.getMainFrame().isStartSigmaInput())
                    {
                        if (controlMode.getKeyEnabled())
                        {
                            if (!StringHelper.IsNullOrEmpty(pressedKeys))
                            {
                                lock (pressedLock)
                                {
                                    // pressedKeys is not cleared here, so hotkeyAdd is repeated
                                    // for each held key on every tick until it is released.
                                    foreach (int m_keyCode in pressedKeys)
                                    {
                                        controlMode.hotkeyAdd(m_keyCode);
                                    }
                                }
                            }
                            if (!StringHelper.IsNullOrEmpty(releasedKeys))
                            {
                                lock (releasedLock)
                                {
                                    foreach (int m_keyCode in releasedKeys)
                                    {
                                        controlMode.hotkeyRemove(m_keyCode);
                                    }
                                    // Cleared inside the same lock, so each release is forwarded
                                    // once.
                                    Constants.ClearBag(releasedKeys);
                                }
                            }

                        }
                    }
                }
                else
                {
                    if (isNeedTimerClear)
                    {
                        isNeedTimerClear = false;
                        resetKeys();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends only this tick; the timer keeps running.
                Log.UserErr("init - exception. " + e.ToString());
            }
        }

        public void closeTimer()
        {
            lock (lockTimer)
            {
                if (timer != null)
                {
                    timer.Dispose();
                }
                timer = null;
            }
        }

        public void init()
        {
            try
            {
                resetKeys();
                // The old timer is disposed first because getTimer only creates one when the field
                // is null.
                closeTimer();
                getTimer();
            }
            catch (Exception e)
            {
                Log.UserErr("GameHotKeyHandler - start timer error:  " + e.ToString());
            }
        }

        public void cleanAbnormalKeys()
        {
            try
            {
                if (!StringHelper.IsNullOrEmpty(pressedKeys) && pressedKeys.Count > 0)
                {
                    Log.UserWarning("cleanaAbnormalKeys - Abnormal key data is found and forced release. "
                        + "pressedKeys = { " + pressedKeys + " }.");
                    foreach (int keyCode in pressedKeys)
                    {
                        controlMode.hotkeyRemove(keyCode);
                    }
                    // After every held key has been forwarded as released, all three bags and the
                    // trigger flag are reset.
                    resetKeys();
                }
            }
            catch (Exception e)
            {
                Log.UserErr("cleanaAbnormalKeys - exception. " + e.ToString());
            }
        }


        /// <summary>
        /// 识别服务器是否开启或者连接，识别按键消息，将操作加入等待执行队列
        /// </summary>
        /// <param name="status"></param>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool handlerHotKey(int status, int keyCode)
        {
            if (!controlMode.getKeyEnabled())
            {
                return false;
            }
            controlMode.checkValidResolution();

            bool isPressed = status == GameHotkeyConstant.NATIVE_KEY_PRESSED;
            bool isReleased = status == GameHotkeyConstant.NATIVE_KEY_RELEASED;
            if (controlMode.isOnGameMode(keyCode))
            {
                if (isPressed)
                {
                    keyPressed(keyCode);
                    // Each game-mode press restarts the 2 s window for forced cleanup.
                    checkTime = new TimeSpan(DateTime.Now.Ticks);
                    setTriggerClearHotkey(true);
                }
                if (isReleased)
                {
                    keyReleased(keyCode);
                    setTriggerClearHotkey(false);
                }
                return true;
            }
            else if (controlMode.IsOpenAim() && controlMode.isOnGameAimModeHotkey(keyCode))
            {//瞄准操作单独剥离开来
                // For aim hotkeys only the release acts; a press falls through to the Shift check
                // below.
                if (isReleased)
                {
                    controlMode.mouseEventForAim();
                    return true;
                }
            }
            if (!controlMode.IsDirectionTraditionalMode()
                && controlMode.IsBindShiftWithDirectionRockMode())
            {//方向键摇杆状态下
                // In rocker direction mode, Shift switches the direction radius to the shift-move
                // value while held and back to the normal circle on release.
                if (keyCode == (int)System.Windows.Forms.Keys.ShiftKey)
                {//组合按键shift加速
                    if (isPressed)
                    {
                        controlMode.setDirctionRadius(controlMode.setDirectionShiftMove());
                    }
                    if (isReleased)
                    {
                        controlMode.setDirctionRadius(controlMode.getDirectionMobileCircle());
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 识别并集中处理加入到等待队列的按键信息
        /// </summary>
        /// <param name="isPressed"></param>
        /// <param name="keyCode"></param>
        public void handlerMouseHotKey(bool isPressed, int keyCode)
        {
            controlMode.checkValidResolution();

            if (isPressed)
            {
                keyPressed(keyCode);
            }
            else
            {
                keyReleased(keyCode);
            }
        }
        public void handlerMouseWheel(bool isPress, int keyCode)
        {
            if (isPress)
            {
                keyPressed(keyCode);
            }
            else
            {
                keyReleased(keyCode);
            }
        }
        public void keyPressed(int keyCode)
        {
            try
            {
                lock (pressedLock)
                {
                    // ConcurrentBag allows duplicates, so membership is checked first to keep one
                    // entry per key.
                    if (!Constants.ContainKeyInTag(pressedKeys, keyCode))
                    {
                        pressedKeys.Add(keyCode);
                    }
                    if (!Constants.ContainKeyInTag(realPressedKeys, keyCode))
                    {
                        realPressedKeys.Add(keyCode);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        public void keyReleased(int keyCode)
        {
            try
            {
                lock (releasedLock)
                {
                    // Removal from pressedKeys happens under releasedLock, not pressedLock.
                    Constants.RemoveKeyFromBag(pressedKeys, keyCode);
                    Constants.RemoveKeyFromBag(realPressedKeys, keyCode);
                    if (!Constants.ContainKeyInTag(releasedKeys, keyCode))
                    {
                        releasedKeys.Add(keyCode);
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("GameHotKeyHandler - start timer error: " + e.ToString());
            }
        }
        /// <summary>
        /// Queues the key for forwarding without marking it as really pressed.
        /// </summary>
        public void keyPressedOther(int keyCode)
        {
            lock (pressedLock)
            {
                if (!Constants.ContainKeyInTag(pressedKeys, keyCode))
                {
                    pressedKeys.Add(keyCode);
                }
            }
        }

        public void keyReleasedOther(int keyCode)
        {
            lock (releasedLock)
            {
                Constants.RemoveKeyFromBag(pressedKeys, keyCode);
                if (!Constants.ContainKeyInTag(releasedKeys, keyCode))
                {
                    releasedKeys.Add(keyCode);
                }
            }
        }

        /// <summary>
        /// Reports true also when the bag is null.
        /// </summary>
        public bool isHaveNoRealKeyPressed()
        {
            if (realPressedKeys != null)
            {
                return realPressedKeys.Count == 0;
            }
            return true;
        }
        /// <summary>
        /// Also disarms the trigger, so no forced cleanup fires for keys that have already been
        /// dropped.
        /// </summary>
        public void resetKeys()
        {
            setTriggerClearHotkey(false);
            Constants.ClearBag(releasedKeys);
            Constants.ClearBag(pressedKeys);
            Constants.ClearBag(realPressedKeys);
        }

        public void setTriggerClearHotkey(bool isTriggerClearHotkey)
        {
            this.isTriggerClearHotkey = isTriggerClearHotkey;
        }
        public bool getTriggerClearHotkey()
        {
            return isTriggerClearHotkey;
        }
        public ConcurrentBag<int> getRealPressedKeys()
        {
            if (realPressedKeys == null)
            {
                realPressedKeys = new ConcurrentBag<int>();
            }
            return realPressedKeys;
        }
        public void setNeedTimerClear(bool isNeedTimerClear)
        {
            this.isNeedTimerClear = isNeedTimerClear;
        }
    }
}
