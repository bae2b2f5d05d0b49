/*
 * A WPF list row that shows one official hotkey script received as JSON, and makes that script the
 * active one in the owning list's drag window when it is clicked. The constructor parses the JSON
 * into an id, title, description, VIP flag and update flag, turns the script text into a key/value
 * map, and looks up the id in the list's official map to decide whether a local copy already
 * exists. Selecting goes through doClickToSelected, which marks the row, copies the script's
 * metadata onto the drag window and saves the hotkeys locally. The first selection of a row
 * flagged as new or updated also writes the hotkeys to the official folder. Both save paths set
 * the drag window's shared SavedFileName to another name for one save and then put FileName back.
 */
using System;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EvlaZo.Common;
using EvlaZo.GameHotKey.DragControl;
using Newtonsoft.Json.Linq;
using System.Windows.Controls.Primitives;


namespace EvlaZo.GameHotKey.Widget.KeysList
{
    public partial class ListRowForOfficial : UserControl
    {
        bool isNewScript = false;
        bool isSelected = false;
        bool isCurrentOfficialKeyOnPc = false;
        /// <summary>
        /// Name used when writing to the official folder: the first group of the official-map entry
        /// when the id is already known, otherwise the row's own fileName.
        /// </summary>
        string officialKeySaveToLocalFileName = "";



        string id = "";

        /// <summary>
        /// Starts true, so a row whose JSON has no "isNewOrUpdate" key shows the update flag.
        /// </summary>
        bool isShowUpdateFlag = true;
        string title = "";
        string desc = "";
        bool isVip = false;

        string fileName = "";
        string script = "";
        /// <summary>
        /// Built by scriptToMap from the script text; saveHotkeyToOfficialFolder later adds id,
        /// description and explanation entries to this same map.
        /// </summary>
        ConcurrentDictionary<string, Object> hotkeys;
        GameHotKeyDragTabitemKeys normalList;

        /// <summary>
        /// Builds only the XAML and leaves NormalList unset; the selection and save methods
        /// dereference NormalList, so rows that get selected need the other constructor.
        /// </summary>
        public ListRowForOfficial()
        {
            InitializeComponent();
        }

