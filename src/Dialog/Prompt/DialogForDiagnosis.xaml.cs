/*
 * Shows a window of diagnostic details about the host and the connected device: capture, coding,
 * decoding, render and picture-quality modes, model, resolution, connection type and version. The
 * constructor attaches the window to an owner and fills the fixed captions, and the owning
 * Form_Control is kept in m_from. RefreshTextValueAndShow reads host values from m_from and device
 * values from a Connection, turning numeric codes into localized strings through the constants
 * below. Showing, hiding and refreshing all queue their work on the window's Dispatcher, so
 * callers on other threads can use them. The window is hidden rather than closed, so one instance
 * can be shown again and again.
 */
using System;
using System.Drawing.Text;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using EvlaZo.Common;
using EvlaZo.ConnectionLogic;

namespace EvlaZo.Dialog.Prompt
{
    /// <summary>
    /// DialogForDiagnosis.xaml 的交互逻辑
    /// </summary>
    public partial class DialogForDiagnosis : Window
    {
        /// <summary>
        /// Owning main form, assigned in the constructor and read when showing and refreshing;
        /// RefreshTextValueAndShow changes nothing while it is null.
        /// </summary>
        private Form_Control m_from = null;

        /// <summary>
        /// Capture-mode codes compared with deviceInfo.ScreenCcaptureMode: 0x06 selects the first
        /// screenshot caption and 0x05 the second, and any other code leaves the label as it was.
        /// </summary>
        public const int SCREEN_CAPTURE_MODE_HARDWARE = 0x06;
        public const int SCREEN_CAPTURE_MODE_SOFTWARE = 0x05;

        /// <summary>
        /// Decoding-mode codes matched against deviceInfo.DecodingMode: 1 shows the hardware text
        /// and 0 the software text.
        /// </summary>
        public const int DECODING_MODE_HARDWARE = 0x01;
        public const int DECODING_MODE_SOFTWARE = 0x00;

        /// <summary>
        /// Render-mode codes matched against deviceInfo.RenderMode, choosing the GDI or DirectX
        /// caption.
        /// </summary>
        public const int RENDER_MODE_GDI = 0x08;
        public const int RENDER_MODE_DIRECTX = 0x09;

        /// <summary>
        /// Picture-quality codes are matched by equality only; their numeric order does not follow
        /// the quality order.
        /// </summary>
        public const int PICTURE_QUALITY_SUPERHD = 254;
        public const int PICTURE_QUALITY_HD = 0;
        public const int PICTURE_QUALITY_NORMOL = 2;
        public const int PICTURE_QUALITY_FAST = 4;

        /// <summary>
        /// Connection-mode codes: only 1 shows the USB caption, while Wi-Fi (0) and cast (2) share
        /// the Wi-Fi caption.
        /// </summary>
        public const int CURRENT_CONNECT_MODE_USB = 1;
        public const int CURRENT_CONNECT_MODE_WIFI = 0;
        public const int CURRENT_CONNECT_MODE_CAST = 2;

        /// <summary>
        /// Screen-mode codes: 1 and 3 both show the projection caption, but they choose different
        /// coding captions, with 1 grouped with native.
        /// </summary>
        public const int CURRENT_SCREEN_MODE_NATIVE = 0;
        public const int CURRENT_SCREEN_MODE_PROJECTION_AVC = 1;
        public const int CURRENT_SCREEN_MODE_PROJECTION_JPEG = 3;

        private const int ENCODE_MODE_HA1 = 0x6;
        private const int ENCODE_MODE_HA2 = 0x5;

        /// <summary>
        /// Dynamic-quality values from deviceInfo.DynamicPictureQuality, shown as levels 30→1,
        /// 45→2, 60→3 and 75→4; other values leave the level label unchanged.
        /// </summary>
        public const int DISPLAY_DYNAMIC_QUALITY_GOP_30 = 30;
        public const int DISPLAY_DYNAMIC_QUALITY_GOP_45 = 45;
        public const int DISPLAY_DYNAMIC_QUALITY_GOP_60 = 60;
        public const int DISPLAY_DYNAMIC_QUALITY_GOP_75 = 75;

        /// <summary>
        /// If the window returned by getGameHotKeyShowDlg exists and is visible, it becomes the WPF
        /// Owner. Otherwise the Win32 owner is set to the main form's handle through
        /// WindowInteropHelper, so the dialog stays above whichever of the two is in use.
        /// InitCnOrEnLable does not read m_from, so it can run before the field is assigned.
        /// </summary>
        public DialogForDiagnosis(Form_Control from)
        {
            InitializeComponent();
            // The null test comes first, so IsVisible is never read on a null result.
            if (from.getGameHotKeyShowDlg() != null && from.getGameHotKeyShowDlg().IsVisible)
            {
                Owner = from.getGameHotKeyShowDlg();
            }
            else
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                helper.Owner = from.Handle;
            }
            InitCnOrEnLable();
            this.m_from = from;

        }

