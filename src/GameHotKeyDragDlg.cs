/*
 * Supports the hotkey-editing window: it edits the macro text of a grid widget, rescales macro
 * coordinates between the resolution saved with the hotkey file and the current screen, tracks
 * widgets placed on the HotKeySetPanel canvas, and loads or resets hotkeys from the saved file.
 * Opening a macro widget runs setInitMacroWidget, then initOtherParams, initDatum and initMacros,
 * in that order, because initMacros compares the resolution fields that initOtherParams fills.
 * Resetting runs doResetWork, which rereads the file and then calls doStartReset. doStartReset in
 * turn calls doClearWork and checkAppObject before rebuilding widgets per toolbox type.
 * StorageImgs (widgets grouped by Name) and InputTextMap (key code to the TextBoxes using it) are
 * shared state that addWidgetOnPanel, removeWidget and doClearWork keep in step. setStateChanged
 * and setStateNoChanged drive the Save button.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Threading;

using EvlaZo.PublicComponents;
using EvlaZo.GameHotKey;
using EvlaZo.Common;

using System.Text.RegularExpressions;
using EvlaZo.GameHotKey.Widget;
using EvlaZo.GameHotKey.Macro;
using EvlaZo.GameHotKey.Model;

namespace EvlaZo
{
    /// <summary>
    /// GameHotKeyDragDlg.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyDragDlg : System.Windows.Window
    {
        #region methods about the specified type point (define position) 指定类型点可定义位置

        /// <summary>
        /// new specify the type point(简化版 - 新增指定类型点 ： 可自定义位置).
        /// </summary>
        /// <param name="store">存储的宏的字符.</param>
        /// <returns>指定类型点.</returns>
        private System.Drawing.Point retSpecifyTypePoint(string store)
        {
            // Point.Empty, which is (0, 0), is returned whenever the line is not a valid command,
            // is not a click, shot-mode or long-press type, has fewer than two argument fields, or
            // throws while parsing. The only assignment is the last step of the try block.
            System.Drawing.Point specifyTypePoint = System.Drawing.Point.Empty;
            // A null match means the line is not handled. Otherwise group 1 is read as the command
            // type and group 2 as its argument text, and all three methods that parse macro lines
            // rely on this layout.
            Match m = MacroConstant.checkValidCmd(store);
            if (m != null)
            {
                string type = m.Groups[1].ToString();

                // Chinese type names must match exactly, while English names are compared
                // case-insensitively, so "click" and "CLICK" are both accepted.
                if (type.Equals("点击")
                    || type.Equals("Click", StringComparison.InvariantCultureIgnoreCase)
                    || type.Equals("进入射击模式")
                    || type.Equals("EnterShotMode", StringComparison.InvariantCultureIgnoreCase)
                    || type.Equals("长按")
                    || type.Equals("LongPress", StringComparison.InvariantCultureIgnoreCase))
                {
                    string tem = m.Groups[2].ToString();
                    if (tem != null)
                    {
                        tem = tem.Trim();
                    }
                    // Split treats every character of the separator constant as a delimiter. Only
                    // the first two fields are read, as X and Y, and any further fields are
                    // ignored. For example, if the separator is a space, arguments "120 340 800"
                    // give the point (120, 340).
                    string[] ss = tem == null ? new string[] { } : tem.Split(MacroConstant.MACRO_COMMAND_SEPARATOR_SPACE.ToCharArray());
                    if (ss.Length > 1)
                    {
                        try
                        {
                            int xValue = 0;
                            int yValue = 0;
                            // A blank field, for example one produced by two separators in a row,
                            // leaves that coordinate at 0 instead of failing, so a point is still
                            // produced.
                            if (ss[0].Trim() != string.Empty)
                            {
                                xValue = StringHelper.ConvertToInt(ss[0].Trim());
                            }
                            if (ss[1].Trim() != string.Empty)
                            {
                                yValue = StringHelper.ConvertToInt(ss[1].Trim());
                            }
                            specifyTypePoint = new System.Drawing.Point(xValue, yValue);
                        }
                        catch { }
                    }
                }
            }
            return specifyTypePoint;
        }

        #endregion

        #region methods about when closing the widget window(关闭透明窗体时执行方法)

        /// <summary>
        /// get the current character index when clicking on the multi-line text editor.
        /// </summary>
        private void RefreshForCharacterIndexNum()
        {
            // When the editor is blank, m_lineCount keeps its previous value rather than being
            // reset.
            if (c_MacroTextBox.Text.Trim().Length == 0)
                return;
            try
            {
                int characterIndex = c_MacroTextBox.CaretIndex;
                // m_lineCount becomes the zero-based index of the line that holds the caret, and
                // changeRowPoint uses it to choose the line it rewrites.
                m_lineCount = c_MacroTextBox.GetLineIndexFromCharacterIndex(characterIndex);
            }
            catch
            {
                // -1 stands for "no line", and changeRowPoint refuses to edit anything while it
                // holds this value.
                m_lineCount = -1;
            }
        }

        /// <summary>
        /// Init the other paramerters
        /// </summary>
        void initOtherParams()
        {
            //Note: the saved value of resolution width/height should be updated while the dialog window is opened.
            m_resolutionWidth = getMainForm().getGameControlMode().getScreenResolutionW();
            m_resolutionHeight = getMainForm().getGameControlMode().getScreenResolutionH();
            // The saved resolution and panel size come from the stored hotkey file. initMacros
            // rescales macro coordinates only when the saved resolution differs from the current
            // one read just above.
            m_resolutionSavedWidth = getMainForm().getGameControlMode().getStorageFileResolutionW();
            m_resolutionSavedHeight = getMainForm().getGameControlMode().getStorageFileResolutionH();
            m_panelSavedWidth = getMainForm().getGameControlMode().getStorageFilePanelW();
            m_panelSavedHeight = getMainForm().getGameControlMode().getStorageFilePanelH();

            // The canvas's real size is kept so that setPointShowValue can pass it to switchPoint
            // along with the current resolution when it converts a canvas position for display.
            m_panelRealWidth = (int)this.HotKeySetPanel.Width;
            m_panelRealHeight = (int)this.HotKeySetPanel.Height;
        }

        /// <summary>
        /// Set the macro widget when open setting dialog.
        /// </summary>
        /// <param name="macroWidget">macro widget</param>
        public void setInitMacroWidget(EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget macroWidget)
        {
            // Stored first because the MacroWidget property, which initMacros reads, returns this
            // field.
            m_macroWidget = macroWidget;

            // The raw saved text is shown here only briefly. initMacros later overwrites the text
            // box with the decoded and, where needed, rescaled version.
            c_MacroTextBox.Text = macroWidget.MacroSaveStr;

            //initialize other parameters
            initOtherParams();

            // A saved width or height of 1 is logged as bad data. The saved resolution is then
            // reread from configuration and the fields are refilled before any macro is rescaled,
            // so the comparison in initMacros uses the reread values.
            if (1 == m_resolutionSavedWidth || 1 == m_resolutionSavedHeight)
            {
                Log.SystemErr("setInitMacroWidget - find the error data. resolutionSavedWidth=" + m_resolutionSavedWidth
                    + ", resolutionSavedHeight= " + m_resolutionSavedHeight);

                //reread configure
                getMainForm().getGameControlMode().rereadSavedResolution();

                //re-initialize other parameters
                initOtherParams();
                Log.SystemInfo("setInitMacroWidget - reread the data. resolutionSavedWidth= " + m_resolutionSavedWidth
                    + ", resolutionSavedHeight=" + m_resolutionSavedHeight);
            }

            //init the default data.
            initDatum();
            //init the macros.
            initMacros();
        }

        /// <summary>
        /// Refreshes the caret line and fills any empty delay, loop, click and long-press boxes
        /// with their defaults. Any exception is swallowed, so a failure here never stops the
        /// dialog from opening.
        /// </summary>
        private void initDatum()
        {
            try
            {
                RefreshForCharacterIndexNum();

                if (this.c_delay_time.Text == null || this.c_delay_time.Text == string.Empty)
                {
                    this.c_delay_time.Text = DELAY_DEFVALUE;
                }
                if (this.c_loop_time.Text == null || this.c_loop_time.Text == string.Empty)
                {
                    this.c_loop_time.Text = LOOP_DEFVALUE;
                }
                // X and Y are reset together when either one is empty, so a half-filled click
                // point is never kept.
                if (this.c_click_X.Text == null || this.c_click_X.Text == string.Empty || this.c_click_Y.Text == null || this.c_click_Y.Text == string.Empty)
                {
                    this.c_click_X.Text = CLICK_X_DEFVALUE;
                    this.c_click_Y.Text = CLICK_Y_DEFVALUE;
                }
                // The long-press X, Y and wait time are likewise treated as one group: if any of
                // the three is empty, all three return to their defaults.
                if (this.c_longpress_X.Text == null || this.c_longpress_X.Text == string.Empty || this.c_longpress_Y.Text == null || this.c_longpress_Y.Text == string.Empty || this.c_longpress_time.Text == null || this.c_longpress_time.Text == string.Empty)
                {
                    this.c_longpress_X.Text = LONGPRESS_X_DEFVALUE;
                    this.c_longpress_Y.Text = LONGPRESS_Y_DEFVALUE;
                    this.c_longpress_time.Text = LONGPRESS_WAIT_DEFVALUE;
                }
            }
            catch { }
        }

        /// <summary>
        /// Init the macros.
        /// 1. firstly auto modify the macros for available on different resolution.
        /// 2. then, display them on the textbox.
        /// </summary>
        private void initMacros()
        {
            // With no macro widget set, the text box is left as it is.
            if (MacroWidget != null)
            {
                string macroValue = MacroWidget.MacroSaveStr;
                // The stored text may contain the two-character sequence backslash followed by n.
                // Turning it into a real newline lets the text be split into lines and shown on
                // separate lines.
                if (macroValue != null && macroValue.Contains("\\n"))
                {
                    macroValue = MacroWidget.MacroSaveStr.Replace("\\n", "\n");
                }
                // Rescaling happens only when the current width or height differs from the saved
                // one. When both match, the macro text is shown exactly as stored.
                if (m_resolutionWidth != m_resolutionSavedWidth || !(m_resolutionHeight == m_resolutionSavedHeight))
                {
                    if (macroValue != null && macroValue.Trim() != string.Empty)
                    {
                        // The text is split on each character of the line-break constant, and
                        // every piece is passed through switchSpecifyTypePoint, which changes only
                        // the click, shot-mode and long-press lines.
                        string[] s = macroValue.Split(MacroConstant.MACRO_COMMAND_LINE_BREAK.ToCharArray());
                        if (s.Length != 0)
                        {
                            string newValue = "";
                            // A line break is appended after every piece, including the last, so
                            // the converted text always ends with one, and empty pieces remain as
                            // empty lines.
                            for (int i = 0; i < s.Length; i++)
                            {
                                //new specify the type point(简化版 - 新增指定类型点 ： 可自定义位置).
                                newValue = newValue + switchSpecifyTypePoint(s[i]) + MacroConstant.MACRO_COMMAND_LINE_BREAK;
                            }
                            macroValue = newValue;
                        }
                    }
                }
                if (macroValue != null && macroValue != string.Empty)
                {
                    c_MacroTextBox.Text = macroValue;
                    // Places the caret after the last character of the text.
                    c_MacroTextBox.SelectionStart = macroValue.Length;
                }
                else
                {
                    c_MacroTextBox.Text = "";
                }
            }
        }

        /// <summary>
        /// new specify the type point(简化版 - 新增指定类型点 ： 可自定义位置).
        /// </summary>
        private string switchSpecifyTypePoint(string store)
        {
            // Lines that do not match, have another type or have fewer than two fields are
            // returned unchanged.
            string res = store;
            Match m = MacroConstant.checkValidCmd(store);
            if (m != null)
            {
                string type = m.Groups[1].ToString();

                // Click, shot-mode and long-press commands are rescaled here, matched the same
                // way as in retSpecifyTypePoint.
                if (type.Equals("点击")
                    || type.Equals("Click", StringComparison.InvariantCultureIgnoreCase)
                    || type.Equals("进入射击模式")
                    || type.Equals("EnterShotMode", StringComparison.InvariantCultureIgnoreCase)
                    || type.Equals("长按")
                    || type.Equals("LongPress", StringComparison.InvariantCultureIgnoreCase))
                {
                    string tem = m.Groups[2].ToString();
                    if (tem != null)
                    {
                        tem = tem.Trim();
                    }
                    string[] ss = tem == null ? new string[] { } : tem.Split(MacroConstant.MACRO_COMMAND_SEPARATOR_SPACE.ToCharArray());
                    if (ss.Length > 1)
                    {
                        try
                        {
                            int xValue = 0;
                            int yValue = 0;
                            if (ss[0].Trim() != string.Empty)
                            {
                                xValue = StringHelper.ConvertToInt(ss[0].Trim());
                                // switchCurrentResolutionPoint receives the current size, the
                                // saved size and the stored value, with widths used for X and
                                // heights used for Y. The converted number replaces the field as
                                // text.
                                ss[0] = "" + switchCurrentResolutionPoint(m_resolutionWidth, m_resolutionSavedWidth, xValue);
                            }
                            if (ss[1].Trim() != string.Empty)
                            {
                                yValue = StringHelper.ConvertToInt(ss[1].Trim());
                                ss[1] = "" + switchCurrentResolutionPoint(m_resolutionHeight, m_resolutionSavedHeight, yValue);
                            }

                            // The line is rebuilt as the matched type, one separator, and then all
                            // fields joined by the separator with none at the end. Fields after
                            // the second are copied unchanged, so a long-press duration, for
                            // example, is not rescaled.
                            res = type + MacroConstant.MACRO_COMMAND_SEPARATOR_SPACE;
                            for (int j = 0; j < ss.Length; j++)
                            {
                                if (j == ss.Length - 1)
                                {
                                    res += ss[j];
                                }
                                else
                                {
                                    res = res + ss[j] + MacroConstant.MACRO_COMMAND_SEPARATOR_SPACE;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // If a conversion throws, res still holds the original line, because
                            // it is only rebuilt after both coordinates have been converted.
                            Log.SystemErr("switch specify type point Exception.  " + e.ToString());
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Converts a canvas position into screen coordinates through switchPoint, using the
        /// current resolution and the real panel size, and shows the result in c_ShowLocation.
        /// </summary>
        public void setPointShowValue(System.Windows.Point point)
        {
            int pointX = (int)point.X;
            int pointY = (int)point.Y;
            // If either coordinate is 0, both are shown unconverted. For example, (0, 150) is
            // displayed as X 0 and Y 150.
            if (pointX != 0 && pointY != 0)
            {
                pointX = switchPoint(m_resolutionWidth, pointX, m_panelRealWidth);
                pointY = switchPoint(m_resolutionHeight, pointY, m_panelRealHeight);
            }
            //add the divider to prevent the wrong display value.
            c_ShowLocation.Content = "    " + CLICK_X_SHOW + ": " + pointX + "  " + CLICK_Y_SHOW + ": " + pointY;
        }

        /// <summary>
        /// change the selected row value by moving the mouse.
        /// </summary>
        /// <param name="x">x offset</param>
        /// <param name="y">y offset</param>
        private void changeRowPoint(int x, int y)
        {

            try
            {
                // Edits happen only while isSelectedPointRow is true. The exception handler at the
                // end leaves the text box unchanged if anything fails before the new text is
                // assigned.
                if (isSelectedPointRow)
                {
                    string[] s = c_MacroTextBox.Text.Split(MacroConstant.MACRO_COMMAND_LINE_BREAK.ToCharArray());
                    // m_lineCount has to be a real index into the split lines. It is -1 when
                    // RefreshForCharacterIndexNum could not work out the caret line.
                    if (s.Length != 0 && -1 != m_lineCount && m_lineCount <= s.Length - 1)
                    {
                        string lineText = s[m_lineCount];
                        Match m = MacroConstant.checkValidCmd(lineText);
                        if (m != null)
                        {
                            string tem = m.Groups[2].ToString();
                            if (tem != null)
                            {
                                tem = tem.Trim();
                            }
                            string[] ss = tem == null ? new string[] { } : tem.Split(MacroConstant.MACRO_COMMAND_SEPARATOR_SPACE.ToCharArray());
                            // Unlike the rescaling methods, this accepts any valid command type
                            // that has at least two fields.
                            if (ss.Length > 1)
                            {
                                // The first two fields become the new point and the rest are kept.
                                // For example, if the separator is a space, "Click 100 200 50"
                                // with x 300 and y 400 becomes "Click 300 400 50" followed by the
                                // line-break constant.
                                ss[0] = "" + x;
                                ss[1] = "" + y;
                                string newText = m.Groups[1].ToString();
                                foreach (string s2 in ss)
                                {
                                    newText = newText + MacroConstant.MACRO_COMMAND_SEPARATOR_SPACE + s2;
                                }
                                newText += MacroConstant.MACRO_COMMAND_LINE_BREAK;
                                // posIniLat points just past the text that GetLineText returns for
                                // the selected line, so joining pre, the rebuilt line and last
                                // replaces only that line and leaves the lines around it
                                // untouched.
                                string findString = c_MacroTextBox.GetLineText(m_lineCount);
                                //the first character of the specified line:
                                int posIniCurRow = c_MacroTextBox.GetCharacterIndexFromLineIndex(m_lineCount);
                                int posIniLat = posIniCurRow + findString.Length;
                                //the entire content before the specified line:
                                string pre = c_MacroTextBox.Text.Substring(0, posIniCurRow);
                                //the entire content after the specified line:
                                string last = c_MacroTextBox.Text.Substring(posIniLat);
                                string resStr = pre + newText + last;
                                c_MacroTextBox.Text = resStr;
                                // The caret is placed one position before the end offset of the
                                // old line, measured against the old line's length.
                                c_MacroTextBox.SelectionStart = posIniLat - 1;
                            }
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        #region The designated macro widget(关联的宏控件)

        /// <summary>
        /// Stays null until setInitMacroWidget stores a widget.
        /// </summary>
        public EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget MacroWidget
        {
            get
            {
                return m_macroWidget;
            }
        }

        #endregion

        #region methods about modify hotkeys (编辑热键)
        /// <summary>
        /// Reads the panel size saved under HOTKEY_PANEL_SIZE as "width,height", so "1280,720"
        /// gives a width of 1280 and a height of 720. A value that does not split into exactly two
        /// parts leaves both fields unchanged. When the key is absent, the size of the current
        /// panel display is used instead.
        /// </summary>
        private void readStoredFilePanelSize()
        {
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.HOTKEY_PANEL_SIZE))
            {
                // The field is not null here, because the ContainsKey call went through the
                // property, which creates the dictionary when it is missing.
                object panelValue = storageFileHotkeys[GameHotkeyConstant.HOTKEY_PANEL_SIZE];
                if (panelValue != null)
                {
                    string[] size = panelValue.ToString().Split(new char[] { ',' });
                    if (size != null && size.Length == 2)
                    {
                        storageFilePanelW = StringHelper.ConvertToInt(size[0]);
                        storageFilePanelH = StringHelper.ConvertToInt(size[1]);
                    }
                }
            }
            else
            {
                if (form_control.getPanelDisplay() != null)
                {
                    storageFilePanelW = form_control.getPanelDisplay().Width;
                    storageFilePanelH = form_control.getPanelDisplay().Height;
                }
            }
        }

        /// <summary>
        /// Created on first read, so the getter never returns null. If null is assigned, a new
        /// empty dictionary is created on the next read.
        /// </summary>
        public ConcurrentDictionary<string, object> StorageFileHotkeys
        {
            get
            {
                if (storageFileHotkeys == null)
                {
                    storageFileHotkeys = new ConcurrentDictionary<string, object>();
                }
                return storageFileHotkeys;
            }
            set { storageFileHotkeys = value; }
        }

        /// <summary>
        /// Loading order: choose the file name from the app's pack name, open and reload the hotkey
        /// file, copy all of its hotkeys, and then read the resolution and the panel size. The
        /// panel size has to come after the copy because it is read from the hotkeys just loaded.
        /// </summary>
        private void initOperation()
        {
            if (!StringHelper.IsNullOrEmpty(CurrentAppObject.getPackName()))
            {
                // If a file object already exists at this point, the SavedFileName setter also
                // gives it the new file name.
                SavedFileName = getMainForm().getGameControlMode().checkWhetherOfficialOrPrivateBeingUsed(CurrentAppObject.getPackName());
            }

            //read hotkeys from the file.
            SavedFileObject = new GameHotkeyValue(getMainForm(), SavedFileName, false);

            //reload settings from configure file
            if (SavedFileObject.Settings != null)
            {
                // Reloads the settings object so that values changed on disk are picked up before
                // the hotkeys are read.
                SavedFileObject.Settings.reload();
            }

            // Replaces the stored-hotkey map completely with the file contents.
            // readStoredFilePanelSize below depends on this map.
            StorageFileHotkeys = SavedFileObject.getAllHotkeys();
            readCurrentResolution();
            readStoredFilePanelSize();

            RefreshAdvanceSettingIsChecked();
        }

        public GameHotkeyValue SavedFileObject
        {
            get
            {
                return savedFileObject;
            }
            set { savedFileObject = value; }
        }

        /// <summary>
        /// Reading this has a side effect: while SavedFileObject is null, checkAppObject runs first
        /// and may fill or clear state.
        /// </summary>
        public string SavedFileName
        {
            get
            {
                if (SavedFileObject == null)
                {
                    checkAppObject();
                }
                return savedFileName;
            }
            set
            {
                // Besides storing the name, the setter passes the name plus the hotkey file suffix
                // to the existing file object, so both stay in step.
                savedFileName = value;
                if (SavedFileObject != null)
                {
                    SavedFileObject.setKeyboardFileName(savedFileName + GameHotkeyConstant.HOTKEY_FILE_SUFFIX);
                }
            }
        }

        /// <summary>
        /// Does work only while currentAppObject is null. Because CurrentAppObject returns that
        /// same field, the check on the next line sees null on this path, and the stored-hotkey map
        /// is cleared.
        /// </summary>
        private void checkAppObject()
        {
            if (currentAppObject == null)
            {
                currentAppObject = CurrentAppObject;
                if (CurrentAppObject != null && CurrentAppObject.getPackName() != null)
                {
                    SavedFileName = CurrentAppObject.getPackName();
                    SavedFileObject = new GameHotkeyValue(getMainForm(), SavedFileName, false);
                    StorageFileHotkeys = SavedFileObject.getAllHotkeys();
                }
                else
                {
                    StorageFileHotkeys.Clear();
                }
            }
        }

        public EvlaZo.GameHotKey.Model.CurrentAppObject CurrentAppObject
        {
            get
            {
                return currentAppObject;
            }
            set { currentAppObject = value; }
        }

        /// <summary>
        /// The screen resolution is updated only when both the connection logic and the panel
        /// display exist. Otherwise the previous values remain.
        /// </summary>
        private void readCurrentResolution()
        {
            if (form_control.getConnectionLogic() != null && form_control.getPanelDisplay() != null)
            {
                calResolution(form_control.getConnectionLogic().deviceInfo.DevWidth, form_control.getConnectionLogic().deviceInfo.DevHeight);
            }
        }

        /// <summary>
        /// Writes screenResolutionW and screenResolutionH, not the m_resolution fields that
        /// initMacros and setPointShowValue use.
        /// </summary>
        private void calResolution(int sWidth, int sHeight)
        {
            screenResolutionW = sWidth;
            screenResolutionH = sHeight;

            Log.SystemInfo("Game hotkey setting - read the screen resolution: width=" + screenResolutionW + ", height=" + screenResolutionH);
        }

        /// <summary>
        /// Removes at most one widget: the first default-type widget whose input text is empty.
        /// Widgets are looked up under the DEFAULT toolbox type string in StorageImgs.
        /// </summary>
        public void delEmptySingleInputText(string toolKey)
        {

            if (StorageImgs != null && StorageImgs.Count > 0)
            {
                if (StorageImgs.ContainsKey(GameHotkeyConstant.ToolboxType.DEFAULT.ToString()))
                {
                    List<EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget> widgetList = StorageImgs[GameHotkeyConstant.ToolboxType.DEFAULT.ToString()];
                    if (widgetList != null && widgetList.Count > 0)
                    {
                        foreach (EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget o in widgetList)
                        {
                            if (o is GameHotKeyForDefault)
                            {
                                GameHotKeyForDefault widget = o as EvlaZo.GameHotKey.Widget.GameHotKeyForDefault;
                                if (widget.getInputText() == string.Empty && widget.getInputText() == "")
                                {
                                    removeWidget(widget);
                                    // The break is needed because removeWidget deletes from the
                                    // same list that foreach is walking. Continuing to enumerate a
                                    // List<T> after it has changed throws
                                    // InvalidOperationException.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void addWidgetOnPanel(EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget imageWidget, System.Windows.Rect rect)
        {
            // The widget takes its size from rect, and after it joins the canvas its position is
            // set through Canvas attached properties.
            imageWidget.Width = rect.Width;
            imageWidget.Height = rect.Height;
            HotKeySetPanel.Children.Add(imageWidget);
            Canvas.SetLeft(imageWidget, rect.Left);
            Canvas.SetTop(imageWidget, rect.Top);
            // Only the first TextBox inside the widget gets focus, so the user can type a key into
            // it straight away.
            List<TextBox> textboxList = this.GetChildObjects<TextBox>(imageWidget);
            if (textboxList != null && textboxList.Count > 0)
            {
                foreach (TextBox tb in textboxList)
                {
                    tb.Focus();
                    break;
                }
            }

            // Raises the new widget above every existing child so it is not hidden behind older
            // widgets.
            setSelectedWidgetOnTop(imageWidget, HotKeySetPanel);

            // StorageImgs groups widgets by their Name, and a list is created the first time a
            // name is seen. removeWidget and delEmptySingleInputText look widgets up by the same
            // key.
            if (!StorageImgs.ContainsKey(imageWidget.Name))
            {
                StorageImgs.Add(imageWidget.Name, new List<EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget>());
            }
            StorageImgs[imageWidget.Name].Add(imageWidget);
        }

        /// <summary>
        /// Sets the selected widget on top of the canvas.
        /// </summary>
        /// <param name="selectedWidget">The selected widget.</param>
        /// <param name="canvas">The canvas.</param>
        public void setSelectedWidgetOnTop(UIElement selectedWidget, Canvas canvas)
        {
            // Sets the widget's z-index to one more than the highest among the other children. For
            // example, if the others have 0, 3 and 2, the widget gets 4. The other children keep
            // their values, so each new selection raises the number further.
            if (selectedWidget == null) return;
            if (canvas == null) return;
            if (canvas.Children == null && !(canvas.Children.Count > 1)) return;

            var otherControls = canvas.Children.OfType<UIElement>().Where(x => x != selectedWidget);

            // If the selected widget is the only child, its z-index is left unchanged.
            if (otherControls.Count() > 0)
            {
                int maxz = otherControls.Max(x => Panel.GetZIndex(x));
                Panel.SetZIndex(selectedWidget, maxz + 1);
            }
        }

        /// <summary>
        /// Created on first read, so the getter never returns null. It maps a widget Name to the
        /// widgets with that name that are on the canvas.
        /// </summary>
        public Dictionary<string, List<EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget>> StorageImgs
        {
            get
            {
                if (storageImgs == null)
                {
                    storageImgs = new Dictionary<string, List<EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget>>();
                }
                return storageImgs;
            }
            set { storageImgs = value; }
        }

        /// <summary>
        /// Remove the specify widget from canvas
        /// </summary>
        /// <param name="widget">the specific widget that need remove from canvas.</param>
        public void removeWidget(EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget widget)
        {
            // The Dictionary indexer throws KeyNotFoundException when the Name is not a key, so
            // the widget must be registered under its Name, as addWidgetOnPanel does.
            List<EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget> widgetList = StorageImgs[widget.Name];
            if (widgetList != null && widgetList.Count > 0)
            {
                if (widgetList.Contains(widget))
                {
                    //remove inputText from map bean.
                    removeSavedInputTextByWidget(widget);
                    widgetList.Remove(widget);
                    HotKeySetPanel.Children.Remove(widget);
                    // The edited state is set only when the widget really was in its list, so a
                    // call that removes nothing does not enable Save.
                    setStateChanged();
                }
                // An emptied list is dropped, so a Name key is either absent or maps to at least
                // one widget after this method.
                if (widgetList.Count == 0)
                {
                    StorageImgs.Remove(widget.Name);
                }
            }
            Log.SystemDebug("Game hotkey setting - the list of saved components after removal is：" + StorageImgs);
        }

        /// <summary>
        /// Marks unsaved changes, cancels any pending forced close, and enables Save if it was
        /// disabled.
        /// </summary>
        public void setStateChanged()
        {
            isStateChanged = true;
            NeedForceClose = false;
            if (this.SaveBtn != null && !this.SaveBtn.IsEnabled)
            {
                this.SaveBtn.IsEnabled = true;
            }
        }

        /// <summary>
        /// Clears the edited flag and disables Save. Unlike setStateChanged, it leaves
        /// NeedForceClose unchanged.
        /// </summary>
        public void setStateNoChanged()
        {
            isStateChanged = false;
            if (this.SaveBtn != null && this.SaveBtn.IsEnabled)
            {
                this.SaveBtn.IsEnabled = false;
            }
        }

        public bool NeedForceClose
        {
            get { return isNeedForceClose; }
            set { isNeedForceClose = value; }
        }

        /// <summary>
        /// Remog current TextBox by the widget.
        /// </summary>
        /// <param name="widget"></param>
        private void removeSavedInputTextByWidget(EvlaZo.GameHotKey.Widget.GameHotKeyGridWidget widget)
        {
            // For each TextBox inside the widget, works out which key text the widget holds for
            // that box and removes that box from InputTextMap.
            List<TextBox> textBoxes = this.GetChildObjects<TextBox>(widget);
            if (textBoxes != null && textBoxes.Count > 0)
            {
                foreach (TextBox tb in textBoxes)
                {
                    string text = "";
                    // Single-key widget types return the same getInputText for every box. The
                    // three four-direction types choose top, bottom, right or left text by
                    // matching the box's Tag to the UP, DOWN, RIGHT or LEFT names. A box with no
                    // matching Tag, or a type not listed, keeps the empty text, which
                    // removeInputText ignores.
                    if (widget is GameHotKeyForDefault)
                    {
                        GameHotKeyForDefault hotKeyWidget = widget as GameHotKeyForDefault;
                        text = hotKeyWidget.getInputText();
                    }
                    else if (widget is GameHotKeyForDirection)
                    {
                        GameHotKeyForDirection hotKeyWidget = widget as GameHotKeyForDirection;
                        if (tb.Tag != null)
                        {
                            if (GameHotkeyConstant.KEY.UP.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getTopText();
                            }
                            else if (GameHotkeyConstant.KEY.DOWN.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getBottomText();
                            }
                            else if (GameHotkeyConstant.KEY.RIGHT.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getRightText();
                            }
                            else if (GameHotkeyConstant.KEY.LEFT.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getLeftText();
                            }
                        }
                    }
                    else if (widget is GameHotKeyForFourViewSlide)
                    {
                        GameHotKeyForFourViewSlide hotKeyWidget = widget as GameHotKeyForFourViewSlide;
                        if (tb.Tag != null)
                        {
                            if (GameHotkeyConstant.KEY.UP.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getTopText();
                            }
                            else if (GameHotkeyConstant.KEY.DOWN.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getBottomText();
                            }
                            else if (GameHotkeyConstant.KEY.RIGHT.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getRightText();
                            }
                            else if (GameHotkeyConstant.KEY.LEFT.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getLeftText();
                            }
                        }
                    }
                    else if (widget is GameHotKeyForViewSlide)
                    {
                        GameHotKeyForViewSlide hotKeyWidget = widget as GameHotKeyForViewSlide;
                        if (tb.Tag != null)
                        {
                            if (GameHotkeyConstant.KEY.UP.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getTopText();
                            }
                            else if (GameHotkeyConstant.KEY.DOWN.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getBottomText();
                            }
                            else if (GameHotkeyConstant.KEY.RIGHT.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getRightText();
                            }
                            else if (GameHotkeyConstant.KEY.LEFT.ToString().Equals(tb.Tag.ToString()))
                            {
                                text = hotKeyWidget.getLeftText();
                            }
                        }
                    }
                    else if (widget is EvlaZo.GameHotKey.Widget.GameHotKeyForTarget)
                    {
                        EvlaZo.GameHotKey.Widget.GameHotKeyForTarget hotKeyWidget = widget as EvlaZo.GameHotKey.Widget.GameHotKeyForTarget;
                        text = hotKeyWidget.getInputText();
                    }
                    else if (widget is GameHotKeyForContinuousClick)
                    {
                        GameHotKeyForContinuousClick hotKeyWidget = widget as GameHotKeyForContinuousClick;
                        text = hotKeyWidget.getInputText();
                    }
                    else if (widget is GameHotKeyForRightMouseMove)
                    {
                        GameHotKeyForRightMouseMove hotKeyWidget = widget as GameHotKeyForRightMouseMove;
                        text = hotKeyWidget.getInputText();
                    }
                    else if (widget is EvlaZo.GameHotKey.Widget.GameHotKeyForSmartCasting)
                    {
                        EvlaZo.GameHotKey.Widget.GameHotKeyForSmartCasting hotKeyWidget = widget as EvlaZo.GameHotKey.Widget.GameHotKeyForSmartCasting;
                        text = hotKeyWidget.getInputText();
                    }
                    else if (widget is EvlaZo.GameHotKey.Widget.GameHotKeyForMacro)
                    {
                        EvlaZo.GameHotKey.Widget.GameHotKeyForMacro hotKeyWidget = widget as EvlaZo.GameHotKey.Widget.GameHotKeyForMacro;
                        text = hotKeyWidget.getInputText();
                    }

                    removeInputText(text, tb);

                    //recover the background color for previous repeated TextBox.
                    int key = KeyCodeMap.getKeyCode(text);
                    // The Hashtable indexer returns null for a missing key and "as" keeps it null,
                    // so codes that are no longer present are skipped. When exactly one box still
                    // uses the code, it is no longer a duplicate and its text goes back to white.
                    // For example, if boxes A and B shared a key, removing A leaves [B] and turns
                    // B white.
                    List<System.Windows.Controls.TextBox> repeatList = InputTextMap[key] as List<System.Windows.Controls.TextBox>;
                    if (repeatList != null && repeatList.Count == 1)
                    {
                        repeatList[0].Foreground = new SolidColorBrush(System.Windows.Media.Colors.White);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the map about input text. {{ key: keyCode, value: <TextBox List>}}
        /// </summary>
        /// <value>
        /// The input text map.
        /// </value>
        public Hashtable InputTextMap
        {
            // Created on first read. It maps an integer key code to the list of TextBoxes bound to
            // that key, so a list with more than one box means the same key is assigned in several
            // places.
            get
            {
                if (inputTextMap == null)
                {
                    inputTextMap = new Hashtable();
                }
                return inputTextMap;
            }
            set { inputTextMap = value; }
        }

        /// <summary>
        /// remove the specified input text–删除指定按键框中的字符
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="tb">The tb.</param>
        public void removeInputText(string text, System.Windows.Controls.TextBox tb)
        {
            // Null or empty text is ignored. The key code is worked out the same way as in
            // removeSavedInputTextByWidget, so both methods refer to the same entry.
            if (text != null && text != string.Empty && text.Length != 0 && text != "")
            {
                int key = KeyCodeMap.getKeyCode(text);
                if (InputTextMap.ContainsKey(key))
                {
                    System.Collections.Generic.List<System.Windows.Controls.TextBox> textBoxList = InputTextMap[key] as System.Collections.Generic.List<System.Windows.Controls.TextBox>;
                    // If the list has exactly one box and tb is null or that box, the whole code
                    // is removed. Otherwise only tb is taken out. For example, [A] with A removes
                    // the key, [A, B] with A leaves [B], and [A, B] with null changes nothing.
                    if (textBoxList != null && textBoxList.Count == 1 && (tb == null || textBoxList.Contains(tb)))
                    {

                        InputTextMap.Remove(key);
                    }
                    else
                    {
                        if (tb != null && textBoxList.Contains(tb))
                        {
                            textBoxList.Remove(tb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Do reset work.
        /// </summary>
        /// <param name="isResetToSystemSetting">Is it reset to system setting.</param>
        /// <param name="isNeedToSave">if set to <c>true</c> [is need to save].</param>
        /// <param name="isNeedOpenOperationPanel">if set to <c>true</c> [is need open operation panel].</param>
        public void doResetWork(bool isResetToSystemSetting, bool isNeedToSave, bool isNeedOpenOperationPanel)
        {
            // Logs all three flags before any state is changed.
            Log.SystemInfo("doResetWork - isResetToSystemSetting={" + isResetToSystemSetting.ToString() + "}, isNeedToSave={"
                + isNeedToSave.ToString() + "}, isNeedOpenOperationPanel={" + isNeedOpenOperationPanel.ToString() + "}. ");

            //read hotkeys from the file.
            SavedFileObject = new GameHotkeyValue(getMainForm(), SavedFileName, false);

            //reload settings from configure file
            if (SavedFileObject.Settings != null)
            {
                SavedFileObject.Settings.reload();
            }

            // The hotkey file is reread and its map copied before doStartReset, so the widgets are
            // rebuilt from what is on disk rather than from the edits on the canvas.
            StorageFileHotkeys = SavedFileObject.getAllHotkeys();

            doStartReset(isNeedToSave, isNeedOpenOperationPanel);
        }

        /// <summary>
        /// Do start reset.
        /// </summary>
        /// <param name="isNeedToSave">if set to <c>true</c> [is need to save].</param>
        /// <param name="isNeedOpenOperationPanel">if set to <c>true</c> [is need open operation panel].</param>
        public void doStartReset(bool isNeedToSave, bool isNeedOpenOperationPanel)
        {
            Log.SystemInfo("doStartReset - isNeedToSave={" + isNeedToSave.ToString() + "}, isNeedOpenOperationPanel={" + isNeedOpenOperationPanel.ToString() + "}. ");
            //to fix bug 42344--按键编辑程序panel没有插件或关联游戏依然可以编辑--这样做可以保证还原/启动后当前app对象的接收
            doClearWork();
            checkAppObject();
            if (OptionalSets != null)
            {
                // Clears the optional settings so that none carry over from before the reset.
                OptionalSets.Clear();
            }
            RefreshAdvanceSettingIsChecked();
            //调用此方法，对同一个应用来说，中途改变分屏设置时，可使更改的设置立即生效
            readStoredFilePanelSize();
            // With isNeedToSave true, Save is enabled so the reset result can be written. With
            // false, Save is disabled and the panel counts as unchanged.
            if (isNeedToSave)
            {
                setStateChanged();
            }
            else
            {
                setStateNoChanged();
            }
            Log.SystemInfo("GameHotkeySetPanel ---> hotkeys = [" + StorageFileHotkeys + "]");
            // Widgets are rebuilt only when the file has hotkeys and an app object is present.
            // Each toolbox type is rebuilt in turn in a fixed order.
            if (StorageFileHotkeys.Count > 0)
            {
                if (CurrentAppObject != null)
                {
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.DEFAULT.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.DIRECTION.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.SLIDE.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.AIM.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.FIRE.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.MACRO.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.CONTINUOUS_CLICK.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.SMART_CASTING.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.CUSTOM_SLIDE.ToString());
                    resetWidgetWithInput(GameHotkeyConstant.ToolboxType.RIGHT_MOUSE_CLICK_MOVE.ToString());
                }
            }
        }

        /// <summary>
        /// Created on first read, so doStartReset can clear it even if nothing has been stored yet.
        /// </summary>
        private Dictionary<string, object> OptionalSets
        {
            get
            {
                if (optionalSets == null)
                {
                    optionalSets = new Dictionary<string, object>();
                }
                return optionalSets;
            }
            set { optionalSets = value; }
        }

        /// <summary>
        /// do clear work/reset/close panel
        /// </summary>
        public void doClearWork()
        {
            if (this.HotKeySetPanel.Children != null)
                this.HotKeySetPanel.Children.Clear();
            // Save is enabled when a file object exists and disabled otherwise. doStartReset
            // overrides this with its own isNeedToSave choice.
            if (SavedFileObject == null)
            {
                setStateNoChanged();
            }
            else
            {
                setStateChanged();
            }

            // StorageImgs and InputTextMap are emptied together with the canvas, so neither keeps
            // widgets or TextBoxes that are no longer shown.
            StorageImgs.Clear();
            InputTextMap.Clear();
        }

        /// <summary>
        /// Maps four specific key-code strings to other codes and returns any other text unchanged.
        /// The text must not be null, because Equals is called on it.
        /// </summary>
        private string CompatibleJavaCode(string text)
        {
            // The else-if chain applies at most one mapping per call. "47" becomes "191" and is
            // returned without going on to "111", while "191" passed in directly becomes "111".
            if (text.Equals("10"))
            {
                text = "13";
            }
            else if (text.Equals("155"))
            {
                text = "45";
            }
            else if (text.Equals("47"))
            {
                text = "191";
            }
            else if (text.Equals("191"))
            {
                text = "111";
            }
            return text;
        }
        #endregion
    }
}
