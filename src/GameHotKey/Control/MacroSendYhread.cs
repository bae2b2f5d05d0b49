/*
 * Runs one key's press or release macro on its own background thread, which starts as soon as the
 * object is built. The thread finds the key's entry in the control macro's press or release
 * dispatch map. It repeats the entry's command list the stored number of times, checking the stop
 * flags between repetitions and commands, and then removes the entry. In every case it finally
 * removes itself from the macro's thread map. processCommand splits each command into lines and
 * matches every line against the command syntax. It then sends the line, by its English name or
 * Chinese alias, to a control-mode action such as a click, an aim-mode switch, a reset or a delay,
 * and reports malformed arguments back to the macro.
 */
using System;
using System.Threading;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections.Concurrent;

using EvlaZo.Common;
using EvlaZo.GameHotKey.Macro;

namespace EvlaZo.GameHotKey.Control
{
    /// <summary>
    /// 宏命令发送线程
    /// </summary>
    public class MacroSendYhread
    {
        private GameControlMacro controlMacro;
        /// <summary>
        /// Key whose dispatch entries this thread runs; it also keys the thread map and names the
        /// thread.
        /// </summary>
        public string KeyCode { get; set; }
        public Boolean IsPressed { get; set; } = false;
        public Boolean IsReleased { get; set; } = false;
        /// <summary>
        /// Set from outside to end the run early; it is read before each repetition and each
        /// command, so a command already running finishes first.
        /// </summary>
        public Boolean IsStopPressSend { get; set; } = false;
        public Boolean IsStopReleaseSend { get; set; } = false;

        private Thread sendThread=null;

        public Thread SendThread { get => sendThread; set => sendThread = value; }

        public MacroSendYhread(GameControlMacro controlMacro, string keyCode, bool isPressed, bool isReleased)
        {
            this.controlMacro=controlMacro;
            this.KeyCode = keyCode;
            this.IsPressed = isPressed;
            this.IsReleased = isReleased;
            this.IsStopPressSend = false;
            this.IsStopReleaseSend = false;
            // The thread is running before the constructor returns, so flags set afterwards may be
            // seen late or not at all.
            this.doStart();
        }

