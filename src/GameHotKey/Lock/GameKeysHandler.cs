using EvlaZo.Common;
using EvlaZo.GameHotKey.Model;

namespace EvlaZo.GameHotKey.Lock
{
    /// <summary>
    /// After the key-map lock changes, checks the key map of the app the keys now belong to and
    /// rebuilds the key overlay for it (an app without a key map hides the overlay).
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
            if (appObject == null || StringHelper.IsNullOrEmpty(appObject.getPackName()) || mainForm.getGameControlMode() == null)
            {
                Log.UserWarning("checkAppIsExistHotkeys - no app to check.");
                return;
            }
            GameHotkeyValue hotkeyValue = new GameHotkeyValue(mainForm,
                mainForm.getGameControlMode().checkWhetherOfficialOrPrivateBeingUsed(appObject.getPackName()), false);
            Log.UserInfo("checkAppIsExistHotkeys - pack={" + appObject.getPackName() + "}, exists={" + hotkeyValue.checkHotkeyFileExists() + "}.");
            if (mainForm.getGameHotKeyShowDlg() != null)
            {
                mainForm.getGameHotKeyShowDlg().getShowHandler().setCurrentAppObject(appObject);
                mainForm.getGameHotKeyShowDlg().getShowHandler().doResetWork(true);
            }
        }
    }
}
