/*
 * Keeps the settings window's screen options in step across three places: the radio buttons, track
 * bars and text boxes, the fields such as Brightness or DynamicPictureQuality, and the ini file at
 * IniPath. It also pushes changes to the native side through ConnectApiPtr whenever that is set.
 * GetConfigParam loads the fields from the ini file and then checks the matching controls, whose
 * change handlers can resend values. ClientSettings and MobileSettings push the whole state in one
 * pass and stop at the first negative return code. VIP status decides which controls are enabled
 * and whether effect values are saved or reset to zero, and UpdateSettingState lets outside code
 * run these steps by numeric message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using System.Web;
using EvlaZo.AppCenter;
using EvlaZo.AppCenter.Event;
using EvlaZo.Main;
using EvlaZo.Dialog.Prompt;

namespace EvlaZo
{
    public partial class Form_Setting : Form ,ITGWebUserVipForShowMouseOnMoblie
    {
        /// <summary>
        /// Returns the stored brightness, last set by the track bar, the text box or an ini read;
        /// values that come through the text box are clamped to -100..100.
        /// </summary>
        public int GetBrightnessValue()
        {
            return Brightness;
        }

        public int GetSaturationValue()
        {
            return Saturation;
        }

        public int GetContrastRatioValue()
        {
            return ContrastRatio;
        }

        /// <summary>
        /// Stores the rate and resends it with the current decoding mode, render mode and
        /// timestamp, because scr_screen_setting takes all of them in one call. The native return
        /// code is ignored here, unlike in ClientSettings.
        /// </summary>
        public void SetFps(int fps)
        {
            FPS = fps;
            if (null != ConnectApiPtr)
                ConnectApiPtr.scr_screen_setting(DecodingMode, RenderMode, FPS, IsVip ? 0 : 1, Timestamp);
        }

        /// <summary>
        /// Pushes the screen settings first and the effect values second. The first negative result
        /// is logged and returned, so the effect call never runs after a failed screen call.
        /// Returns 0 on success and also when ConnectApiPtr is null, so a 0 does not prove anything
        /// was sent.
        /// </summary>
        public int ClientSettings()
        {
            if (null != ConnectApiPtr)
            {
                int ret = ConnectApiPtr.scr_screen_setting(DecodingMode, RenderMode, FPS, IsVip ? 0 : 1, Timestamp);
                if (ret < 0)
                {
                    Log.UserErr("Screen setting failed, ret = " + ret);
                    return ret;
                }

                ret = ConnectApiPtr.scr_screen_effect_setting(1, Brightness, Saturation, ContrastRatio, 0);
                if (ret < 0)
                {
                    Log.UserErr("Screen effect setting failed, ret = " + ret);
                    return ret;
                }

            }
            return 0;
        }

        /// <summary>
        /// Sends the GOP, then the resolution, then (in native mode only) the encoder choice. Any
        /// negative result is logged and returned at once, leaving the later settings unsent.
        /// Returns 0 on success or when ConnectApiPtr is null.
        /// </summary>
        public int MobileSettings()
        {
            if (null != ConnectApiPtr)
            {
                int ret = ConnectApiPtr.ctr_set_gop(DynamicPictureQuality);
                if (ret < 0)
                {
                    Log.UserErr("Control get gop failed, ret = " + ret);
                    return ret;
                }
                ret = ConnectApiPtr.ctr_set_resolution(Resolution);
                if (ret < 0)
                {
                    Log.UserErr("Control set retolution failed, ret = " + ret);
                    return ret;
                }
                // The encoder is set only when CurrentScreenMode is native and the capture mode is
                // one of the two known values. Projection modes, or any other capture value, skip
                // the encoder call and still return 0.
                if (DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE == CurrentScreenMode && DialogForDiagnosis.SCREEN_CAPTURE_MODE_HARDWARE == ScreenCcaptureMode)
                {
                    ret = ConnectApiPtr.ctr_set_encoder(DialogForDiagnosis.SCREEN_CAPTURE_MODE_HARDWARE, PictureQuality);
                    if (ret < 0)
                    {
                        Log.UserErr("Control set HA1 encoder failed, ret = " + ret);
                        return ret;
                    }
                    Log.UserInfo("Control set HA1 encoder success");
                }
                else if (DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE == CurrentScreenMode && DialogForDiagnosis.SCREEN_CAPTURE_MODE_SOFTWARE == ScreenCcaptureMode)
                {
                    ret = ConnectApiPtr.ctr_set_encoder(DialogForDiagnosis.SCREEN_CAPTURE_MODE_SOFTWARE, PictureQuality);
                    if (ret < 0)
                    {
                        Log.UserErr("Screen set HA2 failed, ret = " + ret);
                        return ret;
                    }
                    Log.UserInfo("Control set HA2 encoder success");

                }
            }
            return 0;
        }

        public void SetDeviceName(string name)
        {
            comboBox_DeviceName.Text = name;
        }

        /// <summary>
        /// Copies every edit of the rename text box straight into the device-name combo box, with
        /// no check; empty text clears the combo text.
        /// </summary>
        private void textBox_ModifyDeviceName_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox_ModifyDeviceName = (TextBox)sender;
            comboBox_DeviceName.Text = textBox_ModifyDeviceName.Text;
        }


        /// <summary>
        /// CheckedChanged fires both for the button losing the check and for the one gaining it.
        /// The icon is updated for either, and only the newly checked button goes on to apply the
        /// setting.
        /// </summary>
        private void radioButton_DPQ_CheckedChanged(object sender, EventArgs e)
        {

            RadioButton rdo = (RadioButton)sender;
            if (rdo.Checked)
                rdo.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                rdo.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (!rdo.Checked)
                return;
            // Locks the radio buttons so no other choice can be made until timer_RadioButtonDis
            // ticks and RadioButtonEnable runs.
            RadioButtonDisEnable();
            // Tags 1 to 4 select the four GOP levels in order. Any other tag keeps the previous
            // DynamicPictureQuality but still resends and saves it.
            if (Convert.ToInt32(rdo.Tag) == 1)
            {
                DynamicPictureQuality = DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_30;
            }
            else if (Convert.ToInt32(rdo.Tag) == 2)
            {
                DynamicPictureQuality = DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_45;
            }
            else if (Convert.ToInt32(rdo.Tag) == 3)
            {
                DynamicPictureQuality = DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_60;
            }
            else if (Convert.ToInt32(rdo.Tag) == 4)
            {
                DynamicPictureQuality = DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_75;
            }
            if (null != ConnectApiPtr)
            {
                // Connect mode 0 sends the GOP directly, and modes 1 and 3 go through
                // SetProjectionQuality for the current screen mode. Any other mode sends nothing,
                // though the field has already changed.
                if (0 == CurrentConnectMode)
                    ConnectApiPtr.ctr_set_gop(DynamicPictureQuality);
                else if (1 == CurrentConnectMode || 3 ==CurrentConnectMode)  // mirror Projection  
                    SetProjectionQuality(CurrentScreenMode);
            }
            // Only VIP users save the choice, so a non-VIP choice is replaced by the stored value
            // on the next GetConfigParam.
            if(IsVip)
            Main.IniConfig.IniConfig.WriteIni("MOBILE_SETTINGS", "DynamicPictureQuality", DynamicPictureQuality, IniPath);

        }

        /// <summary>
        /// One handler serves all three effect track bars, told apart by Tag: 1 is brightness, 2
        /// saturation, 3 contrast, and any other Tag does nothing. Each branch updates only its own
        /// field, echoes it into the text box and resends all three values, because
        /// scr_screen_effect_setting takes them together. When the echoed text changes,
        /// textBox_EffectValue_TextChanged also runs and sends the values a second time.
        /// </summary>
        private void trackBar_Effect_Scroll(object sender, EventArgs e)
        {
            WTrackBar wtrackBar = (WTrackBar)sender;
            if (Convert.ToInt32(wtrackBar.Tag) == 1)
            {
                Brightness = wtrackBar.Value;
                textBox_Brightness.Text = Convert.ToString(Brightness);
                if (null != ConnectApiPtr)
                   ConnectApiPtr.scr_screen_effect_setting(1, Brightness, Saturation, ContrastRatio,0);
                // The new value reaches the live stream for everyone, but only VIP users save it;
                // for others GetConfigParam later reloads the old value.
                if (IsVip)
                    Main.IniConfig.IniConfig.WriteIni("CLIENT_SETTINGS", "Brightness", Brightness, IniPath);

            }
            else if (Convert.ToInt32(wtrackBar.Tag) == 2)
            {
                Saturation = wtrackBar.Value;
                textBox_Saturation.Text = Convert.ToString(Saturation);
                if (null != ConnectApiPtr)
                   ConnectApiPtr.scr_screen_effect_setting(1, Brightness, Saturation, ContrastRatio, 0);
                if (IsVip)
                    Main.IniConfig.IniConfig.WriteIni("CLIENT_SETTINGS", "Saturation", Saturation, IniPath);

            }
            else if (Convert.ToInt32(wtrackBar.Tag) == 3)
            {
                ContrastRatio = wtrackBar.Value;
                textBox_ContrastRatio.Text = Convert.ToString(ContrastRatio);
                if (null != ConnectApiPtr)
                    ConnectApiPtr.scr_screen_effect_setting(1, Brightness, Saturation, ContrastRatio, 0);
                if (IsVip)
                    Main.IniConfig.IniConfig.WriteIni("CLIENT_SETTINGS", "ContrastRatio", ContrastRatio, IniPath);

            }

        }

        /// <summary>
        /// One handler serves the three effect text boxes, told apart by Tag as in the track-bar
        /// handler. Non-numeric text, such as a lone "-" while typing a negative number, returns
        /// with no change. Empty text leaves val at 0 and so sets the value to 0. Parsed values are
        /// clamped and written back: "150" becomes 100 and "-250" becomes -100.
        /// </summary>
        private void textBox_EffectValue_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox_EffectValue = (TextBox)sender;
            if (Convert.ToInt32(textBox_EffectValue.Tag) == 1)
            {
                int val = 0;
                if (textBox_EffectValue.Text != string.Empty && !int.TryParse(textBox_EffectValue.Text, out val))
                    return;
                if (val > 100)
                    val = 100;
                else if (val < -100)
                    val = -100;
                Brightness = val;
                textBox_EffectValue.Text = Convert.ToString(Brightness);
                if (IsVip)
                    Main.IniConfig.IniConfig.WriteIni("CLIENT_SETTINGS", "Brightness", Brightness, IniPath);
                // Setting the track bar Value raises its ValueChanged (trackBar_Effect_Scroll)
                // only when the value differs; the native update is also sent at the end.
                trackBar_Brightness.Value = Brightness;
            }
            else if (Convert.ToInt32(textBox_EffectValue.Tag) == 2)
            {
                int val = 0;
                if (textBox_EffectValue.Text != string.Empty && !int.TryParse(textBox_EffectValue.Text, out val))
                    return;
                if (val > 100)
                    val = 100;
                else if (val < -100)
                    val = -100;
                textBox_EffectValue.Text = Convert.ToString(val);
                Saturation = val;
                if (IsVip)
                    Main.IniConfig.IniConfig.WriteIni("CLIENT_SETTINGS", "Saturation", Saturation, IniPath);
                trackBar_Saturation.Value = Saturation;
            }
            else if (Convert.ToInt32(textBox_EffectValue.Tag) == 3)
            {
                int val = 0;
                if (textBox_EffectValue.Text != string.Empty && !int.TryParse(textBox_EffectValue.Text, out val))
                    return;
                if (val > 100)
                    val = 100;
                else if (val < -100)
                    val = -100;
                textBox_EffectValue.Text = Convert.ToString(val);
                ContrastRatio = val;
                if (IsVip)
                    Main.IniConfig.IniConfig.WriteIni("CLIENT_SETTINGS", "ContrastRatio", ContrastRatio, IniPath);
                trackBar_ContrastRatio.Value = ContrastRatio;
            }
            // Reached only when parsing succeeded or the text was empty. An unknown Tag still
            // resends the unchanged values.
            if (null != ConnectApiPtr)
                ConnectApiPtr.scr_screen_effect_setting(1, Brightness, Saturation, ContrastRatio, 0);
        }

        /// <summary>
        /// AVC_JPEG remembers the last mode, so a second click on the same button is logged and
        /// ignored before anything is locked, sent or saved.
        /// </summary>
        private void radioButton_AVC_JPEG_Click(object sender, EventArgs e)
        {
            RadioButton rdo = (RadioButton)sender;
            int mode = Convert.ToInt32(rdo.Tag);            
            if (AVC_JPEG != mode)
            {
                AVC_JPEG = mode;
            }
            else
            {
                Log.UserWarning("Please do not click again, mode = " + mode);
                return;
            }
            RadioButtonDisEnable();
            // Mode 1 is AVC projection, which shows the dynamic-quality panel. Any other Tag value
            // is treated as JPEG and hides the panel.
            if (mode == 1)
            {
                panel_DPQ.Visible = true;
                CurrentScreenMode = DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_AVC; 
                if (null != ConnectApiPtr)
                    SetProjectionQuality(CurrentScreenMode);
            }
            else
            {

                panel_DPQ.Visible = false;
                CurrentScreenMode = DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG;
                SetProjectionQuality(CurrentScreenMode);
            }
            // The screen mode is saved whether or not the user is VIP, unlike the quality and
            // effect values.
            Main.IniConfig.IniConfig.WriteIni("MOBILE_SETTINGS", "CurrentScreenMode", CurrentScreenMode, IniPath);
            SetQuickScreenStatus(ConnectMode);
        }

        /// <summary>
        /// Only keeps the icon in line with the checked state; the mode change itself happens in
        /// the Click handler.
        /// </summary>
        private void radioButton_AVC_JPEG_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdo = (RadioButton)sender;
            if (rdo.Checked)
                rdo.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                rdo.Image = global::EvlaZo.Properties.Resources.icon_radio;
        }


        /// <summary>
        /// Resets the track bars to 0. Each ValueChanged runs trackBar_Effect_Scroll, which updates
        /// the field, the text box, the native side and (for VIP) the ini file.
        /// </summary>
        private void button_Reset_Click(object sender, EventArgs e)
        {
            trackBar_Brightness.Value = 0;
            trackBar_Saturation.Value = 0;
            trackBar_ContrastRatio.Value = 0;
        }

        /// <summary>
        /// Tag 1 stores "adb2", Tag 2 stores "adb1", and any other Tag stores "adb". GetConfigParam
        /// maps these strings back to the ADB2, ADB1 and Auto buttons. The choice is saved whatever
        /// the VIP status.
        /// </summary>
        private void radioButton_ADB_CheckedChanged(object sender, EventArgs e)
        {

            RadioButton rdo = (RadioButton)sender;
            if (rdo.Checked)
                rdo.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                rdo.Image = global::EvlaZo.Properties.Resources.icon_radio;
            if (!rdo.Checked)
                return;
            if (Convert.ToInt32(rdo.Tag) == 1)
            {
                Main.IniConfig.IniConfig.WriteIni("CLIENT_SETTINGS", "ADB", "adb2", IniPath);
            }
            else if (Convert.ToInt32(rdo.Tag) == 2)
            {
                Main.IniConfig.IniConfig.WriteIni("CLIENT_SETTINGS", "ADB", "adb1", IniPath);
            }
            else
            {
                Main.IniConfig.IniConfig.WriteIni("CLIENT_SETTINGS", "ADB", "adb", IniPath);
            }

        }

        /// <summary>
        /// Each read passes the field's current value as the default, so a missing key keeps that
        /// value. All fields are read before any control is checked, because checking a button can
        /// raise its CheckedChanged handler, which reads these fields and may send or save them.
        /// Ends with SetConfigParam, which can override the screen mode when ConfigVip is false.
        /// </summary>
        public void GetConfigParam()
        {
            Brightness = Main.IniConfig.IniConfig.ReadIni("CLIENT_SETTINGS", "Brightness", Brightness, IniPath);            
            trackBar_Brightness.Value = Brightness;
            Saturation = Main.IniConfig.IniConfig.ReadIni("CLIENT_SETTINGS", "Saturation", Saturation, IniPath);
            trackBar_Saturation.Value = Saturation;
            ContrastRatio = Main.IniConfig.IniConfig.ReadIni("CLIENT_SETTINGS", "ContrastRatio", ContrastRatio, IniPath);
            trackBar_ContrastRatio.Value = ContrastRatio;
            DecodingMode = Main.IniConfig.IniConfig.ReadIni("CLIENT_SETTINGS", "DecodingMode", DecodingMode, IniPath);

            // The value just read is replaced, so the decoding check below always selects
            // radioButton_HWD.
            DecodingMode = DialogForDiagnosis.DECODING_MODE_HARDWARE;
            RenderMode = Main.IniConfig.IniConfig.ReadIni("CLIENT_SETTINGS", "RenderMode", RenderMode, IniPath);

            Resolution = Main.IniConfig.IniConfig.ReadIni("MOBILE_SETTINGS", "Resolution", Resolution, IniPath);
            PictureQuality = Main.IniConfig.IniConfig.ReadIni("MOBILE_SETTINGS", "PictureQuality", PictureQuality, IniPath);
            ScreenCcaptureMode = Main.IniConfig.IniConfig.ReadIni("MOBILE_SETTINGS", "ScreenCcaptureMode", ScreenCcaptureMode, IniPath);
            DynamicPictureQuality = Main.IniConfig.IniConfig.ReadIni("MOBILE_SETTINGS", "DynamicPictureQuality", DynamicPictureQuality, IniPath);
            CurrentScreenMode = Main.IniConfig.IniConfig.ReadIni("MOBILE_SETTINGS", "CurrentScreenMode", CurrentScreenMode, IniPath);
            // Read with no default. The string comparison below sends anything unexpected,
            // including a missing key, to the Auto button.
            adb = Main.IniConfig.IniConfig.ReadIni("CLIENT_SETTINGS", "ADB", IniPath);


            Log.UserInfo("CurrentScreenMode: " + CurrentScreenMode + " ScreenCcaptureMode: " + ScreenCcaptureMode +
                " PictureQuality: " + PictureQuality + " Resolution: " + Resolution);
            // Runs with the freshly read mode, before any button below is checked.
            UpdateProjectionUI(CurrentScreenMode);
      

            if (DialogForDiagnosis.RENDER_MODE_DIRECTX == RenderMode)
                radioButton_DirectX.Checked = true;
            else
                radioButton_GDI.Checked = true;
            if (DialogForDiagnosis.DECODING_MODE_HARDWARE == DecodingMode)
                radioButton_HWD.Checked = true;
            else
                radioButton_SFD.Checked = true;
            if (adb == "adb2")
            {
                radioButton_ADB2.Checked = true;
            }
            else if (adb == "adb1")
            {
                radioButton_ADB1.Checked = true;
            }
            else
            {
                radioButton_ADB_Auto.Checked = true;
            }

            // Native mode also checks AVC. A CurrentScreenMode that matches none of the three
            // known modes leaves the native/projection and AVC/JPEG buttons as they were.
            if (DialogForDiagnosis.CURRENT_SCREEN_MODE_NATIVE == CurrentScreenMode)
            {
                radioButton_Native.Checked = true;
                radioButton_AVC.Checked = true;
            }
            else if (DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_AVC == CurrentScreenMode)
            {
                radioButton_Projection.Checked = true;
                radioButton_AVC.Checked = true;
            }
            else if (DialogForDiagnosis.CURRENT_SCREEN_MODE_PROJECTION_JPEG == CurrentScreenMode)
            {
                radioButton_Projection.Checked = true;
                radioButton_JPEG.Checked = true;
            }
            
            if (DialogForDiagnosis.SCREEN_CAPTURE_MODE_HARDWARE == ScreenCcaptureMode)
                radioButton_HC.Checked = true;
            else
                radioButton_SC.Checked = true;

            // Each of these groups falls back to its last button for unknown values: Low quality,
            // 480P, and the fourth dynamic-quality level. For example, a stored resolution of 900
            // is shown as 480P.
            if (DialogForDiagnosis.PICTURE_QUALITY_SUPERHD == PictureQuality)
                radioButton_UHD.Checked = true;
            else if (DialogForDiagnosis.PICTURE_QUALITY_HD == PictureQuality)
                radioButton_HD.Checked = true;
            else if (DialogForDiagnosis.PICTURE_QUALITY_NORMOL == PictureQuality)
                radioButton_Mid.Checked = true;
            else
                radioButton_Low.Checked = true;

            if (1080 == Resolution)
                radioButton_1080P.Checked = true;
            else if (720 == Resolution)
                radioButton_720P.Checked = true;
            else if (640 == Resolution)
                radioButton_640P.Checked = true;
            else
                radioButton_480P.Checked = true;

            // If a button's state changes here, radioButton_DPQ_CheckedChanged runs: it sets
            // DynamicPictureQuality from that button's Tag, locks the radio buttons and, with a
            // connection, resends the GOP.
            if (DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_30 == DynamicPictureQuality)
                radioButton_DPQ1.Checked = true;
            else if (DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_45 == DynamicPictureQuality)
                radioButton_DPQ2.Checked = true;
            else if (DialogForDiagnosis.DISPLAY_DYNAMIC_QUALITY_GOP_60 == DynamicPictureQuality)
                radioButton_DPQ3.Checked = true;
            else
                radioButton_DPQ4.Checked = true;
            SetConfigParam();
            Log.UserInfo("Get config param success");

        }

        /// <summary>
        /// Acts only when ConfigVip is false, a field separate from IsVip. It forces native mode by
        /// setting NativeOrProjection to 1, checking the native button and calling
        /// SwitchScreenCastingMode(0, false).
        /// </summary>
        public void SetConfigParam()
        {
            if (!ConfigVip)
            {
                NativeOrProjection = 1;
                radioButton_Native.Checked = true;
                SwitchScreenCastingMode(0, false);
            }
        }

        /// <summary>
        /// The field is set before UpdateVipStateSetting runs, so handlers raised by the control
        /// changes inside it read the new state.
        /// </summary>
        public void UpdateVipState(bool vip)
        {
            IsVip = vip;
            UpdateVipStateSetting(IsVip);
        }

        
        /// <summary>
        /// Makes the same forced switch to native as SetConfigParam, but it depends on IsVip, is
        /// skipped when native is already checked, and passes true to SwitchScreenCastingMode.
        /// </summary>
        private void NotVipSetting() {
            if (!IsVip)
            {
                if(!radioButton_Native.Checked)
                {
                    NativeOrProjection = 1;
                    radioButton_Native.Checked = true;
                    SwitchScreenCastingMode(0, true);
                }
            }
        }

        /// <summary>
        /// Only stores the mode; no control, ini entry or native setting is updated.
        /// </summary>
        public void SetCurrentMode(int mode)
        {
            CurrentScreenMode = mode;
        }

        /// <summary>
        /// The parameter hides the IsVip field, so the argument decides the branch here, while
        /// event handlers raised from here still read the field. Enables or disables the VIP-only
        /// controls with the matching icon set and refreshes the icons of the others. It then
        /// reloads the saved effect and GOP values (VIP) or zeroes the effects and picks the fourth
        /// GOP button. Last, it pushes both effect and screen settings.
        /// </summary>
        public void UpdateVipStateSetting(bool IsVip)
        {
            if (IsVip)
            {

                // An exception from enabling the button is logged and rethrown, so the caller
                // still sees it and the rest of the method does not run.
                try
                {

                    radioButton_Projection.Enabled = true;
                }
                catch(Exception e)
                {
                    Log.UserErr($"Exception {e}");
                    throw;
                }
                radioButton_JPEG.Enabled = true;
                radioButton_DPQ1.Enabled = true;
                radioButton_DPQ2.Enabled = true;
                radioButton_DPQ3.Enabled = true;
                radioButton_DPQ4.Enabled = true;

                button_Reset.Enabled = true;
                trackBar_Brightness.Enabled = true;
                trackBar_ContrastRatio.Enabled = true;
                trackBar_Saturation.Enabled = true;
                textBox_Brightness.Enabled = true;
                textBox_Saturation.Enabled = true;
                textBox_ContrastRatio.Enabled = true;

                if (radioButton_Projection.Checked)
                    radioButton_Projection.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                else
                    radioButton_Projection.Image = global::EvlaZo.Properties.Resources.icon_radio;
                if (radioButton_JPEG.Checked)
                    radioButton_JPEG.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                else
                    radioButton_JPEG.Image = global::EvlaZo.Properties.Resources.icon_radio;

                if (radioButton_DPQ1.Checked)
                    radioButton_DPQ1.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                else
                    radioButton_DPQ1.Image = global::EvlaZo.Properties.Resources.icon_radio;
                if (radioButton_DPQ2.Checked)
                    radioButton_DPQ2.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                else
                    radioButton_DPQ2.Image = global::EvlaZo.Properties.Resources.icon_radio;
                if (radioButton_DPQ3.Checked)
                    radioButton_DPQ3.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                else
                    radioButton_DPQ3.Image = global::EvlaZo.Properties.Resources.icon_radio;
                if (radioButton_DPQ4.Checked)
                    radioButton_DPQ4.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
                else
                    radioButton_DPQ4.Image = global::EvlaZo.Properties.Resources.icon_radio;
            }
            else
            {

                try
                {
                    radioButton_Projection.Enabled = false;
                }
                catch (Exception e)
                {
                    Log.UserErr($"Exception {e}");
                    throw;
                }
                radioButton_JPEG.Enabled = false;
                radioButton_DPQ1.Enabled = false;
                radioButton_DPQ2.Enabled = false;
                radioButton_DPQ3.Enabled = false;
                radioButton_DPQ4.Enabled = false;

                button_Reset.Enabled = false;
                trackBar_Brightness.Enabled = false;
                trackBar_ContrastRatio.Enabled = false;
                trackBar_Saturation.Enabled = false;
                textBox_Brightness.Enabled = false;
                textBox_Saturation.Enabled = false;
                textBox_ContrastRatio.Enabled = false;

                // Disabled buttons use separate checked and unchecked icons, so a locked selection
                // still shows its state.
                if (radioButton_Projection.Checked)
                    radioButton_Projection.Image = global::EvlaZo.Properties.Resources.icon_radio_checked_dis;
                else
                    radioButton_Projection.Image = global::EvlaZo.Properties.Resources.icon_radio_uncheck_dis;
                if (radioButton_JPEG.Checked)
                    radioButton_JPEG.Image = global::EvlaZo.Properties.Resources.icon_radio_checked_dis;
                else
                    radioButton_JPEG.Image = global::EvlaZo.Properties.Resources.icon_radio_uncheck_dis;

                if (radioButton_DPQ1.Checked)
                    radioButton_DPQ1.Image = global::EvlaZo.Properties.Resources.icon_radio_checked_dis;
                else
                    radioButton_DPQ1.Image = global::EvlaZo.Properties.Resources.icon_radio_uncheck_dis;
                if (radioButton_DPQ2.Checked)
                    radioButton_DPQ2.Image = global::EvlaZo.Properties.Resources.icon_radio_checked_dis;
                else
                    radioButton_DPQ2.Image = global::EvlaZo.Properties.Resources.icon_radio_uncheck_dis;
                if (radioButton_DPQ3.Checked)
                    radioButton_DPQ3.Image = global::EvlaZo.Properties.Resources.icon_radio_checked_dis;
                else
                    radioButton_DPQ3.Image = global::EvlaZo.Properties.Resources.icon_radio_uncheck_dis;
                if (radioButton_DPQ4.Checked)
                    radioButton_DPQ4.Image = global::EvlaZo.Properties.Resources.icon_radio_checked_dis;
                else
                    radioButton_DPQ4.Image = global::EvlaZo.Properties.Resources.icon_radio_uncheck_dis;
            }

            // These buttons are open to every user and always get the normal icons.
            if (radioButton_AVC.Checked)
                radioButton_AVC.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_AVC.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_HWD.Checked)
                radioButton_HWD.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_HWD.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_SFD.Checked)
                radioButton_SFD.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_SFD.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_GDI.Checked)
                radioButton_GDI.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_GDI.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_DirectX.Checked)
                radioButton_DirectX.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_DirectX.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_HC.Checked)
                radioButton_HC.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_HC.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_SC.Checked)
                radioButton_SC.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_SC.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_GDI.Checked)
                radioButton_GDI.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_GDI.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_UHD.Checked)
                radioButton_UHD.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_UHD.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_HD.Checked)
                radioButton_HD.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_HD.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_Mid.Checked)
                radioButton_Mid.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_Mid.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_Low.Checked)
                radioButton_Low.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_Low.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_1080P.Checked)
                radioButton_1080P.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_1080P.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_720P.Checked)
                radioButton_720P.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_720P.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_640P.Checked)
                radioButton_640P.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_640P.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (radioButton_480P.Checked)
                radioButton_480P.Image = global::EvlaZo.Properties.Resources.icon_radio_check;
            else
                radioButton_480P.Image = global::EvlaZo.Properties.Resources.icon_radio;

            if (IsVip)
            {
                Brightness = Main.IniConfig.IniConfig.ReadIni("CLIENT_SETTINGS", "Brightness", Brightness, IniPath);          
                trackBar_Brightness.Value = Brightness;
                Saturation = Main.IniConfig.IniConfig.ReadIni("CLIENT_SETTINGS", "Saturation", Saturation, IniPath);             
                trackBar_Saturation.Value = Saturation;
                ContrastRatio = Main.IniConfig.IniConfig.ReadIni("CLIENT_SETTINGS", "ContrastRatio", ContrastRatio, IniPath);             
                trackBar_ContrastRatio.Value = ContrastRatio;

                DynamicPictureQuality = Main.IniConfig.IniConfig.ReadIni("MOBILE_SETTINGS", "DynamicPictureQuality", DynamicPictureQuality, IniPath);
                // Compared against literal values: a saved value other than 30, 45, 60 or 75
                // leaves the dynamic-quality buttons as they were.
                if (30 == DynamicPictureQuality)
                {
                    radioButton_DPQ1.Checked = true;
                }
                else if (45 == DynamicPictureQuality)
                {
                    radioButton_DPQ2.Checked = true;
                }
                else if (60 == DynamicPictureQuality)
                {
                    radioButton_DPQ3.Checked = true;
                }
                else if (75 == DynamicPictureQuality)
                {
                    radioButton_DPQ4.Checked = true;
                }
            }
            else
            {
                // When reached through UpdateVipState the IsVip field is already false, so any
                // track-bar handler raised by these changes skips the ini write and the saved VIP
                // values are kept.
                trackBar_Brightness.Value = 0;
                trackBar_Saturation.Value = 0;
                trackBar_ContrastRatio.Value = 0;
                radioButton_DPQ4.Checked = true;
            }

            if (null != ConnectApiPtr)
            {
                // The first argument is 1 for VIP and 0 otherwise. Non-VIP always sends zeros for
                // the three effects, whatever the fields hold.
                ConnectApiPtr.scr_screen_effect_setting(IsVip ? 1 : 0, IsVip ? Brightness : 0, IsVip ? Saturation : 0, IsVip ? ContrastRatio : 0, 0);
                ConnectApiPtr.scr_screen_setting(DecodingMode, RenderMode, FPS, IsVip ? 0 : 1, Timestamp);
            }
        }

        /// <summary>
        /// Disables the screen-mode, quality, resolution and capture radio buttons and starts
        /// timer_RadioButtonDis. The next tick calls RadioButtonEnable, which stops the timer
        /// again, so each lock lasts about one timer interval.
        /// </summary>
        private void RadioButtonDisEnable()
        {
            radioButton_Projection.Enabled = false;
            radioButton_Native.Enabled = false;

            radioButton_JPEG.Enabled = false;
            radioButton_DPQ1.Enabled = false;
            radioButton_DPQ2.Enabled = false;
            radioButton_DPQ3.Enabled = false;
            radioButton_DPQ4.Enabled = false;

            radioButton_1080P.Enabled = false;
            radioButton_720P.Enabled = false;
            radioButton_640P.Enabled = false;
            radioButton_480P.Enabled = false;

            radioButton_AVC.Enabled = false;
            radioButton_SC.Enabled = false;

            radioButton_UHD.Enabled = false;
            radioButton_HD.Enabled = false;
            radioButton_Mid.Enabled = false;
            radioButton_Low.Enabled = false;

            radioButton_AVC.Enabled = false;
            radioButton_HC.Enabled = false;

            timer_RadioButtonDis.Start();
        }

        /// <summary>
        /// VIP-only buttons are re-enabled only for VIP users, so ending the lock never unlocks
        /// them for others; radioButton_Native is re-enabled for everyone.
        /// SetQuickScreenStatus(ConnectMode) runs before the timer stops.
        /// </summary>
        private void RadioButtonEnable()
        {
            if (IsVip)
            {
                radioButton_Projection.Enabled = true;
                
                radioButton_JPEG.Enabled = true;
                radioButton_DPQ1.Enabled = true;
                radioButton_DPQ2.Enabled = true;
                radioButton_DPQ3.Enabled = true;
                radioButton_DPQ4.Enabled = true;
            }
            radioButton_Native.Enabled = true;


            radioButton_1080P.Enabled = true;
            radioButton_720P.Enabled = true;
            radioButton_640P.Enabled = true;
            radioButton_480P.Enabled = true;

            radioButton_1080P.Enabled = true;

           
            radioButton_AVC.Enabled = true;
            radioButton_SC.Enabled = true;

            radioButton_UHD.Enabled = true;
            radioButton_HD.Enabled = true;
            radioButton_Mid.Enabled = true;
            radioButton_Low.Enabled = true;

            radioButton_HC.Enabled = true;

            SetQuickScreenStatus(ConnectMode);

            timer_RadioButtonDis.Stop();
        }



        /// <summary>
        /// One tick ends the lock set up by RadioButtonDisEnable.
        /// </summary>
        private void timer_RadioButtonDis_Tick(object sender, EventArgs e)
        {
            RadioButtonEnable();
        }

        /// <summary>
        /// Setting Parent to null takes the two tab pages out of the tab control, so they are not
        /// shown.
        /// </summary>
        private void Form_Setting_Load(object sender, EventArgs e)
        {
            tabPage8.Parent = null;
            tabPage9.Parent = null;
            label_Version_Layout();
            InitLabelShow();

            TrackBar t = new TrackBar();
            t.Show();
        }

        /// <summary>
        /// Refreshes the selected tab, reloading the feedback page when that tab is selected, then
        /// shows the form modally and on top. ShowDialog blocks until the window closes.
        /// Exceptions, such as the one ShowDialog throws when the form is already visible, are
        /// logged rather than passed to the caller.
        /// </summary>
        public void showForm()
        {
            if (tabControl_SettingList.SelectedTab.Name.Equals("tabPage_inputSet"))
            {
                tabPage_inputSet.Refresh();
            }
            else if (tabControl_SettingList.SelectedTab.Name.Equals("tabPage_powerSaving"))
            {
                tabPage_powerSaving.Refresh();
            }
            else if (tabControl_SettingList.SelectedTab.Name.Equals("tabPage2"))
            {
                tabPage2.Refresh();
            }
            else if(tabControl_SettingList.SelectedTab.Name.Equals("tabPage_freedback"))
            {
                LoadFeedbackPage();
            }
            TopMost = true;
            try
            {
                ShowDialog();
            }
            catch(Exception e)
            {
                Log.UserNotice("Catch excepion when show setting window: " + e.ToString());
            }
        }

        public void SetTabControlSelected(int num)
        {
            tabControl_SettingList.SelectedIndex = num;
        }
        /// <summary>
        /// Message 0 sets VIP from par (1 means VIP, any other value non-VIP), 1 reloads everything
        /// from the ini file, 2 forces native mode for non-VIP, and 3 calls checkIsSelected.
        /// Message 4 and any unknown code do nothing, and par is used only by message 0.
        /// </summary>
        public void UpdateSettingState(int message, int par)
        {
            switch (message)
            {
                case 0:
                    UpdateVipState(par == 1);
                    break;
                case 1:
                    GetConfigParam();
                    break;
                case 2:
                    NotVipSetting();
                    break;
                case 3:
                    checkIsSelected();
                    break;
                case 4:
                    break;
       
            }

        }
    }
}
