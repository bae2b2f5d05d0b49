/*
 * Checks, 5000 ms after being triggered, whether the connected device reports multi-touch support.
 * If it does not, a NotSupportMultiTouchWnd is shown at most once per serial, as recorded in
 * mobileMultiTouchTips. Each call disposes any pending timer and arms a new one. The timer
 * callback queues the check on Constants.syncContextTaskScheduler and then disposes the timer. All
 * state is static, so at most one check timer and one tip window are held at a time.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using EvlaZo.Common;
using System.Threading;
using System.Collections.Generic;

namespace EvlaZo.Main.Tips
{
    public class SupportMultiTouchUtil
    {
        private static NotSupportMultiTouchWnd tipForNotSupportMultiTouch;
        private static System.Threading.Timer CheckCurrentClientGameMultiEventTimer;
        /// <summary>
        /// Maps a device serial to whether the tip has already been shown; an entry is added as
        /// false the first time a serial is seen and set to true after showing.
        /// </summary>
        public static Dictionary<string, bool> mobileMultiTouchTips = new Dictionary<string, bool>();
        public static void CheckCurrentClientGameMultiEvent(Form_Control mainForm)
        {
            // Calling again before the delay ends replaces the pending check with a new one.
            CloseTimer();

            CheckCurrentClientGameMultiEventTimer = new System.Threading.Timer(new System.Threading.TimerCallback(
                delegate(Object state)
                {
                    try
                    {
                        if (mainForm.IsDeviceConnected())
                        {
                            Task.Factory.StartNew(() =>
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    bool supportMultiEvent = mainForm.getConnectionLogic().deviceInfo.SupportMultiTouch;

                                    Log.SystemInfo("the device SupportMultiEvent is [" + supportMultiEvent + "]");

                                    if (!supportMultiEvent)
                                    {
                                        string serial = mainForm.getConnectionLogic().deviceInfo.Serial;
                                        // An unseen serial starts at false, meaning the tip is
                                        // still due.
                                        if (!mobileMultiTouchTips.ContainsKey(serial))
                                        {
                                            mobileMultiTouchTips.Add(serial, false);
                                        }
                                        bool needshow = mobileMultiTouchTips[serial];
                                        if (!needshow)
                                        {
                                            // Any earlier tip window is closed before a new one
                                            // replaces it, so only one is referenced.
                                            if (tipForNotSupportMultiTouch != null)
                                            {
                                                tipForNotSupportMultiTouch.CloseWnd();
                                                tipForNotSupportMultiTouch = null;
                                            }
                                            tipForNotSupportMultiTouch = new NotSupportMultiTouchWnd(mainForm);
                                            tipForNotSupportMultiTouch.ShowWnd();
                                            mobileMultiTouchTips[serial] = true;
                                        }
                                    }
                                }, new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                            });

                        }
                    }
                    catch (Exception e)
                    {
                        Log.SystemErr("CheckCurrentClientGameMultiEvent error. " + e.ToString());
                    }
                    // Disposing here after the check is queued makes the callback run once; the
                    // outer task is not awaited, so the check may finish after the timer is gone.
                    CloseTimer();
                }), "CheckCurrentClientGameMultiEventTimer", 5000, 99999);
        }

        public static void CloseTimer()
        {
            if (CheckCurrentClientGameMultiEventTimer != null)
            {
                CheckCurrentClientGameMultiEventTimer.Dispose();
                CheckCurrentClientGameMultiEventTimer = null;
            }
        }
    }
}