        /// <summary>
        /// Queues positioning, Topmost and Show on the Dispatcher and returns at once. Show is
        /// non-modal, so the caller is not blocked. Constants.doDialogCenterToScreen runs before
        /// Show, so the window appears already in its place.
        /// </summary>
        public void DiagnosisShowDialog()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Constants.doDialogCenterToScreen(m_from, this);
                this.Topmost = true;
                this.Show();
            }), null);
        }

        /// <summary>
        /// Hides instead of closing, because a closed WPF window cannot be shown again, while a
        /// hidden one can be reopened by DiagnosisShowDialog.
        /// </summary>
        public void DiagnosisHide()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Hide();
            }), null);
        }

        /// <summary>
        /// Fills the fixed caption labels with text looked up by key; the value labels are left for
        /// RefreshTextValueAndShow.
        /// </summary>
        private void InitCnOrEnLable()
        {

            dia_diagnosis_title_lable.Content = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.text");
            dia_diagnosis_graphics_type_lable.Content = PropertiesValue.getMessage("tg.setting.diagnosisi.dialog.video.card");
            dia_diagnosis_mobile_type_lable.Content = PropertiesValue.getMessage("tc.mail.dialog.model");
            dia_diagnosis_mobile_name_lable.Content = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.device.name");
            dia_diagnosis_screen_mode_lable.Content = PropertiesValue.getMessage("tg.setting.diagnosisi.dialog.video.card.screen.mode.lable");
            dia_diagnosis_sports_quality_lable.Content = PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.pro");
            dia_diagnosis_capture_mode_lable.Content = PropertiesValue.getMessage("tg.setting.device.setting.screenshot.title");
            dia_diagnosis_coding_mode_lable.Content = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.code");
            dia_diagnosis_decoding_mode_lable.Content = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.decode");
            dia_diagnosis_rendering_mode_lable.Content = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.render");
            dia_diagnosis_picture_quality_lable.Content = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.qulity");
            dia_diagnosis_resolution_lable.Content = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.screen");
            dia_diagnosis_simulated_click_lable.Content = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.multi.click");
            dia_diagnosis_version_lable.Content = PropertiesValue.getMessage("tg.device.device.diagnosis.btn.version");
            dia_diagnosis_connect_mode_lable.Content = PropertiesValue.getMessage("tg.connect.way.title");
            dia_diagnosis_closebtn.Content = PropertiesValue.getMessage("tc.script.update.ui.close");
        }

        /// <summary>
        /// 刷新对话框显示的数据
        /// </summary>
        /// <param name="framConnectionDeviceInfo">连接设备的数据和信息</param>
        public void RefreshTextValueAndShow(Connection framConnectionDeviceInfo)
        {
            // The body runs later on the Dispatcher thread, so the Connection passed in is read at
            // that moment and not at the call.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (m_from != null)
                {
                    // Host-side rows (GPU type, ADB path, version) are set whenever m_from exists,
                    // even when no device is connected.
                    dia_diagnosis_graphics_type_value_lable.Content = m_from.GPU_TYPE;
                    dia_diagnosis_adb_value_lable.Content = m_from.GetDeviceManagerObj().GetADBPath();
                    dia_diagnosis_version_value_lable.Content = m_from.getSettingWin().VersionText;

                    // With a connection, each numeric field of deviceInfo is matched against the
                    // constants above, and a value that matches none leaves that label showing
                    // whatever it held before.
                    if (framConnectionDeviceInfo != null)
                    {
                        dia_diagnosis_avc_hardware_decoding_lable.Content = PropertiesValue.getMessage("tg.setting.diagnosisi.dialog.video.card.avc.greed");
                        // The decoding row and the coding row below both take their supported or
                        // not-supported text from the same m_from.SupportAVC flag.
                        if (m_from.SupportAVC)
                        {
                            dia_diagnosis_avc_hardware_decoding_value_lable.Content = PropertiesValue.getMessage("tg.setting.diagnosisi.dialog.video.card.supoort");
                        }
                        else
                        {
                            dia_diagnosis_avc_hardware_decoding_value_lable.Content = PropertiesValue.getMessage("tg.setting.diagnosisi.dialog.video.card.no.supoort");
                        }

                        dia_diagnosis_mobile_type_value_lable.Content = framConnectionDeviceInfo.deviceInfo.Manufacturer;
                        dia_diagnosis_avc_hardware_coding_lable.Content = PropertiesValue.getMessage("tg.setting.diagnosisi.dialog.video.card.avc.greed.client");
                        if (m_from.SupportAVC)
                        {
                            dia_diagnosis_avc_hardware_coding_value_lable.Content = PropertiesValue.getMessage("tg.setting.diagnosisi.dialog.video.card.supoort");
                        }
                        else
                        {
                            dia_diagnosis_avc_hardware_coding_value_lable.Content = PropertiesValue.getMessage("tg.setting.diagnosisi.dialog.video.card.no.supoort");
                        }

                        dia_diagnosis_mobile_name_value_lable.Content = framConnectionDeviceInfo.deviceInfo.Model;
                        if (framConnectionDeviceInfo.deviceInfo.CurrentScreenMode == CURRENT_SCREEN_MODE_NATIVE)
                        {
                            dia_diagnosis_screen_mode_value_lable.Content = PropertiesValue.getMessage("tg.setting.device.setting.cast.native");
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.CurrentScreenMode == CURRENT_SCREEN_MODE_PROJECTION_AVC)
                        {
                            dia_diagnosis_screen_mode_value_lable.Content = PropertiesValue.getMessage("tg.setting.device.setting.cast.projection");
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.CurrentScreenMode == CURRENT_SCREEN_MODE_PROJECTION_JPEG)
                        {
                            dia_diagnosis_screen_mode_value_lable.Content = PropertiesValue.getMessage("tg.setting.device.setting.cast.projection");
                        }


                        // Example: a DynamicPictureQuality of 60 fails the 30 and 45 tests and
                        // sets the label to "3".
                        if (framConnectionDeviceInfo.deviceInfo.DynamicPictureQuality == DISPLAY_DYNAMIC_QUALITY_GOP_30)
                        {
                            dia_diagnosis_sports_quality_value_lable.Content = "1";
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.DynamicPictureQuality == DISPLAY_DYNAMIC_QUALITY_GOP_45)
                        {
                            dia_diagnosis_sports_quality_value_lable.Content = "2";
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.DynamicPictureQuality == DISPLAY_DYNAMIC_QUALITY_GOP_60)
                        {
                            dia_diagnosis_sports_quality_value_lable.Content = "3";
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.DynamicPictureQuality == DISPLAY_DYNAMIC_QUALITY_GOP_75)
                        {
                            dia_diagnosis_sports_quality_value_lable.Content = "4";
                        }
                        if (framConnectionDeviceInfo.deviceInfo.ScreenCcaptureMode == SCREEN_CAPTURE_MODE_HARDWARE)
                        {
                            dia_diagnosis_capture_mode_value_lable.Content = PropertiesValue.getMessage("tg.setting.device.setting.screenshot.one");
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.ScreenCcaptureMode == SCREEN_CAPTURE_MODE_SOFTWARE)
                        {
                            dia_diagnosis_capture_mode_value_lable.Content = PropertiesValue.getMessage("tg.setting.device.setting.screenshot.two");
                        }

                        // The coding caption comes from the screen mode, not from a separate
                        // encoding field: native or AVC projection gives code.two, and JPEG
                        // projection gives code.four.
                        if ((framConnectionDeviceInfo.deviceInfo.CurrentScreenMode == CURRENT_SCREEN_MODE_NATIVE) || (framConnectionDeviceInfo.deviceInfo.CurrentScreenMode == CURRENT_SCREEN_MODE_PROJECTION_AVC))
                        {
                            dia_diagnosis_coding_mode_value_lable.Content = PropertiesValue.getMessage("tg.setting.device.setting.code.two");
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.CurrentScreenMode == CURRENT_SCREEN_MODE_PROJECTION_JPEG)
                        {
                            dia_diagnosis_coding_mode_value_lable.Content = PropertiesValue.getMessage("tg.setting.device.setting.code.four");
                        }

                        if (framConnectionDeviceInfo.deviceInfo.DecodingMode == DECODING_MODE_HARDWARE)
                        {
                            dia_diagnosis_decoding_mode_value_lable.Content = PropertiesValue.getMessage("tg.mainframe.graphics.mode.decode.hardware");
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.DecodingMode == DECODING_MODE_SOFTWARE)
                        {
                            dia_diagnosis_decoding_mode_value_lable.Content = PropertiesValue.getMessage("tg.mainframe.graphics.mode.decode.software");
                        }

                        if (framConnectionDeviceInfo.deviceInfo.RenderMode == RENDER_MODE_GDI)
                        {
                            dia_diagnosis_rendering_mode_value_lable.Content = PropertiesValue.getMessage("tg.mainframe.graphics.mode.render.gdi");
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.RenderMode == RENDER_MODE_DIRECTX)
                        {
                            dia_diagnosis_rendering_mode_value_lable.Content = PropertiesValue.getMessage("tg.mainframe.graphics.mode.render.directx");
                        }

                        // 254 maps to super HD, 0 to HD, 2 to normal and 4 to fast (the values the settings write).
                        if (framConnectionDeviceInfo.deviceInfo.PictureQuality == PICTURE_QUALITY_SUPERHD)
                        {
                            dia_diagnosis_picture_quality_value_lable.Content = PropertiesValue.getMessage("tg.imagequliyicon.change.super");
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.PictureQuality == PICTURE_QUALITY_HD)
                        {
                            dia_diagnosis_picture_quality_value_lable.Content = PropertiesValue.getMessage("tg.imagequliyicon.change.hd");
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.PictureQuality == PICTURE_QUALITY_NORMOL)
                        {
                            dia_diagnosis_picture_quality_value_lable.Content = PropertiesValue.getMessage("tg.imagequliyicon.change.nomol");
                        }
                        else if (framConnectionDeviceInfo.deviceInfo.PictureQuality == PICTURE_QUALITY_FAST)
                        {
                            dia_diagnosis_picture_quality_value_lable.Content = PropertiesValue.getMessage("tg.imagequliyicon.change.fueny");
                        }
                        // Resolution and SupportMultiTouch are assigned as raw objects, and the
                        // label shows their ToString text; a bool value, for example, would appear
                        // as True or False.
                        dia_diagnosis_resolution_value_lable.Content = framConnectionDeviceInfo.deviceInfo.Resolution;
                        dia_diagnosis_simulated_click_value_lable.Content = framConnectionDeviceInfo.deviceInfo.SupportMultiTouch;

                        if (framConnectionDeviceInfo.deviceInfo.CurrentConnectMode == CURRENT_CONNECT_MODE_USB)
                        {
                            dia_diagnosis_connect_mode_value_lable.Content = PropertiesValue.getMessage("ap.set.dan.panle.auto.usb");
                        }

                        else if ((framConnectionDeviceInfo.deviceInfo.CurrentConnectMode == CURRENT_CONNECT_MODE_WIFI) ||
                            (framConnectionDeviceInfo.deviceInfo.CurrentConnectMode == CURRENT_CONNECT_MODE_CAST))
                        {
                            dia_diagnosis_connect_mode_value_lable.Content = PropertiesValue.getMessage("ap.set.dan.panle.auto.wifi");
                        }
                    }
                    else
                    {
                        // Without a connection, every device row and both AVC captions are blanked
                        // so that nothing from an earlier device remains, while the host rows set
                        // above are kept.
                        dia_diagnosis_avc_hardware_decoding_lable.Content = "";
                        dia_diagnosis_avc_hardware_decoding_value_lable.Content = "";
                        dia_diagnosis_mobile_type_value_lable.Content = "";
                        dia_diagnosis_avc_hardware_coding_lable.Content = "";
                        dia_diagnosis_avc_hardware_coding_value_lable.Content = "";
                        dia_diagnosis_mobile_name_value_lable.Content = "";
                        dia_diagnosis_screen_mode_value_lable.Content = "";
                        dia_diagnosis_sports_quality_value_lable.Content = "";
                        dia_diagnosis_capture_mode_value_lable.Content = "";
                        dia_diagnosis_coding_mode_value_lable.Content = "";
                        dia_diagnosis_decoding_mode_value_lable.Content = "";
                        dia_diagnosis_rendering_mode_value_lable.Content = "";
                        dia_diagnosis_picture_quality_value_lable.Content = "";
                        dia_diagnosis_resolution_value_lable.Content = "";
                        dia_diagnosis_simulated_click_value_lable.Content = "";
                        dia_diagnosis_connect_mode_value_lable.Content = "";
                    }
                }
            }), null);

        }

        /// <summary>
        /// Goes through DiagnosisHide, so the hide is queued on the Dispatcher like the other
        /// window changes.
        /// </summary>
        private void CloseBtn_Click_Hide(object sender, RoutedEventArgs e)
        {
            DiagnosisHide();
        }

        /// <summary>
        /// The handler returns at once. A thread-pool task schedules a second task running DragMove
        /// on Constants.syncContextTaskScheduler and blocks until that task finishes.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    this.DragMove();
                }, new System.Threading.CancellationTokenSource().Token,
                    TaskCreationOptions.None
                    , Constants.syncContextTaskScheduler).Wait();
            });
        }

        private void dia_diagnosis_delay_check_value_checkbox_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Builds the path from Application.StartupPath, the Windows Forms executable folder, and
        /// starts usbscan.exe only if the file exists; otherwise the click does nothing. The
        /// started process is not waited for.
        /// </summary>
        private void dia_diagnosis_scanbtn_Click(object sender, RoutedEventArgs e)
        {
            string myPosition = System.Windows.Forms.Application.StartupPath + "\\usbscan.exe";
            if (File.Exists(myPosition))
            {
                System.Diagnostics.Process.Start(myPosition);
            }
        }
    }
}
