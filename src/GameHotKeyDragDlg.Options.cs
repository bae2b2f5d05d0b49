/*
 * Reads single option values for the hotkey layout dialog, turns dragged widget positions into
 * screen-coordinate strings, closes the dialog with an unsaved-changes prompt, and keeps a map
 * from key codes to the text boxes bound to them. Most getters first look in the in-memory
 * StorageFileHotkeys dictionary. Only when the key is absent do they build a GameHotkeyValue from
 * the main form, SavedFileName and isReadSystemConfigForAimMode and read the same key from its
 * getAllHotkeys result; otherwise they fall back to an empty string or a constant default. The
 * three bounds helpers share one step that scales panel coordinates to screen resolution.
 * directClose reloads StorageFileHotkeys from SavedFileObject after the window closes, so
 * reloadControlKey works from the saved state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Widget;
using EvlaZo.GameHotKey.Widget.KeysList;
using EvlaZo.GameHotKey;

namespace EvlaZo
{
    public partial class GameHotKeyDragDlg : Window
    {
        /// <summary>
        /// Returns the rotate-type setting as text, or an empty string when neither the in-memory
        /// dictionary nor the saved hotkeys hold it. The in-memory value is returned as its
        /// ToString() result without trimming; the fallback value is trimmed.
        /// </summary>
        private String getSmartForRotatetype()
        {
            String result = "";
            try
            {
                // The key is the enum member's name, so ToolboxType.ROTATETYPE.ToString() yields
                // "ROTATETYPE" rather than a numeric value.
                if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.ToolboxType.ROTATETYPE.ToString()))
                {
                    result = StorageFileHotkeys[GameHotkeyConstant.ToolboxType.ROTATETYPE.ToString()].ToString();
                }
                else
                {
                    // A fresh GameHotkeyValue is constructed on every call that misses the
                    // in-memory dictionary, so each lookup of an absent key repeats that
                    // construction.
                    GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                    if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.ToolboxType.ROTATETYPE.ToString()))
                    {
                        if (saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.ToolboxType.ROTATETYPE.ToString()))
                        {
                            Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.ToolboxType.ROTATETYPE.ToString()];
                            if (obj != null)
                            {
                                result = obj.ToString().Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception on either path is logged and the empty string is returned. This
                // includes a null StorageFileHotkeys, whose ContainsKey call throws
                // NullReferenceException.
                Log.SystemErr("getSmartForRotatetype Exception.  " + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Same two-step lookup as getSmartForRotatetype, keyed by MOUSE_WHEEL_DOWN_POINTS; returns
        /// an empty string when the key is absent or an exception is caught.
        /// </summary>
        private String getWheelForDown()
        {
            String result = "";
            try
            {
                if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.MOUSE_WHEEL_DOWN_POINTS))
                {
                    result = StorageFileHotkeys[GameHotkeyConstant.MOUSE_WHEEL_DOWN_POINTS].ToString();
                }
                else
                {
                    GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                    if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSE_WHEEL_DOWN_POINTS))
                    {
                        if (saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSE_WHEEL_DOWN_POINTS))
                        {
                            // ToString() is applied while reading the entry, so a null entry
                            // throws here and the outer catch turns that into an empty result
                            // instead of reaching the null check.
                            Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.MOUSE_WHEEL_DOWN_POINTS].ToString();
                            if (obj != null)
                            {
                                result = obj.ToString().Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.SystemErr("getWheelForDown Exception. " + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Same lookup for MOUSE_WHEEL_UP_POINTS; a null entry in the saved hotkeys leaves the
        /// result as an empty string.
        /// </summary>
        private String getWheelForUp()
        {
            String result = "";
            try
            {
                if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.MOUSE_WHEEL_UP_POINTS))
                {
                    result = StorageFileHotkeys[GameHotkeyConstant.MOUSE_WHEEL_UP_POINTS].ToString();
                }
                else
                {
                    GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                    if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSE_WHEEL_UP_POINTS))
                    {
                        if (saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSE_WHEEL_UP_POINTS))
                        {
                            Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.MOUSE_WHEEL_UP_POINTS];
                            if (obj != null)
                            {
                                result = obj.ToString().Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.SystemErr("getWheelForUp Exception. " + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Same lookup for SMART_F_POINTS; the result is an empty string when the key is missing
        /// from both sources.
        /// </summary>
        private String getSmartForF()
        {
            String result = "";
            try
            {
                if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.SMART_F_POINTS))
                {
                    result = StorageFileHotkeys[GameHotkeyConstant.SMART_F_POINTS].ToString();
                }
                else
                {
                    GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                    if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.SMART_F_POINTS))
                    {
                        if (saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.SMART_F_POINTS))
                        {
                            Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.SMART_F_POINTS];
                            if (obj != null)
                            {
                                result = obj.ToString().Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.SystemErr("getSmartForF Exception. " + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Same lookup for SMART_G_POINTS; the in-memory value is used untrimmed and the fallback
        /// value trimmed.
        /// </summary>
        private String getSmartForG()
        {
            String result = "";
            try
            {
                if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.SMART_G_POINTS))
                {
                    result = StorageFileHotkeys[GameHotkeyConstant.SMART_G_POINTS].ToString();
                }
                else
                {
                    GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                    if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.SMART_G_POINTS))
                    {
                        if (saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.SMART_G_POINTS))
                        {
                            Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.SMART_G_POINTS];
                            if (obj != null)
                            {
                                result = obj.ToString().Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.SystemErr("getSmartForG Exception. " + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Starts from MOUSEAIM_CUT_IN_OUT_TAB_DEFAULT and replaces it only when a stored value
        /// parses as a Boolean. Boolean.Parse ignores case and surrounding whitespace, so "True "
        /// gives true, while "1" or "yes" throws FormatException; that exception is logged and the
        /// default is kept.
        /// </summary>
        private Boolean getMouseAimCutInOutForTAB()
        {
            Boolean result = GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_TAB_DEFAULT;
            try
            {
                if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_TAB))
                {
                    try
                    {
                        result = Boolean.Parse(StorageFileHotkeys[GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_TAB].ToString().Trim());
                    }
                    catch (Exception ex)
                    {
                        Log.SystemErr("Read the hotkeys and get the MouseAimCutInOutForTAB error.  " + ex.ToString());
                    }
                }
                else
                {
                    // Reached only when the in-memory dictionary lacks the key. A parse failure
                    // here is logged by the inner catch and the default is kept.
                    GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                    if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_TAB))
                    {
                        if (saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_TAB))
                        {
                            Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.MOUSEAIM_CUT_IN_OUT_TAB];
                            if (obj != null)
                            {
                                try
                                {
                                    result = Boolean.Parse(obj.ToString().Trim());
                                }
                                catch (Exception ex)
                                {
                                    Log.SystemErr("Read the hotkeys and get the MouseAimCutInOutForTAB error.  " + ex.ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything the inner parse catches do not cover, such as a failure while
                // building GameHotkeyValue, and still returns the value held so far.
                Log.SystemErr("getMouseAimCutInOutForTAB Exception. " + ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Same default-then-parse pattern for AIM_STATIC_RESETAIM, but without an outer try. Only
        /// parse errors are caught, so exceptions from StorageFileHotkeys, the GameHotkeyValue
        /// constructor or getAllHotkeys reach the caller.
        /// </summary>
        private Boolean getMouseAimStaticReset()
        {
            Boolean result = GameHotkeyConstant.AIM_STATIC_RESETAIM_DEFAULT;
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.AIM_STATIC_RESETAIM))
            {
                try
                {
                    result = Boolean.Parse(StorageFileHotkeys[GameHotkeyConstant.AIM_STATIC_RESETAIM].ToString().Trim());
                }
                catch (Exception ex)
                {
                    Log.SystemErr("Read the hotkeys and get the aimstaticreset error.   " + ex.ToString());
                }
            }
            else
            {
                GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.AIM_STATIC_RESETAIM))
                {
                    Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.AIM_STATIC_RESETAIM];
                    if (obj != null)
                    {
                        try
                        {
                            result = Boolean.Parse(obj.ToString().Trim());
                        }
                        catch (Exception ex)
                        {
                            Log.SystemErr("Read the hotkeys and get the aimstaticreset error.   " + ex.ToString());
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same pattern for SPECIAL_DEVICE_STUCK_POINT. An unparsable stored value logs and returns
        /// SPECIAL_DEVICE_STUCK_POINT_DEFAULT, and failures outside the parse propagate.
        /// </summary>
        private Boolean getStuckPointOffOrOn()
        {
            Boolean result = GameHotkeyConstant.SPECIAL_DEVICE_STUCK_POINT_DEFAULT;
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.SPECIAL_DEVICE_STUCK_POINT))
            {
                try
                {
                    result = Boolean.Parse(StorageFileHotkeys[GameHotkeyConstant.SPECIAL_DEVICE_STUCK_POINT].ToString().Trim());
                }
                catch (Exception ex)
                {
                    Log.SystemErr("Read the hotkeys and get the StuckPoint error.   " + ex.ToString());
                }
            }
            else
            {
                GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.SPECIAL_DEVICE_STUCK_POINT))
                {
                    Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.SPECIAL_DEVICE_STUCK_POINT];
                    if (obj != null)
                    {
                        try
                        {
                            result = Boolean.Parse(obj.ToString().Trim());
                        }
                        catch (Exception ex)
                        {
                            Log.SystemErr("Read the hotkeys and get the StuckPoint error.   " + ex.ToString());
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same pattern for SMART_KEY_STATE, defaulting to SMART_KEY_STATE_DEFAULT when the key is
        /// absent from both sources or its value does not parse.
        /// </summary>
        private Boolean getSmartKeyState()
        {
            Boolean result = GameHotkeyConstant.SMART_KEY_STATE_DEFAULT;
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.SMART_KEY_STATE))
            {
                try
                {
                    result = Boolean.Parse(StorageFileHotkeys[GameHotkeyConstant.SMART_KEY_STATE].ToString().Trim());
                }
                catch (Exception ex)
                {
                    Log.SystemErr("Read the hotkeys and get the smart key state error.  " + ex.ToString());
                }
            }
            else
            {
                GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.SMART_KEY_STATE))
                {
                    Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.SMART_KEY_STATE];
                    if (obj != null)
                    {
                        try
                        {
                            result = Boolean.Parse(obj.ToString().Trim());
                        }
                        catch (Exception ex)
                        {
                            Log.SystemErr("Read the hotkeys and get the smart key state error.  " + ex.ToString());
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same pattern for MOUSEAIM_DPAD_RESET, with MOUSEAIM_DPAD_RESET_DEFAULT as the fallback.
        /// </summary>
        private Boolean getMouseAimDpadReset()
        {
            Boolean result = GameHotkeyConstant.MOUSEAIM_DPAD_RESET_DEFAULT;
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.MOUSEAIM_DPAD_RESET))
            {
                try
                {
                    result = Boolean.Parse(StorageFileHotkeys[GameHotkeyConstant.MOUSEAIM_DPAD_RESET].ToString().Trim());
                }
                catch (Exception ex)
                {
                    Log.SystemErr("Read the hotkeys and get the MOUSEAIM_DPAD_RESET state error.  " + ex.ToString());
                }
            }
            else
            {
                GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.MOUSEAIM_DPAD_RESET))
                {
                    Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.MOUSEAIM_DPAD_RESET];
                    if (obj != null)
                    {
                        try
                        {
                            result = Boolean.Parse(obj.ToString().Trim());
                        }
                        catch (Exception ex)
                        {
                            Log.SystemErr("Read the hotkeys and get the MOUSEAIM_DPAD_RESET state error.  " + ex.ToString());
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same pattern for SINGLE_POINT_FIREAIM, with SINGLE_POINT_FIREAIM_DEFAULT as the
        /// fallback.
        /// </summary>
        private Boolean getSingleFireAim()
        {
            Boolean result = GameHotkeyConstant.SINGLE_POINT_FIREAIM_DEFAULT;
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.SINGLE_POINT_FIREAIM))
            {
                try
                {
                    result = Boolean.Parse(StorageFileHotkeys[GameHotkeyConstant.SINGLE_POINT_FIREAIM].ToString().Trim());
                }
                catch (Exception ex)
                {
                    Log.SystemErr("Read the hotkeys and get the SINGLE_POINT_FIREAIM state error. " + ex.ToString());
                }
            }
            else
            {
                GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.SINGLE_POINT_FIREAIM))
                {
                    Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.SINGLE_POINT_FIREAIM];
                    if (obj != null)
                    {
                        try
                        {
                            result = Boolean.Parse(obj.ToString().Trim());
                        }
                        catch (Exception ex)
                        {
                            Log.SystemErr("Read the hotkeys and get the SINGLE_POINT_FIREAIM state error. " + ex.ToString());
                        }
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Unlike the getters above, this reads only the in-memory dictionary and has no saved-file
        /// fallback; an absent key or an unparsable value yields DIRECTION_MODE_DEFAULT.
        /// </summary>
        public Boolean getDirectionModeVal()
        {
            Boolean result = GameHotkeyConstant.DIRECTION_MODE_DEFAULT;
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.DIRECTION_MODE))
            {
                try
                {
                    result = Boolean.Parse(StorageFileHotkeys[GameHotkeyConstant.DIRECTION_MODE].ToString().Trim());
                }
                catch (Exception ex)
                {
                    Log.SystemErr("Read the hotkeys and get the DIRCTION_MODE state error. " + ex.ToString());
                }
            }

            return result;
        }
        /// <summary>
        /// The raw string, untrimmed, goes to StringHelper.ConvertToInt. Any exception from it is
        /// logged and DIRECTION_ROCK_MODE_DEFAULT is kept. Only the in-memory dictionary is
        /// consulted.
        /// </summary>
        public int getDirectionRockModeSensitivity()
        {
            int result = GameHotkeyConstant.DIRECTION_ROCK_MODE_DEFAULT;
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL))
            {
                try
                {
                    result = StringHelper.ConvertToInt(StorageFileHotkeys[GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL].ToString());
                }
                catch (Exception ex)
                {
                    Log.SystemErr("Read the hotkeys and get the rock mode sensitivity error. " + ex.ToString());
                }
            }

            return result;
        }
        /// <summary>
        /// In-memory-only Boolean lookup. For example, a stored "False" gives false, and a stored
        /// "off" throws FormatException, which is logged, so DIRECTION_ROCK_MODE_BIND_SHIFT_DEFAULT
        /// is returned.
        /// </summary>
        public Boolean getDirectionRockModeShiftBind()
        {
            Boolean result = GameHotkeyConstant.DIRECTION_ROCK_MODE_BIND_SHIFT_DEFAULT;
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.DIRECTION_ROCK_MODE_BIND_SHIFT))
            {
                try
                {
                    result = Boolean.Parse(StorageFileHotkeys[GameHotkeyConstant.DIRECTION_ROCK_MODE_BIND_SHIFT].ToString().Trim());
                }
                catch (Exception ex)
                {
                    Log.SystemErr("Read the hotkeys and get the direction rock mode shift bind state error. " + ex.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Has no access modifier, so it is private. It uses the full two-source lookup, falling
        /// back to MACRO_SHOW_OR_HIDE_COMMAND_TEXT_DEFUALT.
        /// </summary>
        Boolean getMacroCommandTextIsShow()
        {
            Boolean result = GameHotkeyConstant.MACRO_SHOW_OR_HIDE_COMMAND_TEXT_DEFUALT;
            if (StorageFileHotkeys.ContainsKey(GameHotkeyConstant.MACRO_SHOW_OR_HIDE_COMMAND_TEXT))
            {
                try
                {
                    result = Boolean.Parse(StorageFileHotkeys[GameHotkeyConstant.MACRO_SHOW_OR_HIDE_COMMAND_TEXT].ToString().Trim());
                }
                catch (Exception ex)
                {
                    Log.SystemErr("Read the hotkeys and get the MACRO_SHOW_OR_HIDE_COMMAND_TEXT state error. " + ex.ToString());
                }
            }
            else
            {
                GameHotkeyValue saveObject = new GameHotkeyValue(getMainForm(), this.SavedFileName, isReadSystemConfigForAimMode);
                if (saveObject.getAllHotkeys() != null && saveObject.getAllHotkeys().ContainsKey(GameHotkeyConstant.MACRO_SHOW_OR_HIDE_COMMAND_TEXT))
                {
                    Object obj = saveObject.getAllHotkeys()[GameHotkeyConstant.MACRO_SHOW_OR_HIDE_COMMAND_TEXT];
                    if (obj != null)
                    {
                        try
                        {
                            result = Boolean.Parse(obj.ToString().Trim());
                        }
                        catch (Exception ex)
                        {
                            Log.SystemErr("Read the hotkeys and get the MACRO_SHOW_OR_HIDE_COMMAND_TEXT state error. " + ex.ToString());
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rect is a struct passed by value, so shifting r by chx and chy changes only the local
        /// copy. The shifted top-left corner is scaled from HotKeySetPanel size to screen
        /// resolution. p is appended unscaled, giving "x,y,p.X,p.Y,p.Width,p.Height;". The panel's
        /// Width and Height must be finite and non-zero: NaN makes the decimal constructor throw
        /// OverflowException, and zero throws DivideByZeroException.
        /// </summary>
        private String getBoundsStr(Rect r, Rect p, double chx, double chy)
        {
            r.X += chx;
            r.Y += chy;
            decimal hWidth = new decimal(this.screenResolutionW);
            decimal hHeight = new decimal(this.screenResolutionH);
            decimal wpfWidth = new decimal(HotKeySetPanel.Width);
            decimal wpfHeight = new decimal(HotKeySetPanel.Height);
            // Math.Round on decimal uses banker's rounding to four places; for example 1920 / 1440
            // = 1.33333… becomes 1.3333.
            decimal widthRatio = Math.Round((hWidth / wpfWidth), 4);
            decimal heightRatio = Math.Round((hHeight / wpfHeight), 4);
            decimal orgR_X = new decimal(r.X);
            decimal orgR_Y = new decimal(r.Y);
            // The product is rounded to one decimal and then cast, which truncates. With ratio
            // 1.3333 and X 101 the product is 134.6633, which rounds to 134.7 and then casts to
            // 134.
            int newR_X = (int)Math.Round((widthRatio * orgR_X), 1);
            int newR_Y = (int)Math.Round((heightRatio * orgR_Y), 1);
            String leftTopR_startPointStr = Convert.ToString(newR_X) + ',' + Convert.ToString(newR_Y) + ','
                                            + Convert.ToString(p.X) + ',' + Convert.ToString(p.Y) + ',' + Convert.ToString(p.Width) + ',' + Convert.ToString(p.Height)
                                            + ';';
            return leftTopR_startPointStr;
        }
        /// <summary>
        /// Identical scaling to getBoundsStr, but the string ends with ',' instead of ';', so a
        /// caller can append more fields to the same record.
        /// </summary>
        private String getBoundsStrNotEnd(Rect r, Rect p, double chx, double chy)
        {
            r.X += chx;
            r.Y += chy;
            decimal hWidth = new decimal(this.screenResolutionW);
            decimal hHeight = new decimal(this.screenResolutionH);
            decimal wpfWidth = new decimal(HotKeySetPanel.Width);
            decimal wpfHeight = new decimal(HotKeySetPanel.Height);
            decimal widthRatio = Math.Round((hWidth / wpfWidth), 4);
            decimal heightRatio = Math.Round((hHeight / wpfHeight), 4);
            decimal orgR_X = new decimal(r.X);
            decimal orgR_Y = new decimal(r.Y);
            int newR_X = (int)Math.Round((widthRatio * orgR_X), 1);
            int newR_Y = (int)Math.Round((heightRatio * orgR_Y), 1);
            String leftTopR_startPointStr = Convert.ToString(newR_X) + ',' + Convert.ToString(newR_Y) + ','
                                            + Convert.ToString(p.X) + ',' + Convert.ToString(p.Y) + ',' + Convert.ToString(p.Width) + ',' + Convert.ToString(p.Height)
                                            + ',';
            return leftTopR_startPointStr;
        }

        /// <summary>
        /// Scales like getBoundsStr, then adds xAdd and yAdd in screen pixels after scaling,
        /// truncating their fractions. With ratio 2.0000, X 100 and xAdd 25.5, X becomes 200 + 25 =
        /// 225.
        /// </summary>
        private String getBoundsStrForCenter(Rect r, Rect p, double chx, double chy, double xAdd, double yAdd)
        {
            r.X += chx;
            r.Y += chy;
            decimal hWidth = new decimal(this.screenResolutionW);
            decimal hHeight = new decimal(this.screenResolutionH);
            decimal wpfWidth = new decimal(HotKeySetPanel.Width);
            decimal wpfHeight = new decimal(HotKeySetPanel.Height);
            decimal widthRatio = Math.Round((hWidth / wpfWidth), 4);
            decimal heightRatio = Math.Round((hHeight / wpfHeight), 4);
            decimal orgR_X = new decimal(r.X);
            decimal orgR_Y = new decimal(r.Y);
            int newR_X = (int)Math.Round((widthRatio * orgR_X), 1);
            int newR_Y = (int)Math.Round((heightRatio * orgR_Y), 1);
            newR_X = newR_X + (int)xAdd;
            newR_Y = newR_Y + (int)yAdd;
            String leftTopR_startPointStr = Convert.ToString(newR_X) + ',' + Convert.ToString(newR_Y) + ','
                                            + Convert.ToString(p.X) + ',' + Convert.ToString(p.Y) + ',' + Convert.ToString(p.Width) + ',' + Convert.ToString(p.Height)
                                            + ';';
            return leftTopR_startPointStr;
        }
        /// <summary>
        /// Closes right away when nothing changed or a forced close is pending, clearing
        /// NeedForceClose first. Otherwise a prompt is shown only when StorageImgs is non-null;
        /// with changes and a null StorageImgs the call does nothing.
        /// </summary>
        public void toolForClose()
        {
            if (!isStateChanged || isNeedForceClose)
            {
                NeedForceClose = false;
                this.directClose();
            }
            else if (this.StorageImgs != null)
            {
                // Any earlier prompt is closed and dropped before a new one is created, so
                // repeated close requests leave only one prompt open.
                if (closeToSaveTip != null)
                {
                    closeToSaveTip.Close();
                    closeToSaveTip = null;
                }
                closeToSaveTip = new KeyPopShow(this, PropertiesValue.getMessage("tc.macro.recoder.tip"));
                closeToSaveTip.ShowOkAndCancelBtn();
                // OK saves through toolForSaveAll(true), and Cancel discards edits through
                // directClose, which reloads the saved hotkeys.
                closeToSaveTip.okBtn.AddHandler(Button.ClickEvent, new RoutedEventHandler((sender, e) =>
                {
                    this.toolForSaveAll(true);
                }));
                closeToSaveTip.cancelBtn.AddHandler(Button.ClickEvent, new RoutedEventHandler((sender, e) =>
                {
                    this.directClose();
                }));
                // The prompt is non-modal, so toolForClose returns before the user answers and the
                // handlers above run later.
                closeToSaveTip.ShowNoModeWnd(GameHotkeyConstant.WARN_SAVED_MODIFIED);
            }
        }
        /// <summary>
        /// Order matters here. The window is closed first, and then StorageFileHotkeys is reloaded
        /// from SavedFileObject. This drops unsaved edits before the control keys are reloaded from
        /// it. With no app nothing was loaded, so there is nothing to reload.
        /// </summary>
        public void directClose()
        {
            this.Close();
            doClearWork();
            doCloseWork();
            if (SavedFileObject != null)
            {
                StorageFileHotkeys = SavedFileObject.getAllHotkeys();
            }
            // When SavedFileObject is null, StorageFileHotkeys keeps its current contents. Keys
            // are re-enabled only when that set is non-empty; an empty set leaves the key-enabled
            // state unchanged.
            if (StorageFileHotkeys.Count != 0)
            {
                form_control.getGameControlMode().setKeyEnabled(true);
            }
            reloadControlKey();
            // The right and show grids and the key-popup lock are restored only when the control
            // form and its show dialog both exist.
            if ((form_control != null) && (form_control.getGameHotKeyShowDlg() != null))
            {
                form_control.getGameHotKeyShowDlg().RightGridHideOrShow(true);
                form_control.getGameHotKeyShowDlg().ShowGridHideOrShow(true);
                form_control.Lcok_Key_Popup_From_Control_Right();
            }
            form_control.TroubleshootDisplayFocus();
        }
        /// <summary>
        /// Returns immediately; directClose calls it after doClearWork.
        /// </summary>
        private void doCloseWork()
        {
            return;
        }
        public void toolForHelp()
        {
        }
        /// <summary>
        /// Looks up the key code that KeyCodeMap gives for the text, so two different strings that
        /// map to the same code count as the same key. Null or empty text returns true, which makes
        /// empty input look already taken.
        /// </summary>
        public bool isExistText(String text)
        {
            if (text != null && text != String.Empty)
            {
                int keyCode = KeyCodeMap.getKeyCode(text);
                return InputTextMap.ContainsKey(keyCode);
            }
            return true;
        }
        /// <summary>
        /// Registers a TextBox under the key code for text; the first registration creates the
        /// list. A box already in the list is not added twice. Null element or null or empty text
        /// only logs a warning.
        /// </summary>
        public void setInputText(String text, TextBox element)
        {
            if (element != null
                && text != null
                && text != String.Empty)
            {
                int keyCode = KeyCodeMap.getKeyCode(text);
                if (!InputTextMap.ContainsKey(keyCode))
                {
                    List<TextBox> list = new List<TextBox>();
                    list.Add(element);
                    InputTextMap.Add(keyCode, list);
                }
                else
                {
                    // The map value is cast with 'as'. If the entry is not a List<TextBox>, the
                    // cast gives null and nothing is added.
                    List<TextBox> list = InputTextMap[keyCode] as List<TextBox>;
                    if (list != null && !list.Contains(element))
                    {
                        list.Add(element);
                        InputTextMap[keyCode] = list;
                    }
                }
            }
            else
            {
                Log.SystemWarning("***set input text add faile***");
            }
        }
        /// <summary>
        /// Returns the first TextBox registered for the text's key code, in registration order. A
        /// missing key, an empty list or a value that is not a List&lt;TextBox&gt; logs a warning
        /// and returns null.
        /// </summary>
        public TextBox getInputTextWidget(String text)
        {
            int keyCode = KeyCodeMap.getKeyCode(text);
            if (InputTextMap.ContainsKey(keyCode))
            {
                List<TextBox> list = InputTextMap[keyCode] as List<TextBox>;
                TextBox textBox = (list != null && list.Count > 0) ? list[0] : null;
                if (textBox != null)
                {
                    return textBox;
                }
            }
            Log.SystemWarning("***get input text widget faile widget is null***");
            return null;
        }
        /// <summary>
        /// Walks the visual tree depth-first and collects every descendant of type T, but not obj
        /// itself. A child is added before its own descendants, so for a Grid holding a Border that
        /// wraps TextBox A, followed by TextBox B, the result is A, B. Only elements already in the
        /// visual tree are found, and obj must be a Visual or Visual3D for VisualTreeHelper to
        /// accept it.
        /// </summary>
        public List<T> GetChildObjects<T>(DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();
            // The bound i <= count - 1 is the same as i < count; a node with no children skips the
            // loop and returns an empty list.
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child));
            }
            return childList;
        }
    }
}
