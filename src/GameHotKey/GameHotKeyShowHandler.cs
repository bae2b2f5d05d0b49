/*
 * Draws the saved game hotkey layout for the current app as widgets on the dialog's showGrid.
 * doResetWork clears the grid, loads the hotkey map chosen by the app object's package name, reads
 * the panel size the layout was saved at, then calls resetWidgetWithInput once per toolbox type.
 * Each stored entry is split into fields, rescaled from the saved panel size to the device panel
 * through doAdaptiveSize, given a background and widget class by key code, and placed by
 * SetLocation or SetLocationDirection. doAdaptiveSize leaves its ratio in widgetScale for
 * SetLocation, so they must run in that order.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Model;
using EvlaZo.GameHotKey.Show;
using EvlaZo.Properties;

namespace EvlaZo.GameHotKey
{
    public class GameHotKeyShowHandler
    {
        /// <summary>
        /// Device display panel from the main form; its current pixel size is the target for
        /// rescaling, and when it is null the stored panel size is used instead, which gives a
        /// ratio of 1.
        /// </summary>
        private System.Windows.Forms.Panel devicePanel;
        /// <summary>
        /// Set from outside through setCurrentAppObject; without it, or with an empty package name,
        /// checkAppObject empties the hotkey map and nothing is drawn.
        /// </summary>
        private CurrentAppObject currentAppObject;
        /// <summary>
        /// Rebuilt on every checkAppObject call that finds a package name; only its hotkey map is
        /// used afterwards.
        /// </summary>
        private GameHotkeyValue savedFileObject;
        private GameHotKeyShowDlg dialog = null;
        /// <summary>
        /// Integer alpha turned into WPF Opacity by switchOpacity, which divides by 100 and rounds
        /// to one decimal.
        /// </summary>
        private int gameKeyAlpha = GameHotkeyConstant.GAME_ALPHA_DEFAULT;
        /// <summary>
        /// Stored hotkeys keyed by ToolboxType names plus the panel size key; each toolbox value is
        /// a string of ';'-separated entries whose fields are ','-separated. Replaced wholesale on
        /// load and cleared when no app is set.
        /// </summary>
        private ConcurrentDictionary<string, Object> storageFileHotkeys = new ConcurrentDictionary<string, Object>();
        /// <summary>
        /// Panel width and height the layout was saved at; 0 makes doAdaptiveSize return
        /// coordinates unchanged. These values are not reset between loads, so a later file with a
        /// malformed size keeps the earlier numbers.
        /// </summary>
        private int storageFilePanelW = 0;
        private int storageFilePanelH = 0;
        /// <summary>
        /// Last ratio computed by doAdaptiveSize, read by SetLocation to shift widgets; after the x
        /// and then y calls for an entry it holds the height ratio.
        /// </summary>
        private double widgetScale = 1;

        /// <summary>
        /// When gettgShowDeviceMouse is set the alpha starts at 0, so widgets drawn with it are
        /// fully transparent until the alpha is changed; otherwise the stored alpha setting is
        /// used.
        /// </summary>
        public GameHotKeyShowHandler(GameHotKeyShowDlg dialog)
        {
            this.dialog = dialog;
            // Only the reference is kept; its size is read again on each rebuild, so resizing the
            // panel and calling doResetWork rescales the layout.
            this.devicePanel = dialog.getMainForm().getPanelDisplay();

            if (SettingValue.getInstance().gettgShowDeviceMouse()) {
                this.gameKeyAlpha = 0;
            } else {
                this.gameKeyAlpha = getAlpha();
            }
        }

        /// <summary>
        /// Reads the alpha setting as an integer; a missing key or empty value returns
        /// GAME_ALPHA_DEFAULT, which is also the fallback passed to ParseInt for text that does not
        /// parse.
        /// </summary>
        private int getAlpha() {
            if (SettingValue.getInstance().isExistKey(GameHotkeyConstant.DIALOG_GAMEHOTKEY_ALPHA)) {
                String alpha = SettingValue.getInstance().getSettingValue(GameHotkeyConstant.DIALOG_GAMEHOTKEY_ALPHA);
                if (!StringHelper.IsNullOrEmpty(alpha)) {
                    return StringHelper.ParseInt(alpha, GameHotkeyConstant.GAME_ALPHA_DEFAULT);
                }
            }
            return GameHotkeyConstant.GAME_ALPHA_DEFAULT;
        }

        /// <summary>
        /// Sets the alpha and rebuilds every widget; doResetWork gets false so the stored setting
        /// does not overwrite the value just given.
        /// </summary>
        public void updateAllComponents(int alpha)
        {
            gameKeyAlpha = alpha;

            doResetWork(false);
        }

        /// <summary>
        /// Loads the hotkey map for the current app's package name, passing the result of
        /// checkWhetherOfficialOrPrivateBeingUsed for that package to GameHotkeyValue, then reads
        /// the saved panel size. With no app or no package name the previous map is emptied so the
        /// old layout is not redrawn.
        /// </summary>
        private void checkAppObject()
        {
            if (getCurrentAppObject() != null && !StringHelper.IsNullOrEmpty(getCurrentAppObject().getPackName()))
            {
                this.savedFileObject = new GameHotkeyValue(dialog.getMainForm(),
                    dialog.getMainForm().getGameControlMode().checkWhetherOfficialOrPrivateBeingUsed(getCurrentAppObject().getPackName()),
                    false);

                this.storageFileHotkeys = savedFileObject.getAllHotkeys();
                // Must follow the map assignment because it looks up the panel size key in the
                // newly loaded map.
                readStoredFilePanelSize();
            }
            else
            {
                if (storageFileHotkeys != null && storageFileHotkeys.Count > 0) {
                    storageFileHotkeys.Clear();
                }
            }
        }

        /// <summary>
        /// Runs on the calling thread just like doResetWork; the leading clear is repeated inside
        /// doResetWork.
        /// </summary>
        public void doResetWorkAsyn(bool isReadAlpha)
        {
            doClearWork();
            doResetWork(isReadAlpha);
        }

        /// <summary>
        /// Full rebuild: optional alpha reload, clear the grid, reload the map, then draw each
        /// toolbox type in a fixed order. Types drawn later are added to showGrid later, so they
        /// sit above earlier ones where widgets overlap. With an empty map the grid is hidden
        /// instead.
        /// </summary>
        public void doResetWork(bool isReadAlpha)
        {
            if (isReadAlpha)
            {
                // Rereads the stored setting, discarding any alpha given earlier through
                // updateAllComponents.
                gameKeyAlpha = this.getAlpha();
                Log.UserInfo("doResetWork and set gameKeyAlpha = { " + gameKeyAlpha + " }.");
            }

            doClearWork();
            // Loading after clearing means an app change or an empty file leaves the grid empty
            // rather than showing the previous layout.
            checkAppObject();

            // The bitmap passed with each type is only a starting value: DEFAULT, MACRO and the
            // last three types overwrite it for every entry from the key code, so only DIRECTION
            // actually draws the bitmap given here.
            if (!StringHelper.IsNullOrEmpty(storageFileHotkeys) && storageFileHotkeys.Count > 0)
            {
                // 工具箱设置1
                resetWidgetWithInput(GameHotkeyConstant.ToolboxType.DEFAULT, Resources.icon_key_bg_small);
                // 工具箱方向键盘
                resetWidgetWithInput(GameHotkeyConstant.ToolboxType.DIRECTION, Resources.icon_wasd_bg);
                // 工具箱宏MACRO
                resetWidgetWithInput(GameHotkeyConstant.ToolboxType.MACRO, Resources.icon_key_micro_bg_small);
                // 工具箱连点器
                resetWidgetWithInput(GameHotkeyConstant.ToolboxType.CONTINUOUS_CLICK, Resources.icon_key_micro_bg_small);
                // 智能施法
                resetWidgetWithInput(GameHotkeyConstant.ToolboxType.SMART_CASTING, Resources.icon_key_micro_bg_small);
                // 滑屏锁定
                resetWidgetWithInput(GameHotkeyConstant.ToolboxType.CUSTOM_SLIDE, Resources.icon_key_bg_small);
            }
            else
            {
                // Reached when no app is set or the loaded file holds no hotkeys; the grid was
                // already cleared above.
                dialog.ShowGridHideOrShow(false);
            }
        }

        /// <summary>
        /// Draws all widgets for one toolbox type from its stored string. Entries are split on ';'
        /// and fields on ','; an entry needs at least 8 fields, field 0 being the key code, field 1
        /// the direction name used by DIRECTION, and fields 4 to 7 the saved x, y, width and
        /// height. Entries with fewer fields are skipped, and a missing or empty value for the type
        /// draws nothing.
        /// </summary>
        private void resetWidgetWithInput(GameHotkeyConstant.ToolboxType toolKey, Bitmap image)
        {
            if (storageFileHotkeys.ContainsKey(toolKey.ToString()))
            {
                Object valueOK = storageFileHotkeys[toolKey.ToString()];
                if (!StringHelper.IsNullOrEmpty(valueOK))
                {
                    // 检出的键值
                    string[] valueOut = valueOK.ToString().Split(';');
                    if (valueOut != null && valueOut.Length > 0)
                    {
                        // Target size defaults to the stored size so that, without a device panel,
                        // every ratio is 1 and coordinates pass through unchanged.
                        int newPWidth = storageFilePanelW;
                        int newPHeight = storageFilePanelH;
                        if (devicePanel != null)
                        {
                            newPWidth = devicePanel.Width;
                            newPHeight = devicePanel.Height;
                        }

                        // DEFAULT draws one widget per entry; an entry with an empty key code is
                        // skipped entirely.
                        if (GameHotkeyConstant.ToolboxType.DEFAULT.Equals(toolKey))
                        {
                            foreach(string value in valueOut)
                            {
                                string[] valueV = value.Split(',');
                                if (valueV != null && valueV.Length > 7)
                                {
                                    // --键值
                                    string valueV0 = valueV[0];
                                    if (!StringHelper.IsNullOrEmpty(valueV0))
                                    {
                                        // 在储存键控件上显示判断 此情况下为默认
                                        // Index一 和 Index二
                                        int valueX = StringHelper.ParseInt(valueV[4], 0);
                                        int valueY = StringHelper.ParseInt(valueV[5], 0);

                                        // Example: saved panel 1280 wide, device panel 1920,
                                        // stored x 400 gives a ratio of 1.5 and x 600. The y call
                                        // runs second, so widgetScale holds the height ratio when
                                        // SetLocation reads it.
                                        int newX = doAdaptiveSize(storageFilePanelW, newPWidth, valueX);
                                        int newY = doAdaptiveSize(storageFilePanelH, newPHeight, valueY);
                                        int valueW = StringHelper.ParseInt(valueV[6], 0);
                                        int valueH = StringHelper.ParseInt(valueV[7], 0);
                                        // An entry not saved at exactly 55 by 55 has its size
                                        // forced to 55 and a few key codes rewritten by the fixed
                                        // map below. After this block valueH is always 55, because
                                        // a 55 by 55 entry skips it and any other entry is reset.
                                        if (valueW != 55 || valueH != 55)
                                        {
                                            valueW = 55;
                                            valueH = 55;

                                            // 数据兼容性改为
                                            // 特殊按键的保存方式
                                            if (valueV0.Equals("10"))
                                            {
                                                valueV0 = "13";
                                            }
                                            else if (valueV0.Equals("155"))
                                            {
                                                valueV0 = "45";
                                            }
                                            else if (valueV0.Equals("47"))
                                            {
                                                valueV0 = "191";
                                            }
                                            else if (valueV0.Equals("191"))
                                            {
                                                valueV0 = "111";
                                            }
                                        }

                                        // A code that does not parse becomes 0 and falls through
                                        // to the plain background with whatever label KeyCodeMap
                                        // gives for 0.
                                        bool isLongImage = false;
                                        int keyValue = StringHelper.ParseInt(valueV0, 0);

                                        // 后台这里就是按键类型的判断
                                        if (GameHotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE == keyValue)
                                        {
                                            valueV0 = "";
                                            image = Resources.icon_key_mouse_middle_small;
                                        }
                                        else if (GameHotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT == keyValue)
                                        {
                                            valueV0 = "";
                                            image = Resources.icon_key_mouse_right_small;
                                        }
                                        else
                                        {
                                            // Label text comes from KeyCodeMap; the switch below
                                            // only picks between the normal and the wide
                                            // background and widget class.
                                            valueV0 = KeyCodeMap.getKey(keyValue);
                                            // 显示widget在Panel上
                                            switch (keyValue)
                                            {
                                                // Codes listed here get the wide background and the
                                                // long widget class; every other code goes to the
                                                // default branch.
                                                case 9:
                                                case 13:
                                                case 16:
                                                case 17:
                                                case 18:
                                                case 20:
                                                case 32:
                                                case 33:
                                                case 34:
                                                case 35:
                                                case 36:
                                                case 45:
                                                case 46:
                                                case 106:
                                                case 107:
                                                case 109:
                                                case 110:
                                                    image = Resources.icon_key_bg_small_long;
                                                    isLongImage = true;
                                                    break;
                                                default:
                                                    // && binds tighter than ||, so this reads as: at
                                                    // most CUSTOM_MOUSE_SIDE_CODE_4 and at least
                                                    // CUSTOM_MOUSE_SIDE_CODE_15, or 96 to 105, or either
                                                    // wheel code. The MACRO branch writes the same test
                                                    // with explicit parentheses.
                                                    if (keyValue <= GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_4
                                                        && keyValue >= GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_15
                                                        // 小键盘
                                                        || (keyValue >= 96 && keyValue <= 105)
                                                        // 鼠标向上向下滚动
                                                        || keyValue == GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_UP
                                                        || keyValue == GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_DOWN)
                                                    {
                                                        image = Resources.icon_key_bg_small_long;
                                                        isLongImage = true;
                                                    }
                                                    else
                                                    {
                                                        image = Resources.icon_key_bg_small;
                                                    }
                                                    break;
                                            }
                                        }
                                        // Example: alpha 42 gives 0.42, rounded to one decimal as
                                        // 0.4; alpha 0 gives a fully transparent widget.
                                        double opacity = switchOpacity(gameKeyAlpha);
                                        // Both widget classes are placed with a width of 45 and
                                        // valueH, which is always 55 here, so long and short keys
                                        // are centred in the same 45 by 55 box at the rescaled
                                        // point.
                                        if (isLongImage)
                                        {
                                            GameHotKeyShowForDefaultLong keyShow = new GameHotKeyShowForDefaultLong();
                                            keyShow.showImage.Source = Form_Control.BitmapToBitmapImage(image);
                                            keyShow.showLabel.Content = valueV0;
                                            keyShow.Opacity = opacity;
                                            keyShow.HorizontalAlignment = HorizontalAlignment.Left;
                                            keyShow.VerticalAlignment = VerticalAlignment.Top;

                                            SetLocation(newX, newY, 45, valueH, image, keyShow);
                                            // 添加新的Widget
                                            addWidgetOnPanel(keyShow);
                                        }
                                        else
                                        {
                                            GameHotKeyShowForDefault keyShow = new GameHotKeyShowForDefault();
                                            keyShow.showImage.Source = Form_Control.BitmapToBitmapImage(image);
                                            keyShow.showLabel.Content = valueV0;
                                            keyShow.Opacity = opacity;
                                            keyShow.HorizontalAlignment = HorizontalAlignment.Left;
                                            keyShow.VerticalAlignment = VerticalAlignment.Top;

                                            SetLocation(newX, newY, 45, valueH, image, keyShow);
                                            // 添加新的Widget
                                            addWidgetOnPanel(keyShow);
                                        }
                                    }
                                }
                            }
                        }
                        else if (GameHotkeyConstant.ToolboxType.DIRECTION.Equals(toolKey))
                        {
                            // DIRECTION builds one widget for all entries: each entry with 8 or
                            // more fields fills the label matching its field 1 name and overwrites
                            // the position and size, so the last such entry decides where the pad
                            // goes.
                            GameHotKeyShowForDirection keyShow = new GameHotKeyShowForDirection();

                            // These stay 0 when no entry has enough fields; SetLocationDirection
                            // then skips positioning but the widget is still added.
                            int newX = 0;
                            int newY = 0;
                            int valueX = 0;
                            int valueY = 0;
                            int valueW = 0;
                            int valueH = 0;
                            int newW = 0;
                            int newH = 0;
                            foreach (string value in valueOut)
                            {
                                string[] valueV = value.Split(',');
                                if (valueV != null && valueV.Length > 7)
                                {
                                    // 键位置 都是一样的情况下
                                    string valueV0 = valueV[0];
                                    valueX = StringHelper.ParseInt(valueV[4], 0);
                                    valueY = StringHelper.ParseInt(valueV[5], 0);
                                    valueW = StringHelper.ParseInt(valueV[6], 0);
                                    valueH = StringHelper.ParseInt(valueV[7], 0);

                                    newX = doAdaptiveSize(storageFilePanelW, newPWidth, valueX);
                                    newY = doAdaptiveSize(storageFilePanelH, newPHeight, valueY);
                                    // Width and height also go through doAdaptiveSize, width with
                                    // the horizontal ratio and height with the vertical one; the
                                    // last call leaves the vertical ratio in widgetScale, which
                                    // SetLocationDirection does not read.
                                    newW = doAdaptiveSize(storageFilePanelW, newPWidth, valueW);
                                    newH = doAdaptiveSize(storageFilePanelH, newPHeight, valueH);

                                    // If either side is under 150 both become 150, so a pad
                                    // rescaled to 200 by 100 is drawn in a 150 by 150 box.
                                    if (newW < 150 || newH < 150)
                                    {
                                        newW = 150;
                                        newH = 150;
                                    }

                                    // An empty key code keeps an empty label; otherwise KeyCodeMap
                                    // turns the parsed code into text. Direction entries skip the
                                    // 55-size code rewrite the other types apply, so codes are
                                    // shown as stored.
                                    if (!StringHelper.IsNullOrEmpty(valueV0))
                                    {
                                        valueV0 = KeyCodeMap.getKey(StringHelper.ParseInt(valueV0, 0));
                                    }

                                    // Field 1 is compared with the KEY enum names; an entry
                                    // matching none of the four sets no label but still moves the
                                    // pad.
                                    string valueV1 = valueV[1];
                                    if (GameHotkeyConstant.KEY.UP.ToString().Equals(valueV1))
                                    {
                                        keyShow.labelTop.Content = valueV0;
                                    }
                                    else if (GameHotkeyConstant.KEY.DOWN.ToString().Equals(valueV1))
                                    {
                                        keyShow.labelBottom.Content = valueV0;
                                    }
                                    else if (GameHotkeyConstant.KEY.RIGHT.ToString().Equals(valueV1))
                                    {
                                        keyShow.labelRight.Content = valueV0;
                                    }
                                    else if (GameHotkeyConstant.KEY.LEFT.ToString().Equals(valueV1))
                                    {
                                        keyShow.labelLeft.Content = valueV0;
                                    }
                                }
                            }

                            // The passed bitmap is kept in traditional direction mode; otherwise
                            // the blue variant is used for both the image and the centring.
                            if (!dialog.getMainForm().getGameControlMode().IsDirectionTraditionalMode())
                            {
                                image = Resources.icon_wasd_bg_blue;
                            }

                            keyShow.HorizontalAlignment = HorizontalAlignment.Left;
                            keyShow.VerticalAlignment = VerticalAlignment.Top;

                            keyShow.showImage.Source = Form_Control.BitmapToBitmapImage(image);
                            keyShow.Opacity = switchOpacity(gameKeyAlpha);

                            // The image is centred inside the rescaled box without the widgetScale
                            // shift that SetLocation applies.
                            SetLocationDirection(newX, newY, newW, newH, image, keyShow);
                            // 添加新的显示widget
                            addWidgetOnPanel(keyShow);
                        }
                        else if (GameHotkeyConstant.ToolboxType.MACRO.Equals(toolKey))
                        {
                            // MACRO follows the same steps as DEFAULT with the macro bitmaps and a
                            // shorter list of wide codes; here the code rewrite runs before the
                            // empty check, which gives the same outcome since no rewrite yields an
                            // empty code.
                            foreach (string value in valueOut)
                            {
                                string[] valueV = value.Split(',');
                                if (valueV != null && valueV.Length > 7)
                                {
                                    // --键值
                                    string valueV0 = valueV[0];
                                    int valueX = StringHelper.ParseInt(valueV[4], 0);
                                    int valueY = StringHelper.ParseInt(valueV[5], 0);
                                    int newX = doAdaptiveSize(storageFilePanelW, newPWidth, valueX);
                                    int newY = doAdaptiveSize(storageFilePanelH, newPHeight, valueY);

                                    int valueW = StringHelper.ParseInt(valueV[6], 0);
                                    int valueH = StringHelper.ParseInt(valueV[7], 0);
                                    if (valueW != 55 || valueH != 55)
                                    {
                                        valueW = 55;
                                        valueH = 55;

                                        // 数据兼容性改为
                                        // 特殊按键的保存方式
                                        if (valueV0.Equals("10"))
                                        {
                                            valueV0 = "13";
                                        }
                                        else if (valueV0.Equals("155"))
                                        {
                                            valueV0 = "45";
                                        }
                                        else if (valueV0.Equals("47"))
                                        {
                                            valueV0 = "191";
                                        }
                                        else if (valueV0.Equals("191"))
                                        {
                                            valueV0 = "111";
                                        }
                                    }

                                    // 在储存键控件上显示判断 此情况下为MACRO宏
                                    if (!StringHelper.IsNullOrEmpty(valueV0))
                                    {
                                        bool isLongImage = false;
                                        int keyValue = StringHelper.ParseInt(valueV0, 0);
                                        // Macros use their own mouse icons, while the last three
                                        // types reuse DEFAULT's.
                                        if (GameHotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE == keyValue)
                                        {
                                            valueV0 = "";
                                            image = Resources.icon_key_micro_mouse_middle_small;
                                        }
                                        else if (GameHotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT == keyValue)
                                        {
                                            valueV0 = "";
                                            image = Resources.icon_key_micro_mouse_right_small;
                                        }
                                        else
                                        {
                                            valueV0 = KeyCodeMap.getKey(keyValue);
                                            switch (keyValue)
                                            {
                                                // Only these six codes are wide for macros; codes
                                                // such as 13 or 45 that are wide in DEFAULT get the
                                                // normal macro background here.
                                                case 32:
                                                case 16:
                                                case 17:
                                                case 18:
                                                case 9:
                                                case 20:
                                                    isLongImage = true;
                                                    image = Resources.icon_key_micro_bg_small_long;
                                                    break;
                                                default:
                                                    if ((keyValue <= GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_4 
                                                        && keyValue >= GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_15)
                                                        // 小键盘
                                                        || (keyValue >= 96 && keyValue <= 105)
                                                        // 鼠标向上向下滚动
                                                        || keyValue == GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_UP
                                                        || keyValue == GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_DOWN)
                                                    {
                                                        isLongImage = true;
                                                        image = Resources.icon_key_micro_bg_small_long;
                                                    }
                                                    else
                                                    {
                                                        image = Resources.icon_key_micro_bg_small;
                                                    }
                                                    break;
                                            }
                                        }

                                        double opacity = switchOpacity(gameKeyAlpha);
                                        if (isLongImage)
                                        {
                                            // 宏MACRO的相关界面
                                            GameHotKeyShowForMacroLong keyShow = new GameHotKeyShowForMacroLong();
                                            keyShow.showImage.Source = Form_Control.BitmapToBitmapImage(image);
                                            keyShow.showLabel.Content = valueV0;
                                            keyShow.Opacity = opacity;
                                            keyShow.HorizontalAlignment = HorizontalAlignment.Left;
                                            keyShow.VerticalAlignment = VerticalAlignment.Top;

                                            SetLocation(newX, newY, 45, valueH, image, keyShow);
                                            // 添加新的显示widget
                                            addWidgetOnPanel(keyShow);
                                        }
                                        else
                                        {
                                            // 宏MACRO的相关界面
                                            GameHotKeyShowForMacro keyShow = new GameHotKeyShowForMacro();
                                            keyShow.showImage.Source = Form_Control.BitmapToBitmapImage(image);
                                            keyShow.showLabel.Content = valueV0;
                                            keyShow.Opacity = opacity;
                                            keyShow.HorizontalAlignment = HorizontalAlignment.Left;
                                            keyShow.VerticalAlignment = VerticalAlignment.Top;

                                            SetLocation(newX, newY, 45, valueH, image, keyShow);
                                            // 添加新的显示widget
                                            addWidgetOnPanel(keyShow);
                                        }
                                    }
                                }
                            }
                        }
                        else if (GameHotkeyConstant.ToolboxType.CONTINUOUS_CLICK.Equals(toolKey) ||
                            GameHotkeyConstant.ToolboxType.SMART_CASTING.Equals(toolKey) ||
                            GameHotkeyConstant.ToolboxType.CUSTOM_SLIDE.Equals(toolKey))
                        {
                            // 工具箱连点器,为了简便直接采用项目一样的代码
                            foreach (string value in valueOut)
                            {
                                // The three remaining types share DEFAULT's bitmaps and wide-code
                                // list and draw one widget per entry; unlike DEFAULT and MACRO, no
                                // alignment is set on these widgets.
                                string[] valueV = value.Split(',');
                                if (valueV != null && valueV.Length > 7)
                                {
                                    // --键值
                                    string valueV0 = valueV[0];
                                    int valueX = StringHelper.ParseInt(valueV[4], 0);
                                    int valueY = StringHelper.ParseInt(valueV[5], 0);
                                    int newX = doAdaptiveSize(storageFilePanelW, newPWidth, valueX);
                                    int newY = doAdaptiveSize(storageFilePanelH, newPHeight, valueY);

                                    int valueW = StringHelper.ParseInt(valueV[6], 0);
                                    int valueH = StringHelper.ParseInt(valueV[7], 0);
                                    if (valueW != 55 || valueH != 55)
                                    {
                                        valueW = 55;
                                        valueH = 55;

                                        // 数据兼容性改为
                                        // 特殊按键的保存方式
                                        if (valueV0.Equals("10"))
                                        {
                                            valueV0 = "13";
                                        }
                                        else if (valueV0.Equals("155"))
                                        {
                                            valueV0 = "45";
                                        }
                                        else if (valueV0.Equals("47"))
                                        {
                                            valueV0 = "191";
                                        }
                                        else if (valueV0.Equals("191"))
                                        {
                                            valueV0 = "111";
                                        }
                                    }

                                    // 在储存键控件上显示判断 此情况下为默认
                                    if (!StringHelper.IsNullOrEmpty(valueV0))
                                    {
                                        bool isLongImage = false;
                                        int keyValue = StringHelper.ParseInt(valueV0, 0);
                                        if (GameHotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE == keyValue)
                                        {
                                            valueV0 = "";
                                            image = Resources.icon_key_mouse_middle_small;
                                        }
                                        else if (GameHotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT == keyValue)
                                        {
                                            valueV0 = "";
                                            image = Resources.icon_key_mouse_right_small;
                                        }
                                        else
                                        {
                                            valueV0 = KeyCodeMap.getKey(keyValue);
                                            // 显示widget在Panel上
                                            switch (keyValue)
                                            {
                                                case 9:
                                                case 13:
                                                case 16:
                                                case 17:
                                                case 18:
                                                case 20:
                                                case 32:
                                                case 33:
                                                case 34:
                                                case 35:
                                                case 36:
                                                case 45:
                                                case 46:
                                                case 106:
                                                case 107:
                                                case 109:
                                                case 110:
                                                    isLongImage = true;
                                                    image = Resources.icon_key_bg_small_long;
                                                    break;
                                                default:
                                                    if (keyValue <= GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_4
                                                        && keyValue >= GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_15
                                                        // 小键盘
                                                        || (keyValue >= 96 && keyValue <= 105)
                                                        // 鼠标向上向下滚动
                                                        || keyValue == GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_UP
                                                        || keyValue == GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_DOWN)
                                                    {
                                                        isLongImage = true;
                                                        image = Resources.icon_key_bg_small_long;
                                                    }
                                                    else
                                                    {
                                                        image = Resources.icon_key_bg_small;
                                                    }
                                                    break;
                                            }
                                        }
                                        double opacity = switchOpacity(gameKeyAlpha);
                                        if (isLongImage)
                                        {
                                            GameHotKeyShowForDefaultLong keyShow = new GameHotKeyShowForDefaultLong();
                                            keyShow.showImage.Source = Form_Control.BitmapToBitmapImage(image);
                                            keyShow.showLabel.Content = valueV0;
                                            keyShow.Opacity = opacity;
                                            
                                            // Same 45 by 55 box as DEFAULT, since valueH is 55
                                            // after the size check above.
                                            SetLocation(newX, newY, 45, valueH, image, keyShow);
                                            // 添加新的Widget
                                            addWidgetOnPanel(keyShow);
                                        }
                                        else
                                        {
                                            GameHotKeyShowForDefault keyShow = new GameHotKeyShowForDefault();
                                            keyShow.showImage.Source = Form_Control.BitmapToBitmapImage(image);
                                            keyShow.showLabel.Content = valueV0;
                                            keyShow.Opacity = opacity;

                                            SetLocation(newX, newY, 45, valueH, image, keyShow);
                                            // 添加新的Widget
                                            addWidgetOnPanel(keyShow);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Children added later are drawn above earlier ones, which is why the toolbox order in
        /// doResetWork matters where widgets overlap.
        /// </summary>
        public void addWidgetOnPanel(UserControl imageWidget)
        {
            this.dialog.showGrid.Children.Add(imageWidget);
        }

        /// <summary>
        /// Converts a box in device pixels by dividing by the main form's DPI ratios, centres the
        /// bitmap inside it, then shifts by half the growth of the box under widgetScale. Example
        /// with ratios of 1, box x 300 and width 45, image width 25, widgetScale 1.5: 300 + (45 -
        /// 25) / 2 = 310, plus 45 × 0.5 / 2 = 11.25, giving 321.25. Zero sizes or a null image
        /// leave the widget unpositioned.
        /// </summary>
        public void SetLocation(int w_x, int w_y, int w_w, int w_h, Bitmap image, UserControl imageWidget)
        {
            if (w_w != 0 && w_w.ToString() != string.Empty && w_h != 0 && w_h.ToString() != string.Empty
                && image != null && image.Width != 0 && image.Width.ToString() != string.Empty
                && image.Height != 0 && image.Height.ToString() != string.Empty)
            {
                double newX = (w_x / dialog.getMainForm().DpiRatio_X) + (w_w / dialog.getMainForm().DpiRatio_X - image.Width) / 2;
                double newY = (w_y / dialog.getMainForm().DpiRatio_Y) + (w_h / dialog.getMainForm().DpiRatio_Y - image.Height) / 2;

                newX += (w_w / dialog.getMainForm().DpiRatio_X) * (widgetScale - 1) / 2;
                newY += (w_h / dialog.getMainForm().DpiRatio_Y) * (widgetScale - 1) / 2;

                Canvas.SetLeft(imageWidget, newX);
                Canvas.SetTop(imageWidget, newY);
            }
        }

        /// <summary>
        /// Same centring as SetLocation but without the widgetScale shift, so the pad image sits in
        /// the middle of its rescaled box.
        /// </summary>
        public void SetLocationDirection(int w_x, int w_y, int w_w, int w_h, Bitmap image, UserControl imageWidget)
        {
            if (w_w != 0 && w_w.ToString() != string.Empty && w_h != 0 && w_h.ToString() != string.Empty
               && image != null && image.Width != 0 && image.Width.ToString() != string.Empty
               && image.Height != 0 && image.Height.ToString() != string.Empty)
            {
                double newX = (w_x / dialog.getMainForm().DpiRatio_X) + (w_w / dialog.getMainForm().DpiRatio_X - image.Width) / 2;
                double newY = (w_y / dialog.getMainForm().DpiRatio_Y) + (w_h / dialog.getMainForm().DpiRatio_Y - image.Height) / 2;

                Canvas.SetLeft(imageWidget, newX);
                Canvas.SetTop(imageWidget, newY);
            }
        }

        /// <summary>
        /// Scales a saved coordinate or size by curSize / savedSize, with the ratio rounded to 4
        /// decimals and the product to 1 decimal, then truncated by the int cast. Example: saved
        /// 1280, current 1920, value 333 gives 1.5 × 333 = 499.5, cast to 499. A saved size of 0
        /// returns the value unchanged and leaves widgetScale as it was.
        /// </summary>
        private int doAdaptiveSize(int savedSize, int curSize, int value)
        {
            int newValue = value;
            if (savedSize != 0)
            {
                decimal saveValue = Convert.ToDecimal(savedSize);
                decimal curPanelV = Convert.ToDecimal(curSize);
                decimal scaleN = Math.Round(curPanelV / saveValue, 4);
                decimal inputV = Convert.ToDecimal(value);

                newValue = (int) Math.Round(scaleN * inputV, 1);

                // Side effect relied on by SetLocation; each call overwrites the previous ratio,
                // whether horizontal or vertical.
                this.widgetScale = (double) scaleN;
            }

            return newValue;
        }

        /// <summary>
        /// Reads the saved panel size from a width,height value; a value that does not split into
        /// exactly two parts leaves the previous sizes in place, and parts that do not parse pass 0
        /// to ParseInt as the fallback. Without the key the current device panel size is used, so
        /// the layout is drawn unscaled.
        /// </summary>
        private void readStoredFilePanelSize()
        {
            if (storageFileHotkeys != null && storageFileHotkeys.ContainsKey(GameHotkeyConstant.HOTKEY_PANEL_SIZE))
            {
                Object valueOK = storageFileHotkeys[GameHotkeyConstant.HOTKEY_PANEL_SIZE];
                if (!StringHelper.IsNullOrEmpty(valueOK))
                {
                    // 检出的键值
                    string[] valueOut = valueOK.ToString().Split(',');
                    if (valueOut != null && valueOut.Length == 2)
                    {
                        storageFilePanelW = StringHelper.ParseInt(valueOut[0], 0);
                        storageFilePanelH = StringHelper.ParseInt(valueOut[1], 0);
                    }
                }
            } 
            else
            {
                if (devicePanel != null)
                {
                    storageFilePanelW = devicePanel.Width;
                    storageFilePanelH = devicePanel.Height;
                }
            }
        }

        /// <summary>
        /// Removes every child from showGrid, including any not created by this handler.
        /// </summary>
        public void doClearWork()
        {
            if (dialog.showGrid != null)
            {
                //clear all children 
                dialog.showGrid.Children.Clear();
            }
        }

        /// <summary>
        /// Maps an integer alpha to a WPF opacity; 100 gives 1.0 and 30 gives 0.3.
        /// </summary>
        private double switchOpacity(int val)
        {
            return Math.Round((double)val / 100, 1);
        }

        /// <summary>
        /// Changes opacity on existing widgets of the five known classes without rebuilding; it
        /// does not store the value in gameKeyAlpha, so the next doResetWork draws with the old
        /// alpha unless the setting is reread or updateAllComponents is used.
        /// </summary>
        public void updateChildrenOpacity(int opacity)
        {
            if (dialog.showGrid != null)
            {
                // Children of any other class are left untouched.
                foreach (var child in dialog.showGrid.Children)
                {
                    if (child is GameHotKeyShowForDefault)
                    {
                        ((GameHotKeyShowForDefault)child).Opacity = switchOpacity(opacity);
                    }
                    else if (child is GameHotKeyShowForDefaultLong)
                    {
                        ((GameHotKeyShowForDefaultLong)child).Opacity = switchOpacity(opacity);
                    }
                    else if (child is GameHotKeyShowForMacro)
                    {
                        ((GameHotKeyShowForMacro)child).Opacity = switchOpacity(opacity);
                    }
                    else if (child is GameHotKeyShowForMacroLong)
                    {
                        ((GameHotKeyShowForMacroLong)child).Opacity = switchOpacity(opacity);
                    }
                    else if (child is GameHotKeyShowForDirection)
                    {
                        ((GameHotKeyShowForDirection)child).Opacity = switchOpacity(opacity);
                    }
                }
            }
        }

        /// <summary>
        /// Must be called before doResetWork for a layout to be loaded; it does not trigger a
        /// redraw by itself.
        /// </summary>
        public void setCurrentAppObject(CurrentAppObject currentAppObject)
        {
            this.currentAppObject = currentAppObject;
        }

        public CurrentAppObject getCurrentAppObject()
        {
            return this.currentAppObject;
        }
    }
}
