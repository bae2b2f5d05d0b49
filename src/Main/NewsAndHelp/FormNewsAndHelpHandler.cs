using System;

namespace EvlaZo.Main.NewsAndHelp
{
    /// <summary>
    /// 系统消息：点击主窗口的消息图标（pictureBox_Message）打开或收起消息窗口。
    /// Build it after the main form's controls exist.
    /// </summary>
    public class FormNewsAndHelpHandler
    {
        private Form_Control mainForm;
        private FormNewsAndHelpForm newsAndHelpForm = null;

        public FormNewsAndHelpHandler(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            this.mainForm.pictureBox_Message.Click += new EventHandler(this.PictureBox_Message_Click);
        }

        private void PictureBox_Message_Click(object sender, EventArgs e)
        {
            // Disposed once the window is closed, so a fresh one is built; otherwise the same
            // instance is reused and each click flips it between shown and hidden.
            if (newsAndHelpForm == null || newsAndHelpForm.IsDisposed)
            {
                newsAndHelpForm = new FormNewsAndHelpForm(mainForm);
            }
            if (newsAndHelpForm.Visible)
            {
                newsAndHelpForm.HideWnd();
            }
            else
            {
                newsAndHelpForm.ShowWnd();
            }
        }
    }
}
