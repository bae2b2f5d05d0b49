/*
 * Turns macro text from the key map into per-key press and release command lists, runs them
 * through MacroSendYhread workers, and builds image-seeking smart keys. parseMacros splits the map
 * and fills macroKeyList through distributeCommand. It also sets aside SmartKey texts, which
 * doMacroSmartKeyInit later turns into MacroSmartImageSeek objects. On a key press,
 * sendMacroPressKey either starts that key's image seek or stores the loop count and press
 * commands under "code#press" and starts a worker. sendMacroReleaseKey does the same for release
 * commands under "code#release". The remaining methods start, stop or rebuild image matching on
 * the shared seek object returned by getSmartImageSeek.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using EvlaZo.GameHotKey.Smartkeys;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Macro;
using System.Text.RegularExpressions;

namespace EvlaZo.GameHotKey.Control
{
    public class GameControlMacro
    {
        private GameControlMode controlMode; // 按键功能对象
        /// <summary>
        /// Per key code, an inner map in which OPER_PRESS and OPER_RELEASE hold List&lt;String&gt;
        /// command lines and OPER_LOOP holds the int loop count, as built by distributeCommand.
        /// </summary>
        private ConcurrentDictionary<String, ConcurrentDictionary<int, Object>> macroKeyList; // 宏按键的集合
        /// <summary>
        /// Keys are "code#press", and each value is [loop count, press command lines], copied from
        /// macroKeyList when the key goes down.
        /// </summary>
        private ConcurrentDictionary<String, List<Object>> pressList; // 宏按键按下时，需要执行的命令集合
        /// <summary>
        /// Same layout as pressList, keyed "code#release" and holding the release command lines.
        /// </summary>
        private ConcurrentDictionary<String, List<Object>> releaseList; // 宏按键弹起时，需要执行的命令集合
        /// <summary>
        /// One worker per "code#press" or "code#release" key, so a single key can have a press
        /// worker and a release worker at the same time.
        /// </summary>
        private ConcurrentDictionary<String, MacroSendYhread> threads; // 保存所有的线程
        /// <summary>
        /// Filled by doMacroSmartKeyInit from MacroSmartImageSeekDictionary; it is created lazily
        /// by getSmartKeyList, not in the constructor.
        /// </summary>
        private ConcurrentDictionary<String, MacroSmartImageSeek> smartKeyList; // 保存所有的智能按键

        /// <summary>
        /// Suffixes that turn a key code such as "65&amp;" into "65&amp;#press" or
        /// "65&amp;#release" for pressList, releaseList and threads.
        /// </summary>
        public static String OPER_PRESS_KEYCODE = "#press";
        public static String OPER_RELEASE_KEYCODE = "#release";
        /// <summary>
        /// Int keys into each macro's inner map in macroKeyList.
        /// </summary>
        private int OPER_PRESS = 1;
        private int OPER_RELEASE = 2;
        private int OPER_LOOP = 3;
        /// <summary>
        /// True only while reInitMacroSmartImage rebuilds matches, which makes sendMacroPressKey
        /// skip the smart-key path.
        /// </summary>
        private Boolean isNeedReInitImages = false; // 需要重新初始化图片文件
        private String pluginFailedTipApp = "";
        /// <summary>
        /// Raw macro text of the keys whose text names SmartKey, filled by parseMacros and read by
        /// doMacroSmartKeyInit.
        /// </summary>
        private ConcurrentDictionary<String, String> m_macroSmartImageSeekDictionary = null;

        public GameControlMacro(GameControlMode controlMode)
        {
            this.controlMode = controlMode;
            macroKeyList = new ConcurrentDictionary<String, ConcurrentDictionary<int, Object>>();
            pressList = new ConcurrentDictionary<String, List<Object>>();
            releaseList = new ConcurrentDictionary<String, List<Object>>();
            threads = new ConcurrentDictionary<String, MacroSendYhread>();
        }

        /** 停止所有的 宏指令按键 **/
        public void stopSendMacroKey()
        {
            // Every worker gets IsStopPressSend, release workers included, before stopThread. Both
            // despatch lists and the worker map are then emptied, while macroKeyList is kept for
            // later presses.
            if (getThreads() != null && getThreads().Count > 0)
            {
                foreach (MacroSendYhread t in getThreads().Values)
                {
                    t.IsStopPressSend = true;
                    t.stopThread();
                }
            }
            this.getPressDespatchList().Clear();
            this.getReleaseDespatchList().Clear();
            this.getThreads().Clear();
        }

        /** 停止所有的 智能按键 **/
        public void stopMacroSmartImageSeek()
        {
            // Each smart key's clearAll runs before the map is emptied; parseMacros calls this so
            // that old smart keys do not outlive a reparse.
            if (getSmartKeyList() != null && getSmartKeyList().Count > 0)
            {
                foreach (MacroSmartImageSeek t in getSmartKeyList().Values)
                {
                    t.clearAll();
                }
            }
            this.getSmartKeyList().Clear();
        }

        /** 停止所有的线程 **/
        public void stopMacroThreads()
        {
            // Only macro workers stop here; smart-key image seeks are left as they are.
            this.stopSendMacroKey();
        }

        /** "宏指令按下动作"，发送数据并检测是否有宏指令 **/
        public Boolean sendMacroPressKey(String keyCode)
        {
            // A key already in the held-key string (a repeated key-down) returns false without
            // changes, and so does any key for a user whose isVip() is false.
            if (!this.getControlMode().getOperInput().Contains(keyCode) && controlMode.getMainFrame().getWebUserHandler().isVip())
            {
                // 是否开启了智能按键功能，是-则只进行智能按键执行-否则进行按键执行
                if (this.getControlMode().IsOpenSmartFunc() && this.getSmartKeyList().ContainsKey(keyCode) && !isNeedReInitImages)
                {
                    // When the smart function is on and this key has a smart key that is not being
                    // rebuilt, only the image seek starts and no macro worker runs. Otherwise a
                    // key with macro data falls through to the branch below.
                    this.getControlMode().setOperInput(this.getControlMode().getOperInput() + keyCode);
                    if (this.getSmartKeyList().ContainsKey(keyCode))
                    {
                        this.getSmartKeyList()[keyCode].startImageSeek();
                    }
                    return true;// 确保在执行智能按键时，不执行宏按键的线程
                }
                else if (getMacroKeyList().ContainsKey(keyCode))
                {
                    // The "#press" suffix keeps press despatch data and workers apart from the
                    // release ones for the same key.
                    String keyCodeLog = keyCode + OPER_PRESS_KEYCODE;
                    this.getControlMode().setOperInput(this.getControlMode().getOperInput() + keyCode);

                    // A pending press list for the key is emptied before the old worker is
                    // stopped.
                    if (getPressDespatchList().ContainsKey(keyCodeLog))
                    {
                        if (getPressDespatchList().ContainsKey(keyCodeLog))
                        {
                            getPressDespatchList()[keyCodeLog].Clear();
                        }
                    }

                    // The previous press worker is flagged, stopped and removed before a new one
                    // is created under the same key.
                    if (getThreads().ContainsKey(keyCodeLog))
                    {
                        getThreads()[keyCodeLog].IsStopPressSend = true;
                        getThreads()[keyCodeLog].stopThread();
                        Constants.RemoveKeyFromConcurrentDictionary(getThreads(), keyCodeLog);
                    }

                    // Entry layout: index 0 is the loop count and index 1 the press command lines.
                    // Example: a macro with "Loop 5" gives [5, press lines].
                    List<Object> temp_cmd1 = new List<Object>();
                    temp_cmd1.Add(getMacroKeyList()[keyCode][OPER_LOOP]);
                    temp_cmd1.Add(getMacroKeyList()[keyCode][OPER_PRESS]);
                    Constants.addDataToTable(getPressDespatchList(), keyCodeLog, temp_cmd1);
                    // The despatch entry is stored before the worker is created with the same key;
                    // the flags are true, false here against false, true in sendMacroReleaseKey.
                    Constants.addDataToTable(getThreads(), keyCodeLog, new MacroSendYhread(this, keyCodeLog, true, false));
                    return true;
                }
            }
            return false;
        }

        /** "宏指令弹起动作"，发送数据并检测是否有宏指令 **/
        public Boolean sendMacroReleaseKey(String keyCode)
        {
            // 只有存在转换后key对应的宏时才处理
            if (getMacroKeyList().ContainsKey(keyCode) && controlMode.getMainFrame().getWebUserHandler().isVip())
            {
                // Release does not check the held-key string and stops only the earlier release
                // worker for this key; a press worker under "#press" is left running.
                String keyCodeLog = keyCode + OPER_RELEASE_KEYCODE;
                // Every occurrence of the key is removed from the held-key string, which lets the
                // next press pass the check in sendMacroPressKey.
                this.getControlMode().setOperInput(this.getControlMode().getOperInput().Replace(keyCode, ""));

                if (getReleaseDespatchList().ContainsKey(keyCodeLog))
                {
                    getReleaseDespatchList()[keyCodeLog].Clear();
                }

                if (getThreads().ContainsKey(keyCodeLog))
                {
                    getThreads()[keyCodeLog].IsStopReleaseSend = true;
                    getThreads()[keyCodeLog].stopThread();
                    Constants.RemoveKeyFromConcurrentDictionary(getThreads(), keyCodeLog);
                }

                // Built like the press entry: [loop count, release command lines].
                List<Object> temp_cmd2 = new List<Object>();
                temp_cmd2.Add(getMacroKeyList()[keyCode][OPER_LOOP]);
                temp_cmd2.Add(getMacroKeyList()[keyCode][OPER_RELEASE]);
                Constants.addDataToTable(getReleaseDespatchList(), keyCodeLog, temp_cmd2);
                Constants.addDataToTable(getThreads(), keyCodeLog, new MacroSendYhread(this, keyCodeLog, false, true));
                return true;
            }
            return false;
        }

        /** 解析宏指令数据 **/
        public void parseMacros(String macros)
        {
            //清空宏指令集合
            this.getMacroKeyList().Clear();
            //清空智能按键集合
            MacroSmartImageSeekDictionary.Clear();
            // Both smart stores are emptied and their seeks stopped first, so smart keys exist
            // again only after doMacroSmartKeyInit runs on the new text.
            stopMacroSmartImageSeek();
            if (!StringHelper.IsNullOrEmpty(macros))
            {
                // Entries are split on ';' and fields on ','. Field 0 is the key code and field 8
                // the macro text, so any comma inside the text cuts it at that point.
                String[] macro_info = macros.Split(';');
                foreach (String s in macro_info)
                {
                    String[] macro = s.Split(',');
                    if (macro.Length > 7)
                    {
                        // Each entry has its own try, so a bad entry is logged and the rest are
                        // still parsed.
                        try
                        {
                            // ParseInt is given 0 as its fallback, and
                            // GameHotkeyConstant.SEPARATOR is appended to form the lookup key.
                            String key_code = StringHelper.ParseInt(macro[0], 0) + GameHotkeyConstant.SEPARATOR;
                            String command_list = macro[8];
                            if (!StringHelper.IsNullOrEmpty(command_list))
                            {
                                Constants.addDataToTable(this.getMacroKeyList(), key_code, distributeCommand(command_list));
                                // 保存智能按键数据
                                if (command_list.Contains("智能按键") || command_list.Contains("SmartKey"))
                                {
                                    // The SmartKey name (Chinese or English) is matched as a
                                    // substring anywhere in the text, so a matching macro is also
                                    // saved raw for doMacroSmartKeyInit, besides its macro entry.
                                    Constants.addDataToTable(this.MacroSmartImageSeekDictionary, key_code, command_list);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Log.UserErr("parseMacros - parse occur exception. " + e.ToString());
                        }
                    }
                }
            }
        }

        /** 宏:初始化智能按键 **/
        public void doMacroSmartKeyInit()
        {
            // 1.判断宏中是否有新添加的智能按键(只进行新按键的初始化,老按键不动)
            if (this.MacroSmartImageSeekDictionary.Count > 0)
            {
                // Builds one MacroSmartImageSeek per saved text through
                // distributeImageSeekCommand. It must run after parseMacros, which fills the
                // dictionary and empties getSmartKeyList.
                foreach (KeyValuePair<String, String> entry in MacroSmartImageSeekDictionary)
                {
                    Constants.addDataToTable(this.getSmartKeyList(), entry.Key, distributeImageSeekCommand(entry.Key, entry.Value));
                }
            }
        }

        public void doClearInitJni()
        {

        }

        /** 智能按键初始化 **/
        private Boolean m_RestartSmartKeyInit = false;
        /// <summary>
        /// Readable and writable from outside; doSmartKeyInit sets it to true whenever the
        /// connection is missing or the image is too small for init.
        /// </summary>
        public Boolean RestartSmartKeyInit
        {
            get
            {
                return m_RestartSmartKeyInit;
            }
            set
            {
                m_RestartSmartKeyInit = value;
            }
        }

        public void doSmartKeyInit()
        {
            // The flag is reset on each call and set back to true when init cannot proceed, so
            // callers can tell that init did not run.
            m_RestartSmartKeyInit = false;
            if(controlMode.getMainFrame().getConnectionLogic() == null){
                m_RestartSmartKeyInit = true;
                return;
            }
            // s is the shorter side of the connection's image. Example: 1280×720 gives s = 720 and
            // init proceeds, while 960×540 gives 540, which sets the restart flag and only logs.
            int width = controlMode.getMainFrame().getConnectionLogic().getImageWidth;
            int height = controlMode.getMainFrame().getConnectionLogic().getImageHeight;
            int s = width;
            if (width > height)
            {
                s = height;
            }
            if (s >= 720)
            {
                // 初始化前先清除所有的图片信息
                this.ClearAndStopOrInitSmartImage(SmartMatchConstant.IMAGE_SEEK_STOP_INIT);
            }
            else
            {
                m_RestartSmartKeyInit = true;
                doClearInitJni();
                Log.UserInfo("wheel init : can not support this w & h:"
                        + controlMode.getMainFrame().getConnectionLogic().getImageWidth + " * "
                        + controlMode.getMainFrame().getConnectionLogic().getImageHeight);
            }
        }

        /** 将智能按键所需的图片重新初始化到系统中 **/
        public void reInitMacroSmartImage()
        {
            // While the flag is true, sendMacroPressKey skips smart keys and falls back to the
            // macro branch for keys that have one. Each key's matches are cleared and rebuilt from
            // its ImageNameAndKeyList before the flag is reset.
            isNeedReInitImages = true;
            if (this.getSmartKeyList() != null && this.getSmartKeyList().Count > 0)
            {
                foreach (MacroSmartImageSeek imageList in this.getSmartKeyList().Values)
                {
                    imageList.KeyMatches.Clear();
                    foreach (DictionaryEntry entry in imageList.ImageNameAndKeyList)
                    {
                        imageList.initSmartMatcheElement(entry.Key.ToString(), entry.Value.ToString());
                    }
                }
            }
            isNeedReInitImages = false;
        }

        /** 加载智能按键所需的图片，并开始遍历 **/
        public void startSmartImage()
        {
            // Starts the shared seek thread from getSmartImageSeek only when the smart function is
            // on and its KeyMatches list exists.
            if (this.getControlMode().IsOpenSmartFunc() && this.getControlMode().getSmartImageSeek().KeyMatches != null)
            {
                this.getControlMode().getSmartImageSeek().startImageSeekThread();
            }
            else
            {
                this.doClearInitJni();
            }
        }

        /** 清除并停止图像识别 **/
        public void ClearAndStopOrInitSmartImage(int msg)
        {
            // Passes msg straight to the shared seek from getSmartImageSeek; doSmartKeyInit passes
            // IMAGE_SEEK_STOP_INIT.
            this.getControlMode().getSmartImageSeek().doClearAndStopOrInit(msg);
        }

        /** 解析宏指令数据 **/
        public void assembleImageSeekMacro(String macro, String keyCode)
        {
            // Null or empty macro text leaves the shared seek's KeyMatches as they were; any other
            // text replaces them.
            if (StringHelper.IsNullOrEmpty(macro))
            {
                return;
            }
            // 1.替换中英文的翻译换行符
            macro = macro.Replace("\\n", "\n");
            // The text is split into commands by the MACRO_COMMAND_LINE_BREAK pattern after
            // escaped \n sequences have become real newlines.
            String[] macro_commands = Regex.Split(macro, MacroConstant.MACRO_COMMAND_LINE_BREAK, RegexOptions.IgnoreCase);
            getControlMode().getSmartImageSeek().KeyMatches.Clear();
            for (int i = 0; i < macro_commands.Length; i++)
            {
                String cmd = macro_commands[i];
                if (StringHelper.IsNullOrEmpty(cmd))
                {
                    continue;
                }

                // checkValidCmd returns null for lines that do not parse, and those are skipped
                // here without a log, unlike in distributeCommand.
                Match match = MacroConstant.checkValidCmd(cmd);
                if (match != null)
                {
                    // 2.取出操作命令
                    String oper_key = match.Groups[1].Value.Trim();
                    // 4.找图操作
                    if (StringHelper.EqualsIgnoreCase(oper_key, "找图") || StringHelper.EqualsIgnoreCase(oper_key, "FindImage"))
                    {
                        String oper_args = match.Groups[2].Value.Trim();
                        if (oper_args != null)
                        {
                            oper_args = oper_args.Trim();
                        }
                        // FindImage arguments are split on MACRO_COMMAND_SEPARATOR_SPACE, unlike
                        // the Loop and SmartKey arguments, which use MACRO_COMMAND_SEPARATOR.
                        String[] parArray = oper_args == null ? new String[] { } : Regex.Split(oper_args, MacroConstant.MACRO_COMMAND_SEPARATOR_SPACE, RegexOptions.IgnoreCase);

                        // Up to three arguments are accepted: image name, action text and an
                        // optional target key that defaults to keyCode. More than three is logged
                        // and skipped.
                        if (parArray.Length <= 3)
                        {
                            try
                            {
                                // 对模糊识别图片进行参数判断
                                String imageName = null;
                                String actionText = null;
                                String par2 = keyCode;

                                if (!StringHelper.IsNullOrEmpty(parArray[0]))
                                {
                                    imageName = parArray[0].Trim();
                                }
                                // With a single argument, reading parArray[1] throws
                                // IndexOutOfRangeException, so the command is logged by
                                // formatExpForCommand and not added.
                                if (!StringHelper.IsNullOrEmpty(parArray[1]))
                                {
                                    actionText = parArray[1].Trim();
                                }
                                if (parArray.Length == 3)
                                {
                                    if (!StringHelper.IsNullOrEmpty(parArray[2]))
                                    {
                                        par2 = parArray[2].Trim();
                                    }
                                }
                                else
                                {
                                    par2 = keyCode;
                                }

                                // Example: arguments img and tap with keyCode "65&" add
                                // SmartMatcheElement("img", "tap", "65&"); a blank image or action
                                // argument is passed as null.
                                getControlMode().getSmartImageSeek().KeyMatches.Add(new SmartMatcheElement(imageName, actionText, par2));
                            }
                            catch (Exception e) {
                                // 不相同返回的是错误参数传入 操作是字符异常
                                formatExpForCommand(oper_key, String.Join(",", parArray));
                            }
                        }
                        else
                        {
                            Log.UserErr("handle Image Seek Macro Length err. len=" + parArray.Length);
                        }
                    }// 找图操作结束
                }
            }
        }

        /** 解析宏指令数据 **/
        private ConcurrentDictionary<int, Object> distributeCommand(String cmd) {
            // 1.声明初始化数据
            ConcurrentDictionary<int, Object> command_list = new ConcurrentDictionary<int, Object>();
            // Starts with empty press and release lists and a loop count of 1, so empty text
            // yields a macro with no commands and a count of 1.
            List<String> press_list = new List<String>();
            List<String> release_list = new List<String>();
            int num_circle = 1;
            Constants.addDataToTable(command_list, OPER_PRESS, press_list);
            Constants.addDataToTable(command_list, OPER_RELEASE, release_list);
            Constants.addDataToTable(command_list, OPER_LOOP, num_circle);

            if (StringHelper.IsNullOrEmpty(cmd))
            {
                return command_list;
            }

            // These flags record the last PressKeyboard or ReleaseKeyboard marker; lines that come
            // before any marker count as press commands (see addCmdToList).
            Boolean isPressed = false;
            Boolean isReleased = false;
            String macro_commands = cmd;
            // Literal backslash-n sequences in stored text become real newlines before splitting.
            if (cmd.Contains(@"\n"))
            {
                macro_commands = cmd.Replace(@"\n", "\n");
            }

            String[] macro_commands_array = Regex.Split(macro_commands, MacroConstant.MACRO_COMMAND_LINE_BREAK, RegexOptions.IgnoreCase);
            foreach (String aMacro_commands in macro_commands_array)
            {
                if (StringHelper.IsNullOrEmpty(aMacro_commands))
                {
                    continue;
                }

                Match match = MacroConstant.checkValidCmd(aMacro_commands);
                if (match != null)
                {
                    // 2.取出操作命令
                    String oper_key = match.Groups[1].Value.Trim();
                    // 3.按下动作
                    if (StringHelper.EqualsIgnoreCase(oper_key, "按下键盘按键") || StringHelper.EqualsIgnoreCase(oper_key, "PressKeyboard"))
                    {
                        // Marker lines are not stored themselves; they only switch which list
                        // later lines go to.
                        isPressed = true;
                        isReleased = false;
                    }
                    else if (StringHelper.EqualsIgnoreCase(oper_key, "松开键盘按键") || StringHelper.EqualsIgnoreCase(oper_key, "ReleaseKeyboard"))
                    {// 4.松开动作
                        isPressed = false;
                        isReleased = true;
                    }
                    else if (StringHelper.EqualsIgnoreCase(oper_key, "循环") || StringHelper.EqualsIgnoreCase(oper_key, "Loop"))
                    {// 5.循环操作
                        String oper_args = match.Groups[2].Value.Trim();
                        if (oper_args != null)
                        {
                            oper_args = oper_args.Trim();
                        }
                        String[] parArray = oper_args == null ? new String[] { } : Regex.Split(oper_args, MacroConstant.MACRO_COMMAND_SEPARATOR, RegexOptions.IgnoreCase);
                        // Loop takes exactly one argument; any other count is logged by
                        // invalidArguments and the line is ignored.
                        if (parArray.Length != 1)
                        {
                            invalidArguments(aMacro_commands);
                            continue;
                        }

                        try
                        {
                            int newLoops = 0;
                            if (!StringHelper.IsNullOrEmpty(parArray[0]))
                            {
                                newLoops = StringHelper.ParseInt(parArray[0].Trim(), 0);
                            }
                            // Loop counts add up on top of the starting 1 and are reduced by one
                            // at the end. Example: "Loop 5" gives 1 + 5 = 6, then 5, and "Loop 2"
                            // plus "Loop 3" also end at 5.
                            num_circle += newLoops;
                        }
                        catch (Exception)
                        {
                            formatExpForCommand(oper_key, parArray[0]);
                        }
                    }
                    else
                    {
                        // Every other valid command line is stored unchanged in the list chosen by
                        // the current marker.
                        addCmdToList(press_list, release_list, isPressed, isReleased, aMacro_commands);
                    }
                }
                else
                {
                    // Lines that checkValidCmd rejects are logged and dropped.
                    invalidCommand(aMacro_commands);
                }
            }

            // Only counts above 1 are reduced, so "Loop 0" and no Loop both give 1, and "Loop 1"
            // gives 2, then 1.
            if (num_circle > 1)
            {
                num_circle--;
            }

            if (command_list.ContainsKey(OPER_LOOP))
            {
                command_list[OPER_LOOP] = num_circle;
            }
            else
            {
                Constants.addDataToTable(command_list, OPER_LOOP, num_circle);
            }

            return command_list;
        }

        /** 解析智能按键宏指令 **/
        private MacroSmartImageSeek distributeImageSeekCommand(String keyCode, String cmd)
        {
            // 1.声明初始化数据
            MacroSmartImageSeek imageSeek = new MacroSmartImageSeek(getControlMode());
            // Empty text returns a seek object with no matches, and initMacroImageSeek is not
            // called on it.
            if (StringHelper.IsNullOrEmpty(cmd))
            {
                return imageSeek;
            }

            String macro_commands = cmd;
            if(cmd.Contains(@"\n")) macro_commands = cmd.Replace(@"\n", "\n"); 
            String[] macro_commands_array = Regex.Split(macro_commands, MacroConstant.MACRO_COMMAND_LINE_BREAK, RegexOptions.IgnoreCase);
            foreach (String aMacro_commands in macro_commands_array)
            {
                if (StringHelper.IsNullOrEmpty(aMacro_commands))
                {
                    continue;
                }

                Match match = MacroConstant.checkValidCmd(aMacro_commands);
                if (match != null)
                {
                    // 2.取出操作命令
                    String oper_key = match.Groups[1].Value.Trim();
                    // 3.按下动作
                    if (StringHelper.EqualsIgnoreCase(oper_key, "智能按键") || StringHelper.EqualsIgnoreCase(oper_key, "SmartKey"))
                    {
                        // Only SmartKey commands (Chinese or English name) add matches; other
                        // valid commands are ignored here, and invalid lines are logged.
                        String oper_args = match.Groups[2].Value.Trim();
                        if (oper_args != null)
                        {
                            oper_args = oper_args.Trim();
                        }
                        String[] parArray = oper_args == null ? new String[] { } : Regex.Split(oper_args, MacroConstant.MACRO_COMMAND_SEPARATOR, RegexOptions.IgnoreCase);
                        // A command with more than two arguments is skipped without a log.
                        if (parArray.Length > 2)
                        {
                            continue;
                        }

                        try
                        {
                            // par0 is the image name, or null when blank; par1 is the target key
                            // and defaults to keyCode when absent or blank. Example: a single
                            // argument img with keyCode "65&" calls initSmartMatcheElement("img",
                            // "65&").
                            String par0 = null;
                            String par1 = keyCode;
                            if (!StringHelper.IsNullOrEmpty(parArray[0]))
                            {
                                par0 = parArray[0].Trim();
                            }
                            if (parArray.Length == 2)
                            {
                                if (!StringHelper.IsNullOrEmpty(parArray[1]))
                                {
                                    par1 = parArray[1].Trim();
                                }
                            }
                            else
                            {
                                par1 = keyCode;
                            }

                            imageSeek.initSmartMatcheElement(par0, par1);
                        }
                        catch (Exception)
                        {
                            // All arguments present are joined for the log, whether there are one
                            // or two.
                            formatExpForCommand(oper_key, String.Join(",", parArray));
                        }
                    }
                }
                else
                {
                    invalidCommand(aMacro_commands);
                }
            }
            // initMacroImageSeek runs once after all SmartKey lines are added, and only if
            // KeyMatches exists.
            if (imageSeek.KeyMatches != null)
            {
                imageSeek.initMacroImageSeek();
            }
            return imageSeek;
        }

        /// <summary>
        /// A press marker or no marker yet sends the line to press, and a release marker sends it
        /// to release. Both flags true cannot arise from distributeCommand, which sets them as a
        /// pair.
        /// </summary>
        private void addCmdToList(List<String> press, List<String> release, Boolean isPressed, Boolean isReleased, String line) {
		    if(isPressed && !isReleased || (!isPressed && !isReleased)) {
			    press.Add(line);
		    } else if(!isPressed && isReleased) {
			    release.Add(line);
		    }
        }

        public void formatExpForCommand(String command, String pars)
        {
            Log.UserErr("Format exception foreach '" + command + "' and pars={" + pars + "}");
        }

        public void invalidCommand(String command)
        {
            Log.UserErr("Illegal command foreach '" + command + "'");
        }

        public void invalidArguments(String command)
        {
            Log.UserErr("invalid arguments foreach '" + command + "'");
        }

        public GameControlMode getControlMode()
        {
            return controlMode;
        }

        public ConcurrentDictionary<String, ConcurrentDictionary<int, Object>> getMacroKeyList()
        {
            return macroKeyList;
        }

        public ConcurrentDictionary<String, List<Object>> getPressDespatchList()
        {
            return pressList;
        }

        public ConcurrentDictionary<String, List<Object>> getReleaseDespatchList()
        {
            return releaseList;
        }

        public ConcurrentDictionary<String, MacroSendYhread> getThreads()
        {
            return threads;
        }

        /// <summary>
        /// Creates the map on first use, since the constructor does not.
        /// </summary>
        public ConcurrentDictionary<String, MacroSmartImageSeek> getSmartKeyList()
        {
            if (smartKeyList == null)
            {
                smartKeyList = new ConcurrentDictionary<string, MacroSmartImageSeek>();
            }
            return smartKeyList;
        }

        public ConcurrentDictionary<String, String> MacroSmartImageSeekDictionary
        {
            get
            {
                if (m_macroSmartImageSeekDictionary == null)
                {
                    m_macroSmartImageSeekDictionary = new ConcurrentDictionary<String, String>();
                }
                return m_macroSmartImageSeekDictionary;
            }
        }
    }
}
