using EvlaZo.GameHotKey.Model;

namespace EvlaZo.GameHotKey.Lock
{
    /// <summary>
    /// After the key-map lock changes, checks the key map of the app the keys now belong to and
    /// rebuilds the key overlay for it (an app without a key map hides the overlay; the next app
    /// with one shows it again, unless the editor is open).
    /// </summary>
    public class GameKeysHandler
    {
        private Form_Control mainForm = null;

        public GameKeysHandler(Form_Control mainForm)
        {
            this.mainForm = mainForm;
        }

        public void checkAppIsExistHotkeys(CurrentAppObject appObject)
        {
            mainForm.getGameHotKeyShowDlg().getShowHandler().setCurrentAppObject(appObject);
            if (mainForm.getGameHotKeyDragDlg() == null || !mainForm.getGameHotKeyDragDlg().IsVisible)
            {
                mainForm.getGameHotKeyShowDlg().ShowGridHideOrShow(true);
            }
            mainForm.getGameHotKeyShowDlg().getShowHandler().doResetWork(true);
        }
    }
}
