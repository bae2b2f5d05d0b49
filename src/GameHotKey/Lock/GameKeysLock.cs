/*
 * Keeps a game hot-key lock flag and the package and display name of the locked app, restoring
 * them from SettingValue at construction. setGameHotkeyLocked is the single entry point for
 * changing the lock. It updates the flag and the lock-button icons, records or clears the app,
 * persists the state, shows a tip window and asks GameKeysHandler to refresh hotkeys.
 * getLockedAppObject returns the locked app while locked and the form's current app otherwise.
 * Display names come from a per-device properties file keyed by package name, which is loaded
 * lazily once a device is connected.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using EvlaZo.GameHotKey.Model;
using EvlaZo.GameHotKey.Update;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Lock
{
    public class GameKeysLock
    {

        /// <summary>
        /// Owner form used for the current app, connection, hot-key dialog and tip windows; members
        /// dereference it without checks, so it must be non-null.
        /// </summary>
        private Form_Control mainForm = null;

        private bool isGameHotkeyLocked = false;
        public bool IsGameHotkeyLocked
        {
            get { return isGameHotkeyLocked; }
            set { isGameHotkeyLocked = value; }
        }

        /// <summary>
        /// Package and display name of the locked app. They may be null or empty after a restore or
        /// an unlock, and the getters below then refill them from the current app.
        /// </summary>
        private string gameHotkeyLockedPackName = null;
        private string gameHotkeyLockedAppName = null;

        /// <summary>
        /// Shared by both lock buttons, c_ and s_LockKeyMapBtn, in doHandlerForGameHotkeyLockState.
        /// </summary>
        BitmapImage m_lockedIcon = new BitmapImage(new Uri("/EvlaZo;component/Resource/tcg/icon_keymapping_locked.png", UriKind.Relative));
        BitmapImage m_unlockIcon = new BitmapImage(new Uri("/EvlaZo;component/Resource/tcg/icon_keymapping_unlock.png", UriKind.Relative));

        /// <summary>
        /// Package-name to app-name lookup. It stays null until initAppsFrop finds the file for a
        /// connected device.
        /// </summary>
        private PropertyOper appsProp = null;

        /// <summary>
        /// 锁定前不是受控状态提示
        /// </summary>
        GameKeysLockSuccess gamekeyLockedSuccess = null;

        public GameKeysLock(Form_Control mainForm)
        {
            this.mainForm = mainForm;

            //初始化游戏热键加锁
            this.initGamehotkeyLockStateAndApp();
        }

        /// <summary>
        /// 初始化游戏热键加锁
        /// </summary>
        private void initGamehotkeyLockStateAndApp()
        {
            // Restores what setGameHotkeyLocked saved, so a lock survives restarts.
            this.IsGameHotkeyLocked = SettingValue.getInstance().getGameHotkeyLockState();
            this.gameHotkeyLockedPackName = SettingValue.getInstance().getSettingValue(EvlaZo.Setting.SettingConstant.HOTKEY_LOCK_CURRENT_APP_PACK);
            this.gameHotkeyLockedAppName = SettingValue.getInstance().getSettingValue(EvlaZo.Setting.SettingConstant.HOTKEY_LOCK_CURRENT_APP_NAME);
        }

        /// <summary>
        /// 设置加锁状态
        /// </summary>
        /// <param name="isLocked"></param>
        public void setGameHotkeyLocked(bool isLocked)
        {

            // Closes any earlier tip first, so each call leaves at most one tip open.
            hideGamekeyLockedSuccess();
            // With no current app, nothing is changed or saved; the tip swaps its normal flag for
            // the warning image.
            if (mainForm.getGameControlMode().getCurrentAppObject() == null)
            {
                gamekeyLockedSuccess = new GameKeysLockSuccess(mainForm);
                gamekeyLockedSuccess.flagImage.Visibility = Visibility.Hidden;
                gamekeyLockedSuccess.flagImageWarn.Visibility = Visibility.Visible;
                gamekeyLockedSuccess.ShowWnd(PropertiesValue.getMessage("tg.setting.item.shortcut.shotkey.lock.noapp.tip"));
                return;
            }

            // Set before the icon update below so the buttons show the new state.
            IsGameHotkeyLocked = isLocked;

            doHandlerForGameHotkeyLockState();

            if (isLocked)
            {
                if (mainForm.getGameControlMode() != null)
                {
                    //设置应用加锁信息
                    string currentPackName = mainForm.getGameControlMode().getCurrentAppObject().getPackName();
                    // Returns "" when no properties file is loaded, so a lock can be saved with an
                    // empty name that getGameHotkeyLockedAppName later retries.
                    string currentAppName = getAppName(currentPackName);
                    gameHotkeyLockedAppName = currentAppName;
                    gameHotkeyLockedPackName = currentPackName;

                    // Persisted so the constructor can restore them.
                    SettingValue.getInstance().saveSettingValue(EvlaZo.Setting.SettingConstant.HOTKEY_LOCK_CURRENT_APP_NAME, currentAppName);
                    SettingValue.getInstance().saveSettingValue(EvlaZo.Setting.SettingConstant.HOTKEY_LOCK_CURRENT_APP_PACK, currentPackName);

                    gamekeyLockedSuccess = new GameKeysLockSuccess(mainForm);
                    gamekeyLockedSuccess.ShowWnd(true);
                }
            }
            else
            {
                if (mainForm.getConnectionLogic() != null && mainForm.getConnectionLogic().IsConnected())
                {
                    // Unlocking restarts control mode for the app the connection reports. The tip
                    // is shown only when connected, and names the app that was locked.
                    mainForm.startControlMode(mainForm.getConnectionLogic().getApkName(), true, true);

                    gamekeyLockedSuccess = new GameKeysLockSuccess(mainForm);
                    gamekeyLockedSuccess.ShowWnd(false);
                }

                // Only memory is cleared. The stored pack and name remain, but getLockedAppObject
                // ignores them while the saved state is false.
                gameHotkeyLockedAppName = null;
                gameHotkeyLockedPackName = null;
            }

            // Saved for both branches, after the in-memory state is final.
            SettingValue.getInstance().saveGameHotkeyLockState(isLocked);

            doHandlerPckRequest();

            //App加锁后刷新其热键属性
            if (mainForm.GameKeysHandler != null)
            {
                // Refreshes hotkeys for the locked app, or for the current app once unlocked.
                mainForm.GameKeysHandler.checkAppIsExistHotkeys(getLockedAppObject());
            }
        }

        private void doHandlerPckRequest()
        {
            try
            {
                if (IsGameHotkeyLocked)
                {
                    if (mainForm.getConnectionLogic() != null)
                    {
                    }
                }
                else
                {
                    if (mainForm.getConnectionLogic() != null)
                    {
                    }

                }
            }
            catch (Exception e)
            {
                Log.UserErr("doHandlerPckRequest exception. " + e.ToString());
            }

        }

        public void hideGamekeyLockedSuccess()
        {
            if (gamekeyLockedSuccess != null)
            {
                gamekeyLockedSuccess.HideWnd();
                gamekeyLockedSuccess = null;
            }

        }

        public void doHandlerForGameHotkeyLockState()
        {
            // Nothing happens while the form is hidden or has no dialog, so the icons keep their
            // old state until this is called again.
            if (mainForm.Visible == true && mainForm.getGameHotKeyShowDlg() != null)
            {
                if (IsGameHotkeyLocked)
                {
                    mainForm.getGameHotKeyShowDlg().c_LockKeyMapBtn.Icon = m_lockedIcon;
                    mainForm.getGameHotKeyShowDlg().s_LockKeyMapBtn.Icon = m_lockedIcon;
                }
                else
                {
                    mainForm.getGameHotKeyShowDlg().c_LockKeyMapBtn.Icon = m_unlockIcon;
                    mainForm.getGameHotKeyShowDlg().s_LockKeyMapBtn.Icon = m_unlockIcon;
                }
            }
        }

        /// <summary>
        /// Replaces the caller's object with the locked app while locked. Unlocked, it returns the
        /// argument unchanged, including null.
        /// </summary>
        public CurrentAppObject getLockedAppObject(CurrentAppObject currentAppObject)
        {
            if (IsGameHotkeyLocked)
            {
                currentAppObject = new CurrentAppObject(getGameHotkeyLockedAppName(), getGameHotkeyLockedPackName());
            }

            return currentAppObject;
        }

        public CurrentAppObject getLockedAppObject()
        {
            if (IsGameHotkeyLocked)
            {
                // Builds a new object on each call, which fills an empty stored pack or name
                // lazily.
                return new CurrentAppObject(getGameHotkeyLockedAppName(), getGameHotkeyLockedPackName());
            }

            return mainForm.getCurrentAppObject();
        }

        /// <summary>
        /// 加载app.properties数据.
        /// 加载放到连接成功后,否则有时候根据imei找不到文件.
        /// </summary>
        public void initAppsFrop()
        {
            // Works only while connected. The file path is Constants.MOBILE_DIR_LOCATION formatted
            // with the device IMEI, and a null IMEI resets the lookup.
            if (mainForm.IsDeviceConnected())
            {
                string storeName = mainForm.getConnectionLogic().deviceInfo.Imei;

                Log.SystemInfo("get curclient storename=" + storeName);

                if (storeName != null)
                {
                    try
                    {
                        string appLocation = string.Format(Constants.MOBILE_DIR_LOCATION, storeName);

                        // A missing file leaves appsProp as it was, so getAppName retries the load
                        // on its next call.
                        if (System.IO.File.Exists(appLocation))
                        {
                            appsProp = new PropertyOper(appLocation);
                        }

                    }
                    catch (Exception e)
                    {
                        // Load failures are logged and swallowed; getAppName then returns "".
                        Log.SystemErr("load app.properties data failed. " + e.ToString());
                    }
                }
                else
                {
                    appsProp = null;
                }
            }

        }

        public string getAppName(string key)
        {
            // Lazy load, repeated on each call while appsProp is still null, for example before a
            // device connects.
            if (appsProp == null)
            {
                initAppsFrop();
            }

            // Returns "" rather than null when no data is loaded or the key is empty.
            if (appsProp == null || StringHelper.IsNullOrEmpty(key))
            {
                return "";
            }

            return StringHelper.UnicodeToString(appsProp.getProperty(key));
        }

        private string getGameHotkeyLockedPackName()
        {
            // An empty stored pack adopts the current app's pack and caches it. A lock restored
            // without a pack therefore binds to whichever app is current at first use.
            if (StringHelper.IsNullOrEmpty(gameHotkeyLockedPackName))
            {
                gameHotkeyLockedPackName = mainForm.getCurrentAppObject().getPackName();
            }

            return gameHotkeyLockedPackName;
        }

        public string getGameHotkeyLockedAppName()
        {

            // If the lookup yields "", the name stays empty and is looked up again on the next
            // call.
            if (StringHelper.IsNullOrEmpty(gameHotkeyLockedAppName))
            {
                gameHotkeyLockedAppName = getAppName(getGameHotkeyLockedPackName());
            }

            return gameHotkeyLockedAppName;
        }

        #region Gamehotkeylock appname


        /// <summary>
        /// Repositions the visible tip window; errors are logged, not thrown.
        /// </summary>
        public void MoveWnds()
        {
            try
            {
                if (gamekeyLockedSuccess != null && gamekeyLockedSuccess.IsVisible)
                {
                    gamekeyLockedSuccess.moveDialog();
                }
            }
            catch (Exception e)
            {
                Log.SystemErr("kmaplck - MoveWnds Exception. " + e.ToString());
            }
        }
        #endregion

    }
}