        private void doStart()
        {
            SendThread = new Thread(() => {
                //The thread to process a key long press
                try
                {
                    // Exactly one of pressed or released must be true; otherwise nothing runs
                    // except the thread-map cleanup in finally.
                    if (this.IsPressed && !this.IsReleased)
                    {
                        if (this.IsStopPressSend)
                        {
                            return;
                        }
                        // Expected entry is a two-item list: [0] is the repeat count as an int and
                        // [1] is a List<string> of commands; entries of another shape are left in
                        // the map.
                        if (controlMacro.getPressDespatchList().ContainsKey(this.KeyCode))
                        {
                            List<object> pressObjs = controlMacro.getPressDespatchList()[this.KeyCode];
                            if (pressObjs != null)
                            {
                                if (pressObjs.Count == 2)
                                {
                                    // loop times
                                    if (pressObjs[1] is List<string>)
                                    {
                                        List<string> commandPressList = pressObjs[1] as List<string>;
                                        if (commandPressList != null && commandPressList.Count > 0)
                                        {
                                            if (pressObjs[0] is int)
                                            {
                                                // E.g. a count of 3 with commands [a,b] runs
                                                // a,b,a,b,a,b; zero or a negative count runs
                                                // nothing.
                                                int items = (int)pressObjs[0];
                                                for (int i = 0; i < items; i++)
                                                {
                                                    if (this.IsStopPressSend)
                                                    {
                                                        break;
                                                    }

                                                    foreach (var item in commandPressList)
                                                    {
                                                        if (this.IsStopPressSend)
                                                        {
                                                            break;
                                                        }
                                                        // The key code gets the press suffix so the control
                                                        // mode can tell which key and phase issued the click
                                                        // or long press.
                                                        this.processCommand(this.KeyCode + GameControlMacro.OPER_PRESS_KEYCODE, item.ToString());
                                                    }
                                                }
                                            }

                                        }

                                        // The entry is removed after the run, including after a
                                        // stop, so each dispatch runs once.
                                        Constants.RemoveKeyFromConcurrentDictionary(controlMacro.getPressDespatchList(),this.KeyCode);
                                    }
                                }
                            }
                        }
                    }

                    // Release path, mirroring the press path with the release map, stop flag and
                    // suffix.
                    if (!this.IsPressed && this.IsReleased)
                    {
                        if (this.IsStopReleaseSend)
                        {
                            return;
                        }
                        if (controlMacro.getReleaseDespatchList().ContainsKey(this.KeyCode))
                        {
                            List<object> releaseObjs = controlMacro.getReleaseDespatchList()[this.KeyCode];
                            if (releaseObjs != null)
                            {
                                if (releaseObjs.Count == 2)
                                {
                                    // loop times
                                    if (releaseObjs[1] is List<string>)
                                    {
                                        List<string> commandReleaseList = (List<string>)releaseObjs[1];
                                        if (commandReleaseList != null && commandReleaseList.Count > 0)
                                        {
                                            if (releaseObjs[0] is int)
                                            {
                                                int items = (int)releaseObjs[0];
                                                for (int i = 0; i < items; i++)
                                                {
                                                    if (this.IsStopReleaseSend)
                                                    {
                                                        break;
                                                    }
                                                    foreach (var item in commandReleaseList)
                                                    {
                                                        if (this.IsStopReleaseSend)
                                                        {
                                                            break;
                                                        }
                                                        this.processCommand(this.KeyCode + GameControlMacro.OPER_RELEASE_KEYCODE, item.ToString());
                                                    }
                                                }
                                            }
                                        }
                                        Constants.RemoveKeyFromConcurrentDictionary(controlMacro.getReleaseDespatchList(), this.KeyCode);
                                    }
                                }
                            }
                        }
                    }

                }
                catch (Exception err) {
                    Log.UserErr("SendYhread - occur exception. "+err.ToString());
                }
                finally
                {
                   // Runs on normal end, early return, stop or exception, so the key can start a
                   // new thread later.
                   Constants.RemoveKeyFromConcurrentDictionary(controlMacro.getThreads(), KeyCode);
                }
            });

            SendThread.Name = "MacroSendYhread-"+this.KeyCode;
            // Background, so an unfinished macro does not keep the process alive.
            SendThread.IsBackground = true;
            SendThread.Start();
        }

