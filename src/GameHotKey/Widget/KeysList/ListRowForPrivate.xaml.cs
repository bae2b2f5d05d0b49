/*
 * One row in the list of the user's own hotkey scripts. The constructor parses a server JObject
 * into id, title, description, script text and flags, turns the script into a key-to-value map,
 * and preselects the row when it matches the list's remembered selection. Selecting a row marks
 * it, asks the owning list to refresh selection state, copies the script's fields onto the list's
 * DragWnd and saves the hotkeys locally. Renaming through the inline text box and deleting both
 * post a hand-built JSON body to the user keymap upload URL and report the outcome through DragWnd
 * tips.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvlaZo.Common;
using EvlaZo.GameHotKey.DragControl;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using EvlaZo.Http.Client;

namespace EvlaZo.GameHotKey.Widget.KeysList
{
    /// <summary>
    /// ListRowForPrivate.xaml 的交互逻辑
    /// </summary>
    public partial class ListRowForPrivate : UserControl
    {
        private bool isNewScript = false;
        private bool isSelected = false;
        private String id = "";
        private bool isShowUpdateFlag = true;
        private String title = "";
        private String desc = "";
        private bool isVip = false;
        private String fileName = "";
        private String script = "";
        /// <summary>
        /// Owning list, used for selection state, default and checked names, and the DragWnd that
        /// holds the active script.
        /// </summary>
        private GameHotKeyDragTabitemKeys normalList;
        /// <summary>
        /// Delete confirmation popup that is currently open, or null; hideTipWnd closes it and
        /// clears the field.
        /// </summary>
        private KeyPopShow tipShow;
        private ConcurrentDictionary<String, Object> hotkeys;

        public ListRowForPrivate()
        {
            InitializeComponent();
        }

        public ListRowForPrivate(JObject json, String fileName, bool isNewScript, 
            GameHotKeyDragTabitemKeys setNormalList)
        {
            InitializeComponent();
            // 用作回调
            NormalList = setNormalList;

            this.isNewScript = isNewScript;
            this.fileName = fileName;
            // ParsingJsonResult reads NormalList, assigned above, for the default title and the
            // VIP check. It swallows any exception, so a malformed entry still yields a row with
            // whatever fields were set before the failure.
            ParsingJsonResult(json);
            // The display label, the edit box and the tooltip all start from the parsed title.
            showLabel.Content = Title;
            editLabel.Text = Title;
            listRowForPrivate.ToolTip = Title;

            // 判断是否需要之前选择的下载的脚本
            if (NormalList.getDefPrivateSelectedBean() != null && Id.Equals(NormalList.getDefPrivateSelectedBean().id))
            {
                // Preselection goes through doClickToSelected, so a matching row also pushes its
                // script onto DragWnd and saves it locally while it is being built.
                doClickToSelected(true);
            }
        }
        
        /// <summary>
        /// Missing or empty keys come back from getValueByKey as empty strings, so every string
        /// field ends up non-null.
        /// </summary>
        private void ParsingJsonResult(JObject json)
        {
            // 解析出来单个JObject 并赋值
            try
            {
                Id = getValueByKey(json, "id");
                // Title is still empty at this point, so changeTitle only assigns the value and
                // sends no rename request.
                changeTitle(getValueByKey(json, "scriptDescription"));
                Desc = getValueByKey(json, "scriptExplain");

                if (StringHelper.IsNullOrEmpty(Title))
                {
                    // With Title still empty, this also just assigns the list's default private
                    // name, again without a server rename.
                    changeTitle(NormalList.getPrivateDefStr());
                }

                Script = getValueByKey(json, "script");
                Hotkeys = scriptToMap(Script);

                if (json.ContainsKey("isNewOrUpdate"))
                {
                    // Values 0 and 1001 keep the update flag shown; any other number, for example
                    // 1002, hides it. When the key is absent the field keeps its initial true.
                    int isNewOrUpdate = StringHelper.ParseInt(getValueByKey(json, "isNewOrUpdate"), 0);
                    switch (isNewOrUpdate)
                    {
                        case 0:
                        case 1001:
                            IsShowUpdateFlag = true;
                            break;
                        default:
                            IsShowUpdateFlag = false;
                            break;
                    }
                }

                // tg账户判断是否显示vip标识
                if (json.ContainsKey("isVip"))
                {
                    // The server's numeric isVip value is judged by the web user handler's
                    // isVipCheck, not used directly as a bool.
                    IsVip = NormalList.DragWnd.getMainForm().getWebUserHandler().isVipCheck(StringHelper.ParseInt(getValueByKey(json, "isVip"), 0));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Splits the script into lines, then splits each line at '=' into key and value. For
        /// example "W=87" gives key W and value 87, "X" gives X with an empty value, and "K=a=b"
        /// yields three parts and is skipped. An empty script returns an empty map, and an
        /// exception is logged and returns the entries added so far.
        /// </summary>
        public ConcurrentDictionary<String, Object> scriptToMap(String script)
        {
            ConcurrentDictionary<String, Object> map = new ConcurrentDictionary<String, Object>();
            if (!StringHelper.IsNullOrEmpty(script))
            {
                try
                {
                    // The pattern \n matches a real newline character.
                    String[] keys = Regex.Split(script, "\\n", RegexOptions.IgnoreCase);
                    // 版本兼容
                    if (script.Contains("\\\\n"))
                    {
                        // When the text contains two literal backslashes followed by n, lines are
                        // split on that four-character sequence instead of on newlines.
                        keys = Regex.Split(script, "\\\\\\\\n", RegexOptions.IgnoreCase);
                    }
                    foreach (String splitStr in keys)
                    {
                        String[] splitArray = splitStr.Split('=');
                        if (splitArray != null)
                        {
                            if (splitArray.Length == 1)
                            {
                                Constants.addDataToTable(map, splitArray[0], "");
                            }
                            else if (splitArray.Length == 2)
                            {
                                Constants.addDataToTable(map, splitArray[0], splitArray[1]);
                            }
                        }
                    }
                    keys = null;
                }
                catch (Exception e)
                {
                    Log.UserErr("scriptToMap - Exception.  " + e.ToString());
                }
            }

            return map;
        }

        /// <summary>
        /// Returns the value's string form, or "" when the key is absent or
        /// StringHelper.IsNullOrEmpty reports the token as empty.
        /// </summary>
        public static String getValueByKey(JObject json, String key)
        {
            if (json.ContainsKey(key))
            {
                if (!StringHelper.IsNullOrEmpty(json.GetValue(key))) {
                    return json.GetValue(key).ToString();
                }
            }

            return "";
        }

        /// <summary>
        /// JsonConvert.ToString returns a quoted, escaped JSON string literal, and the outer quotes
        /// are cut off so the body can be placed between the quotes of the hand-built JSON. For
        /// example, a"b becomes a\"b. Null becomes "", which quotes to two characters and trims to
        /// an empty string.
        /// </summary>
        private static String escapeJsonValue(Object value)
        {
            String text = value == null ? "" : value.ToString();
            String quoted = JsonConvert.ToString(text);
            return quoted.Substring(1, quoted.Length - 2);
        }

        public bool IsNewScript
        {
            get { return isNewScript; }
            set { isNewScript = value; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public bool IsShowUpdateFlag
        {
            get { return isShowUpdateFlag; }
            set { isShowUpdateFlag = value; }
        }

        public String Title
        {
            get { return title; }
            set { title = value; }
        }

        public String Desc
        {
            get { return desc; }
            set { desc = value; }
        }

        public bool IsVip
        {
            get { return isVip; }
            set { isVip = value; }
        }

        public String FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public String Script
        {
            get { return script; }
            set { script = value; }
        }

        public ConcurrentDictionary<String, Object> Hotkeys
        {
            get { return hotkeys; }
            set { hotkeys = value; }
        }

        public GameHotKeyDragTabitemKeys NormalList
        {
            get { return normalList; }
            set { normalList = value; }
        }

        /// <summary>
        /// 选择一行
        /// </summary>
        /// <param name="isNeedToSaveDefault">是否存储为默认推荐脚本</param>
        public void doClickToSelected(bool isNeedToSaveDefault)
        {
            // 判断是否需要vip用户检查
            if (IsVip && !AppCenterConstant.checkIsVip(NormalList.DragWnd))
            {
                // Stops here when the row is VIP-only and AppCenterConstant.checkIsVip rejects the
                // current user.
                return;
            }
            // 如果己经选择了的，不用处理
            if (IsSelected)
            {
                // Clicking the row that is already selected only commits any edit in progress. It
                // does not reapply or resave the script.
                clearTheInputs();
                return;
            }
            
            // setForSelected records this row with setCurSelRow before doUpdateForSelState, so the
            // list's refresh already sees it as the current row.
            setForSelected();            
            NormalList.doUpdateForSelState();
            // 设置到键位详情中
            if (NormalList.DragWnd != null)
            {
                // 保存原数据
                Log.UserInfo("doClickToSelected - select the fileName: " + FileName);
                // These assignments mark the active script on DragWnd as a private one
                // (OfficialKey false, PrivateKey true) and carry over this row's file, title,
                // description and id.
                NormalList.DragWnd.SavedFileName = FileName;
                NormalList.DragWnd.ScriptDescription = Title;
                // Replaces the four-character text backslash-r-backslash-n with two backslashes
                // followed by n, the form scriptToMap treats as its alternate line separator.
                NormalList.DragWnd.ScriptExplain = Desc.Replace("\\r\\n", "\\\\n");
                NormalList.DragWnd.ScriptId = Id;
                NormalList.DragWnd.OfficialKey = false;
                NormalList.DragWnd.PrivateKey = true;
                // NeedForceClose stays false during the switch, and saveLocalFileForPrivate sets
                // it back to true at its end.
                NormalList.DragWnd.NeedForceClose = false;
            
                // When checkNewName returns a different name, only DragWnd's description takes it,
                // and this row's Title is left unchanged.
                String newName = NormalList.checkNewName(Title, 2);
                if (!StringHelper.EqualsIgnoreCase(newName, Title))
                {
                    NormalList.DragWnd.ScriptDescription = newName;
                }
                
                NormalList.DragWnd.VipUse = IsVip;
                NormalList.DragWnd.NeedNew = true;
            
                // 保存这一套
                saveLocalFileForPrivate();
            }
        }

        /// <summary>
        /// Marks the row as current, commits any pending edit, shows the label and the selected
        /// marker, hides the list's description panel and paints the selected background.
        /// </summary>
        private void setForSelected()
        {
            IsSelected = true;
            // 设置当前已经选择的行
            NormalList.setCurSelRow(this);
            // clear 掉输入框
            clearTheInputs();

            // 展示需要的内容
            showLabel.Visibility = Visibility.Visible;
            // The edit box is hidden only after clearTheInputs, because clearTheInputs commits
            // text only while the box is still visible.
            editLabel.Visibility = Visibility.Hidden;
            selectedStatus.Visibility = Visibility.Visible;

            if (NormalList != null)
            {
                NormalList.hideDescPanel();
            }

            // 设置选中效果
            listRowForPrivate.Background = GameHotKeyDragTabitemKeys.rowSelectedColor;
        }

        public void setForUnSelected()
        {
            IsSelected = false;

            // 清理输入框
            clearTheInputs();

            // 展示需要的内容
            showLabel.Visibility = Visibility.Visible;
            // After any visible edit has been committed, the edit box is reset to the shown title
            // so leftover text is discarded.
            editLabel.Text = showLabel.Content.ToString();
            editLabel.Visibility = Visibility.Hidden;
            selectedStatus.Visibility = Visibility.Hidden;

            // 设置选中效果
            listRowForPrivate.Background = GameHotKeyDragTabitemKeys.rowUnselectedColor;
        }

        public void clearTheInputs()
        {
            // 如果编辑框在编辑，隐藏掉，然后存储到显示label中
            if (editLabel.IsVisible)
            {
                // The typed text becomes the shown title. changeTitle then sends a server rename
                // only if the existing title is non-empty and differs ignoring case.
                showLabel.Content = editLabel.Text;

                editLabel.Visibility = Visibility.Hidden;
                showLabel.Visibility = Visibility.Visible;

                // 编辑之后发送到服务端
                changeTitle(showLabel.Content.ToString());
            }
        }

        // 存储到local
        private void saveLocalFileForPrivate() {
            // This row's key map is loaded into DragWnd before the reset, so the reset and the
            // save below work on this script's hotkeys.
            NormalList.DragWnd.StorageFileHotkeys = Hotkeys;
            NormalList.DragWnd.doStartReset(false, false);
            // 判断是否需要删除原来名错误的脚本
            NormalList.deleteInvalidKeyFile();

            // The save is written under the list's default private name, not this row's FileName.
            String defName = NormalList.getDefPrivateName();
            NormalList.DragWnd.SavedFileName = defName;
            NormalList.DragWnd.doHandlerForSave(false);

            // SavedFileName is switched back to FileName right after the save, so later actions on
            // DragWnd refer to this row's file.
            NormalList.DragWnd.SavedFileName = FileName;
            NormalList.DragWnd.reloadShowHotkeyDialog();
            NormalList.DragWnd.setStateChanged();
            NormalList.DragWnd.NeedForceClose = true;
        }

        private void doClickToSelected_MouseDown(object sender, MouseButtonEventArgs e)
        {
            doClickToSelected(true);
        }

        private void editName_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a user who passes the VIP check can rename. Selecting first means the edited
            // row is also the current one.
            if (AppCenterConstant.checkIsVip(NormalList.DragWnd))
            {
                doClickToSelected(true);
                enterEditorMode();
            }
        }

        private void enterEditorMode()
        {
            // 隐藏掉label  开放编辑
            if (!editLabel.IsVisible)
            {
                showLabel.Visibility = Visibility.Hidden;
                editLabel.Visibility = Visibility.Visible;
            }
            
            // GotFocus also selects all the text, but calling SelectAll here covers the case where
            // the box already has focus.
            editLabel.SelectAll();
            editLabel.Focus();
        }

        /// <summary>
        /// Closes and forgets the open confirmation popup, so each new confirmation replaces the
        /// previous one.
        /// </summary>
        private void hideTipWnd() {
            if (tipShow != null) {
                tipShow.Hide();
                tipShow = null;
            }
        }

        private void deleteKey_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Selection happens before the network and VIP checks, so the row becomes current even
            // when deletion is not offered.
            doClickToSelected(true);
            // 判断是否netconn
            if (!NormalList.DragWnd.getMainForm().getWebUserHandler().checkServerNetConn())
            {
                NormalList.DragWnd.tipForNetworkUnavailable();
                return;
            }

            if (NormalList.DragWnd != null && AppCenterConstant.checkIsVip(NormalList.DragWnd))
            {
                hideTipWnd();
                tipShow = new KeyPopShow(NormalList.DragWnd, AppCenterConstant.TIP_LABEL);
                // Only the OK button gets a handler; the actual deletion runs from
                // deleteKey_Click.
                tipShow.okBtn.AddHandler(Button.ClickEvent, new RoutedEventHandler(deleteKey_Click));
                tipShow.ShowOkAndCancelBtn();
                tipShow.ShowWnd(GameHotkeyConstant.KEYCONFIG_DELETE_TIP);
            }
        }

        /// <summary>
        /// Runs the delete request on the calling UI thread, which blocks until postHttpStr
        /// returns, then closes the popup.
        /// </summary>
        private void deleteKey_Click(object sender, RoutedEventArgs e) {
            deletePrivateHotkey();
            hideTipWnd();
        }

        private void deletePrivateHotkey()
        {
            String url = AppCenterConstant.tgKeymapUploadUserUrl;
            String account = NormalList.DragWnd.getMainForm().getWebUserHandler().getAccount();
            // Every value goes through escapeJsonValue, so quotes or backslashes in a title or
            // account still produce valid JSON.
            String param = "{\"script_id\":\"" + escapeJsonValue(Id) + "\", \"scripte_name\":\"" + escapeJsonValue(Title)
                + "\", \"user_phone\":\"" + escapeJsonValue(account)
                + "\", \"app_pack_name\":\"" + escapeJsonValue(NormalList.DragWnd.CurrentAppObject.getPackName())
                + "\", \"method\":\"delete\", \"version\":\"" + escapeJsonValue(AppCenterConstant.getTGVersion()) + "\"}";

            String result = HttpClient.postHttpStr(url, param, Constants.TG_HTTP_GET_TIMEOUT, null, 0);

            Log.UserInfo("Request the url=" + url + ",   param=" + param);
            Log.UserInfo("Response the reslutStr=" + result);
            // A literal "null" response is handled the same way as an empty one.
            if (!StringHelper.IsNullOrEmpty(result) && !"null".Equals(result))
            {
                try
                {
                    JObject o = (JObject)JsonConvert.DeserializeObject(result);
                    if (o != null)
                    {
                        if (o.ContainsKey("status"))
                        {
                            int status = StringHelper.ParseInt(o.GetValue("status").ToString(), 0);
                            
                            // Only status 0 counts as success, and success then selects the first
                            // local script and asks the server for the private list again. Every
                            // other outcome, including a missing status or a parse error, reaches
                            // tipForDeleteFailed.
                            if (status == 0)
                            {
                                NormalList.DragWnd.tipForDeleteSuccess();
                                NormalList.doSelectFirstLocal(true);
                                NormalList.requestPrivateServer(true);
                                return;
                            }
                        }
                    }
                    else
                    {
                        Log.UserErr("deletePrivateHotkey - return json is null.");
                    }
                }
                catch (Exception e)
                {
                    Log.UserErr("deletePrivateHotkey Exception.  " + e.ToString());
                }
            }
            else
            {
                Log.UserErr("deletePrivateHotkey - reslutStr is null.  " + result);
            }

            NormalList.DragWnd.tipForDeleteFailed();
        }

        private void EditLabel_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape puts the shown title back into the box and sends nothing.
            if (e.Key == Key.Escape)
            {
                // 取消修改
                editLabel.Text = showLabel.Content.ToString();
                editLabel.Visibility = Visibility.Hidden;
                showLabel.Visibility = Visibility.Visible;
            }
            else if (e.Key == Key.Return)
            {
                // 保存修改
                showLabel.Content = editLabel.Text;
                
                editLabel.Visibility = Visibility.Hidden;
                showLabel.Visibility = Visibility.Visible;

                // The rename is sent once, when Return commits it.
                changeTitle(editLabel.Text);
            }
        }

        /// <summary>
        /// Sends a server rename only when a title already exists and the new one differs ignoring
        /// case. For example, "Aim" to "aim" or an empty Title simply assigns locally. When the
        /// network check fails it returns before assigning Title, while showLabel keeps whatever
        /// text the caller already put there.
        /// </summary>
        private void changeTitle(String newTitle)
        {
            // 本地已有文件 且 新的值和原来的不一样，需要编辑
            if (!StringHelper.IsNullOrEmpty(Title) && !StringHelper.EqualsIgnoreCase(Title, newTitle))
            {
                if (!NormalList.DragWnd.getMainForm().getWebUserHandler().checkServerNetConn())
                {
                    NormalList.DragWnd.tipForNetworkUnavailable();
                    return;
                }

                // Title is set before modifyPrivateHotkey because the request body reads Title,
                // and it keeps the new value even if the server rejects it.
                Title = newTitle;

                modifyPrivateHotkey();
            }
            else
            {
                // 主要考虑本地无文件
                Title = newTitle;
            }
        }

        private void modifyPrivateHotkey()
        {
            String url = AppCenterConstant.tgKeymapUploadUserUrl;
            String account = NormalList.DragWnd.getMainForm().getWebUserHandler().getAccount();
            String param = "{\"script_id\":\"" + escapeJsonValue(Id) + "\", \"scripte_name\":\"" + escapeJsonValue(Title)
                + "\", \"user_phone\":\"" + escapeJsonValue(account)
                + "\", \"app_pack_name\":\"" + escapeJsonValue(NormalList.DragWnd.CurrentAppObject.getPackName())
                + "\", \"method\":\"change\", \"version\":\"" + escapeJsonValue(AppCenterConstant.getTGVersion()) + "\"}";

            String result = HttpClient.postHttpStr(url, param, Constants.TG_HTTP_GET_TIMEOUT, null, 0);

            Log.UserInfo("Request the url=" + url + ",   param=" + param);
            Log.UserInfo("Response the reslutStr=" + result);
            if (!StringHelper.IsNullOrEmpty(result) && !"null".Equals(result))
            {
                try
                {
                    JObject o = (JObject)JsonConvert.DeserializeObject(result);
                    if (o != null)
                    {
                        if (o.ContainsKey("status"))
                        {
                            int status = StringHelper.ParseInt(o.GetValue("status").ToString(), 0);
                            if (status == 0)
                            {
                                // On success, DragWnd's description follows the new title.
                                NormalList.DragWnd.ScriptDescription = Title;
                                NormalList.DragWnd.tipForNameSuccess();
                                return;
                            }
                            else if (GameHotkeyConstant.HOTKEY_MODIFY_PRIVATE_TITLE_REPEAT == status)
                            {
                                // A duplicate-name status gets its own tip; any other status falls
                                // through to tipForNameFailed.
                                NormalList.DragWnd.tipForNameRepeat();
                                return;
                            }
                        }
                    }
                    else
                    {
                        Log.UserErr("modifyPrivateHotkey - return json is null.");
                    }
                }
                catch (Exception e)
                {
                    Log.UserErr("modifyPrivateHotkey Exception.  " + e.ToString());
                }
            }
            else
            {
                Log.UserErr("modifyPrivateHotkey - reslutStr is null.  " + result);
            }

            NormalList.DragWnd.tipForNameFailed();
        }

        private void ShowLabel_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The background task queues enterEditorMode back onto the UI scheduler, so the editor
            // opens after the double-click handling has returned instead of during it.
            Task.Factory.StartNew(() =>
            {
                // 异步界面赋值
                Task.Factory.StartNew(() => enterEditorMode(), new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        private void EditLabel_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                TextBox txt = sender as TextBox;
                txt.SelectAll();
                // Once the box has focus, the PreviewMouseDown hook is removed, so later clicks
                // place the caret normally.
                txt.PreviewMouseDown -= EditLabel_PreviewMouseDown;
            }
        }

        private void EditLabel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox txt = sender as TextBox;
            if (txt != null)
            {
                txt.Focus();
                // While the box is unfocused, the first click only focuses it and is marked
                // handled, so the select-all from GotFocus is not undone by that click moving the
                // caret.
                e.Handled = true;
            }
        }

        private void EditLabel_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = sender as TextBox;
            if (txt != null)
            {
                // Losing focus re-adds the hook, so the next click into the box selects all again.
                txt.PreviewMouseDown += new MouseButtonEventHandler(EditLabel_PreviewMouseDown);
            }
        }
    }
}
