namespace EvlaZo.Main.NewsAndHelp
{
    partial class FormNewsAndHelpForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.TitlePanel = new System.Windows.Forms.Panel();
            this.CloseBtn = new System.Windows.Forms.PictureBox();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.ShowPanel = new System.Windows.Forms.Panel();
            this.RefreshBtn = new System.Windows.Forms.Button();
            this.NoNetworkLabel = new System.Windows.Forms.Label();
            this.WaitImage = new System.Windows.Forms.PictureBox();
            this.LoadingLabel = new System.Windows.Forms.Label();
            this.LoadingImage = new System.Windows.Forms.PictureBox();
            this.TitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CloseBtn)).BeginInit();
            this.ShowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WaitImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoadingImage)).BeginInit();
            this.SuspendLayout();
            // 
            // TitlePanel
            // 
            this.TitlePanel.BackColor = System.Drawing.Color.FromArgb(66, 67, 131);
            this.TitlePanel.Controls.Add(this.CloseBtn);
            this.TitlePanel.Controls.Add(this.TitleLabel);
            this.TitlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TitlePanel.Location = new System.Drawing.Point(0, 0);
            this.TitlePanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TitlePanel.Name = "TitlePanel";
            this.TitlePanel.Size = new System.Drawing.Size(645, 450);
            this.TitlePanel.TabIndex = 0;
            // 
            // CloseBtn
            // 
            this.CloseBtn.ErrorImage = null;
            this.CloseBtn.Image = global::EvlaZo.Properties.Resources.icon_close_window;
            this.CloseBtn.Location = new System.Drawing.Point(615, 10);
            this.CloseBtn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(21, 20);
            this.CloseBtn.TabIndex = 2;
            this.CloseBtn.TabStop = false;
            this.CloseBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CloseBtn_MouseDown);
            this.CloseBtn.MouseEnter += new System.EventHandler(this.CloseBtn_MouseEnter);
            this.CloseBtn.MouseLeave += new System.EventHandler(this.CloseBtn_MouseLeave);
            // 
            // TitleLabel
            // 
            this.TitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.TitleLabel.Font = new System.Drawing.Font("宋体", 9F);
            this.TitleLabel.ForeColor = System.Drawing.Color.White;
            this.TitleLabel.Location = new System.Drawing.Point(7, 11);
            this.TitleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(67, 15);
            this.TitleLabel.TabIndex = 1;
            this.TitleLabel.Text = "系统通知";
            // 
            // ShowPanel
            // 
            this.ShowPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ShowPanel.BackColor = System.Drawing.Color.Transparent;
            this.ShowPanel.Controls.Add(this.RefreshBtn);
            this.ShowPanel.Controls.Add(this.NoNetworkLabel);
            this.ShowPanel.Controls.Add(this.WaitImage);
            this.ShowPanel.Controls.Add(this.LoadingLabel);
            this.ShowPanel.Controls.Add(this.LoadingImage);
            this.ShowPanel.Location = new System.Drawing.Point(0, 38);
            this.ShowPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ShowPanel.Name = "ShowPanel";
            this.ShowPanel.Size = new System.Drawing.Size(645, 412);
            this.ShowPanel.TabIndex = 1;
            // 
            // RefreshBtn
            // 
            this.RefreshBtn.BackColor = System.Drawing.Color.FromArgb(33, 32, 60);
            this.RefreshBtn.BackgroundImage = global::EvlaZo.Properties.Resources.icon_button_bg;
            this.RefreshBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RefreshBtn.FlatAppearance.BorderSize = 0;
            this.RefreshBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RefreshBtn.Font = new System.Drawing.Font("宋体", 12F);
            this.RefreshBtn.ForeColor = System.Drawing.Color.White;
            this.RefreshBtn.Location = new System.Drawing.Point(244, 279);
            this.RefreshBtn.Margin = new System.Windows.Forms.Padding(0);
            this.RefreshBtn.Name = "RefreshBtn";
            this.RefreshBtn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.RefreshBtn.Size = new System.Drawing.Size(137, 45);
            this.RefreshBtn.TabIndex = 4;
            this.RefreshBtn.Text = "点击刷新";
            this.RefreshBtn.UseVisualStyleBackColor = false;
            this.RefreshBtn.Visible = false;
            this.RefreshBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RefreshBtn_MouseDown);
            this.RefreshBtn.MouseEnter += new System.EventHandler(this.RefreshBtn_MouseEnter);
            this.RefreshBtn.MouseLeave += new System.EventHandler(this.RefreshBtn_MouseLeave);
            // 
            // NoNetworkLabel
            // 
            this.NoNetworkLabel.BackColor = System.Drawing.Color.Transparent;
            this.NoNetworkLabel.Font = new System.Drawing.Font("宋体", 9F);
            this.NoNetworkLabel.ForeColor = System.Drawing.Color.White;
            this.NoNetworkLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.NoNetworkLabel.Location = new System.Drawing.Point(0, 232);
            this.NoNetworkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.NoNetworkLabel.Name = "NoNetworkLabel";
            this.NoNetworkLabel.Size = new System.Drawing.Size(645, 20);
            this.NoNetworkLabel.TabIndex = 3;
            this.NoNetworkLabel.Text = "无法连接到远程服务器，请检查您的网络设置！";
            this.NoNetworkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.NoNetworkLabel.Visible = false;
            // 
            // WaitImage
            // 
            this.WaitImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.WaitImage.Image = global::EvlaZo.Properties.Resources.coffee;
            this.WaitImage.Location = new System.Drawing.Point(251, 88);
            this.WaitImage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.WaitImage.Name = "WaitImage";
            this.WaitImage.Size = new System.Drawing.Size(133, 125);
            this.WaitImage.TabIndex = 2;
            this.WaitImage.TabStop = false;
            this.WaitImage.Visible = false;
            // 
            // LoadingLabel
            // 
            this.LoadingLabel.AutoSize = true;
            this.LoadingLabel.BackColor = System.Drawing.Color.Transparent;
            this.LoadingLabel.Font = new System.Drawing.Font("宋体", 12F);
            this.LoadingLabel.ForeColor = System.Drawing.Color.FromArgb(88, 109, 254);
            this.LoadingLabel.Location = new System.Drawing.Point(265, 179);
            this.LoadingLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LoadingLabel.Name = "LoadingLabel";
            this.LoadingLabel.Size = new System.Drawing.Size(119, 20);
            this.LoadingLabel.TabIndex = 1;
            this.LoadingLabel.Text = "正在加载...";
            // 
            // LoadingImage
            // 
            this.LoadingImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LoadingImage.BackColor = System.Drawing.Color.Transparent;
            this.LoadingImage.Image = global::EvlaZo.Properties.Resources.loading_apk_big;
            this.LoadingImage.Location = new System.Drawing.Point(209, 165);
            this.LoadingImage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.LoadingImage.Name = "LoadingImage";
            this.LoadingImage.Size = new System.Drawing.Size(48, 45);
            this.LoadingImage.TabIndex = 0;
            this.LoadingImage.TabStop = false;
            // 
            // FormNewsAndHelpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(33, 32, 60);
            this.ClientSize = new System.Drawing.Size(645, 450);
            this.Controls.Add(this.ShowPanel);
            this.Controls.Add(this.TitlePanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "FormNewsAndHelpForm";
            this.ShowInTaskbar = false;
            this.Text = "FormNewsAndHelpForm";
            this.Load += new System.EventHandler(this.FormNewsAndHelpForm_Load);
            this.TitlePanel.ResumeLayout(false);
            this.TitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CloseBtn)).EndInit();
            this.ShowPanel.ResumeLayout(false);
            this.ShowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WaitImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoadingImage)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel TitlePanel;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.PictureBox CloseBtn;
        private System.Windows.Forms.Panel ShowPanel;
        private System.Windows.Forms.PictureBox LoadingImage;
        private System.Windows.Forms.Label LoadingLabel;
        private System.Windows.Forms.PictureBox WaitImage;
        private System.Windows.Forms.Label NoNetworkLabel;
        private System.Windows.Forms.Button RefreshBtn;
    }
}
