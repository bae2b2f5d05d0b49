/*
 * Places a transparent WPF window, owned by the WinForms Form_Control, over the phone picture. The
 * window shows a key overlay grid (showGrid), which GameHotKeyShowHandler fills, and a right-hand
 * toolbar whose buttons pass their actions on to the form. Dragging the overlay moves this window
 * with DragMove, and LocationChanged then moves the form so its display panel stays under the
 * window. CalBtnShowOrHide compares each new form height with the last one and moves toolbar
 * buttons into or out of a "More" popup. Popups close on mouse leave or after a five-second
 * DispatcherTimer.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using EvlaZo.Common;
using EvlaZo.Main.ScreenShot;
using EvlaZo.Main.THA;
using EvlaZo.Setting;

namespace EvlaZo.GameHotKey {
    /// <summary>
    /// GameHotKeyShowDlg.xaml 的交互逻辑
    /// The transparent window over the phone picture: the key overlay (showGrid, filled by
    /// GameHotKeyShowHandler) and the right-hand toolbar.
    /// </summary>
    public partial class GameHotKeyShowDlg : Window {
        /// <summary>
        /// 单行按钮的高度
        /// </summary>
        private int m_Btn_One_H = 46;
        /// <summary>
        /// 两行按钮的高度
        /// </summary>
        private int m_Btn_Two_H = 64;
        /// <summary>
        /// 更多按钮的高度
        /// </summary>
        private int m_Btn_More_H = 45;
        /// <summary>
        /// 记录父窗体高度变化值 
        /// </summary>
        private int m_Size = 0;
        /// <summary>
        /// Owning form that receives every toolbar action and is repositioned while this window is
        /// dragged; assigned in the constructor.
        /// </summary>
        private Form_Control m_from;
        /// <summary>
        /// Builds and clears the key overlay; created in the constructor with a reference back to
        /// this window.
        /// </summary>
        private GameHotKeyShowHandler m_showHandler;
        /// <summary>
        /// 右侧Grid是否展开
        /// </summary>
        private Boolean m_control_Right_Grid_Expand = true;
        /// <summary>
        /// Set when a left-button drag starts on c_ShowGrid and cleared by the first MouseMove
        /// after release; move_LocationChanged moves the form only while it is true.
        /// </summary>
        private Boolean m_isDrag = false;
        /// <summary>
        /// Slide distance of the toolbar panel: the X offset animates between 0 and minus this
        /// value. It is read on each toggle of RightGrid_Expand, so a new value takes effect on the
        /// next toggle.
        /// </summary>
        private double m_Expand_Delta = 38;
        /// <summary>
        /// One animation object reused for every toggle, with From and To rewritten before each
        /// BeginAnimation call.
        /// </summary>
        private DoubleAnimation m_doubleAnimation;
        /// <summary>
        /// Icons for c_ShowMouseOnMobileBtn. ChangeShowMobileMouse uses m_OpenIcon when the phone
        /// cursor is shown and m_CloseIcon otherwise.
        /// </summary>
        private BitmapImage m_CloseIcon = new BitmapImage(new Uri("/EvlaZo;component/Resource/tcg/icon_cursor_setting.png", UriKind.Relative));
        private BitmapImage m_OpenIcon = new BitmapImage(new Uri("/EvlaZo;component/Resource/tcg/icon_cursor_setting_down.png", UriKind.Relative));
        /// <summary>
        /// Icons for c_ShowMouseLockBtn. ChangeMouseIsLockInWindow uses m_locked for true and
        /// m_unlock for false.
        /// </summary>
        private BitmapImage m_locked = new BitmapImage(new Uri("/EvlaZo;component/Resource/tcg/icon_mouse_locked.png", UriKind.Relative));
        private BitmapImage m_unlock = new BitmapImage(new Uri("/EvlaZo;component/Resource/tcg/icon_mouse_lock.png", UriKind.Relative));
        /// <summary>
        /// 向左箭头ICon
        /// </summary>
        public BitmapImage LeftHideIcon {
            get {
                return m_LeftHideIcon;
            }
        }
        /// <summary>
        /// 向右箭头Icon
        /// </summary>
        public BitmapImage RightHideIcon {
            get {
                return m_RightHideIcon;
            }
        }
        /// <summary>
        /// Arrow icons handed out read-only through LeftHideIcon and RightHideIcon.
        /// </summary>
        private BitmapImage m_LeftHideIcon = new BitmapImage(new Uri("/EvlaZo;component/Resource/tcg/icon_left_arrow.png", UriKind.Relative));
        private BitmapImage m_RightHideIcon = new BitmapImage(new Uri("/EvlaZo;component/Resource/tcg/icon_right_arrow.png", UriKind.Relative));

        /// <summary>
        /// Child windows kept so each new opening first closes the previous instance, which leaves
        /// at most one of each kind on screen.
        /// </summary>
        private EvlaZo.Main.ScreenShot.ScreenShotSettingWnd screenShotSettingWnd;
        private THANeedLockAppWnd thaNeedLockApp;
        private THABuyWnd thaBuyWnd;

        /// <summary>
        /// 右侧Grid是否展开
        /// </summary>
        public Boolean RightGridExpand {
            // Read-only view of the same flag that RightGrid_Expand sets.
            get {
                return m_control_Right_Grid_Expand;
            }
        }

        /// <summary>
        /// 右侧Control是否发生拖动
        /// </summary>
        public Boolean RightGridIsDrag {
            // True only between the start of an overlay drag and the MouseMove that follows button
            // release.
            get {
                return m_isDrag;
            }
        }

        /// <summary>
        /// 右侧Grid展开的大小
        /// </summary>
        public double RightGridExpandDelta {
            // Changing this does not move the panel right away; the new distance is used the next
            // time RightGrid_Expand is set.
            get {
                return m_Expand_Delta;
            }
            set {
                m_Expand_Delta = value;
            }
        }

        /// <summary>
        /// 记录的父窗体高度
        /// </summary>
        public int ChangedSize {
            // Reference height for CalBtnShowOrHide, which compares the next height with this
            // value to decide whether the form shrank or grew. Setting it by hand changes which
            // branch the next call takes.
            get {
                return m_Size;
            }
            set {
                m_Size = value;
            }
        }

        /// <summary>
        /// Cached once so DoEvents does not allocate a delegate on every call.
        /// </summary>
        private static DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback(ExitFrame);

        /// <summary>
        /// 处理当前消息队列中的消息
        /// </summary>
        public static void DoEvents() {
            // Pushes a nested dispatcher frame and queues ExitFrame at Background priority.
            // Background ranks below input and render priorities, so the frame first processes the
            // pending higher-priority work and then ends when ExitFrame clears Continue.
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherOperation operation = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, exitFrameCallback, frame);
            Dispatcher.PushFrame(frame);
            // If the frame ended some other way before the callback ran, the queued operation is
            // aborted so it does not fire later against a finished frame.
            if (operation.Status != DispatcherOperationStatus.Completed) {
                operation.Abort();
            }
        }

        private static Object ExitFrame(Object state) {
            // The state is the frame passed to BeginInvoke; setting Continue to false makes
            // PushFrame return.
            DispatcherFrame frame = state as DispatcherFrame;
            frame.Continue = false;
            return null;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="from">Form_Control引用</param>
        public GameHotKeyShowDlg(Form_Control from) {
            // Setting the Win32 owner to the form handle keeps this WPF window above the form and
            // hides it when the form is minimised.
            InitializeComponent();
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
            helper.Owner = from.Handle;

            // Must come after InitializeComponent, because it writes to the named XAML controls.
            InitTextShow();

            m_from = from;
            m_showHandler = new GameHotKeyShowHandler(this);
            // Starting reference height, derived from the XAML window height; for example, a
            // height of 600 gives 600 - 36 - 138 = 426.
            m_Size = (int)this.Height - 36 - 138;
            // A zero begin time and zero duration make each toggle an instant jump. HoldEnd keeps
            // the final X after the animation ends; without it the panel would snap back to its
            // base position.
            m_doubleAnimation = new DoubleAnimation();
            m_doubleAnimation.BeginTime = TimeSpan.FromSeconds(0);
            m_doubleAnimation.FillBehavior = FillBehavior.HoldEnd;
            m_doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(0));
        }

        /// <summary>
        /// Fills labels and tooltips with localised text looked up by key. c_ controls are the
        /// toolbar buttons, and s_ controls are their copies inside the More popup.
        /// </summary>
        private void InitTextShow() {
            this.c_KeyMapBtnLabel.Content = PropertiesValue.getMessage("tg.botton.btn.tips.game.key.setting");
            this.c_KeyMapBtn.ToolTip = PropertiesValue.getMessage("tg.hotkey.btn.tip.setting");
            this.c_LockKeyMapBtn.ToolTip = PropertiesValue.getMessage("tg.right.grid.tip.for.key.setting.lock.tip");
            this.c_ShowKeyBtn.ToolTip = PropertiesValue.getMessage("tg.downlod.Hotkey.success_4");
            this.c_AllScreenBtnLabel.Content = PropertiesValue.getMessage("ap.button.tip.fullScreen");
            this.c_BestScreenBtnLabel.Content = PropertiesValue.getMessage("tc.mobileDialog.zoom");
            this.c_SendSoundBtnLabel.Content = PropertiesValue.getMessage("ap.button.tip.transfer");
            this.c_AptureScreenBtnLabel.Content = PropertiesValue.getMessage("tg.setting.dialog.item.screen.shot");
            this.c_RecordBtnLabel.Content = PropertiesValue.getMessage("tg.setting.item.shortcut.screen.record");
            this.c_StopScreenBtn.ToolTip = PropertiesValue.getMessage("tg.right.grid.tip.for.stop.screen");
            this.c_StopScreenBtnLabel.Content = PropertiesValue.getMessage("ap.button.tip.pause");
            this.c_ShowMouseBtn.ToolTip = PropertiesValue.getMessage("tg.right.grid.tip.for.mouse");
            this.c_ShowMouseBtnLabel.Content = PropertiesValue.getMessage("tc.location.main.dialog.syns.mouse");
            this.c_ShowMouseOnMobileBtn.Content = PropertiesValue.getMessage("tg.right.grid.tip.for.mouse.show");
            this.c_ShowMouseOnMobileBtn.ToolTip = PropertiesValue.getMessage("tg.setting.dialog.frame.setting.show.cursor");
            this.c_ShowMouseLockBtn.Content = PropertiesValue.getMessage("tg.right.grid.tip.for.mouse.lock");
            this.c_ShowMouseLockBtn.ToolTip = PropertiesValue.getMessage("tg.setting.item.shortcut.mouse.lock.in.window");
            this.c_LockKeyMapBtnPopLable.Text = PropertiesValue.getMessage("tg.right.grid.tip.for.key.setting.lock.tip");

            // The popup copies reuse the toolbar keys, so both copies of an action read the same.
            this.s_BestScreenBtnLabel.Content = PropertiesValue.getMessage("tc.mobileDialog.zoom");
            this.s_SendSoundBtnLabel.Content = PropertiesValue.getMessage("ap.button.tip.transfer");
            this.s_AptureScreenBtnLabel.Content = PropertiesValue.getMessage("tg.setting.dialog.item.screen.shot");
            this.s_RecordBtnLabel.Content = PropertiesValue.getMessage("tg.setting.item.shortcut.screen.record");
            this.s_AllScreenBtnLabel.Content = PropertiesValue.getMessage("ap.button.tip.fullScreen");
            this.s_StopScreenBtnLabel.Content = PropertiesValue.getMessage("ap.button.tip.pause");
            this.s_ShowMouseBtnLabel.Content = PropertiesValue.getMessage("tc.location.main.dialog.syns.mouse");
            this.s_KeyMapBtnLabel.Content = PropertiesValue.getMessage("tg.botton.btn.tips.game.key.setting");

        }

        /// <summary>
        /// Opening happens only once: it requires the new-user flag and then clears it, so later
        /// calls with true do nothing. Calls with false always close the popup.
        /// </summary>
        public void ShowGameHotKeyLockPop(bool isShow) {
            if (isShow) {
                //展开优化位置操作
                if (SettingValue.getInstance().GetShowLockKeyMapOneceForNewUser()) {
                    this.c_LockKeyMapBtnPop.IsOpen = isShow;
                    SettingValue.getInstance().ShowLockKeyMapOneceForNewUser(false);
                }
            } else {
                //折叠优化位置操作
                this.c_LockKeyMapBtnPop.IsOpen = isShow;
            }
        }

        public Form_Control getMainForm() {
            return m_from;
        }

        public GameHotKeyShowHandler getShowHandler() {
            return m_showHandler;
        }

        /// <summary>
        /// 显示或隐藏按键提示层（showGrid）
        /// </summary>
        public void ShowGridHideOrShow(bool isShow) {
            // Hidden, not Collapsed, keeps showGrid's layout space, so the rest of the window does
            // not shift when the overlay is turned off.
            showGrid.Visibility = isShow ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// 显示或隐藏右侧工具栏；隐藏时一并关闭它的弹出框
        /// </summary>
        public void RightGridHideOrShow(bool isShow) {
            // Popups are closed first so none is left floating after the toolbar disappears.
            if (!isShow) {
                HidePopupDialog();
            }
            // Collapsed removes the toolbar from layout entirely, unlike the overlay, which is
            // only Hidden.
            c_Control_Right_Grid.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the window. Callers move it over panel_Display first, so the overlay is rebuilt
        /// for the new panel size.
        /// </summary>
        public void showWnd() {
            // The grid is made visible and the handler rebuilds the overlay before Show, so the
            // window appears with the keys already laid out.
            ShowGridHideOrShow(true);
            m_showHandler.doResetWork(true);
            Show();
        }

        /// <summary>
        /// Hides and empties the key overlay; the toolbar stays as it is.
        /// </summary>
        public void hideWndAndClear() {
            // Only the overlay is hidden and emptied; the window itself stays shown.
            ShowGridHideOrShow(false);
            m_showHandler.doClearWork();
        }

        /// <summary>
        /// Queues DragMove on the toolbar grid's dispatcher, so it runs after the current input
        /// handler has returned.
        /// </summary>
        private void DragMoveWindow() {
            c_Control_Right_Grid.Dispatcher.BeginInvoke(new Action(() => {
                DragMove();
            }));
        }

        /// <summary>
        /// Closes all three toolbar popups: the lock tip, More and mouse settings.
        /// </summary>
        public void HidePopupDialog() {
            c_LockKeyMapBtnPop.IsOpen = false;
            c_MorePop.IsOpen = false;
            c_MouseSettingPop.IsOpen = false;
        }

        /// <summary>
        /// A drag starts only from the grid named c_ShowGrid, with the left button held and the
        /// form not maximised. Any other Grid sender with the button pressed is ignored.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e) {
            if (sender is Grid) {
                Grid grid = sender as Grid;
                //准备开始拖动 
                if (e.LeftButton == MouseButtonState.Pressed && !m_from.IsMaximization) {
                    if (grid != null && grid.Name.Equals("c_ShowGrid")) {
                        // Set before DragMove begins, so move_LocationChanged moves the form along
                        // with every position change during the drag.
                        m_isDrag = true;
                        if (m_from != null) {
                            //拖动画质提示按钮Dialog窗口大小和位置控制 
                            if (m_from.getKeymapDiaphaneityDlg() != null) {
                                // The diaphaneity dialog is hidden and the overlay grid turned off
                                // during the drag; the release branch below brings them back.
                                m_from.getKeymapDiaphaneityDlg().hideWnd();
                            }
                            //拖动初始按键提示Dialog窗口大小和位置控制
                            if (m_from.getGameHotKeyShowDlg() != null && m_from.getGameHotKeyShowDlg().IsVisible) {
                                m_from.getGameHotKeyShowDlg().ShowGridHideOrShow(false);
                            }
                        }
                        //增加异步任务控制，防止因任务繁重，而导致UI画面卡顿
                        System.Threading.Tasks.Task.Factory.StartNew(() => {
                            System.Threading.Tasks.Task.Factory.StartNew(() => {
                                DragMove();
                            }, new CancellationTokenSource().Token, System.Threading.Tasks.TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                        });
                        // Hands keyboard focus back to the form's display once the drag has been
                        // started.
                        m_from.TroubleshootDisplayFocus();
                    }
                } else if (e.LeftButton == MouseButtonState.Released) {
                    // Runs on the first MouseMove over a Grid after the button is released. It
                    // ends the drag, resyncs the key dialog, shows the overlay again, moves the
                    // form's pop windows and restores focus.
                    if (m_isDrag) {
                        m_isDrag = false;
                        if (m_from != null && m_from.getGameHotKeyShowDlg() != null) {
                            //拖动画质提示按钮Dialog窗口大小和位置控制  （全屏下无法修改的BUG） 
                            m_from.syncHandleKeyShowDlg();
                            //拖动初始按键提示Dialog窗口大小和位置控制
                            m_from.getGameHotKeyShowDlg().ShowGridHideOrShow(true);
                            m_from.doHandlerForAllPopWndMove();
                            m_from.TroubleshootDisplayFocus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-syncs and re-shows the overlay on button release when the dialog is visible. It
        /// leaves m_isDrag untouched; clearing it is left to the release branch of
        /// Window_MouseMove.
        /// </summary>
        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            //拖动初始按键提示Dialog窗口大小和位置控制
            if (m_from != null && m_from.getGameHotKeyShowDlg() != null && m_from.getGameHotKeyShowDlg().IsVisible) {
                //拖动画质提示按钮Dialog窗口大小和位置控制  （全屏下无法修改的BUG）
                m_from.syncHandleKeyShowDlg();
                //拖动初始按键提示Dialog窗口大小和位置控制
                m_from.getGameHotKeyShowDlg().ShowGridHideOrShow(true);
            }
            m_from.TroubleshootDisplayFocus();
        }
        /// <summary>
        /// 主窗体也需要随着左移／右移动动画，所以主动添加右侧风格Control的移动动画
        /// </summary>
        private void move_LocationChanged(object sender, EventArgs e) {
            // Keeps the form under this window during a drag. The window's position in
            // device-independent units is scaled to pixels, then the display panel's offset inside
            // the form is subtracted. Example: Left 100 at DpiRatio_X 1.5 gives 150 px; with the
            // panel at screen X 420 and the form at X 400, the offset is 20, so the form moves to
            // X 130.
            if (m_from != null && m_from.Visible) {
                if (m_isDrag) {
                    //窗口被拖动后，需要不断的强行保持更新位置
                    // This window stands over panel_Display, so the form keeps the panel's offset.
                    System.Drawing.Point panelPos = m_from.getPanelDisplay().PointToScreen(System.Drawing.Point.Empty);
                    int left = (int)(this.Left * m_from.DpiRatio_X) - (panelPos.X - m_from.Location.X);
                    int top = (int)(this.Top * m_from.DpiRatio_Y) - (panelPos.Y - m_from.Location.Y);
                    m_from.SetDesktopLocation(left, top);
                }
            }
        }

        /// <summary>
        /// Unlike showWnd, this only shows the window; it neither makes the overlay visible nor
        /// rebuilds it.
        /// </summary>
        public void ShowDialogRightPanleDlg() {
            Show();
        }

        public void HideRightPanleDlg() {
            // The one-time lock tip popup is closed before hiding so it does not stay open on its
            // own.
            ShowGameHotKeyLockPop(false);
            Hide();
        }

        private void RightGrid_Expand_Click(object sender, RoutedEventArgs e) {
            // Toggles through the property so that the slide animation and the button visibility
            // changes run.
            RightGrid_Expand = !m_control_Right_Grid_Expand;
        }

        /// <summary>
        /// 接收控件是否需要展开
        /// </summary>
        public Boolean RightGrid_Expand {
            get {
                return m_control_Right_Grid_Expand;
            }
            set {
                // The setter does not compare with the old value, so setting the same state again
                // replays that state's animation from its From value.
                m_control_Right_Grid_Expand = value;
                //展开
                if (m_control_Right_Grid_Expand) {
                    //设置属性变化动画
                    m_doubleAnimation.From = -m_Expand_Delta;
                    //此为目标值
                    m_doubleAnimation.To = 0;
                    // While expanded, c_ShowGridBtn is hidden; after collapsing it is shown, and
                    // the lock tip popup is closed through ShowGameHotKeyLockPop(false).
                    c_ShowGridBtn.Visibility = Visibility.Hidden;
                } else {//关闭

                    //设置属性变化动画
                    m_doubleAnimation.From = 0;
                    //此为目标值
                    m_doubleAnimation.To = -m_Expand_Delta;
                    c_ShowGridBtn.Visibility = Visibility.Visible;
                    //折叠优化位置操作
                    ShowGameHotKeyLockPop(m_control_Right_Grid_Expand);
                }
                // Starting a new animation on X replaces any animation still attached to that
                // property of c_HideRightPanel.
                c_HideRightPanel.BeginAnimation(TranslateTransform.XProperty, m_doubleAnimation);
            }
        }

        /// <summary>
        /// 计算父级高度是否需要隐藏某些按钮 
        /// </summary>
        /// <param name="size">Form_Control的高度</param>
        public void CalBtnShowOrHide(int size) {
            //父窗体变小计算需要隐藏的按钮并显示更多的Pop  
            if (m_Size > size) {
                // Shrink path, run only when size is below the last height. With heights 46, 64
                // and 45, the bands are (421,467) record; (357,421) also screenshot; (311,357)
                // also sound; (265,311) also best ratio; (219,265) also full screen; (173,219)
                // also pause; (109,173) also mouse; (45,109) also key map. Each band hides its
                // buttons cumulatively and shows their popup copies. A height of exactly a
                // boundary, or 467 or more, matches no band and changes nothing. Example:
                // shrinking to 400 falls in (357,421), so record and screenshot move to the popup.
                if (size < m_Btn_One_H * 5 + m_Btn_Two_H * 3 + m_Btn_More_H && size > m_Btn_One_H * 4 + m_Btn_Two_H * 3 + m_Btn_More_H) {
                    //隐藏录像按钮
                    c_RecordBtnGrid.Visibility = Visibility.Hidden;
                    // Any shrink band makes the More button visible, so the hidden actions stay
                    // reachable through the popup.
                    c_MoreBtn.Visibility = Visibility.Visible;
                    //显示Pop中的录像菜单
                    s_RecordBtnGrid.Visibility = Visibility.Visible;
                } else if (size < m_Btn_One_H * 4 + m_Btn_Two_H * 3 + m_Btn_More_H && size > m_Btn_One_H * 4 + m_Btn_Two_H * 2 + m_Btn_More_H) {
                    //隐藏截屏按钮
                    c_RecordBtnGrid.Visibility = Visibility.Hidden;
                    c_AptureScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_MoreBtn.Visibility = Visibility.Visible;
                    //显示Pop中的截屏菜单
                    s_RecordBtnGrid.Visibility = Visibility.Visible;
                    s_AptureScreenBtnGrid.Visibility = Visibility.Visible;
                } else if (size < m_Btn_One_H * 4 + m_Btn_Two_H * 2 + m_Btn_More_H && size > m_Btn_One_H * 3 + m_Btn_Two_H * 2 + m_Btn_More_H) {
                    //隐藏发送音频按钮
                    c_RecordBtnGrid.Visibility = Visibility.Hidden;
                    c_AptureScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_SendSoundBtnGrid.Visibility = Visibility.Hidden;
                    c_MoreBtn.Visibility = Visibility.Visible;
                    //显示Pop中的发送音频菜单
                    s_RecordBtnGrid.Visibility = Visibility.Visible;
                    s_AptureScreenBtnGrid.Visibility = Visibility.Visible;
                    s_SendSoundBtnGrid.Visibility = Visibility.Visible;
                } else if (size < m_Btn_One_H * 3 + m_Btn_Two_H * 2 + m_Btn_More_H && size > m_Btn_One_H * 2 + m_Btn_Two_H * 2 + m_Btn_More_H) {
                    //隐藏最佳比例按钮
                    c_RecordBtnGrid.Visibility = Visibility.Hidden;
                    c_AptureScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_SendSoundBtnGrid.Visibility = Visibility.Hidden;
                    c_BestScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_MoreBtn.Visibility = Visibility.Visible;
                    //显示Pop中的最佳比例菜单
                    s_RecordBtnGrid.Visibility = Visibility.Visible;
                    s_AptureScreenBtnGrid.Visibility = Visibility.Visible;
                    s_SendSoundBtnGrid.Visibility = Visibility.Visible;
                    s_BestScreenBtnGrid.Visibility = Visibility.Visible;
                } else if (size < m_Btn_One_H * 2 + m_Btn_Two_H * 2 + m_Btn_More_H && size > m_Btn_One_H + m_Btn_Two_H * 2 + m_Btn_More_H) {
                    //隐藏放大至全屏按钮
                    c_RecordBtnGrid.Visibility = Visibility.Hidden;
                    c_AptureScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_SendSoundBtnGrid.Visibility = Visibility.Hidden;
                    c_BestScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_AllScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_MoreBtn.Visibility = Visibility.Visible;
                    //显示Pop中的放大至全屏菜单
                    s_RecordBtnGrid.Visibility = Visibility.Visible;
                    s_AptureScreenBtnGrid.Visibility = Visibility.Visible;
                    s_SendSoundBtnGrid.Visibility = Visibility.Visible;
                    s_BestScreenBtnGrid.Visibility = Visibility.Visible;
                    s_AllScreenBtnGrid.Visibility = Visibility.Visible;
                } else if (size < m_Btn_One_H + m_Btn_Two_H * 2 + m_Btn_More_H && size > m_Btn_Two_H * 2 + m_Btn_More_H) {
                    //隐藏画面暂停按钮
                    c_RecordBtnGrid.Visibility = Visibility.Hidden;
                    c_AptureScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_SendSoundBtnGrid.Visibility = Visibility.Hidden;
                    c_BestScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_AllScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_StopScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_MoreBtn.Visibility = Visibility.Visible;
                    //显示Pop中的画面暂停菜单
                    s_RecordBtnGrid.Visibility = Visibility.Visible;
                    s_AptureScreenBtnGrid.Visibility = Visibility.Visible;
                    s_SendSoundBtnGrid.Visibility = Visibility.Visible;
                    s_BestScreenBtnGrid.Visibility = Visibility.Visible;
                    s_AllScreenBtnGrid.Visibility = Visibility.Visible;
                    s_StopScreenBtnGrid.Visibility = Visibility.Visible;
                } else if (size < m_Btn_Two_H * 2 + m_Btn_More_H && size > m_Btn_Two_H + m_Btn_More_H) {
                    //隐藏鼠标映射按钮
                    c_RecordBtnGrid.Visibility = Visibility.Hidden;
                    c_AptureScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_SendSoundBtnGrid.Visibility = Visibility.Hidden;
                    c_BestScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_AllScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_StopScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_ShowMouseBtnGrid.Visibility = Visibility.Hidden;
                    c_MoreBtn.Visibility = Visibility.Visible;
                    //显示Pop中的鼠标映射菜单
                    s_RecordBtnGrid.Visibility = Visibility.Visible;
                    s_AptureScreenBtnGrid.Visibility = Visibility.Visible;
                    s_SendSoundBtnGrid.Visibility = Visibility.Visible;
                    s_BestScreenBtnGrid.Visibility = Visibility.Visible;
                    s_AllScreenBtnGrid.Visibility = Visibility.Visible;
                    s_StopScreenBtnGrid.Visibility = Visibility.Visible;
                    s_ShowMouseBtnGrid.Visibility = Visibility.Visible;
                } else if (size < m_Btn_Two_H + m_Btn_More_H && size > m_Btn_More_H) {
                    //隐藏画质提示按钮
                    c_RecordBtnGrid.Visibility = Visibility.Hidden;
                    c_AptureScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_SendSoundBtnGrid.Visibility = Visibility.Hidden;
                    c_BestScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_AllScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_StopScreenBtnGrid.Visibility = Visibility.Hidden;
                    c_ShowMouseBtnGrid.Visibility = Visibility.Hidden;
                    c_KeyMapBtnGrid.Visibility = Visibility.Hidden;
                    c_MoreBtn.Visibility = Visibility.Visible;
                    //显示Pop中的画质提示按钮
                    s_RecordBtnGrid.Visibility = Visibility.Visible;
                    s_AptureScreenBtnGrid.Visibility = Visibility.Visible;
                    s_SendSoundBtnGrid.Visibility = Visibility.Visible;
                    s_BestScreenBtnGrid.Visibility = Visibility.Visible;
                    s_AllScreenBtnGrid.Visibility = Visibility.Visible;
                    s_StopScreenBtnGrid.Visibility = Visibility.Visible;
                    s_ShowMouseBtnGrid.Visibility = Visibility.Visible;
                    s_KeyMapBtnGrid.Visibility = Visibility.Visible;
                }
            }
            //父窗体变大需要显示隐藏的按钮并隐藏Pop中的对应按钮
            else if (size > m_Size) {
                //显示画质提示按钮
                if (size > m_Btn_Two_H + m_Btn_More_H && size < m_Btn_Two_H + m_Btn_One_H + m_Btn_More_H) {
                    // Grow path, run only when size exceeds the last height. The bands are
                    // (109,155) key map; (173,219) plus mouse; (219,265) plus pause; (265,311)
                    // plus full screen; (311,357) plus best ratio; (357,403) plus sound; (403,467)
                    // plus screenshot; above 467 everything. These do not mirror the shrink bands:
                    // growing to 410 shows screenshot, while shrinking to 410 hides it, and
                    // growing to 160 matches no band.
                    c_KeyMapBtnGrid.Visibility = Visibility.Visible;
                    s_KeyMapBtnGrid.Visibility = Visibility.Hidden;
                }//显示鼠标映射按钮
                else if (size > m_Btn_Two_H * 2 + m_Btn_More_H && size < m_Btn_Two_H * 2 + m_Btn_One_H + m_Btn_More_H) {
                    c_KeyMapBtnGrid.Visibility = Visibility.Visible;
                    c_ShowMouseBtnGrid.Visibility = Visibility.Visible;
                    s_KeyMapBtnGrid.Visibility = Visibility.Hidden;
                    s_ShowMouseBtnGrid.Visibility = Visibility.Hidden;
                }//显示画面暂停按钮
                else if (size > m_Btn_Two_H * 2 + m_Btn_One_H + m_Btn_More_H && size < m_Btn_Two_H * 2 + m_Btn_One_H * 2 + m_Btn_More_H) {
                    c_KeyMapBtnGrid.Visibility = Visibility.Visible;
                    c_ShowMouseBtnGrid.Visibility = Visibility.Visible;
                    c_StopScreenBtnGrid.Visibility = Visibility.Visible;
                    s_KeyMapBtnGrid.Visibility = Visibility.Hidden;
                    s_ShowMouseBtnGrid.Visibility = Visibility.Hidden;
                    s_StopScreenBtnGrid.Visibility = Visibility.Hidden;
                }//显示放大至全屏按钮
                else if (size > m_Btn_Two_H * 2 + m_Btn_One_H * 2 + m_Btn_More_H && size < m_Btn_Two_H * 2 + m_Btn_One_H * 3 + m_Btn_More_H) {
                    c_KeyMapBtnGrid.Visibility = Visibility.Visible;
                    c_ShowMouseBtnGrid.Visibility = Visibility.Visible;
                    c_StopScreenBtnGrid.Visibility = Visibility.Visible;
                    c_AllScreenBtnGrid.Visibility = Visibility.Visible;
                    s_KeyMapBtnGrid.Visibility = Visibility.Hidden;
                    s_ShowMouseBtnGrid.Visibility = Visibility.Hidden;
                    s_StopScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_AllScreenBtnGrid.Visibility = Visibility.Hidden;
                }//显示最佳比例按钮
                else if (size > m_Btn_Two_H * 2 + m_Btn_One_H * 3 + m_Btn_More_H && size < m_Btn_Two_H * 2 + m_Btn_One_H * 4 + m_Btn_More_H) {
                    c_KeyMapBtnGrid.Visibility = Visibility.Visible;
                    c_ShowMouseBtnGrid.Visibility = Visibility.Visible;
                    c_StopScreenBtnGrid.Visibility = Visibility.Visible;
                    c_AllScreenBtnGrid.Visibility = Visibility.Visible;
                    c_BestScreenBtnGrid.Visibility = Visibility.Visible;
                    s_KeyMapBtnGrid.Visibility = Visibility.Hidden;
                    s_ShowMouseBtnGrid.Visibility = Visibility.Hidden;
                    s_StopScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_AllScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_BestScreenBtnGrid.Visibility = Visibility.Hidden;
                }//显示发送音频按钮
                else if (size > m_Btn_Two_H * 2 + m_Btn_One_H * 4 + m_Btn_More_H && size < m_Btn_Two_H * 2 + m_Btn_One_H * 5 + m_Btn_More_H) {
                    c_KeyMapBtnGrid.Visibility = Visibility.Visible;
                    c_ShowMouseBtnGrid.Visibility = Visibility.Visible;
                    c_StopScreenBtnGrid.Visibility = Visibility.Visible;
                    c_AllScreenBtnGrid.Visibility = Visibility.Visible;
                    c_BestScreenBtnGrid.Visibility = Visibility.Visible;
                    c_SendSoundBtnGrid.Visibility = Visibility.Visible;
                    s_KeyMapBtnGrid.Visibility = Visibility.Hidden;
                    s_ShowMouseBtnGrid.Visibility = Visibility.Hidden;
                    s_StopScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_AllScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_BestScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_SendSoundBtnGrid.Visibility = Visibility.Hidden;
                }//显示截屏按钮
                else if (size > m_Btn_Two_H * 2 + m_Btn_One_H * 5 + m_Btn_More_H && size < m_Btn_Two_H * 3 + m_Btn_One_H * 5 + m_Btn_More_H) {
                    c_KeyMapBtnGrid.Visibility = Visibility.Visible;
                    c_ShowMouseBtnGrid.Visibility = Visibility.Visible;
                    c_StopScreenBtnGrid.Visibility = Visibility.Visible;
                    c_AllScreenBtnGrid.Visibility = Visibility.Visible;
                    c_BestScreenBtnGrid.Visibility = Visibility.Visible;
                    c_SendSoundBtnGrid.Visibility = Visibility.Visible;
                    c_AptureScreenBtnGrid.Visibility = Visibility.Visible;
                    s_KeyMapBtnGrid.Visibility = Visibility.Hidden;
                    s_ShowMouseBtnGrid.Visibility = Visibility.Hidden;
                    s_StopScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_AllScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_BestScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_SendSoundBtnGrid.Visibility = Visibility.Hidden;
                    s_AptureScreenBtnGrid.Visibility = Visibility.Hidden;
                }//显示录像按钮
                else if (size > m_Btn_Two_H * 3 + m_Btn_One_H * 5 + m_Btn_More_H) {
                    // Above 467 every toolbar button is shown and every popup copy hidden.
                    c_KeyMapBtnGrid.Visibility = Visibility.Visible;
                    c_ShowMouseBtnGrid.Visibility = Visibility.Visible;
                    c_StopScreenBtnGrid.Visibility = Visibility.Visible;
                    c_AllScreenBtnGrid.Visibility = Visibility.Visible;
                    c_BestScreenBtnGrid.Visibility = Visibility.Visible;
                    c_SendSoundBtnGrid.Visibility = Visibility.Visible;
                    c_AptureScreenBtnGrid.Visibility = Visibility.Visible;
                    c_RecordBtnGrid.Visibility = Visibility.Visible;
                    // This is the only branch that hides the More button; the smaller grow bands
                    // leave it visible.
                    c_MoreBtn.Visibility = Visibility.Hidden;
                    s_KeyMapBtnGrid.Visibility = Visibility.Hidden;
                    s_ShowMouseBtnGrid.Visibility = Visibility.Hidden;
                    s_StopScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_AllScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_BestScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_SendSoundBtnGrid.Visibility = Visibility.Hidden;
                    s_AptureScreenBtnGrid.Visibility = Visibility.Hidden;
                    s_RecordBtnGrid.Visibility = Visibility.Hidden;
                }
            }
            // Recorded after every call, including calls that matched no band, so the next call
            // judges the direction against this height.
            m_Size = size;
        }

        //关闭鼠标设置窗口定时器，防止初始化失败的情况
        private DispatcherTimer m_CloseMouseSetPopupTimer;
        //关闭更多窗口定时器，防止初始化失败的情况
        private DispatcherTimer m_CloseMoreSetPopupTimer;

        /// <summary>
        /// Arms a one-shot five-second close for the mouse settings popup. Any pending timer is
        /// stopped and replaced first, so each new open restarts the countdown and an earlier timer
        /// cannot close the new popup.
        /// </summary>
        public void HideMousePopupWindow() {
            if (m_CloseMouseSetPopupTimer != null) {
                m_CloseMouseSetPopupTimer.Stop();
                m_CloseMouseSetPopupTimer = null;
            }
            m_CloseMouseSetPopupTimer = new DispatcherTimer();
            m_CloseMouseSetPopupTimer.Interval = TimeSpan.FromMilliseconds(5000);
            m_CloseMouseSetPopupTimer.Tick += new EventHandler(HideMousePopupWindowTimeFunc);
            m_CloseMouseSetPopupTimer.Start();
        }

        /// <summary>
        /// Runs on the UI thread because it is a DispatcherTimer; it closes the popup and discards
        /// its timer, which makes the close one-shot.
        /// </summary>
        public void HideMousePopupWindowTimeFunc(object sender, EventArgs e) {
            c_MouseSettingPop.IsOpen = false;
            m_CloseMouseSetPopupTimer.Stop();
            m_CloseMouseSetPopupTimer = null;
        }

        /// <summary>
        /// Same restartable five-second auto-close as HideMousePopupWindow, for the More popup.
        /// </summary>
        public void HideMorePopupWindow() {
            if (m_CloseMoreSetPopupTimer != null) {
                m_CloseMoreSetPopupTimer.Stop();
                m_CloseMoreSetPopupTimer = null;
            }
            m_CloseMoreSetPopupTimer = new DispatcherTimer();
            m_CloseMoreSetPopupTimer.Interval = TimeSpan.FromMilliseconds(5000);
            m_CloseMoreSetPopupTimer.Tick += new EventHandler(HideMorePopupWindowTimeFunc);
            m_CloseMoreSetPopupTimer.Start();
        }

        /// <summary>
        /// Closes the More popup once and discards its timer.
        /// </summary>
        public void HideMorePopupWindowTimeFunc(object sender, EventArgs e) {
            c_MorePop.IsOpen = false;
            m_CloseMoreSetPopupTimer.Stop();
            m_CloseMoreSetPopupTimer = null;
        }

        private void BtnsGrid_SizeChanged(object sender, SizeChangedEventArgs e) {

        }

        private void c_MoreBtn_Click(object sender, RoutedEventArgs e) {
            // Closing before opening makes a popup that is already open open afresh, since setting
            // IsOpen to true again would do nothing. The five-second auto-close then starts.
            c_MorePop.IsOpen = false;
            c_MorePop.IsOpen = true;
            HideMorePopupWindow();
        }

        private void c_MorePop_MouseLeave(object sender, MouseEventArgs e) {
            // Leaving the popup closes it immediately; the timer covers the case where the mouse
            // never enters it.
            c_MorePop.IsOpen = false;
        }

        private void KeyMapBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                //增加异步任务控制，防止因任务繁重，而导致UI画面卡顿
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    System.Threading.Tasks.Task.Factory.StartNew(() => {
                        m_from.KeyMapSet();
                    }, new CancellationTokenSource().Token, System.Threading.Tasks.TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                });
            }
        }

        private void LockKeyMapBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                // Forwards to the form, which handles the key-map lock.
                m_from.HotkeyLock();
            }
        }

        private void ShowKeyBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {

                // Forwards to the form's key transparency setting.
                m_from.KeyTransparencySetting();
            }
        }

        private void ShowMouseBtn_Click(object sender, RoutedEventArgs e) {
            // Reopens the mouse settings popup afresh and restarts its five-second auto-close, as
            // c_MoreBtn_Click does for More.
            c_MouseSettingPop.IsOpen = false;
            c_MouseSettingPop.IsOpen = true;
            HideMousePopupWindow();
        }

        private void c_MouseSettingPop_MouseLeave(object sender, MouseEventArgs e) {
            // Leaving the popup closes it before its timer runs out.
            c_MouseSettingPop.IsOpen = false;
        }

        private void c_LockKeyMapBtnPop_MouseLeave(object sender, MouseEventArgs e) {
            // The lock tip closes as soon as the mouse leaves it.
            c_LockKeyMapBtnPop.IsOpen = false;
        }

        private void c_ShowMouseLockBtn_Click(object sender, RoutedEventArgs e) {
            //增加异步任务控制，防止因任务繁重，而导致UI画面卡顿
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    SettingForShortcut.doMouseLockHandler(m_from);
                }, new CancellationTokenSource().Token, System.Threading.Tasks.TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        private void c_ShowMouseOnMobileBtn_Click(object sender, RoutedEventArgs e) {

            // On first use, this opens the settings window at tab index 3 and clears the new-user
            // flag. The flag is cleared only when the settings window exists. On later clicks it
            // inverts ChangeShowOrHideMobileMousePoint instead.
            if (SettingValue.getInstance().GetShowMouseOnMobileDlgOnlyOneceForNewUser()) {
                if (m_from != null && m_from.getSettingWin() != null) {
                    //定位到Frame选择的Tab项
                    m_from.getSettingWin().SetTabControlSelected(3);
                    m_from.getSettingWin().Show();
                    SettingValue.getInstance().ShowMouseOnMobileDlgOnlyOneceForNewUser(false);
                }
            } else {
                if (m_from != null && m_from.getSettingWin() != null) {
                    m_from.getSettingWin().ChangeShowOrHideMobileMousePoint = !m_from.getSettingWin().ChangeShowOrHideMobileMousePoint;
                }
            }
        }

        /// <summary>
        /// Only swaps the icon to reflect the lock state given by the caller; it does not change
        /// the lock itself.
        /// </summary>
        public void ChangeMouseIsLockInWindow(bool isShow) {
            if (isShow) {
                this.c_ShowMouseLockBtn.Icon = m_locked;
            } else {
                this.c_ShowMouseLockBtn.Icon = m_unlock;
            }
        }

        /// <summary>
        /// Only swaps the icon to reflect whether the phone cursor is shown; the state itself lives
        /// elsewhere.
        /// </summary>
        public void ChangeShowMobileMouse(bool isShow) {
            if (isShow) {
                this.c_ShowMouseOnMobileBtn.Icon = m_OpenIcon;
            } else {
                this.c_ShowMouseOnMobileBtn.Icon = m_CloseIcon;
            }
        }

        private void c_AllScreenBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                // Each of these forwards one toolbar action to the form and does nothing when
                // there is no form.
                m_from.EnterFullScreenMode();
            }
        }

        private void c_BestScreenBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                m_from.BestDisplay();
            }
        }

        private void c_RecordBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                m_from.StartRecording();
            }
        }

        private void c_StopScreenBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                m_from.Suspend();
            }
        }

        /// <summary>
        /// The s_ handlers belong to the copies inside the More popup and call the same form
        /// methods as their c_ twins.
        /// </summary>
        private void s_StopScreenBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                m_from.Suspend();
            }
        }

        private void s_RecordBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                m_from.StartRecording();
            }
        }

        private void s_BestScreenBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                m_from.BestDisplay();
            }
        }

        private void s_AllScreenBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                m_from.EnterFullScreenMode();
            }
        }

        private void c_RightBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                // Sends the back key as a press followed straight away by a release, like a full
                // click on the phone's back button.
                m_from.PhoneBackMouseDown();
                m_from.PhoneBackMouseUp();
            }
        }

        private void c_HomeBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                // Home key, sent as an immediate down and up pair.
                m_from.PhoneHomeMouseDown();
                m_from.PhoneHomeMouseUp();
            }
        }

        private void c_MeumBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                // Menu key, sent as an immediate down and up pair.
                m_from.PhoneMenuMouseDown();
                m_from.PhoneMenuMouseUp();
            }
        }

        private void C_AptureScreenBtn_Click(object sender, RoutedEventArgs e) {
            // Hands the screenshot to ScreenShotUtil along with the owning form.
            ScreenShotUtil.doScreenShot(m_from);
        }


        /// <summary>
        /// 点击截屏保存设置按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void C_AptureScreenSaveSetBtn_Click(object sender, RoutedEventArgs e)
        {
            // Opens the screenshot save-settings window.
            ShowScreenShotSettingTip();
            
        }

        /// <summary>
        /// 显示设置菜单
        /// </summary>
        private void ShowScreenShotSettingTip() {

            System.Threading.Tasks.Task.Factory.StartNew(() => {
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    // Any settings window already open is closed before a new one is created, so
                    // repeated clicks never stack windows.
                    if (this.screenShotSettingWnd != null) {
                        this.screenShotSettingWnd.CloseWnd();
                        this.screenShotSettingWnd = null;
                    }
                    this.screenShotSettingWnd = new ScreenShotSettingWnd(m_from);
                    this.screenShotSettingWnd.ShowWnd();
                }, new CancellationTokenSource().Token, System.Threading.Tasks.TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        private void C_SendSoundBtn_Click(object sender, RoutedEventArgs e) {
            if (m_from != null) {
                // Toggles sound through the form, then cancels the hover timer and closes any open
                // purchase tip. If a device is connected, it goes on to the lock-app tip, which
                // appears only when sound is playing after the toggle.
                m_from.Sound();
            }
            CloseSendSoundTimer();
            if (this.ThaBuyWnd != null) {
                this.ThaBuyWnd.CloseWnd();
                this.ThaBuyWnd = null;
            }
            if (!m_from.IsDeviceConnected())
            {
                return;
            }
            ShowTHANeedLockAppWndTip();
        }

        /// <summary>
        /// Hover delay in milliseconds before the purchase tip is shown.
        /// </summary>
        int SendSoundTimeNum = 1000;
        /// <summary>
        /// A System.Threading.Timer, so its callback runs on a pool thread, not the UI thread.
        /// </summary>
        private System.Threading.Timer SendSoundTimer = null;
        private void C_SendSoundBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!m_from.IsPlaySound()) {
                CloseSendSoundTimer();
                // Armed only while sound is off: due after 1000 ms, with a 99999 ms period. The
                // callback disposes the timer after its first run, so in practice it fires once.
                SendSoundTimer = new System.Threading.Timer(new TimerCallback(doSendSoundHideTimerRun), "SendSoundTimer", SendSoundTimeNum, 99999);
            }
        }

        private void C_SendSoundBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving before the delay elapses cancels the tip, but only while sound is off,
            // matching the condition used when arming it.
            if (!m_from.IsPlaySound())
            {
                CloseSendSoundTimer();
            }
        }

        private void doSendSoundHideTimerRun(object state)
        {
            // Runs on a pool thread; the window itself is built inside the task queued on
            // Constants.syncContextTaskScheduler, not on this thread.
            ShowTHABuyWndTip();
            CloseSendSoundTimer();
        }

        private void CloseSendSoundTimer()
        {
            // Disposes and forgets the timer; it does nothing when no timer is armed.
            if (SendSoundTimer != null)
            {
                SendSoundTimer.Dispose();
                SendSoundTimer = null;
            }
        }

        private void ShowTHANeedLockAppWndTip() {
            // Shown only while sound is playing. An earlier instance is closed first, and the new
            // one is given the serial of the connected device.
            if (!m_from.IsPlaySound()) {
                return;
            }
            //增加异步任务控制，防止因任务繁重，而导致UI画面卡顿
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    if (this.thaNeedLockApp != null) {
                        this.thaNeedLockApp.CloseWnd();
                        this.thaNeedLockApp = null;
                    }
                    this.thaNeedLockApp = new THANeedLockAppWnd(m_from, m_from.getConnectionLogic().deviceInfo.Serial);
                    this.thaNeedLockApp.ShowWnd();
                }, new CancellationTokenSource().Token, System.Threading.Tasks.TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        private void ShowTHABuyWndTip() {
            // Skipped entirely when the form reports an international build.
            if (Form_Control.IsInternational()) {
                return;
            }
            //增加异步任务控制，防止因任务繁重，而导致UI画面卡顿
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    // Any purchase tip already open is closed before the new one is created, so at
                    // most one is on screen.
                    if (this.ThaBuyWnd != null) {
                        this.ThaBuyWnd.CloseWnd();
                        this.ThaBuyWnd = null;
                    }
                    this.ThaBuyWnd = new THABuyWnd(m_from);
                    this.ThaBuyWnd.ShowWnd();
                }, new CancellationTokenSource().Token, System.Threading.Tasks.TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        /// <summary>
        /// Backing property for the purchase tip. The send-sound click closes the tip through it,
        /// and ShowTHABuyWndTip replaces the tip through it.
        /// </summary>
        public THABuyWnd ThaBuyWnd {
            get {
                return thaBuyWnd;
            }

            set {
                thaBuyWnd = value;
            }
        }

        private void c_Control_Right_Grid_MouseRightButtonDown(object sender, MouseButtonEventArgs e) {
          
        }

        private void c_MouseSettingPop_MouseEnter(object sender, MouseEventArgs e) {

        }

        private void Window_StateChanged(object sender, EventArgs e) {
            if (WindowState.Minimized == this.WindowState) {

            }
        }

        //拖动画质提示按钮Dialog窗口大小和位置控制（全屏下无法修改的BUG）
        private void C_Control_Right_Grid_MouseDown(object sender, MouseButtonEventArgs e) {
            // A mouse press on the toolbar hides the diaphaneity dialog, just as the start of an
            // overlay drag does.
            if (m_from.getKeymapDiaphaneityDlg() != null) {
                m_from.getKeymapDiaphaneityDlg().hideWnd();
            }
        }
    }
}
