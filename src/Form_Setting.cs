/*
 * Implements a settings window that turns the user's choices of casting mode, picture quality,
 * resolution, render, decoding and capture mode into calls on the device connection, and saves
 * each choice to an INI file. Each radio-button handler stores its choice in a field. When
 * GetConnectIntPtr has supplied a ConnectAPI and a Connection, the handler forwards the choice
 * through them. It then writes the value under MOBILE_SETTINGS or CLIENT_SETTINGS at the path
 * given to SetIniPath. GetCurrentConnectMode decides whether quality and resolution go to the
 * plain encoder calls or through SetProjectionQuality. Tabs are owner-drawn, and closing the
 * window hides it, releases the embedded browser and sends the device alias.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CefSharp.WinForms;
using EvlaZo.AppCenter.Event;
using EvlaZo.Common;
using EvlaZo.ConnectionLogic;
using EvlaZo.Main.IniConfig;
using EvlaZo.Properties;
using EvlaZo.Main.Tips;
using EvlaZo.Setting;
using System.Threading;
using System.Threading.Tasks;
using EvlaZo.Main;
using EvlaZo.Dialog.Prompt;


namespace EvlaZo
{
    public partial class Form_Setting : Form, ITGWebUserVipForShowMouseOnMoblie
    {
        #region 构造函数

        CefSharp.WinForms.ChromiumWebBrowser wb = null;//公告页面的web控件

        private String IniPath = null;

        /// <summary>
        /// Taken from the constructor's vip argument and stored before InitializeComponent runs.
        /// </summary>
        private bool ConfigVip = false;

        /// <summary>
        /// Sets MainForm before InitializeComponent and initDatum, then makes MainForm the owner of
        /// this window. It then creates the shortcut and power-saving helpers, each given this
        /// form, before switching the tab control to owner drawing.
        /// </summary>
        public Form_Setting(Form_Control control,bool vip)
        {
            ConfigVip = vip;
            MainForm = control;
            InitializeComponent();
            initDatum();
            Owner = MainForm;
            forShortcut = new SettingForShortcut(this);
            forPowerSaving=new SettingForPowerSaving(this);
            // DrawItem is only raised for tab headers once DrawMode is OwnerDrawFixed, so this
            // must stay paired with the handler subscription below.
            tabControl_SettingList.DrawMode = TabDrawMode.OwnerDrawFixed;
            tabControl_SettingList.DrawItem += new DrawItemEventHandler(SettingList_DrawItem);
            // Registers this form with the web user handler through its
            // ITGWebUserVipForShowMouseOnMoblie interface.
            MainForm.getWebUserHandler().setVipForShowMouse(this);
            checkIsSelected();
            initUIStustasThread();
        }

        #endregion

        #region Resource Allocation

        private EvlaZo.Form_Control mainForm;//主窗口

        private EvlaZo.Setting.SettingForShortcut forShortcut;//快键设置
        private EvlaZo.Setting.SettingForPowerSaving forPowerSaving;//省电设置

        private ProjectionNoticeWnd projectionNeedLockApp;

        private System.Windows.Forms.Timer m_showLableTip;
        #endregion

        #region Form_Set 自动生成代码

        private IContainer components = null;

        private PictureBox pictureBox_Close;
        private Panel panel1;
        private Label label1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage_powerSaving;
        private TabPage tabPage_LangeSet;
        private TabPage tabPage_NetSet;
        private TabPage tabPage8;
        private TabPage tabPage9;
        private TabPage tabPage10;
        private TabPage tabPage_freedback;
        private TabControl tabControl_SettingList;
        private Label label2;
        private Label label3;
        private RadioButton radioButton_DPQ3;
        private RadioButton radioButton_DPQ2;
        private RadioButton radioButton_DPQ1;
        private RadioButton radioButton_SC;
        private RadioButton radioButton_AVC;
        private RadioButton radioButton_HC;
        private RadioButton radioButton_Projection;
        private RadioButton radioButton_Native;
        private Label label8;
        private Label label7;
        private Label label6;
        private Label label4;
        private ComboBox comboBox_DeviceName;
        private RadioButton radioButton_DPQ4;
        private Label label12;
        private Label label11;
        private Label label_ScreenCaptureMode;
        private Label label9;
        private RadioButton radioButton_Low;
        private RadioButton radioButton_Mid;
        private RadioButton radioButton_HD;
        private RadioButton radioButton_UHD;
        private Panel panel2;
        private Panel panel_PictureQuality;
        private Panel panel_DPQ;
        private Panel panel_ScreenCaptureMode;
        private Panel panel_EnScrDpq;
        private Panel panel_Resolution;
        private RadioButton radioButton_640P;
        private RadioButton radioButton_480P;
        private RadioButton radioButton_1080P;
        private RadioButton radioButton_720P;
        private Label label15;
        private Label label14;
        private Label label13;
        private Label label16;
        private CheckBox checkBox1;
        private Label label28;
        private Label label27;
        private RadioButton radioButton_ADB_Auto;
        private Panel panel_Effect;
        private Label label26;
        private Label label25;
        private Label label24;
        private Panel panel8;
        private RadioButton radioButton_HWD;
        private RadioButton radioButton_SFD;
        private Panel panel9;
        private RadioButton radioButton_DirectX;
        private RadioButton radioButton_GDI;
        private RadioButton radioButton_ADB1;
        private RadioButton radioButton_ADB2;
        private Label label21;
        private Label label22;
        private Label label18;
        private Label label19;
        private Label label5;
        private Button button_Reset;
        private Label label_VIP_JPEG;
        private RadioButton radioButton_JPEG;
        private Label label_about;
        private Label label29;
        private PictureBox pictureBox1;
        private Label label_version_t;
        private Label label30;
        private Label label_Version;
        private Label label_official_website;
        private Label label47;
        private Label label46;
        private Label label44;
        private Label label45;
        private Label label42;
        private Label label43;
        private Label label41;
        private Label label40;
        private Label label39;
        private Label label38;
        private Label label37;
        private Label label34;
        private LinkLabel linkLabel_EvlazoURL;
        private Panel panel_feedback;
        private Label label35;
        private Label label49;
        private Label label51;
        private Label label52;
        private Label label48;
        public Label lockMouseTip;
        public TextBox lockMouseTextBox3;
        private Label label33;
        public TextBox lockMouseTextBox2;
        private Label label54;
        public TextBox lockMouseTextBox1;
        public Label lockMouseLabel;
        public Label recoveryKeyTip;
        public TextBox recoveryKeyTextBox;
        private Label label58;
        public Label recoveryKeyLabel;
        public Label sigmaKeyTip;
        public TextBox sigmaKeyTextBox;
        public Label sigmaKeyLabel;
        public Label screenStopKeyTip;
        public TextBox screenStopKeyTextBox;
        public Label screenStopKeyLabel;
        public Label screenShotKeyTip;
        public TextBox screenShotKeyTextBox;
        public Label screenShotKeyLabel;
        public Label screenRecordKeyTip;
        public TextBox screenRecordKeyTextBox;
        public Label screenRecordKeyLabel;
        public Label fullScreenKeyTip;
        public TextBox fullScreenKeyTextBox;
        public Label exitFullScreenKeyLabel;
        public Label exitFullScreenKeyValue;
        public Label upSlideKeyLabel;
        public Label downSlideKeyValue;
        public Label downSlideKeyLabel;
        public Label leftSlideKeyValue;
        public Label leftSlideKeyLabel;
        public Label rightSlideKeyValue;
        public Label rightSlideKeyLabel;
        public Label bossKeyLabel;
        public TextBox bossTextBox1;
        public TextBox bossTextBox2;
        public TextBox bossTextBox3;

        public Label fullScreenKeyLabel;
        public Label upSlideKeyValue;

        public Label bossTip;
        public Label hotkeyLabel;
        public Button resetHotkeyBtn;
        public Label recoveryKeyCtrl;
        public Panel mainPanel;
        public Panel bossPanel;
        public Panel lockKeyPanel;
        public Panel recoveryKeyPanel;
        public Panel sigmaKeyPanel;

        public Panel screenStopKeyPanel;

        public Panel screenShotKeyPanel;

        public Panel screenRecordKeyPanel;

        public Panel fullScreenKeyPanel;

        public Panel exitFullScreenKeyPanel;

        public Panel upSlideKeyPanel;

        public Panel downSlideKeyPanel;

        public Panel leftSlideKeyPanel;

        public Panel rightSlideKeyPanel;
        public TabPage tabPage_inputSet;


        public EvlaZo.PublicComponents.UCCheckBox useSigmaInputMethod;
        public EvlaZo.PublicComponents.UCCheckBox AutoSetScreenCheckbox;
        public EvlaZo.PublicComponents.UCCheckBox MobileSleeepCheckbox;
        public Label PowerSetLabel;
        public Label MobileSleeepDesc;
        public Label AutoSetScreenDesc;
        
        private WTrackBar trackBar_Brightness;
        private WTrackBar trackBar_ContrastRatio;
        private WTrackBar trackBar_Saturation;
        private TextBoxXP textBox_Brightness;
        private TextBoxXP textBox_Saturation;
        private TextBoxXP textBox_ContrastRatio;
        private Label label20;
        private Label label10;
        private Label keyboardLabel;
        private Label label23;
        private Label label17;
        private Label label31;
        private System.Windows.Forms.Timer timer_RadioButtonDis;
        private TabPage tabPage_ShowSetting;
        private Label c_ShowMouseOnScreen_Tip_Label1;
        public EvlaZo.PublicComponents.UCCheckBox c_ShowMouseOnScreen;
        private Label label36;
        private Label c_ShowMouseOnScreen_Title_Label;
        private Panel c_ShowMouseSetPanel;
        private Label c_ShowMouseOnScreen_Tip_Label4;
        private Label c_ShowMouseOnScreen_Tip_Label3;
        private RadioButton c_ShowMouseShaped;
        private RadioButton c_ShowMouseNormol;
        private Label c_ShowMouseOnScreen_Label2;
        private Label c_ShowMouseOnScreen_Tip_Label2;
        public Label langeSet_Lable;
        private Label Lange_Tip_Label;
        private ComboBox Lange_ComboBox;
        private Label Lange_Line_Label;
        private Label label60;
        public Label Net_Set_Lable;
        private TextBoxXP Net_Port_TextBoxXP;
        private TextBoxXP Net_Adress_TextBoxXP;
        private Label Net_Prot_Lable;
        private Label Net_Adress_Lable;
        public EvlaZo.PublicComponents.UCCheckBox Net_UCCheckBox;
        private Button Net_Save_Button;
        private Label Net_Port_Tip_Label;
        private Label Net_Adress_Tip_Label;
        private Label Net_Save_Tip_Label;
        private PictureBox pictureBox2;
        public Label HelpLabel;
        private Panel panel3;



        #endregion

        #region Win32 API
        /// <summary>
        /// 隐藏cmd窗口
        /// </summary>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        private static extern bool FreeConsole();

        [DllImport("kernel32.dll")]
        public static extern bool AllocConsole()   ;

        /// <summary>
        /// ReleaseCapture and SendMessage are used together by Move_Window to drag the borderless
        /// window.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern bool SendMessage(System.IntPtr hwnd, int wMsg, int wParam, int lParam);
        #endregion

        #region Get and Set




        //IpConfig
        private Form_Control ParentsPtr = null;
        /// <summary>
        /// These three stay null until GetConnectIntPtr is called. Until then the handlers only
        /// update the UI and the INI file and send nothing to the device.
        /// </summary>
        private Connection ConnectionObj = null;
        private ConnectAPI ConnectApiPtr = null;

        /// <summary>
        /// Filled by GetResolution; remains null when that is never called or is called with a
        /// length of zero.
        /// </summary>
        private int[] resolution = null;
        /// <summary>
        /// Updated by SetQuickScreenStatus and compared against CURRENT_CONNECT_MODE_CAST there.
        /// </summary>
        private int ConnectMode = DialogForDiagnosis.CURRENT_CONNECT_MODE_USB;
        public Form_Control MainForm
        {
            get { return mainForm; }
            set { mainForm = value; }
        }

        /// <summary>
        /// Holds the Tag of the last clicked casting-mode button: 1 for native, 2 for projection.
        /// Starting at -1 means the first click on either button always gets past the repeat-click
        /// guard.
        /// </summary>
        private int NativeOrProjection = -1;
        private int CurrentScreenMode = DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE;
        /// <summary>
        /// Set by GetCurrentConnectMode. A value of 0 sends quality and resolution through
        /// ctr_set_encoder or ctr_set_resolution, and 1 or 3 routes them through
        /// SetProjectionQuality. Any other value sends nothing to the device and only saves to the
        /// INI file.
        /// </summary>
        private int CurrentConnectMode = 0;
        private int AVC_JPEG = -1;
        private int Brightness = 0;
        private int Saturation = 0;
        private int ContrastRatio = 0;
        private int DynamicPictureQuality = DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_45;
        private int DecodingMode = DialogForDiagnosis.DECODING_MODE_HARDWARE;
        private int RenderMode =DialogForDiagnosis.RENDER_MODE_DIRECTX;
        private int ScreenCcaptureMode = DialogForDiagnosis.SCREEN_CAPTURE_MODE_HARDWARE;
        private int PictureQuality = DialogForDiagnosis.PICTURE_QUALITY_HD;
        /// <summary>
        /// Vertical line count sent to the device; the resolution handler maps button Tags 1 to 4
        /// onto 1080, 720, 640 and 480.
        /// </summary>
        private int Resolution = 720;
        private int FPS = 0;
        private int Timestamp = 0;
        private bool IsVip = false;
        private string adb = "adb2";

        /// <summary>
        /// Every IniConfig.WriteIni call in this form passes this path, so it should be set before
        /// the user changes any setting.
        /// </summary>
        public void SetIniPath(String path)
        {
            IniPath = path;
        }

        //为Form_Setting提供连接中的 变量
        public void GetConnectIntPtr(Form_Control ParentsPtr,Connection ConnectionObj,ConnectAPI ConnectApiPtr)
        {
            // Only stores the references. SwitchScreenCastingMode, the quality and resolution
            // handlers and SetProjectionQuality all check these for null before using them.
            this.ParentsPtr = ParentsPtr;
            this.ConnectionObj = ConnectionObj;
            this.ConnectApiPtr = ConnectApiPtr;
        }
        /// <summary>
        /// 将分辨率列表给Form_Setting
        /// </summary>
        /// <param name="res"></param>
        /// <param name="len"></param>
        public void GetResolution(int[] res,UInt32 len)
        {
            // A zero length leaves any earlier array in place. Otherwise a fresh array of len
            // entries is copied from the front of res, each value also echoed to the console.
            if (len == 0) return;
            resolution = new int[len];
            for (int i = 0; i < (Int64)len; i++)
            {
                resolution[i] = res[i];
                Console.WriteLine(resolution[i] + "  ");
            }
        }
        /// <summary>
        /// Set Quick Screen Status
        /// </summary>
        /// <param name="ConnectMode">当前连接状态</param>
        public void SetQuickScreenStatus(int ConnectMode)
        {
            // Setting Checked in code raises CheckedChanged, which only swaps the icon, and not
            // Click. So this neither calls SwitchScreenCastingMode nor updates NativeOrProjection.
            this.ConnectMode = ConnectMode;
            if (ConnectMode == DialogForDiagnosis.CURRENT_CONNECT_MODE_CAST)
            {
                radioButton_Native.Enabled = false;
                // In cast mode the native option is disabled and projection is forced as the
                // visible choice; leaving cast mode re-enables native but does not change the
                // selection.
                radioButton_Projection.Checked = true;
            }
            else
            {
                radioButton_Native.Enabled = true;
            }
		}
		#endregion

		#region radioButton_ScreenCasting
		/// <summary>
		/// Runs only on a user click, not on programmatic Checked changes. It turns the button's
		/// Tag into a screen mode and hands it to SwitchScreenCastingMode with set_screen_mode
		/// true, so the device is actually switched.
		/// </summary>
		private void radioButton_ScreenCasting_Click(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            int mode = Convert.ToInt32(rb.Tag);
            // Clicking the already active mode is logged and ignored, so a repeat click does not
            // restart the connection switch.
            if (NativeOrProjection == mode)
            {
                Log.UserWarning("Please do not click again, mode = " + mode);
                return;
            }
            else
            {
                NativeOrProjection = mode;
            }

            RadioButtonDisEnable();
            
            // Tag 1 selects native. Tag 2 selects projection, whose codec depends on whether the
            // AVC button is checked: for example, AVC checked gives PROJECTION_AVC, otherwise
            // PROJECTION_JPEG. For any other Tag, CurrentScreenMode keeps its previous value and
            // is re-applied.
            if (mode == 1)
            {
                CurrentScreenMode = DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE;
            }
            else if (mode == 2)
            {
                if (radioButton_AVC.Checked)
                    CurrentScreenMode = DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_AVC;
                else
                    CurrentScreenMode = DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG;
            }
            SwitchScreenCastingMode(CurrentScreenMode, true);
            // After switching, the lock-app notice is offered with this settings window as its
            // parent, but only when the projection button is the checked one.
            if (radioButton_Projection.Checked)
            {
                ShowProjectionNeedLockAppWndTip(true);
            }
             
        }
        /// <summary>
        /// Only swaps the radio icon between checked and unchecked images; the mode change itself
        /// happens in the Click handler.
        /// </summary>
        private void radioButton_ScreenCasting_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
                rb.Image = Resources.icon_radio_check;
            else
                rb.Image = Resources.icon_radio;
            AVC_JPEG = -1;
        }
        /// <summary>
        /// Returns at once when no device is connected, or when SettingValue's
        /// getProjectionLockAppTip is true for the connected device's serial. Otherwise it replaces
        /// any notice window currently held in projectionNeedLockApp with a new one. The new notice
        /// is parented to this form when isOpenOnSettingWnd is true, else to MainForm.
        /// </summary>
        public void ShowProjectionNeedLockAppWndTip(bool isOpenOnSettingWnd)
        {
            if (!MainForm.IsDeviceConnected() || SettingValue.getInstance().getProjectionLockAppTip(MainForm.getConnectionLogic().deviceInfo.Serial))
            {
                return;
            }
            // The outer task runs on the thread pool and blocks on Wait until the inner task
            // finishes. The caller therefore returns at once, while the window itself is built and
            // shown on Constants.syncContextTaskScheduler.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    // Closing and clearing the previous notice first keeps at most one notice
                    // referenced by the field.
                    if (projectionNeedLockApp != null)
                    {
                        projectionNeedLockApp.CloseWnd();
                        projectionNeedLockApp = null;
                    }
                    if (isOpenOnSettingWnd)
                    {
                        projectionNeedLockApp = new ProjectionNoticeWnd(this, MainForm.getConnectionLogic().deviceInfo.Serial);
                    }
                    else
                    {
                        projectionNeedLockApp = new ProjectionNoticeWnd(this.MainForm, MainForm.getConnectionLogic().deviceInfo.Serial);
                    }
                    projectionNeedLockApp.ShowWnd();
                }, new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        /// <summary>
        /// Changes only control visibility for the given mode and, unlike SwitchScreenCastingMode,
        /// sends nothing to the device and writes nothing to the INI file. Modes other than native
        /// and the two projection modes leave the UI unchanged.
        /// </summary>
        public void UpdateProjectionUI(int mode)
        {
            if (mode == DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE)
            {
                Log.UserInfo("Choose Native Screen-casting Mode");
                radioButton_JPEG.Hide();
                label_VIP_JPEG.Hide();
                panel_ScreenCaptureMode.Show();
            }
            else if (mode == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_AVC || mode == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG)
            {
                Log.UserInfo("Choose Projection Screen-casting Mode");
                radioButton_JPEG.Show();
                label_VIP_JPEG.Show();
                panel_ScreenCaptureMode.Hide();
                // For JPEG projection the dynamic picture quality panel is hidden entirely here,
                // while SwitchScreenCastingMode keeps it visible but disabled.
                if (mode == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG)
                    panel_DPQ.Visible = false;
                else
                    panel_DPQ.Visible = true;
            }
        }

        /// <summary>
        /// Updates CurrentScreenMode and the controls for native or projection casting. When
        /// set_screen_mode is true, it also asks the connection to switch. The mode is saved to the
        /// INI file only if the method does not return early for missing connection references.
        /// </summary>
        private void SwitchScreenCastingMode(int mode, Boolean set_screen_mode)
        {
            CurrentScreenMode = mode;
            if (mode == DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE)
            {
                Log.UserInfo("Choose Native Screen-casting Mode");
                radioButton_JPEG.Hide();
                label_VIP_JPEG.Hide();
                panel_DPQ.Visible = true;
                panel_ScreenCaptureMode.Show();
                // Native casting always resets the codec choice to AVC, since the JPEG option is
                // hidden in this mode.
                radioButton_AVC.Checked = true;
                if (set_screen_mode)
                {
                    // Native switching needs ConnectApiPtr as well, because the resolution is
                    // pushed before the connection switch. A missing reference returns before the
                    // INI write.
                    if (ConnectApiPtr == null || ParentsPtr == null || ConnectionObj == null)
                        return;
                    // The stored Resolution is sent first so the native stream starts at the
                    // chosen size when ConnectionSwitching(true, mode) takes effect.
                    ConnectApiPtr.ctr_set_resolution(Resolution);
                    ConnectionObj.ConnectionSwitching(true, mode);
                }
            }
            else if (mode == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_AVC
                     || mode == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG)
            {
                Log.UserInfo("Choose Projection Screen-casting Mode");
                radioButton_JPEG.Show();
                label_VIP_JPEG.Show();
                panel_ScreenCaptureMode.Hide();
                // JPEG projection disables the dynamic picture quality panel, and AVC projection
                // enables it again.
                if (mode == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG)
                    panel_DPQ.Enabled = false;
                else
                    panel_DPQ.Enabled = true;
                if (set_screen_mode)
                {
                    // Projection switching does not use ConnectApiPtr, so only the other two
                    // references are checked here.
                    if (ParentsPtr == null || ConnectionObj == null)
                        return;
                    ConnectionObj.ConnectionSwitching(false, mode);
                }
            }
            // Also reached for a mode that is neither native nor projection; the controls are then
            // left as they were but the value is still written.
            IniConfig.WriteIni("MOBILE_SETTINGS", "CurrentScreenMode",
                CurrentScreenMode, IniPath);
        }
		#endregion

        #region PictureQuality
        /// <summary>
        /// Fires for both the button being unchecked and the one being checked. Both get their icon
        /// swapped, but only the newly checked button applies the setting, so one user change
        /// produces a single device call and INI write.
        /// </summary>
        private void radioButton_PictureQuality_CheckedChanged(object sender, EventArgs e)
        {
            

            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
                rb.Image = Resources.icon_radio_check;
            else
                rb.Image = Resources.icon_radio;
            if (!rb.Checked)
                return;

            RadioButtonDisEnable();
            
            // Tags 1 to 4 map to SUPERHD, HD, NORMOL and FAST. Any other Tag keeps the previous
            // PictureQuality, which is still written to the INI file below.
            if (Convert.ToInt32(rb.Tag) == 1)
            {
                PictureQuality = DialogForDiagnosis.PICTURE_QUALITY_SUPERHD;
            }
            else if (Convert.ToInt32(rb.Tag) == 2)
            {
                PictureQuality = DialogForDiagnosis.PICTURE_QUALITY_HD;
            }
            else if (Convert.ToInt32(rb.Tag) == 3)
            {
                PictureQuality = DialogForDiagnosis.PICTURE_QUALITY_NORMOL;
            }
            else if (Convert.ToInt32(rb.Tag) == 4)
            {
                PictureQuality = DialogForDiagnosis.PICTURE_QUALITY_FAST;
            }
            if (ConnectApiPtr != null)
            {
                // Mode 0 sends the quality together with the current capture mode. Modes 1 and 3
                // re-send the whole projection encoder configuration instead.
                if (CurrentConnectMode == 0)//通用模式
                {
                    ConnectApiPtr.ctr_set_encoder(ScreenCcaptureMode, PictureQuality);
                    Log.UserInfo("PictureQuality checked changed, set encoder: " + ScreenCcaptureMode);
                }
                else if (CurrentConnectMode == 1
                         || CurrentConnectMode == 3)//投屏模式
                {
                    // When CurrentScreenMode is native, SetProjectionQuality matches neither
                    // projection branch and sends nothing.
                    SetProjectionQuality(CurrentScreenMode);
                }
            }
            IniConfig.WriteIni("MOBILE_SETTINGS", "PictureQuality",
                PictureQuality, IniPath);
        }

        /// <summary>
        /// Sends the current Resolution, PictureQuality and DynamicPictureQuality to the device
        /// through ctr_project_set_encoder, shaped by the given projection codec. It always returns
        /// 0, including when ConnectApiPtr is null or the mode is not a projection mode; in those
        /// cases nothing is sent.
        /// </summary>
        public int SetProjectionQuality(int AvcJpeg)
        {
            if (ConnectApiPtr == null)
                return 0;
            // Default JPEG quality, kept when PictureQuality matches none of the cases in the
            // switch below.
            int Picture = 65;
            // AVC passes PictureQuality through unchanged, whereas JPEG first turns it into a
            // numeric quality.
            if (AvcJpeg == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_AVC)
            {
                Log.UserDebug("Projection AVC mode: Resolution: " + Resolution + " AvcJpeg: " + AvcJpeg + " Quality: " + PictureQuality + " DynamicPictureQuality: " + DynamicPictureQuality);
                ConnectApiPtr.ctr_project_set_encoder(Resolution, AvcJpeg, PictureQuality, DynamicPictureQuality, 100);
            }
            else if (AvcJpeg == DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG)
            {
                // Maps the quality level to a JPEG value: HD gives 80, SUPERHD 65, NORMOL 50 and
                // FAST 35. For example, HD with JPEG projection sends 80 as the third argument.
                switch (PictureQuality)
                {
                    case DialogForDiagnosis.PICTURE_QUALITY_HD:
                        Picture = 80;
                        break;
                    case DialogForDiagnosis.PICTURE_QUALITY_SUPERHD:
                        Picture = 65;
                        break;
                    case DialogForDiagnosis.PICTURE_QUALITY_NORMOL:
                        Picture = 50;
                        break;
                    case DialogForDiagnosis.PICTURE_QUALITY_FAST:
                        Picture = 35;
                        break;
                    default:
                        break;
                }
                Log.UserDebug("Projection JPEG mode: Resolution: " + Resolution + " AvcJpeg: " + AvcJpeg + " Quality: " + Picture + " DynamicPictureQuality: " + DynamicPictureQuality);
                ConnectApiPtr.ctr_project_set_encoder(Resolution, AvcJpeg, Picture, DynamicPictureQuality, 100);
            }

            return 0;
        }
        #endregion

        #region Resolution
        /// <summary>
        /// Same checked-only pattern as the picture quality handler: the icon is swapped for both
        /// buttons, and only the newly checked one changes Resolution.
        /// </summary>
        private void radioButton_SetResolution_CheckedChanged(object sender, EventArgs e)
        {


            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
                rb.Image = Resources.icon_radio_check;
            else
                rb.Image = Resources.icon_radio;
            if (!rb.Checked)
                return;
            RadioButtonDisEnable();
            if (Convert.ToInt32(rb.Tag) == 1)
            {
                Resolution = 1080;
            }
            else if (Convert.ToInt32(rb.Tag) == 2)
            {
                Resolution = 720;
            }
            else if (Convert.ToInt32(rb.Tag) == 3)
            {
                Resolution = 640;
            }
            else if (Convert.ToInt32(rb.Tag) == 4)
            {
                Resolution = 480;
            }
            // Mode 0 sets the resolution directly. Modes 1 and 3 re-send the projection encoder
            // settings, which carry the new Resolution. For example, choosing Tag 3 in AVC
            // projection sends 640 through SetProjectionQuality.
            if (ConnectApiPtr != null)
            {
                if (CurrentConnectMode == 0)
                    ConnectApiPtr.ctr_set_resolution(Resolution);
                else if (CurrentConnectMode == 1 ||
                         CurrentConnectMode == 3)
                    SetProjectionQuality(CurrentScreenMode);
            }
            // Saved even when no connection is available, so the choice is kept for later.
            IniConfig.WriteIni("MOBILE_SETTINGS", "Resolution", Resolution, IniPath);
        }
        /// <summary>
        /// Must be kept in step with the connection, because the quality and resolution handlers
        /// pick their device call from this value.
        /// </summary>
        public void GetCurrentConnectMode(int mode)
        {
            CurrentConnectMode = mode;
        }


        #endregion

        #region Other
        /// <summary>
        /// DirectX enables panel_Effect and GDI disables it. Each change re-sends both render and
        /// decoding mode through scr_screen_setting, with -1 for the last three arguments.
        /// </summary>
        private void radioButton_RenderMode_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
                rb.Image = Resources.icon_radio_check;
            else
                rb.Image = Resources.icon_radio;
            if (!rb.Checked)
                return;
            RadioButtonDisEnable();
            if (Convert.ToInt32(rb.Tag) == 1)
            {
                RenderMode = DialogForDiagnosis.RENDER_MODE_DIRECTX;
                panel_Effect.Enabled = true;
            }
            else if (Convert.ToInt32(rb.Tag) == 2)
            {
                panel_Effect.Enabled = false;
                RenderMode = DialogForDiagnosis.RENDER_MODE_GDI;
            }
            if (ConnectApiPtr != null)
                ConnectApiPtr.scr_screen_setting(DecodingMode, RenderMode, -1, -1, -1);
            // Render and decoding modes are saved under CLIENT_SETTINGS, unlike the device-side
            // choices saved under MOBILE_SETTINGS.
            IniConfig.WriteIni("CLIENT_SETTINGS", "RenderMode", RenderMode, IniPath);
        }

        /// <summary>
        /// Uses the current RenderMode alongside the new DecodingMode, so both values always reach
        /// scr_screen_setting together.
        /// </summary>
        private void radioButton_DecodingMode_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
                rb.Image = Resources.icon_radio_check;
            else
                rb.Image = Resources.icon_radio;
            if (!rb.Checked)
                return;
            RadioButtonDisEnable();
            // Tag 1 is hardware and Tag 2 software; any other Tag keeps the previous DecodingMode.
            if (Convert.ToInt32(rb.Tag) == 1)
                DecodingMode = DialogForDiagnosis.DECODING_MODE_HARDWARE;
            else if (Convert.ToInt32(rb.Tag) == 2)
                DecodingMode = DialogForDiagnosis.DECODING_MODE_SOFTWARE;
            if (ConnectApiPtr != null)
                ConnectApiPtr.scr_screen_setting(DecodingMode, RenderMode, -1, -1, -1);
            IniConfig.WriteIni("CLIENT_SETTINGS", "DecodingMode", DecodingMode, IniPath);
        }

        private void radioButton_ScreenCaptureMode_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Tag 1 selects hardware capture and any other Tag software capture. In both branches the
        /// encoder is called with the constant before the field is updated, and the value is saved
        /// whether or not a connection exists.
        /// </summary>
        private void radioButton_ScreenCaptureMode_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
                rb.Image = Resources.icon_radio_check;
            else
                rb.Image = Resources.icon_radio;
            if (!rb.Checked)
                return;
            RadioButtonDisEnable();
            if (Convert.ToInt32(rb.Tag) == 1)
            {
                // Passes the current PictureQuality so the capture mode change keeps the selected
                // quality.
                if (ConnectApiPtr != null)
                    ConnectApiPtr.ctr_set_encoder(DialogForDiagnosis.SCREEN_CAPTURE_MODE_HARDWARE, PictureQuality);
                ScreenCcaptureMode = DialogForDiagnosis.SCREEN_CAPTURE_MODE_HARDWARE;
                Log.UserInfo("Screencapture mode checked changed, set encoder: HA1");
                IniConfig.WriteIni("MOBILE_SETTINGS", "ScreenCcaptureMode",
                    ScreenCcaptureMode, IniPath);
            }
            else
            {
                if (ConnectApiPtr != null)
                    ConnectApiPtr.ctr_set_encoder(DialogForDiagnosis.SCREEN_CAPTURE_MODE_SOFTWARE, PictureQuality);
                ScreenCcaptureMode = DialogForDiagnosis.SCREEN_CAPTURE_MODE_SOFTWARE;
                Log.UserInfo("Screencapture mode checked changed, set encoder: HA2");
                IniConfig.WriteIni("MOBILE_SETTINGS", "ScreenCcaptureMode",
                    ScreenCcaptureMode, IniPath);
            }
        }
        #endregion

        /// <summary>
        /// Starts a window drag from a mouse event on a control, because the form has its own title
        /// area.
        /// </summary>
        private void Move_Window(object sender, MouseEventArgs e)
        {
            Form_Setting.ReleaseCapture();
            // Releasing capture and then sending WM_SYSCOMMAND with the move-by-caption command
            // hands the drag over to Windows, so the window follows the mouse.
            Form_Setting.SendMessage(this.Handle, 0x112, 0xf012, 0);//发送消息 
        }

        #region Set UIEvent
        private void SettingList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Every call repaints all unselected tabs gray with normal text, then paints the selected tab
            // blue with bold white text. This works because DrawMode is OwnerDrawFixed, set in the
            // constructor.
            SolidBrush blueBrush = new SolidBrush(Color.FromArgb(109, 145, 248));
            SolidBrush grayBrush = new SolidBrush(Color.FromArgb(240, 243, 245));
            SolidBrush blackBrush = new SolidBrush(Color.Black);
            SolidBrush whiteBrush = new SolidBrush(Color.White);
            StringFormat stringF = new StringFormat();
            stringF.Alignment = StringAlignment.Center;
            stringF.LineAlignment = StringAlignment.Center;
            Font fontB = new Font("微软雅黑", 11,FontStyle.Bold);
            Font font = new Font("微软雅黑", 10);
            // Skipping the selected index keeps the gray fill from painting over the blue header
            // drawn below.
            for (int i = 0; i < this.tabControl_SettingList.TabPages.Count; i++)
            {
                if (i == tabControl_SettingList.SelectedIndex)
                    continue;
                Rectangle tabRec = this.tabControl_SettingList.GetTabRect(i);
                e.Graphics.FillRectangle(grayBrush, tabRec);
                e.Graphics.DrawString(this.tabControl_SettingList.TabPages[i].Text, font, blackBrush, tabRec, stringF);
            }
            // The blue fill uses GetTabRect, while the bold text is centred in e.Bounds for the
            // tab being drawn.
            if (e.Index == tabControl_SettingList.SelectedIndex)
            {
                Rectangle tabRecTwo = this.tabControl_SettingList.GetTabRect(e.Index);
                e.Graphics.FillRectangle(blueBrush, tabRecTwo);
                e.Graphics.DrawString(((TabControl)sender).TabPages[e.Index].Text, fontB, whiteBrush, e.Bounds, stringF);
            }
        }
        #endregion
        #region Set UIEvent

        /// <summary>
        /// Closing only hides the window, so the form and its fields stay alive and can be shown
        /// again.
        /// </summary>
        private void pictureBox_Close_Click(object sender, EventArgs e)
        {
            this.Hide();
            // The embedded browser is closed and the field cleared so a later reopen starts
            // without the old instance.
            if (wb != null) { EvlaZo.Common.WebBrowserHelper.CloseBrowser(wb); wb = null; }
            mainForm.TroubleshootDisplayFocus();
            // An alias is sent only when the device name box has text and the connection logic and
            // its ConnectApiPtr exist. This path uses the connection logic's ConnectApiPtr rather
            // than the one passed to GetConnectIntPtr.
            if (comboBox_DeviceName != null && comboBox_DeviceName.Text != string.Empty)
            {
                if (this.mainForm.getConnectionLogic() != null && this.mainForm.getConnectionLogic().ConnectApiPtr != null)
                {
                    mainForm.getConnectionLogic().ConnectApiPtr.ctr_set_alias(comboBox_DeviceName.Text);
                }
            }
        }
        #endregion

        /// <summary>
        /// The close icon switches to its hover image on enter and back to the normal image on
        /// leave.
        /// </summary>
        private void pictureBox_Close_MouseEnter(object sender, EventArgs e)
        {
            pictureBox_Close.Image = Resources.icon_close_window_hover;
        }

        private void pictureBox_Close_MouseLeave(object sender, EventArgs e)
        {
            pictureBox_Close.Image = Resources.icon_close_window;
        }
    }
}
