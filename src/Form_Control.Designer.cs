namespace EvlaZo
{
    partial class Form_Control
    {
        /// <summary>
        /// 必需的设计器变量。Dispose is in Form_Control.Logic.cs.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_top = new System.Windows.Forms.Panel();
            this.label_EvlaZo = new System.Windows.Forms.Label();
            this.panel_TopMenu = new System.Windows.Forms.Panel();
            this.pictureBox_Message = new System.Windows.Forms.PictureBox();
            this.pictureBox_Login = new System.Windows.Forms.PictureBox();
            this.pictureBox_SwitchConnectMode = new System.Windows.Forms.PictureBox();
            this.button_SwitchConnectMode = new System.Windows.Forms.Button();
            this.menuStrip_TopMenu = new System.Windows.Forms.MenuStrip();
            this.ToolStripMenuItem_Diagnosis = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Setting = new System.Windows.Forms.ToolStripMenuItem();
            this.button_Minimize = new System.Windows.Forms.Button();
            this.button_Zoom = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.panel_right = new System.Windows.Forms.Panel();
            this.button_Back = new System.Windows.Forms.Button();
            this.button_Home = new System.Windows.Forms.Button();
            this.button_Menu = new System.Windows.Forms.Button();
            this.button_Keyboard = new System.Windows.Forms.Button();
            this.button_HotkeyLock = new System.Windows.Forms.Button();
            this.button_KeyTransparencySetting = new System.Windows.Forms.Button();
            this.button_Suspend = new System.Windows.Forms.Button();
            this.button_FullScreen = new System.Windows.Forms.Button();
            this.button_BestDisplay = new System.Windows.Forms.Button();
            this.tab_Display = new EvlaZo.TabPages.FullTabControl();
            this.tabPage_Phone = new System.Windows.Forms.TabPage();
            this.SleepImage = new System.Windows.Forms.PictureBox();
            this.pictureBox_ConnectLoading = new System.Windows.Forms.PictureBox();
            this.SigmaInputBox = new System.Windows.Forms.TextBox();
            this.panel_Display = new System.Windows.Forms.Panel();
            this.tabPage_GameCenter = new System.Windows.Forms.TabPage();
            this.gameCenter = new System.Windows.Forms.Panel();
            this.NoNetworkPanel = new System.Windows.Forms.Panel();
            this.WaitImage = new System.Windows.Forms.PictureBox();
            this.NoNetworkLabel = new System.Windows.Forms.Label();
            this.RefreshBtn = new System.Windows.Forms.Button();
            this.timer_Mp4 = new System.Windows.Forms.Timer(this.components);
            this.timer_StopRecording = new System.Windows.Forms.Timer(this.components);
            this.timer_RadioButtonDisEnable = new System.Windows.Forms.Timer(this.components);
            this.panel_top.SuspendLayout();
            this.panel_TopMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Message)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Login)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SwitchConnectMode)).BeginInit();
            this.menuStrip_TopMenu.SuspendLayout();
            this.panel_right.SuspendLayout();
            this.tab_Display.SuspendLayout();
            this.tabPage_Phone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SleepImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ConnectLoading)).BeginInit();
            this.tabPage_GameCenter.SuspendLayout();
            this.gameCenter.SuspendLayout();
            this.NoNetworkPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WaitImage)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_top
            // 
            this.panel_top.BackColor = System.Drawing.Color.FromArgb(36, 37, 74);
            this.panel_top.Controls.Add(this.label_EvlaZo);
            this.panel_top.Controls.Add(this.panel_TopMenu);
            this.panel_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top.Location = new System.Drawing.Point(0, 0);
            this.panel_top.Name = "panel_top";
            this.panel_top.Size = new System.Drawing.Size(1100, 40);
            this.panel_top.TabIndex = 0;
            this.panel_top.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_top_MouseDown);
            // 
            // label_EvlaZo
            // 
            this.label_EvlaZo.AutoSize = true;
            this.label_EvlaZo.ForeColor = System.Drawing.Color.White;
            this.label_EvlaZo.Location = new System.Drawing.Point(12, 14);
            this.label_EvlaZo.Name = "label_EvlaZo";
            this.label_EvlaZo.Size = new System.Drawing.Size(41, 12);
            this.label_EvlaZo.TabIndex = 0;
            this.label_EvlaZo.Text = "EvlaZo";
            // 
            // panel_TopMenu
            // 
            this.panel_TopMenu.Controls.Add(this.pictureBox_Message);
            this.panel_TopMenu.Controls.Add(this.pictureBox_Login);
            this.panel_TopMenu.Controls.Add(this.pictureBox_SwitchConnectMode);
            this.panel_TopMenu.Controls.Add(this.button_SwitchConnectMode);
            this.panel_TopMenu.Controls.Add(this.menuStrip_TopMenu);
            this.panel_TopMenu.Controls.Add(this.button_Minimize);
            this.panel_TopMenu.Controls.Add(this.button_Zoom);
            this.panel_TopMenu.Controls.Add(this.button_Close);
            this.panel_TopMenu.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_TopMenu.Location = new System.Drawing.Point(680, 0);
            this.panel_TopMenu.Name = "panel_TopMenu";
            this.panel_TopMenu.Size = new System.Drawing.Size(420, 40);
            this.panel_TopMenu.TabIndex = 1;
            // 
            // pictureBox_Message
            // 
            this.pictureBox_Message.Image = global::EvlaZo.Properties.Resources.icon_message;
            this.pictureBox_Message.Location = new System.Drawing.Point(4, 8);
            this.pictureBox_Message.Name = "pictureBox_Message";
            this.pictureBox_Message.Size = new System.Drawing.Size(24, 24);
            this.pictureBox_Message.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_Message.TabIndex = 0;
            this.pictureBox_Message.TabStop = false;
            // 
            // pictureBox_Login
            // 
            this.pictureBox_Login.Image = global::EvlaZo.Properties.Resources.icon_unlogin;
            this.pictureBox_Login.Location = new System.Drawing.Point(34, 8);
            this.pictureBox_Login.Name = "pictureBox_Login";
            this.pictureBox_Login.Size = new System.Drawing.Size(24, 24);
            this.pictureBox_Login.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_Login.TabIndex = 1;
            this.pictureBox_Login.TabStop = false;
            // 
            // pictureBox_SwitchConnectMode
            // 
            this.pictureBox_SwitchConnectMode.Image = global::EvlaZo.Properties.Resources.icon_usb_state;
            this.pictureBox_SwitchConnectMode.Location = new System.Drawing.Point(64, 8);
            this.pictureBox_SwitchConnectMode.Name = "pictureBox_SwitchConnectMode";
            this.pictureBox_SwitchConnectMode.Size = new System.Drawing.Size(24, 24);
            this.pictureBox_SwitchConnectMode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_SwitchConnectMode.TabIndex = 2;
            this.pictureBox_SwitchConnectMode.TabStop = false;
            this.pictureBox_SwitchConnectMode.Click += new System.EventHandler(this.pictureBox_SwitchConnectMode_Click);
            // 
            // button_SwitchConnectMode
            // 
            this.button_SwitchConnectMode.Image = global::EvlaZo.Properties.Resources.icon_wifi_state;
            this.button_SwitchConnectMode.Location = new System.Drawing.Point(94, 8);
            this.button_SwitchConnectMode.Name = "button_SwitchConnectMode";
            this.button_SwitchConnectMode.Size = new System.Drawing.Size(24, 24);
            this.button_SwitchConnectMode.TabIndex = 3;
            this.button_SwitchConnectMode.TabStop = false;
            this.button_SwitchConnectMode.UseVisualStyleBackColor = true;
            this.button_SwitchConnectMode.Click += new System.EventHandler(this.button_SwitchConnectMode_Click);
            // 
            // menuStrip_TopMenu
            // 
            this.menuStrip_TopMenu.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip_TopMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Setting,
            this.ToolStripMenuItem_Diagnosis});
            this.menuStrip_TopMenu.Location = new System.Drawing.Point(124, 8);
            this.menuStrip_TopMenu.Name = "menuStrip_TopMenu";
            this.menuStrip_TopMenu.Renderer = new System.Windows.Forms.ToolStripProfessionalRenderer(new CustomColorTable(36, 37, 74));
            this.menuStrip_TopMenu.Size = new System.Drawing.Size(200, 25);
            this.menuStrip_TopMenu.TabIndex = 4;
            // 
            // ToolStripMenuItem_Diagnosis
            // 
            this.ToolStripMenuItem_Diagnosis.ForeColor = System.Drawing.Color.White;
            this.ToolStripMenuItem_Diagnosis.Image = global::EvlaZo.Properties.Resources.icon_diagnosis;
            this.ToolStripMenuItem_Diagnosis.Name = "ToolStripMenuItem_Diagnosis";
            this.ToolStripMenuItem_Diagnosis.Size = new System.Drawing.Size(90, 21);
            this.ToolStripMenuItem_Diagnosis.Click += new System.EventHandler(this.ToolStripMenuItem_Diagnosis_Click);
            // 
            // ToolStripMenuItem_Setting
            // 
            this.ToolStripMenuItem_Setting.ForeColor = System.Drawing.Color.White;
            this.ToolStripMenuItem_Setting.Image = global::EvlaZo.Properties.Resources.icon_setting;
            this.ToolStripMenuItem_Setting.Name = "ToolStripMenuItem_Setting";
            this.ToolStripMenuItem_Setting.Size = new System.Drawing.Size(90, 21);
            this.ToolStripMenuItem_Setting.Click += new System.EventHandler(this.ToolStripMenuItem_Setting_Click);
            // 
            // button_Minimize
            // 
            this.button_Minimize.Image = global::EvlaZo.Properties.Resources.icon_minimize_window;
            this.button_Minimize.Location = new System.Drawing.Point(330, 8);
            this.button_Minimize.Name = "button_Minimize";
            this.button_Minimize.Size = new System.Drawing.Size(24, 24);
            this.button_Minimize.TabIndex = 5;
            this.button_Minimize.TabStop = false;
            this.button_Minimize.UseVisualStyleBackColor = true;
            this.button_Minimize.Click += new System.EventHandler(this.button_Minimize_Click);
            // 
            // button_Zoom
            // 
            this.button_Zoom.Image = global::EvlaZo.Properties.Resources.icon_zoom_window;
            this.button_Zoom.Location = new System.Drawing.Point(360, 8);
            this.button_Zoom.Name = "button_Zoom";
            this.button_Zoom.Size = new System.Drawing.Size(24, 24);
            this.button_Zoom.TabIndex = 6;
            this.button_Zoom.TabStop = false;
            this.button_Zoom.UseVisualStyleBackColor = true;
            this.button_Zoom.Click += new System.EventHandler(this.button_Zoom_Click);
            // 
            // button_Close
            // 
            this.button_Close.Image = global::EvlaZo.Properties.Resources.icon_close_window;
            this.button_Close.Location = new System.Drawing.Point(390, 8);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new System.Drawing.Size(24, 24);
            this.button_Close.TabIndex = 7;
            this.button_Close.TabStop = false;
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // panel_right
            // 
            this.panel_right.BackColor = System.Drawing.Color.FromArgb(36, 37, 74);
            this.panel_right.Controls.Add(this.button_Back);
            this.panel_right.Controls.Add(this.button_Home);
            this.panel_right.Controls.Add(this.button_Menu);
            this.panel_right.Controls.Add(this.button_Keyboard);
            this.panel_right.Controls.Add(this.button_HotkeyLock);
            this.panel_right.Controls.Add(this.button_KeyTransparencySetting);
            this.panel_right.Controls.Add(this.button_Suspend);
            this.panel_right.Controls.Add(this.button_FullScreen);
            this.panel_right.Controls.Add(this.button_BestDisplay);
            this.panel_right.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_right.Location = new System.Drawing.Point(1040, 40);
            this.panel_right.Name = "panel_right";
            this.panel_right.Size = new System.Drawing.Size(60, 660);
            this.panel_right.TabIndex = 1;
            this.panel_right.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_right_MouseDown);
            // 
            // button_Back
            // 
            this.button_Back.Image = global::EvlaZo.Properties.Resources.icon_back;
            this.button_Back.Location = new System.Drawing.Point(10, 10);
            this.button_Back.Name = "button_Back";
            this.button_Back.Size = new System.Drawing.Size(40, 40);
            this.button_Back.TabIndex = 0;
            this.button_Back.TabStop = false;
            this.button_Back.UseVisualStyleBackColor = true;
            this.button_Back.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_Back_MouseDown);
            this.button_Back.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_Back_MouseUp);
            // 
            // button_Home
            // 
            this.button_Home.Image = global::EvlaZo.Properties.Resources.icon_home;
            this.button_Home.Location = new System.Drawing.Point(10, 56);
            this.button_Home.Name = "button_Home";
            this.button_Home.Size = new System.Drawing.Size(40, 40);
            this.button_Home.TabIndex = 1;
            this.button_Home.TabStop = false;
            this.button_Home.UseVisualStyleBackColor = true;
            this.button_Home.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_Home_MouseDown);
            this.button_Home.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_Home_MouseUp);
            // 
            // button_Menu
            // 
            this.button_Menu.Image = global::EvlaZo.Properties.Resources.icon_recent;
            this.button_Menu.Location = new System.Drawing.Point(10, 102);
            this.button_Menu.Name = "button_Menu";
            this.button_Menu.Size = new System.Drawing.Size(40, 40);
            this.button_Menu.TabIndex = 2;
            this.button_Menu.TabStop = false;
            this.button_Menu.UseVisualStyleBackColor = true;
            this.button_Menu.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_Menu_MouseDown);
            this.button_Menu.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_Menu_MouseUp);
            // 
            // button_Keyboard
            // 
            this.button_Keyboard.Image = global::EvlaZo.Properties.Resources.icon_game_keyboard_configure;
            this.button_Keyboard.Location = new System.Drawing.Point(10, 160);
            this.button_Keyboard.Name = "button_Keyboard";
            this.button_Keyboard.Size = new System.Drawing.Size(40, 40);
            this.button_Keyboard.TabIndex = 3;
            this.button_Keyboard.TabStop = false;
            this.button_Keyboard.UseVisualStyleBackColor = true;
            this.button_Keyboard.Click += new System.EventHandler(this.button_Keyboard_Click);
            // 
            // button_HotkeyLock
            // 
            this.button_HotkeyLock.Image = global::EvlaZo.Properties.Resources.icon_keymapping_unlock;
            this.button_HotkeyLock.Location = new System.Drawing.Point(10, 206);
            this.button_HotkeyLock.Name = "button_HotkeyLock";
            this.button_HotkeyLock.Size = new System.Drawing.Size(40, 40);
            this.button_HotkeyLock.TabIndex = 4;
            this.button_HotkeyLock.TabStop = false;
            this.button_HotkeyLock.UseVisualStyleBackColor = true;
            this.button_HotkeyLock.Click += new System.EventHandler(this.button_HotkeyLock_Click);
            // 
            // button_KeyTransparencySetting
            // 
            this.button_KeyTransparencySetting.Image = global::EvlaZo.Properties.Resources.icon_game_keyboard_configure_show;
            this.button_KeyTransparencySetting.Location = new System.Drawing.Point(10, 252);
            this.button_KeyTransparencySetting.Name = "button_KeyTransparencySetting";
            this.button_KeyTransparencySetting.Size = new System.Drawing.Size(40, 40);
            this.button_KeyTransparencySetting.TabIndex = 5;
            this.button_KeyTransparencySetting.TabStop = false;
            this.button_KeyTransparencySetting.UseVisualStyleBackColor = true;
            this.button_KeyTransparencySetting.Click += new System.EventHandler(this.button_KeyTransparencySetting_Click);
            // 
            // button_Suspend
            // 
            this.button_Suspend.Image = global::EvlaZo.Properties.Resources.icon_stop_screen_transfer;
            this.button_Suspend.Location = new System.Drawing.Point(10, 310);
            this.button_Suspend.Name = "button_Suspend";
            this.button_Suspend.Size = new System.Drawing.Size(40, 40);
            this.button_Suspend.TabIndex = 6;
            this.button_Suspend.TabStop = false;
            this.button_Suspend.UseVisualStyleBackColor = true;
            this.button_Suspend.Click += new System.EventHandler(this.button_Suspend_Click);
            // 
            // button_FullScreen
            // 
            this.button_FullScreen.Image = global::EvlaZo.Properties.Resources.icon_full_screen;
            this.button_FullScreen.Location = new System.Drawing.Point(10, 356);
            this.button_FullScreen.Name = "button_FullScreen";
            this.button_FullScreen.Size = new System.Drawing.Size(40, 40);
            this.button_FullScreen.TabIndex = 7;
            this.button_FullScreen.TabStop = false;
            this.button_FullScreen.UseVisualStyleBackColor = true;
            this.button_FullScreen.Click += new System.EventHandler(this.button_FullScreen_Click);
            // 
            // button_BestDisplay
            // 
            this.button_BestDisplay.Image = global::EvlaZo.Properties.Resources.icon_best_screen;
            this.button_BestDisplay.Location = new System.Drawing.Point(10, 402);
            this.button_BestDisplay.Name = "button_BestDisplay";
            this.button_BestDisplay.Size = new System.Drawing.Size(40, 40);
            this.button_BestDisplay.TabIndex = 8;
            this.button_BestDisplay.TabStop = false;
            this.button_BestDisplay.UseVisualStyleBackColor = true;
            this.button_BestDisplay.Click += new System.EventHandler(this.button_BestDisplay_Click);
            // 
            // tab_Display
            // 
            this.tab_Display.Controls.Add(this.tabPage_Phone);
            this.tab_Display.Controls.Add(this.tabPage_GameCenter);
            this.tab_Display.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab_Display.Location = new System.Drawing.Point(0, 40);
            this.tab_Display.Name = "tab_Display";
            this.tab_Display.SelectedIndex = 0;
            this.tab_Display.Size = new System.Drawing.Size(1040, 660);
            this.tab_Display.TabIndex = 2;
            this.tab_Display.TabStop = false;
            this.tab_Display.SelectedIndexChanged += new System.EventHandler(this.tab_Display_SelectedIndexChanged);
            this.tab_Display.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tab_Display_DrawItem);
            // 
            // tabPage_Phone
            // 
            this.tabPage_Phone.BackColor = System.Drawing.Color.Black;
            this.tabPage_Phone.Controls.Add(this.SleepImage);
            this.tabPage_Phone.Controls.Add(this.pictureBox_ConnectLoading);
            this.tabPage_Phone.Controls.Add(this.SigmaInputBox);
            this.tabPage_Phone.Controls.Add(this.panel_Display);
            this.tabPage_Phone.Location = new System.Drawing.Point(4, 22);
            this.tabPage_Phone.Name = "tabPage_Phone";
            this.tabPage_Phone.Size = new System.Drawing.Size(1032, 634);
            this.tabPage_Phone.TabIndex = 0;
            // 
            // SleepImage
            // 
            this.SleepImage.BackColor = System.Drawing.Color.Black;
            this.SleepImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SleepImage.Image = global::EvlaZo.Properties.Resources.icon_sleep;
            this.SleepImage.Location = new System.Drawing.Point(0, 0);
            this.SleepImage.Name = "SleepImage";
            this.SleepImage.Size = new System.Drawing.Size(1032, 634);
            this.SleepImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.SleepImage.TabIndex = 0;
            this.SleepImage.TabStop = false;
            this.SleepImage.Visible = false;
            this.SleepImage.Click += new System.EventHandler(this.SleepImage_Click);
            this.SleepImage.MouseEnter += new System.EventHandler(this.SleepImage_MouseEnter);
            this.SleepImage.MouseLeave += new System.EventHandler(this.SleepImage_MouseLeave);
            // 
            // pictureBox_ConnectLoading
            // 
            this.pictureBox_ConnectLoading.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox_ConnectLoading.Image = global::EvlaZo.Properties.Resources.icon_connect_loading;
            this.pictureBox_ConnectLoading.Location = new System.Drawing.Point(466, 267);
            this.pictureBox_ConnectLoading.Name = "pictureBox_ConnectLoading";
            this.pictureBox_ConnectLoading.Size = new System.Drawing.Size(100, 100);
            this.pictureBox_ConnectLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox_ConnectLoading.TabIndex = 1;
            this.pictureBox_ConnectLoading.TabStop = false;
            this.pictureBox_ConnectLoading.Visible = false;
            this.pictureBox_ConnectLoading.Click += new System.EventHandler(this.pictureBox_ConnectLoading_Click);
            // 
            // SigmaInputBox
            // 
            this.SigmaInputBox.Location = new System.Drawing.Point(0, 0);
            this.SigmaInputBox.Name = "SigmaInputBox";
            this.SigmaInputBox.Size = new System.Drawing.Size(1, 21);
            this.SigmaInputBox.TabIndex = 2;
            this.SigmaInputBox.TabStop = false;
            this.SigmaInputBox.Visible = false;
            this.SigmaInputBox.TextChanged += new System.EventHandler(this.SigmaInputBox_TextChanged);
            this.SigmaInputBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SigmaInputBox_KeyDown);
            // 
            // panel_Display
            // 
            this.panel_Display.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Display.BackColor = System.Drawing.Color.Black;
            this.panel_Display.Location = new System.Drawing.Point(0, 0);
            this.panel_Display.Name = "panel_Display";
            this.panel_Display.Size = new System.Drawing.Size(1032, 634);
            this.panel_Display.TabIndex = 3;
            this.panel_Display.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_Display_MouseDown);
            this.panel_Display.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_Display_MouseMove);
            this.panel_Display.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_Display_MouseUp);
            this.panel_Display.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.panel_Display_MouseWheel);
            // 
            // tabPage_GameCenter
            // 
            this.tabPage_GameCenter.Controls.Add(this.gameCenter);
            this.tabPage_GameCenter.Location = new System.Drawing.Point(4, 22);
            this.tabPage_GameCenter.Name = "tabPage_GameCenter";
            this.tabPage_GameCenter.Size = new System.Drawing.Size(1032, 634);
            this.tabPage_GameCenter.TabIndex = 1;
            // 
            // gameCenter
            // 
            this.gameCenter.BackColor = System.Drawing.Color.White;
            this.gameCenter.Controls.Add(this.NoNetworkPanel);
            this.gameCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gameCenter.Location = new System.Drawing.Point(0, 0);
            this.gameCenter.Name = "gameCenter";
            this.gameCenter.Size = new System.Drawing.Size(1032, 634);
            this.gameCenter.TabIndex = 0;
            // 
            // NoNetworkPanel
            // 
            this.NoNetworkPanel.BackColor = System.Drawing.Color.White;
            this.NoNetworkPanel.Controls.Add(this.WaitImage);
            this.NoNetworkPanel.Controls.Add(this.NoNetworkLabel);
            this.NoNetworkPanel.Controls.Add(this.RefreshBtn);
            this.NoNetworkPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NoNetworkPanel.Location = new System.Drawing.Point(0, 0);
            this.NoNetworkPanel.Name = "NoNetworkPanel";
            this.NoNetworkPanel.Size = new System.Drawing.Size(1032, 634);
            this.NoNetworkPanel.TabIndex = 0;
            this.NoNetworkPanel.Visible = false;
            // 
            // WaitImage
            // 
            this.WaitImage.Image = global::EvlaZo.Properties.Resources.coffee;
            this.WaitImage.Location = new System.Drawing.Point(466, 217);
            this.WaitImage.Name = "WaitImage";
            this.WaitImage.Size = new System.Drawing.Size(100, 100);
            this.WaitImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.WaitImage.TabIndex = 0;
            this.WaitImage.TabStop = false;
            // 
            // NoNetworkLabel
            // 
            this.NoNetworkLabel.Location = new System.Drawing.Point(316, 347);
            this.NoNetworkLabel.Name = "NoNetworkLabel";
            this.NoNetworkLabel.Size = new System.Drawing.Size(400, 24);
            this.NoNetworkLabel.TabIndex = 1;
            this.NoNetworkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // RefreshBtn
            // 
            this.RefreshBtn.BackgroundImage = global::EvlaZo.Properties.Resources.icon_button_bg;
            this.RefreshBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.RefreshBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RefreshBtn.Location = new System.Drawing.Point(447, 391);
            this.RefreshBtn.Name = "RefreshBtn";
            this.RefreshBtn.Size = new System.Drawing.Size(137, 45);
            this.RefreshBtn.TabIndex = 2;
            this.RefreshBtn.TabStop = false;
            this.RefreshBtn.UseVisualStyleBackColor = true;
            this.RefreshBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RefreshBtn_MouseDown);
            this.RefreshBtn.MouseEnter += new System.EventHandler(this.RefreshBtn_MouseEnter);
            this.RefreshBtn.MouseLeave += new System.EventHandler(this.RefreshBtn_MouseLeave);
            // 
            // timer_Mp4
            // 
            this.timer_Mp4.Interval = 1000;
            this.timer_Mp4.Tick += new System.EventHandler(this.timer_Mp4_Tick);
            // 
            // timer_StopRecording
            // 
            this.timer_StopRecording.Interval = 500;
            this.timer_StopRecording.Tick += new System.EventHandler(this.timer_StopRecording_Tick);
            // 
            // timer_RadioButtonDisEnable
            // 
            this.timer_RadioButtonDisEnable.Interval = 1000;
            this.timer_RadioButtonDisEnable.Tick += new System.EventHandler(this.timer_RadioButtonDisEnable_Tick);
            // 
            // Form_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(36, 37, 74);
            this.ClientSize = new System.Drawing.Size(1100, 700);
            this.Controls.Add(this.tab_Display);
            this.Controls.Add(this.panel_right);
            this.Controls.Add(this.panel_top);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "Form_Control";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EvlaZo";
            this.Activated += new System.EventHandler(this.Form_Control_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Control_FormClosing);
            this.Move += new System.EventHandler(this.Form_Control_Move);
            this.Resize += new System.EventHandler(this.Form_Control_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_Control_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form_Control_KeyUp);
            this.panel_top.ResumeLayout(false);
            this.panel_top.PerformLayout();
            this.panel_TopMenu.ResumeLayout(false);
            this.panel_TopMenu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Message)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Login)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SwitchConnectMode)).EndInit();
            this.menuStrip_TopMenu.ResumeLayout(false);
            this.menuStrip_TopMenu.PerformLayout();
            this.panel_right.ResumeLayout(false);
            this.tab_Display.ResumeLayout(false);
            this.tabPage_Phone.ResumeLayout(false);
            this.tabPage_Phone.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SleepImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ConnectLoading)).EndInit();
            this.tabPage_GameCenter.ResumeLayout(false);
            this.gameCenter.ResumeLayout(false);
            this.NoNetworkPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.WaitImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_top;
        private System.Windows.Forms.Label label_EvlaZo;
        // Public: FormNewsAndHelpForm places the news window under the message icon.
        public System.Windows.Forms.Panel panel_TopMenu;
        public System.Windows.Forms.PictureBox pictureBox_Message;
        private System.Windows.Forms.PictureBox pictureBox_Login;
        private System.Windows.Forms.PictureBox pictureBox_SwitchConnectMode;
        private System.Windows.Forms.Button button_SwitchConnectMode;
        private System.Windows.Forms.MenuStrip menuStrip_TopMenu;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Diagnosis;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Setting;
        private System.Windows.Forms.Button button_Minimize;
        private System.Windows.Forms.Button button_Zoom;
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.Panel panel_right;
        private System.Windows.Forms.Button button_Back;
        private System.Windows.Forms.Button button_Home;
        private System.Windows.Forms.Button button_Menu;
        private System.Windows.Forms.Button button_Keyboard;
        private System.Windows.Forms.Button button_HotkeyLock;
        private System.Windows.Forms.Button button_KeyTransparencySetting;
        private System.Windows.Forms.Button button_Suspend;
        private System.Windows.Forms.Button button_FullScreen;
        private System.Windows.Forms.Button button_BestDisplay;
        private EvlaZo.TabPages.FullTabControl tab_Display;
        private System.Windows.Forms.TabPage tabPage_Phone;
        private System.Windows.Forms.PictureBox SleepImage;
        private System.Windows.Forms.PictureBox pictureBox_ConnectLoading;
        private System.Windows.Forms.TextBox SigmaInputBox;
        private System.Windows.Forms.Panel panel_Display;
        private System.Windows.Forms.TabPage tabPage_GameCenter;
        private System.Windows.Forms.Panel gameCenter;
        private System.Windows.Forms.Panel NoNetworkPanel;
        private System.Windows.Forms.PictureBox WaitImage;
        private System.Windows.Forms.Label NoNetworkLabel;
        private System.Windows.Forms.Button RefreshBtn;
        private System.Windows.Forms.Timer timer_Mp4;
        private System.Windows.Forms.Timer timer_StopRecording;
        private System.Windows.Forms.Timer timer_RadioButtonDisEnable;
    }
}