        public void stopThread()
        {
            try
            {
                if (this.SendThread != null)
                {
                    // Interrupt only affects a thread blocked in a wait; Join then waits for the
                    // remaining commands to finish.
                    this.SendThread.Interrupt();
                    this.SendThread.Join();
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Stop the thread error.  " + e.ToString());
            }
        }

        private void processCommand(string keyCode, string cmd)
        {
            // Empty commands are ignored without any error report.
            if (StringHelper.IsNullOrEmpty(cmd))
            {
                return;
            }

            // One command string may hold several lines split by the line-break pattern; they run
            // in order and empty lines are skipped.
            string[] cmds = Regex.Split(cmd, MacroConstant.MACRO_COMMAND_LINE_BREAK, RegexOptions.IgnoreCase);
            foreach (string scmd in cmds)
            {
                if (StringHelper.IsNullOrEmpty(scmd))
                {
                    continue;
                }

                // checkValidCmd yields group 1 as the command name and group 2 as the raw
                // arguments, or null for text that does not parse.
                Match m = MacroConstant.checkValidCmd(scmd);
                if (m != null)
                {
                    string cmdName = m.Groups[1].Value.Trim();
                    String args = m.Groups[2].Value.Trim();
                    if (args != null)
                    {
                        args = args.Trim();
                    }

                    // Group values are never null, so this is a regex split; empty arguments give
                    // a single empty element.
                    String[] argArray = args == null ? new String[0] : Regex.Split(args, MacroConstant.MACRO_COMMAND_SEPARATOR, RegexOptions.IgnoreCase);
                    // Click needs at least x and y; empty parts become 0 and extra arguments are
                    // ignored.
                    if (StringHelper.EqualsIgnoreCase(cmdName, "点击") || StringHelper.EqualsIgnoreCase(cmdName, "Click"))
                    {
                        if (argArray.Length < 2)
                        {
                            this.controlMacro.invalidArguments(scmd);
                            continue;
                        }
                        else
                        {
                            try
                            {
                                int left = 0;
                                int top = 0;
                                if (!StringHelper.IsNullOrEmpty(argArray[0]))
                                {
                                    left = StringHelper.ParseInt(argArray[0].Trim(), 0);
                                }
                                if (!StringHelper.IsNullOrEmpty(argArray[1]))
                                {
                                    top = StringHelper.ParseInt(argArray[1].Trim(), 0);
                                }

                                this.controlMacro.getControlMode().macroClickPoint(left, top, keyCode);
                            }
                            catch (Exception) { this.controlMacro.formatExpForCommand(cmdName, (argArray[0] + ',' + argArray[1])); }
                        }

                    }
                    else if (StringHelper.EqualsIgnoreCase(cmdName, "进入射击模式") || StringHelper.EqualsIgnoreCase(cmdName, "EnterShotMode"))
                    {
                        // With no arguments, or the literal "null", this only switches aim on if
                        // it is not already operating.
                        if (StringHelper.IsNullOrEmpty(args) || "null".Equals(args))
                        {
                            // 如果不是之前隐藏的窗口，则需要再激活 射击模式
                            if (!this.controlMacro.getControlMode().IsOperAim())
                            {
                                this.controlMacro.getControlMode().mouseEventForAim();
                            }
                        }
                        else
                        {
                            if (argArray.Length < 2)
                            {
                                this.controlMacro.invalidArguments(scmd);
                                continue;
                            }
                            else
                            {
                                try
                                {
                                    int left = 0;
                                    int top = 0;
                                    int delay = 0;
                                    if (!StringHelper.IsNullOrEmpty(argArray[0]))
                                    {
                                        left = StringHelper.ParseInt(argArray[0].Trim(), 0);
                                    }
                                    if (!StringHelper.IsNullOrEmpty(argArray[1]))
                                    {
                                        top = StringHelper.ParseInt(argArray[1].Trim(), 0);
                                    }
                                    // The third argument is a delay, used only if it contains a
                                    // digit somewhere (see canParseInt).
                                    if (argArray.Length > 2)
                                    {
                                        if (!StringHelper.IsNullOrEmpty(argArray[2]) && canParseInt(argArray[2].Trim()))
                                        {
                                            delay = StringHelper.ParseInt(argArray[2].Trim(), 0);
                                        }
                                    }

                                    // Eye mode is flagged before the scene starts, and the
                                    // mouse-move and static-check code test this flag.
                                    this.controlMacro.getControlMode().setMacroEyeMode(true);
                                    this.controlMacro.getControlMode().macroStartForEyeScene(left,top,delay);
                                }
                                catch (Exception) { this.controlMacro.formatExpForCommand(cmdName, (argArray[0] + ',' + argArray[1] + ',' + argArray[2])); }
                            }
                        }

                    }
                    else if (StringHelper.EqualsIgnoreCase(cmdName, "退出射击模式") || StringHelper.EqualsIgnoreCase(cmdName, "ExitShotMode"))
                    {
                        // Leaves macro eye mode if it is active; otherwise it makes the same call
                        // used to enter, issued only while aim is operating.
                        if (this.controlMacro.getControlMode().IsMacroEyeMode())
                        {
                            this.controlMacro.getControlMode().setMacroEyeMode(false);
                            this.controlMacro.getControlMode().macroStopForEyeScene();
                        }else
                        {
                            if (this.controlMacro.getControlMode().IsOperAim())
                            {
                                this.controlMacro.getControlMode().mouseEventForAim();
                            }
                        }
                    }
                    else if (StringHelper.EqualsIgnoreCase(cmdName, "延时") || StringHelper.EqualsIgnoreCase(cmdName, "Delay"))
                    {
                        // The sleep blocks this send thread, so later commands and repetitions
                        // wait, and the stop flags are not checked during it.
                        if (argArray.Length < 1)
                        {
                            this.controlMacro.invalidArguments(scmd);
                            continue;
                        }
                        else
                        {
                            try
                            {
                                int times = 0;
                                if (!StringHelper.IsNullOrEmpty(argArray[0]))
                                {
                                    times = StringHelper.ParseInt(argArray[0].Trim(), 0);
                                }

                                // Zero or negative values skip the sleep, e.g. an empty argument
                                // parses as 0.
                                if (times > 0)
                                {
                                    try
                                    {
                                        // An Interrupt from stopThread throws here, the catch
                                        // swallows it, and the macro continues with the next
                                        // command.
                                        Thread.Sleep(times);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            catch (Exception) { this.controlMacro.formatExpForCommand(cmdName, (argArray[0])); }
                        }
                    }
                    else if (StringHelper.EqualsIgnoreCase(cmdName, "准心重置") || StringHelper.EqualsIgnoreCase(cmdName, "Aimreset"))
                    {
                        // Passes the parsed delay, 0 for an empty argument, to the control mode's
                        // aim reset.
                        if (argArray.Length < 1)
                        {
                            this.controlMacro.invalidArguments(scmd);
                            continue;
                        }
                        else
                        {
                            try
                            {
                                int delay = 0;
                                if (!StringHelper.IsNullOrEmpty(argArray[0]))
                                {
                                    delay = StringHelper.ParseInt(argArray[0].Trim(), 0);
                                }

                                // mouse to aim0
                                this.controlMacro.getControlMode().macroResetAimMode(delay);
                            }
                            catch (Exception) { this.controlMacro.formatExpForCommand(cmdName, (argArray[0])); }
                        }
                    }
                    else if (StringHelper.EqualsIgnoreCase(cmdName, "方向键重置") || StringHelper.EqualsIgnoreCase(cmdName, "DirectionReset"))
                    {
                        // 方向键重置 和 准心重置 不同，准心重置会 鼠标定位到 AIM0之后，再重置方向键，方向键重置 =》 可以理解为按键尝试重置，如果当前重置之前已经的按键 不相同继续按下等的新的重置
                        if (StringHelper.IsNullOrEmpty(args) || "null".Equals(args))
                        {
                            // No arguments use the default direction-reset delay.
                            this.controlMacro.getControlMode().macroResetDirectionMode(MacroConstant.MACRO_COMMAND_DIRECTION_EXE_DELAY);
                        }
                        else
                        {
                            if (argArray.Length < 1)
                            {
                                this.controlMacro.invalidArguments(scmd);
                                continue;
                            }
                            else
                            {
                                try
                                {
                                    // The default is kept when the argument starts with "//";
                                    // otherwise the parsed value replaces it.
                                    long delay = MacroConstant.MACRO_COMMAND_DIRECTION_EXE_DELAY;
                                    if (!StringHelper.IsNullOrEmpty(argArray[0]))
                                    {
                                        // 如果配置替代符 则延时使用默认值
                                        if (!argArray[0].Trim().StartsWith("//"))
                                        {
                                            delay = StringHelper.ParseInt(argArray[0].Trim(), 0);
                                        }
                                    }
                                    this.controlMacro.getControlMode().macroResetDirectionMode(delay);
                                }
                                catch (Exception) { this.controlMacro.formatExpForCommand(cmdName, (argArray[0])); }
                            }
                        }
                    }
                    else if (StringHelper.EqualsIgnoreCase(cmdName, "射击模式开关") || StringHelper.EqualsIgnoreCase(cmdName, "ShotModeSwitch"))
                    {
                        // Same call in every state, and any arguments are ignored.
                        this.controlMacro.getControlMode().mouseEventForAim();
                    }
                    else if (StringHelper.EqualsIgnoreCase(cmdName, "长按") || StringHelper.EqualsIgnoreCase(cmdName, "LongPress"))
                    {
                        // LongPress needs x, y and a duration; each empty part becomes 0.
                        if (argArray.Length < 3)
                        {
                            this.controlMacro.invalidArguments(scmd);
                            continue;
                        }
                        else
                        {
                            try
                            {
                                int left = 0;
                                int top = 0;
                                int delay = 0;
                                if (!StringHelper.IsNullOrEmpty(argArray[0]))
                                {
                                    left = StringHelper.ParseInt(argArray[0].Trim(), 0);
                                }
                                if (!StringHelper.IsNullOrEmpty(argArray[1]))
                                {
                                    top = StringHelper.ParseInt(argArray[1].Trim(), 0);
                                }
                                if (!StringHelper.IsNullOrEmpty(argArray[2]))
                                {
                                    delay = StringHelper.ParseInt(argArray[2].Trim(), 0);
                                }

                                this.controlMacro.getControlMode().macroLongPress(left, top, delay, keyCode);
                            }
                            catch (Exception) { this.controlMacro.formatExpForCommand(cmdName, (argArray[0] + ',' + argArray[1] + ',' + argArray[2])); }
                        }

                    }
                    else if (StringHelper.EqualsIgnoreCase(cmdName, "移动") || StringHelper.EqualsIgnoreCase(cmdName, "Move"))
                    {
                        // Move requires exactly two arguments and only logs the parsed
                        // coordinates.
                        if (argArray.Length != 2)
                        {
                            this.controlMacro.invalidArguments(scmd);
                            continue;
                        }
                        else
                        {
                            try
                            {
                                int left = 0;
                                int top = 0;
                                if (!StringHelper.IsNullOrEmpty(argArray[0]))
                                {
                                    left = StringHelper.ParseInt(argArray[0].Trim(), 0);
                                }
                                if (!StringHelper.IsNullOrEmpty(argArray[1]))
                                {
                                    top = StringHelper.ParseInt(argArray[1].Trim(), 0);
                                }

                                Log.UserInfo("move: " + left + ", " + top);
                            }
                            catch (Exception) { this.controlMacro.formatExpForCommand(cmdName, (argArray[0] + ',' + argArray[1])); }
                        }
                    }
                    else if (StringHelper.EqualsIgnoreCase(cmdName, "按已配置按键") || StringHelper.EqualsIgnoreCase(cmdName, "Key"))
                    {
                        // Key requires exactly one argument and only logs its trimmed text.
                        if (argArray.Length != 1)
                        {
                            this.controlMacro.invalidArguments(scmd);
                            continue;
                        }
                        else
                        {
                            try
                            {
                                string key = "";
                                if (!StringHelper.IsNullOrEmpty(argArray[0]))
                                {
                                    key = argArray[0].Trim();
                                }

                                Log.UserInfo("key: " + key);
                            }
                            catch (Exception) { this.controlMacro.formatExpForCommand(cmdName, (argArray[0])); }
                        }

                    }
                }
                else
                {
                    // The whole command string, not just the failing line, is reported as invalid.
                    this.controlMacro.invalidCommand(cmd);
                }
            }
        }

        public bool canParseInt(string str)
        {
            if (str == null)
            {
                return false;
            }
            // Unanchored match, so any string containing a digit passes, e.g. "a1" is true and ""
            // is false.
            return Regex.IsMatch(str, @"\d+");
        }

    }
}
