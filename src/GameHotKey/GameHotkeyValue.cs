/*
 * Loads, lists, saves and deletes game hotkey templates kept as property files in a custom folder
 * and in a new and an old official folder. The constructor picks one file by the keyboard file
 * name and loads it into the shared settings object, which getAllHotkeys, getAllInputkeys,
 * getHotkeyVersion and deleteCurFile then read or clear. getAllInputkeys also parses coordinate
 * strings and caches the direction, slide and perspective geometry that the four geometry getters
 * return, so those give 0 or an empty point until it has run. The listing methods scan a folder
 * for names similar to the prefix and read each match through readFileContent into a bean. save
 * and saveToOfficial overwrite a whole file from a map, while modifyPropertiesInFile merges keys
 * into one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Model;

namespace EvlaZo.GameHotKey
{
    /// <summary>
    /// 2019.06.21
    /// </summary>
    public class GameHotkeyValue
    {
        /// <summary>
        /// Used only to ask the web user handler whether the user is VIP, which widens which local
        /// files readAllSimilarLocalFile lists.
        /// </summary>
        private Form_Control mainForm;
        /// <summary>
        /// Loaded once in the constructor from the chosen template file; stays null if that load
        /// threw, in which case getHotkeyVersion and getAllHotkeys return their defaults.
        /// </summary>
        private PropertyOper settings = null;

        /// <summary>
        /// Exposes the same object as getSettings; assigning here changes what getAllHotkeys,
        /// getAllInputkeys and getHotkeyVersion read, without touching any file.
        /// </summary>
        public PropertyOper Settings
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
            }
        }

        /// <summary>
        /// 游戏的简称：如demacia;windows;yys5
        /// </summary>
        private string prefixFileName;

        /// <summary>
        /// Returned by getHotkeyVersion when no settings are loaded or the version key is missing
        /// or empty.
        /// </summary>
        public static int INVALID_VERSION = 0;

        /// <summary>
        /// 默认宏文件名称
        /// </summary>
        private string keyboardFileName = "gamekeyboard.properties";

        /// <summary>
        /// 方向轮盘圆心半径
        /// </summary>
        private int directionCircle = 0;
        /// <summary>
        /// 滑动区域圆心半径
        /// </summary>
        private int slideCircle = 0;
        /// <summary>
        /// 侧方视角滑动点
        /// </summary>
        private Point slidePerspectivePoint;
        /// <summary>
        /// 方向轮盘圆心位置
        /// </summary>
        private Point directionCenterPoint;

        /// <summary>
        /// A property key, not a value: getHotkeyVersion looks this name up in the loaded settings.
        /// </summary>
        private string appKeyScriptVersion = "appKeyScriptVersion";


        /// <summary>
        /// Chooses the file that backs this instance and loads it. Example: fileName "yys5" gives a
        /// keyboard file name of "yys5" plus the hotkey suffix, while a null or empty name keeps
        /// "gamekeyboard.properties". Passing isReadSystemSetting = true skips the custom file on
        /// the first check, but when neither official folder has the file, the last branch still
        /// points at the custom path, so an existing custom file is then loaded anyway.
        /// </summary>
        public GameHotkeyValue(Form_Control mainForm, string fileName, bool isReadSystemSetting)
        {
            this.mainForm = mainForm;
            prefixFileName = fileName;
            //文件名字转换为游戏名称和账户名字的组合
            if (!StringHelper.IsNullOrEmpty(fileName))
            {
                setKeyboardFileName(fileName + GameHotkeyConstant.HOTKEY_FILE_SUFFIX);
            }

            string settingfile = "";
            string resultFolder = "";
            // Both official paths use the same file name; the new folder is checked before the old
            // one.
            string systemSettingFile = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
            string systemSettingFileOld = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER_OLD + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();

            //根据该名称搜索官方模板目录下的文件的存在性，优先选择用户自定义的
            //读取自定义模板的逻辑是如果自定义模板不存在，则读取同名的官方模板
            //如果官方模板也不存在，则读取hntool的自定义模板，否则创建hntool的自定义模板
            string customSettingFile = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
            // The custom file wins only when the caller did not ask for the official setting and
            // the file is already on disk.
            if (!isReadSystemSetting && File.Exists(customSettingFile))
            {
                settingfile = customSettingFile;
                resultFolder = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER;
            }
            else
            {
                if (File.Exists(systemSettingFile))
                {
                    settingfile = systemSettingFile;
                    resultFolder = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER;
                }
                else if (File.Exists(systemSettingFileOld))
                {
                    settingfile = systemSettingFileOld;
                    resultFolder = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER_OLD;
                }
                else
                {
                    // Chosen even when this file does not exist yet; the folder is created below
                    // and PropertyOper is given the path as it stands.
                    settingfile = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + 
                        System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                    resultFolder = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER;
                }
            }
            // Creates only the folder of the chosen file; the other hotkey folders are left as
            // they are.
            if (!Directory.Exists(resultFolder))
            {
                Directory.CreateDirectory(resultFolder);
            }

            // A failure is logged and leaves settings null; the file-level methods of this
            // instance still work, since they build their own paths.
            try
            {
                settings = new PropertyOper(settingfile);
            }
            catch (Exception e)
            {
                Log.UserErr("Load WORDS_FILE file failed :  " + e.ToString());
            }
        }

        /// <summary>
        /// Decides whether targetName, a file name with its extension, belongs to the sourceName
        /// family; both listing methods use it for each file they scan.
        /// </summary>
        public bool checkWhetherSimilar(string sourceName, string targetName)
        {
            // Exact match ignoring case: "yys5" plus the suffix, upper-cased, must equal the
            // upper-cased target.
            if ((sourceName + GameHotkeyConstant.HOTKEY_FILE_SUFFIX).ToUpper().Equals(targetName.ToUpper()))
            {
                return true;
            }
            // Otherwise a file counts as similar when the source name is directly followed by "("
            // and at least one non-")" character. Example: source "yys5" matches a name containing
            // "yys5(2)". The source name is matched literally (a package's dots included), and this
            // check is case-sensitive unlike the exact check.
            return Regex.IsMatch(targetName, "(?<="+ Regex.Escape(sourceName) + @"\()[^\)]+");
        }

        public Dictionary<string, string> readAllSimilarOfficialile()
        {
            Dictionary<string, string> resultMap = new Dictionary<string, string>();
            try
            {
                // Only one folder is scanned: the new official folder when it exists, otherwise
                // the old one, so files in the old folder are not listed while the new folder
                // exists.
                string settingfilePath = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER;
                if (!Directory.Exists(settingfilePath))
                {
                    settingfilePath = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER_OLD;
                }
                if (Directory.Exists(settingfilePath))
                {
                    DirectoryInfo directoryinfo = new DirectoryInfo(settingfilePath);
                    // Builds a map from script id to file name, group separator and version for
                    // each official file similar to prefixFileName. An exception anywhere stops
                    // the scan and returns what was gathered so far; an empty map means nothing
                    // matched or neither folder exists.
                    foreach (FileInfo f in directoryinfo.GetFiles())
                    {
                        bool isMatched = checkWhetherSimilar(prefixFileName, f.Name);
                        if (isMatched)
                        {
                            // Files that are missing or fail to read give null and are skipped.
                            GamehotkeySetNormalBean hotkeyBean = readFileContent(f.FullName, true);
                            if (hotkeyBean != null)
                            {
                                // A duplicate id gets "_" and a random number from 0 to 99
                                // appended, since Next(100) excludes 100; e.g., two files with id
                                // "12" give "12" and something like "12_37".
                                if (resultMap.ContainsKey(hotkeyBean.id))
                                {
                                    hotkeyBean.id = hotkeyBean.id + "_" + new Random().Next(100);
                                }
                                // The value is the file name without its extension, the separator,
                                // then the version read by readFileContent, which is "-1" when the
                                // file stores none.
                                resultMap.Add(hotkeyBean.id, hotkeyBean.fileName + GameHotkeyConstant.SCRIPT_OFFICIAL_GROUP_SEPARATOR
                                    + hotkeyBean.appKeyScriptVersion);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("readAllSimilarOfficialile. " + e.ToString());
            }
            return resultMap;
        }

        /// <summary>
        /// Deletes the named official file, trying the new folder first and the old one only when
        /// the new path is absent, so at most one file is removed. fileName is given without the
        /// suffix.
        /// </summary>
        public void deleteSystemFile(string fileName)
        {
            try
            {
                fileName += GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
                string resultFileName = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + fileName;
                if (!File.Exists(resultFileName))
                {
                    resultFileName = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER_OLD + System.IO.Path.DirectorySeparatorChar + fileName;
                }
                if (File.Exists(resultFileName))
                {
                    File.Delete(resultFileName);
                }
                // Logged whether or not a file was actually found and deleted.
                Log.UserInfo("deleteSystemFile - delete the official hotkey file. fileName = { " + fileName + " }.");
            }
            catch (Exception e)
            {
                Log.UserErr("deleteSystemFile - delete the official hotkey file error. " + e.ToString());
            }
        }

        /// <summary>
        /// Lists the custom files for prefixFileName as a JSON array of beans, newest first, each
        /// with a description unique within the list. Returns null when prefixFileName is empty,
        /// the custom folder is missing or an exception occurs, and an empty array when nothing
        /// matches. Renamed duplicates are written back to their files, so calling this changes
        /// files on disk.
        /// </summary>
        public Newtonsoft.Json.Linq.JArray readAllSimilarLocalFile()
        {
            Newtonsoft.Json.Linq.JArray resultArray = null;
            if (StringHelper.IsNullOrEmpty(prefixFileName))
            {
                return resultArray;
            }
            try
            {
                string resultDataFolder = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER;
                if (Directory.Exists(resultDataFolder))
                {
                    List<string> list = new List<string>();
                    List<GamehotkeySetNormalBean> bean = new List<GamehotkeySetNormalBean>();
                    DirectoryInfo directoryinfo = new DirectoryInfo(resultDataFolder);
                    // index numbers the beans that have no description, in folder enumeration
                    // order: the first gets the default text, the next the default text followed
                    // by "(1)", then "(2)". These defaults stay in memory only, unless the
                    // renaming step below changes that bean and saves it.
                    int index = 0; string defaultScriptDescription = GameHotkeyConstant.KEYCONFIG_LOCAL_DEFSTR;
                    foreach (FileInfo f in directoryinfo.GetFiles())
                    {
                        bool isMatched = false;
                        // Non-VIP users see only the exact file name, ignoring case, while VIP
                        // users also see the numbered variants matched by checkWhetherSimilar.
                        if (!mainForm.getWebUserHandler().isVip())
                        {
                            if (StringHelper.EqualsIgnoreCase(prefixFileName + GameHotkeyConstant.HOTKEY_FILE_SUFFIX, f.Name))
                            {
                                isMatched = true;
                            }
                        }
                        else
                        {
                            isMatched = checkWhetherSimilar(prefixFileName, f.Name);
                        }
                        if (isMatched)
                        {
                            // Passing true asks for the content string as well; a null result
                            // skips the file.
                            GamehotkeySetNormalBean hotkeyBean = readFileContent(f.FullName, true);
                            if (hotkeyBean != null)
                            {
                                if (hotkeyBean.scriptDescription == null || StringHelper.IsNullOrEmpty(hotkeyBean.scriptDescription))
                                {
                                    if (index > 0)
                                    {
                                        hotkeyBean.scriptDescription = defaultScriptDescription + "(" + index + ")";
                                    }
                                    else
                                    {
                                        hotkeyBean.scriptDescription = defaultScriptDescription;
                                    }
                                    index++;
                                }
                                bean.Add(hotkeyBean);
                                // list gathers every description, defaults included, so the
                                // renaming below avoids any name already used by a listed bean.
                                list.Add(hotkeyBean.scriptDescription);
                            }
                        }
                    }
                    // Sorting comes before renaming, so the newest file keeps a shared description
                    // and the older ones get the numbered names. lastModified is a Windows file
                    // time, so a larger value is more recent.
                    if (bean != null && bean.Count > 0)
                    {
                        //按最后修改时间排序
                        bean = bean.OrderByDescending(s => s.lastModified).ToList();
                    }
                    // checkList holds the original descriptions in sorted order; the count of
                    // earlier equal entries picks the starting number for a rename.
                    List<string> checkList = new List<string>();
                    foreach (GamehotkeySetNormalBean dt in bean)
                    {
                        //防止脚本描述相同
                        string tempStr = dt.scriptDescription;
                        // Example: three beans described "A" and none called "A(1)": the first
                        // keeps "A", the second gets "A(1)" with one earlier "A", the third "A(2)"
                        // with two. If "A(1)" already existed, the loop moves the second to
                        // "A(2)", and the third starts at 2 and moves on to "A(3)".
                        if (checkList.Contains(tempStr))
                        {
                            index = checkList.Count(s => s == tempStr);
                            string tempStr2 = tempStr + "(" + index + ")";
                            //根据已有名称检查是否符合命名规则
                            while (list.Contains(tempStr2))
                            {
                                tempStr2 = tempStr + "(" + (++index) + ")";
                            }
                            dt.scriptDescription = tempStr2;
                            // Reserving the new name makes later duplicates skip it.
                            list.Add(tempStr2);
                            //将修改后的脚本描述保存至文件
                            ConcurrentDictionary<string, string> result = new ConcurrentDictionary<string, string>();
                            // Only the description key is sent, so modifyPropertiesInFile updates
                            // that one property and leaves the rest of the file as it was.
                            Constants.addDataToTable(result, "SCRIPT_DESCRIPTION", tempStr2);
                            // The path is rebuilt from the bean's file name, which has no
                            // extension, plus the hotkey suffix inside the custom folder.
                            modifyPropertiesInFile(resultDataFolder + 
                                System.IO.Path.DirectorySeparatorChar + dt.fileName + GameHotkeyConstant.HOTKEY_FILE_SUFFIX, result);
                        }
                        // The original description is recorded even when the bean was renamed;
                        // that count drives the numbering above.
                        checkList.Add(tempStr);
                    }
                    // Serialises the sorted and renamed beans; an empty list gives an empty array.
                    resultArray = Newtonsoft.Json.Linq.JArray.FromObject(bean);
                }
            }
            catch (Exception e)
            {
                Log.UserErr("readAllSimilarLocalFile - error. " + e.ToString());
            }
            return resultArray;
        }

        /// <summary>
        /// Merges key/value pairs into an existing property file: keys already present are updated,
        /// new ones added, all others left alone, then the file is saved. A missing file is skipped
        /// without logging; load or save errors are logged and not rethrown.
        /// </summary>
        private void modifyPropertiesInFile(string settingfile, ConcurrentDictionary<string, string> result)
        {
            if (File.Exists(settingfile))
            {
                try
                {
                    PropertyOper settingOper = new PropertyOper(settingfile);
                    //选择性修改覆盖：有则修改值否则新增属性
                    foreach (string key in result.Keys)
                    {
                        if (settingOper.ContainsKey(key))
                        {
                            settingOper.Update(key, result[key]);
                        }
                        else
                        {
                            settingOper.addProperty(key, result[key]);
                        }
                    }
                    settingOper.Save();
                }
                catch (Exception e)
                {
                    Log.UserErr("modifyPropertiesInFile - modify property file failed.  " + e.ToString());
                }
            }
        }

        /// <summary>
        /// 2019.06.21
        /// </summary>
        /// <param name="readFile">模板文件的路径</param>
        /// <param name="isScriptContentStr"></param>
        /// <returns></returns>
        public GamehotkeySetNormalBean readFileContent(string readFile, bool isScriptContentStr)
        {
            GamehotkeySetNormalBean gamehotkeyBean = null;
            if (File.Exists(readFile))
            {
                try
                {
                    // Read into a local, so listing templates leaves this instance's own
                    // settings in place.
                    PropertyOper settings = new PropertyOper(readFile);
                    string key = settings.getProperty(GameHotkeyConstant.SCRIPT_ID, "0");
                    string scriptDescription = StringHelper.UnicodeToString(settings.getProperty(GameHotkeyConstant.SCRIPT_DESCRIPTION, ""));
                    string scriptExplain = StringHelper.UnicodeToString(settings.getProperty(GameHotkeyConstant.SCRIPT_EXPLAIN, ""));
                    
                    StringBuilder sb = new StringBuilder();
                    // The content string holds one "key=value" line per property, each ended by
                    // "\n", in the order PropertyOper lists its keys.
                    foreach(string k in settings.Keys)
                    {
                        if(isScriptContentStr)
                        {
                            sb.Append(string.Format("{0}={1}\n", k, settings[k]));
                        }
                        else
                        {
                            sb.Append(string.Format("{0}={1}\n", k, settings[k]));
                        }
                    }

                    // lastModified is the last write time as a Windows file time, 100-nanosecond
                    // ticks since 1601 in UTC, which readAllSimilarLocalFile sorts on.
                    FileInfo fi = new FileInfo(readFile);
                    // The bean's file name has no folder and no extension; readAllSimilarLocalFile
                    // adds the suffix back when it writes a renamed description.
                    string configFileName = Path.GetFileNameWithoutExtension(readFile);
                    gamehotkeyBean = new GamehotkeySetNormalBean(scriptDescription, scriptExplain, sb.ToString(), configFileName);
                    gamehotkeyBean.id = key;
                    gamehotkeyBean.appKeyScriptVersion = settings.getProperty(GameHotkeyConstant.APPKEYSCRIPTVERSION, "-1");
                    gamehotkeyBean.lastModified = fi.LastWriteTime.ToFileTime();
                }
                catch (Exception e)
                {
                    Log.UserErr("readFileContent - Load WORDS_FILE file failed.  " + e.ToString());
                }
            }
            return gamehotkeyBean;
        }

        private string UnicodeToString(string unicode)
        {
            string dst = "";
            string[] tempStr = unicode.Split('u');

            for (int i = 1; i < tempStr.Length; i++)
            {

                dst += (Char)int.Parse(tempStr[i], System.Globalization.NumberStyles.HexNumber);

            }
            return dst;
        }

        private string StringToUnicode(string value)
        {
            byte[] resultBytes = System.Text.Encoding.Unicode.GetBytes(value);
            //output
            System.Text.StringBuilder resultUnicode = new System.Text.StringBuilder();
            for (int index = 0; index < resultBytes.Length; index += 2)
            {
                resultUnicode.AppendFormat("u{0}{1}", resultBytes[index + 1].ToString("x").PadLeft(2, '0'), resultBytes[index].ToString("x").PadLeft(2, '0'));
            }
            return resultUnicode.ToString();
        }

        /// <summary>
        /// 2019.06.21
        /// 删除本地配置文件
        /// </summary>
        public void deleteCurFile()
        {
            try
            {
                // Only the custom copy is deleted; official files stay. The in-memory settings are
                // cleared afterwards, so an exception in the delete skips the clear, and both
                // cases are logged rather than thrown.
                string settingfile = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                if (File.Exists(settingfile))
                {
                    File.Delete(settingfile);
                }
                settings.ClearContent();
            }
            catch (Exception e)
            {
                Log.UserErr("deleteCurFile - delete the hotkey file error.   " + e.ToString());
            }
        }

        /// <summary>
        /// 2019.06.21 
        ///  保存到本地目录下
        /// </summary>
        /// <param name="map"></param>
        public void save(Dictionary<string, object> map)
        {
            string settingfile = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER;
            if (!Directory.Exists(settingfile))
            {
                Directory.CreateDirectory(settingfile);
            }
            settingfile = settingfile + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();

            // File.Create returns an open stream; closing it at once releases the file before
            // PropertyOper opens the same path.
            if (!File.Exists(settingfile))
            {
                try
                {
                    File.Create(settingfile).Close();
                    Log.UserInfo("Game hotkey setting - save the hotkey file path is { " + settingfile + " }.");
                }
                catch (IOException e)
                {
                    Log.UserErr("Create WORDS_FILE file failed.  " + e.ToString());
                }
            }

            try
            {
                PropertyOper userOption = new PropertyOper(settingfile);
                // Clearing first makes the save a full replace rather than the merge done by
                // modifyPropertiesInFile.
                userOption.ClearContent();
                foreach (string key in map.Keys)
                {
                    userOption.addProperty(key, map[key]);
                }
                userOption.Save();
            }
            catch (Exception e)
            {
                Log.UserErr("Game hotkey setting - game hotkey file saved failure.   " + e.ToString());
            }
        }

        /// <summary>
        /// 2019.07.09 
        ///    保存到官方目录下
        /// </summary>
        /// <param name="map"></param>
        public void saveToOfficial(ConcurrentDictionary<string, object> map)
        {
            string settingfile = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER;
            if (!File.Exists(settingfile))
            {
                Directory.CreateDirectory(settingfile);
            }
            settingfile = settingfile + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
            if (!File.Exists(settingfile))
            {
                try
                {
                    File.Create(settingfile).Close();
                    Log.UserInfo("Game hotkey setting - save the Official hotkey file path is { " + settingfile + " }.");
                }
                catch (IOException e)
                {
                    Log.UserErr("Create WORDS_FILE file failed.   " + e.ToString());
                }
            }
            try
            {
                // The loaded settings of this instance are not refreshed by this write.
                PropertyOper userOption = new PropertyOper(settingfile);
                userOption.ClearContent();
                foreach (string key in map.Keys)
                {
                    userOption.addProperty(key, map[key]);
                }
                userOption.Save();
            }
            catch (Exception e)
            {
                Log.UserErr("Game hotkey setting - game Official hotkey file saved failure.   " + e.ToString());
            }
        }

        /// <summary>
        /// 2019.06.21
        /// </summary>
        public void checkAndGenerateLocalDefFileByOfficial()
        {
            if (checkIsExist())
            {
                string sysPropFile = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                // Only the new official folder is copied from: if checkIsExist succeeded because
                // of the old folder, this check fails and nothing is copied.
                if (File.Exists(sysPropFile))
                {
                    // An existing file at this path is overwritten by copyFile.
                    string localPropFile = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + prefixFileName
                        + GameHotkeyConstant.SCRIPT_OFFICIAL_ACTIVE + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
                    //保证本机存在自定义脚本
                    copyFile(sysPropFile, localPropFile);
                }
            }
        }

        //检查文件是否存在，将hntool自定义脚本与官方脚本进行覆盖
        public bool checkIsExist()
        {
            // Returns true only when the custom file is absent and a file of the same name exists
            // in the new or old official folder; an existing custom file gives false without the
            // official folders being checked. Each official path checked is logged.
            try
            {
                string settingfile = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                if (!File.Exists(settingfile))
                {
                    string settingfileCheck = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                    Log.UserInfo("Game hotkey setting - check if there is a new system hotkey configuration file， path is { " + settingfileCheck + " }.");
                    if (File.Exists(settingfileCheck))
                    {
                        return true;
                    }
                    settingfileCheck = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER_OLD + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                    Log.UserInfo("Game hotkey setting - check if there is a old system hotkey configuration file， path is { " + settingfileCheck + " }.");
                    if (File.Exists(settingfileCheck))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("checkIsExist - exception.   " + e.ToString());
            }
            return false;
        }


        /// <summary>
        /// 2019.06.21
        /// </summary>
        /// <param name="oldFile"></param>
        /// <param name="newFile"></param>
        private void copyFile(string oldFile, string newFile)
        {
            // Copies oldFile into newFile byte for byte; the output stream uses FileMode.Create,
            // so an existing target is truncated first and ends up an exact copy. Only errors
            // raised inside the try are logged here.
            if (!File.Exists(newFile))
            {
                File.Create(newFile).Close();
            }
            try
            {
                using (FileStream infile = new FileStream(oldFile, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    using (FileStream outfile = new FileStream(newFile, FileMode.Create, FileAccess.Write))
                    {
                        // Reads in chunks of up to 3 MB (3,145,728 bytes); e.g., a 7 MB file takes
                        // up to three reads with data and a final read returning 0.
                        byte[] arr = new byte[1024 * 1024 * 3];//限制每次3M
                        while (true)
                        {
                            int len = infile.Read(arr, 0, arr.Length);
                            // Read returns 0 only at the end of the stream, which ends the loop;
                            // writing len bytes, not the buffer length, keeps the last partial
                            // chunk from being padded.
                            if (len == 0)
                            {
                                break;
                            }
                            outfile.Write(arr, 0, len);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("copyFile Exception.  " + e.ToString());
            }
        }

        public int getHotkeyVersion()
        {
            // Example: a stored value "3" returns 3; a missing or empty value returns
            // INVALID_VERSION. Non-numeric text goes through StringHelper.ParseInt with a default
            // of 0.
            int result = INVALID_VERSION;
            if (settings != null)
            {
                String varStr = settings.getProperty(appKeyScriptVersion, null);
                if (!StringHelper.IsNullOrEmpty(varStr))
                {
                    try
                    {
                        result = StringHelper.ParseInt(varStr, 0);
                    }
                    catch (Exception e)
                    {
                        Log.UserErr("Format version failed.   " + e.ToString());
                    }
                }
            }
            // Logged on every call, including when the invalid version is returned.
            Log.UserInfo("The hot key version  for apk[" + getKeyboardFileName() + "] is [" + result + "].");
            return result;
        }

        public void delete()
        {
            if (!File.Exists(settings.getFileName()))
            {
                File.Create(settings.getFileName()).Close();
            }
        }

        /// <summary>
        /// Copies every loaded property into a new dictionary keyed as stored; returns null, not an
        /// empty dictionary, when settings is null or has no entries, so callers must check for
        /// null.
        /// </summary>
        public ConcurrentDictionary<string, object> getAllHotkeys()
        {
            ConcurrentDictionary<string, object> tableResult = null;
            if (settings != null && settings.Count > 0)
            {
                tableResult = new ConcurrentDictionary<string, object>();
                foreach (string key in settings.Keys)
                {
                    checkHashtable(tableResult, key, settings[key]);
                }
            }
            return tableResult;
        }
        /// <summary>
        /// 2019.06.21
        /// </summary>
        /// <returns></returns>
        public ConcurrentDictionary<string, ConcurrentDictionary<string, object>> getAllInputkeys()
        {
            // Turns every loaded property into a two-level table: an outer key, then an inner
            // table holding a Point, an orientation or a raw value. As a side effect it sets the
            // direction radius and centre, the slide radius and the perspective point that the
            // getters below return, so call this before them. settings must be non-null, as it is
            // read without a check. A later write to the same outer key replaces the earlier one.
            ConcurrentDictionary<string, ConcurrentDictionary<string, object>> tableResult = new ConcurrentDictionary<string, ConcurrentDictionary<string, object>>();
            // addTable is given a fresh inner table before each use, so no two outer entries share
            // one.
            ConcurrentDictionary<string, object> addTable = new ConcurrentDictionary<string, object>();
            foreach (string k in settings.Keys)
            {
                if (k != null)
                {
                    if (settings[k] != null)
                    {
                        // Keys are compared and stored upper-cased, so "aim_x" is handled like
                        // "AIM_X" and stored as "AIM_X".
                        var eachOrder = k.ToUpper();
                        // Settings in this list are not parsed: e.g., AIM_X with value "5" becomes
                        // an outer entry "AIM_X" whose inner table maps "AIM_X" to "5".
                        if (GameHotkeyConstant.ToolboxType.AIM_X.ToString().Equals(eachOrder) 
                            || GameHotkeyConstant.ToolboxType.AIM_Y.ToString().Equals(eachOrder) || GameHotkeyConstant.ToolboxType.ROTATETYPE.ToString().Equals(eachOrder) 
                            || GameHotkeyConstant.ToolboxType.BOUNDARYPOINTERBACK.ToString().Equals(eachOrder) || GameHotkeyConstant.ToolboxType.MOUSEAIM_BACK_MODE.ToString().Equals(eachOrder)
                            || GameHotkeyConstant.MACRO_SHOW_OR_HIDE_COMMAND_TEXT.ToString().Equals(eachOrder)
                            || GameHotkeyConstant.SIDE_PERSPECTIVEL_SENSITIVITY.ToString().Equals(eachOrder)  || GameHotkeyConstant.MOUSE_WHEEL_DOWN_POINTS.ToString().Equals(eachOrder) 
                            || GameHotkeyConstant.MOUSE_WHEEL_UP_POINTS.ToString().Equals(eachOrder)
                            || GameHotkeyConstant.SMART_F_POINTS.ToString().Equals(eachOrder) || GameHotkeyConstant.SMART_G_POINTS.ToString().Equals(eachOrder)
                            || GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT.ToString().Equals(eachOrder) || GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_TAB.ToString().Equals(eachOrder)
                            || GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_M.ToString().Equals(eachOrder) || GameHotkeyConstant.MOUSEAIM_KEYBOARD_RESET.ToString().Equals(eachOrder) || GameHotkeyConstant.SPECIAL_DEVICE_STUCK_POINT.ToString().Equals(eachOrder) 
                            || GameHotkeyConstant.AIM_STATIC_RESETAIM.ToString().Equals(eachOrder)
                            ||GameHotkeyConstant.HOTKEY_PANEL_SIZE.ToString().Equals(eachOrder)  ||  GameHotkeyConstant.SMART_KEY_STATE.ToString().Equals(eachOrder)
                            || GameHotkeyConstant.MOUSEAIM_DPAD_RESET.ToString().Equals(eachOrder) || GameHotkeyConstant.SINGLE_POINT_FIREAIM.ToString().Equals(eachOrder) || 
                            GameHotkeyConstant.DIRECTION_MODE.ToString().Equals(eachOrder) || GameHotkeyConstant.DIRECTION_ROCK_MODE_BIND_SHIFT.ToString().Equals(eachOrder) 
                            || GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL.ToString().Equals(eachOrder))//直接绑定字符串类型
                        {
                            addTable = new ConcurrentDictionary<string, object>();
                            checkHashtable(addTable, eachOrder, settings[k]);
                            checkHashtable(tableResult, eachOrder, addTable);
                        }
                        else
                        {
                            // These five types keep their raw string under their own name here and
                            // are also parsed into points further down, because they appear again
                            // in the point-list check.
                            if (GameHotkeyConstant.ToolboxType.MACRO.ToString().Equals(eachOrder) || GameHotkeyConstant.ToolboxType.CONTINUOUS_CLICK.ToString().Equals(eachOrder)
                                || GameHotkeyConstant.ToolboxType.CUSTOM_SLIDE.ToString().Equals(eachOrder) || GameHotkeyConstant.ToolboxType.SMART_CASTING.ToString().Equals(eachOrder)
                                || GameHotkeyConstant.ToolboxType.RIGHT_MOUSE_CLICK_MOVE.ToString().Equals(eachOrder))
                            {
                                addTable = new ConcurrentDictionary<string, object>();
                                checkHashtable(addTable, eachOrder, settings[k]);
                                checkHashtable(tableResult, eachOrder, addTable);
                            }
                            // Only the first ';' entry is inspected, and only when one of its ','
                            // fields equals a direction key name exactly. Fields 2 and 3 give the
                            // wheel centre; e.g., "87,UP,500,600,..." gives (500,600).
                            if (GameHotkeyConstant.ToolboxType.DIRECTION.ToString().Equals(eachOrder))
                            {
                                String[] eachElement = settings[k].ToString().Split(';');
                                if (eachElement.Length == 0)
                                {
                                    continue;
                                }
                                var single = eachElement[0].Split(',');
                                // The radius is half of field 6, so entries without it are
                                // skipped. Example: a field value of 200 gives a radius of 100.
                                if (single != null && single.Length > 6 && (single.Contains(GameHotkeyConstant.KEY.UP.ToString()) 
                                    || single.Contains(GameHotkeyConstant.KEY.DOWN.ToString()) 
                                    || single.Contains(GameHotkeyConstant.KEY.LEFT.ToString()) 
                                    || single.Contains(GameHotkeyConstant.KEY.RIGHT.ToString())))
                                {
                                    directionCircle = (StringHelper.ConvertToInt(single[6]))/2;
                                    directionCenterPoint = new Point(StringHelper.ConvertToInt(single[2]), StringHelper.ConvertToInt(single[3]));
                                }
                            }
                            // Same first-entry rule as DIRECTION, but any first entry with at
                            // least seven fields sets the radius, with no direction-key check.
                            if (GameHotkeyConstant.ToolboxType.SLIDE.ToString().Equals(eachOrder))
                            {
                                String[] eachElement = settings[k].ToString().Split(';');
                                if (eachElement.Length == 0)
                                {
                                    continue;
                                }

                                var single = eachElement[0].Split(',');
                                if (single != null && single.Length > 6)
                                {
                                    // As above, field 6 halved is the slide radius.
                                    slideCircle = (StringHelper.ParseInt(single[6],0))/2;
                                }
                            }
                            // Needs only four fields; fields 2 and 3 become the perspective point,
                            // e.g., "0,LEFT,800,450" gives (800,450).
                            if (GameHotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL.ToString().Equals(eachOrder))
                            {
                                String[] eachElement = settings[k].ToString().Split(';');
                                if (eachElement.Length == 0)
                                {
                                    continue;
                                }
                                var single = eachElement[0].Split(',');
                                if (single != null && single.Length > 3)
                                {
                                    slidePerspectivePoint = new Point(StringHelper.ParseInt(single[2],0), StringHelper.ParseInt(single[3],0));
                                }
                            }


                            // Point-list types: each ';' entry with at least four ',' fields
                            // becomes its own outer entry keyed by field 0 plus SEPARATOR, holding
                            // a Point from fields 2 and 3 under the type name and field 1 as
                            // orientation. Example: DEFAULT = "65,UP,100,200;66,DOWN,300,400"
                            // gives two outer entries, one for 65 and one for 66. Entries with the
                            // same field 0, even from different types, replace each other; shorter
                            // entries are skipped.
                            if (GameHotkeyConstant.ToolboxType.DEFAULT.ToString().Equals(eachOrder) || GameHotkeyConstant.ToolboxType.DIRECTION.ToString().Equals(eachOrder) 
                                || GameHotkeyConstant.ToolboxType.SLIDE.ToString().Equals(eachOrder) || GameHotkeyConstant.ToolboxType.MACRO.ToString().Equals(eachOrder) 
                                || GameHotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL.ToString().Equals(eachOrder) || GameHotkeyConstant.ToolboxType.CONTINUOUS_CLICK.ToString().Equals(eachOrder)
                                || GameHotkeyConstant.ToolboxType.CUSTOM_SLIDE.ToString().Equals(eachOrder) || GameHotkeyConstant.ToolboxType.SMART_CASTING.ToString().Equals(eachOrder)
                                || GameHotkeyConstant.ToolboxType.RIGHT_MOUSE_CLICK_MOVE.ToString().Equals(eachOrder))
                            {
                                String[] eachElement = settings[k].ToString().Split(';');
                                foreach (string eachKeyValue in eachElement)
                                {
                                    var single = eachKeyValue.Split(',');
                                    if (single != null)
                                    {
                                        if (single.Length > 3)
                                        {
                                            var posX = StringHelper.ParseInt(single[2],0);
                                            var posY = StringHelper.ParseInt(single[3],0);
                                            addTable = new ConcurrentDictionary<string, object>();
                                            checkHashtable(addTable, eachOrder, new Point(posX, posY));
                                            checkHashtable(addTable, GameHotkeyConstant.ORIENTATION_FIELD, single[1]);
                                            checkHashtable(tableResult, single[0] + GameHotkeyConstant.SEPARATOR, addTable);
                                        }
                                    }
                                }
                            }
                            else if (GameHotkeyConstant.ToolboxType.AIM.ToString().Equals(eachOrder))
                            {
                                // AIM entries are told apart by field count: six fields carry the
                                // point in fields 0 and 1 with a fixed CENTER orientation and the
                                // default aim code, while eight fields follow the point-list
                                // layout with the code in field 0. Other counts above three are
                                // skipped. All results go under the single FLAGFORAIM key, so only
                                // the last valid entry remains.
                                String[] eachElement = settings[k].ToString().Split(';');
                                foreach (string eachKeyValue in eachElement)
                                {
                                    var single = eachKeyValue.Split(',');
                                    if (single != null && single.Length > 3)
                                    {
                                        try
                                        {
                                            if (single.Length == 6)
                                            {
                                                var posX = StringHelper.ParseInt(single[0],0);
                                                var posY = StringHelper.ParseInt(single[1],0);
                                                addTable = new ConcurrentDictionary<string, object>();
                                                checkHashtable(addTable, eachOrder, new Point(posX, posY));
                                                checkHashtable(addTable, GameHotkeyConstant.ORIENTATION_FIELD, GameHotkeyConstant.KEY.CENTER);
                                                checkHashtable(addTable, GameHotkeyConstant.FLAGFORAIM, GameHotkeyConstant.AIM_HOTKEY_DEFAULT_CODE + GameHotkeyConstant.SEPARATOR);
                                                checkHashtable(tableResult, GameHotkeyConstant.FLAGFORAIM, addTable);
                                            }
                                            else if (single.Length == 8)
                                            {
                                                var posX = StringHelper.ParseInt(single[2],0);
                                                var posY = StringHelper.ParseInt(single[3],0);
                                                addTable = new ConcurrentDictionary<string, object>();
                                                checkHashtable(addTable, eachOrder, new Point(posX, posY));
                                                checkHashtable(addTable, GameHotkeyConstant.ORIENTATION_FIELD, single[1]);
                                                int hotkeyValue = StringHelper.ParseInt(single[0],0);
                                                // -1 is replaced by the default aim code; e.g.,
                                                // "-1,CENTER,300,400,a,b,c,d" stores (300,400) with
                                                // that default.
                                                if (hotkeyValue == -1)
                                                {
                                                    hotkeyValue = GameHotkeyConstant.AIM_HOTKEY_DEFAULT_CODE;
                                                }
                                                checkHashtable(addTable, GameHotkeyConstant.FLAGFORAIM, hotkeyValue + GameHotkeyConstant.SEPARATOR);
                                                checkHashtable(tableResult, GameHotkeyConstant.FLAGFORAIM, addTable);
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            Log.UserErr("getAllInputkeys -- exception.   " + e.ToString());
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Remaining keys are plain coordinate lists: fields 0 and 1 of
                                // each entry form a Point. FIRE is stored under FLAGFORFIRE and
                                // every other type under its own name; each entry replaces the
                                // previous one under that key, so e.g. FIRE = "10,20;30,40" leaves
                                // (30,40).
                                String[] eachElement = settings[k].ToString().Split(';');
                                foreach (string eachKeyValue in eachElement)
                                {
                                    var single = eachKeyValue.Split(',');
                                    if (single != null && single.Length > 1)
                                    {
                                        try
                                        {
                                            var posX = StringHelper.ParseInt(single[0],0);
                                            var posY = StringHelper.ParseInt(single[1],0);
                                            addTable = new ConcurrentDictionary<string, object>();
                                            checkHashtable(addTable, eachOrder, new Point(posX, posY));
                                            if (GameHotkeyConstant.ToolboxType.FIRE.ToString().Equals(eachOrder))
                                            {
                                                checkHashtable(tableResult, GameHotkeyConstant.FLAGFORFIRE, addTable);
                                            }
                                            else
                                            {
                                                checkHashtable(tableResult, eachOrder, addTable);
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            Log.UserErr("getAllInputkeys -- exception.  " + e.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return tableResult;
        }

        /// <summary>
        /// 2019.06.21
        /// 基于已有二级字典table,进行更新或插入
        /// </summary>
        /// <param name="addTable"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        private void checkHashtable(ConcurrentDictionary<string, ConcurrentDictionary<string, object>> addTable, string key, ConcurrentDictionary<string, object> val)
        {
            // Replaces an existing inner table whole, without merging, so earlier inner entries
            // under that key are lost; a new key is added. In effect the same as assigning through
            // the indexer.
            if (addTable.ContainsKey(key))
            {
                addTable[key] = val;
            }
            else
            {
                addTable.TryAdd(key, val);
            }
        }

        private void checkHashtable(ConcurrentDictionary<string, object> addTable, string key, object val)
        {
            // Same replace-or-add rule for single values; the last value written for a key wins.
            if (addTable.ContainsKey(key))
            {
                addTable[key] = val;
            }
            else
            {
                addTable.TryAdd(key, val);
            }
        }

        /// <summary>
        /// Field 6 of the first DIRECTION entry halved, as set by getAllInputkeys; 0 until it has
        /// parsed a matching entry.
        /// </summary>
        public int getDirectionCircle()
        {
            return directionCircle;
        }

        /// <summary>
        /// Field 6 of the first SLIDE entry halved; 0 until getAllInputkeys has parsed one with
        /// seven or more fields.
        /// </summary>
        public int getSlideCircle()
        {
            return slideCircle;
        }

        /// <summary>
        /// (0,0) until getAllInputkeys has parsed a SLIDE_PERSPECTIVEL entry with four or more
        /// fields.
        /// </summary>
        public Point getSlidePerspectivePoint()
        {
            return slidePerspectivePoint;
        }

        /// <summary>
        /// (0,0) until getAllInputkeys has parsed a DIRECTION entry naming a direction key.
        /// </summary>
        public Point getDirectionCenterPoint()
        {
            return directionCenterPoint;
        }

        /// <summary>
        /// Same object as the Settings property; null if the constructor failed to load.
        /// </summary>
        public PropertyOper getSettings()
        {
            return settings;
        }
        /// <summary>
        /// True when the current keyboard file exists in the new or old official folder; custom
        /// files are not considered. Exceptions are logged and give false.
        /// </summary>
        public bool checkSystemHotkeyExists()
        {
            try
            {
                string settingfile = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                if (File.Exists(settingfile))
                {
                    return true;
                }
                settingfile = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER_OLD + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                if (File.Exists(settingfile))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.UserErr("checkSystemHotkeyExists -- exception.  " + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Like checkSystemHotkeyExists but also accepts the custom folder, checking new official,
        /// old official, then custom; true if any one has the file.
        /// </summary>
        public bool checkHotkeyFileExists()
        {
            try
            {
                string settingfile = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                if (File.Exists(settingfile))
                {
                    return true;
                }
                settingfile = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER_OLD + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                if (File.Exists(settingfile))
                {
                    return true;
                }
                settingfile = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + System.IO.Path.DirectorySeparatorChar + getKeyboardFileName();
                if (File.Exists(settingfile))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.UserErr("checkSystemHotkeyExists -- exception.  " + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// A bare file name with suffix and no folder; most paths in this class join it to one of
        /// the hotkey folders.
        /// </summary>
        public string getKeyboardFileName()
        {
            return keyboardFileName;
        }

        /// <summary>
        /// Changing the name redirects later saves, deletes and existence checks, but does not
        /// reload settings, which stay as loaded from the file chosen in the constructor.
        /// </summary>
        public void setKeyboardFileName(string keyboardFileName)
        {
            this.keyboardFileName = keyboardFileName;
        }
    }
}
