/*
 * A WinForms window that shows a connected phone's picture in panel_Display and wraps it in
 * controls for key mapping, window sizing, phone keys, pausing, sound, text input and MP4
 * recording. The constructor builds every helper in a fixed order, stores the UI task scheduler,
 * probes the GPU and starts initialisation and device management. The sizing paths (normal,
 * maximised, full screen, best size) share Ratio, the mode flags and the ini file, and each ends
 * by realigning the key overlay and refreshing the picture. Worker threads post UI changes through
 * the stored scheduler, mostly as an outer task that waits on an inner UI task, so the calling
 * thread does not block. Recording runs as a small state machine across StartRecording, StopMp4
 * and two timers: one counts and caps the length, the other blinks the stop and re-enables the
 * buttons.
 */
using System;
using System.Drawing;
using System.Web;
using System.IO;
using System.Text;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using System.Management;
using System.Windows.Input;
using System.Security;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using System.Windows.Forms.Integration;

using Microsoft.Win32;
using Newtonsoft.Json;
using CefSharp;
using CefSharp.WinForms;


using EvlaZo.Common;
using EvlaZo.Dialog;
using EvlaZo.Dialog.Prompt;
using EvlaZo.GameHotKey;
using EvlaZo.Main;
using EvlaZo.Main.IniConfig;
using EvlaZo.Main.ScreenStop;
using EvlaZo.Main.ScreenRecord;
using EvlaZo.GameHotKey.Lock;
using OpenCvSharp;




using EvlaZo.ConnectionLogic;

namespace EvlaZo 
{
    public partial class Form_Control : System.Windows.Forms.Form
    {
        private Form_Setting SettingWin = null;//设置窗口
        private GameKeysLock keysLock = null;//按键锁定
        private EvlaZo.AppCenter.TGWebUserHandler webUserHandler = null;//登录与VIP
        private EvlaZo.AppCenter.AppCenterWebBrowser appCenterWebBrowser = null;//游戏中心
        private EvlaZo.Main.NewsAndHelp.FormNewsAndHelpHandler newsAndHelpHandler = null;
        private GameHotKey.Control.GameControlMode gameControlMode = null;//按键映射
        /// <summary>
        /// Created once in the constructor; every user checks for null first. syncHandleKeyShowDlg
        /// keeps it over panel_Display after each resize.
        /// </summary>
        private GameHotKeyShowDlg m_gameHotKeyShowDlg = null;//按键显示与右侧工具栏
        /// <summary>
        /// Replaced by a new instance on every KeyMapSet call; a visible one is closed first.
        /// </summary>
        private GameHotKeyDragDlg m_gameHotKeyDragDlg = null;//按键编辑
        /// <summary>
        /// Created lazily by KeyTransparencySetting. The Back, Home and Recent presses hide it, and
        /// so does a click on panel_right.
        /// </summary>
        private GameHotKey.KeymapDiaphaneityDlg keymapDiaphaneity = null;
        private FormMouseHandler formMouseHandler = null;
        private EvlaZo.InitEnviroment.Initialization initialization = null;
        private EvlaZo.Statistics.ActiveUsedHearbeat activeUsedHearbeat = null;
        private DialogForDiagnosis m_dialogForDiagnosis = null;
        /// <summary>
        /// These tips are null while not shown. Each is created when shown and closed and nulled
        /// when hidden.
        /// </summary>
        private EvlaZo.Main.FullScreenESCTip escTip = null;
        private ScreenStopTip screenStopTip = null;
        private RecordingTimeTip Mp4Tip = null;
        private ScreenRecordSuccess SaveFileTip = null;
        /// <summary>
        /// Converted once in the constructor, so the toolbar toggles only swap one ImageSource for
        /// another.
        /// </summary>
        private ImageSource m_PlayScreenIcon, m_StopScreenIcon, m_StartRecordingIcon, m_StopRecordingIcon;

        /// <summary>
        /// Device pixels per 96-DPI unit, for placing WPF windows. At 144 DPI the ratio is 1.5, so
        /// a form at X=300 puts its WPF windows at 200.
        /// </summary>
        private double m_dpiRatio_X = 1, m_dpiRatio_Y = 1;
        // Phone picture width / height; above 1 is landscape.
        private double Ratio;
        /// <summary>
        /// Primary-screen sizes in device pixels, read once in the constructor. Full screen uses
        /// the bounds; maximise uses the working area.
        /// </summary>
        private int ScreenWidth, ScreenHeight, WorkingAreaW, WorkingAreaH, PictureW, PictureH;
        // Grip width: 5 in a normal window, 0 maximised.
        private int border = 5;
        /// <summary>
        /// Window mode flags. At most one of MaximizationMode and FullScreen is set by the enter
        /// methods, and each exit method clears its own flag.
        /// </summary>
        private bool MaximizationMode = false;
        private bool FullScreen = false;
        /// <summary>
        /// True while maximised or in full screen. Both enter methods set it and both exit methods
        /// clear it.
        /// </summary>
        private bool isProhibitWindowZoom = false;
        /// <summary>
        /// Flipped by doSuspendHandler. False means the picture runs, and the next toggle pauses
        /// it.
        /// </summary>
        private bool PauseState = false;
        private bool isGameCore = false;//显示游戏中心而不是手机画面
        /// <summary>
        /// The config.ini under the temp resource folder. The settings window, the device manager
        /// and StartRecording's screen-mode read all share it.
        /// </summary>
        private string DstIniFilePath;
        private string GPU;
        /// <summary>
        /// True when the D3D probe in the constructor reports an AVC count above zero.
        /// </summary>
        private bool supportAVC = false;
        /// <summary>
        /// Static, so it holds for the whole process. It is set when creating an OpenCV Mat in the
        /// constructor throws.
        /// </summary>
        private static bool loadSmartPluginFailed = false;

        #region 录制Mp4 状态
        /// <summary>
        /// False from the moment a stop begins until the stop blink in timer_StopRecording_Tick
        /// ends. A start is refused while it is false.
        /// </summary>
        private bool StopRecordingComplete = true;
        private bool isRecording = false;
        // Set by the connection once the phone picture runs; recording starts only then.
        private bool ConnectSuccessComplete = false;
        // VIP state from GetVipState; not VIP until the account check says so.
        private bool IsVipTmp = false;
        /// <summary>
        /// The screen mode read when recording started. Stopping uses it to decide whether
        /// projection quality 3 must be restored.
        /// </summary>
        private int TmpScreenMode = 0;
        /// <summary>
        /// The recording clock. s starts at -2, so the first two ticks only blink the tip before
        /// 00:00:00 is shown. StopMp4 resets all three values.
        /// </summary>
        private int h = 0, m = 0, s = -2;
        /// <summary>
        /// Counts the blink ticks of the stop animation. It is reset to 0 when the animation ends.
        /// </summary>
        private int MptStopCount = 0;
        /// <summary>
        /// The mark shown in the time tip: "●" while recording, "■" after stopping.
        /// </summary>
        private string strStatus = "";
        /// <summary>
        /// The last time string shown. StopMp4 shows it again next to the stop mark, so the tip
        /// freezes at the final length.
        /// </summary>
        private string strTmpTime = "";
        #endregion

