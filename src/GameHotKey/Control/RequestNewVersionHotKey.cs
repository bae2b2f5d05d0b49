/*
 * Checks a server for newer hotkey scripts for the current game package and installs what it
 * returns. doStart, or requestApkHotkeyAgain, calls doRequest, which posts local script versions
 * through requestNewVersionHotkey and branches on the reply's status. The reply either prompts the
 * user through DownLoadTipWnd or goes straight to checkRemoteHotkeys and doHandlerForHotkeys. One
 * script is saved directly by saveHotkeyToFile and several open a selection window. Network work
 * runs off the UI thread, and every window is created through _syncContextTaskScheduler, which is
 * captured when the object is built.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Windows;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Update;
using EvlaZo.Statistics;
using EvlaZo.Statistics.Model;
using EvlaZo.Http.Client;
using Thread = System.Threading.Thread;

namespace EvlaZo.GameHotKey.Control
{
    /// <summary>
    /// Holds the dialogs it opens in fields so later calls can close or move them. Must be
    /// constructed on a thread with a synchronization context, because the scheduler field below is
    /// captured at construction.
    /// </summary>
    public class RequestNewVersionHotKey
    {
        /// <summary>
        /// Source of screen size, aim and key state, the main frame, the current app object and the
        /// hotkey value store. Every step below goes through it.
        /// </summary>
        private GameControlMode controlMode;
        public RequestNewVersionHotKey(GameControlMode controlMode)
        {
            this.controlMode = controlMode;
        }
        /// <summary>
        /// Pending request for doStart and requestApkHotkeyAgain; doStart clears it after one use.
        /// </summary>
        private RequestHotkeyMsg currentRequestHotkeyMsg = null;
        private GameHotkeyDownloadFailed hotkeyDownloadFailed = null;
        private GameHotkeyDownloadSuccess hotkeyDownloadSuccess = null;

        public RequestHotkeyMsg CurrentRequestHotkeyMsg
        {
            get { return currentRequestHotkeyMsg; }
            set { currentRequestHotkeyMsg = value; }
        }

        public GameHotkeyDownloadFailed HotkeyDownloadFailed
        {
            get { return hotkeyDownloadFailed; }
            set { hotkeyDownloadFailed = value; }
        }

        public GameHotkeyDownloadSuccess HotkeyDownloadSuccess
        {
            get { return hotkeyDownloadSuccess; }
            set { hotkeyDownloadSuccess = value; }
        }
        /// <summary>
        /// Runs the first check on a named background thread after a one-second sleep, so the
        /// caller's thread is never blocked by the network request. Does nothing if no request
        /// message has been set by then.
        /// </summary>
        public void doStart()
        {
            Thread thread = new Thread(delegate()
            {
                try
                {

                    System.Threading.Thread.Sleep(1000);
                    if (CurrentRequestHotkeyMsg != null)
                    {
                        // Resolution is sent as width, a star, then height; for a 1920 by 1080
                        // screen this is "1920*1080".
                        CurrentRequestHotkeyMsg.resolution = controlMode.getScreenResolutionW() + "*" + controlMode.getScreenResolutionH();
                        doRequest(CurrentRequestHotkeyMsg, true);
                        // Cleared after one request so a later doStart does nothing until a new
                        // message is assigned; any exception skips this line and lands in the
                        // catch below.
                        CurrentRequestHotkeyMsg = null;
                    }
                }
                catch (Exception e1)
                {
                    Log.UserErr("Do cur apk msg failed.  " + e1.ToString());
                }
            });
            thread.Name = "RequestNewVersionHotKey";
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException when
        /// the constructing thread has no synchronization context. Tasks queued on it run on that
        /// thread, which is where all windows here are created.
        /// </summary>
        private readonly System.Threading.Tasks.TaskScheduler _syncContextTaskScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
        /// <summary>
        /// With isShowUpdateDialog true, only statuses 0 and 1001 lead anywhere, and both open the
        /// download prompt. With false, the reply goes straight to checkRemoteHotkeys on the
        /// calling thread. A null reply does nothing in either mode.
        /// </summary>
        private void doRequest(RequestHotkeyMsg hotkeyMsg, bool isShowUpdateDialog)
        {
            // Skips the whole request while keys are enabled and the aim is both open and being
            // operated, so no dialog interrupts aiming.
            if (controlMode.getKeyEnabled() && controlMode.IsOpenAim() && controlMode.IsOperAim())//准星是打开和操作准星
            {
                return;
            }
            if (controlMode.getMainFrame() != null && controlMode.getMainFrame().IsSpecialMode())
            {
                return;
            }
            // Stored for saveHotkeyToFile, which names the saved files after this message's
            // package. Saving therefore depends on a doRequest having run first.
            requestHotkeyMsgTmp = hotkeyMsg;
            Log.UserDebug("The RequestHotkeyMsg is : " + hotkeyMsg.ToString());
            JObject json = requestNewVersionHotkey(hotkeyMsg);
            if (!StringHelper.IsNullOrEmpty(json))
            {
                if (isShowUpdateDialog)
                {
                    try
                    {
                        if (json.ContainsKey("status"))
                        {
                            int status = StringHelper.ParseInt((json.GetValue("status")).ToString(), 0);
                            switch (status)
                            {
                                case 0://有数据
                                    // The outer task runs on the thread pool and blocks there
                                    // until the inner task has run showDownloadDialog on the UI
                                    // scheduler. The background thread that called doRequest is
                                    // not held up.
                                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                                    {
                                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                                        showDownloadDialog(json),
                                                new System.Threading.CancellationTokenSource().Token,
                                                System.Threading.Tasks.TaskCreationOptions.None,
                                                _syncContextTaskScheduler).Wait();
                                    });
                                    break;
                                // Handled the same way as status 0: the prompt is shown and the
                                // user decides.
                                case 1001://版本已经是最新
                                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                                    {
                                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                                        showDownloadDialog(json),
                                                new System.Threading.CancellationTokenSource().Token,
                                                System.Threading.Tasks.TaskCreationOptions.None,
                                                _syncContextTaskScheduler).Wait();
                                    });
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.UserErr("doRequest - Get default hotkeys error.  " + e.ToString());
                    }
                }
                else
                {
                    checkRemoteHotkeys(json, isShowUpdateDialog);
                }

            }

        }
        /**
      * 构建请求新版本热键的JSON
      * sendBean Hot key request information
      * @return response JSON
      * */
        public JObject requestNewVersionHotkey(RequestHotkeyMsg sendBean)
        {
            JObject resultJson = null;
            try
            {
                System.Collections.Generic.Dictionary<string, string> hotkeylist = new GameHotkeyValue(controlMode.getMainFrame(), sendBean.appPackName, true).readAllSimilarOfficialile();
                System.Collections.Generic.Dictionary<string, object> param = new System.Collections.Generic.Dictionary<string, object>();
                dynamic historyInfoJson = JObject.FromObject(sendBean);
                param.Add("historyInfo", historyInfoJson);
                dynamic scriptInfoJson = new JObject();
                if (!StringHelper.IsNullOrEmpty(hotkeylist))
                {
                    var reuestScripts = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
                    foreach (var key in hotkeylist.Keys)
                    {
                        string values = hotkeylist[key];
                        // Regex.Split treats the separator constant as a regular expression,
                        // ignoring case. Element 1 is taken as the version: a value "abc" +
                        // separator + "3" under key "k1" becomes
                        // {"scriptId":"k1","scriptVersion":"3"}.
                        string[] scriptValues = System.Text.RegularExpressions.Regex.Split(values, GameHotkeyConstant.SCRIPT_OFFICIAL_GROUP_SEPARATOR, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Collections.Generic.Dictionary<string, object> script1 = new System.Collections.Generic.Dictionary<string, object>();
                        script1.Add("scriptId", key);
                        // A value with no separator splits into one element, so index 1 throws.
                        // The outer catch then returns null and no request is sent.
                        script1.Add("scriptVersion", scriptValues[1]);
                        reuestScripts.Add(script1);
                        script1 = null;
                    }
                    scriptInfoJson = JArray.FromObject(reuestScripts);
                }
                param.Add("scriptInfo", scriptInfoJson);

                string url = StatisticsConstant.STATISTICS_URL_REQUEST_HOTKEY;
                string body = JObject.FromObject(param).ToString();
                Log.UserDebug("the requestNewVersionHotkey url is " + url);
                Log.UserDebug("Request new hot key params is " + Newtonsoft.Json.JsonConvert.SerializeObject(body));
                // Posted with the GET timeout constant even though this is a POST.
                string response = HttpClient.postHttpStr(url, body, Constants.TG_HTTP_GET_TIMEOUT, null, 0);

                if ((!StringHelper.IsNullOrEmpty(response)) && !"null".Equals(response))
                {
                    // The cast requires a JSON object; an array or bare value in the reply throws
                    // and is caught below, giving null.
                    resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(response);
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Request failed.  " + e.ToString());
            }
            return resultJson;
        }
        private RequestHotkeyMsg requestHotkeyMsgTmp;
        private DownLoadTipWnd downLoadTipDialog;
        private GamehotkeyDownloadListSelectWnd downloadListSelectDialog;

        /// <summary>
        /// Guide shown only after the first successful download; see getDownloadSuccessGuideState.
        /// </summary>
        private GameHotkeyDownloadSuccessFirstTip successGuide;
        public GameHotkeyDownloadSuccessFirstTip SuccessGuide
        {
            get { return successGuide; }
            set { successGuide = value; }
        }

        /**
     * 显示下载的弹出框
     * */
        private void showDownloadDialog(JObject json)
        {
            try
            {
                if (controlMode.getMainFrame().getConnectionLogic() == null || !controlMode.getMainFrame().getConnectionLogic().IsConnected())
                {
                    return;
                }
                // Closes any earlier prompt or selection window first, so at most one of each is
                // open.
                hideDownLoadTipDialog();
                hideDownLoadListSelectDialog();
                bool exists = controlMode.getGameHotkeyValue().checkHotkeyFileExists();

                downLoadTipDialog = new DownLoadTipWnd(controlMode.getMainFrame(),
                        controlMode.getCurrentAppObject().getSerial(), controlMode.getCurrentAppObject().getPackName(), true);
                downLoadTipDialog.okBtn.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent,
                   new System.Windows.RoutedEventHandler((object sender, System.Windows.RoutedEventArgs e) =>
               {
               // Runs on the UI thread when OK is clicked, always with isShowUpdateDialog true.
               // Later failure dialogs are then owned by the main frame.
               checkRemoteHotkeys(json, true);
                   }));

                // With no local hotkey file there is nothing to stop notifying about, so the
                // "never notify" checkbox is hidden.
                if (!exists)
                { //如果没有
                    downLoadTipDialog.HideNeverNotifyCheckbox();
                }
                downLoadTipDialog.ShowWnd();
            }
            catch(Exception e)
            {
                Log.UserErr("showDownloadDialog - exception.  " + e.ToString());
            }
        }
        /// <summary>
        /// Statuses 0, 1001, 1002 and 1003 all go to doHandlerForHotkeys. Any other numeric status
        /// shows the no-update dialog. A reply with no "status" key does nothing.
        /// </summary>
        private void checkRemoteHotkeys(JObject json, bool isShowUpdateDialog)
        {
            try
            {

                if (json.ContainsKey("status"))
                {
                    int status = StringHelper.ParseInt((json.GetValue("status")).ToString(), 0);
                    switch (status)
                    {
                        case 0://有数据
                            doHandlerForHotkeys(json, isShowUpdateDialog);
                            break;
                        case 1003:
                            doHandlerForHotkeys(json, isShowUpdateDialog);
                            break;
                        case 1001://版本已经是最新
                            doHandlerForHotkeys(json, isShowUpdateDialog);
                            break;
                        case 1002://该应用空数据
                            doHandlerForHotkeys(json, isShowUpdateDialog);
                            break;
                        default:
                            showNoUpdateDialog();
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Download the default hotkeys error.   " + e.ToString());
                // The failure dialog's owner depends on the mode: in prompted mode it is always
                // the main frame. In silent mode it is the drag dialog when that is visible, so
                // the message appears over the window the user is looking at.
                if (isShowUpdateDialog)
                {
                    HotkeyDownloadFailed = new GameHotkeyDownloadFailed(controlMode.getMainFrame());
                }
                else
                {

                    if (controlMode.getMainFrame().getGameHotKeyDragDlg() != null && controlMode.getMainFrame().getGameHotKeyDragDlg().IsVisible)
                    {
                        HotkeyDownloadFailed = new GameHotkeyDownloadFailed(controlMode.getMainFrame().getGameHotKeyDragDlg());
                    }
                    else
                    {
                        HotkeyDownloadFailed = new GameHotkeyDownloadFailed(controlMode.getMainFrame());
                    }
                }
                HotkeyDownloadFailed.ShowWnd();
            }
        }
        /// <summary>
        /// Reads result.scriptText. An array of one entry is saved at once. Two or more open a
        /// selection window on the UI thread. An empty array or a missing result or scriptText does
        /// nothing.
        /// </summary>
        private void doHandlerForHotkeys(JObject json, bool isShowUpdateDialog)
        {
            JObject result = null;
            if (json.ContainsKey("result"))
            {
                result = JObject.FromObject(json.GetValue("result"));
            }

            if (!StringHelper.IsNullOrEmpty(result))
            {
                if (result.ContainsKey("scriptText"))
                {
                    object scriptText = result.GetValue("scriptText");
                    if (StringHelper.IsNullOrEmpty(scriptText))
                    {
                        Log.UserErr("doHandlerForHotkeys - Get the script is null.");
                        return;
                    }
                    try
                    {
                        // JArray.FromObject throws when scriptText is not an array, for example a
                        // plain script string. The catch below then saves the whole text with
                        // empty id, explain and description.
                        JArray hotkeyList = JArray.FromObject(scriptText);
                        int size = hotkeyList.Count;
                        if (size > 0)
                        {
                            if (size == 1)
                            {
                                JObject obj = JObject.FromObject(hotkeyList[0]);

                                if (!StringHelper.IsNullOrEmpty(obj))
                                {
                                    // JObject.GetValue returns null for a missing key, so an entry
                                    // without "script" throws here and also falls back to the
                                    // catch. A missing "id" goes on to saveHotkeyToFile as null.
                                    saveHotkeyToFile(((obj.GetValue("script")).ToString()), obj.GetValue("id"), obj.GetValue("scriptExplain"), obj.GetValue("scriptDescription"), isShowUpdateDialog);
                                }
                            }
                            else
                            {

                                // Same pool-then-UI pattern as in doRequest. The list window is
                                // built on the UI thread, while the thread pool task waits.
                                System.Threading.Tasks.Task.Factory.StartNew(() =>
                                {
                                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                                        showDownloadListSelectDialog(hotkeyList),
                                        new System.Threading.CancellationTokenSource().Token,
                                        System.Threading.Tasks.TaskCreationOptions.None,
                                        _syncContextTaskScheduler).Wait();
                                });
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.UserErr("doHandlerForHotkeys - No multi hotkeys.  " + e.ToString());
                        saveHotkeyToFile((scriptText.ToString()), "", "", "", isShowUpdateDialog);
                    }
                }
            }
        }
        /// <summary>
        /// When the drag dialog is visible the selection window is owned by it and gets false;
        /// otherwise it is owned by the main frame and gets true. The list gets whether a local
        /// hotkey file already exists.
        /// </summary>
        private void showDownloadListSelectDialog(JArray hotkeyList)
        {
            hideDownLoadTipDialog();
            hideDownLoadListSelectDialog();


            if (controlMode.getMainFrame().getGameHotKeyDragDlg() != null && controlMode.getMainFrame().getGameHotKeyDragDlg().IsVisible)
            {
                downloadListSelectDialog = new GamehotkeyDownloadListSelectWnd(controlMode.getMainFrame().getGameHotKeyDragDlg(),
                        hotkeyList, false);
            }
            else
            {
                downloadListSelectDialog = new GamehotkeyDownloadListSelectWnd(controlMode.getMainFrame(),
                    hotkeyList, true);
            }
            downloadListSelectDialog.ShowWnd(controlMode.getGameHotkeyValue().checkHotkeyFileExists());
        }
        /**
     * 保存热键
     * @param script
     * @param id
     * @param scriptExplain
     * */
        public void saveHotkeyToFile(string script, object id, object scriptExplain, object scriptDescription, bool isShowUpdateDialog)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                        string sb = script;
                        string head = "";
                        if (sb.Contains("ID="))
                        {
                            // Replaces the first value between "ID=" and the next CRLF:
                            // "ID=5\r\nKEY..." with id 42 becomes "ID=42\r\nKEY...". If no CRLF
                            // follows the value, nothing matches and the old value stays.
                            sb = new System.Text.RegularExpressions.Regex("(?<=ID=).*?(?=\r\n)", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Replace(sb, id.ToString(), 1);
                        }
                        else
                        {
                            // Missing header fields are gathered in head and put in front of the
                            // script, each ending in CRLF. A null id from the single-entry path
                            // throws at id.ToString() only in the replace branch above; here it
                            // concatenates as empty.
                            head += ("ID=" + id + "\r\n");
                        }
                        if (sb.Contains("SCRIPT_EXPLAIN="))
                        {
                            sb = new System.Text.RegularExpressions.Regex("(?<=SCRIPT_EXPLAIN=).*?(?=\r\n)", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Replace(sb, scriptExplain.ToString(), 1);
                        }
                        else
                        {
                            head += ("SCRIPT_EXPLAIN=" + scriptExplain + "\r\n");
                        }
                        if (sb.Contains("SCRIPT_DESCRIPTION="))
                        {
                            sb = new System.Text.RegularExpressions.Regex("(?<=SCRIPT_DESCRIPTION=).*?(?=\r\n)", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Replace(sb, scriptDescription.ToString(), 1);
                        }
                        else
                        {
                            head += ("SCRIPT_DESCRIPTION=" + scriptDescription + "\r\n");
                        }
                        // Example: a script without any of the three fields, with id 42, explain
                        // "A", description "B", becomes
                        // "ID=42\r\nSCRIPT_EXPLAIN=A\r\nSCRIPT_DESCRIPTION=B\r\n" followed by the
                        // script.
                        sb = (head + sb);
                        try
                        {
                            // The same text goes to both the system and the custom folder, each in
                            // its own try, so a failed write to one still lets the other and the
                            // steps after it run.
                            string saveFile = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER;
                            if (!Directory.Exists(saveFile))
                            {
                                Directory.CreateDirectory(saveFile);
                            }
                            saveFile = saveFile + Path.DirectorySeparatorChar + requestHotkeyMsgTmp.appPackName +
                                        GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
                            saveAsFileWriter(saveFile, sb);
                        }
                        catch (Exception e)
                        {
                            Log.UserErr("saveHotkeyToFile - save system file exception.  " + e.ToString());
                        }

                        try
                        {
                            string saveFile = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER;
                            if (!Directory.Exists(saveFile))
                            {
                                Directory.CreateDirectory(saveFile);
                            }
                            saveFile = saveFile + Path.DirectorySeparatorChar +
                                        requestHotkeyMsgTmp.appPackName + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
                            saveAsFileWriter(saveFile, sb);
                        }
                        catch (Exception e)
                        {
                            Log.UserErr("saveHotkeyToFile - save user file exception.  " + e.ToString());
                        }

                        // Package name is cleared before startControlMode so the control mode
                        // reloads for the current app and picks up the files just written.
                        controlMode.setPackName(null);
                        controlMode.getMainFrame().startControlMode(controlMode.getCurrentAppObject().getPackName(), true, false);
                        // First success shows the one-time guide and records that it was shown.
                        // Every later success shows the regular success dialog instead.
                        if (!getDownloadSuccessGuideState())
                        {
                            saveDownloadSuccessGuideState();
                            if (SuccessGuide == null)
                            {
                                SuccessGuide = new GameHotkeyDownloadSuccessFirstTip(controlMode.getMainFrame());
                            }
                            SuccessGuide.ShowWnd();
                        }
                        else
                        {
                            if (controlMode.getMainFrame().getGameHotKeyDragDlg() != null && controlMode.getMainFrame().getGameHotKeyDragDlg().IsVisible)
                            {
                                HotkeyDownloadSuccess = new GameHotkeyDownloadSuccess(controlMode.getMainFrame().getGameHotKeyDragDlg());
                            }
                            else
                            {
                                HotkeyDownloadSuccess = new GameHotkeyDownloadSuccess(controlMode.getMainFrame());
                            }
                            HotkeyDownloadSuccess.ShowWnd();
                        }
                        resetKeyMapIcon();
                        // Refreshes the pending request message after the install, so a later
                        // requestApkHotkeyAgain sends the new local versions.
                        controlMode.reloadRequestHotkeyMsg();
                    }
                    catch (Exception e)
                    {
                        // Reached by any failure outside the two write blocks, such as the reload
                        // after writing or a null field value in the replace branches.
                        Log.UserErr("Save the hotkey file for system is failed. e  =  " + e.ToString());
                        if (controlMode.getMainFrame().getGameHotKeyDragDlg() != null && controlMode.getMainFrame().getGameHotKeyDragDlg().IsVisible)
                        {
                            HotkeyDownloadFailed = new GameHotkeyDownloadFailed(controlMode.getMainFrame().getGameHotKeyDragDlg());
                        }
                        else
                        {
                            HotkeyDownloadFailed = new GameHotkeyDownloadFailed(controlMode.getMainFrame());
                        }
                        HotkeyDownloadFailed.ShowWnd();
                    }
                }, new System.Threading.CancellationTokenSource().Token,
                                                         System.Threading.Tasks.TaskCreationOptions.None,
                                                            _syncContextTaskScheduler).Wait();
            });
        }

        private void resetKeyMapIcon()
        {
            try
            {
                controlMode.getMainFrame().resetKeyMapIcon();
            }
            catch (Exception e)
            {
                Log.UserErr(" the keyboardSetPanel icon exception.  " + e.ToString());
            }
        }
        /// <summary>
        /// Returns true only when the setting exists and its trimmed value is exactly "true";
        /// "True" or an empty value give false.
        /// </summary>
        private bool getDownloadSuccessGuideState()
        {
            if (SettingValue.getInstance().isExistKey(GameHotkeyConstant.GAME_HOTKEY_DOWNLOAD_SUCCESS_GUIDE_STATE))
            {
                var state = SettingValue.getInstance().getSettingValue(GameHotkeyConstant.GAME_HOTKEY_DOWNLOAD_SUCCESS_GUIDE_STATE);
                if (!StringHelper.IsNullOrEmpty(state.Trim()))
                {
                    if (state.Trim().Equals("true"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        private void saveDownloadSuccessGuideState()
        {
            SettingValue.getInstance().saveSettingValue(GameHotkeyConstant.GAME_HOTKEY_DOWNLOAD_SUCCESS_GUIDE_STATE, "true");
        }

        /// <summary>
        /// Only shows the dialog while the drag dialog is visible, and then owns it by the main
        /// frame. Otherwise the outcome is silent.
        /// </summary>
        private void showNoUpdateDialog()
        {
            if (controlMode.getMainFrame().getGameHotKeyDragDlg() != null && controlMode.getMainFrame().getGameHotKeyDragDlg().IsVisible)
            {
                GamehotkeyNoUpdateWnd update = new GamehotkeyNoUpdateWnd(controlMode.getMainFrame());
                update.ShowWnd();
            }
        }

        /// <summary>
        /// Closes the prompt and drops the reference; calling again when nothing is open does
        /// nothing.
        /// </summary>
        public void hideDownLoadTipDialog()
        {
            if (downLoadTipDialog != null)
            {
                downLoadTipDialog.Close();
                downLoadTipDialog = null;
            }
        }
        public void hideDownLoadListSelectDialog()
        {
            if (downloadListSelectDialog != null)
            {
                downloadListSelectDialog.Close();
                downloadListSelectDialog = null;
            }
        }

        /// <summary>
        /// Any failure in deleting the old file is ignored, for example when it does not exist yet.
        /// A failure in WriteFile reaches the caller, where saveHotkeyToFile catches and logs it.
        /// </summary>
        public void saveAsFileWriter(string file, string content)
        {
            try
            {
                FileOperate.FileDel(file);
            }
            catch (Exception)
            {
            }
            FileOperate.WriteFile(file, content);
        }
        /**
    * 关闭下载热键失败的对话框
    * */
        public void closeHotkeyDownloadFailedDialog()
        {
            // Only a visible dialog is closed and forgotten; a hidden one keeps its reference
            // until it is replaced.
            if ((HotkeyDownloadFailed != null) && HotkeyDownloadFailed.IsVisible)
            {
                HotkeyDownloadFailed.HideWnd();
                HotkeyDownloadFailed = null;
            }
        }
        /**
         * 热键下载失败对话框跟随主界面移动
         * */
        public void moveHotkeyDownloadFailedDialog()
        {
            // Keeps the failure dialog positioned with the main window; an invisible dialog is
            // left where it is.
            if ((HotkeyDownloadFailed != null) && HotkeyDownloadFailed.IsVisible)
            {
                HotkeyDownloadFailed.moveDialog();
            }
        }
        /**
         * 关闭下载热键成功的对话框
         * */
        public void closeHotkeyDownloadSuccessDialog()
        {
            if ((HotkeyDownloadSuccess != null) && HotkeyDownloadSuccess.IsVisible)
            {
                HotkeyDownloadSuccess.HideWnd();
                HotkeyDownloadSuccess = null;
            }
        }
        /**
         * 热键下载成功对话框跟随主界面移动
         * */
        public void moveHotkeyDownloadSuccessDialog()
        {
            // Same as the failure case: only a visible success dialog is repositioned.
            if ((HotkeyDownloadSuccess != null) && HotkeyDownloadSuccess.IsVisible)
            {
                HotkeyDownloadSuccess.moveDialog();
            }
        }

        /**
        * 关闭下载热键中成功后的引导提示
        * */
        public void closeHotkeyDownloadSuccessGuideDialog()
        {
            // As with the other close methods, the guide is released only when it is visible.
            if ((SuccessGuide != null) && SuccessGuide.IsVisible)
            {
                SuccessGuide.HideWnd();
                SuccessGuide = null;
            }
        }
       
        public void moveHotkeySideBuyVipDialog()
        {
           
        }
        /// <summary>
        /// If no message is pending, asks controlMode to reload, then checks the property again.
        /// With a message, the request runs on the calling thread in the given mode.
        /// </summary>
        public void requestApkHotkeyAgain(bool isShowUpdateDialog)
        {

            if (CurrentRequestHotkeyMsg == null)
            {
                controlMode.reloadRequestHotkeyMsg();
            }
            if (CurrentRequestHotkeyMsg != null)
            {
                doRequest(CurrentRequestHotkeyMsg, isShowUpdateDialog);
            }
            else
            {
                // Still no message: reload once more. In silent mode (false) the no-update dialog
                // is offered, which itself shows only while the drag dialog is visible.
                controlMode.reloadRequestHotkeyMsg();
                //弹出信息框
                if (!isShowUpdateDialog)
                {
                    showNoUpdateDialog();
                }

            }
        }

    }
}
