/*
 * Core of the hotkey editor window: the constructor, its state fields, the scheme-info properties,
 * the tip popups, the checks run before saving, the coordinate conversions, switching between the
 * key-map and macro panels, and the button handlers. Form_Control first calls ShowDragDlg to size
 * the canvas and lay it over the phone panel, then startShowKeys to load the app's scheme, start
 * the scheme lists, reset the widgets and show the window. The shared state includes StorageImgs
 * (widgets listed under their ToolboxType name), InputTextMap (text boxes per key value) and
 * OptionalSets, along with the resolution and panel sizes the conversions scale by. Most buttons
 * pass their work on to toolForSaveAll, toolForClose, toolForClear, toolForHelp or doStartReset.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvlaZo.Common;
using EvlaZo.GameHotKey;
using EvlaZo.GameHotKey.DragControl;
using EvlaZo.GameHotKey.Macro;
using EvlaZo.GameHotKey.Model;
using EvlaZo.GameHotKey.Widget;
using EvlaZo.GameHotKey.Widget.KeysList;

namespace EvlaZo
{
    /// <summary>
    /// 游戏热键设置的对话框类[拖拽版本] - 构造、字段、按钮响应和界面切换
    /// </summary>
    public partial class GameHotKeyDragDlg : Window
    {
        //宏编辑区默认值
        private const string DELAY_DEFVALUE = "100";
        private const string LOOP_DEFVALUE = "1";
        private const string CLICK_X_DEFVALUE = "0";
        private const string CLICK_Y_DEFVALUE = "0";
        private const string CLICK_X_SHOW = "X";
        private const string CLICK_Y_SHOW = "Y";
        private const string LONGPRESS_X_DEFVALUE = "0";
        private const string LONGPRESS_Y_DEFVALUE = "0";
        private const string LONGPRESS_WAIT_DEFVALUE = "1000";

        private Form_Control form_control = null;
        private GameHotKeyDragTabitemKeys tabitemKeys = null;

        //宏编辑
        private GameHotKeyGridWidget m_macroWidget = null;
        /// <summary>
        /// Set to -1 when the caret is on no usable macro row; isSelectedPointRow is derived from
        /// it each time the macro text selection changes.
        /// </summary>
        private int m_lineCount = -1;
        private bool isSelectedPointRow = false;

        //分辨率与画布
        private int m_panelRealWidth = 0;
        /// <summary>
        /// m_panelRealWidth/Height together with m_resolutionWidth/Height convert a canvas click
        /// into a device point in HotKeySetPanel_MouseLeftButtonDown.
        /// </summary>
        private int m_panelRealHeight = 0;
        private int m_panelSavedWidth = 0;
        private int m_panelSavedHeight = 0;
        private int m_resolutionWidth = 0;
        private int m_resolutionHeight = 0;
        private int m_resolutionSavedWidth = 0;
        private int m_resolutionSavedHeight = 0;
        /// <summary>
        /// screenResolutionH is the numerator when switchMobilePointRadius converts the cast range
        /// into device pixels.
        /// </summary>
        private int screenResolutionW = 0;
        private int screenResolutionH = 0;
        private int storageFilePanelW = 0;
        private int storageFilePanelH = 0;
        private double widgetScale = 1;

        //状态
        private bool isStateChanged = false;
        private bool isNeedForceClose = false;
        private bool isReadSystemConfigForAimMode = false;
        private bool isOfficialKey = false;
        private bool isPrivateKey = false;
        private bool isNeedNew = false;
        private bool isVipUse = false;

        //键位数据
        private ConcurrentDictionary<string, object> storageFileHotkeys = null;
        /// <summary>
        /// Keys are ToolboxType names, as produced by ToString; the toolbox allows at most one
        /// widget in the lists for direction, aim, fire, slide, perspective slide and
        /// right-mouse-move.
        /// </summary>
        private Dictionary<string, List<GameHotKeyGridWidget>> storageImgs = null;
        private string savedFileName = null;
        private GameHotkeyValue savedFileObject = null;
        private CurrentAppObject currentAppObject = null;
        /// <summary>
        /// Each value is read as a List&lt;TextBox&gt; holding the boxes that use one key; any list
        /// longer than one counts as a conflict.
        /// </summary>
        private Hashtable inputTextMap = null;
        /// <summary>
        /// Optional scheme switches, such as GameHotkeyConstant.SMART_KEY_STATE, which
        /// smartSwitch_Click writes.
        /// </summary>
        private Dictionary<string, object> optionalSets = null;
        private KeyPopShow closeToSaveTip = null;

        //方案信息
        private string scriptDescription = null;
        private string newScriptDescription = null;
        private string scriptExplain = null;
        private string scriptId = null;
        private int smartCastRange = 0;
        /// <summary>
        /// Starts as true, so the title bar drags the window until IsNeedDragMove is set to false.
        /// </summary>
        private bool isNeedDragMove = true;

        /// <summary>
        /// The order matters: named elements exist only after InitializeComponent, and the toolbox
        /// needs its DragDlg set before the user can click it.
        /// </summary>
        public GameHotKeyDragDlg(Form_Control mainForm)
        {
            InitializeComponent();
            this.form_control = mainForm;
            // A WinForms form cannot be a WPF Owner, so its handle is set as the native owner.
            new System.Windows.Interop.WindowInteropHelper(this).Owner = mainForm.Handle;

            // Sets the button and label texts on the named elements, so it must run after
            // InitializeComponent.
            InitShowText();
            // The toolbox click handler uses this reference to reach StorageImgs and the canvas.
            c_Toolbox.DragDlg = this;
            // The scheme lists touch the named elements in their constructor, so they come after
            // InitializeComponent.
            tabitemKeys = new GameHotKeyDragTabitemKeys(this);
        }

        private void InitShowText()
        {
            SaveBtn.Content = GameHotkeyConstant.BTN_TIP_7;
            c_ResetBtn.Content = GameHotkeyConstant.BTN_TIP_6;
            c_ClearBtn.Content = GameHotkeyConstant.BTN_TIP_5;
            c_HelpBtn.Content = GameHotkeyConstant.BTN_TIP_8;
            c_CloseBtn.Content = GameHotkeyConstant.BTN_TIP_9;
            c_NewBtn.Content = PropertiesValue.getMessage("tg.hotkey.setting.hotkey.new");
            c_DeleteBtn.Content = PropertiesValue.getMessage("tg.hotkey.setting.hotkey.delete");
            smartSwitch.Content = PropertiesValue.getMessage("tg.hotkey.setting.smartkey.switch");
            c_MacroCloseBtn.Content = PropertiesValue.getMessage("tc.macro.close");
            c_DelayLabel.Text = MacroConstant.MACRO_COMMAND_DELAY_DESC;
            c_LoopLabel.Text = MacroConstant.MACRO_COMMAND_LOOP_DESC;
            c_ClickLabel.Text = MacroConstant.MACRO_COMMAND_CLICK_DESC;
            c_LongPressLabel.Text = MacroConstant.MACRO_COMMAND_LONGPRESS_DESC;
            c_ClickRemark.Text = MacroConstant.MACRO_COMMAND_CLICK_DESC_REMARK;
        }

        /// <summary>
        /// Puts the canvas over the phone panel. Form and panel values are in WPF units; the panel
        /// lies inside the tab page, so the canvas goes where the panel is on screen, as the
        /// overlay is placed (Form_Control sets the window's Left/Top).
        /// </summary>
        public void ShowDragDlg(double formX, double formY, double formW, double formH, double panelX, double panelY, double panelW, double panelH)
        {
            Log.SystemInfo("ShowDragDlg - form={" + formX + "," + formY + "," + formW + "," + formH + "}, panel={"
                + panelX + "," + panelY + "," + panelW + "," + panelH + "}.");
            // The canvas needs a real size: widgets, the save bounds and the cast range read it.
            this.HotKeySetPanel.Width = (int)panelW;
            this.HotKeySetPanel.Height = (int)panelH;
            // The WinForms panel's screen origin, in device pixels; dividing by the DPI ratio
            // gives WPF units, and subtracting the window's Left/Top makes it window-relative. For
            // example, x=300 at ratio 1.5 with Left=100 gives a margin of 300/1.5-100=100.
            System.Drawing.Point panelPos = form_control.getPanelDisplay().PointToScreen(System.Drawing.Point.Empty);
            this.HotKeySetPanel.Margin = new Thickness(panelPos.X / form_control.DpiRatio_X - this.Left,
                panelPos.Y / form_control.DpiRatio_Y - this.Top, 0, 0);
        }

        /// <summary>
        /// Loads the scheme in use for the app, starts the three scheme lists and shows the editor.
        /// </summary>
        public void startShowKeys(CurrentAppObject appObject)
        {
            this.CurrentAppObject = appObject;
            // A null app skips initOperation, but the lists still start and the reset and Show
            // still run.
            if (appObject == null)
            {
                Log.SystemWarning("startShowKeys - the current app object is null.");
            }
            else
            {
                initOperation();
            }
            tabitemKeys.startHandler();
            // The Reset button calls the same method with true as its first argument.
            doStartReset(false, false);
            this.Show();
        }

        public bool IsNeedDragMove
        {
            get { return isNeedDragMove; }
            set { isNeedDragMove = value; }
        }

        public Form_Control getMainForm()
        {
            return form_control;
        }

        #region 方案信息

        /// <summary>
        /// Setting the name also sets the name the next save writes, so a local save writes the
        /// name of the scheme chosen; the official/private save prompt replaces it afterwards.
        /// </summary>
        public string ScriptDescription
        {
            get { return scriptDescription; }
            set
            {
                scriptDescription = value;
                newScriptDescription = value;
            }
        }

        public string ScriptExplain
        {
            get { return scriptExplain; }
            set { scriptExplain = value; }
        }

        public string ScriptId
        {
            get { return scriptId; }
            set { scriptId = value; }
        }

        public bool OfficialKey
        {
            get { return isOfficialKey; }
            set { isOfficialKey = value; }
        }

        public bool PrivateKey
        {
            get { return isPrivateKey; }
            set { isPrivateKey = value; }
        }

        public bool VipUse
        {
            get { return isVipUse; }
            set { isVipUse = value; }
        }

        public bool NeedNew
        {
            get { return isNeedNew; }
            set { isNeedNew = value; }
        }

        /// <summary>
        /// 没有本地方案时，清除方案信息
        /// </summary>
        public void clearOtherParams()
        {
            // Clearing ScriptDescription through its setter clears the name the next save writes
            // as well.
            ScriptId = null;
            ScriptDescription = null;
            ScriptExplain = null;
            OfficialKey = false;
            PrivateKey = false;
            VipUse = false;
            NeedNew = false;
        }

        #endregion

        #region 智能施法范围

        /// <summary>
        /// Diameter of the cast range preview, in canvas units.
        /// </summary>
        public int SmartCastRange
        {
            get { return smartCastRange; }
            set { smartCastRange = value; }
        }

        /// <summary>
        /// The cast range is taken around the middle of the game screen (where the character
        /// stands), so the circle is centred on the canvas.
        /// </summary>
        public void setSmartCastRangeLocaton()
        {
            // The range is a diameter, so it becomes both the width and height of the circle.
            c_SmartCastRange.Width = SmartCastRange;
            c_SmartCastRange.Height = SmartCastRange;
            // The panel's margin is added because the circle is positioned in the same parent
            // space as the canvas; for example, margin 20, width 800 and range 300 give
            // 20+(800-300)/2=270.
            c_SmartCastRange.Margin = new Thickness(HotKeySetPanel.Margin.Left + (HotKeySetPanel.Width - SmartCastRange) / 2,
                HotKeySetPanel.Margin.Top + (HotKeySetPanel.Height - SmartCastRange) / 2, 0, 0);
        }

        #endregion

        #region 提示

        public void warnTip(string msg)
        {
            KeyPopShow warnPop = new KeyPopShow(this, AppCenterConstant.TIP_LABEL);
            warnPop.ShowOnlyOkBtn();
            warnPop.ShowWnd(msg);
        }

        private void showKeyTip(string text, bool isSuccess)
        {
            // The success flag goes to the tip control together with the text, and the tip is then
            // shown.
            c_KeyTipShow.setShowText(text, isSuccess);
            c_KeyTipShow.showTip();
        }

        public void tipForNetworkUnavailable()
        {
            showKeyTip(PropertiesValue.getMessage("tg.app.tip.no.network"), false);
        }

        public void tipForDeleteSuccess()
        {
            showKeyTip(PropertiesValue.getMessage("tg.hotkey.setting.delete.success"), true);
        }

        public void tipForDeleteFailed()
        {
            showKeyTip(PropertiesValue.getMessage("tg.hotkey.setting.delete.failed"), false);
        }

        public void tipForNameSuccess()
        {
            showKeyTip(PropertiesValue.getMessage("tg.hotkey.setting.rename.success"), true);
        }

        public void tipForNameRepeat()
        {
            showKeyTip(GameHotkeyConstant.WARN_HOTKEY_NAMEREPEAT, false);
        }

        public void tipForNameFailed()
        {
            showKeyTip(PropertiesValue.getMessage("tg.hotkey.setting.rename.failed"), false);
        }

        #endregion

        #region 保存前检查

        /// <summary>
        /// One flag per widget kind: false when a widget of that kind has an empty key box. The
        /// fire widget has no key and is not checked.
        /// </summary>
        private Dictionary<string, bool> checkAllInputTextEmpty()
        {
            // The fixed key strings are what callers look up. A kind with no widgets reports true,
            // and FIRE has no entry.
            Dictionary<string, bool> flagMap = new Dictionary<string, bool>();
            flagMap.Add("isDirectionInput", checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType.DIRECTION));
            flagMap.Add("isSlideInput", checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType.SLIDE));
            flagMap.Add("isInput", checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType.DEFAULT));
            flagMap.Add("isSlidePerspectiveInput", checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL));
            flagMap.Add("isContinuousClickInput", checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType.CONTINUOUS_CLICK));
            flagMap.Add("isAimInput", checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType.AIM));
            flagMap.Add("isMouseRigthMoveInput", checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType.RIGHT_MOUSE_CLICK_MOVE));
            flagMap.Add("isSmartCastingInput", checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType.SMART_CASTING));
            flagMap.Add("isMacroInput", checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType.MACRO));
            return flagMap;
        }

        private bool checkWidgetInputNotEmpty(GameHotkeyConstant.ToolboxType toolType)
        {
            // A kind with no list passes; the first widget found with an empty key makes the whole
            // kind fail.
            if (StorageImgs.ContainsKey(toolType.ToString()))
            {
                foreach (GameHotKeyGridWidget widget in StorageImgs[toolType.ToString()])
                {
                    if (isWidgetInputEmpty(widget))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The widgets' own key texts are read, not the boxes: a mouse button key leaves its box
        /// empty.
        /// </summary>
        private bool isWidgetInputEmpty(GameHotKeyGridWidget widget)
        {
            if (widget is GameHotKeyForDirection)
            {
                GameHotKeyForDirection w = widget as GameHotKeyForDirection;
                // Four-sided widgets need a key on every side, so one empty side makes the whole
                // widget count as empty.
                return StringHelper.IsNullOrEmpty(w.getTopText()) || StringHelper.IsNullOrEmpty(w.getBottomText())
                    || StringHelper.IsNullOrEmpty(w.getLeftText()) || StringHelper.IsNullOrEmpty(w.getRightText());
            }
            else if (widget is GameHotKeyForFourViewSlide)
            {
                GameHotKeyForFourViewSlide w = widget as GameHotKeyForFourViewSlide;
                return StringHelper.IsNullOrEmpty(w.getTopText()) || StringHelper.IsNullOrEmpty(w.getBottomText())
                    || StringHelper.IsNullOrEmpty(w.getLeftText()) || StringHelper.IsNullOrEmpty(w.getRightText());
            }
            else if (widget is GameHotKeyForViewSlide)
            {
                GameHotKeyForViewSlide w = widget as GameHotKeyForViewSlide;
                return StringHelper.IsNullOrEmpty(w.getTopText()) || StringHelper.IsNullOrEmpty(w.getBottomText())
                    || StringHelper.IsNullOrEmpty(w.getLeftText()) || StringHelper.IsNullOrEmpty(w.getRightText());
            }
            else if (widget is GameHotKeyForDefault)
            {
                return StringHelper.IsNullOrEmpty((widget as GameHotKeyForDefault).getInputText());
            }
            else if (widget is GameHotKeyForTarget)
            {
                return StringHelper.IsNullOrEmpty((widget as GameHotKeyForTarget).getInputText());
            }
            else if (widget is GameHotKeyForContinuousClick)
            {
                return StringHelper.IsNullOrEmpty((widget as GameHotKeyForContinuousClick).getInputText());
            }
            else if (widget is GameHotKeyForRightMouseMove)
            {
                return StringHelper.IsNullOrEmpty((widget as GameHotKeyForRightMouseMove).getInputText());
            }
            else if (widget is GameHotKeyForSmartCasting)
            {
                return StringHelper.IsNullOrEmpty((widget as GameHotKeyForSmartCasting).getInputText());
            }
            else if (widget is GameHotKeyForMacro)
            {
                return StringHelper.IsNullOrEmpty((widget as GameHotKeyForMacro).getInputText());
            }
            // Any other widget type, fire included, counts as not empty, so it never blocks a
            // save.
            return false;
        }

        /// <summary>
        /// 按键冲突：同一键值被多个输入框使用
        /// </summary>
        private bool checkAllInputTextConflict()
        {
            // Values that are not a List<TextBox> are skipped; the first list with two or more
            // boxes is reported at once.
            foreach (object value in InputTextMap.Values)
            {
                List<TextBox> list = value as List<TextBox>;
                if (list != null && list.Count > 1)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// 通知控制模式重新读取已保存的键位
        /// </summary>
        private void reloadControlKey()
        {
            // Does nothing when no app is set; otherwise the pack name is cleared before control
            // mode restarts for the app.
            if (CurrentAppObject != null)
            {
                form_control.getGameControlMode().setPackName(null);
                form_control.startControlMode(CurrentAppObject.getPackName(), true, false);
            }
        }

        /// <summary>
        /// 重绘主界面上的键位显示
        /// </summary>
        public void reloadShowHotkeyDialog()
        {
            form_control.getGameHotKeyShowDlg().getShowHandler().setCurrentAppObject(CurrentAppObject);
            form_control.getGameHotKeyShowDlg().getShowHandler().doResetWorkAsyn(false);
        }

        /// <summary>
        /// 刷新高级设置的选中状态（智能按键开关）
        /// </summary>
        private void RefreshAdvanceSettingIsChecked()
        {
            smartSwitch.IsChecked = getSmartKeyState();
        }

        #region 坐标转换

        /// <summary>
        /// panel -> device: panelValue*resolution/panelSize, e.g. (1920, 480, 960) gives 960.
        /// </summary>
        private int switchPoint(int resolution, int panelValue, int panelSize)
        {
            // Integer arithmetic multiplies first so the truncation happens only once; a panelSize
            // of 0 throws DivideByZeroException.
            return panelValue * resolution / panelSize;
        }

        /// <summary>
        /// saved resolution -> current resolution: value*current/saved, e.g. (1920, 1280, 640) gives 960.
        /// </summary>
        private int switchCurrentResolutionPoint(int current, int saved, int value)
        {
            // The same multiply-then-divide order applies here; a saved value of 0 throws
            // DivideByZeroException.
            return value * current / saved;
        }

        /// <summary>
        /// Cast range on the canvas -> device pixels, by the height ratio.
        /// </summary>
        private int switchMobilePointRadius(int castingRangeRealValue)
        {
            // For example, a screen height of 1080, a range of 300 and a canvas height of 360 give
            // 300*1080/360=900.
            return switchPoint(screenResolutionH, castingRangeRealValue, (int)HotKeySetPanel.Height);
        }

        #endregion

        #region 界面切换

        /// <summary>
        /// true shows the key-map panel (the macro text goes back to its widget), false opens the
        /// macro panel for the given macro widget.
        /// </summary>
        public void SwitchHotKeySetOrMarcoSetUI(bool isHotKeySet, GameHotKeyGridWidget widget)
        {
            if (isHotKeySet)
            {
                if (MacroWidget != null)
                {
                    // Stored macros keep their line breaks as backslash-n (see resetWidgetWithInput).
                    string macroStr = c_MacroTextBox.Text.Replace("\r", "").Replace(MacroConstant.MACRO_COMMAND_LINE_BREAK, "\\n");
                    // The state is flagged only when the text differs from the widget's stored
                    // macro, so opening and closing the macro panel without edits leaves the
                    // scheme unchanged.
                    if (!macroStr.Equals(MacroWidget.MacroSaveStr))
                    {
                        MacroWidget.MacroSaveStr = macroStr;
                        setStateChanged();
                    }
                }
                // Dropping the widget here stops a later close from writing the macro text into a
                // stale widget.
                m_macroWidget = null;
                isSelectedPointRow = false;
                c_MacroSetUI.Visibility = Visibility.Collapsed;
                c_HotKeySetUI.Visibility = Visibility.Visible;
            }
            else
            {
                setInitMacroWidget(widget);
                c_HotKeySetUI.Visibility = Visibility.Collapsed;
                c_MacroSetUI.Visibility = Visibility.Visible;
            }
        }

        #endregion

        #region 按钮响应

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            toolForSaveAll(false);
        }

        private void c_CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            toolForClose();
        }

        private void c_ClearBtn_Click(object sender, RoutedEventArgs e)
        {
            toolForClear();
        }

        private void c_HelpBtn_Click(object sender, RoutedEventArgs e)
        {
            toolForHelp();
        }

        private void c_ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            doStartReset(true, false);
        }

        private void c_NewBtn_Click(object sender, RoutedEventArgs e)
        {
            // 付费：非VIP用户只能有一个本地方案
            if (tabitemKeys.checkLocalKeysForVipUser())
            {
                tabitemKeys.createEmptyLocalHotkey();
            }
        }

        private void c_DeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only a local scheme is deleted here; cloud schemes have their own delete button.
            if (!(tabitemKeys.getCurSelRow() is ListRowForLocal))
            {
                return;
            }
            KeyPopShow deletePop = new KeyPopShow(this, AppCenterConstant.TIP_LABEL);
            deletePop.ShowOkAndCancelBtn();
            // Deletion runs only from OK; Cancel closes the popup and leaves the scheme list as it
            // was.
            deletePop.okBtn.AddHandler(Button.ClickEvent, new RoutedEventHandler((s, args) =>
            {
                tabitemKeys.delCurRowAndSelectLocalFirst();
            }));
            deletePop.ShowWnd(GameHotkeyConstant.KEYCONFIG_DELETE_TIP);
        }

        private void c_MacroCloseBtn_Click(object sender, RoutedEventArgs e)
        {
            SwitchHotKeySetOrMarcoSetUI(true, null);
        }

        private void c_ExpandBtn_Click(object sender, RoutedEventArgs e)
        {
            // The panel is toggled from its current IsVisible, so a single button both folds and
            // unfolds it.
            c_HotKeySetGrid.Visibility = c_HotKeySetGrid.IsVisible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void c_MacroExpandBtn_Click(object sender, RoutedEventArgs e)
        {
            c_MacroSetGrid.Visibility = c_MacroSetGrid.IsVisible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void c_TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The OriginalSource check limits dragging to presses on the bar itself, not on the
            // buttons placed inside it.
            if (IsNeedDragMove && e.OriginalSource == sender)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 智能按键开关：保存到方案中；打开时提示使用方法
        /// </summary>
        private void smartSwitch_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so a null state counts as off.
            bool isOpen = smartSwitch.IsChecked == true;
            bool isVip = getMainForm().getWebUserHandler().isVip();
            if (isOpen)
            {
                if (isVip)
                {
                    new GameSmartKeyVipTip(this).ShowWnd();
                }
                else
                {
                    new GameSmartKeyNotVipTip(this).ShowWnd();
                }
            }
            // The state is stored whether or not the user is VIP; only the tip shown differs.
            OptionalSets[GameHotkeyConstant.SMART_KEY_STATE] = isOpen;
            setStateChanged();
        }

        #endregion

        #region 宏编辑区

        private void HotKeySetPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // Point readouts update only while the macro panel is showing.
            if (c_MacroSetUI.IsVisible)
            {
                setPointShowValue(e.GetPosition(HotKeySetPanel));
            }
        }

        /// <summary>
        /// In the macro panel a click on the phone picture writes its device point into the macro
        /// row the caret is on (click, long-press and shot-mode rows).
        /// </summary>
        private void HotKeySetPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks that land on a widget have that widget as OriginalSource and are ignored, so
            // only the bare phone picture sets a point.
            if (c_MacroSetUI.IsVisible && e.OriginalSource == HotKeySetPanel)
            {
                Point point = e.GetPosition(HotKeySetPanel);
                // Each axis scales separately; for example, a resolution width of 1920, a click at
                // x=480 and a real panel width of 960 give 960.
                changeRowPoint(switchPoint(m_resolutionWidth, (int)point.X, m_panelRealWidth),
                    switchPoint(m_resolutionHeight, (int)point.Y, m_panelRealHeight));
            }
        }

        private void c_MacroTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The caret's row is recomputed first, because isSelectedPointRow reads the
            // m_lineCount that this call leaves behind.
            RefreshForCharacterIndexNum();
            isSelectedPointRow = m_lineCount != -1;
        }

        #endregion
    }
}
