/*
 * Asks the statistics service, on a background thread, whether a newer hotkey set exists for the
 * current app, and marks or clears the key-map icon to match. doStart waits one second, then
 * writes the screen resolution into the request as "W*H" before sending it. A status of 0 or 1001
 * leads to updateGameKeySetIcon. Every other outcome falls through to resetKeyMapIcon: an empty
 * response, no status field, another status value, or a JSON exception.
 */
using System;

using System.Threading;
using System.Threading.Tasks;

using EvlaZo.Common;
using EvlaZo.GameHotKey.Update;
using EvlaZo.GameHotKey.Control;
using EvlaZo.Statistics.Model;
using EvlaZo.Statistics;

using System.Windows;

using ICSharpCode.SharpZipLib.Zip;

using Newtonsoft.Json.Linq;

namespace EvlaZo.GameHotKey.Update
{
    class GameHotkeyUpdateCheck
    {
        #region construction method
       
        private RequestHotkeyMsg requestHotkeyMsg;
        private GameControlMode controlMode;

        /// <summary>
        /// The request object is kept by reference, and doStart writes its resolution field, so the
        /// caller's instance is changed.
        /// </summary>
        public GameHotkeyUpdateCheck(RequestHotkeyMsg requestHotkeyMsg, GameControlMode controlMode)
        {
            this.requestHotkeyMsg = requestHotkeyMsg;
            this.controlMode = controlMode;
        }
        #endregion

        #region private method
        public void doStart()
        {
            Thread thread = new Thread(() =>
            {
                Thread.Sleep(1000);

                // For example, a width of 1920 and a height of 1080 give "1920*1080".
                requestHotkeyMsg.resolution = controlMode.getScreenResolutionW() + "*" + controlMode.getScreenResolutionH();

                Log.UserInfo("GameHotkeyUpdateCheck - The cur apk msg - { " + requestHotkeyMsg.ToString() + " }.");
                Newtonsoft.Json.Linq.JObject jo = StatisticsOperation.requestNewVersionHotkey(requestHotkeyMsg, controlMode);

                if (!StringHelper.IsNullOrEmpty(jo))
                {
                    try
                    {
                        if (jo.ContainsKey("status"))
                        {
                            int _status = StringHelper.ParseInt(jo.GetValue("status").ToString(), 0);

                            // Status 1001 is handled exactly like 0.
                            if (0 == _status || 1001 == _status)
                            {
                                Log.UserInfo("GameHotkeyUpdateCheck - Check there is new version and tips for user.");

                                updateGameKeySetIcon();
                                // The early return skips resetKeyMapIcon, so a found update leaves
                                // the red icon in place.
                                return;
                            }
                        }
                    }
                    catch(System.Exception e)
                    {
                        // After a parse failure, control continues to resetKeyMapIcon below.
                        Log.UserErr("GameHotkeyUpdateCheck - Format json failed.  " + e.ToString());
                    }
                }

                resetKeyMapIcon();
            });

            thread.Name = "GameHotkeyUpdateCheck";
            thread.IsBackground = true;
            thread.Start();
        }

        private void updateGameKeySetIcon()
        {
            // The outer task runs on the default scheduler. The inner task runs
            // updateKeyMapRedIcon on Constants.syncContextTaskScheduler, and the outer task blocks
            // until it finishes. Errors inside are logged, not rethrown, and doStart's thread does
            // not wait for the outer task.
            Task updateTask = Task.Factory.StartNew(new Action(() =>
            {
                Task task = Task.Factory.StartNew((() =>
                {
                    try
                    {
                        controlMode.getMainFrame().updateKeyMapRedIcon();
                    }
                    catch (Exception ex)
                    {
                        Log.UserErr("Update the keyboardSetPanel icon exception.  " + ex.ToString());
                    }
                }), new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler);
                task.Wait();
            }));
        }

        private void resetKeyMapIcon()
        {
            try
            {
                // Any exception from the main frame is logged and swallowed, so the worker thread
                // ends normally.
                controlMode.getMainFrame().resetKeyMapIcon();
            }
            catch (Exception e)
            {
                Log.UserErr("Reset the keyboardSetPanel icon exception. " + e.ToString());
            }
        }
        #endregion
    }
}