        public ListRowForOfficial(JObject json, string fileName, bool isNewScript, GameHotKeyDragTabitemKeys setNormalList)
        {
            InitializeComponent();

            // Assigned before parsing, because ParsingJsonResult reads NormalList for the default
            // title and the VIP check.
            this.NormalList = setNormalList;
            this.isNewScript = isNewScript;
            this.fileName = fileName;

            ParsingJsonResult(json);
            if (this.NormalList.getOfficialMap().ContainsKey(this.Id))
            {
                // The map value is split with the group separator as a case-insensitive regex
                // pattern, and only the text before the first separator is kept as the local file
                // name.
                this.OfficialKeySaveToLocalFileName = Regex.Split(this.NormalList.getOfficialMap()[this.Id], EvlaZo.Common.GameHotkeyConstant.SCRIPT_OFFICIAL_GROUP_SEPARATOR, RegexOptions.IgnoreCase)[0];
                this.IsCurrentOfficialKeyOnPc = true;
            }
            else
            {
                this.OfficialKeySaveToLocalFileName = fileName;
                this.IsCurrentOfficialKeyOnPc = false;
            }

            showLabel.Content = Title;
            listRowForOfficial.ToolTip = Title;
            if (IsShowUpdateFlag)
            {
                updateFlag.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden, not Collapsed, so the flag keeps its layout space and the row's layout
                // does not shift.
                updateFlag.Visibility = Visibility.Hidden;
            }

            if (IsVip)
            {
                vipFlag.Content = PropertiesValue.getMessage("tg.game.setting.keys.vip.flag");
            }
            else
            {
                vipFlag.Content = PropertiesValue.getMessage("tg.game.setting.keys.notvip.flag");
                vipFlag.Foreground = Brushes.White;
                // The label's left margin stays a fixed gap past the flag: 90 - 75 = 15 for
                // English, 85 - 68 = 17 otherwise.
                if (EvlaZo.Common.LanguageUtil.isLanguageForEN_US)
                {
                    vipFlag.Width = 75;
                    showLabel.Margin = new Thickness(90, 1, 0, 1);
                }
                else
                {
                    vipFlag.Width = 68;
                    showLabel.Margin = new Thickness(85, 1, 0, 1);
                }
            }

            // A row matching the list's default selection selects itself during construction,
            // which also runs the save steps of doClickToSelected.
            if(this.NormalList.getDefOfficialSelectedBean() != null && this.Id.Equals(this.NormalList.getDefOfficialSelectedBean().id))
            {
                doClickToSelected(true);
            }
        }
        /// <summary>
        /// Any exception is swallowed, so fields read before the failure keep their values and the
        /// rest keep their defaults; hotkeys stays null if the failure comes before scriptToMap.
        /// </summary>
        void ParsingJsonResult(JObject json)
        {
            try
            {
                id = getValueByKey(json, "id");
                Title = getValueByKey(json, "scriptDescription");
                desc = getValueByKey(json, "scriptExplain");
                if (StringHelper.IsNullOrEmpty(Title))
                {
                    Title = NormalList.getOfficialDefStr();
                }

                script = getValueByKey(json, "script");
                hotkeys = scriptToMap(script);

                if (json.ContainsKey("isNewOrUpdate"))
                {
                    int value = StringHelper.ParseInt(getValueByKey(json, "isNewOrUpdate"), 0);
                    // Only 0 and 1001 show the flag. ParseInt is given 0 as its fallback, which
                    // also falls in the show case.
                    switch (value)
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

                if (json.ContainsKey("isVip"))
                {
                    // The VIP state comes from the web user handler's check of the numeric value,
                    // not from the raw JSON value.
                    isVip = (NormalList.DragWnd.getMainForm().getWebUserHandler().isVipCheck(StringHelper.ParseInt(getValueByKey(json, "isVip"), 0)) ? true : false);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Splits the text on CRLF and each line on '='. Lines starting with '#' or with an empty
        /// key are skipped. One part gives a key with an empty value, and two parts give a key and
        /// value. Lines with more than one '=' are dropped. Example: "F1=Jump" gives F1 -&gt;
        /// "Jump", "F2" gives F2 -&gt; "", and "F3=a=b" is ignored. An empty script gives an empty
        /// map, and an exception is logged and returns the entries added so far.
        /// </summary>
        public ConcurrentDictionary<string, object> scriptToMap(string script)
        {
            ConcurrentDictionary<string, object> hotkeys = new ConcurrentDictionary<string, object>();
            if (!StringHelper.IsNullOrEmpty(script))
            {
                try
                {
                    String[] blocks = Regex.Split(script, "\r\n", RegexOptions.IgnoreCase);
                    foreach (String block in blocks)
                    {
                        String[] items = block.Split(new char[] { '=' });
                        if (!StringHelper.IsNullOrEmpty(items))
                        {
                            if (StringHelper.IsNullOrEmpty(items[0]) || block.StartsWith("#"))
                            {
                                continue;
                            }
                            if (items.Length == 1)
                            {
                                Constants.addDataToTable(hotkeys, items[0], "");
                            }
                            else if (items.Length == 2)
                            {
                                Constants.addDataToTable(hotkeys, items[0], items[1]);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.UserErr("scriptToMap - Exception. " + ex.ToString());
                }
            }
            return hotkeys;
        }

        /// <summary>
        /// Returns "" for a missing or empty value, so callers never receive null.
        /// </summary>
        public static String getValueByKey(JObject json, String key)
        {
            if (json.ContainsKey(key) && !StringHelper.IsNullOrEmpty(json.GetValue(key)))
            {
                return json.GetValue(key).ToString();
            }
            return "";
        }

        /// <summary>
        /// VIP rows are refused without a VIP check, and an already selected row returns at once,
        /// so a repeated click does not save again.
        /// </summary>
        public void doClickToSelected(bool isNeedToSaveDefault)
        {
            if (IsVip && !AppCenterConstant.checkIsVip(NormalList.DragWnd))
            {
                return;
            }
            if (IsSelected)
            {
                return;
            }

            this.setForSelected();
            NormalList.doUpdateForSelState();
            if (NormalList.DragWnd != null)
            {
                Log.UserInfo("doClickToSelected - select the fileName: " + this.FileName);
                NormalList.DragWnd.SavedFileName = this.FileName;
                NormalList.DragWnd.ScriptDescription = this.Title;
                // The text is literal, not control characters. A backslash-r-backslash-n sequence
                // becomes backslash-backslash-n, for example the text a\r\nb becomes a\\nb.
                NormalList.DragWnd.ScriptExplain = this.Desc.Replace("\\r\\n", "\\\\n");
                NormalList.DragWnd.ScriptId = this.Id;
                NormalList.DragWnd.OfficialKey = true;
                NormalList.DragWnd.PrivateKey = false;

                // Held false while the window is updated; saveLocalFileForOfficial sets it back to
                // true as its last step.
                NormalList.DragWnd.NeedForceClose = false;

                // When the list returns a different name, ignoring case, only the window's
                // description takes it, and the row keeps its own Title.
                string newName = this.NormalList.checkNewName(this.Title, 2);
                if (!StringHelper.EqualsIgnoreCase(newName, this.Title))
                {
                    NormalList.DragWnd.ScriptDescription = newName;
                }
                NormalList.DragWnd.VipUse = IsVip;
                NormalList.DragWnd.NeedNew = true;
                saveLocalFileForOfficial();
            }
        }

        void setForSelected()
        {
            this.IsSelected = true;
            NormalList.setCurSelRow(this);
            if (showLabel != null)
            {
                showLabel.Visibility = Visibility.Visible;
            }

            // Selection always hides the update flag, and setForUnSelected does not show it again.
            updateFlag.Visibility = Visibility.Hidden;
            selectedStatus.Visibility = Visibility.Visible;
            // The description panel is shown only when there is a description.
            if (!StringHelper.IsNullOrEmpty(this.desc))
            {
                NormalList.showDescPanel(Title, Desc);
            }

            if (this.IsShowUpdateFlag)
            {
                // The flag is cleared before the list re-checks update state and before the
                // official copy is written, so this block runs at most once per row.
                this.IsShowUpdateFlag = false;
                this.NormalList.checkOfficialHotkeysUpdateState();
                this.saveHotkeyToOfficialFolder();
            }
            listRowForOfficial.Background = GameHotKeyDragTabitemKeys.rowSelectedColor;
        }
        public void setForUnSelected()
        {
            this.IsSelected = false;
            showLabel.Visibility = Visibility.Visible;
            selectedStatus.Visibility = Visibility.Hidden;
            listRowForOfficial.Background = GameHotKeyDragTabitemKeys.rowUnselectedColor;
        }
        /// <summary>
        /// The two catch blocks log and return, so a failed save does not stop selection. If
        /// saveToOfficial throws, SavedFileName keeps the official name, because the restore line
        /// is skipped.
        /// </summary>
        private void saveHotkeyToOfficialFolder()
        {
            try
            {
                try
                {
                    EvlaZo.Common.Constants.addDataToTable(Hotkeys, EvlaZo.Common.GameHotkeyConstant.SCRIPT_ID, Id);
                    EvlaZo.Common.Constants.addDataToTable(Hotkeys, EvlaZo.Common.GameHotkeyConstant.SCRIPT_DESCRIPTION, Title);
                    EvlaZo.Common.Constants.addDataToTable(Hotkeys, EvlaZo.Common.GameHotkeyConstant.SCRIPT_EXPLAIN, Desc);

                    if (!this.IsCurrentOfficialKeyOnPc)
                    {
                        // The name clash check runs only for scripts with no local copy yet. It
                        // gets the system hotkey folder, FileName plus the hotkey suffix, and this
                        // row.
                        NormalList.DragWnd.checkSameFileNameAndModify(EvlaZo.Common.GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER, FileName + EvlaZo.Common.GameHotkeyConstant.HOTKEY_FILE_SUFFIX, FileName, this);
                    }
                    // The window is pointed at the official file name for this one save, then set
                    // back to FileName.
                    NormalList.DragWnd.SavedFileName = this.OfficialKeySaveToLocalFileName;

                    NormalList.DragWnd.SavedFileObject.saveToOfficial(Hotkeys);
                    NormalList.DragWnd.SavedFileName = FileName;

                    Log.UserInfo("saveHotkeyToOfficialFolder - save official hotkeys to file: " + officialKeySaveToLocalFileName);
                }
                catch (Exception ex)
                {
                    Log.UserErr("saveHotkeyToOfficialFolder - save official file exception.  " + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.UserErr("saveHotkeyToOfficialFolder - Save the official file failed.  " + ex.ToString());
            }
        }

        /// <summary>
        /// The hotkeys are handed to the window, the window is reset and invalid key files are
        /// deleted before the save. This order means the save writes this row's map under the
        /// list's default official name.
        /// </summary>
        private void saveLocalFileForOfficial()
        {
            NormalList.DragWnd.StorageFileHotkeys = Hotkeys;
            NormalList.DragWnd.doStartReset(false, false);
            NormalList.deleteInvalidKeyFile();

            string saveFileName = NormalList.getDefOfficialName();
            NormalList.DragWnd.SavedFileName = saveFileName;

            NormalList.DragWnd.doHandlerForSave(false);
            // Restored right after the save so later window actions use the row's own file name.
            NormalList.DragWnd.SavedFileName = FileName;
            NormalList.DragWnd.reloadShowHotkeyDialog();
            NormalList.DragWnd.setStateChanged();

            NormalList.DragWnd.NeedForceClose = true;
        }



        /// <summary>
        /// A mouse press on the row goes through the same path as the constructor's default
        /// selection.
        /// </summary>
        private void doClickToSelected_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.doClickToSelected(true);
        }



        /// <summary>
        /// Plain field wrappers; setting them does not change any visuals, and the update methods
        /// above do that.
        /// </summary>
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
        public bool IsCurrentOfficialKeyOnPc
        {
            get { return isCurrentOfficialKeyOnPc; }
            set { isCurrentOfficialKeyOnPc = value; }
        }
        public string OfficialKeySaveToLocalFileName
        {
            get { return officialKeySaveToLocalFileName; }
            set { officialKeySaveToLocalFileName = value; }
        }
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public bool IsShowUpdateFlag
        {
            get { return isShowUpdateFlag; }
            set { isShowUpdateFlag = value; }
        }
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        public string Desc
        {
            get { return desc; }
            set { desc = value; }
        }
        public bool IsVip
        {
            get { return isVip; }
            set { isVip = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string Script
        {
            get { return script; }
            set { script = value; }
        }
        public ConcurrentDictionary<string, Object> Hotkeys
        {
            get { return hotkeys; }
            set { hotkeys = value; }
        }
        public GameHotKeyDragTabitemKeys NormalList
        {
            get { return normalList; }
            set { normalList = value; }
        }
    }
}
