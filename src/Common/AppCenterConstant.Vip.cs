using EvlaZo.GameHotKey;
using EvlaZo.GameHotKey.Update;

namespace EvlaZo.Common
{
    /// <summary>
    /// VIP 校验。The answer comes only from the account state held by the main form's
    /// TGWebUserHandler; a user who is not VIP gets the buy-VIP reminder.
    /// </summary>
    public static partial class AppCenterConstant
    {
        public static bool checkIsVip(Form_Control mainForm)
        {
            if (isVip(mainForm))
            {
                return true;
            }
            new ReminVipBuyTip(mainForm).ShowWnd();
            return false;
        }

        public static bool checkIsVip(System.Windows.Window parentWnd)
        {
            Form_Control mainForm = null;
            if (parentWnd is GameHotKeyDragDlg)
            {
                mainForm = ((GameHotKeyDragDlg)parentWnd).getMainForm();
            }
            else if (parentWnd is GamehotkeyDownloadListSelectWnd)
            {
                mainForm = ((GamehotkeyDownloadListSelectWnd)parentWnd).MainForm;
            }
            if (isVip(mainForm))
            {
                return true;
            }
            new ReminVipBuyTip(parentWnd).ShowWnd();
            return false;
        }

        private static bool isVip(Form_Control mainForm)
        {
            return mainForm != null && mainForm.getWebUserHandler() != null && mainForm.getWebUserHandler().isVip();
        }

    }
}