        public Form_Control()
        {
            InitializeComponent();
            // The WinForms synchronization context exists once the first control is created, so
            // the UI scheduler is taken here; workers and tips post their UI work to it.
            EvlaZo.Common.Constants.syncContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // The log folder is created before anything logs. The native connection API then
            // writes its ctr and scr logs into the same folder.
            System.IO.Directory.CreateDirectory(EvlaZo.Common.Constants.TG_LOG_PATH);
            Log.SetPath(EvlaZo.Common.Constants.TG_LOG_PATH);
            ConnectAPI logApi = new ConnectAPI();
            logApi.ctr_set_log_path(EvlaZo.Common.Constants.TG_LOG_PATH);
            logApi.scr_set_log_path(EvlaZo.Common.Constants.TG_LOG_PATH);
            // The saved language must be set before the first text is read.
            LanguageUtil.loadCurrentLanguage();
            // Read after the language is loaded. The value is kept in the static flag returned by
            // IsInternational.
            international = SettingValue.getInstance().getSoftwareNature();
            EvlaZo.Http.Client.HttpClientUrl.UpdateUrl(0);
            // These texts come from the language loaded just above, so their order after
            // loadCurrentLanguage matters.
            tabPage_Phone.Text = PropertiesValue.getMessage("tg.main.tab.phone");
            tabPage_GameCenter.Text = PropertiesValue.getMessage("tg.main.tab.game.center");
            ToolStripMenuItem_Diagnosis.Text = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.text");
            ToolStripMenuItem_Setting.Text = PropertiesValue.getMessage("tg.setting.dialog.title");
            NoNetworkLabel.Text = PropertiesValue.getMessage("tg.app.tip.no.network");
            RefreshBtn.Text = PropertiesValue.getMessage("tg.app.btn.click.refresh");

            // The DPI is read from a Graphics of this form. At 120 DPI both ratios become 1.25.
            using (Graphics graphics = CreateGraphics())
            {
                m_dpiRatio_X = graphics.DpiX / 96;
                m_dpiRatio_Y = graphics.DpiY / 96;
            }
            // Only the primary screen is measured. Full screen and maximise both place the form at
            // (0,0) on it.
            ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            WorkingAreaW = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            WorkingAreaH = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
            // Portrait 9:16 until a phone reports its picture.
            Ratio = EvlaZo.Common.Constants.RESOLUTION;

            // Toolbar icons for pause/play and record/stop, converted to WPF images once here.
            m_PlayScreenIcon = BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_play_screen_transfer);
            m_StopScreenIcon = BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_stop_screen_transfer);
            m_StartRecordingIcon = BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_recording_screen);
            m_StopRecordingIcon = BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_record_screen);
            // For example TG_TEMP_PATH\resource\config.ini on Windows.
            DstIniFilePath = EvlaZo.Common.Constants.TG_TEMP_PATH + System.IO.Path.DirectorySeparatorChar + "resource"
                + System.IO.Path.DirectorySeparatorChar + "config.ini";

            // Form_Setting registers itself with the handler in its ctor, so the handler comes
            // first. The VIP state known now is passed: not VIP until the account check answers.
            webUserHandler = new EvlaZo.AppCenter.TGWebUserHandler(this);
            SettingWin = new Form_Setting(this, getWebUserHandler().isVip());
            // The path must be set before GetConfigParam, which reads the settings from that file.
            SettingWin.SetIniPath(DstIniFilePath);
            SettingWin.GetConfigParam();
            // The VIP-only controls start in the state the account holds now.
            SettingWin.UpdateVipState(getWebUserHandler().isVip());
            // The key lock, the diagnosis dialog and the no-network dialog are built before the
            // browser and the overlay. The Shown handler below relies on keysLock existing.
            keysLock = new GameKeysLock(this);
            m_dialogForDiagnosis = new DialogForDiagnosis(this);
            m_notNetTipDialog = new EvlaZo.Dailog.Notice.NotNetTipDialog(this);
            // CEF is initialised once, before the first browser is created.
            WebBrowserHelper.LoadBaseParams();
            // The game-center browser is hosted inside the gameCenter container, which shows it
            // instead of the phone picture.
            appCenterWebBrowser = new EvlaZo.AppCenter.AppCenterWebBrowser(this);
            gameCenter.Controls.Add(appCenterWebBrowser.GetWebBrowser());
            m_gameHotKeyShowDlg = new GameHotKeyShowDlg(this);
            // The overlay's lock icon follows the lock restored above once the form is visible.
            Shown += (s, args) => keysLock.doHandlerForGameHotkeyLockState();
            // The key-mapping engine and the mouse handler are built after the overlay, since they
            // receive this form and reach the overlay through its getters.
            newsAndHelpHandler = new EvlaZo.Main.NewsAndHelp.FormNewsAndHelpHandler(this);
            gameControlMode = new GameHotKey.Control.GameControlMode(this);
            formMouseHandler = new FormMouseHandler(this);
            // Creating and disposing an empty Mat loads OpenCV's native library. A failure is
            // logged and flagged in loadSmartPluginFailed instead of ending startup.
            try
            {
                new Mat().Dispose();
            }
            catch (Exception e)
            {
                loadSmartPluginFailed = true;
                Log.SystemErr("Load the smart key plugin (OpenCV) failed. " + e.ToString());
            }

            // The machine id is stored before initialisation starts.
            StoreComputerID();
            initialization = new EvlaZo.InitEnviroment.Initialization(this);
            initialization.StartInit();
            // DeviceManager reads the ADB choice from the ini file in its ctor.
            EvlaZo.DeviceManagerLogic.DeviceManager.SetIniPath(DstIniFilePath);
            // The device manager receives this form's window handle and panel_Display's handle,
            // besides the settings window.
            DeviceManagerObj = new EvlaZo.DeviceManagerLogic.DeviceManager(this, SettingWin, Handle, panel_Display.Handle);

            // scr_check_d3d_info fills the AVC and HEVC counts by ref and returns the GPU
            // description. All three are logged.
            int avc = 0, hevc = 0;
            GPU = ConnectAPI.scr_check_d3d_info(ref avc, ref hevc);
            supportAVC = avc > 0;
            Log.SystemInfo("GPU = { " + GPU + " }, AVC = { " + avc + " }, HEVC = { " + hevc + " }.");

            EvlaZo.Statistics.StatisticsOperation.getInstance().statisticsForTG();
            // Usage statistics are sent first, and then the heartbeat object is created, last of
            // all.
            activeUsedHearbeat = new EvlaZo.Statistics.ActiveUsedHearbeat(this);
        }

        #region 获取
        public GameHotKey.Control.GameControlMode getGameControlMode()
        {
            return gameControlMode;
        }

        public GameHotKeyShowDlg getGameHotKeyShowDlg()
        {
            return m_gameHotKeyShowDlg;
        }

        public GameHotKeyDragDlg getGameHotKeyDragDlg()
        {
            return m_gameHotKeyDragDlg;
        }

        public EvlaZo.AppCenter.TGWebUserHandler getWebUserHandler()
        {
            return webUserHandler;
        }

        public EvlaZo.AppCenter.AppCenterWebBrowser GetAppCenterWebBrowser()
        {
            return appCenterWebBrowser;
        }

        public Form_Setting getSettingWin()
        {
            return SettingWin;
        }

        public FormMouseHandler getFormMouseHandler()
        {
            return formMouseHandler;
        }

        /// <summary>
        /// The phone's foreground app, as the key-mapping engine knows it.
        /// </summary>
        public GameHotKey.Model.CurrentAppObject getCurrentAppObject()
        {
            return getGameControlMode().getCurrentAppObject();
        }

        /// <summary>
        /// True while the game-center page is shown instead of the phone picture.
        /// </summary>
        public bool IsGameCore()
        {
            return isGameCore;
        }

        // 国际化版本
        public static bool IsInternational()
        {
            return international;
        }
        #endregion

        /// <summary>
        /// (Re)loads the key scheme of the package and restarts key mapping; a null package
        /// clears it (phone locked).
        /// </summary>
        public void startControlMode(string packName, bool isShowKeys, bool isRequestNewVersion)
        {
            // Nothing happens if the key-mapping engine does not exist yet. BeginInvoke queues the
            // overlay check on the UI thread without blocking the caller, and it needs the form's
            // handle to exist.
            if (getGameControlMode() != null)
            {
                getGameControlMode().startControlMode(packName, isShowKeys, isRequestNewVersion);
                // The key overlay follows the app whose keys are now loaded (on the UI thread).
                if (!StringHelper.IsNullOrEmpty(packName))
                    BeginInvoke(new Action(() => GameKeysHandler.checkAppIsExistHotkeys(getCurrentAppObject())));
            }
        }

        public void KeyMapSet()
        {
            // The form rectangle in WPF units. A 1280-pixel-wide form at DPI ratio 1.6 gives
            // W=800.
            int X = (int)(this.Location.X / DpiRatio_X);
            int Y = (int)(this.Location.Y / DpiRatio_Y);
            int W = (int)(this.Width / DpiRatio_X);
            int H = (int)(this.Height / DpiRatio_Y);
            // Without a connection the key editor is not opened at all.
            if (getConnectionLogic() == null)
            {
                return;
            }
            else
            {
                // The overlay and its right grid are hidden and any smart image matching is
                // stopped, so only the editor is active while keys are edited.
                if (getGameHotKeyShowDlg() != null)
                {
                    getGameHotKeyShowDlg().hideWndAndClear();
                    getGameHotKeyShowDlg().RightGridHideOrShow(false);
                }
                if (getGameControlMode().getControlMacro() != null)
                {
                    getGameControlMode().getControlMacro().ClearAndStopOrInitSmartImage(GameHotKey.Smartkeys.SmartMatchConstant.IMAGE_SEEK_STOP);
                }
                // Only a visible editor is closed explicitly; the reference is overwritten on the
                // next line in either case.
                if (null != m_gameHotKeyDragDlg && m_gameHotKeyDragDlg.IsVisible)
                {
                    m_gameHotKeyDragDlg.directClose();
                    m_gameHotKeyDragDlg = null;
                }
                m_gameHotKeyDragDlg = new GameHotKeyDragDlg(this);
                // When maximised, the editor covers the form exactly, shows both expand buttons
                // and cannot be dragged.
                if (MaximizationMode)
                {
                    m_gameHotKeyDragDlg.Left = X;
                    m_gameHotKeyDragDlg.Top = Y;
                    m_gameHotKeyDragDlg.Width = W;
                    m_gameHotKeyDragDlg.Height = H;
                    m_gameHotKeyDragDlg.HotKeyDragGrid.Width = m_gameHotKeyDragDlg.Width;
                    m_gameHotKeyDragDlg.HotKeyDragGrid.Height = m_gameHotKeyDragDlg.Height;
                    m_gameHotKeyDragDlg.c_ExpandBtn.Visibility = System.Windows.Visibility.Visible;
                    m_gameHotKeyDragDlg.c_MacroExpandBtn.Visibility = System.Windows.Visibility.Visible;
                    m_gameHotKeyDragDlg.IsNeedDragMove = false;
                }
                else
                {
                    // In a normal window the editor is 280 units wider for its side panel. For
                    // example, W=640 with a maximum width of 1280 gives 920. W=1100 would need
                    // 1380, so the editor stays at 1102 and shows its expand buttons instead.
                    int offsetW = 280;
                    int maxW = (int)(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / DpiRatio_X);
                    if (W + offsetW > maxW)
                    {
                        m_gameHotKeyDragDlg.Width = W + 2;
                        m_gameHotKeyDragDlg.c_ExpandBtn.Visibility = System.Windows.Visibility.Visible;
                        m_gameHotKeyDragDlg.c_MacroExpandBtn.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        m_gameHotKeyDragDlg.Width = W + offsetW;
                    }
                    // The editor extends one unit past the form on each side: it starts at X-1 and
                    // Y-1 and is 2 units taller.
                    m_gameHotKeyDragDlg.Height = H + 2;
                    m_gameHotKeyDragDlg.Left = X - 1;
                    m_gameHotKeyDragDlg.Top = Y - 1;
                    m_gameHotKeyDragDlg.HotKeyDragGrid.Width = m_gameHotKeyDragDlg.Width;
                    m_gameHotKeyDragDlg.HotKeyDragGrid.Height = m_gameHotKeyDragDlg.Height;
                    m_gameHotKeyDragDlg.IsNeedDragMove = true;
                }
                // A WPF window opened from a WinForms app needs this call to receive keyboard
                // input while it is modeless.
                ElementHost.EnableModelessKeyboardInterop(m_gameHotKeyDragDlg);
                // The editor gets both the form's rectangle and panel_Display's rectangle in WPF
                // units, so keys can be placed over the phone picture.
                m_gameHotKeyDragDlg.ShowDragDlg(Location.X / m_dpiRatio_X, Location.Y / m_dpiRatio_Y,
                    this.Width / m_dpiRatio_X, this.Height / m_dpiRatio_Y, panel_Display.Location.X / m_dpiRatio_X,
                    panel_Display.Location.Y / m_dpiRatio_Y, panel_Display.Width / m_dpiRatio_X, panel_Display.Height / m_dpiRatio_Y);
                m_gameHotKeyDragDlg.startShowKeys(getCurrentAppObject());
            }
        }

        private void button_Keyboard_Click(object sender, EventArgs e)
        {
            KeyMapSet();
        }

        /// <summary>
        /// A newer key map exists for the current app: the key-map button is marked.
        /// </summary>
        public void updateKeyMapRedIcon()
        {
            button_Keyboard.Image = EvlaZo.Properties.Resources.icon_game_keyboard_configure_red;
        }

        public void resetKeyMapIcon()
        {
            // Restores the plain key-map icon after the red marker.
            button_Keyboard.Image = EvlaZo.Properties.Resources.icon_game_keyboard_configure;
        }

        private void button_FullScreen_Click(object sender, EventArgs e)
        {
            EnterFullScreenMode();
        }

        public void EnterFullScreenMode()
        {
            // Aim mode is reset and a manual mouse lock is released before the geometry changes,
            // so neither carries over into the new layout.
            if (getGameControlMode() != null && getGameControlMode().IsOperAim())
            {
                getGameControlMode().resetMobileClickState("Form-EnterFullScreenMode");
            }
            if (getGameControlMode() != null && getGameControlMode().IsManualOpenMouseLock())
            {
                getGameControlMode().mouseUnLockInWin(false);
            }
            // The normal window's rectangle is what ESC returns to.
            SaveSizeToIniFile();
            // The top panel is hidden and the form covers the whole primary screen.
            // ProrataCalculateDisplayPanelRect(true) then refits the picture for full screen.
            panel_top.Hide();
            FullScreen = true;
            ShowESCTip();
            isProhibitWindowZoom = true;
            Size = new System.Drawing.Size(ScreenWidth, ScreenHeight);
            Location = new System.Drawing.Point(0, 0);
            ProrataCalculateDisplayPanelRect(true);
            RefreshDeviceScreen();
            // In full screen the overlay's right toolbar is hidden; ExitFullScreenMode shows it
            // again.
            if (getGameHotKeyShowDlg() != null)
            {
                getGameHotKeyShowDlg().RightGridHideOrShow(false);
            }
        }

        public void ExitFullScreenMode()
        {
            if (getGameControlMode() != null && getGameControlMode().IsOperAim())
            {
                getGameControlMode().resetMobileClickState("Form-ExitFullScreenMode");
            }
            if (getGameControlMode() != null && getGameControlMode().IsManualOpenMouseLock())
            {
                getGameControlMode().mouseUnLockInWin(false);
            }
            // The exit steps reverse those of EnterFullScreenMode: zoom is allowed again, the ESC
            // tip is closed and the top panel returns.
            isProhibitWindowZoom = false;
            HideESCTip();
            panel_top.Show();
            FullScreen = false;
            // The game center has a fixed size regardless of the phone's ratio.
            if (IsGameCore())
            {
                this.Width = EvlaZo.Common.Constants.TG_APPCENTER_WIDTH;
                this.Height = EvlaZo.Common.Constants.TG_APPCENTER_HEIGHT;
            }
            else
            {
                // Leaving full screen while still marked as maximised goes back to the
                // working-area size, not to the saved rectangle.
                if (MaximizationMode)
                {
                    Size = new System.Drawing.Size(WorkingAreaW, WorkingAreaH);
                    ProrataCalculateDisplayPanelRect(false);
                }
                else
                {
                    // These are the defaults, portrait 640x960 or landscape 960x640 when Ratio is
                    // above 1. Saved values from the ini file override them; the form is then fitted
                    // to the phone's ratio within them.
                    int tmpX = 100; int tmpY = 50; int tmpW = 640; int tmpH = 960;
                    if (Ratio > 1)
                    {
                        tmpW = 960; tmpH = 640;
                    }
                    GetSizeFromIniFile(Ratio, ref tmpX, ref tmpY, ref tmpW, ref tmpH);
                    Size = new System.Drawing.Size(tmpW, tmpH);
                    Location = new System.Drawing.Point(tmpX, tmpY);
                    CalculateControlFormRect(Ratio, tmpW, tmpH, true, false);
                    DirectCalculateDisplayPanelRect();
                }
            }
            // The overlay is realigned and its toolbar shown after the form has its final size,
            // and only then is the picture refreshed.
            if (getGameHotKeyShowDlg() != null)
            {
                syncHandleKeyShowDlg();
                getGameHotKeyShowDlg().RightGridHideOrShow(true);
                getGameHotKeyShowDlg().showWnd();
            }
            RefreshDeviceScreen();
        }

        public bool IsMaximization
        {
            get { return MaximizationMode; }
        }

        public bool IsFullScreen()
        {
            return FullScreen;
        }

        private void button_Zoom_Click(object sender, EventArgs e)
        {
            // One button toggles between the two states according to MaximizationMode.
            if (MaximizationMode)
            {
                ExitMaximization();
            }
            else
            {
                EnterMaximization();
            }
        }
        private void EnterMaximization()
        {
            // The normal window's rectangle is what restore returns to.
            SaveSizeToIniFile();
            // Setting border to 0 removes the resize grip. The working area keeps the taskbar
            // uncovered.
            border = 0;
            MaximizationMode = true;
            isProhibitWindowZoom = true;
            Size = new System.Drawing.Size(WorkingAreaW, WorkingAreaH);
            Location = new System.Drawing.Point(0, 0);
            // With the game center shown, only the form's size changes and the phone picture is
            // not refitted.
            if (!IsGameCore())
            {
                ProrataCalculateDisplayPanelRect(false);
                RefreshDeviceScreen();
            }
        }

        private void ExitMaximization()
        {
            border = 5;
            MaximizationMode = false;
            // The same defaults and ini override as in ExitFullScreenMode. With Ratio 1.78
            // (landscape) the start is 960x640 at (100,50) unless saved values exist.
            int tmpX = 100; int tmpY = 50; int tmpW = 640; int tmpH = 960;
            if (Ratio > 1)
            {
                tmpW = 960; tmpH = 640;
            }
            GetSizeFromIniFile(Ratio, ref tmpX, ref tmpY, ref tmpW, ref tmpH);
            Size = new System.Drawing.Size(tmpW, tmpH);
            Location = new System.Drawing.Point(tmpX, tmpY);
            // The game center replaces the size read from the ini with its fixed size.
            if (IsGameCore())
            {
                this.Width = EvlaZo.Common.Constants.TG_APPCENTER_WIDTH;
                this.Height = EvlaZo.Common.Constants.TG_APPCENTER_HEIGHT;
            }
            else
            {
                CalculateControlFormRect(Ratio, tmpW, tmpH, true, false);
                DirectCalculateDisplayPanelRect();
                RefreshDeviceScreen();
                if (getGameHotKeyShowDlg() != null)
                {
                    syncHandleKeyShowDlg();
                    getGameHotKeyShowDlg().showWnd();
                }
            }
            // Zoom is allowed again only after the new size and layout are in place.
            isProhibitWindowZoom = false;
        }

        private void ShowESCTip()
        {
            // Any earlier tip is closed first, so at most one ESC tip exists.
            HideESCTip();
            escTip = new EvlaZo.Main.FullScreenESCTip(this);
            escTip.ShowWnd();
        }

        private void HideESCTip()
        {
            if (escTip != null)
            {
                escTip.Close();
                escTip = null;
            }
        }

        /// <summary>
        /// Keeps the overlay window over the phone picture: from the picture's left edge to the
        /// form's right edge, so its toolbar stands over panel_right. Pixels are divided by the
        /// DPI ratio for WPF, as in KeyMapSet.
        /// </summary>
        public void syncHandleKeyShowDlg()
        {
            if (getGameHotKeyShowDlg() == null)
            {
                return;
            }
            // PointToScreen(Empty) gives the panel's top-left corner in screen pixels. With a form
            // at X=100, 700 pixels wide, and the panel at X=110, the overlay is 690 pixels wide,
            // which is 552 units at ratio 1.25.
            System.Drawing.Point panelPos = panel_Display.PointToScreen(System.Drawing.Point.Empty);
            getGameHotKeyShowDlg().Left = panelPos.X / DpiRatio_X;
            getGameHotKeyShowDlg().Top = panelPos.Y / DpiRatio_Y;
            getGameHotKeyShowDlg().Width = (Location.X + Width - panelPos.X) / DpiRatio_X;
            getGameHotKeyShowDlg().Height = panel_Display.Height / DpiRatio_Y;
            // Toolbar buttons that no longer fit go into "More" (same measure as its ctor's m_Size).
            getGameHotKeyShowDlg().CalBtnShowOrHide((int)getGameHotKeyShowDlg().Height - 36 - 138);
        }

        /// <summary>
        /// After the form moved, the open tips follow it.
        /// </summary>
        public void doHandlerForAllPopWndMove()
        {
            // The recording time tip is repositioned first. The stop tip, the saved-file tip and
            // the key-lock windows then follow, each only if it exists, and the saved-file tip
            // only if it is visible.
            SetRecordingTimePos();
            if (screenStopTip != null)
            {
                screenStopTip.MoveWnd();
            }
            if (SaveFileTip != null && SaveFileTip.IsVisible)
            {
                SaveFileTip.moveDialog();
            }
            if (keysLock != null)
            {
                keysLock.MoveWnds();
            }
        }

        //暂停
        private void button_Suspend_Click(object sender, EventArgs e)
        {
            Suspend();
        }
        public bool IsStoppedScreen()
        {
            return PauseState;
        }
        ///////////////////////////////////////////////////////////////////
        public void Suspend()
        {
            // The toggle runs on a background thread, so SetPause and the smart-key calls stay off
            // the UI thread. IsBackground lets the process exit without waiting for it.
            Thread tmpThread = new Thread(doSuspendHandler);
            tmpThread.IsBackground = true;
            tmpThread.Start();
        }

        public void doSuspendHandler()
        {
            // The stop tip is closed on every toggle. It is shown again only when pausing with
            // smart functions open.
            HideStopTip();
            // When the picture runs, it is paused with SetPause(1); when paused, it is resumed
            // with SetPause(2). PauseState is changed only after the pause call.
            if (PauseState == false)
            {
                // The outer task waits on the inner one, which runs on the UI scheduler; this
                // thread does not wait for either before calling SetPause.
                Task.Factory.StartNew(() =>
                Task.Factory.StartNew(() =>
                    {
                        if (getGameHotKeyShowDlg() != null)
                        {
                            getGameHotKeyShowDlg().c_StopScreenBtn.Icon = m_PlayScreenIcon;
                            getGameHotKeyShowDlg().s_StopScreenBtn.Icon = m_PlayScreenIcon;
                        }

                    }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler).Wait());

                if(ConnectionLogicObj != null)
                ConnectionLogicObj.SetPause(1);
                PauseState = true;
                // While paused, smart image matching is stopped and the stop tip is shown.
                // Resuming re-initialises smart keys in the branch below.
                if (getGameControlMode() != null && getGameControlMode().IsOpenSmartFunc())
                {
                    getGameControlMode().getControlMacro().ClearAndStopOrInitSmartImage(GameHotKey.Smartkeys.SmartMatchConstant.IMAGE_SEEK_STOP);
                    ShowStopTip();
                }
            }
            else
            {
                Task.Factory.StartNew(() =>
                Task.Factory.StartNew(() =>
                    {
                        if (getGameHotKeyShowDlg() != null)
                        {
                            getGameHotKeyShowDlg().c_StopScreenBtn.Icon = m_StopScreenIcon;
                            getGameHotKeyShowDlg().s_StopScreenBtn.Icon = m_StopScreenIcon;
                        }
                    }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler).Wait());

                if (ConnectionLogicObj != null)
                    ConnectionLogicObj.SetPause(2);
                PauseState = false;
                if (getGameControlMode() != null && getGameControlMode().IsOpenSmartFunc())
                {
                    getGameControlMode().getControlMacro().doSmartKeyInit();
                }
            }

            // Keyboard focus goes back to the hidden label, or to the phone input box if the phone
            // is asking for text.
            TroubleshootFocus();
        }

        private bool isPlaySound = false;//手机声音在电脑播放

        public bool IsPlaySound()
        {
            return isPlaySound;
        }

        /// <summary>
        /// Turns the phone's sound on the PC on or off.
        /// </summary>
        public void Sound()
        {
            // The flag is flipped only while a device is connected, and the new value is sent at
            // once, so the flag matches what was last sent.
            if (IsDeviceConnected())
            {
                isPlaySound = !isPlaySound;
                getConnectionLogic().ConnectApiPtr.scr_play_audio_client(isPlaySound);
            }
            TroubleshootFocus();
        }

        private void ShowStopTip()
        {
            // The tip is created on the UI thread through the stored scheduler, and screenStopTip
            // is assigned there too.
            Task.Factory.StartNew(() =>
            Task.Factory.StartNew(() =>
            {
                screenStopTip = new EvlaZo.Main.ScreenStop.ScreenStopTip(this);
                screenStopTip.ShowWnd();
            }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler).Wait());
        }

        private void HideStopTip()
        {
            Task.Factory.StartNew(() =>
            Task.Factory.StartNew(() =>
            {
                // The null check runs inside the UI task, so the check, the close and the clearing
                // happen in one UI step.
                if (screenStopTip != null)
                {
                    screenStopTip.CloseWnd();
                    screenStopTip = null;
                }
            }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler).Wait());
        }

        //最佳大小
        public void BestDisplay()
        {
            // For a landscape picture, the form is fitted into the working area less 500 pixels
            // each way and centred. A 1920x1040 area gives a 1420x540 box. A portrait picture is
            // fitted into the full working area, with the last flag set.
            WindowState = System.Windows.Forms.FormWindowState.Normal;
            if (PictureW > PictureH)
            {
                CalculateControlFormRect(Ratio, WorkingAreaW - 500, WorkingAreaH - 500, true, false);
                CenterToScreen();
            }
            else
            {
                CalculateControlFormRect(Ratio, WorkingAreaW, WorkingAreaH, true, true);
            }
            // The overlay is realigned before the picture panel is recalculated and refreshed.
            if (getGameHotKeyShowDlg() != null)
            {
                syncHandleKeyShowDlg();
                getGameHotKeyShowDlg().showWnd();
            }
            TroubleshootFocus();
            DirectCalculateDisplayPanelRect();
            RefreshDeviceScreen();
        }

        private void button_BestDisplay_Click(object sender, EventArgs e)
        {
            BestDisplay();
        }

        private void button_KeyTransparencySetting_Click(object sender, EventArgs e)
        {
            KeyTransparencySetting();
        }
        public GameHotKey.KeymapDiaphaneityDlg getKeymapDiaphaneityDlg()
        {
            return keymapDiaphaneity;
        }

        public void KeyTransparencySetting()
        {
            // Created on first use; later calls only toggle its visibility.
            if (null == keymapDiaphaneity)
            {
                keymapDiaphaneity = new GameHotKey.KeymapDiaphaneityDlg(this);
            }
            if (!keymapDiaphaneity.IsVisible)
            {
                // A 270x40 window placed left of the right panel, 43 units below the title bar. A
                // form at X=150, 1200 pixels wide, at ratio 1.5 gives a left edge of 900 -
                // TG_RIGHT_PANEL_W - 270.
                keymapDiaphaneity.changeWindowPos(Location.X / m_dpiRatio_X +
                   this.Width / m_dpiRatio_X - EvlaZo.Common.Constants.TG_RIGHT_PANEL_W - 270,
                    Location.Y / m_dpiRatio_Y + EvlaZo.Common.Constants.TG_TOP_TITLE_H + 43, 270, 40);
                keymapDiaphaneity.showWnd();
            }
            else
            {
                keymapDiaphaneity.hideWnd();
            }

            TroubleshootFocus();
        }

        private void button_HotkeyLock_Click(object sender, EventArgs e)
        {
            HotkeyLock();
        }

        public GameKeysLock KeysLock
        {
            get { return keysLock; }
        }

        public void HotkeyLock()
        {
            // Flips the current lock state; GameKeysLock applies the change.
            KeysLock.setGameHotkeyLocked(!KeysLock.IsGameHotkeyLocked);
            TroubleshootFocus();
        }

        /// <summary>
        /// After the key editor closes: the toolbar's key-lock tip, shown once to a new user.
        /// </summary>
        public void Lcok_Key_Popup_From_Control_Right()
        {
            if (getGameHotKeyShowDlg() != null)
            {
                getGameHotKeyShowDlg().ShowGameHotKeyLockPop(true);
            }
        }

        public void StoreComputerID()
        {
            // The file is TG_TEMP_PATH\flag\ followed by PROPERTY_FLAG_FILE_INFO.
            string tempKeyFile = EvlaZo.Common.Constants.TG_TEMP_PATH +
                   System.IO.Path.DirectorySeparatorChar + "flag" + System.IO.Path.DirectorySeparatorChar +
                   EvlaZo.Common.Constants.PROPERTY_FLAG_FILE_INFO;
            // There are three cases. With no file, the folder and the file are created and the id
            // is added. With the key present but empty, the id is updated. With the key missing,
            // it is added. A stored non-empty id is kept, so the id stays fixed after the first
            // run.
            if (!File.Exists(tempKeyFile))
            {
                if (!Directory.GetParent(tempKeyFile).Exists)
                {//创建文件存储路径
                    Directory.CreateDirectory(Directory.GetParent(tempKeyFile).FullName);
                }
                string strDeviceId = EvlaZo.Common.DeviceIdentifier.Value();//获取机器码
                Log.UserInfo("File.NotExists - Store computer Add id " + strDeviceId + ".");

                // File.Create returns an open stream. Closing it at once leaves an empty file for
                // PropertyOper to open.
                File.Create(tempKeyFile).Close();
                PropertyOper tmpmPropertyOper = new PropertyOper(tempKeyFile);
                tmpmPropertyOper.Add(EvlaZo.Common.Constants.PROPERTY_FLAG_FILE_INFO_KEY_COMPUTER_ID, strDeviceId);
                tmpmPropertyOper.Save();
            }
            else
            {
                PropertyOper tmpmPropertyOper = new PropertyOper(tempKeyFile);
                if (tmpmPropertyOper.ContainsKey(EvlaZo.Common.Constants.PROPERTY_FLAG_FILE_INFO_KEY_COMPUTER_ID))
                {
                    if (StringHelper.IsNullOrEmpty(tmpmPropertyOper[EvlaZo.Common.Constants.PROPERTY_FLAG_FILE_INFO_KEY_COMPUTER_ID]))
                    {
                        string strDeviceId = EvlaZo.Common.DeviceIdentifier.Value();//获取机器码
                        Log.UserInfo("File.Exists - Store computer Update id " + strDeviceId + ".");
                        tmpmPropertyOper.Update(EvlaZo.Common.Constants.PROPERTY_FLAG_FILE_INFO_KEY_COMPUTER_ID, strDeviceId);
                        tmpmPropertyOper.Save();
                    }
                }
                else
                {
                    string strDeviceId = EvlaZo.Common.DeviceIdentifier.Value();//获取机器码
                    Log.UserInfo("File.Exists - Store computer Add id " + strDeviceId + ".");
                    tmpmPropertyOper.Add(EvlaZo.Common.Constants.PROPERTY_FLAG_FILE_INFO_KEY_COMPUTER_ID, strDeviceId);
                    tmpmPropertyOper.Save();
                }
            }
        }

        public void PhoneBackMouseDown()
        {
            // Down and up are sent from separate mouse events, so holding the button holds the
            // phone's Back key.
            if (ConnectionLogicObj != null)
                ConnectionLogicObj.SendKeyEvents(GameHotKey.Model.IClientConstants.MOBILE_KEY_BACK, GameHotKey.Model.IClientConstants.MRCP_MOUSE_KEYSTATE_DOWN);
            // A press of any phone key hides the transparency popup.
            if (null != keymapDiaphaneity)
            {
                keymapDiaphaneity.hideWnd();
            }
        }

        private void button_Back_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PhoneBackMouseDown();
        }

        public void PhoneBackMouseUp()
        {
            if (ConnectionLogicObj != null)
                ConnectionLogicObj.SendKeyEvents(GameHotKey.Model.IClientConstants.MOBILE_KEY_BACK, GameHotKey.Model.IClientConstants.MRCP_MOUSE_KEYSTATE_UP);
            // After the release, keyboard focus returns to the label, so key mapping receives keys
            // again.
            TroubleshootFocus();
        }

        private void button_Back_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PhoneBackMouseUp();
        }

        public void PhoneHomeMouseDown()
        {
            // The same down/up split as Back, for the Home key.
            if (ConnectionLogicObj != null)
                ConnectionLogicObj.SendKeyEvents(GameHotKey.Model.IClientConstants.MOBILE_KEY_HOME, GameHotKey.Model.IClientConstants.MRCP_MOUSE_KEYSTATE_DOWN);
            if (null != keymapDiaphaneity)
            {
                keymapDiaphaneity.hideWnd();
            }
        }

        private void button_Home_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PhoneHomeMouseDown();
        }

        public void PhoneHomeMouseUp()
        {
            if (ConnectionLogicObj != null)
                ConnectionLogicObj.SendKeyEvents(GameHotKey.Model.IClientConstants.MOBILE_KEY_HOME, GameHotKey.Model.IClientConstants.MRCP_MOUSE_KEYSTATE_UP);
            TroubleshootFocus();
        }
        private void button_Home_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PhoneHomeMouseUp();
        }

        public void PhoneMenuMouseDown()
        {
            // The same down/up split as Back, for the recent-apps key.
            if (ConnectionLogicObj != null)
                ConnectionLogicObj.SendKeyEvents(GameHotKey.Model.IClientConstants.MOBILE_KEY_RECEN_APP, GameHotKey.Model.IClientConstants.MRCP_MOUSE_KEYSTATE_DOWN);
            if (null != keymapDiaphaneity)
            {
                keymapDiaphaneity.hideWnd();
            }
        }

        private void button_Menu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PhoneMenuMouseDown();
        }

        public void PhoneMenuMouseUp()
        {
            if (ConnectionLogicObj != null)
                ConnectionLogicObj.SendKeyEvents(GameHotKey.Model.IClientConstants.MOBILE_KEY_RECEN_APP, GameHotKey.Model.IClientConstants.MRCP_MOUSE_KEYSTATE_UP);
            TroubleshootFocus();
        }
        private void button_Menu_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PhoneMenuMouseUp();
        }
        #region Sigma Input Box
        private void SigmaInputBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // ProcessKey means an input method is composing. Such keystrokes are skipped, and the
            // composed text arrives later through TextChanged.
            if (System.Windows.Forms.Keys.ProcessKey == e.KeyCode)
            {
                return;
            }
            System.Windows.Forms.Keys iKey = e.KeyCode;
            // Backspace is sent as type 3 and Enter as type 2, both with empty text. Every other
            // key reaches the phone only as text.
            if (iKey == System.Windows.Forms.Keys.Back)
            {
                sendTextToDevice("", 3);
            }
            else if ((int)(iKey) == EvlaZo.Common.GameHotkeyConstant.NATIVE_KEY_SPECIAL_VK_ENTER)
            {
                sendTextToDevice("", 2);
            }

        }
        private void SigmaInputBox_TextChanged(object sender, System.EventArgs e)
        {
            // The text is forwarded as type 1 and the box is cleared. Clearing raises TextChanged
            // again with empty text, which the Length check skips, so each committed piece is sent
            // once.
            string text = SigmaInputBox.Text;
            if (text.Length > 0)
            {
                sendTextToDevice(text, 1);
            }
            SigmaInputBox.Text = "";
        }

        private bool startSigmaInput = false;//手机端请求输入文字

        public bool isStartSigmaInput()
        {
            return startSigmaInput;
        }

        public void displayInput(bool flag)
        {
            Log.SystemInfo("the display input is [" + flag + "]");
            // The flag is stored before the box is shown or hidden, because forceSigmaInput reads
            // it on every later focus change.
            startSigmaInput = flag;
            doHandlerSigmaInput(flag);
        }

        private void doHandlerSigmaInput(bool flag)
        {
            // A short-lived thread only posts to the box's UI thread, so this works from any
            // calling thread. Showing the box focuses it; hiding it returns focus to the label.
            Thread thread = new Thread(delegate()
            {
                SigmaInputBox.BeginInvoke(new Action(() =>
                {
                    SigmaInputBox.Visible = flag;
                    if (flag)
                    {
                        SigmaInputBox.Focus();
                    }
                    else
                    {
                        TroubleshootFocus();
                    }
                }));
            });
            thread.Start();
        }

        public void sendTextToDevice(string text, int type)
        {
            // Text is sent only while connected.
            if (getConnectionLogic() != null && getConnectionLogic().IsConnected())
            {
                try
                {
                    // The text is URL-encoded as UTF-8; "a b&" becomes "a+b%26". If encoding
                    // fails, the error is logged and nothing is sent.
                    text = HttpUtility.UrlEncode(text, Encoding.UTF8);
                    getConnectionLogic().ConnectApiPtr.ctr_input_text(type, text);
                }
                catch (Exception e)
                {
                    Log.SystemErr("sendTextToDevice encode error. " + e.ToString());
                }
            }
        }

        public void forceSigmaInput()
        {
            //如果设置界面为显示，获取不到输入框焦点
            if (getSettingWin() != null && getSettingWin().Visible)
            {
                return;
            }
            // While the phone wants input, the box is shown and focused again. This is called
            // after each focus move, so focus keeps returning to the box.
            if (isStartSigmaInput())
            {
                doHandlerSigmaInput(isStartSigmaInput());
            }
        }

        protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
        {
            // Returning false while typing into the phone lets the key reach the input box as an
            // ordinary keystroke.
            if (isStartSigmaInput())
            {//forbid system KeyDown 
                return false;
            }
            // Every key that no focused control takes ends here (not only Tab, arrows, Enter and
            // Esc) and raises no KeyDown, so it is handed to key mapping here.
            Form_Control_KeyDown(this, new System.Windows.Forms.KeyEventArgs(keyData));
            return true;
        }
        #endregion

        private void panel_right_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A click on the right panel hides the transparency popup and returns focus to the
            // input box if it is needed.
            if (null != keymapDiaphaneity)
            {
                keymapDiaphaneity.hideWnd();
            }
            forceSigmaInput();
        }

        //解决就是把键盘的焦点放在label_EvlaZo这个label身上
        public void TroubleshootFocus()
        {
            // The focus change is queued on the UI scheduler, and the caller does not wait for it.
            // The input box then takes focus back if the phone is asking for text.
            Task.Factory.StartNew(() =>
            Task.Factory.StartNew(() =>
                {
                    label_EvlaZo.Focus();
                    forceSigmaInput();
                }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler).Wait());
        }

        private void Form_Control_Activated(object sender, EventArgs e)
        {
            // When the window is reactivated, the phone input box regains focus if needed.
            forceSigmaInput();
        }
        public void TroubleshootDisplayFocus()
        {
            // The same as TroubleshootFocus, but focus goes to the picture panel.
            Task.Factory.StartNew(() =>
            Task.Factory.StartNew(() =>
                {
                    panel_Display.Focus();
                    forceSigmaInput();
                }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler).Wait());
        }

        private void RefreshDeviceScreen()
        {
            // The refresh happens only with a connection. The input box regains focus after it.
            if (ConnectionLogicObj != null)
            {
                ConnectionLogicObj.RefreshScreen();
                forceSigmaInput();
            }
        }

        private void timer_RadioButtonDisEnable_Tick(object sender, EventArgs e)
        {
            
        }


        //获取设备旋转角度
        public Int32 getRotateType()
        {
            // Returns 0 when no device is connected.
            Int32 mVirtualDeviceAngle = 0;
            if (getConnectionLogic() != null && getConnectionLogic().IsConnected())
            {
                mVirtualDeviceAngle = getConnectionLogic().deviceInfo.Angle;
            }
            return mVirtualDeviceAngle;
        }

        public bool IsProjection()
        {
            // Any screen mode other than native counts as projection.
            return getConnectionLogic() != null && getConnectionLogic().IsConnected() && getConnectionLogic().deviceInfo.CurrentScreenMode != DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE;
        }

        public bool IsProjectionAVC()
        {
            return getConnectionLogic() != null && getConnectionLogic().IsConnected() && getConnectionLogic().deviceInfo.CurrentScreenMode == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_AVC;
        }

        /// <summary>
        /// The fast Wi-Fi/USB mode (SFC encoding, 7, which StartRecording refuses too): no smart
        /// keys, no key-map update requests, no no-device download window.
        /// </summary>
        public bool IsSpecialMode()
        {
            return IsDeviceConnected() && getConnectionLogic().deviceInfo.EncodMode == 7;
        }

        public bool IsDeviceConnected()
        {
            return getConnectionLogic() != null && getConnectionLogic().IsConnected();
        }

        public void handleDeviceFloatingMouseEvent(System.Drawing.Point point, bool isOut, bool drag)
        {
            //检查
            if (mousePointerIsSendPoint == false) return;
            // Pointer moves are dropped while the flag is off or aim mode is active. Otherwise the
            // coordinates are sent unchanged.
            if (getConnectionLogic() != null && getConnectionLogic().getConnectPtr() != null && getGameControlMode().IsOperAim() == false)
            {
                getConnectionLogic().getConnectPtr().ctr_set_mouse_location(isOut, drag, point.X, point.Y);
            }
        }

        private void ToolStripMenuItem_Setting_Click(object sender, EventArgs e)
        {
            getSettingWin().showForm();
        }

        private void ToolStripMenuItem_Diagnosis_Click(object sender, EventArgs e)
        {
            // A second click while the dialog is visible does nothing.
            if (null != m_dialogForDiagnosis && !m_dialogForDiagnosis.IsVisible)
            {
                // Device info is fetched on a worker thread, so the UI does not wait for the
                // device. Without a connection the dialog is filled with null.
                Thread thread_ModifyMouseStyle = new Thread(delegate()
                {
                    if (getConnectionLogic() != null)
                    {
                        getConnectionLogic().GetDeviceInfo();
                        m_dialogForDiagnosis.RefreshTextValueAndShow(ConnectionLogicObj);
                    }
                    else
                    {
                        m_dialogForDiagnosis.RefreshTextValueAndShow(null);
                    }
                    m_dialogForDiagnosis.DiagnosisShowDialog();
                                      
                });
                thread_ModifyMouseStyle.Start();
            }
        }

        public bool IsOnPopWnd()
        {
            // True while the settings window or the key editor is visible.
            if (SettingWin != null && SettingWin.Visible)
            {
                return true;
            }
            else if (getGameHotKeyDragDlg() != null && getGameHotKeyDragDlg().IsVisible)
            {
                return true;
            }
            return false;

        }

        public static BitmapImage BitmapToBitmapImage(Bitmap bitmap)
        {
            // Each pixel is copied with its alpha forced to 255 by FromArgb(r, g, b). A fully
            // transparent black pixel (0,0,0,0) becomes opaque black.
            Bitmap SrcBitmap = new Bitmap(bitmap.Width, bitmap.Height);
            for (int iWidth = 0; iWidth < bitmap.Width; iWidth++)
            {
                for (int iHeight = 0; iHeight < bitmap.Height; iHeight++)
                {
                    System.Drawing.Color pixel = bitmap.GetPixel(iWidth, iHeight);
                    System.Drawing.Color newColor = System.Drawing.Color.FromArgb(pixel.R, pixel.G, pixel.B);
                    SrcBitmap.SetPixel(iWidth, iHeight, newColor);
                }
            }
            // The copy is saved as a BMP. The image then reads from a new MemoryStream over those
            // bytes, which stays open as its source.
            MemoryStream ms = new MemoryStream();
            SrcBitmap.Save(ms, ImageFormat.Bmp);
            BitmapImage bitmapimage = new BitmapImage();
            bitmapimage.BeginInit();
            bitmapimage.StreamSource = new MemoryStream(ms.ToArray());
            bitmapimage.EndInit();
            return bitmapimage;
        }

        #region 录制Mp4

        void SetRecordingTimePos()
        {
            if (null != Mp4Tip)
            {
                // The tip is anchored at the form's right edge, just below the top panel, using
                // the SwitchDpi conversions.
                Mp4Tip.SetPos((int)(SwitchDpiXForForm(this.Location.X) + SwitchDpiXForForm(this.Width)), (int)(SwitchDpiYForForm(this.Location.Y + panel_top.Height)));
            }
        }

        void ShowMp4Time()
        {
            // A new tip is made for each recording and placed after it is shown.
            Mp4Tip = new RecordingTimeTip(this);
            Mp4Tip.ShowWnd();
            SetRecordingTimePos();
        }

        void HideMp4Time()
        {
            // Closing the tip and nulling the reference lets SetRecordingTimePos and StopMp4 see
            // that no tip exists.
            if (null != Mp4Tip)
            {
                Mp4Tip.Close();
                Mp4Tip = null;
            }
        }

        /// <summary>
        /// VIP state changes from TGWebUserHandler (a timer thread): the recording cap follows
        /// it and the settings window is updated on the UI thread.
        /// </summary>
        public void GetVipState(bool isVip)
        {
            // timer_Mp4_Tick reads this value to cap recordings of users who are not VIP. The
            // settings update is queued on the UI scheduler, and this method does not wait for it.
            IsVipTmp = isVip;
            Task.Factory.StartNew(() =>
            {
                if (SettingWin != null)
                {
                    SettingWin.UpdateSettingState(0, isVip ? 1 : 0);
                }
            }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler);
        }

        public void StartRecording()
        {
            // A press during the stop blink is ignored with a warning.
            if (!StopRecordingComplete) {
                Log.UserWarning("Recording did not complete stop");
                return;
            }
            // Before the first phone there is no connection, and StartMp4 below starts nothing.
            if (ConnectionLogicObj != null && ConnectionLogicObj.deviceInfo.EncodMode == 7){
                Log.UserWarning("Recording is not allowed because it is SFC encoding mode");
                return;
            }
            // One method toggles between starting and stopping, decided by isRecording.
            if (!isRecording)
            {
                // A connected user who is not VIP sees a tip carrying the device serial, and
                // recording still goes ahead.
                if (IsDeviceConnected() && getWebUserHandler() != null && !getWebUserHandler().isVip())
                {
                    ScreenRecordTip m_ScreenRecordTip = new ScreenRecordTip(this, getConnectionLogic().deviceInfo.Serial);
                    m_ScreenRecordTip.ShowWnd();
                }
                var screenMode = DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE;
                // The screen mode comes from MOBILE_SETTINGS/CurrentScreenMode in the ini file, or
                // native if it is missing.
                screenMode = EvlaZo.Main.IniConfig.IniConfig.ReadIni("MOBILE_SETTINGS", "CurrentScreenMode", screenMode, DstIniFilePath);
                TmpScreenMode = screenMode;
                // Screen mode 3 lowers the projection quality to 1 for the recording, only once the
                // connection is complete: StartMp4 starts nothing before that, and no stop would
                // restore it. TmpScreenMode keeps the mode so that stopping can restore quality 3.
                if (screenMode == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG && ConnectSuccessComplete)
                {
                    SettingWin.SetProjectionQuality(DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_AVC); //3 的时候给 1
                }
                StartMp4();
            }
            else
            {
                // The stop blink starts here; timer_StopRecording_Tick clears this gate when it
                // ends.
                StopRecordingComplete = false;
                StopMp4(true);
                if (TmpScreenMode == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG)
                {
                    SettingWin.SetProjectionQuality(DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG);
                }
            }
        }
        
        #region 录制Mp4
        void StartMp4()
        {
            // Before the connection is complete, nothing happens and isRecording stays false, so
            // the next press tries again.
            if (getConnectionLogic() == null || !ConnectSuccessComplete) return;
            getConnectionLogic().StartRecordingClient();
            isRecording = true;
            ShowMp4Time();
            // The dot is shown in the time tip from the timer's first counted tick.
            strStatus = "●";

            Task.Factory.StartNew(() =>
            Task.Factory.StartNew(() =>
            {
                if (getGameHotKeyShowDlg() != null)
                {
                    getGameHotKeyShowDlg().c_RecordBtn.Icon = m_StartRecordingIcon;
                    getGameHotKeyShowDlg().s_RecordBtn.Icon = m_StartRecordingIcon;
                }
            }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler).Wait());

            TroubleshootFocus();
            // The timer starts with s at -2, so the first ticks blink before counting starts.
            timer_Mp4.Start();
        }

        void StopMp4(bool flag)
        {
            // Nothing happens unless a recording is running and its time tip exists.
            if (getConnectionLogic() != null && isRecording && Mp4Tip != null)
            {
                // The success tip is created now but shown only when the stop blink ends.
                SaveFileTip = null;
                SaveFileTip = new ScreenRecordSuccess(this);
                getConnectionLogic().StopRecordingClient();
                isRecording = false;
                TroubleshootFocus();
                strStatus = "■";
                Mp4Tip.SetTime(false, strStatus, strTmpTime);

                timer_Mp4.Stop();
                // The stop blink runs only when flag is set; it re-enables the buttons and shows
                // the success tip.
                if (flag)
                    timer_StopRecording.Start();
                // The clock is reset for the next recording.
                h = 0; m = 0; s = -2;
                Task.Factory.StartNew(() =>
                    Task.Factory.StartNew(() =>
                    {
                        if (getGameHotKeyShowDlg() != null)
                        {
                            getGameHotKeyShowDlg().c_RecordBtn.Icon = m_StopRecordingIcon;
                            getGameHotKeyShowDlg().s_RecordBtn.Icon = m_StopRecordingIcon;
                            // The record buttons stay disabled until timer_StopRecording_Tick
                            // re-enables them.
                            getGameHotKeyShowDlg().s_RecordBtn.IsEnabled = false;
                            getGameHotKeyShowDlg().c_RecordBtn.IsEnabled = false;
                        }
                    }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler).Wait());
                TroubleshootFocus();
            }
        }
        private void timer_Mp4_Tick(object sender, EventArgs e)
        {
            //-2 < s 可能因为第一次开启录制，有个延迟，所以拉长2s到4s，获取关键帧
            if (-2 < s && s < 4 && getConnectionLogic() != null)
            {
                getConnectionLogic().GetKeyFrame();
            }

            if (s < 0)//两秒闪烁
            {
                // The tip is toggled between shown and hidden, which makes it blink.
                if (Mp4Tip.IsShow())
                    Mp4Tip.HideWnd();
                else
                    Mp4Tip.ShowWnd();
            }

            else if (Mp4Tip.IsShow() == false)
            {
                Mp4Tip.ShowWnd();
            }

            // Tracing from s=-2: the first tick blinks and makes s -1; the second blinks, requests
            // a key frame and shows 00:00:00. Key frames are requested on the ticks with s from -1
            // to 3, five ticks in all.
            s++;
            if (s < 0) return;
            // The count rolls over: when s reaches 60, m goes up by one and s returns to 0, giving
            // for example 00:01:00.
            if (s == 60)
            { m++; s = 0; }
            if (m == 60)
            { h++; m = 0; }

            string strTime = string.Format("{0:D2}", h) + ":" + string.Format("{0:D2}", m) + ":" + string.Format("{0:D2}", s);
            if (null != Mp4Tip)
                Mp4Tip.SetTime(true, strStatus, strTime);
            strTmpTime = strTime;
            // Without VIP, recording stops as soon as the clock shows 00:01:00.
            if (m == 1 && !IsVipTmp)
            {
                // As for a stop by hand: no new start until the stop blink has ended.
                StopRecordingComplete = false;
                StopMp4(true);
                // Quality 3 comes back after a screen-mode-3 recording, as a stop by hand gives it.
                if (TmpScreenMode == 3)
                {
                    SettingWin.SetProjectionQuality(3);
                }
            }
        }
        private void timer_StopRecording_Tick(object sender, EventArgs e)
        {
            // Each tick toggles the tip. The count passes 6 on the seventh tick, and the stop then
            // ends: the success tip is shown, the time tip is closed, the buttons are enabled and
            // starting is allowed again.
            StopRecordingComplete = false;
            if (Mp4Tip != null)
            {
                if (Mp4Tip.IsShow())
                    Mp4Tip.HideWnd();
                else
                    Mp4Tip.ShowWnd();
            }
            MptStopCount++;
            if (MptStopCount > 6)
            {
                MptStopCount = 0;
                timer_StopRecording.Stop();
                SaveFileTip.ShowWnd();
                HideMp4Time();
                Task.Factory.StartNew(() =>
                    Task.Factory.StartNew(() =>
                       {
                           if (getGameHotKeyShowDlg() != null)
                           {
                               getGameHotKeyShowDlg().s_RecordBtn.IsEnabled = true;
                               getGameHotKeyShowDlg().c_RecordBtn.IsEnabled = true;
                           }
                       }, CancellationToken.None, TaskCreationOptions.None, EvlaZo.Common.Constants.syncContextTaskScheduler).Wait());
                TroubleshootFocus();
                StopRecordingComplete = true;
            }
        }
        #endregion

        #endregion

        #region 悬浮球

        public void requestFloatingWindowPermission(bool isNeedRequest)
        {
            // The request is sent only when asked for and only with a native connection. A native
            // error is logged instead of thrown.
            if (getConnectionLogic() != null && getConnectionLogic().getConnectPtr() != null && isNeedRequest)
            {//申请悬浮窗权限
                try
                {
                    getConnectionLogic().getConnectPtr().ctr_get_mouse_suspension();
                    Log.SystemInfo("Start Request TC-GAME Floating Window Permission");
                }
                catch (System.Exception er)
                {
                    Log.SystemErr("requestFloatingWindowPermission err=" + er.Message);
                }

            }
        }
        #endregion

    }
}
