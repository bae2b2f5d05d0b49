/*
 * Part of the settings form that fills the tab captions from localized message keys and runs the
 * feedback, cursor display, language and proxy tabs. Tab selection loads content on demand. The
 * feedback tab gathers the current device's diagnosis values from the main form's connection,
 * serializes them to JSON and hands them, URL-encoded, to an embedded CefSharp browser. The cursor
 * display toggle depends on the main form's web user being VIP; it persists its state and
 * calibration mode through SettingValue and forwards the mode to the native connection pointer.
 * Proxy values flow through a static proxyAndPort cache filled from IEProxyConfigue, each change
 * updates the static Form_Control.proxySettings, and control updates run as tasks on
 * Constants.syncContextTaskScheduler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvlaZo.Common;
using System.Web;
using EvlaZo.DeviceManagerDeviceDiagnosisInfo;
using EvlaZo.Http.Client;
using EvlaZo.Util;
using Newtonsoft.Json.Linq;
using EvlaZo.AppCenter.Event;
using EvlaZo.Setting;
using EvlaZo.Properties;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Text;
using EvlaZo.ConnectionLogic;
using System.Diagnostics;
using System.CodeDom.Compiler;
using CefSharp;
using EvlaZo.Dialog.Prompt;

namespace EvlaZo
{
    public partial class Form_Setting :Form, ITGWebUserVipForShowMouseOnMoblie
    {
        #region 设置界面文本显示
        /// <summary>
        /// Assigns captions from PropertiesValue.getMessage keys; it sets text only and leaves
        /// checked states, selections and proxy values untouched.
        /// </summary>
        private void InitLabelShow()
        {
            tabPage1.Text = PropertiesValue.getMessage("tg.setting.dialog.item.mobile.set");
            tabPage2.Text = PropertiesValue.getMessage("tg.ap.set.dan.panle.input.rendering.mode.two.titile");
            tabPage_inputSet.Text = PropertiesValue.getMessage("tg.setting.dialog.item.input.set");
            tabPage_ShowSetting.Text = PropertiesValue.getMessage("tg.setting.dialog.item.screen.show.set");
            
            tabPage_powerSaving.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.power");
            tabPage_LangeSet.Text = PropertiesValue.getMessage("tg.setting.dialog.item.language.set");
            tabPage_NetSet.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.agent");
            tabPage10.Text = PropertiesValue.getMessage("tg.setting.dialog.item.about.set");
            tabPage_freedback.Text = PropertiesValue.getMessage("tg.setting.dialog.item.feedback.set");
            HelpLabel.Text = PropertiesValue.getMessage("tg.setting.mobile.help");
            #region  设置按键显示文本
            // The power saving and shortcut helpers may not exist yet when this runs, so they are
            // skipped when null; the tab Selected handler calls the same loaders without this
            // check.
            if (forPowerSaving != null)
            {
                forPowerSaving.LoadPowerSavingText();
            }
            if (forShortcut != null)
            {
                forShortcut.LoadInputSetText();
            }
            #endregion
            #region 关于界面显示字段

            // English text gets the link label moved to a fixed left of 170 pixels; for other
            // languages it keeps its designer position.
            if (LanguageUtil.isLanguageForEN_US)
            {
                linkLabel_EvlazoURL.Left = 170;
            }


            label_about.Text = PropertiesValue.getMessage("ap.about");
            label_version_t.Text = PropertiesValue.getMessage("ap.about.version_2");
            label_official_website.Text = PropertiesValue.getMessage("official_website");
            linkLabel_EvlazoURL.Text = PropertiesValue.getMessage("official_website_url");
            label34.Text = PropertiesValue.getMessage("tg.about.label_12");
            label41.Text = PropertiesValue.getMessage("tg.about.label_11");
            label45.Text = PropertiesValue.getMessage("tg.about.label_9");
            label44.Text = PropertiesValue.getMessage("tg.about.label_8");
            label43.Text = PropertiesValue.getMessage("tg.about.label_7");
            label42.Text = PropertiesValue.getMessage("tg.about.label_6");
            label46.Text = PropertiesValue.getMessage("tg.about.label_4_internal");
            label47.Text = PropertiesValue.getMessage("tg.about.label_5_internal");


            #endregion



            #region 鼠标显示设置

            c_ShowMouseOnScreen_Title_Label.Text = PropertiesValue.getMessage("tg.setting.dialog.frame.setting");
            c_ShowMouseOnScreen.TextValue = PropertiesValue.getMessage("tg.setting.dialog.frame.setting.show.cursor");
            c_ShowMouseOnScreen_Tip_Label1.Text = PropertiesValue.getMessage("tg.setting.dialog.frame.setting.show.cursor.tip0");
            c_ShowMouseOnScreen_Tip_Label2.Text = PropertiesValue.getMessage("tg.setting.dialog.frame.setting.show.cursor.tip5");
            c_ShowMouseOnScreen_Label2.Text = PropertiesValue.getMessage("tg.setting.dialog.frame.setting.show.cursor.tip6");
            c_ShowMouseNormol.Text = PropertiesValue.getMessage("tg.setting.dialog.frame.setting.show.cursor.tip7");
            c_ShowMouseShaped.Text = PropertiesValue.getMessage("tg.setting.dialog.frame.setting.show.cursor.tip8");

            c_ShowMouseOnScreen_Tip_Label3.Text = PropertiesValue.getMessage("tg.setting.dialog.frame.setting.show.cursor.tip10");
            c_ShowMouseOnScreen_Tip_Label4.Text = PropertiesValue.getMessage("tg.setting.dialog.frame.setting.show.cursor.tip11");

            #endregion

            #region 语言设置

            langeSet_Lable.Text = PropertiesValue.getMessage("tg.setting.dialog.item.language.set");
            Lange_Tip_Label.Text = PropertiesValue.getMessage("tg.setting.dialog.item.language.set.remark");

            #endregion
            #region 网络代理设置

            Net_Set_Lable.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.start.agent.ie");
            Net_UCCheckBox.TextValue = PropertiesValue.getMessage("tg.device.setting.main.dialog.start.agent");
            Net_Adress_Lable.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.start.agent.address");
            Net_Prot_Lable.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.start.agent.port");
            Net_Adress_Tip_Label.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.address.agent.error");
            Net_Port_Tip_Label.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.port.agent.error");
            Net_Save_Tip_Label.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.notice");
            Net_Save_Button.Text = PropertiesValue.getMessage("tg.device.setting.main.dialog.save");

            #endregion



        }
        /**
         * evlazo官网匹配点击事件
         * */

        private void linkLabel_EvlazoURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the fixed site address with the shell's default handler via Process.Start.
            System.Diagnostics.Process.Start("http://www.product.example/");
        }

        /**
         * Version布局
         * */

        private void label_Version_Layout()
        {
            string Text = AppCenterConstant.getTGVersion();
            string[] vtexts = Text.Split(new string[] { "." }, StringSplitOptions.None);
            string str = "";
            string str2 = "";
            // Fewer than four parts leave str empty, so the raw version string is shown unchanged.
            if (vtexts.Length >= 4)
            {
                for (int i = 0; i < vtexts.Length; i++)
                {
                    if (i < 2)
                    {
                        str = str + vtexts[i] + ".";
                    }
                    else
                    {
                        // The padding test requires str2 to be empty, so only the third part can
                        // get a leading zero, and only when it is one character long; later parts
                        // are appended as they are.
                        if (str2.Equals("") && vtexts[i].Length < 2)
                        {
                            str2 = str2 + "0" + vtexts[i];

                        }
                        else
                        {
                            str2 += vtexts[i];
                        }


                    }
                }
            }
            if (str.Length > 0)
            {

                // Drops the trailing dot added after the minor part.
                str = str.Substring(0, str.Length - 1);
                Text = str + " (Update " + str2 + ")";
            }

            label_Version.Text = Text;


        }

        /// <summary>
        /// Reading this property recomputes the layout and writes label_Version as a side effect,
        /// so the form's controls must already exist.
        /// </summary>
        public string VersionText
        {
            get
            {
                label_Version_Layout();
                return label_Version.Text;
            }
        }



        #endregion

        #region 设置标签页布局

        private void tabControl_SettingList_Selected(object sender, TabControlEventArgs e)
        {
            // Dispatches on the tab page's Name string, so renaming a tab page in the designer
            // stops its loader from running. The feedback page is rebuilt on each selection so it
            // reflects the current connection.
            if (e.TabPage.Name.Equals("tabPage_freedback"))
            {
                LoadFeedbackPage();
            }
            else if (e.TabPage.Name.Equals("tabPage_inputSet"))
            {
                //输入设置加载
                forShortcut.LoadInputSetText();
                // Moves focus to hotkeyLabel, the same target InputLostFocus_MouseDown uses.
                hotkeyLabel.Focus();
            }
            else if (e.TabPage.Name.Equals("tabPage_powerSaving"))
            {
                //省电设置加载
                forPowerSaving.LoadPowerSavingText();
            }
        }

        /// <summary>
        /// Builds a DeviceDiagnosisInfo from the main form and connection and loads the feedback
        /// page with it in the std query parameter.
        /// </summary>
        private void LoadFeedbackPage()
        {
            DeviceManagerLogic.DeviceManager dm = mainForm.GetDeviceManagerObj();
            // A missing device manager gives an empty ADB path rather than null.
            string path = dm == null ? "" : dm.GetADBPath();
            Connection connection = mainForm.getConnectionLogic();
            DeviceDiagnosisInfo diagnosisInfo;
            if (connection != null)
            {
                // Refreshed first, as the Diagnosis menu does, so a quality changed since connecting is sent.
                connection.GetDeviceInfo();
                Connection.DeviceInfo device = connection.deviceInfo;
                diagnosisInfo = new DeviceDiagnosisInfo();
                diagnosisInfo.GraphicsCardModel = mainForm.GetGUPName();
                diagnosisInfo.DeviceModel = device.Brand + " " + device.Model;
                // Screening shows native only for CURRENT_SCREEN_MODE_NATIVE; any other mode,
                // including unknown values, is labeled as projection.
                diagnosisInfo.Screening = device.CurrentScreenMode == DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE ? PropertiesValue.getMessage("tg.setting.device.setting.cast.native") : PropertiesValue.getMessage("tg.setting.device.setting.cast.projection");//当前投屏的情况
                //SportQulity 动画质量
                switch (device.DynamicPictureQuality)
                {
                    // Each switch below maps a numeric mode to a localized label, and an unmatched
                    // value gives an empty string rather than an error.
                    case DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_30: diagnosisInfo.SportQulity = PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.one"); break;
                    case DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_45: diagnosisInfo.SportQulity = PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.two"); break;
                    case DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_60: diagnosisInfo.SportQulity = PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.three"); break;
                    case DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_75: diagnosisInfo.SportQulity = PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.four"); break;
                    default: diagnosisInfo.SportQulity = ""; break;
                }
                //ScreenshotMode 画面捕捉方式
                switch (device.ScreenCcaptureMode)
                {
                    case DialogForDiagnosis.SCREEN_CAPTURE_MODE_HARDWARE: diagnosisInfo.ScreenshotMode = PropertiesValue.getMessage("tg.setting.device.setting.screenshot.one"); break;
                    case DialogForDiagnosis.SCREEN_CAPTURE_MODE_SOFTWARE: diagnosisInfo.ScreenshotMode = PropertiesValue.getMessage("tg.setting.device.setting.screenshot.two"); break;
                    default: diagnosisInfo.ScreenshotMode = ""; break;
                }
                //CodeMode编码方式
                switch (device.CurrentScreenMode)
                {
                    // Native and AVC projection share the same code.two label; only JPEG
                    // projection gets code.four.
                    case DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE: diagnosisInfo.CodeMode = PropertiesValue.getMessage("tg.setting.device.setting.code.two"); break;
                    case DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_AVC: diagnosisInfo.CodeMode = PropertiesValue.getMessage("tg.setting.device.setting.code.two"); break;
                    case DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG: diagnosisInfo.CodeMode = PropertiesValue.getMessage("tg.setting.device.setting.code.four"); break;
                    default: diagnosisInfo.CodeMode = ""; break;
                }
                //DecodeMode解码方式
                switch (device.DecodingMode)
                {
                    case DialogForDiagnosis.DECODING_MODE_HARDWARE: diagnosisInfo.DecodeMode = PropertiesValue.getMessage("tg.mainframe.graphics.mode.decode.hardware"); break;
                    case DialogForDiagnosis.DECODING_MODE_SOFTWARE: diagnosisInfo.DecodeMode = PropertiesValue.getMessage("tg.mainframe.graphics.mode.decode.software"); break;
                    default: diagnosisInfo.DecodeMode = ""; break;
                }
                //RenderMode 渲染方式
                switch (device.RenderMode)
                {
                    case DialogForDiagnosis.RENDER_MODE_GDI: diagnosisInfo.RenderMode = PropertiesValue.getMessage("tg.mainframe.graphics.mode.render.gdi"); break;
                    case DialogForDiagnosis.RENDER_MODE_DIRECTX: diagnosisInfo.RenderMode = PropertiesValue.getMessage("tg.mainframe.graphics.mode.render.directx"); break;
                    default: diagnosisInfo.RenderMode = ""; break;
                }
                //ImageQuality 画质设置
                switch (device.PictureQuality)
                {
                    // The qualities the settings send: 254 UHD, 0 HD, 2 Mid, 4 Low; any other
                    // value gives an empty label.
                    case DialogForDiagnosis.PICTURE_QUALITY_SUPERHD:
                        diagnosisInfo.ImageQuality = PropertiesValue.getMessage("tg.imagequliyicon.change.super");
                        break;
                    case DialogForDiagnosis.PICTURE_QUALITY_HD:
                        diagnosisInfo.ImageQuality = PropertiesValue.getMessage("tg.imagequliyicon.change.hd");
                        break;
                    case DialogForDiagnosis.PICTURE_QUALITY_NORMOL:
                        diagnosisInfo.ImageQuality = PropertiesValue.getMessage("tg.imagequliyicon.change.nomol");
                        break;
                    case DialogForDiagnosis.PICTURE_QUALITY_FAST:
                        diagnosisInfo.ImageQuality = PropertiesValue.getMessage("tg.imagequliyicon.change.fueny");
                        break;
                    default:
                        diagnosisInfo.ImageQuality = "";
                        break;
                }
                // Resolution is converted to text by concatenation with an empty string.
                diagnosisInfo.Resolution = "" + device.Resolution;
                // SimulatedClick reports mode two when the device supports multi-touch and mode
                // one otherwise.
                if (device.SupportMultiTouch)
                {
                    diagnosisInfo.SimulatedClick = PropertiesValue.getMessage("tg.input.one.cliek.mode.two");
                }
                else
                {
                    diagnosisInfo.SimulatedClick = PropertiesValue.getMessage("tg.input.one.cliek.mode.one");
                }
                diagnosisInfo.AdbPath = path;
                diagnosisInfo.Version = VersionControl.GetTCGVersion();
                switch (device.CurrentConnectMode)
                {
                    case DialogForDiagnosis.CURRENT_CONNECT_MODE_USB: diagnosisInfo.ConnectionType = PropertiesValue.getMessage("tg.connect.way.usb.control"); break;//USB连接USB控制
                    case DialogForDiagnosis.CURRENT_CONNECT_MODE_WIFI: diagnosisInfo.ConnectionType = PropertiesValue.getMessage("tg.connect.way.wifi.control"); break;//WiFi连接WiFi控制
                    case DialogForDiagnosis.CURRENT_CONNECT_MODE_CAST: diagnosisInfo.ConnectionType = PropertiesValue.getMessage("tg.connect.way.wifi.screen"); break;//WiFi连接投屏
                    default: diagnosisInfo.ConnectionType = ""; break;
                }
            }
            else
            {
                // Without a connection only the graphics card name, the ADB path and the version
                // are filled; the other positions get empty strings.
                diagnosisInfo = new DeviceDiagnosisInfo(mainForm.GetGUPName(), "", "", "", "", "", "", "", "", "", "", path, VersionControl.GetTCGVersion(), "");
            }
            // The info is serialized with JObject.FromObject and URL-encoded as UTF-8 so the JSON
            // survives as a query value; for example a space becomes "+" and a double quote
            // becomes %22.
            JObject jsonObj_diagnosisInfo = JObject.FromObject(diagnosisInfo);
            string str = HttpUtility.UrlEncode(jsonObj_diagnosisInfo.ToString(), Encoding.UTF8);
            // The browser is created once and kept in wb with a single AddressChanged
            // subscription; later selections only call Load with the new URL.
            if (wb == null)
            {
                // Clearing removes whatever the panel held before the browser is added.
                panel_feedback.Controls.Clear();
                wb = WebBrowserHelper.GetWebBrowser(HttpClientUrl.PAGE_URL_SET_FEEDBACK + "&std=" + str);
                wb.AddressChanged += WebAddressChanged;
                panel_feedback.Controls.Add(wb);
            }
            else
            {
                wb.Load(HttpClientUrl.PAGE_URL_SET_FEEDBACK + "&std=" + str);
            }
        }


        private void WebAddressChanged(object sender, AddressChangedEventArgs e)
        {
            // Navigation to an address carrying one of two fragment markers opens the matching
            // external page with Process.Start.
            if (e.Address.Contains("#QQGroup"))
            {
                System.Diagnostics.Process.Start("http://shang.qq.com/wpa/qunwpa?idkey=QQ_GROUP_IDKEY");
            }
            else if (e.Address.Contains("#QQCustomer"))
            {
                System.Diagnostics.Process.Start("http://wpa.qq.com/msgrd?v=3&uin=QQ_CUSTOMER_UIN&site=qq&menu=yes");
            }
        }

        #endregion

        #region 鼠标显示功能接口实现
        /// <summary>
        /// 是否开启共享鼠标 - 根据vip自动开启
        /// 
        /// </summary>
        public void checkIsSelected()
        {
            // The checkbox is checked only when the saved show-cursor flag is set and the web user
            // is VIP. Panel visibility follows it, and when the panel is shown the saved
            // calibration mode is reapplied. The saved flag itself is not changed here.
            if (c_ShowMouseOnScreen != null)
            {
                if ((SettingValue.getInstance().gettgShowDeviceMouse()) && mainForm.getWebUserHandler().isVip())
                {
                    c_ShowMouseOnScreen.Checked = true;
                    c_ShowMouseSetPanel.Visible = true;
                    CheckCalibrationVal();
                }
                else
                {
                    c_ShowMouseOnScreen.Checked = false;
                    c_ShowMouseSetPanel.Visible = false;
                }
            }
        }



        /// <summary>
        /// Each change of the checkbox goes through ShowMouseOnMoblieScreen, which may itself reset
        /// the box for non-VIP users.
        /// </summary>
        private void c_ShowMouseOnScreen_CheckedChangeEvent(object sender, EventArgs e)
        {
            ShowMouseOnMoblieScreen();
        }

        /**
         * 开启或者隐藏手机屏幕鼠标设置的
         * 
         */
        public void ShowMouseOnMoblieScreen()
        {
            // For a non-VIP user the mobile cursor is turned off with the saved flag passed along,
            // the box is unchecked and nothing is saved. AppCenterConstant.checkIsVip is then
            // called, and the method ends with no further work whichever result it returns.
            if (!mainForm.getWebUserHandler().isVip())
            {
                Log.SystemInfo("Download uploaded hotkeys - user not vip.");

                mainForm.setShowOrHideMouseOnMobile(SettingValue.getInstance().gettgShowDeviceMouse(), false);

                c_ShowMouseOnScreen.Checked = false;
                if (!AppCenterConstant.checkIsVip(this.mainForm))
                {
                    return;
                }
            }
            else
            {
                // For a VIP user the box state is persisted first. The panel, calibration mode and
                // floating window permission then follow it, and the main form is told to show or
                // hide the cursor.
                bool state = c_ShowMouseOnScreen.Checked;
                //开启手机屏幕鼠标显示
                SettingValue.getInstance().tgShowDeviceMouse(state);

                c_ShowMouseSetPanel.Visible = state;
                if (state)
                {
                    CheckCalibrationVal();
                    // The floating window permission request runs only when the cursor is being
                    // turned on.
                    mainForm.requestFloatingWindowPermission(true);
                }
                else
                {

                }
                mainForm.setShowOrHideMouseOnMobile(true, state);
            }
        }

        /// <summary>
        /// Selects the radio for the saved SHOW_MODE_CHECK_MODE and applies it: MODE1 picks the
        /// normal cursor, MODE2 the shaped one, and a missing or other value falls back to normal.
        /// It does not save the mode.
        /// </summary>
        public void CheckCalibrationVal()
        {
            String value = SettingValue.getInstance().getSettingValue(SettingConstant.SHOW_MODE_CHECK_MODE);
            if (value != null && value.Equals(SettingConstant.SHOW_MODE_CHECK_MODE1))
            {
                if (c_ShowMouseNormol != null && c_ShowMouseNormol.Tag != null)
                {
                    c_ShowMouseNormol.Checked = true;
                    ChangeRadioButtonState(c_ShowMouseNormol.Tag.ToString());
                }
            }
            else if (value != null && value.Equals(SettingConstant.SHOW_MODE_CHECK_MODE2))
            {
                if (c_ShowMouseShaped != null && c_ShowMouseShaped.Tag != null)
                {
                    c_ShowMouseShaped.Checked = true;
                    ChangeRadioButtonState(c_ShowMouseShaped.Tag.ToString());
                }
            }
            else
            {
                if (c_ShowMouseNormol != null)
                {
                    c_ShowMouseNormol.Checked = true;
                    ChangeRadioButtonState(c_ShowMouseNormol.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// Updates both radio images by tag, "Normol" or "Shaped", and sends the matching mode to
        /// the connection only for the checked button. Unlike changeComponentState it does not
        /// persist the mode. Any other tag does nothing.
        /// </summary>
        public void ChangeRadioButtonState(string tag)
        {
            if (tag.Equals("Normol"))
            {
                if (c_ShowMouseNormol.Checked)
                {
                    c_ShowMouseNormol.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                    c_ShowMouseShaped.Image = global::EvlaZo.Properties.Resources.icon_radio;
                    // The mode constants are strings parsed as integers, so they must stay numeric
                    // or int.Parse throws.
                    changeCalibrationModel(int.Parse(SettingConstant.SHOW_MODE_CHECK_MODE1));
                }
                else
                {
                    c_ShowMouseNormol.Image = global::EvlaZo.Properties.Resources.icon_radio;
                    c_ShowMouseShaped.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                }
            }
            else if (tag.Equals("Shaped"))
            {
                if (c_ShowMouseShaped.Checked)
                {
                    c_ShowMouseShaped.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                    c_ShowMouseNormol.Image = global::EvlaZo.Properties.Resources.icon_radio;
                    changeCalibrationModel(int.Parse(SettingConstant.SHOW_MODE_CHECK_MODE2));
                }
                else
                {
                    c_ShowMouseShaped.Image = global::EvlaZo.Properties.Resources.icon_radio;
                    c_ShowMouseNormol.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                }

            }
        }
        /**
         * 切换校准模式
         * */
        private void changeCalibrationModel(int model)
        {
            // The native call is made only when both the connection and its pointer exist.
            // Exceptions from it are logged and swallowed, so a failed switch leaves the UI
            // showing the new mode.
            if (mainForm.getConnectionLogic() != null && mainForm.getConnectionLogic().getConnectPtr() != null)
            {
                try
                {
                    mainForm.getConnectionLogic().getConnectPtr().ctr_set_mouse_calibration_model(model);
                }
                catch (Exception ex)
                {
                    Log.SystemErr("changeCalibrationModel err = " + ex.Message);

                }
            }

        }

        /// <summary>
        /// 获取快捷键旋转透明度值
        /// </summary>
        private int getKeymapAlpha()
        {
            // Returns the saved keymap alpha when the key exists and is non-blank, otherwise
            // GAME_ALPHA_DEFAULT; a non-numeric saved value makes int.Parse throw to the caller.
            if (SettingValue.getInstance().isExistKey(GameHotkeyConstant.DIALOG_GAMEHOTKEY_ALPHA))
            {
                String value = SettingValue.getInstance().getSettingValue(GameHotkeyConstant.DIALOG_GAMEHOTKEY_ALPHA);
                if (value != null && !value.Trim().Equals(String.Empty))
                {
                    return int.Parse(value);
                }
            }

            return GameHotkeyConstant.GAME_ALPHA_DEFAULT;
        }
        public void CheckShowMouseOnMoblie()
        {

            // With the flag set and a VIP user, the cursor is shown and the radio and checkbox are
            // resynced; otherwise it is hidden, still passing the saved flag to the main form.
            if ((SettingValue.getInstance().gettgShowDeviceMouse()) && mainForm.getWebUserHandler().isVip())
            {
                mainForm.setShowOrHideMouseOnMobile(SettingValue.getInstance().gettgShowDeviceMouse(), true);
                //每次重启判断设备是否开启了鼠标显示特效
                //当手机设备与pc端的比例相近时开启才有效
                //当开启出现手机屏幕鼠标显示状态时也需要进行校正处理
                CheckCalibrationVal();
                checkIsSelected();
            }
            else
            {
                mainForm.setShowOrHideMouseOnMobile(SettingValue.getInstance().gettgShowDeviceMouse(), false);
            }

        }

        private void c_ShowMouseCalibration_CheckedChanged(object sender, EventArgs e)
        {
            changeComponentState(sender);

        }

        /// <summary>
        /// Handles user clicks on the radios with the same image logic as ChangeRadioButtonState,
        /// but the checked mode is also saved under SHOW_MODE_CHECK_MODE before it is sent to the
        /// connection. The radio that became unchecked only swaps images, so each switch saves and
        /// sends once.
        /// </summary>
        private void changeComponentState(object sender)
        {


            // sender must be a RadioButton with a non-null Tag; otherwise the cast gives null or
            // the Tag access throws.
            RadioButton radio = sender as RadioButton;
            if (radio.Tag.ToString().Equals("Normol"))
            {


                if (c_ShowMouseNormol.Checked)
                {
                    c_ShowMouseNormol.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                    c_ShowMouseShaped.Image = global::EvlaZo.Properties.Resources.icon_radio;
                    SettingValue.getInstance().saveSettingValue(SettingConstant.SHOW_MODE_CHECK_MODE, SettingConstant.SHOW_MODE_CHECK_MODE1);
                    changeCalibrationModel(int.Parse(SettingConstant.SHOW_MODE_CHECK_MODE1));
                }
                else
                {
                    c_ShowMouseNormol.Image = global::EvlaZo.Properties.Resources.icon_radio;
                    c_ShowMouseShaped.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                }
            }
            else if (radio.Tag.ToString().Equals("Shaped"))
            {
                if (c_ShowMouseShaped.Checked)
                {
                    c_ShowMouseShaped.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                    c_ShowMouseNormol.Image = global::EvlaZo.Properties.Resources.icon_radio;
                    SettingValue.getInstance().saveSettingValue(SettingConstant.SHOW_MODE_CHECK_MODE, SettingConstant.SHOW_MODE_CHECK_MODE2);
                    changeCalibrationModel(int.Parse(SettingConstant.SHOW_MODE_CHECK_MODE2));
                }
                else
                {
                    c_ShowMouseShaped.Image = global::EvlaZo.Properties.Resources.icon_radio;
                    c_ShowMouseNormol.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                }

            }

        }
        /// <summary>
        /// Exposes the checkbox state directly; the getter does not consult the saved setting or
        /// the VIP status.
        /// </summary>
        public bool ChangeShowOrHideMobileMousePoint
        {
            get
            {
                return c_ShowMouseOnScreen.Checked;
            }
            set//设置状态
            {
                c_ShowMouseOnScreen.Checked = value;
            }
        }
        #endregion

        #region 输入设置
        private void InputLostFocus_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clicking elsewhere on the input tab moves focus to hotkeyLabel, away from whichever
            // control held it.
            hotkeyLabel.Focus();
        }

        #endregion
        #region 语言设置
        ///<summary>
        /// 语言比较变化
        ///</summary>
        private void Lange_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // If nothing is selected, SelectedItem is null and ToString throws; the catch
                // below logs it and nothing is saved.
                string langValue = Lange_ComboBox.SelectedItem.ToString();
                Log.SystemInfo("Lange_ComboBox - change language to { " + langValue + " }.");
                // Text that is empty or the literal "null" resets the selection to the first item
                // and uses that item's text.
                if (!(langValue != null && !langValue.Equals("null")) || langValue == String.Empty)
                {
                    Lange_ComboBox.SelectedIndex = 0;
                    langValue = Lange_ComboBox.SelectedItem.ToString();
                }
                // The chosen label maps to a language code, and any unrecognized text defaults to
                // auto; only the saved setting changes here.
                string language = EvlaZo.Common.LanguageUtil.LANGUAGE_AUTO;

                if (StringHelper.UnicodeToString(SettingConstant.DIALOG_ITEM_LANGUAGE_SET_ZH).Equals(langValue))
                {
                    language = EvlaZo.Common.LanguageUtil.LANGUAGE_ZH_CN;
                }
                else if (SettingConstant.DIALOG_ITEM_LANGUAGE_SET_EN.Equals(langValue))
                {
                    language = EvlaZo.Common.LanguageUtil.LANGUAGE_EN_US;
                }
                else if (SettingConstant.DIALOG_ITEM_LANGUAGE_SET_AUTO.Equals(langValue))
                {
                    language = EvlaZo.Common.LanguageUtil.LANGUAGE_AUTO;
                }
                EvlaZo.Common.SettingValue.getInstance().saveSettingValue(EvlaZo.Common.LanguageUtil.SETTING_LANGUAGE, language);
            }
            catch (Exception ex)
            {
                Log.SystemErr("SettingForLanguageDialog - changeLanguage error. ex = " + ex.Message);
            }
        }
        /// <summary>
        /// Fills the combo box with three labels in a fixed order and selects the first one whose
        /// language code matches the saved language, ignoring case. A null saved language selects
        /// the first item, the Chinese label. If no item matches, this method sets no index.
        /// </summary>
        private void initDatum()
        {
            try
            {
                Lange_ComboBox.Items.Clear();
                // The Chinese label is stored \u-escaped and shown converted.
                Lange_ComboBox.Items.Add(StringHelper.UnicodeToString(SettingConstant.DIALOG_ITEM_LANGUAGE_SET_ZH));
                Lange_ComboBox.Items.Add(SettingConstant.DIALOG_ITEM_LANGUAGE_SET_EN);
                Lange_ComboBox.Items.Add(SettingConstant.DIALOG_ITEM_LANGUAGE_SET_AUTO);
                string lang = EvlaZo.Common.LanguageUtil.getLanguage();
                string localLang = EvlaZo.Common.LanguageUtil.LANGUAGE_AUTO;
                if (lang != null)
                {
                    // Each item is mapped back to a code with the same three comparisons the
                    // change handler uses, so both methods must change together when labels
                    // change.
                    for (int index = 0; index < Lange_ComboBox.Items.Count; index++)
                    {
                        string comboBoxItem = Lange_ComboBox.Items[index].ToString();
                        if (StringHelper.UnicodeToString(SettingConstant.DIALOG_ITEM_LANGUAGE_SET_ZH).Equals(comboBoxItem))
                        {
                            localLang = LanguageUtil.LANGUAGE_ZH_CN;
                        }
                        else if (SettingConstant.DIALOG_ITEM_LANGUAGE_SET_EN.Equals(comboBoxItem))
                        {
                            localLang = LanguageUtil.LANGUAGE_EN_US;
                        }
                        else if (SettingConstant.DIALOG_ITEM_LANGUAGE_SET_AUTO.Equals(comboBoxItem))
                        {
                            localLang = LanguageUtil.LANGUAGE_AUTO;
                        }
                        if (StringHelper.EqualsIgnoreCase(localLang, lang))
                        {
                            Lange_ComboBox.SelectedIndex = index;
                            break;
                        }
                    }
                }
                else
                {
                    Lange_ComboBox.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Log.SystemErr("SettingForLanguageDialog - initDatum error. ex = " + ex.Message);
            }
        }
        #endregion
        #region 网络代理设置
        /// <summary>  
        /// 验证IP地址  
        /// </summary>  
        /// <param name="str">效验地址字符串</param>  
        /// <returns>返回是否效验成功</returns>  
        public static bool isIP(string str)
        {
            // The pattern is not anchored and does not check each part's value, so any text that
            // contains four dot-separated runs of one to three digits passes.
            string pattern = @"[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}";
            return Regex.Match(str, pattern).Success;
        }

        /// <summary>  
        /// 验证端口  
        /// </summary>  
        /// <param name="str">端口字符串</param>  
        /// <returns></returns>  
        public static bool isPort(string str)
        {
            // An unparsable string leaves port at -1 and is logged. Accepted values are 1 to
            // 65534, so "8080" passes while "0" and "65535" fail.
            int port = -1;
            try
            {
                port = int.Parse(str);
            }
            catch (Exception e)
            {
                Log.SystemErr("string to int fail." + e.Message);

            }
            if (port > 0 && port < 65535)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the part before the first colon of the cached "host:port" value, so "proxy:8080"
        /// gives "proxy". An empty value gives "", and null from IEProxyConfigue gives null.
        /// </summary>
        public static String getProxyHost()
        {
            string host = "";
            // proxyAndPort is a static cache. It is read from the IE proxy settings while it is null
            // or blank; setProxyAndPort empties it, so a proxy saved here is read back.
            if (proxyAndPort == null || proxyAndPort.Trim() == String.Empty)
            {
                proxyAndPort = IEProxyConfigue.getProxyHostAndPort();
            }
            Log.SystemInfo("the porxy and port is [" + proxyAndPort + "]");
            if (proxyAndPort != null)
            {
                if (!proxyAndPort.Equals(String.Empty))
                {
                    String[] hostAndPort = proxyAndPort.Split(':');

                    // Split always yields at least one element, so a value without a colon returns
                    // the whole string as the host.
                    if (hostAndPort.Length >= 1)
                    {
                        host = hostAndPort[0];
                        return host;
                    }

                }
                return host;
            }
            return null;
        }

        /// <summary>
        /// Uses the same cache and reload rule as getProxyHost but returns the second
        /// colon-separated part: "proxy:8080" gives "8080", and a value without a colon gives "".
        /// </summary>
        public static String getPort()
        {
            string port = "";
            if (proxyAndPort == null || proxyAndPort.Trim() == String.Empty)
            {
                proxyAndPort = IEProxyConfigue.getProxyHostAndPort();
            }
            Log.SystemInfo("the porxy and port is [" + proxyAndPort + "]");
            if (proxyAndPort != null)
            {
                if (!proxyAndPort.Equals(String.Empty))
                {
                    String[] hostAndPort = proxyAndPort.Split(':');

                    if (hostAndPort.Length >= 2)
                    {
                        port = hostAndPort[1];
                        return port;
                    }

                }
                return port;
            }
            return null;
        }

        #region  线程相关
        public void initUIStustasThread()
        {
            // The outer task blocks a pool thread on Wait, while the inner task runs on the UI
            // scheduler. That is why the control updates inside it run on the UI thread. The proxy
            // is read before, in the constructor, so the HTTP calls that Initialization starts
            // right after it already use Form_Control.proxySettings.
            bool ispoxy = IEProxyConfigue.isOpenProxy();
            // Both reads share the proxyAndPort cache; when the first read fills it, the second
            // reuses it.
            String host = getProxyHost();
            String port = getPort();
            // Form_Control.proxySettings is static, so this assignment affects every reader of it,
            // not only this form.
            Form_Control.proxySettings = IEProxyConfigue.toProxySettings(ispoxy, host, port);
            // The lambdas capture the local values, so the controls show exactly the proxy state
            // just written to Form_Control.proxySettings.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    Net_UCCheckBox.Checked = ispoxy;
                    Net_Adress_TextBoxXP.Text = host;
                    Net_Port_TextBoxXP.Text = port;
                    if (ispoxy)
                    {
                        Net_Save_Button.Visible = ispoxy;
                        Net_Adress_TextBoxXP.Enabled = ispoxy;
                        Net_Port_TextBoxXP.Enabled = ispoxy;
                    }
                    else
                    {
                        Net_Save_Button.Visible = ispoxy;
                        Net_Adress_TextBoxXP.Enabled = ispoxy;
                        Net_Port_TextBoxXP.Enabled = ispoxy;
                    }
                }, new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        #endregion

        /// <summary>
        /// The text boxes follow the checkbox at once. The proxy toggle, the rereading and the
        /// control updates run in a task on the UI scheduler, started from a pool task that waits
        /// for it.
        /// </summary>
        private void Net_UCCheckBox_CheckedChangeEvent(object sender, EventArgs e)
        {
            bool select = Net_UCCheckBox.Checked;
            Net_Adress_TextBoxXP.Enabled = select;
            Net_Port_TextBoxXP.Enabled = select;
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    IEProxyConfigue.enableProxy(select);
                    // These reads use the proxyAndPort cache, which is refilled only when blank,
                    // so they return the last cached value rather than always rereading
                    // IEProxyConfigue.
                    string host = getProxyHost();
                    string port = getPort();
                    Form_Control.proxySettings = IEProxyConfigue.toProxySettings(select, host, port);
                    Net_Save_Button.Visible = select;
                    if (select)
                    {
                        Net_Adress_TextBoxXP.Text = host;
                        Net_Port_TextBoxXP.Text = port;
                    }
                    else
                    {
                        // Turning the proxy off writes back the address and port still in the text
                        // boxes, and the proxy settings are rebuilt with the checkbox unchecked.
                        setProxyAndPort();
                    }
                }, new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        /// <summary>
        /// Does nothing unless both text boxes are non-empty. Otherwise it writes them with
        /// IEProxyConfigue.setProxy, clears the proxyAndPort cache so the next getProxyHost or
        /// getPort reloads, and rebuilds Form_Control.proxySettings from the current checkbox and
        /// text.
        /// </summary>
        private void setProxyAndPort()
        {
            if (Net_Adress_TextBoxXP.Text != string.Empty && Net_Port_TextBoxXP.Text != string.Empty)
            {


                Task.Factory.StartNew(() =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        IEProxyConfigue.setProxy(Net_Adress_TextBoxXP.Text, Net_Port_TextBoxXP.Text);
                        proxyAndPort = "";
                        Form_Control.proxySettings = IEProxyConfigue.toProxySettings(Net_UCCheckBox.Checked, Net_Adress_TextBoxXP.Text, Net_Port_TextBoxXP.Text);

                    }, new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                });

            }
        }
        /// <summary>
        /// Saving is ignored while the proxy checkbox is off. The address is checked before the
        /// port, so at most one tip appears per click; the timer from Show_Lable_Tip hides it
        /// again.
        /// </summary>
        private void Net_Save_Button_Click(object sender, EventArgs e)
        {

            if (Net_UCCheckBox.Checked)
            {
                if (!isIP(Net_Adress_TextBoxXP.Text))
                {
                    Net_Adress_Tip_Label.Visible = true;
                    Show_Lable_Tip();
                }
                else if (!isPort(Net_Port_TextBoxXP.Text))
                {
                    Net_Port_Tip_Label.Visible = true;
                    Show_Lable_Tip();
                }
                else
                    setProxyAndPort();
            }
        }
        /// <summary>
        /// Timer tick handler that hides both tip labels, whichever one was shown.
        /// </summary>
        private void Hide_Tip_Lable(Object sender, EventArgs e)
        {
            Net_Adress_Tip_Label.Visible = false;
            Net_Port_Tip_Label.Visible = false;
        }
        /// <summary>
        /// Replaces any earlier tip timer with a new 3000 ms timer, so only one is live.
        /// Hide_Tip_Lable does not stop it, so it fires every 3000 ms until the next call replaces
        /// it.
        /// </summary>
        private void Show_Lable_Tip()
        {
            if (Delay(3))
            {
                if (m_showLableTip != null)
                {
                    m_showLableTip.Stop();
                    m_showLableTip.Dispose();
                }
                m_showLableTip = new System.Windows.Forms.Timer();
                m_showLableTip.Enabled = true;
                m_showLableTip.Interval = 3000;
                m_showLableTip.Tick += new EventHandler(Hide_Tip_Lable);
                m_showLableTip.Start();
            }
        }
        /// <summary>
        /// Pumps pending window messages with Application.DoEvents and returns true. The loop
        /// repeats only while the whole elapsed seconds exceed delayTime, so with delayTime 3 and a
        /// first pass measuring 0 seconds it exits after one pass.
        /// </summary>
        public static bool Delay(int delayTime)
        {
            DateTime now = DateTime.Now;
            int s;
            do
            {
                TimeSpan elapsed = DateTime.Now - now;
                s = elapsed.Seconds;
                Application.DoEvents();
            }
            while (s > delayTime);
            return true;
        }
        #endregion
        #region 帮助
        /// <summary>
        /// Opens one of two help pages chosen by LanguageUtil.isLanguageForEN_US. Any exception
        /// from Process.Start is swallowed, so a failed launch shows nothing.
        /// </summary>
        private void HelpLabel_Click(object sender, EventArgs e)
        {
            try
            {
                if (LanguageUtil.isLanguageForEN_US)
                {
                    Process.Start("http://www.vendor.example/en/qa/index.php?u=88&t=qa1");
                }
                else
                {
                    Process.Start("http://www.vendor.example/qa/index.php?u=99&t=qa1");
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion  帮助
    }
}
