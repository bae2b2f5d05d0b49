/*
 * Rebuilds the hotkey widgets of one toolbox type from the stored settings map, places them on the
 * setting panel, and holds the entry point and checks used when saving. resetWidgetWithInput reads
 * one semicolon-separated string per type and splits each entry by commas. It rescales each saved
 * position from the panel size at save time to the current panel size through doAdaptiveSize, then
 * hands a widget and its bounds rectangle to addWidgetOnPanel. doAdaptiveSize also writes the
 * shared widgetScale field, which the branches read right after to shift left and top by half of
 * the size growth. toolForSaveAll gates saving on the VIP check and, for official or private keys,
 * collects a description in a tip window before doHandlerForSave runs; checkIllegalData and
 * checkSavedFileNameIsValid return false when the state looks unusable.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EvlaZo.Common;
using EvlaZo.GameHotKey;
using EvlaZo.GameHotKey.Widget;
using HotkeyConstant = EvlaZo.Common.GameHotkeyConstant;

namespace EvlaZo
{
    /// <summary>
    /// 游戏热键设置的对话框类[拖拽版本]
    /// </summary>
    public partial class GameHotKeyDragDlg : Window
    {
        /// <summary>
        /// 根据已存储的数据，绘制热键
        /// </summary>
        private void resetWidgetWithInput(String toolKey)
        {
            // The single try covers the whole rebuild, so an exception in any entry ends it. One
            // example is a FormatException from Boolean.Parse on a stored flag. The exception is
            // only logged, and nothing here removes widgets already passed to addWidgetOnPanel.
            try
            {
                // A type with no stored entry draws nothing and leaves the panel as it is.
                Boolean isKey = StorageFileHotkeys.ContainsKey(toolKey);
                if (isKey)
                {
                    Object fileValObj = StorageFileHotkeys[toolKey];
                    if (fileValObj != null)
                    {
                        String fileVal = fileValObj.ToString();
                        // Stored format: entries are separated by ';' and fields within an entry
                        // by ','. Split always returns at least one element, so an empty string
                        // yields one empty entry, which then fails every branch's field-count test
                        // and is skipped.
                        String[] vals = fileVal.Split(';');
                        if (vals != null && vals.Length > 0)
                        {
                            // The current panel size is the target of every rescale below; the
                            // cast truncates any fractional width or height.
                            int maxW = (int)(this.HotKeySetPanel.Width);
                            int maxH = (int)(this.HotKeySetPanel.Height);

                            // toolKey is matched against the enum member names, one branch per
                            // widget type; a key that matches none of them draws nothing.
                            if (HotkeyConstant.ToolboxType.DEFAULT.ToString().Equals(toolKey))
                            {
                                // These are reassigned for each entry; each entry creates its own
                                // widget.
                                int l = 0;
                                int t = 0;
                                int w = 0;
                                int h = 0;
                                foreach (String val in vals)
                                {
                                    // An entry needs at least eight fields: field 0 is the key
                                    // code and fields 4 to 7 are left, top, width and height.
                                    // Fields 1 to 3 are not read in this branch.
                                    String[] subVals = val.Split(',');
                                    if (subVals != null && subVals.Length > 7)
                                    {
                                        String tempResult = subVals[0];

                                        // Only the position is rescaled. For example, a saved
                                        // panel width of 800, a current width of 1000 and a stored
                                        // left of 120 give a ratio of 1.25 and a left of 150.
                                        l = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[4]));
                                        t = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[5]));
                                        w = StringHelper.ConvertToInt(subVals[6]);
                                        h = StringHelper.ConvertToInt(subVals[7]);
                                        // Any stored size other than 55 by 55 is forced to 55 by
                                        // 55, and only in that case is the key code passed through
                                        // CompatibleJavaCode. An entry already at 55 by 55 keeps
                                        // its code as stored.
                                        if (w != 55 || h != 55)
                                        {
                                            w = 55;
                                            h = 55;
                                            tempResult = this.CompatibleJavaCode(tempResult);
                                        }

                                        // The numeric form of the key code is compared with the
                                        // two custom mouse codes below before it is turned into a
                                        // label.
                                        int customVal = StringHelper.ConvertToInt(tempResult);
                                        GameHotKeyForDefault hotKeyForDiy = new GameHotKeyForDefault(this);
                                        // An empty key code skips all label mapping, so the widget
                                        // shows empty text with its default image.
                                        if (tempResult != null && !tempResult.Equals(String.Empty))
                                        {
                                            // 转换其他标签，兼容OS X
                                            if (HotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE == customVal)
                                            {
                                                tempResult = HotkeyConstant.MOUSE_MIDDLE_LABEL;
                                                // The middle and right mouse codes get a fixed label
                                                // and a matching background image instead of a
                                                // key-map lookup.
                                                hotKeyForDiy.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_middle_mouse_button_bg);
                                            }
                                            else if (HotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT == customVal)
                                            {
                                                tempResult = HotkeyConstant.MOUSE_RIGHT_LABEL;
                                                hotKeyForDiy.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_right_mouse_button_bg);
                                            }
                                            else
                                            {
                                                // Any other code is turned into a display label
                                                // through KeyCodeMap.getKey.
                                                tempResult = KeyCodeMap.getKey(StringHelper.ConvertToInt(tempResult));
                                            }
                                        }

                                        // This shifts the widget by half of its growth under the
                                        // current scale. widgetScale comes from the last
                                        // doAdaptiveSize call, which here is the height rescale on
                                        // the line before. With w = 55 and widgetScale = 1.2, l
                                        // grows by (int)(55 * 0.2 / 2) = (int)5.5 = 5.
                                        l = l + (int)(w * (widgetScale - 1) / 2);
                                        t = t + (int)(h * (widgetScale - 1) / 2);

                                        hotKeyForDiy.setInputText(tempResult);
                                        // The rectangle uses the fixed 55 by 55 size, not a
                                        // rescaled one.
                                        Rect subRect = new Rect(l, t, w, h);
                                        addWidgetOnPanel(hotKeyForDiy, subRect);
                                    }
                                }
                            }
                            else if (HotkeyConstant.ToolboxType.DIRECTION.ToString().Equals(toolKey))
                            {
                                // One direction widget serves every entry of this type; each entry
                                // sets the label of one side.
                                GameHotKeyForDirection hotKeyForDirection = new GameHotKeyForDirection(this);//方向  
                                int tempMaxW = (int)(this.HotKeySetPanel.Width);
                                int tempMaxH = (int)(this.HotKeySetPanel.Height);
                                // maxWH is the smaller of the panel's width and height, so the
                                // widget is capped as a square that fits the panel.
                                int maxWH = tempMaxW;
                                if (tempMaxW > tempMaxH)
                                {
                                    maxWH = tempMaxH;
                                }
                                hotKeyForDirection.MaxHeight = maxWH;
                                hotKeyForDirection.MaxWidth = maxWH;

                                // These are overwritten by each qualifying entry, so the final
                                // rectangle comes from the last entry that had eight fields.
                                int x = 0;
                                int y = 0;
                                int w = 0;
                                int h = 0;
                                foreach (String val in vals)
                                {
                                    String[] subVals = val.Split(',');
                                    if (subVals != null && subVals.Length > 7)
                                    {
                                        String tempResult = subVals[0];
                                        String direction = subVals[1];
                                        x = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[4]));
                                        y = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[5]));
                                        // Unlike the default type, the size is rescaled here as
                                        // well as the position.
                                        w = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[6]));
                                        h = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[7]));

                                        // If either side is below 150, both become 150. For
                                        // example, a rescaled 200 by 120 becomes 150 by 150.
                                        if (w < 150 || h < 150)
                                        {
                                            w = 150;
                                            h = 150;
                                        }

                                        //冗余系统十六进制的功能 ，补入十进制
                                        if (tempResult != null && !String.Empty.Equals(tempResult))
                                        {
                                            // The stored decimal code is turned into a display
                                            // label; an empty code stays empty and leaves that
                                            // side blank.
                                            tempResult = KeyCodeMap.getKey(StringHelper.ConvertToInt(tempResult));
                                        }

                                        // Field 1 names the side and is compared with the KEY enum
                                        // names. Text that matches none of them sets no side, but
                                        // its bounds still replace x, y, w and h.
                                        if (HotkeyConstant.KEY.UP.ToString().Equals(direction))
                                        {
                                            hotKeyForDirection.setTopText(tempResult);
                                        }
                                        else if (HotkeyConstant.KEY.DOWN.ToString().Equals(direction))
                                        {
                                            hotKeyForDirection.setBottomText(tempResult);
                                        }
                                        else if (HotkeyConstant.KEY.RIGHT.ToString().Equals(direction))
                                        {
                                            hotKeyForDirection.setRightText(tempResult);
                                        }
                                        else if (HotkeyConstant.KEY.LEFT.ToString().Equals(direction))
                                        {
                                            hotKeyForDirection.setLeftText(tempResult);
                                        }
                                    }
                                }
                                //切换鼠标模式
                                Boolean chkModeVal = getDirectionModeVal();
                                // The switch button is checked when the mode value is false;
                                // reLoadSwitchBtnVisableState receives that same inverted value
                                // from a second call to getDirectionModeVal.
                                hotKeyForDirection.c_SwitchButton.IsChecked = !chkModeVal;
                                hotKeyForDirection.c_ShiftBind.IsChecked = getDirectionRockModeShiftBind();
                                hotKeyForDirection.setSpeed(getDirectionRockModeSensitivity());
                                hotKeyForDirection.reLoadSwitchBtnVisableState(!getDirectionModeVal());

                                // No scale offset is applied for this type. If no entry had eight
                                // fields, the widget is still added, with a zero rectangle.
                                Rect rect = new Rect(x, y, w, h);
                                addWidgetOnPanel(hotKeyForDirection, rect);
                                //方向 END
                            }
                            else if (HotkeyConstant.ToolboxType.SLIDE.ToString().Equals(toolKey))
                            {
                                //标签
                                GameHotKeyForFourViewSlide hotkeyForViewSlide = new GameHotKeyForFourViewSlide(this);//四视角滑动
                                // One four-direction widget collects every entry; as with the
                                // direction type, the bounds of the last qualifying entry win.
                                int l = 0;
                                int t = 0;
                                int w = 0;
                                int h = 0;
                                foreach (String val in vals)
                                {
                                    String[] subVals = val.Split(',');
                                    if (subVals != null && subVals.Length > 7)
                                    {
                                        String tempResult = subVals[0];
                                        String direction = subVals[1];

                                        l = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[4]));
                                        t = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[5]));
                                        // The size is read as stored, neither rescaled nor forced
                                        // to a fixed value.
                                        w = StringHelper.ConvertToInt(subVals[6]);
                                        h = StringHelper.ConvertToInt(subVals[7]);
                                        if (tempResult != null && !String.Empty.Equals(tempResult))
                                        {
                                            tempResult = KeyCodeMap.getKey(StringHelper.ConvertToInt(tempResult));
                                        }

                                        // Each entry fills the side named in field 1; other text
                                        // leaves every side unchanged.
                                        if (HotkeyConstant.KEY.UP.ToString().Equals(direction))
                                        {
                                            hotkeyForViewSlide.setTopText(tempResult);
                                        }
                                        else if (HotkeyConstant.KEY.DOWN.ToString().Equals(direction))
                                        {
                                            hotkeyForViewSlide.setBottomText(tempResult);
                                        }
                                        else if (HotkeyConstant.KEY.RIGHT.ToString().Equals(direction))
                                        {
                                            hotkeyForViewSlide.setRightText(tempResult);
                                        }
                                        else if (HotkeyConstant.KEY.LEFT.ToString().Equals(direction))
                                        {
                                            hotkeyForViewSlide.setLeftText(tempResult);
                                        }
                                        // The offset is applied inside the loop, using the
                                        // widgetScale left by this entry's height rescale.
                                        l = l + (int)(w * (widgetScale - 1) / 2);
                                        t = t + (int)(h * (widgetScale - 1) / 2);
                                    }
                                }

                                // The widget is added once, after the loop, even when no entry
                                // qualified; in that case the rectangle is zero.
                                Rect rect = new Rect(l, t, w, h);
                                addWidgetOnPanel(hotkeyForViewSlide, rect);
                                //标签 END
                            }
                            else if (HotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL.ToString().Equals(toolKey))
                            {
                                // 标签
                                GameHotKeyForViewSlide hotkeyForViewSlide = new GameHotKeyForViewSlide(this);//视角滑动
                                // Same layout rules as the four-direction slide type above: one
                                // widget, last entry's bounds, and size as stored.
                                int l = 0;
                                int t = 0;
                                int w = 0;
                                int h = 0;
                                foreach (String val in vals)
                                {
                                    String[] subVals = val.Split(',');
                                    if (subVals != null && subVals.Length > 7)
                                    {
                                        String tempResult = subVals[0];
                                        // Here the key code is converted before field 1 is read;
                                        // the order has no effect, because the two fields are
                                        // independent.
                                        if (tempResult != null && !String.Empty.Equals(tempResult))
                                        {
                                            tempResult = KeyCodeMap.getKey(StringHelper.ConvertToInt(tempResult));
                                        }
                                        String direction = subVals[1];

                                        l = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[4]));
                                        t = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[5]));
                                        w = StringHelper.ConvertToInt(subVals[6]);
                                        h = StringHelper.ConvertToInt(subVals[7]);

                                        if (HotkeyConstant.KEY.UP.ToString().Equals(direction))
                                        {
                                            hotkeyForViewSlide.setTopText(tempResult);
                                        }
                                        else if (HotkeyConstant.KEY.DOWN.ToString().Equals(direction))
                                        {
                                            hotkeyForViewSlide.setBottomText(tempResult);
                                        }
                                        else if (HotkeyConstant.KEY.RIGHT.ToString().Equals(direction))
                                        {
                                            hotkeyForViewSlide.setRightText(tempResult);
                                        }
                                        else if (HotkeyConstant.KEY.LEFT.ToString().Equals(direction))
                                        {
                                            hotkeyForViewSlide.setLeftText(tempResult);
                                        }
                                        l = l + (int)(w * (widgetScale - 1) / 2);
                                        t = t + (int)(h * (widgetScale - 1) / 2);
                                    }
                                }

                                // Speed is stored under its own settings key, not in the entries.
                                // A missing or non-integer value falls back to initSpeed.
                                Object sensitivityObj = StorageFileHotkeys[HotkeyConstant.SIDE_PERSPECTIVEL_SENSITIVITY];
                                if (sensitivityObj != null && KeyCodeMap.isValidInteger(sensitivityObj))
                                {
                                    hotkeyForViewSlide.setSpeed(StringHelper.ConvertToInt(sensitivityObj.ToString()));
                                }
                                else
                                {
                                    hotkeyForViewSlide.initSpeed();
                                }

                                Rect rect = new Rect(l, t, w, h);
                                addWidgetOnPanel(hotkeyForViewSlide, rect);
                                //标签 END
                            }
                            else if (HotkeyConstant.ToolboxType.AIM.ToString().Equals(toolKey))
                            {
                                // Each qualifying entry creates its own aim widget, so several aim
                                // widgets can be restored.
                                foreach (String val in vals)
                                {
                                    String[] subVals = val.Split(',');
                                    // The old six-field form carries no key code; the form with
                                    // a key code has eight fields or more.
                                    if (subVals != null && (subVals.Length == 6 || subVals.Length > 7))
                                    {
                                        int l = 0;
                                        int t = 0;
                                        int w = 0;
                                        int h = 0;
                                        // The six-field form carries no key code, so its label
                                        // stays the right-mouse label and its image is left
                                        // unchanged.
                                        String tempResult = HotkeyConstant.MOUSE_RIGHT_LABEL;
                                        GameHotKeyForTarget hotKeyForTarget = new GameHotKeyForTarget(this);
                                        if (subVals.Length == 6)
                                        {
                                            // In the six-field form the bounds are fields 2 to 5
                                            // instead of 4 to 7.
                                            l = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[2]));
                                            t = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[3]));
                                            w = StringHelper.ConvertToInt(subVals[4]);
                                            h = StringHelper.ConvertToInt(subVals[5]);
                                        }
                                        else
                                        {
                                            tempResult = subVals[0];
                                            l = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[4]));
                                            t = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[5]));
                                            w = StringHelper.ConvertToInt(subVals[6]);
                                            h = StringHelper.ConvertToInt(subVals[7]);

                                            // A stored size other than 134 by 113 is forced to
                                            // that size, and the key code goes through
                                            // CompatibleJavaCode, as in the other keyed types.
                                            if (w != 134 || h != 113)
                                            {
                                                w = 134;
                                                h = 113;
                                                tempResult = this.CompatibleJavaCode(tempResult);
                                            }

                                            // As in the default type, the two custom mouse codes
                                            // get fixed labels and images, and other codes are
                                            // mapped through KeyCodeMap; an empty code leaves the
                                            // label empty.
                                            int customVal = StringHelper.ConvertToInt(tempResult);
                                            // 如果是空时为鼠标 右键，否则为按键
                                            if (tempResult != null && !tempResult.Equals(String.Empty))
                                            {
                                                // 转换其他标签，兼容OS X
                                                if (HotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE == customVal)
                                                {
                                                    tempResult = HotkeyConstant.MOUSE_MIDDLE_LABEL;
                                                    hotKeyForTarget.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_middle_mouse_button_bg);
                                                }
                                                else if (HotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT == customVal)
                                                {
                                                    tempResult = HotkeyConstant.MOUSE_RIGHT_LABEL;
                                                    hotKeyForTarget.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_right_mouse_button_bg);
                                                }
                                                else
                                                {
                                                    tempResult = KeyCodeMap.getKey(StringHelper.ConvertToInt(tempResult));
                                                }
                                            }
                                        }

                                        // The offset uses w and h as read or forced here. The
                                        // rectangle's own size is replaced below by the widget's
                                        // Width and Height.
                                        l = l + (int)(w * (widgetScale - 1) / 2);
                                        t = t + (int)(h * (widgetScale - 1) / 2);

                                        // 灵敏度X
                                        Object keySObj = StorageFileHotkeys[HotkeyConstant.ToolboxType.AIM_X.ToString()];
                                        if (keySObj != null && KeyCodeMap.isValidInteger(keySObj))
                                        {
                                            // The axis name is passed as a fixed literal along
                                            // with the value.
                                            hotKeyForTarget.setSensitivityForX("AIM_X", StringHelper.ConvertToInt(keySObj.ToString()));
                                        }
                                        else
                                        {
                                            hotKeyForTarget.initSensitivityForX();
                                        }
                                        // 灵敏度Y
                                        keySObj = StorageFileHotkeys[HotkeyConstant.ToolboxType.AIM_Y.ToString()];
                                        if (keySObj != null && KeyCodeMap.isValidInteger(keySObj))
                                        {
                                            hotKeyForTarget.setSensitivityForY("AIM_Y", StringHelper.ConvertToInt(keySObj.ToString()));
                                        }
                                        else
                                        {
                                            hotKeyForTarget.initSensitivityForY();
                                        }

                                        // 边界回退
                                        Boolean backMode = false;
                                        // The boundary-return flag is also a single global key.
                                        // Boolean.Parse accepts only "true" or "false", ignoring
                                        // case and surrounding white space. Any other text throws,
                                        // and the outer catch ends the whole rebuild.
                                        keySObj = StorageFileHotkeys[HotkeyConstant.ToolboxType.BOUNDARYPOINTERBACK.ToString()];

                                        if (keySObj != null)
                                        {
                                            backMode = Boolean.Parse(keySObj.ToString());
                                            hotKeyForTarget.c_BackMode.IsChecked = backMode;
                                        }
                                        else
                                        {
                                            hotKeyForTarget.c_BackMode.IsChecked = backMode;
                                        }
                                        // The checkbox and the BackModeIsChecked property are both
                                        // set from the same value, false when no setting is
                                        // stored.
                                        hotKeyForTarget.BackModeIsChecked = backMode;
                                        // The widget's own Width and Height set the rectangle's
                                        // size, so the stored size only affects the offset above.
                                        w = (int)hotKeyForTarget.Width;
                                        h = (int)hotKeyForTarget.Height;
                                        Rect rect = new Rect(l, t, w, h);
                                        // The label is set before the widget is placed on the
                                        // panel.
                                        hotKeyForTarget.setInputText(tempResult);
                                        addWidgetOnPanel(hotKeyForTarget, rect);
                                    }
                                }
                            }
                            else if (HotkeyConstant.ToolboxType.FIRE.ToString().Equals(toolKey))
                            {
                                // Fire entries carry no key code: six fields are enough, with
                                // bounds in fields 2 to 5.
                                foreach (String val in vals)
                                {
                                    String[] subVals = val.Split(',');
                                    if (subVals != null && subVals.Length > 5)
                                    {
                                        //取上次保存时窗口界面的尺寸（画布大小）计算与当前窗口大小的比例、
                                        //用计算比例去重绘组件
                                        int l = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[2]));
                                        int t = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[3]));
                                        int w = StringHelper.ConvertToInt(subVals[4]);
                                        int h = StringHelper.ConvertToInt(subVals[5]);
                                        // Any stored size other than 45 by 45 is forced to 45 by
                                        // 45; no key code is involved.
                                        if (w != 45 || h != 45)
                                        {
                                            w = 45;
                                            h = 45;
                                        }
                                        l = l + (int)(w * (widgetScale - 1) / 2);
                                        t = t + (int)(h * (widgetScale - 1) / 2);
                                        // Each qualifying entry creates its own fire widget.
                                        GameHotKeyForFire hotKeyForFire = new GameHotKeyForFire(this);
                                        Rect rect = new Rect(l, t, w, h);
                                        addWidgetOnPanel(hotKeyForFire, rect);
                                    }
                                }
                            }
                            else if (HotkeyConstant.ToolboxType.MACRO.ToString().Equals(toolKey))
                            {
                                foreach (String val in vals)
                                {
                                    String[] subVals = val.Split(',');
                                    // Fields 4 to 7 hold the bounds, so eight fields are needed.
                                    if (subVals != null && subVals.Length > 7)
                                    {
                                        //取上次保存时窗口界面的尺寸（画布大小）计算与当前窗口大小的比例、
                                        //用计算比例去重绘组件
                                        String tempResult = subVals[0];
                                        // Same position rescale and 55 by 55 forcing as the
                                        // default type; a size change also sends the key code
                                        // through CompatibleJavaCode.
                                        int l = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[4]));
                                        int t = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[5]));
                                        int w = StringHelper.ConvertToInt(subVals[6]);
                                        int h = StringHelper.ConvertToInt(subVals[7]);
                                        if (w != 55 || h != 55)
                                        {
                                            w = 55;
                                            h = 55;
                                            tempResult = this.CompatibleJavaCode(tempResult);
                                        }
                                        //冗余系统十六进制的功能 ，补入十进制
                                        if (tempResult != null && !tempResult.Equals(String.Empty))
                                        {
                                            // Macro codes get no mouse-label mapping; any
                                            // non-empty code goes straight through
                                            // KeyCodeMap.getKey.
                                            tempResult = KeyCodeMap.getKey(StringHelper.ConvertToInt(tempResult));
                                        }

                                        l = l + (int)(w * (widgetScale - 1) / 2);
                                        t = t + (int)(h * (widgetScale - 1) / 2);
                                        GameHotKeyForMacro hotKeyForMacro = new GameHotKeyForMacro(this);
                                        // An optional ninth field holds the macro text. Entries
                                        // with only eight fields leave MacroSaveStr unset.
                                        if (subVals.Length > 8)
                                        {
                                            // The text is decoded by StringHelper.UnicodeToString.
                                            // Any real line break in the result is replaced with
                                            // the two-character sequence backslash and n before it
                                            // is stored on the widget.
                                            String newMacroStrVal = StringHelper.UnicodeToString(subVals[8]);
                                            if (newMacroStrVal.Contains("\n"))
                                            {
                                                newMacroStrVal = newMacroStrVal.Replace("\n", "\\n");
                                            }
                                            hotKeyForMacro.MacroSaveStr = newMacroStrVal;
                                        }
                                        Rect rect = new Rect(l, t, w, h);
                                        hotKeyForMacro.setInputText(tempResult);
                                        addWidgetOnPanel(hotKeyForMacro, rect);
                                    }
                                }
                            }
                            else if (HotkeyConstant.ToolboxType.CONTINUOUS_CLICK.ToString().Equals(toolKey))
                            {
                                foreach (String val in vals)
                                {
                                    String[] subVals = val.Split(',');
                                    if (subVals != null && subVals.Length > 7)
                                    {
                                        // Layout and key handling match the default type: the
                                        // position is rescaled, the size is forced to 55 by 55,
                                        // and mouse codes get fixed labels.
                                        String tempResult = subVals[0];

                                        //取上次保存时窗口界面的尺寸（画布大小）计算与当前窗口大小的比例、
                                        //用计算比例去重绘组件
                                        int l = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[4]));
                                        int t = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[5]));
                                        int w = StringHelper.ConvertToInt(subVals[6]);
                                        int h = StringHelper.ConvertToInt(subVals[7]);
                                        // An entry without field 8 gets the default speed below.
                                        int speed = subVals.Length > 8 ? StringHelper.ConvertToInt(subVals[8]) : 0;
                                        if (w != 55 || h != 55)
                                        {
                                            w = 55;
                                            h = 55;
                                            tempResult = this.CompatibleJavaCode(tempResult);
                                        }

                                        int customVal = StringHelper.ConvertToInt(tempResult);
                                        l = l + (int)(w * (widgetScale - 1) / 2);
                                        t = t + (int)(h * (widgetScale - 1) / 2);

                                        // The widget is created before the label mapping, because
                                        // the middle and right mouse cases set its image.
                                        GameHotKeyForContinuousClick continuousClick = new GameHotKeyForContinuousClick(this);
                                        // 转换其他标签，兼容OS X
                                        if (tempResult != null && !tempResult.Equals(String.Empty))
                                        {
                                            if (HotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE == customVal)
                                            {
                                                tempResult = HotkeyConstant.MOUSE_MIDDLE_LABEL;
                                                continuousClick.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_middle_mouse_button_bg);
                                            }
                                            else if (HotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT == customVal)
                                            {
                                                tempResult = HotkeyConstant.MOUSE_RIGHT_LABEL;
                                                continuousClick.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_right_mouse_button_bg);
                                            }
                                            else
                                            {
                                                tempResult = KeyCodeMap.getKey(StringHelper.ConvertToInt(tempResult));
                                            }
                                        }

                                        // Only speeds 1 to 10 are applied. The default 0 from a
                                        // missing field and any out-of-range value, such as 11,
                                        // call initSpeed instead.
                                        if (0 < speed && speed < 11)
                                        {
                                            continuousClick.setSpeed(speed);
                                        }
                                        else
                                        {
                                            continuousClick.initSpeed();
                                        }

                                        Rect rect = new Rect(l, t, w, h);
                                        // The mapped label is set just before the widget is added,
                                        // whichever branch produced it.
                                        continuousClick.setInputText(tempResult);
                                        addWidgetOnPanel(continuousClick, rect);
                                    }
                                }
                            }
                            else if (HotkeyConstant.ToolboxType.SMART_CASTING.ToString().Equals(toolKey))
                            {
                                foreach (String val in vals)
                                {
                                    String[] subVals = val.Split(',');
                                    if (subVals != null && subVals.Length > 7)
                                    {
                                        // The key code is converted before the size check. If the
                                        // size is not 55 by 55, CompatibleJavaCode therefore
                                        // receives the mapped label, not the stored code.
                                        String tempResult = subVals[0];
                                        if (tempResult != null && !tempResult.Equals(String.Empty))
                                        {
                                            tempResult = KeyCodeMap.getKey(StringHelper.ConvertToInt(tempResult));
                                        }

                                        int l = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[4]));
                                        int t = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[5]));
                                        int w = StringHelper.ConvertToInt(subVals[6]);
                                        int h = StringHelper.ConvertToInt(subVals[7]);
                                        if (w != 55 || h != 55)
                                        {
                                            w = 55;
                                            h = 55;
                                            tempResult = this.CompatibleJavaCode(tempResult);
                                        }
                                        //兼容旧版本/崩溃
                                        Boolean fastCasting = false;
                                        Boolean stopMove = false;
                                        int range = 1;
                                        // Eleven fields carry fast cast and range, twelve also
                                        // stop-move; a shorter entry keeps the defaults.
                                        if (subVals.Length == 11)
                                        {
                                            // Boolean.Parse throws on text other than true or
                                            // false, and the outer catch then ends the rebuild of
                                            // every remaining entry.
                                            fastCasting = Boolean.Parse(subVals[9]);
                                            range = StringHelper.ConvertToInt(subVals[10]);
                                        }
                                        else if (subVals.Length > 11)
                                        {
                                            fastCasting = Boolean.Parse(subVals[9]);
                                            range = StringHelper.ConvertToInt(subVals[10]);
                                            stopMove = Boolean.Parse(subVals[11]);
                                        }

                                        l = l + (int)(w * (widgetScale - 1) / 2);
                                        t = t + (int)(h * (widgetScale - 1) / 2);

                                        GameHotKeyForSmartCasting smartCasting = new GameHotKeyForSmartCasting(this);
                                        // A range outside the allowed span drops all three options
                                        // together: fast casting off, stop-move off and range 1,
                                        // even if the flags parsed correctly.
                                        if (HotkeyConstant.SMART_CASTING_RANGE_VAL_SCALE_MIN <= range && range <= HotkeyConstant.SMART_CASTING_RANGE_VAL_SCALE_MAX)
                                        {
                                            smartCasting.FastCasting = fastCasting;
                                            smartCasting.CastStopMove = stopMove;
                                            smartCasting.CastRange = range;
                                        }
                                        else
                                        {
                                            smartCasting.FastCasting = false;
                                            smartCasting.CastStopMove = false;
                                            smartCasting.CastRange = 1;
                                        }

                                        // The position is rescaled and offset, and the size is the
                                        // forced 55 by 55.
                                        Rect rect = new Rect(l, t, w, h);
                                        smartCasting.setInputText(tempResult);
                                        addWidgetOnPanel(smartCasting, rect);
                                    }
                                }
                            }
                            else if (HotkeyConstant.ToolboxType.RIGHT_MOUSE_CLICK_MOVE.ToString().Equals(toolKey))
                            {
                                // One widget instance serves every entry of this type. It is
                                // capped to a square of the smaller panel side, like the direction
                                // widget.
                                GameHotKeyForRightMouseMove hotKeyForRightMouseMove = new GameHotKeyForRightMouseMove(this);//右键和鼠标移动  
                                int tempMaxW = (int)(this.HotKeySetPanel.Width);
                                int tempMaxH = (int)(this.HotKeySetPanel.Height);
                                int maxWH = tempMaxW;
                                if (tempMaxW > tempMaxH)
                                {
                                    maxWH = tempMaxH;
                                }
                                hotKeyForRightMouseMove.MaxHeight = maxWH;
                                hotKeyForRightMouseMove.MaxWidth = maxWH;
                                int x = 0;
                                int y = 0;
                                int w = 0;
                                int h = 0;
                                foreach (String val in vals)
                                {
                                    String[] subVals = val.Split(',');
                                    if (subVals != null && subVals.Length > 7)
                                    {
                                        String tempResult = subVals[0];
                                        if (tempResult != null && !String.Empty.Equals(tempResult))
                                        {
                                            tempResult = KeyCodeMap.getKey(StringHelper.ConvertToInt(tempResult));
                                        }

                                        x = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[4]));
                                        y = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[5]));
                                        // Size is rescaled like position, then raised to at least
                                        // 150 by 150 on both sides.
                                        w = doAdaptiveSize(storageFilePanelW, maxW, StringHelper.ConvertToInt(subVals[6]));
                                        h = doAdaptiveSize(storageFilePanelH, maxH, StringHelper.ConvertToInt(subVals[7]));

                                        if (w < 150 || h < 150)
                                        {
                                            w = 150;
                                            h = 150;
                                        }
                                        // Unlike the direction type, the label is set and
                                        // addWidgetOnPanel is called inside the loop. Each
                                        // qualifying entry passes this same instance with that
                                        // entry's rectangle.
                                        Rect rect = new Rect(x, y, w, h);
                                        hotKeyForRightMouseMove.setInputText(tempResult);
                                        addWidgetOnPanel(hotKeyForRightMouseMove, rect);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure is logged with its full exception text and not rethrown, so the
                // dialog keeps running with whatever was drawn.
                Log.SystemErr("do restart err. " + err.ToString());
            }
        }

        /// <summary>
        /// 根据比较值大小，得到自适应的值
        /// 保存的值 ，是保存时的窗口大小
        /// 当按照此值匹配到当前窗口大小时，得出自适应之后的值
        /// </summary>
        /// <param name="savedSize"></param>
        /// <param name="curSize"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private int doAdaptiveSize(int savedSize, int curSize, int value)
        {
            // When the saved size is 0, the value is returned unchanged and widgetScale keeps its
            // previous value.
            int adaptiveValue = value;

            if (savedSize != 0)
            {
                decimal savedSized = new decimal(savedSize);
                decimal cursSized = new decimal(curSize);
                // The ratio is rounded to four decimals. For example, 1000 / 768 = 1.30208…
                // becomes 1.3021.
                decimal ratio = Math.Round(cursSized / savedSized, 4);

                decimal valueDecimal = new decimal(value);
                // Math.Round on a decimal to one place uses banker's rounding, and the cast to int
                // then truncates toward zero. For example, 1.3021 * 100 = 130.21 → 130.2 → 130.
                adaptiveValue = (int)Math.Round(ratio * valueDecimal, 1);
                // Every call with a nonzero saved size overwrites the shared scale. Callers that
                // read widgetScale afterward get the ratio of the most recent call, which in the
                // branches above is the height ratio.
                widgetScale = (double)ratio;
            }

            return adaptiveValue;
        }

        /// <summary>
        /// 【清除】按钮操作的功能
        /// </summary>
        public void toolForClear()
        {
            // This only logs the stored image map; no widget or stored value is changed here.
            Log.SystemWarning("Game hotkey setting - remove all hotkeys on widget：" + this.StorageImgs);
        }

        /// <summary>
        /// 【保存】按钮操作的功能
        /// </summary>
        public void toolForSaveAll(Boolean isClose)
        {
            Log.SystemInfo("toolForSaveAll - isClose={" + isClose + "}, isOfficialKey={" + this.OfficialKey + "}, isPrivateKey={" + this.PrivateKey + "}.");

            // 付费热键
            if (this.VipUse && !AppCenterConstant.checkIsVip(this))
            {
                Log.SystemWarning("toolForSaveAll - Illegal operation cannot be saved.");
                return;
            }

            // Official and private keys go through the description tip window; every other key
            // saves directly at the end of the method.
            if (this.OfficialKey || this.PrivateKey)
            {
                Boolean useYoukaAttack = false;
                // useYoukaAttack is true only when a web user handler exists, the user is not a
                // VIP, and row list 2 of tabitemKeys has at least one control.
                if (getMainForm().getWebUserHandler() != null && !getMainForm().getWebUserHandler().checkUserVipState())
                {
                    if (tabitemKeys.getNameList() != null)
                    {
                        if (tabitemKeys.getNameList().ContainsKey(2))
                        {
                            List<UserControl> uks2 = tabitemKeys.getListRows()[2];
                            if (uks2 != null && uks2.Count > 0)
                            {
                                useYoukaAttack = true;
                            }
                        }
                    }
                }

                GamehotkeySetSaveTip saveTipWnd = new GamehotkeySetSaveTip(this);
                // The save runs in the OK button's click handler, not in this method's own flow.
                // This method returns right after ShowWnd.
                saveTipWnd.okBtn.AddHandler(Button.ClickEvent, new RoutedEventHandler((sender, e) =>
                {
                    // The typed description is stored before doHandlerForSave runs, and
                    // ScriptDescription is replaced only when that save returns true; after a
                    // failed save the old name stays.
                    this.newScriptDescription = saveTipWnd.inputField.Text;
                    Boolean state = doHandlerForSave(isClose);
                    if (state)
                    {
                        Log.SystemInfo("toolForSaveAll - modify the hotkey name from { " + ScriptDescription + " } to { " + newScriptDescription + " }.");
                        this.ScriptDescription = newScriptDescription;
                    }
                }));
                // The window receives the current description to show along with the two key flags
                // and the useYoukaAttack flag computed above.
                saveTipWnd.ShowWnd(this.isOfficialKey, this.isPrivateKey, this.ScriptDescription, useYoukaAttack);
                return;
            }

            // Keys that are neither official nor private save at once; the result of
            // doHandlerForSave is not used here.
            doHandlerForSave(isClose);
        }

        /// <summary>
        /// 检查是否有损坏的数据
        /// </summary>
        /// <returns></returns>
        private Boolean checkIllegalData()
        {
            try
            {
                //判断容器中的数量是否正确.当不正确时 ,为异常
                int containersCount = this.HotKeySetPanel.Children.Count - 1;
                int savedCount = 0;
                if (this.StorageImgs != null && this.StorageImgs.Count > 0)
                {
                    foreach (KeyValuePair<String, List<GameHotKeyGridWidget>> kv in StorageImgs)
                    {
                        // savedCount is the number of stored widgets summed over every type's
                        // list.
                        savedCount = savedCount + kv.Value.Count;
                    }
                }

                Log.SystemInfo("checkIllegalData - savedCount={" + savedCount + "}, cmpCount={" + containersCount + "}.");
                // Only one case is reported as broken: nothing is stored while the panel still
                // holds widgets. For example, 0 stored widgets and 3 panel children give a count
                // of 2 and return false. A mismatch with a nonzero stored count still returns
                // true.
                if (savedCount == 0 && containersCount > savedCount)
                {
                    return false;
                }
            }
            catch (Exception err)
            {
                // An exception during the check is logged and treated as valid, so the method
                // returns true.
                Log.SystemErr("checkIllegalData err.  " + err.ToString());
            }
            return true;
        }

        /// <summary>
        /// 检查文件名
        /// </summary>
        /// <returns></returns>
        private Boolean checkSavedFileNameIsValid()
        {
            // A null name, an empty or white-space-only name, or the exact text "null" is
            // rejected. The "null" comparison is made on the untrimmed name.
            if (this.SavedFileName == null || this.SavedFileName.Trim().Equals(String.Empty) || this.SavedFileName.Equals("null"))
            {
                Log.SystemErr("checkSavedFileNameIsValid - FileName invalid. SavedFileName={" + this.SavedFileName + "}");
                return false;
            }
            return true;
        }
    }
}
