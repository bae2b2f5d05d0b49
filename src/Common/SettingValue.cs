/*
 * Keeps user settings in a properties file under the temp path, seeding it from the shipped
 * defaults on first use, and exposes typed getters and setters for single flags. One lazily
 * created instance owns a PropertyOper, and every save rewrites the whole file at once.
 * getSettingValue, isExistKey and the hotkey and screenshot getters reload from disk first; the
 * other getters read the in-memory table as of the last reload or save. Bools are stored through
 * ToString, so they appear as 'True' or 'False' and are compared case-insensitively.
 */
using System.Drawing;
using System.IO;

namespace EvlaZo.Common
{
    class SettingValue
    {
        static SettingValue instance;
        PropertyOper settings = null;

        private SettingValue()
        {
            string settingPath = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "resource";
            string file = settingPath + Path.DirectorySeparatorChar + Constants.SETTING_FILE;
            if(!File.Exists(file))
            {
                if(!Directory.Exists(settingPath))
                {
                    Directory.CreateDirectory(settingPath);
                }
                // An empty file is created first so the path exists even when no defaults are
                // present; the copy then overwrites it.
                File.Create(file).Close();
                string defaults = Constants.APP_RUN_PATH() + "resource" + Path.DirectorySeparatorChar + Constants.SETTING_FILE;
                // The shipped defaults seed the user file, so first-run saves land there too.
                if (File.Exists(defaults)) File.Copy(defaults, file, true);
            }
            settings = new PropertyOper(file);
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same one afterwards.
        /// </summary>
        public static SettingValue getInstance()
        {
            if(instance == null)
            {
                instance = new SettingValue();
            }
            return instance;
        }

        public string getSettingValue(string key)
        {
            // Reloading first picks up edits made to the file since the last read. Returns '' for
            // a missing key and for a null or empty value.
            reloadSettingFile();
            if(settings.ContainsKey(key))
            {
                object value = settings[key];
                if(!StringHelper.IsNullOrEmpty(value))
                {
                    return value.ToString();
                }
            }
            return string.Empty;
        }

        public void saveSettingValue(string key,object value)
        {
            // Both branches end in Update, directly or through addProperty, or in Add. A changed
            // key therefore moves to the end of the file order, and Save rewrites the whole file
            // immediately.
            if (settings.ContainsKey(key))
            {
                settings.Update(key, value);
            }
            else
            {
                settings.addProperty(key, value);
            }
            settings.Save();
        }
        private void reloadSettingFile()
        {
            settings.reload();
        }

        public bool isExistKey(string key)
        {
            reloadSettingFile();
            return settings.ContainsKey(key);
        }

        /**
         * 鼠标是否共享的状态 , 是否显示.
         */
        public void tgShowDeviceMouse(bool flag)
        {
            saveSettingValue("TG_SHOW_DEVICE_MOUSE",flag);
        }

        public bool gettgShowDeviceMouse()
        {
            // Reads the in-memory table without reloading. A missing or empty value gives false;
            // any case of 'true' gives true, which covers the 'True' written by saving a bool.
            bool retVal = false;
            if(settings.ContainsKey("TG_SHOW_DEVICE_MOUSE"))
            {
                object value = settings["TG_SHOW_DEVICE_MOUSE"];
                if(!StringHelper.IsNullOrEmpty(value))
                {
                    retVal = StringHelper.EqualsIgnoreCase("true",value.ToString());
                }
            }
            return retVal;
        }

        /**
         * 某些游戏锁定鼠标后 ， 游戏关闭 ， 鼠标还是不显示 。 需要手动通知游戏插件解除锁定 。 
         */
        public void saveLockMouseTip(bool flag)
        {
            saveSettingValue("GAME_CONTROL_LOCK_MOUSE_TIP",flag);
        }
        public bool getLockMouseTip()
        {
            // Unlike most flags here, this one defaults to true when the key is missing or empty.
            bool retVal = true;
            if (settings.ContainsKey("GAME_CONTROL_LOCK_MOUSE_TIP"))
            {
                object value = settings["GAME_CONTROL_LOCK_MOUSE_TIP"];
                if (!StringHelper.IsNullOrEmpty(value))
                {
                    retVal = StringHelper.EqualsIgnoreCase("true", value.ToString());
                }
            }
            return retVal;
        }


        //保存最后一次窗口的位置坐标
        public void saveWindowsLocation(string value, Point point, int width, int height , int rotatelimit)
        {
            try
            {
                // Stores 'x,y,width,height,rotatelimit' under the given key. The previous value is
                // only logged, and failures are logged rather than thrown.
                string pre = settings.getProperty(value);
                Log.UserDebug("Now the dialog loction and size value - { " + pre + " }.");
                saveSettingValue(value, point.X + "," + point.Y + "," + width + "," + height + "," + rotatelimit);
            }
            catch(System.Exception e)
            {
                Log.UserErr("saveWindowsLocation Exception.  " + e.ToString());
            }
        }

        //获取最后一次记录的坐标
        public string getWindowsLocation(string value)
        {
            // Reads the in-memory table. A stored value is returned unchanged, in the same
            // five-field format.
            string val = settings.getProperty(value);
            if(!StringHelper.IsNullOrEmpty(val))
            {
                return val;
            }
            else
            {
                int width = 0;
                int height = 0;
                int locationX = 0;
                int locationY = 0;
                string s = null;
                int sWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
                int sHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
                // With no stored value, the window width is 70% of the primary working-area width,
                // the height is that width scaled by Constants.RESOLUTION, and the window is
                // centered. Example: a working area 1920 wide gives width 1344 and x = 960 - 672 =
                // 288; the last field is 0.
                width = ((int)((sWidth) * 0.7));
                height = (int)(width * Constants.RESOLUTION);
                locationX = ((sWidth) / 2) - (width / 2);
                locationY = ((sHeight) / 2) - (height / 2);

                s = locationX.ToString() + "," + locationY.ToString() + "," + width.ToString() + "," + height.ToString() + "," + "0";

                return s;
            }
        }

        /**
         * 获取鼠标滚轮 移动的频率 . 
        */
        public double getMouseWheelPix()
        {
            // Starts at 0.1. An unparsable value falls back to 0.1 through ParseDouble, and
            // anything above 0.5 is reset to 0.1, so '0.3' gives 0.3 and '0.8' gives 0.1. An
            // exception leaves the current value.
            double pix = 0.1;
            try
            {
                if(settings.ContainsKey("MOUSE_WHEEL_EVENT_PIX"))
                {
                    object value = settings["MOUSE_WHEEL_EVENT_PIX"];
                    Log.UserInfo("getMouseWheelPix pix is [ " + value +" ]");
                    pix = StringHelper.ParseDouble(value.ToString(),0.1);
                }
                if(pix > 0.5)
                {
                    pix = 0.1;
                }
            }catch(System.Exception){

            }
            return pix;
        }

        /**
        * 手机静置时 , 是否自动休眠. true 为手机自动休眠  , false 表示不休眠
        */
        public bool getMobilePhoneAutoSleep()
        {
            // Reads the in-memory table; the result is false unless the value is some case of
            // 'true'.
            if (settings.ContainsKey("MOBILE_PHONE_QUTO_SLEEP"))
            {
                object value = settings["MOBILE_PHONE_QUTO_SLEEP"];
                if (!StringHelper.IsNullOrEmpty(value ))
                {
                    return StringHelper.EqualsIgnoreCase(value.ToString() , "true");
                }
            }
            return false;
        }

        /**
         * 保存手机自动休眠的状态值
         */
        public void saveMobilePhoneAutoSleep(bool flag)
        {
            saveSettingValue("MOBILE_PHONE_QUTO_SLEEP",flag);
        }

        public void saveMobileBrightness(bool flag)
        {
            saveSettingValue("SETTING_MOBILE_BRIGHTNESS", flag);
        }
        public bool getMobileBrightness()
        {
            if (settings.ContainsKey("SETTING_MOBILE_BRIGHTNESS"))
            {
                object value = settings["SETTING_MOBILE_BRIGHTNESS"];
                if (!StringHelper.IsNullOrEmpty(value))
                {
                    return StringHelper.EqualsIgnoreCase(value.ToString(), "true");
                }
            }
            return false;
        }

        public void saveSecondTipVal(string value)
        {
            // getInstance() returns this same single instance, so this behaves like calling
            // saveSettingValue directly.
            getInstance().saveSettingValue(Constants.USER_HELP_SECOND_TIP_VAL, value);
        }
        public int getSecondTipVal()
        {
            // isExistKey and getSettingValue each reload the file. No key or an empty value
            // returns USER_HELP_SECOND_TIP_DEFUALT_VAL, and a non-numeric value returns 0 through
            // ParseInt's fallback.
            if(getInstance().isExistKey(Constants.USER_HELP_SECOND_TIP_VAL))
            {
                string settingVal = getInstance().getSettingValue(Constants.USER_HELP_SECOND_TIP_VAL);
                if(!StringHelper.IsNullOrEmpty(settingVal))
                {
                    return StringHelper.ParseInt(settingVal,0);
                }
            }
            return Constants.USER_HELP_SECOND_TIP_DEFUALT_VAL;
        }

        public bool IsShowLockMobileAppDialog() {

            // Reloads through getSettingValue. A missing key gives '' and so false.
            string atomicValue = getSettingValue("LOCK_TC_GAMES_APP");
    
            return StringHelper.EqualsIgnoreCase(atomicValue.ToString(),"true");
        }

        public void ShowLockMobileAppDialog(bool val) {
            // Stored in lowercase as 'true' or 'false', unlike the other flags, which save the
            // bool's ToString.
            saveSettingValue("LOCK_TC_GAMES_APP",val.ToString().ToLower());
        } 

        public bool getGameHotkeyLockState()
        {
            try
            {
                reloadSettingFile();
                // Reloads first so a state written to the file elsewhere is seen. Read errors are
                // logged and give false.
                string val = settings.getProperty(Setting.SettingConstant.HOTKEY_LOCK_CURRENT_STATE);
                if (StringHelper.IsNullOrEmpty(val))
                {
                    return false;
                }

                return StringHelper.EqualsIgnoreCase("true", val);
            }
            catch (System.Exception e)
            {
                Log.SystemErr("getGameHotkeyLockState - error. " + e.ToString());
            }
            return false;
        }

        public void saveGameHotkeyLockState(bool flag)
        {
            saveSettingValue(Setting.SettingConstant.HOTKEY_LOCK_CURRENT_STATE,flag);
        }

        public bool getIsNeedSmageSeekScreenshot()
        {
            try
            {
                // As in getGameHotkeyLockState: reload, then only 'true' in any case counts, and
                // errors give false.
                reloadSettingFile();
                string val = settings.getProperty("IMAGE_SEEK_SCREENSHOT");
                if (StringHelper.IsNullOrEmpty(val))
                {
                    return false;
                }

                return StringHelper.EqualsIgnoreCase("true", val);
            }
            catch (System.Exception e)
            {
                Log.SystemErr("getIsNeedSmageSeekScreenshot - error. " + e.ToString());
            }

            return false;
        }

        public void saveIsNeedSmageSeekScreenshot(bool flag)
        {
            saveSettingValue("IMAGE_SEEK_SCREENSHOT", flag);
        }

        public void saveOpenSmartFunc(string key, bool val)
        {
            saveSettingValue(key, val);
        }
        
        public bool getOpenSmartFunc(string key)
        {
            return StringHelper.EqualsIgnoreCase(getSettingValue(key), "true");
        }

        public void saveTipForSmartUse(bool flag)
        {
            saveSettingValue("TIP_FOR_SMART_USE_NO_PROMPT", flag);
        }

        public bool getTipForSmartUse()
        {
            return StringHelper.EqualsIgnoreCase(getSettingValue("TIP_FOR_SMART_USE_NO_PROMPT"), "true");
        }

        public void saveThaLockAppTip(string key, bool val) {
            // The composed key 'THA_NEEDLOCK_APP_TIP|' + key must not contain '=', ':' or
            // whitespace. Load ends a key at the first such unescaped character when the file is
            // read back.
            saveSettingValue("THA_NEEDLOCK_APP_TIP|"+key, val);
        }

        public bool getThaLockAppTip(string key)
        {
            return StringHelper.EqualsIgnoreCase(getSettingValue("THA_NEEDLOCK_APP_TIP|" + key), "true");
        }

        public bool getSoftwareNature() {
            // 获取软件适用地区： true为国际版，false为国内版 
            return StringHelper.EqualsIgnoreCase(getSettingValue("INTERNATIONAL"), "true");
        }

        //投屏开启应用后上锁弹起
        public void saveProjectionLockAppTip(string key, bool val)
        {
            // Same composed-key rule as the other '|' keys; getProjectionLockAppTip must use the
            // identical prefix to find it.
            saveSettingValue("CLICK_START_NOW|" + key, val);
        }

        public bool getProjectionLockAppTip(string key)
        {
            return StringHelper.EqualsIgnoreCase(getSettingValue("CLICK_START_NOW|" + key), "true");
        }

        public void saveLockAppTip(string key, bool val)
        {
            saveSettingValue("LOCK_TC_GAMES_APP_TIP|" + key, val);
        }

        public bool getLockAppTip(string key)
        {
            return StringHelper.EqualsIgnoreCase(getSettingValue("LOCK_TC_GAMES_APP_TIP|" + key), "true");
        }

        public void ShowMouseOnMobileDlgOnlyOneceForNewUser(bool flag)
        {
            saveSettingValue("SHOW_MOUSE_SET_DLG_ONECE_FOR_NEW_USER", flag);
        }

        public bool GetShowMouseOnMobileDlgOnlyOneceForNewUser()
        {
            // Defaults to true when the key is absent or empty; only a stored value other than
            // some case of 'true' makes it false.
            bool retVal = true;
            if (settings.ContainsKey("SHOW_MOUSE_SET_DLG_ONECE_FOR_NEW_USER"))
            {
                object value = settings["SHOW_MOUSE_SET_DLG_ONECE_FOR_NEW_USER"];
                if (!StringHelper.IsNullOrEmpty(value))
                {
                    retVal = StringHelper.EqualsIgnoreCase("true", value.ToString());
                }
            }
            return retVal;
        }

        /** ==================SCREEN_RECORD_NOT_VIP_TIP==================*/
        public void saveScreenRecordTip(string key, bool val)
        {
            saveSettingValue("SCREEN_RECORD_NOT_VIP_TIP|" + key, val);
        }

        public bool getScreenRecordTip(string key)
        {
            return StringHelper.EqualsIgnoreCase(getSettingValue("SCREEN_RECORD_NOT_VIP_TIP|" + key), "true");
        }
        /** ==================SCREEN_RECORD_NOT_VIP_TIP==================*/

        public void ShowLockKeyMapOneceForNewUser(bool flag)
        {
            saveSettingValue("SHOW_LOCK_KEY_MAP_ONECE_FOR_NEW_USER", flag);
        }

        public bool GetShowLockKeyMapOneceForNewUser()
        {
            // Same default-true rule as the mouse dialog flag above.
            bool retVal = true;
            if (settings.ContainsKey("SHOW_LOCK_KEY_MAP_ONECE_FOR_NEW_USER"))
            {
                object value = settings["SHOW_LOCK_KEY_MAP_ONECE_FOR_NEW_USER"];
                if (!StringHelper.IsNullOrEmpty(value))
                {
                    retVal = StringHelper.EqualsIgnoreCase("true", value.ToString());
                }
            }
            return retVal;
        }
    }
}
