using System.Drawing;
using System.Windows.Forms;
using EvlaZo.Common;
using EvlaZo.Main;
using EvlaZo.PublicComponents;
using EvlaZo.Properties;

namespace EvlaZo
{
    public partial class Form_Setting
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Title bar, the owner-drawn tab list on the left and the help bar. The page order is fixed:
        /// tabPage_ShowSetting stays at index 3 (SetTabControlSelected(3)) and tabPage8/9 come last,
        /// because Load detaches them. Radio Tags are the values the handlers read. Events are wired
        /// at the end, once every control exists, so the default choices below run no handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer_RadioButtonDis = new System.Windows.Forms.Timer(this.components);
            this.timer_RadioButtonDis.Interval = 1000;
            this.SuspendLayout();
            // 
            // Form_Setting
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(780, 540);
            this.Font = new Font("微软雅黑", 9F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Form_Setting";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Form_Setting";
            // 
            // title bar and help bar
            // 
            panel1 = put(this, new Panel(), nameof(panel1), 0, 0, 780, 40, null);
            panel1.BackColor = Color.FromArgb(109, 145, 248);
            label1 = newLabel(panel1, nameof(label1), 15, 10, 300, PropertiesValue.getMessage("tg.setting.dialog.title"));
            label1.ForeColor = Color.White;
            label1.Font = new Font("微软雅黑", 11F, FontStyle.Bold);
            pictureBox_Close = put(panel1, new PictureBox(), nameof(pictureBox_Close), 748, 10, 21, 20, null);
            pictureBox_Close.Image = Resources.icon_close_window;
            pictureBox_Close.Cursor = Cursors.Hand;
            panel3 = put(this, new Panel(), nameof(panel3), 0, 510, 780, 30, null);
            panel3.BackColor = Color.FromArgb(240, 243, 245);
            pictureBox2 = put(panel3, new PictureBox(), nameof(pictureBox2), 15, 5, 20, 20, null);
            pictureBox2.Image = Resources.icon_help_key_mapping;
            pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            HelpLabel = newLabel(panel3, nameof(HelpLabel), 40, 5, 200, null);
            HelpLabel.ForeColor = Color.FromArgb(109, 145, 248);
            HelpLabel.Cursor = Cursors.Hand;
            // 
            // tabControl_SettingList
            // 
            tabControl_SettingList = put(this, new TabControl(), nameof(tabControl_SettingList), 0, 40, 780, 470, null);
            tabControl_SettingList.Alignment = TabAlignment.Left;
            tabControl_SettingList.Multiline = true;
            tabControl_SettingList.SizeMode = TabSizeMode.Fixed;
            tabControl_SettingList.ItemSize = new Size(40, 130);
            tabPage1 = newPage(nameof(tabPage1));
            tabPage2 = newPage(nameof(tabPage2));
            tabPage_inputSet = newPage(nameof(tabPage_inputSet));
            tabPage_ShowSetting = newPage(nameof(tabPage_ShowSetting));
            tabPage_powerSaving = newPage(nameof(tabPage_powerSaving));
            tabPage_LangeSet = newPage(nameof(tabPage_LangeSet));
            tabPage_NetSet = newPage(nameof(tabPage_NetSet));
            tabPage10 = newPage(nameof(tabPage10));
            tabPage_freedback = newPage(nameof(tabPage_freedback));
            tabPage8 = newPage(nameof(tabPage8));
            tabPage9 = newPage(nameof(tabPage9));
            // 
            // tabPage1: device name, casting, encoding, dynamic quality, capture, quality, resolution
            // 
            label2 = newLabel(tabPage1, nameof(label2), 20, 15, 110, PropertiesValue.getMessage("tg.setting.dialog.device.name"));
            comboBox_DeviceName = put(tabPage1, new ComboBox(), nameof(comboBox_DeviceName), 135, 14, 220, 24, null);
            label4 = newLine(tabPage1, nameof(label4), 20, 48, 600);
            panel2 = newPanel(tabPage1, nameof(panel2), 20, 58, 600, 30);
            label3 = newLabel(panel2, nameof(label3), 0, 5, 110, PropertiesValue.getMessage("tg.setting.diagnosisi.dialog.video.card.screen.mode.lable"));
            radioButton_Native = newRadio(panel2, nameof(radioButton_Native), 115, 3, 130, PropertiesValue.getMessage("tg.setting.device.setting.cast.native"), "1", true);
            radioButton_Projection = newRadio(panel2, nameof(radioButton_Projection), 255, 3, 130, PropertiesValue.getMessage("tg.setting.device.setting.cast.projection"), "2", false);
            panel_EnScrDpq = newPanel(tabPage1, nameof(panel_EnScrDpq), 20, 93, 600, 100);
            label6 = newLabel(panel_EnScrDpq, nameof(label6), 0, 5, 110, PropertiesValue.getMessage("tg.device.device.diagnosis.btn.code"));
            radioButton_AVC = newRadio(panel_EnScrDpq, nameof(radioButton_AVC), 115, 3, 130, PropertiesValue.getMessage("tg.setting.device.setting.code.two"), "1", true);
            radioButton_JPEG = newRadio(panel_EnScrDpq, nameof(radioButton_JPEG), 255, 3, 90, PropertiesValue.getMessage("tg.setting.device.setting.code.four"), "2", false);
            label_VIP_JPEG = newLabel(panel_EnScrDpq, nameof(label_VIP_JPEG), 345, 5, 40, "VIP");
            label_VIP_JPEG.ForeColor = Color.FromArgb(255, 153, 0);
            panel_DPQ = newPanel(panel_EnScrDpq, nameof(panel_DPQ), 0, 35, 600, 30);
            label9 = newLabel(panel_DPQ, nameof(label9), 0, 5, 110, PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.pro"));
            radioButton_DPQ1 = newRadio(panel_DPQ, nameof(radioButton_DPQ1), 115, 3, 95, PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.one"), "1", false);
            radioButton_DPQ2 = newRadio(panel_DPQ, nameof(radioButton_DPQ2), 215, 3, 95, PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.two"), "2", true);
            radioButton_DPQ3 = newRadio(panel_DPQ, nameof(radioButton_DPQ3), 315, 3, 95, PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.three"), "3", false);
            radioButton_DPQ4 = newRadio(panel_DPQ, nameof(radioButton_DPQ4), 415, 3, 95, PropertiesValue.getMessage("tg.setting.device.setting.screen.qulity.four"), "4", false);
            panel_ScreenCaptureMode = newPanel(panel_EnScrDpq, nameof(panel_ScreenCaptureMode), 0, 70, 600, 30);
            label_ScreenCaptureMode = newLabel(panel_ScreenCaptureMode, nameof(label_ScreenCaptureMode), 0, 5, 110, PropertiesValue.getMessage("tg.setting.device.setting.screenshot.title"));
            radioButton_HC = newRadio(panel_ScreenCaptureMode, nameof(radioButton_HC), 115, 3, 130, PropertiesValue.getMessage("tg.setting.device.setting.screenshot.one"), "1", true);
            radioButton_SC = newRadio(panel_ScreenCaptureMode, nameof(radioButton_SC), 255, 3, 130, PropertiesValue.getMessage("tg.setting.device.setting.screenshot.two"), "2", false);
            panel_PictureQuality = newPanel(tabPage1, nameof(panel_PictureQuality), 20, 198, 600, 30);
            label7 = newLabel(panel_PictureQuality, nameof(label7), 0, 5, 110, PropertiesValue.getMessage("tg.device.device.diagnosis.btn.qulity"));
            radioButton_UHD = newRadio(panel_PictureQuality, nameof(radioButton_UHD), 115, 3, 95, PropertiesValue.getMessage("tg.imagequliyicon.change.super"), "1", false);
            radioButton_HD = newRadio(panel_PictureQuality, nameof(radioButton_HD), 215, 3, 95, PropertiesValue.getMessage("tg.imagequliyicon.change.hd"), "2", true);
            radioButton_Mid = newRadio(panel_PictureQuality, nameof(radioButton_Mid), 315, 3, 95, PropertiesValue.getMessage("tg.imagequliyicon.change.nomol"), "3", false);
            radioButton_Low = newRadio(panel_PictureQuality, nameof(radioButton_Low), 415, 3, 95, PropertiesValue.getMessage("tg.imagequliyicon.change.fueny"), "4", false);
            panel_Resolution = newPanel(tabPage1, nameof(panel_Resolution), 20, 233, 600, 30);
            label8 = newLabel(panel_Resolution, nameof(label8), 0, 5, 110, PropertiesValue.getMessage("tg.device.device.diagnosis.btn.screen"));
            radioButton_1080P = newRadio(panel_Resolution, nameof(radioButton_1080P), 115, 3, 95, "1080P", "1", false);
            radioButton_720P = newRadio(panel_Resolution, nameof(radioButton_720P), 215, 3, 95, "720P", "2", true);
            radioButton_640P = newRadio(panel_Resolution, nameof(radioButton_640P), 315, 3, 95, "640P", "3", false);
            radioButton_480P = newRadio(panel_Resolution, nameof(radioButton_480P), 415, 3, 95, "480P", "4", false);
            label5 = newLine(tabPage1, nameof(label5), 20, 273, 600);
            label11 = newHidden(tabPage1, nameof(label11));
            label12 = newHidden(tabPage1, nameof(label12));
            // 
            // tabPage2: decoding, rendering, ADB, picture effects (-100..100)
            // 
            panel8 = newPanel(tabPage2, nameof(panel8), 20, 15, 600, 30);
            label13 = newLabel(panel8, nameof(label13), 0, 5, 110, PropertiesValue.getMessage("tg.device.device.diagnosis.btn.decode"));
            radioButton_HWD = newRadio(panel8, nameof(radioButton_HWD), 115, 3, 130, PropertiesValue.getMessage("tg.mainframe.graphics.mode.decode.hardware"), "1", true);
            radioButton_SFD = newRadio(panel8, nameof(radioButton_SFD), 255, 3, 130, PropertiesValue.getMessage("tg.mainframe.graphics.mode.decode.software"), "2", false);
            panel9 = newPanel(tabPage2, nameof(panel9), 20, 50, 600, 30);
            label14 = newLabel(panel9, nameof(label14), 0, 5, 110, PropertiesValue.getMessage("tg.device.device.diagnosis.btn.render"));
            radioButton_DirectX = newRadio(panel9, nameof(radioButton_DirectX), 115, 3, 130, PropertiesValue.getMessage("tg.mainframe.graphics.mode.render.directx"), "1", true);
            radioButton_GDI = newRadio(panel9, nameof(radioButton_GDI), 255, 3, 130, PropertiesValue.getMessage("tg.mainframe.graphics.mode.render.gdi"), "2", false);
            label27 = newLabel(tabPage2, nameof(label27), 20, 90, 110, "ADB：");
            radioButton_ADB2 = newRadio(tabPage2, nameof(radioButton_ADB2), 135, 88, 95, "ADB2", "1", true);
            radioButton_ADB1 = newRadio(tabPage2, nameof(radioButton_ADB1), 235, 88, 95, "ADB1", "2", false);
            radioButton_ADB_Auto = newRadio(tabPage2, nameof(radioButton_ADB_Auto), 335, 88, 95, "Auto", "3", false);
            label16 = newLine(tabPage2, nameof(label16), 20, 125, 600);
            panel_Effect = newPanel(tabPage2, nameof(panel_Effect), 20, 135, 600, 150);
            label15 = newLabel(panel_Effect, nameof(label15), 0, 5, 200, PropertiesValue.getMessage("tg.setting.dialog.effect"));
            label24 = newLabel(panel_Effect, nameof(label24), 0, 40, 80, PropertiesValue.getMessage("tg.setting.dialog.effect.brightness"));
            trackBar_Brightness = newTrackBar(panel_Effect, nameof(trackBar_Brightness), 40, "1");
            textBox_Brightness = newEffectBox(panel_Effect, nameof(textBox_Brightness), 40, "1");
            label25 = newLabel(panel_Effect, nameof(label25), 0, 75, 80, PropertiesValue.getMessage("tg.setting.dialog.effect.saturation"));
            trackBar_Saturation = newTrackBar(panel_Effect, nameof(trackBar_Saturation), 75, "2");
            textBox_Saturation = newEffectBox(panel_Effect, nameof(textBox_Saturation), 75, "2");
            label26 = newLabel(panel_Effect, nameof(label26), 0, 110, 80, PropertiesValue.getMessage("tg.setting.dialog.effect.contrast"));
            trackBar_ContrastRatio = newTrackBar(panel_Effect, nameof(trackBar_ContrastRatio), 110, "3");
            textBox_ContrastRatio = newEffectBox(panel_Effect, nameof(textBox_ContrastRatio), 110, "3");
            button_Reset = put(panel_Effect, new Button(), nameof(button_Reset), 470, 106, 120, 28, PropertiesValue.getMessage("tg.setting.dialog.reset"));
            label18 = newHidden(tabPage2, nameof(label18));
            label19 = newHidden(tabPage2, nameof(label19));
            label21 = newHidden(tabPage2, nameof(label21));
            label22 = newHidden(tabPage2, nameof(label22));
            // 
            // tabPage_inputSet: SettingForShortcut fills it. Only the mouse-lock shortcut has a
            // reader; the other shortcut rows stay hidden until a key path uses them.
            // 
            mainPanel = newPanel(tabPage_inputSet, nameof(mainPanel), 0, 0, 640, 462);
            mainPanel.Dock = DockStyle.Fill;
            mainPanel.AutoScroll = true;
            hotkeyLabel = newLabel(mainPanel, nameof(hotkeyLabel), 20, 15, 300, null);
            hotkeyLabel.Font = new Font("微软雅黑", 10F, FontStyle.Bold);
            keyboardLabel = newLine(mainPanel, nameof(keyboardLabel), 20, 45, 600);
            lockKeyPanel = newPanel(mainPanel, nameof(lockKeyPanel), 20, 55, 600, 60);
            lockMouseLabel = newLabel(lockKeyPanel, nameof(lockMouseLabel), 0, 5, 220, null);
            lockMouseTextBox1 = newKeyBox(lockKeyPanel, nameof(lockMouseTextBox1), 225, 60);
            label33 = newLabel(lockKeyPanel, nameof(label33), 287, 5, 16, "+");
            lockMouseTextBox2 = newKeyBox(lockKeyPanel, nameof(lockMouseTextBox2), 305, 60);
            label54 = newLabel(lockKeyPanel, nameof(label54), 367, 5, 16, "+");
            lockMouseTextBox3 = newKeyBox(lockKeyPanel, nameof(lockMouseTextBox3), 385, 80);
            lockMouseTip = newLabel(lockKeyPanel, nameof(lockMouseTip), 0, 35, 600, null);
            lockMouseTip.ForeColor = Color.Gray;
            resetHotkeyBtn = put(mainPanel, new Button(), nameof(resetHotkeyBtn), 20, 125, 120, 28, null);
            recoveryKeyPanel = newHiddenRow(mainPanel, nameof(recoveryKeyPanel), 165);
            recoveryKeyLabel = newLabel(recoveryKeyPanel, nameof(recoveryKeyLabel), 0, 5, 220, null);
            recoveryKeyCtrl = newLabel(recoveryKeyPanel, nameof(recoveryKeyCtrl), 225, 5, 60, "Ctrl");
            label58 = newLabel(recoveryKeyPanel, nameof(label58), 287, 5, 16, "+");
            recoveryKeyTextBox = newKeyBox(recoveryKeyPanel, nameof(recoveryKeyTextBox), 305, 80);
            recoveryKeyTip = newLabel(recoveryKeyPanel, nameof(recoveryKeyTip), 0, 35, 600, null);
            sigmaKeyPanel = newHiddenRow(mainPanel, nameof(sigmaKeyPanel), 230);
            sigmaKeyLabel = newLabel(sigmaKeyPanel, nameof(sigmaKeyLabel), 0, 5, 220, null);
            sigmaKeyTextBox = newKeyBox(sigmaKeyPanel, nameof(sigmaKeyTextBox), 225, 80);
            useSigmaInputMethod = put(sigmaKeyPanel, new UCCheckBox(), nameof(useSigmaInputMethod), 320, 4, 270, 24, null);
            sigmaKeyTip = newLabel(sigmaKeyPanel, nameof(sigmaKeyTip), 0, 35, 600, null);
            screenStopKeyPanel = newHiddenRow(mainPanel, nameof(screenStopKeyPanel), 295);
            screenStopKeyLabel = newLabel(screenStopKeyPanel, nameof(screenStopKeyLabel), 0, 5, 220, null);
            screenStopKeyTextBox = newKeyBox(screenStopKeyPanel, nameof(screenStopKeyTextBox), 225, 80);
            screenStopKeyTip = newLabel(screenStopKeyPanel, nameof(screenStopKeyTip), 0, 35, 600, null);
            screenShotKeyPanel = newHiddenRow(mainPanel, nameof(screenShotKeyPanel), 360);
            screenShotKeyLabel = newLabel(screenShotKeyPanel, nameof(screenShotKeyLabel), 0, 5, 220, null);
            screenShotKeyTextBox = newKeyBox(screenShotKeyPanel, nameof(screenShotKeyTextBox), 225, 80);
            screenShotKeyTip = newLabel(screenShotKeyPanel, nameof(screenShotKeyTip), 0, 35, 600, null);
            screenRecordKeyPanel = newHiddenRow(mainPanel, nameof(screenRecordKeyPanel), 425);
            screenRecordKeyLabel = newLabel(screenRecordKeyPanel, nameof(screenRecordKeyLabel), 0, 5, 220, null);
            screenRecordKeyTextBox = newKeyBox(screenRecordKeyPanel, nameof(screenRecordKeyTextBox), 225, 80);
            screenRecordKeyTip = newLabel(screenRecordKeyPanel, nameof(screenRecordKeyTip), 0, 35, 600, null);
            fullScreenKeyPanel = newHiddenRow(mainPanel, nameof(fullScreenKeyPanel), 490);
            fullScreenKeyLabel = newLabel(fullScreenKeyPanel, nameof(fullScreenKeyLabel), 0, 5, 220, null);
            fullScreenKeyTextBox = newKeyBox(fullScreenKeyPanel, nameof(fullScreenKeyTextBox), 225, 80);
            fullScreenKeyTip = newLabel(fullScreenKeyPanel, nameof(fullScreenKeyTip), 0, 35, 600, null);
            exitFullScreenKeyPanel = newHiddenRow(mainPanel, nameof(exitFullScreenKeyPanel), 555);
            exitFullScreenKeyLabel = newLabel(exitFullScreenKeyPanel, nameof(exitFullScreenKeyLabel), 0, 5, 220, null);
            exitFullScreenKeyValue = newLabel(exitFullScreenKeyPanel, nameof(exitFullScreenKeyValue), 225, 5, 200, null);
            upSlideKeyPanel = newHiddenRow(mainPanel, nameof(upSlideKeyPanel), 620);
            upSlideKeyLabel = newLabel(upSlideKeyPanel, nameof(upSlideKeyLabel), 0, 5, 220, null);
            upSlideKeyValue = newLabel(upSlideKeyPanel, nameof(upSlideKeyValue), 225, 5, 200, null);
            downSlideKeyPanel = newHiddenRow(mainPanel, nameof(downSlideKeyPanel), 685);
            downSlideKeyLabel = newLabel(downSlideKeyPanel, nameof(downSlideKeyLabel), 0, 5, 220, null);
            downSlideKeyValue = newLabel(downSlideKeyPanel, nameof(downSlideKeyValue), 225, 5, 200, null);
            leftSlideKeyPanel = newHiddenRow(mainPanel, nameof(leftSlideKeyPanel), 750);
            leftSlideKeyLabel = newLabel(leftSlideKeyPanel, nameof(leftSlideKeyLabel), 0, 5, 220, null);
            leftSlideKeyValue = newLabel(leftSlideKeyPanel, nameof(leftSlideKeyValue), 225, 5, 200, null);
            rightSlideKeyPanel = newHiddenRow(mainPanel, nameof(rightSlideKeyPanel), 815);
            rightSlideKeyLabel = newLabel(rightSlideKeyPanel, nameof(rightSlideKeyLabel), 0, 5, 220, null);
            rightSlideKeyValue = newLabel(rightSlideKeyPanel, nameof(rightSlideKeyValue), 225, 5, 200, null);
            bossPanel = newHiddenRow(mainPanel, nameof(bossPanel), 880);
            bossKeyLabel = newLabel(bossPanel, nameof(bossKeyLabel), 0, 5, 220, null);
            bossTextBox1 = newKeyBox(bossPanel, nameof(bossTextBox1), 225, 60);
            label10 = newLabel(bossPanel, nameof(label10), 287, 5, 16, "+");
            bossTextBox2 = newKeyBox(bossPanel, nameof(bossTextBox2), 305, 60);
            label17 = newLabel(bossPanel, nameof(label17), 367, 5, 16, "+");
            bossTextBox3 = newKeyBox(bossPanel, nameof(bossTextBox3), 385, 80);
            bossTip = newLabel(bossPanel, nameof(bossTip), 0, 35, 600, null);
            label20 = newHidden(mainPanel, nameof(label20));
            label23 = newHidden(mainPanel, nameof(label23));
            label31 = newHidden(mainPanel, nameof(label31));
            // 
            // tabPage_ShowSetting: show the PC mouse on the phone, calibration (Tags "Normol"/"Shaped")
            // 
            c_ShowMouseOnScreen_Title_Label = newLabel(tabPage_ShowSetting, nameof(c_ShowMouseOnScreen_Title_Label), 20, 15, 300, null);
            label36 = newLine(tabPage_ShowSetting, nameof(label36), 20, 45, 600);
            c_ShowMouseOnScreen = put(tabPage_ShowSetting, new UCCheckBox(), nameof(c_ShowMouseOnScreen), 20, 55, 400, 24, null);
            c_ShowMouseOnScreen_Tip_Label1 = newLabel(tabPage_ShowSetting, nameof(c_ShowMouseOnScreen_Tip_Label1), 40, 82, 580, null);
            c_ShowMouseOnScreen_Tip_Label2 = newLabel(tabPage_ShowSetting, nameof(c_ShowMouseOnScreen_Tip_Label2), 40, 104, 580, null);
            c_ShowMouseSetPanel = newPanel(tabPage_ShowSetting, nameof(c_ShowMouseSetPanel), 20, 135, 600, 90);
            c_ShowMouseOnScreen_Label2 = newLabel(c_ShowMouseSetPanel, nameof(c_ShowMouseOnScreen_Label2), 0, 5, 110, null);
            c_ShowMouseNormol = newRadio(c_ShowMouseSetPanel, nameof(c_ShowMouseNormol), 115, 3, 130, null, "Normol", false);
            c_ShowMouseShaped = newRadio(c_ShowMouseSetPanel, nameof(c_ShowMouseShaped), 255, 3, 130, null, "Shaped", false);
            c_ShowMouseOnScreen_Tip_Label3 = newLabel(c_ShowMouseSetPanel, nameof(c_ShowMouseOnScreen_Tip_Label3), 0, 35, 600, null);
            c_ShowMouseOnScreen_Tip_Label4 = newLabel(c_ShowMouseSetPanel, nameof(c_ShowMouseOnScreen_Tip_Label4), 0, 57, 600, null);
            // 
            // tabPage_powerSaving: SettingForPowerSaving fills it
            // 
            PowerSetLabel = newLabel(tabPage_powerSaving, nameof(PowerSetLabel), 20, 15, 300, null);
            MobileSleeepCheckbox = put(tabPage_powerSaving, new UCCheckBox(), nameof(MobileSleeepCheckbox), 20, 55, 400, 24, null);
            MobileSleeepDesc = newLabel(tabPage_powerSaving, nameof(MobileSleeepDesc), 40, 82, 580, null);
            MobileSleeepDesc.Height = 40;
            AutoSetScreenCheckbox = put(tabPage_powerSaving, new UCCheckBox(), nameof(AutoSetScreenCheckbox), 20, 130, 400, 24, null);
            AutoSetScreenDesc = newLabel(tabPage_powerSaving, nameof(AutoSetScreenDesc), 40, 157, 580, null);
            AutoSetScreenDesc.Height = 40;
            // 
            // tabPage_LangeSet
            // 
            langeSet_Lable = newLabel(tabPage_LangeSet, nameof(langeSet_Lable), 20, 15, 300, null);
            Lange_Line_Label = newLine(tabPage_LangeSet, nameof(Lange_Line_Label), 20, 45, 600);
            Lange_ComboBox = put(tabPage_LangeSet, new ComboBox(), nameof(Lange_ComboBox), 20, 60, 200, 24, null);
            Lange_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Lange_Tip_Label = newLabel(tabPage_LangeSet, nameof(Lange_Tip_Label), 20, 95, 600, null);
            Lange_Tip_Label.ForeColor = Color.Gray;
            // 
            // tabPage_NetSet: the IE proxy (tips shown on bad input)
            // 
            Net_Set_Lable = newLabel(tabPage_NetSet, nameof(Net_Set_Lable), 20, 15, 300, null);
            label60 = newLine(tabPage_NetSet, nameof(label60), 20, 45, 600);
            Net_UCCheckBox = put(tabPage_NetSet, new UCCheckBox(), nameof(Net_UCCheckBox), 20, 55, 300, 24, null);
            Net_Adress_Lable = newLabel(tabPage_NetSet, nameof(Net_Adress_Lable), 20, 95, 60, null);
            Net_Adress_TextBoxXP = put(tabPage_NetSet, new TextBoxXP(), nameof(Net_Adress_TextBoxXP), 85, 93, 160, 24, null);
            Net_Adress_Tip_Label = newLabel(tabPage_NetSet, nameof(Net_Adress_Tip_Label), 255, 95, 350, null);
            Net_Adress_Tip_Label.ForeColor = Color.Red;
            Net_Adress_Tip_Label.Visible = false;
            Net_Prot_Lable = newLabel(tabPage_NetSet, nameof(Net_Prot_Lable), 20, 130, 60, null);
            Net_Port_TextBoxXP = put(tabPage_NetSet, new TextBoxXP(), nameof(Net_Port_TextBoxXP), 85, 128, 80, 24, null);
            Net_Port_Tip_Label = newLabel(tabPage_NetSet, nameof(Net_Port_Tip_Label), 255, 130, 350, null);
            Net_Port_Tip_Label.ForeColor = Color.Red;
            Net_Port_Tip_Label.Visible = false;
            Net_Save_Button = put(tabPage_NetSet, new Button(), nameof(Net_Save_Button), 85, 165, 90, 28, null);
            Net_Save_Tip_Label = newLabel(tabPage_NetSet, nameof(Net_Save_Tip_Label), 20, 205, 600, null);
            Net_Save_Tip_Label.ForeColor = Color.Gray;
            // 
            // tabPage10: about
            // 
            pictureBox1 = put(tabPage10, new PictureBox(), nameof(pictureBox1), 20, 15, 48, 48, null);
            pictureBox1.Image = Resources.logo_tg;
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            label_about = newLabel(tabPage10, nameof(label_about), 80, 28, 400, null);
            label_about.Font = new Font("微软雅黑", 11F, FontStyle.Bold);
            label29 = newLine(tabPage10, nameof(label29), 20, 75, 600);
            label_version_t = newLabel(tabPage10, nameof(label_version_t), 20, 85, 60, null);
            label_Version = newLabel(tabPage10, nameof(label_Version), 80, 85, 300, null);
            label_official_website = newLabel(tabPage10, nameof(label_official_website), 20, 110, 150, null);
            linkLabel_EvlazoURL = put(tabPage10, new LinkLabel(), nameof(linkLabel_EvlazoURL), 110, 110, 300, 20, null);
            label34 = newLabel(tabPage10, nameof(label34), 20, 140, 600, null);
            label34.Height = 40;
            label41 = newLabel(tabPage10, nameof(label41), 20, 185, 600, null);
            label45 = newLabel(tabPage10, nameof(label45), 20, 207, 600, null);
            label44 = newLabel(tabPage10, nameof(label44), 20, 229, 600, null);
            label43 = newLabel(tabPage10, nameof(label43), 20, 251, 600, null);
            label42 = newLabel(tabPage10, nameof(label42), 20, 273, 600, null);
            label30 = newLine(tabPage10, nameof(label30), 20, 305, 600);
            label46 = newLabel(tabPage10, nameof(label46), 20, 315, 600, null);
            label47 = newLabel(tabPage10, nameof(label47), 20, 340, 600, null);
            label35 = newHidden(tabPage10, nameof(label35));
            label37 = newHidden(tabPage10, nameof(label37));
            label38 = newHidden(tabPage10, nameof(label38));
            label39 = newHidden(tabPage10, nameof(label39));
            label40 = newHidden(tabPage10, nameof(label40));
            label48 = newHidden(tabPage10, nameof(label48));
            label49 = newHidden(tabPage10, nameof(label49));
            label51 = newHidden(tabPage10, nameof(label51));
            label52 = newHidden(tabPage10, nameof(label52));
            // 
            // tabPage_freedback: the feedback browser is added at run time
            // 
            panel_feedback = newPanel(tabPage_freedback, nameof(panel_feedback), 0, 0, 640, 462);
            panel_feedback.Dock = DockStyle.Fill;
            // 
            // tabPage8, tabPage9 (detached on Load)
            // 
            checkBox1 = put(tabPage8, new CheckBox(), nameof(checkBox1), 20, 15, 200, 24, null);
            label28 = newHidden(tabPage9, nameof(label28));
            // 
            // events
            // 
            this.Load += new System.EventHandler(this.Form_Setting_Load);
            panel1.MouseDown += new MouseEventHandler(this.Move_Window);
            label1.MouseDown += new MouseEventHandler(this.Move_Window);
            pictureBox_Close.Click += new System.EventHandler(this.pictureBox_Close_Click);
            pictureBox_Close.MouseEnter += new System.EventHandler(this.pictureBox_Close_MouseEnter);
            pictureBox_Close.MouseLeave += new System.EventHandler(this.pictureBox_Close_MouseLeave);
            HelpLabel.Click += new System.EventHandler(this.HelpLabel_Click);
            tabControl_SettingList.Selected += new TabControlEventHandler(this.tabControl_SettingList_Selected);
            foreach (RadioButton radio in new RadioButton[] { radioButton_Native, radioButton_Projection })
            {
                radio.Click += new System.EventHandler(this.radioButton_ScreenCasting_Click);
                radio.CheckedChanged += new System.EventHandler(this.radioButton_ScreenCasting_CheckedChanged);
            }
            foreach (RadioButton radio in new RadioButton[] { radioButton_AVC, radioButton_JPEG })
            {
                radio.Click += new System.EventHandler(this.radioButton_AVC_JPEG_Click);
                radio.CheckedChanged += new System.EventHandler(this.radioButton_AVC_JPEG_CheckedChanged);
            }
            foreach (RadioButton radio in new RadioButton[] { radioButton_HC, radioButton_SC })
            {
                radio.Click += new System.EventHandler(this.radioButton_ScreenCaptureMode_Click);
                radio.CheckedChanged += new System.EventHandler(this.radioButton_ScreenCaptureMode_CheckedChanged);
            }
            foreach (RadioButton radio in new RadioButton[] { radioButton_UHD, radioButton_HD, radioButton_Mid, radioButton_Low })
            {
                radio.CheckedChanged += new System.EventHandler(this.radioButton_PictureQuality_CheckedChanged);
            }
            foreach (RadioButton radio in new RadioButton[] { radioButton_1080P, radioButton_720P, radioButton_640P, radioButton_480P })
            {
                radio.CheckedChanged += new System.EventHandler(this.radioButton_SetResolution_CheckedChanged);
            }
            foreach (RadioButton radio in new RadioButton[] { radioButton_DPQ1, radioButton_DPQ2, radioButton_DPQ3, radioButton_DPQ4 })
            {
                radio.CheckedChanged += new System.EventHandler(this.radioButton_DPQ_CheckedChanged);
            }
            foreach (RadioButton radio in new RadioButton[] { radioButton_DirectX, radioButton_GDI })
            {
                radio.CheckedChanged += new System.EventHandler(this.radioButton_RenderMode_CheckedChanged);
            }
            foreach (RadioButton radio in new RadioButton[] { radioButton_HWD, radioButton_SFD })
            {
                radio.CheckedChanged += new System.EventHandler(this.radioButton_DecodingMode_CheckedChanged);
            }
            foreach (RadioButton radio in new RadioButton[] { radioButton_ADB2, radioButton_ADB1, radioButton_ADB_Auto })
            {
                radio.CheckedChanged += new System.EventHandler(this.radioButton_ADB_CheckedChanged);
            }
            foreach (RadioButton radio in new RadioButton[] { c_ShowMouseNormol, c_ShowMouseShaped })
            {
                radio.CheckedChanged += new System.EventHandler(this.c_ShowMouseCalibration_CheckedChanged);
            }
            foreach (WTrackBar trackBar in new WTrackBar[] { trackBar_Brightness, trackBar_Saturation, trackBar_ContrastRatio })
            {
                trackBar.ValueChanged += new System.EventHandler(this.trackBar_Effect_Scroll);
            }
            foreach (TextBoxXP textBox in new TextBoxXP[] { textBox_Brightness, textBox_Saturation, textBox_ContrastRatio })
            {
                textBox.TextChanged += new System.EventHandler(this.textBox_EffectValue_TextChanged);
            }
            button_Reset.Click += new System.EventHandler(this.button_Reset_Click);
            mainPanel.MouseDown += new MouseEventHandler(this.InputLostFocus_MouseDown);
            c_ShowMouseOnScreen.CheckedChangeEvent += new System.EventHandler(this.c_ShowMouseOnScreen_CheckedChangeEvent);
            Lange_ComboBox.SelectedIndexChanged += new System.EventHandler(this.Lange_ComboBox_SelectedIndexChanged);
            Net_UCCheckBox.CheckedChangeEvent += new System.EventHandler(this.Net_UCCheckBox_CheckedChangeEvent);
            Net_Save_Button.Click += new System.EventHandler(this.Net_Save_Button_Click);
            linkLabel_EvlazoURL.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_EvlazoURL_LinkClicked);
            timer_RadioButtonDis.Tick += new System.EventHandler(this.timer_RadioButtonDis_Tick);
            this.ResumeLayout(false);
        }

        private TabPage newPage(string name)
        {
            TabPage page = new TabPage();
            page.Name = name;
            page.BackColor = Color.White;
            tabControl_SettingList.TabPages.Add(page);
            return page;
        }

        private static T put<T>(Control parent, T control, string name, int x, int y, int width, int height, string text) where T : Control
        {
            control.Name = name;
            control.Location = new Point(x, y);
            control.Size = new Size(width, height);
            if (text != null)
            {
                control.Text = text;
            }
            parent.Controls.Add(control);
            return control;
        }

        private static Label newLabel(Control parent, string name, int x, int y, int width, string text)
        {
            Label label = put(parent, new Label(), name, x, y, width, 20, text);
            label.TextAlign = ContentAlignment.MiddleLeft;
            return label;
        }

        private static Label newLine(Control parent, string name, int x, int y, int width)
        {
            Label line = put(parent, new Label(), name, x, y, width, 1, null);
            line.BackColor = Color.FromArgb(225, 225, 225);
            return line;
        }

        private static Label newHidden(Control parent, string name)
        {
            Label label = put(parent, new Label(), name, 0, 0, 0, 0, null);
            label.Visible = false;
            return label;
        }

        private static Panel newPanel(Control parent, string name, int x, int y, int width, int height)
        {
            return put(parent, new Panel(), name, x, y, width, height, null);
        }

        private static Panel newHiddenRow(Control parent, string name, int y)
        {
            Panel row = newPanel(parent, name, 20, y, 600, 60);
            row.Visible = false;
            return row;
        }

        /// <summary>
        /// A radio drawn as its icon and text (icon_radio / icon_radio_check, swapped by the
        /// CheckedChanged handlers). Radios of one group share one parent.
        /// </summary>
        private static RadioButton newRadio(Control parent, string name, int x, int y, int width, string text, string tag, bool check)
        {
            RadioButton radio = put(parent, new RadioButton(), name, x, y, width, 24, text);
            radio.Tag = tag;
            radio.Appearance = Appearance.Button;
            radio.FlatStyle = FlatStyle.Flat;
            radio.FlatAppearance.BorderSize = 0;
            radio.FlatAppearance.CheckedBackColor = Color.White;
            radio.FlatAppearance.MouseOverBackColor = Color.White;
            radio.FlatAppearance.MouseDownBackColor = Color.White;
            radio.ImageAlign = ContentAlignment.MiddleLeft;
            radio.TextAlign = ContentAlignment.MiddleLeft;
            radio.TextImageRelation = TextImageRelation.ImageBeforeText;
            radio.Checked = check;
            radio.Image = check ? Resources.icon_radio_check : Resources.icon_radio;
            return radio;
        }

        private static TextBox newKeyBox(Control parent, string name, int x, int width)
        {
            TextBox box = put(parent, new TextBox(), name, x, 4, width, 24, null);
            box.ReadOnly = true;
            box.BackColor = Color.White;
            box.TextAlign = HorizontalAlignment.Center;
            return box;
        }

        private static WTrackBar newTrackBar(Control parent, string name, int y, string tag)
        {
            WTrackBar trackBar = put(parent, new WTrackBar(), name, 85, y, 300, 24, null);
            trackBar.Minimum = -100;
            trackBar.Maximum = 100;
            trackBar.Tag = tag;
            return trackBar;
        }

        private static TextBoxXP newEffectBox(Control parent, string name, int y, string tag)
        {
            TextBoxXP box = put(parent, new TextBoxXP(), name, 395, y, 50, 24, "0");
            box.Tag = tag;
            return box;
        }

        #endregion
    }
}
