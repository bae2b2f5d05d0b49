/*
 * Saves the game hotkey layout edited in the dialog. doHandlerForSave validates the edited keys
 * and rejects a repeated script name for a VIP user. It then flattens every placed widget in
 * StorageImgs into a key/value dictionary, hands that to SavedFileObject, and may move the
 * keyboard file to the current-use name. doChangeFiletoUseState gives a local scheme the same
 * current-use naming, and both paths use checkSameFileNameAndModify to move a clashing file in the
 * saved folder aside to a numbered name first. The private getters supply mouse-aim settings,
 * reading StorageFileHotkeys first, then the hotkey file named by SavedFileName, and returning a
 * default on any error. SavedFileName, NeedNew and SavedFileObject are shared state that a save
 * reads and rewrites, so a later save sees the name the previous one chose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EvlaZo.Common;
using EvlaZo.GameHotKey;
using EvlaZo.GameHotKey.Model;
using EvlaZo.GameHotKey.Widget;
using EvlaZo.GameHotKey.Widget.KeysList;
using HotkeyConstant = EvlaZo.Common.GameHotkeyConstant;

namespace EvlaZo
{
    public partial class GameHotKeyDragDlg : Window
    {
        /// <summary>
        /// 保存键位配置
        /// </summary>
        /// <param name="isClose"></param>
        /// <returns></returns>
        public bool doHandlerForSave(bool isClose)
        {
            // Each validation step below returns false on its first failure, and the dictionary is
            // built and written only when all of them pass. checkIllegalData is called into a
            // local before the combined test, so it runs even when the file name check fails;
            // placed inside the || it would be skipped in that case.
            bool isLegalData = checkIllegalData();
            if (!this.checkSavedFileNameIsValid() || !isLegalData)
            {
                Log.SystemWarning("doHandlerForSave - Abnormal data found. isClose={" + isClose + "}. ");
                // Both branches return false; isClose only decides whether the user sees the
                // illegal-data warning, so a save attempt with isClose false fails silently apart
                // from the log line.
                if (isClose)
                {
                    warnTip(PropertiesValue.getMessage("tg.hotkey.warn.set.hotkey.illegaldata"));
                    return false;
                }
                else
                {
                    return false;
                }
            }

            /// 如果存在 相关的功能异常 - 保存异常
            Dictionary<String, bool> flagMap = checkAllInputTextEmpty();
            if (flagMap != null)
            {
                // The flag map must hold all nine keys read below, because the indexer throws
                // KeyNotFoundException for a missing one. A null map skips this check entirely.
                bool isDirectionInput = flagMap["isDirectionInput"];
                bool isSlideInput = flagMap["isSlideInput"];
                bool isInput = flagMap["isInput"];
                bool isSlidePerspectiveInput = flagMap["isSlidePerspectiveInput"];
                bool isContinuousClickInput = flagMap["isContinuousClickInput"];
                bool isAimInput = flagMap["isAimInput"];
                bool isMouseRigthMoveInput = flagMap["isMouseRigthMoveInput"];
                bool isSmartCastingInput = flagMap["isSmartCastingInput"];
                bool isMacroInput = flagMap["isMacroInput"];
                // Any single false flag stops the save with the same warning, whichever category
                // raised it.
                if (!isDirectionInput || !isSlideInput || !isInput || !isSlidePerspectiveInput
                    || !isContinuousClickInput || !isAimInput || !isMouseRigthMoveInput || !isSmartCastingInput
                    || !isMacroInput)
                {
                    warnTip(GameHotkeyConstant.WARN_SET_HOTKEY);
                    return false;
                }
            }

            /// 冲突检查  
            if (checkAllInputTextConflict())
            {
                // The conflict test runs only after every emptiness flag has passed.
                warnTip(GameHotkeyConstant.WARN_HOTKEY_CONFLICT);
                return false;
            }
            
            if (tabitemKeys != null)
            {
                // The duplicate-name check runs only for a VIP user, and only when the name list
                // has an entry under key 2. Otherwise no name is checked, but invalid key files
                // are still deleted below.
                UserControl uc = tabitemKeys.getCurSelRow();
                if (getMainForm().getWebUserHandler().checkUserVipState() && tabitemKeys.getNameList().ContainsKey(2))
                {
                    List<String> scriptList = tabitemKeys.getNameList()[2];
                    if (scriptList != null)
                    {
                        // Counts the existing names that equal the new description exactly, using
                        // case-sensitive ==. Example: the list [A, B, A] with description A gives
                        // 2.
                        int nameCount = scriptList.Count(t => t == newScriptDescription);
                        if (uc != null)
                        {
                            // Official and private rows reject any match, meaning a count above
                            // zero. A local row, or no selected row, tolerates one match and
                            // rejects only two or more. IsNewScript is cleared before the test, so
                            // it stays false even when the save is rejected here.
                            if (uc is ListRowForOfficial)
                            {
                                (uc as ListRowForOfficial).IsNewScript = false;
                                if (nameCount > 0)
                                {
                                    warnTip(GameHotkeyConstant.WARN_HOTKEY_NAMEREPEAT);
                                    return false;
                                }
                            }
                            else if (uc is ListRowForPrivate)
                            {
                                (uc as ListRowForPrivate).IsNewScript = false;
                                if (nameCount > 0)
                                {
                                    warnTip(GameHotkeyConstant.WARN_HOTKEY_NAMEREPEAT);
                                    return false;
                                }
                            }
                            else if (uc is ListRowForLocal)
                            {
                                (uc as ListRowForLocal).IsNewScript = false;
                                if (nameCount > 1)
                                {
                                    warnTip(GameHotkeyConstant.WARN_HOTKEY_NAMEREPEAT);
                                    return false;
                                }
                            }
                        }//(uc!=null)
                        else
                        {
                            if (nameCount > 1)
                            {
                                warnTip(GameHotkeyConstant.WARN_HOTKEY_NAMEREPEAT);
                                return false;
                            }
                        }
                    }
                } 
                // Runs whether or not the name check ran, but only after it passed.
                tabitemKeys.deleteInvalidKeyFile();
            }
            
            // Keys are inserted with Add, which throws ArgumentException on a repeated key, so
            // each key below can be written only once. Only the OptionalSets merge further down
            // overwrites existing entries.
            Dictionary<String, Object> saveData = new Dictionary<String, Object>();

            // With no placed widgets, only the description goes into the dictionary.
            if (StorageImgs != null && StorageImgs.Count > 0)
            {
                // These accumulators collect records from every widget of one kind across all
                // StorageImgs entries. Each is written once, after the loop, under its
                // toolbox-type key, and only when it is non-empty.
                String clickSaveStr = "";

                String macroSaveStr = "";

                String touchContinousClickSaveStr = "";

    			String touchSmartCastingSaveStr = "";

                String rightMouseClickMoveStr = "";

                GameHotkeyValue gameHotkeyValueKexStore 
                    = new GameHotkeyValue(getMainForm(), CurrentAppObject.getPackName(), false);
                // The version stays INVALID_VERSION unless the package's existing hotkey store
                // reports one. That store is built with false as its third argument, unlike the
                // aim getters, which pass isReadSystemConfigForAimMode.
                int appKeyScriptVersion = GameHotkeyValue.INVALID_VERSION;
                if (gameHotkeyValueKexStore!=null)
                {
                    appKeyScriptVersion = gameHotkeyValueKexStore.getHotkeyVersion();
                }
                Log.SystemInfo("the before down load server version is [" + appKeyScriptVersion + "]");
                saveData.Add(GameHotkeyConstant.SCRIPT_ID, ScriptId);
                saveData.Add(GameHotkeyConstant.SCRIPT_DESCRIPTION, this.newScriptDescription);
                saveData.Add(GameHotkeyConstant.SCRIPT_EXPLAIN, ScriptExplain);
                saveData.Add(GameHotkeyConstant.APPKEYSCRIPTVERSION, appKeyScriptVersion);
                // The size is stored as whole pixels in the form "W,H", and the int casts
                // truncate: for example, 1280.7 by 720.2 becomes "1280,720".
                saveData.Add(GameHotkeyConstant.HOTKEY_PANEL_SIZE,
                    ((int)this.HotKeySetPanel.Width) + "," + ((int)this.HotKeySetPanel.Height));
                saveData.Add(GameHotkeyConstant.RESOLUTION,
                    screenResolutionW + "," + screenResolutionH);
                // These settings are added unconditionally, unlike the optional point lists below.
                saveData.Add(GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_M,
                    getMouseAimCutInOutForM());
                saveData.Add(GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_TAB,
                    getMouseAimCutInOutForTAB());
                saveData.Add(GameHotkeyConstant.ToolboxType.ROTATETYPE.ToString(),
                    getSmartForRotatetype());
                // Wheel and smart F/G points are optional: a null or whitespace-only value leaves
                // the key out of the file instead of writing an empty entry.
                String wheelDownValue = getWheelForDown();
                if (wheelDownValue != null 
                    && wheelDownValue.Trim() != string.Empty)
                {
                    saveData.Add(GameHotkeyConstant.MOUSE_WHEEL_DOWN_POINTS,
                        wheelDownValue);
                }
                String wheelUpValue = getWheelForUp();
                if (wheelUpValue != null 
                    && wheelUpValue.Trim() != string.Empty)
                {
                    saveData.Add(GameHotkeyConstant.MOUSE_WHEEL_UP_POINTS,
                        wheelUpValue);
                }
				String smartFValue = getSmartForF();
                if (smartFValue != null 
                    && smartFValue.Trim() != string.Empty)
                {
                    saveData.Add(GameHotkeyConstant.SMART_F_POINTS,
                        smartFValue);
                }
                String smartGValue = getSmartForG();
                if (smartGValue != null
                    && smartGValue.Trim() != string.Empty)
                {
                    saveData.Add(GameHotkeyConstant.SMART_G_POINTS,
                        smartGValue);
                }

                saveData.Add(GameHotkeyConstant.SPECIAL_DEVICE_STUCK_POINT,
                    getStuckPointOffOrOn());
                // The remaining flags are always written, each taken from its own getter.
                saveData.Add(GameHotkeyConstant.AIM_STATIC_RESETAIM,
                    getMouseAimStaticReset());
                saveData.Add(
                    GameHotkeyConstant.SMART_KEY_STATE,
                    getSmartKeyState());
                saveData.Add(
                    GameHotkeyConstant.MOUSEAIM_DPAD_RESET,
                    getMouseAimDpadReset());
                saveData.Add(
                    GameHotkeyConstant.SINGLE_POINT_FIREAIM,
                    getSingleFireAim());
                saveData.Add(
                    GameHotkeyConstant.MOUSEAIM_KEYBOARD_RESET,
                    getMouseAimKeyboardReset());
                saveData.Add(
                    GameHotkeyConstant.MACRO_SHOW_OR_HIDE_COMMAND_TEXT,
                    getMacroCommandTextIsShow());

                // Each StorageImgs entry key names the slot that holds the widgets. Per-widget
                // records are stored under that key, except for kinds that feed the shared
                // accumulators. A null or empty list is skipped.
                foreach (KeyValuePair<String, List<GameHotKeyGridWidget>> entry in StorageImgs)
                {
                    if (entry.Value != null)
                    {
                        List<GameHotKeyGridWidget> list = entry.Value;
                        if (list != null && list.Count > 0)
                        {
                            foreach (GameHotKeyGridWidget item in list)
                            {
                                if (item is GameHotKeyForTarget)
                                {
                                    GameHotKeyForTarget widget = item as GameHotKeyForTarget;

                                    // Only the target widget supplies the aim coordinates as raw
                                    // text, the back-mode checkbox state as a nullable bool, and
                                    // the mouse-aim back mode read by getMouseAimMode.
                                    saveData.Add(HotkeyConstant.ToolboxType.AIM_X.ToString(), widget.AIM_X.Text);
                                    saveData.Add(HotkeyConstant.ToolboxType.AIM_Y.ToString(), widget.AIM_Y.Text);
                                    saveData.Add(HotkeyConstant.ToolboxType.BOUNDARYPOINTERBACK.ToString(), widget.c_BackMode.IsChecked);
                                    saveData.Add(HotkeyConstant.MOUSEAIM_BACK_MODE,
                                        getMouseAimMode());

                                    // A single-key record is the key code, then the literal anchor
                                    // CENTER, then getBoundsStr applied to the widget rectangle
                                    // and half its width and height.
                                    saveData.Add(entry.Key.ToString(), KeyCodeMap.getKeyCode(widget.getInputText()) + ",CENTER,"
                                    + getBoundsStr(widget.WidgetRect, widget.WidgetRect, widget.Width / 2, widget.Height / 2));
                                }
                                else if (item is GameHotKeyForViewSlide)
                                {
                                    GameHotKeyForViewSlide widget = item as GameHotKeyForViewSlide;
                                    // Key records appear only when the widget has at least two
                                    // child text boxes. Each non-empty box appends its key code,
                                    // its Tag and the bounds. Records are concatenated with no
                                    // separator added here, so any delimiter between them must
                                    // come from getBoundsStr.
                                    saveData.Add(GameHotkeyConstant.SIDE_PERSPECTIVEL_SENSITIVITY, widget.getSpeed());
                                    String eachSaveValue = "";
                                    List<TextBox> textboxchild = this.GetChildObjects<TextBox>(widget);
                                    if (textboxchild != null && textboxchild.Count > 1)
                                    {
                                        foreach (UIElement textbox in textboxchild)
                                        {
                                            TextBox tbitem = textbox as TextBox;
                                            if (tbitem.Text != null && tbitem.Text != string.Empty)
                                            {
                                                eachSaveValue = eachSaveValue + KeyCodeMap.getKeyCode(tbitem.Text) + "," +
                                                    tbitem.Tag + "," + getBoundsStr(widget.WidgetRect, widget.WidgetRect, widget.Width / 2, widget.Height / 2);
                                                
                                            }
                                        }
                                    }
                                    // A slide widget whose boxes are all empty writes no key
                                    // record, although its sensitivity was already added.
                                    if (eachSaveValue != null && eachSaveValue != string.Empty)
                                    {
                                        saveData.Add(entry.Key.ToString(), eachSaveValue);
                                    }
                                }
                                else if (item is GameHotKeyForDirection)
                                {
                                    GameHotKeyForDirection widget = item as GameHotKeyForDirection;
                                    // DIRECTION_MODE is stored as the negation of the switch
                                    // button. IsChecked is a bool?, so a null state stays null
                                    // after the !.
                                    saveData.Add(GameHotkeyConstant.DIRECTION_MODE, !widget.c_SwitchButton.IsChecked);
                                    saveData.Add(GameHotkeyConstant.DIRECTION_ROCK_MODE_BIND_SHIFT, widget.c_ShiftBind.IsChecked);
                                    saveData.Add(GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL, widget.getSpeed());
                                    String eachSaveValue = "";
                                    List<TextBox> textboxchild = this.GetChildObjects<TextBox>(widget);
                                    if (textboxchild != null && textboxchild.Count > 1)
                                    {
                                        foreach (UIElement textbox in textboxchild)
                                        {
                                            TextBox tbitem = textbox as TextBox;
                                            // Only boxes tagged UP, DOWN, LEFT or RIGHT count; any
                                            // other filled text box inside the direction widget is
                                            // ignored. The Tag is compared against each enum
                                            // member's name string.
                                            if (tbitem.Text != null && tbitem.Text != string.Empty
                                                && (tbitem.Tag.Equals(GameHotkeyConstant.KEY.UP.ToString())
                                                || tbitem.Tag.Equals(GameHotkeyConstant.KEY.DOWN.ToString())
                                                || tbitem.Tag.Equals(GameHotkeyConstant.KEY.LEFT.ToString())
                                                || tbitem.Tag.Equals(GameHotkeyConstant.KEY.RIGHT.ToString()))
                                                )
                                            {
                                                eachSaveValue = eachSaveValue + KeyCodeMap.getKeyCode(tbitem.Text) + "," +
                                                    tbitem.Tag + "," + getBoundsStr(widget.WidgetRect, widget.WidgetRect, widget.Width / 2, widget.Height / 2);
                                                
                                            }
                                        }
                                    }
                                    if (eachSaveValue != null && eachSaveValue != string.Empty)
                                    {
                                        saveData.Add(entry.Key.ToString(), eachSaveValue);
                                    }
                                }
                                else
                                {
                                    // eachSaveValue is used only by the four-way slide branch. The
                                    // other kinds either Add directly or append to an accumulator,
                                    // which leaves it empty, so the check after the chain writes
                                    // nothing for them.
                                    String eachSaveValue = "";
                                    if (item is GameHotKeyForDefault)
                                    {
                                        GameHotKeyForDefault widget = item as GameHotKeyForDefault;
                                        if (widget.getInputText() != null && widget.getInputText() != string.Empty)
                                        {
                                            // All default keys share one DEFAULT record built by
                                            // concatenation: two buttons give
                                            // keycode1,CENTER,bounds1 followed directly by
                                            // keycode2,CENTER,bounds2.
                                            clickSaveStr = clickSaveStr + KeyCodeMap.getKeyCode(widget.getInputText()) + ",CENTER," +
                                                getBoundsStr(widget.WidgetRect, widget.WidgetRect, widget.Width / 2, widget.Height / 2);
                                        }
                                    }
                                    else if (item is GameHotKeyForFire)
                                    {
                                        // A fire widget stores only its bounds, with no key code,
                                        // and it is written even when no key is entered.
                                        saveData.Add(entry.Key.ToString(), getBoundsStr(item.WidgetRect, item.WidgetRect, item.Width / 2, item.Height / 2));
                                    }
                                    else if (item is GameHotKeyForRightMouseMove)
                                    {
                                        GameHotKeyForRightMouseMove widget = item as GameHotKeyForRightMouseMove;
                                        if (widget.getInputText() != null && widget.getInputText() != string.Empty)
                                        {
                                            // Right-mouse-move records use the same layout as
                                            // default keys but go into their own
                                            // RIGHT_MOUSE_CLICK_MOVE accumulator.
                                            rightMouseClickMoveStr = rightMouseClickMoveStr + KeyCodeMap.getKeyCode(widget.getInputText()) + ",CENTER," +
                                                getBoundsStr(widget.WidgetRect, widget.WidgetRect, widget.Width / 2, widget.Height / 2);
                                        }
                                    }
                                    else if (item is GameHotKeyForMacro)
                                    {
                                        GameHotKeyForMacro widget = item as GameHotKeyForMacro;
                                        if (widget.getInputText() != null && widget.getInputText() != string.Empty)
                                        {
                                            // Macro, continuous-click and smart-casting records
                                            // use getBoundsStrNotEnd because more fields follow
                                            // the bounds, and each record is closed with ';' here.
                                            macroSaveStr = macroSaveStr + KeyCodeMap.getKeyCode(widget.getInputText()) + ",CENTER," +
                                                getBoundsStrNotEnd(widget.WidgetRect, widget.WidgetRect, widget.Width / 2, widget.Height / 2)
                                                + widget.MacroSaveStr + ";";
                                        }
                                    }
                                    else if (item is GameHotKeyForContinuousClick)
                                    {
                                        GameHotKeyForContinuousClick widget = item as GameHotKeyForContinuousClick;
                                        if (widget.getInputText() != null && widget.getInputText() != string.Empty)
                                        {
                                            // Continuous click appends the widget speed after the
                                            // bounds.
                                            touchContinousClickSaveStr = touchContinousClickSaveStr + KeyCodeMap.getKeyCode(widget.getInputText()) + ",CENTER," +
                                                getBoundsStrNotEnd(widget.WidgetRect, widget.WidgetRect, widget.Width / 2, widget.Height / 2)
                                                + widget.getSpeed() + ";";
                                        }
                                    }
    			   else if (item is GameHotKeyForSmartCasting)
                                    {
                                        GameHotKeyForSmartCasting widget = item as GameHotKeyForSmartCasting;
                                        if (widget.getInputText() != null && widget.getInputText() != string.Empty)
                                        {
                                            // Smart casting appends the casting range converted by
                                            // switchMobilePointRadius, then FastCasting, CastRange
                                            // and CastStopMove, separated by commas.
                                            touchSmartCastingSaveStr = touchSmartCastingSaveStr + KeyCodeMap.getKeyCode(widget.getInputText()) + ",CENTER," +
                                                getBoundsStrNotEnd(widget.WidgetRect, widget.WidgetRect, widget.Width / 2, widget.Height / 2)
                                                + switchMobilePointRadius(widget.getCastingRangeRealValue()) + "," + widget.FastCasting + "," 
                                                + widget.CastRange + "," + widget.CastStopMove + ";";
    			   }
                                    }
    			    else if (item is GameHotKeyForFourViewSlide) {
                                        // Uses the same record layout as the view-slide widget,
                                        // but the result goes through the shared check after the
                                        // chain instead of its own.
                                        GameHotKeyForFourViewSlide widget = item as GameHotKeyForFourViewSlide;
                                        List<TextBox> textboxchild = this.GetChildObjects<TextBox>(widget);
                                        if (textboxchild != null && textboxchild.Count > 1) {
                                            foreach (UIElement textbox in textboxchild) {
                                                TextBox tbitem = textbox as TextBox;
                                                if (tbitem.Text != null && tbitem.Text != string.Empty) {
                                                    eachSaveValue = eachSaveValue +
                                                        KeyCodeMap.getKeyCode(tbitem.Text) + "," +
                                                        tbitem.Tag + "," +
                                                        getBoundsStr(widget.WidgetRect, widget.WidgetRect, widget.Width / 2, widget.Height / 2);
                                                }
                                            }
                                        }
                                    }
                                    if (eachSaveValue != null && eachSaveValue != string.Empty)
                                    {
                                        saveData.Add(entry.Key.ToString(), eachSaveValue);
                                    }
                                }
                            }
                        }
                    }
                }
                // Accumulators are written after the loop, so each kind produces one key no matter
                // how many widgets fed it.
                if (clickSaveStr != null && clickSaveStr != string.Empty)
                {
                    saveData.Add(GameHotkeyConstant.ToolboxType.DEFAULT.ToString(), clickSaveStr);
                }
                if (macroSaveStr != null && macroSaveStr != string.Empty)
                {
                    saveData.Add(GameHotkeyConstant.ToolboxType.MACRO.ToString(), macroSaveStr);
                }
                if (touchContinousClickSaveStr != null && touchContinousClickSaveStr != string.Empty)
                {
                    saveData.Add(GameHotkeyConstant.ToolboxType.CONTINUOUS_CLICK.ToString(), touchContinousClickSaveStr);
                }
                if (touchSmartCastingSaveStr != null && touchSmartCastingSaveStr != string.Empty)
                {
                    saveData.Add(GameHotkeyConstant.ToolboxType.SMART_CASTING.ToString(), touchSmartCastingSaveStr);
                }
                if (rightMouseClickMoveStr != null && rightMouseClickMoveStr != string.Empty)
                {
                    saveData.Add(GameHotkeyConstant.ToolboxType.RIGHT_MOUSE_CLICK_MOVE.ToString(), rightMouseClickMoveStr);
                }
            }
            else
            { 
                saveData.Add(GameHotkeyConstant.SCRIPT_DESCRIPTION,
                    this.newScriptDescription);
            }

            // Without a file object, nothing is written and false is returned. The IsNewScript
            // flags and the invalid-file deletion above have already taken effect by then.
            if (SavedFileObject != null)
            {
                if (OptionalSets != null && OptionalSets.Count > 0)
                {
                    // OptionalSets take precedence: a key already built from the widgets is
                    // overwritten, and any other key is added.
                    foreach (KeyValuePair<String, Object> entry in OptionalSets)
                    {
                        if (saveData.ContainsKey(entry.Key))
                        {
                            saveData[entry.Key] = entry.Value;
                        }
                        else
                        {

                            saveData.Add(entry.Key, entry.Value);
                        }
                    }
                }

                //原初的文件名前缀视为 packageName
                String realSaveIsCurUseName= this.SavedFileName + GameHotkeyConstant.SCRIPT_CURRENT_USE_SUFFIX;
                // Replace strips every occurrence of the new-script suffix, so a name that carried
                // it ends with only the current-use suffix. SavedFileName keeps this result for
                // later saves.
                realSaveIsCurUseName = realSaveIsCurUseName.Replace(GameHotkeyConstant.SCRIPT_NEW_SUFFIX, "");
                this.SavedFileName = realSaveIsCurUseName;

                String fileName = realSaveIsCurUseName + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;

                // An in-place save needs an existing scheme and an exact, case-sensitive match
                // with the file the object already writes to; every other case goes through the
                // rename path.
                if (!this.NeedNew && fileName.Equals(this.SavedFileObject.getKeyboardFileName()))
                {
                    this.SavedFileObject.save(saveData);
                }
                else//另存为 目标 是使用目录-> 要找找有没有重名的文件，有则重命名
                {
                    if (getMainForm().getWebUserHandler().checkUserVipState())
                    {
                        // For a VIP user, a file already holding the target name is first moved to
                        // a numbered name, so the later MoveTo does not meet an existing
                        // destination, which FileInfo.MoveTo refuses with an IOException. Non-VIP
                        // users skip this step.
                        checkSameFileNameAndModify(GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER, fileName, realSaveIsCurUseName, null);
                    }

                    // Saving comes before the move: the object writes to its old file name, and
                    // that file is then moved to the current-use name.
                    this.SavedFileObject.save(saveData);

                    // Only an existing scheme is moved; a new one is saved under whatever name the
                    // object already holds.
                    if (!this.NeedNew)
                    {
                        String destFileName = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + Path.DirectorySeparatorChar + fileName;
                        String srcPath = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER
                            + Path.DirectorySeparatorChar + this.SavedFileObject.getKeyboardFileName();
                        FileInfo f = new FileInfo(srcPath);
                        f.MoveTo(destFileName);
                        // Recording the new name makes the next save's name comparison match, so
                        // that save takes the in-place path.
                        this.SavedFileObject.setKeyboardFileName(fileName);
                    }
                }
                // A local scheme once written is no longer new: the next save writes it in place
                // instead of moving it aside again.
                if (!this.OfficialKey && !this.PrivateKey)
                {
                    this.NeedNew = false;
                }

                // The dialog is marked unchanged only after a successful write.
                setStateNoChanged();

                if (isClose)
                {
                    // When closing, the input map is cleared before the window closes.
                    this.InputTextMap.Clear();
                    this.directClose();
                }

                Log.SystemInfo("Game hotkey setting - save file is " + this.SavedFileName);
                Log.SystemInfo("Game hotkey setting - save all hotkey to file：" + saveData);
                form_control.TroubleshootDisplayFocus();
                return true;
            }
            else
            {
                Log.SystemErr("Game hotkey setting - not found the valid app object");
                return false;
            }
        }

        /// <summary>
        /// 修改当前使用中的键位文件的走法 - 当前被选择中的类型为本地文件 - 需要在open 和 close的时候将其文件名修改为 使用中格式
        /// </summary>
        public String doChangeFiletoUseState(ListRowForLocal row)
        {
            // The base is the package name rather than SavedFileName, so every local scheme in use
            // maps to the same current-use file name.
            String realSaveIsCurUseName = CurrentAppObject.getPackName() + GameHotkeyConstant.SCRIPT_CURRENT_USE_SUFFIX;
            String fileName = realSaveIsCurUseName + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
            if (this.isNeedNew//在使用中重新创建一个文件的时候已经改名了。
                || !StringHelper.EqualsIgnoreCase(fileName, this.SavedFileObject.getKeyboardFileName()))
            {
                // Nothing happens when the scheme is not new and its file already has the use
                // name, compared case-insensitively. Otherwise any file at that name is moved
                // aside, and the row is passed along so its list can rename the matching entry.
                checkSameFileNameAndModify(GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER, fileName, realSaveIsCurUseName, row);
                
                if (!this.isNeedNew)
                {
                    // Any failure of the move is swallowed, so SavedFileName is updated below even
                    // when the file kept its old name.
                    try
                    {
                        String destFileName = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER
                            + Path.DirectorySeparatorChar + fileName;
                        String srcPath = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER
                            + Path.DirectorySeparatorChar + this.SavedFileObject.getKeyboardFileName();
                        FileInfo f = new FileInfo(srcPath);
                        f.MoveTo(destFileName);
                    }
                    catch (Exception) { }
                }
                // Only SavedFileName changes here; the file object's keyboard file name is not
                // updated. The base name is returned in every case.
                this.SavedFileName = realSaveIsCurUseName;
            }
            return realSaveIsCurUseName;
        }

        /// <summary>
        /// 修改目标文件夹中某一文件名为固定格式配置文件名
        /// </summary>
        public void checkSameFileNameAndModify(String keyFolder, String fileName, String baseName, UserControl row)
        {
            // A missing folder means there is nothing to rename. numberName is declared outside
            // the file loop, so if several files match, numbering continues from the last value
            // used.
            if (Directory.Exists(keyFolder))
            {
                DirectoryInfo dir = new DirectoryInfo(keyFolder);
                int numberName = 1;
                foreach (FileInfo file in dir.GetFiles())
                {
                    // Names are compared case-insensitively, so a file whose name differs only in
                    // letter case still counts as the target.
                    if (StringHelper.EqualsIgnoreCase(fileName, file.Name))
                    {
                        try
                        {
                            // Tries base(1), base(2) and so on until a name is free. Example: with
                            // base(1) present, (1) is skipped, numberName becomes 2, and the file
                            // moves to base(2).
                            while (true)
                            {
                                String realFileName = baseName + "(" + numberName + ")" + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
                                numberName++;
                                String changeFileName = keyFolder + Path.DirectorySeparatorChar + realFileName;
                                if (File.Exists(changeFileName))
                                {
                                }
                                else
                                {
                                    // The list row receives the old and new names without
                                    // extension, cut at the last dot, before the file moves. A
                                    // null row or any other row type skips this, since is returns
                                    // false for null.
                                    if (row is ListRowForOfficial)
                                    {
                                        (row as ListRowForOfficial).NormalList.updateLocalRowFileName(file.Name.Substring(0, file.Name.LastIndexOf(".")), realFileName.Substring(0, realFileName.LastIndexOf(".")));
                                    }
                                    else if (row is ListRowForLocal)
                                    {
                                        (row as ListRowForLocal).NormalList.updateLocalRowFileName(file.Name.Substring(0, file.Name.LastIndexOf(".")), realFileName.Substring(0, realFileName.LastIndexOf(".")));
                                    }
                                    else if (row is ListRowForPrivate)
                                    {
                                        (row as ListRowForPrivate).NormalList.updateLocalRowFileName(file.Name.Substring(0, file.Name.LastIndexOf(".")), realFileName.Substring(0, realFileName.LastIndexOf(".")));
                                    }
                                    file.MoveTo(changeFileName);
                                    break;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failed rename is logged, and the scan goes on with the remaining
                            // files.
                            Log.UserErr("checkSameFileNameAndModify - modify the name error.  " + e);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the mouse-aim back mode. StorageFileHotkeys wins when it holds the key;
        /// otherwise the hotkey file for SavedFileName is read. MOUSEAIM_BACK_MODE_DEFAULT is kept
        /// when neither source has a value or conversion throws, and the outer catch also keeps it
        /// if StorageFileHotkeys itself is null.
        /// </summary>
        private int getMouseAimMode()
        {
            int mouseAimCutInOutForM= GameHotkeyConstant.MOUSEAIM_BACK_MODE_DEFAULT;
            try
            {
                if (this.StorageFileHotkeys.ContainsKey(GameHotkeyConstant.MOUSEAIM_BACK_MODE))
                {
                    try
                    {
                        // The stored object is converted through its ToString text; a thrown
                        // conversion error is logged and the default stands.
                        mouseAimCutInOutForM =
                            StringHelper.ConvertToInt(this.StorageFileHotkeys[GameHotkeyConstant.MOUSEAIM_BACK_MODE].ToString());
                    }
                    catch (Exception e)
                    {
                        Log.SystemErr("Read the hotkeys and get the MouseAimMode error. " + e);
                    }
                }
                else
                {
                    // The fallback builds a new GameHotkeyValue on every call, passing
                    // isReadSystemConfigForAimMode as the third constructor argument.
                    GameHotkeyValue gameHotkeyValue = new GameHotkeyValue(getMainForm(), this.SavedFileName, this.isReadSystemConfigForAimMode);
                    if (gameHotkeyValue.getAllHotkeys() != null
                        && gameHotkeyValue.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSEAIM_BACK_MODE))
                    {
                        Object objHotkeys =
                            gameHotkeyValue.getAllHotkeys()[GameHotkeyConstant.MOUSEAIM_BACK_MODE];
                        if (objHotkeys != null)
                        {
                            try
                            {
                                mouseAimCutInOutForM =
                                    StringHelper.ConvertToInt(objHotkeys.ToString());
                            }
                            catch (Exception e)
                            {
                                Log.SystemErr("Read the hotkeys and get the MouseAimMode error. " + e);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.SystemErr("getMouseAimMode Exception.  " + e);
            }
            return mouseAimCutInOutForM;
        }

        /// <summary>
        /// Follows the same two-source lookup as getMouseAimMode for the keyboard-reset flag,
        /// defaulting to MOUSEAIM_KEYBOARD_RESET_DEFAULT.
        /// </summary>
        private bool getMouseAimKeyboardReset()
        {
            bool mouseAimKeyboardReset = GameHotkeyConstant.MOUSEAIM_KEYBOARD_RESET_DEFAULT;
            try
            {
                if (this.StorageFileHotkeys.ContainsKey(GameHotkeyConstant.MOUSEAIM_KEYBOARD_RESET))
                {
                    try
                    {
                        // Boolean.Parse accepts only true or false in any letter case; text such
                        // as "1" throws FormatException, which is logged and leaves the default.
                        mouseAimKeyboardReset =
                            Boolean.Parse(this.StorageFileHotkeys[GameHotkeyConstant.MOUSEAIM_KEYBOARD_RESET].ToString().Trim());
                    }
                    catch (Exception e)
                    {
                        Log.SystemErr("Read the hotkeys and get the MouseAimKeyboardReset error. " + e);
                    }
                }
                else
                {
                    GameHotkeyValue gameHotkeyValue
                        = new GameHotkeyValue(getMainForm(),
                        this.SavedFileName, this.isReadSystemConfigForAimMode);
                    if (gameHotkeyValue.getAllHotkeys() != null
                        && gameHotkeyValue.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSEAIM_KEYBOARD_RESET))
                    {
                        Object objHotkeys =
                            gameHotkeyValue.getAllHotkeys()[GameHotkeyConstant.MOUSEAIM_KEYBOARD_RESET];
                        if (objHotkeys != null)
                        {
                            try
                            {
                                mouseAimKeyboardReset =
                                    bool.Parse(objHotkeys.ToString());
                            }
                            catch (Exception e)
                            {
                                Log.SystemErr("Read the hotkeys and get the MouseAimKeyboardReset error. " + e);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.SystemErr("getMouseAimKeyboardReset Exception. " + e);
            }

            return mouseAimKeyboardReset;
        }
        /// <summary>
        /// Follows the same two-source lookup for the MOUSEAIM_CUT_IN_OUT_M setting, defaulting to
        /// MOUSEAIM_CUT_IN_OUT_M_DEFAULT. The save writes the result under that same key.
        /// </summary>
        private bool getMouseAimCutInOutForM()
        {
            bool mouseAimCutInOutForM= GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_M_DEFAULT;
            try
            {
                if (this.StorageFileHotkeys.ContainsKey(GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_M))
                {
                    try
                    {
                        mouseAimCutInOutForM =
                            Boolean.Parse(this.StorageFileHotkeys[GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_M].ToString().Trim());
                    }
                    catch (Exception e)
                    {
                        Log.SystemErr("Read the hotkeys and get the MouseAimCutInOutForM error.  " + e);
                    }
                }
                else
                {
                    // Reached only when the dialog's stored hotkeys lack the key; a file value
                    // that is null or unparsable leaves the default.
                    GameHotkeyValue gameHotkeyValue = new GameHotkeyValue(getMainForm(), this.SavedFileName, this.isReadSystemConfigForAimMode);
                    if (gameHotkeyValue.getAllHotkeys() != null
                        && gameHotkeyValue.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_M))
                    {
                        if (gameHotkeyValue.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_M))
                        {
                            Object objHotkeys =
                                gameHotkeyValue.getAllHotkeys()[GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_M];
                            if (objHotkeys != null)
                            {
                                try
                                {
                                    mouseAimCutInOutForM =
                                        Boolean.Parse(objHotkeys.ToString().Trim());
                                }
                                catch (Exception e)
                                {
                                    Log.SystemErr("Read the hotkeys and get the MouseAimCutInOutForM error.  " + e);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.SystemErr("getMouseAimCutInOutForM Exception.  " + e);
            }
            return mouseAimCutInOutForM;
        }
    }
}
