/*
 * Shows a page in a secondary window owned by the main form, with a read-only URL box docked above
 * a Chromium browser. ShowWnd starts a pool task that runs all control work on
 * Constants.syncContextTaskScheduler. That work sets the URL text, shows the window, centres it
 * over the main form, returns focus to the main form and loads the page. The browser is created on
 * the first load and reused for later ones. Closing the form releases it and clears the field, so
 * the next ShowWnd builds a new one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using EvlaZo.Common;
using System.Threading.Tasks;
using EvlaZo.AppCenter;

namespace EvlaZo.AppCenter
{
    public class OpenBrowserForm : Form
    {
        private TextBox ShowUrl;
        private Form_Control mainForm = null;
        private CefSharp.WinForms.ChromiumWebBrowser wb = null;
        private IContainer components = null;

        public OpenBrowserForm(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
           
            ShowInTaskbar = false;
            // As an owned form it stays above the main form and is minimized along with it.
            Owner = mainForm;

            ShowUrl.Paint += ShowUrl_Paint;
        }

        public void ShowWnd(String url)
        {
            // The outer task waits on the inner one, so only a pool thread blocks; controls are
            // touched only inside the inner task.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    ShowUrl.Text = url;
                    Show();
                    moveDialog();
                    mainForm.Focus();
                    LoadPage(url);
                }, new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        /// <summary>
        /// Centres on the main form using integer division, e.g. main X=100, width 1200, this width
        /// 1000 gives Left = 100 + 200/2 = 200.
        /// </summary>
        public void moveDialog()
        {
            if (mainForm != null)
            {
                this.Left = mainForm.Location.X + (mainForm.Width - this.Width) / 2;
                this.Top = mainForm.Location.Y + (mainForm.Height - this.Height) / 2;
            }
        }

        /// <summary>
        /// When no browser exists, one is created for the URL and added to Controls; otherwise the
        /// existing one loads it. Failures are only logged.
        /// </summary>
        private void LoadPage(String url)
        {
            try
            {
                if (wb == null)
                {
                    wb = WebBrowserHelper.GetWebBrowser(url);

                    this.Controls.Add(wb);
                }
                else
                {
                    wb.Load(url);
                }
            }
            catch (Exception ex)
            {
                Log.SystemErr("NewsAndHelp - The url is not valid. " + ex.ToString());
            }
        }

        private void OpenBrowserForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            CloseWnd();
        }

        /// <summary>
        /// Clearing the field after CloseBrowser makes the next LoadPage create a fresh browser
        /// instead of calling Load on a released one.
        /// </summary>
        private void CloseWnd()
        {
            WebBrowserHelper.CloseBrowser(wb);
            this.wb = null;
            mainForm.TroubleshootDisplayFocus();
        }

        private void OpenBrowserForm_Load(object sender, EventArgs e)
        {

        }

        private void ShowUrl_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 1-pixel solid blue line on all four edges of the URL box's client area.
            Rectangle recContrl = new Rectangle(0, 0, ShowUrl.Width, ShowUrl.Height);

            ControlPaint.DrawBorder(e.Graphics, recContrl,
            Color.Blue, 1, ButtonBorderStyle.Solid,
            Color.Blue, 1, ButtonBorderStyle.Solid,
            Color.Blue, 1, ButtonBorderStyle.Solid,
            Color.Blue, 1, ButtonBorderStyle.Solid);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OpenBrowserForm));
            this.ShowUrl = new TextBox();
            this.SuspendLayout();
            // 
            // ShowUrl
            // 
            this.ShowUrl.BackColor = Color.White;
            this.ShowUrl.Dock = DockStyle.Top;
            this.ShowUrl.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.ShowUrl.Location = new Point(0, 0);
            this.ShowUrl.Name = "ShowUrl";
            this.ShowUrl.ReadOnly = true;
            this.ShowUrl.Size = new Size(980, 26);
            this.ShowUrl.TabIndex = 0;
            // 
            // OpenBrowserForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(980, 658);
            this.Controls.Add(this.ShowUrl);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OpenBrowserForm";
            this.ShowInTaskbar = false;
            this.FormClosed += new FormClosedEventHandler(this.OpenBrowserForm_FormClosed);
            this.Load += new EventHandler(this.OpenBrowserForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
