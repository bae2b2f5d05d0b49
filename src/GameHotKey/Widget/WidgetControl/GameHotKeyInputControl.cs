/*
 * Turns a TextBox inside a hotkey widget into both a drag handle and a hotkey recorder for
 * GameHotKeyDragDlg. Preview handlers on the box route input three ways: a left press drags the
 * widget across the dialog's HotKeySetPanel canvas; middle, right and extra mouse buttons and the
 * wheel record mouse codes; key releases record keyboard codes. Every recording path ends in
 * keyInputCheck, which unregisters the box's previous key held in oldText, registers the new one
 * through setText and marks conflicting boxes red. The down, move and up handlers share the drag
 * flag isDragging and the anchor clickPosition.
 */
using EvlaZo.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows;

namespace EvlaZo.GameHotKey.Widget.WidgetControl {
    /// <summary>
    /// One instance serves one input box; oldText is the key this box currently holds, and
    /// keyInputCheck removes it before assigning a new one.
    /// </summary>
    class GameHotKeyInputControl {
        private bool isDragging=false; // 拖动标志  
        private System.Windows.Point clickPosition; // 鼠标坐标  
        private System.Windows.Point checkPosition; // 鼠标坐标  
        private string oldText = ""; // 输入的快捷键 
        private string showText = ""; // 输入的快捷键
        UIElement m_element = null;
        GameHotKeyDragDlg m_setDlg = null;
        List<TextBox> listTb = null;
        public GameHotKeyInputControl(UIElement element, GameHotKeyDragDlg parent, TextBox tb) {
            // With a null element or parent no handlers are attached and m_setDlg stays null; tb
            // itself is not checked and must be non-null because RegisterInput dereferences it.
            if (element != null && parent != null) {
                m_element = element;
                m_setDlg = parent;
                RegisterInput(tb);
            }
        }

        public void RegisterInput(TextBox tb) {
            // Preview (tunnelling) events reach these handlers before the TextBox's own handling,
            // which lets the key-down handler swallow typing.
            tb.PreviewKeyDown += new KeyEventHandler(InputControl_KeyDown);
            tb.PreviewKeyUp += new KeyEventHandler(InputControl_KeyUp);
            tb.PreviewMouseDown += new MouseButtonEventHandler(InputControl_MouseDown);
            tb.PreviewMouseMove += new MouseEventHandler(InputControl_MouseMove);
            tb.PreviewMouseUp += new MouseButtonEventHandler(InputControl_MouseUp);
            tb.PreviewMouseWheel += new MouseWheelEventHandler(InputControl_MouseWheel);
        }
        public void UnRegisterInput(TextBox tb) {
            // Removing a freshly created delegate works because delegates compare equal when they
            // point at the same method on the same target.
            tb.PreviewKeyDown -= new KeyEventHandler(InputControl_KeyDown);
            tb.PreviewKeyUp -= new KeyEventHandler(InputControl_KeyUp);
            tb.PreviewMouseDown -= new MouseButtonEventHandler(InputControl_MouseDown);
            tb.PreviewMouseMove -= new MouseEventHandler(InputControl_MouseMove);
            tb.PreviewMouseUp -= new MouseButtonEventHandler(InputControl_MouseUp);
            tb.PreviewMouseWheel -= new MouseWheelEventHandler(InputControl_MouseWheel);
        }

        #region 鼠标事件响应
        // 鼠标按键按下 
        private void InputControl_MouseDown(object sender, MouseButtonEventArgs e) {
            if (sender is TextBox) {
                TextBox tb = sender as TextBox;

                #region 设置输入框获得焦点
                tb.Focus();
                #endregion

                // MouseButton values run Left, Middle, Right, XButton1, XButton2, so ChangedButton
                // > Right catches the side buttons and any higher-numbered ones; all of these
                // record a mouse hotkey instead of starting a drag.
                if (e.MiddleButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed || e.ChangedButton > MouseButton.Right) {   // 鼠标中间按下  直接设置图片状态
                    pressToSetBackImage(tb, e);
                    m_setDlg.setStateChanged();
                } else if (e.LeftButton == MouseButtonState.Pressed) {                           // 鼠标左键
                    UIElement element = tb.Parent as UIElement;
                    // The anchor is taken in panel coordinates, the same space MouseMove reads, so
                    // the difference between the two is the distance dragged.
                    clickPosition = e.GetPosition(m_setDlg.HotKeySetPanel);          // 获取鼠标相对于内容框界面的坐标
                    checkPosition = e.GetPosition(element);          // 获取鼠标相对于widget界面的坐标

                    #region 捕获鼠标以防在窗口外松开导致鼠标事件没有触发
                    element.CaptureMouse();
                    isDragging = true;
                    #endregion
                } else {
                    // other mouse button
                }
            }
        }

        // 移动鼠标
        private void InputControl_MouseMove(object sender, MouseEventArgs e) {
            if (sender is TextBox) {
                TextBox tb = sender as TextBox;
                UIElement element = tb.Parent as UIElement;
                FrameworkElement parent = tb.Parent as FrameworkElement;
                // Nothing moves unless isDragging is true. The down handler sets it to true on a
                // left press.
                if (isDragging && parent != null && element != null) {
                    Point position = e.GetPosition(m_setDlg.HotKeySetPanel);
                    // Canvas.GetLeft and GetTop return NaN when the attached property was never
                    // set, so the widget needs explicit Left and Top values on the canvas for this
                    // arithmetic to work.
                    double elementLeft = Canvas.GetLeft(element);
                    double elementTop = Canvas.GetTop(element);
                    double elementWidth = parent.ActualWidth;
                    double elementHeight = parent.ActualHeight;

                    // Example: widget Left 100, anchor X 50, pointer now at 70 gives left = 100 +
                    // 70 - 50 = 120; the anchor then becomes 70, so each move applies only the
                    // step since the previous one.
                    double left = elementLeft + position.X - clickPosition.X;
                    double top = elementTop + position.Y - clickPosition.Y;
                    // 预处理使标签不拖离出窗口
                    double panelWidth = m_setDlg.HotKeySetPanel.Width;
                    double panelHeight = m_setDlg.HotKeySetPanel.Height;

                    // Clamping tests the widget's current position, not the new one, so a widget
                    // already past an edge is snapped back: panel width 800, widget width 120 at
                    // Left 690 ends at 800 - 120 = 680.
                    if (elementLeft < 0) {
                        left = 0;
                    } else if (elementLeft + elementWidth > panelWidth) {
                        left = (int)(panelWidth - elementWidth);
                    }
                    if (elementTop < 0) {
                        top = 0;
                    } else if (elementTop + elementHeight > panelHeight) {
                        top = (int)(panelHeight - elementHeight);
                    }
                    // Anchor and position on each axis update only while the pointer is inside the
                    // panel on that axis, so moving the pointer past an edge freezes that axis
                    // until it comes back.
                    if (position.X >= 0 && position.X <= panelWidth) {
                        clickPosition.X = position.X;
                        Canvas.SetLeft(element, left);
                    }
                    if (position.Y >= 0 && position.Y <= panelHeight) {
                        clickPosition.Y = position.Y;
                        Canvas.SetTop(element, top);
                    }
                }
            }
        }

        // 鼠标按钮松开
        private void InputControl_MouseUp(object sender, MouseButtonEventArgs e) {
            if (sender is TextBox) {
                TextBox tb = sender as TextBox;
                UIElement element = tb.Parent as UIElement;
                #region 松开鼠标捕获
                // Runs for any button release, so a middle or right click also clears the drag
                // flag; MouseDown took capture on the parent, hence the release there.
                element.ReleaseMouseCapture();
                #endregion
                isDragging = false;
            }
        }

        private void InputControl_MouseWheel(object sender, MouseWheelEventArgs e) {
            if (sender is TextBox) {
                TextBox tb = sender as TextBox;
                // setStateChanged runs even when wheelToSetBackImage returns early at its
                // checkIsVip test.
                wheelToSetBackImage(tb, e);
                m_setDlg.setStateChanged();
            }
        }
        #endregion

        #region 键盘键事件响应
        private const char keyReg = '&';

        // 键盘按下  屏蔽输入框的系统输入
        private void InputControl_KeyDown(object sender, KeyEventArgs e) {
            if (sender is TextBox) {
                TextBox tb = sender as TextBox;
                // 判断光标是否在textbox内  设置textbox是否进行系统事件响应
                if (tb.SelectionStart < 0) {
                    e.Handled = false;                 //不拦截键盘事件
                } else {
                    // Swallowing every key stops the box from taking typed characters; the hotkey
                    // itself is read on key release instead.
                    e.Handled = true;                  //禁用所有键盘事件（使不能输入）
                }
                // Called on every key press, before the key is recorded on release.
                m_setDlg.setStateChanged();
            }
        }

        // 设置快捷键
        private void InputControl_KeyUp(object sender, KeyEventArgs e) {
            if (sender is TextBox) {
                TextBox tb = sender as TextBox;
                // The plain key background replaces any mouse-button image the widget showed,
                // since a keyboard key is about to be assigned.
                ResetWidgetBackGroundImage(tb);
                // KeyInterop converts the WPF Key into the Win32 virtual-key code that
                // keyInputCheck and KeyCodeMap work with.
                int keyValue = KeyInterop.VirtualKeyFromKey(e.Key);
                // 设置Ctrl,Shift等组合键的内码  17 - 16 - 18
                if (e.Key == Key.LeftShift || e.Key == Key.RightShift) {
                    // Left and right variants collapse to one generic code, so either Shift key
                    // maps to the same hotkey.
                    keyValue = (int)System.Windows.Forms.Keys.ShiftKey;
                } else if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl) {
                    keyValue = (int)System.Windows.Forms.Keys.ControlKey;
                } else if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt) {
                    // Alt and F10 arrive as Key.System with the real key in SystemKey, which is
                    // why this case and the F10 one test SystemKey rather than Key.
                    keyValue = (int)System.Windows.Forms.Keys.Menu;
                } else if (e.SystemKey == Key.F10) {
                    keyValue = (int)System.Windows.Forms.Keys.F10;
                }
                string newKeychar = KeyCodeMap.getKey(keyValue);
                keyInputCheck(tb, keyValue);
            }
        }
        #endregion

        #region 设置文本
        public void setText(string text, TextBox tb) {
            // ShowText keeps the value even when it is a mouse label that is not written into the
            // box.
            ShowText = text;
            //列表存储数据
            if (!GameHotkeyConstant.MOUSE_MIDDLE_LABEL.Equals(text) && !GameHotkeyConstant.MOUSE_RIGHT_LABEL.Equals(text)) {   // 鼠标设置按键过滤掉
                // The middle and right mouse labels are kept out of the box text;
                // pressToSetBackImage shows those buttons through the widget image and clears the
                // text.
                tb.Text = text;
            }
            // An empty text is written to the box but is neither registered with the dialog nor
            // stored, so oldText keeps its previous key.
            if (text != null && text != string.Empty) {   // 快捷键去掉还原
                m_setDlg.setInputText(text, tb);
                oldText = text;
            }
        }
        #endregion

        #region 设置输入框快捷键内码
        public string ShowText {//内码
            get {
                return showText;
            }
            set {
                showText = value;
            }
        }
        #endregion

        #region 设置快捷键,使用"keyMap"中的值
        /// <summary>
        /// Shared end point of every recording path; keyCode is either a virtual-key code from the
        /// key-up handler or a custom mouse code, and KeyCodeMap turns it into the text that is
        /// shown and stored.
        /// </summary>
        public void keyInputCheck(TextBox inputWidget, int keyCode) {
            // 屏蔽界面非输入键值
            if (KeyCodeMap.isShieldKeyCode(keyCode)) {
                // A shielded code leaves the binding unchanged: the previous key is written back
                // through setText, or with an empty oldText the box is left empty and nothing is
                // registered.
                setText(oldText, inputWidget);        // 输入框设置初值
                return;
            }
            if (oldText != null && oldText != string.Empty) {   // 去述未设置情况
                // The box's old key is unregistered first so that it does not count against this
                // box in the conflict test below.
                m_setDlg.removeInputText(oldText, inputWidget);      // 先清除之前设置的快捷键
                int oldCode = KeyCodeMap.getKeyCode(oldText);       // 获取快捷键内码
                IList listTb = m_setDlg.InputTextMap[oldCode] as IList;
                // If exactly one box is left under the old code it no longer conflicts, so it goes
                // back to white; e.g. boxes A and B both hold G, B moves to H, and A turns white.
                if (listTb != null && listTb.Count == 1) {     // 清除的快捷键不存在冲突情况   恢复颜色
                    (listTb[0] as TextBox).Foreground = new SolidColorBrush(Colors.White);
                }
            }
            string keyStr = KeyCodeMap.getKey(keyCode);
            // isExistText is tested before setText registers this box under keyStr.
            if (m_setDlg.isExistText(keyStr) == false) {          // 为冲突的快捷键，直接设置
                inputWidget.Foreground = new SolidColorBrush(Colors.White);
                setText(keyStr, inputWidget);
            } else {                                          //  已存在的冲突快捷键  
                // setText runs first here, so this box is registered before the list for keyCode
                // is read and every box in that list is painted red.
                setText(keyStr, inputWidget);

                // 当前快捷键快捷键颜色设置
                IList listTb = m_setDlg.InputTextMap[keyCode] as IList;
                if (listTb != null && listTb.Count > 0) {     // 同一个tab键，按下表示已经清除了快捷键，则存在两个及两个以上为快捷键冲突
                    foreach (TextBox tb in listTb) {
                        tb.Foreground = new SolidColorBrush(Colors.Red);
                    }
                }
                // 消息提示
                m_setDlg.warnTip(GameHotkeyConstant.WARN_HOTKEY_CONFLICT);
            }
        }
        #endregion

        #region 设置控件背景图片
        void ResetWidgetBackGroundImage(TextBox tb) {
            // Only the four widget types listed here get their background reset; a box under any
            // other parent is left as it is.
            if (tb.Parent is GameHotKeyForDefault) {
                GameHotKeyForDefault elem = tb.Parent as GameHotKeyForDefault;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
            } else if (tb.Parent is GameHotKeyForTarget) {
                GameHotKeyForTarget elem = tb.Parent as GameHotKeyForTarget;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
            } else if (tb.Parent is GameHotKeyForMacro) {
                GameHotKeyForMacro elem = tb.Parent as GameHotKeyForMacro;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
            } else if (tb.Parent is GameHotKeyForContinuousClick) {
                GameHotKeyForContinuousClick elem = tb.Parent as GameHotKeyForContinuousClick;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
            }
        }

        // 键盘按键设置图标
        public void pressToSetBackImage(TextBox tb, MouseButtonEventArgs e) {
            // Each widget type gets the same treatment: the plain background first, then, if
            // middle or right is held, that button's image, an emptied box and the matching custom
            // mouse code; middle is tested first, so it wins when both are held.
            if (tb.Parent is GameHotKeyForDefault) {
                GameHotKeyForDefault elem = tb.Parent as GameHotKeyForDefault;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
                if (e.MiddleButton == MouseButtonState.Pressed) {   // 鼠标中间按下
                    elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_middle_mouse_button_bg);
                    // The box is emptied before keyInputCheck, and setText will not write the
                    // mouse label back, so only the image shows which button is assigned.
                    elem.c_InputBox.Text = "";
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE);
                } else if (e.RightButton == MouseButtonState.Pressed) {             // 鼠标右键按下
                    elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_right_mouse_button_bg);
                    elem.c_InputBox.Text = "";
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT);
                }
                // Runs for every press routed here; it acts only when ChangedButton is one of the
                // extra buttons.
                MouseSlideButtonSet(elem.c_InputBox, e);
            } else if (tb.Parent is GameHotKeyForTarget) {
                GameHotKeyForTarget elem = tb.Parent as GameHotKeyForTarget;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
                if (e.MiddleButton == MouseButtonState.Pressed) {   // 鼠标中间按下
                    elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_middle_mouse_button_bg);
                    elem.c_InputBox.Text = "";
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE);
                } else if (e.RightButton == MouseButtonState.Pressed) {             // 鼠标右键按下
                    elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_right_mouse_button_bg);
                    elem.c_InputBox.Text = "";
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT);
                }
                MouseSlideButtonSet(elem.c_InputBox, e);
            } else if (tb.Parent is GameHotKeyForContinuousClick) {
                GameHotKeyForContinuousClick elem = tb.Parent as GameHotKeyForContinuousClick;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
                if (e.MiddleButton == MouseButtonState.Pressed) {   // 鼠标中间按下
                    elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_middle_mouse_button_bg);
                    elem.c_InputBox.Text = "";
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE);
                } else if (e.RightButton == MouseButtonState.Pressed) {             // 鼠标右键按下
                    elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_right_mouse_button_bg);
                    elem.c_InputBox.Text = "";
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT);
                }
                MouseSlideButtonSet(elem.c_InputBox, e);
            } else if (tb.Parent is GameHotKeyForMacro) {
                GameHotKeyForMacro elem = tb.Parent as GameHotKeyForMacro;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
                if (e.MiddleButton == MouseButtonState.Pressed) {   // 鼠标中间按下
                    elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_middle_mouse_button_bg);
                    elem.c_InputBox.Text = "";
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE);
                } else if (e.RightButton == MouseButtonState.Pressed) {             // 鼠标右键按下
                    elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_right_mouse_button_bg);
                    elem.c_InputBox.Text = "";
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT);
                }
                MouseSlideButtonSet(elem.c_InputBox, e);
            }
        }

        /// <summary>
        /// 支持扩展鼠标4 J5 J6 J7
        /// </summary>
        /// <param name="widgetTextBox"></param>
        /// <param name="e"></param>
        private void MouseSlideButtonSet(TextBox widgetTextBox,MouseButtonEventArgs e) {
            // Extra mouse buttons are recorded only when checkIsVip passes for the dialog;
            // otherwise the press leaves the binding unchanged.
            if (AppCenterConstant.checkIsVip(m_setDlg) == false) {
                return;
            }
            // J4支持2
            if (e.ChangedButton == MouseButton.XButton1) {
                // XButton1 and XButton2 are the only extra buttons WPF's MouseButton names, so the
                // later branches match higher buttons by comparing the integer value of
                // ChangedButton with the XButton3 to XButton12 constants.
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_4);
            } 
            // J5支持2
            else if (e.ChangedButton == MouseButton.XButton2) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_5);
            }
            // J6支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton3) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_6);
            } 
            // J7支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton4) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_7);
            }
            // J8支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton5) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_8);
            }
            // J9支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton6) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_9);
            }
            // J10支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton7) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_10);
            }
            // J11支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton8) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_11);
            }
            // J12支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton9) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_12);
            }
            // J13支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton10) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_13);
            }
            // J14支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton11) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_14);
            }
            // J15支持1
            else if ((int)e.ChangedButton == GameHotkeyConstant.XButton12) {
                widgetTextBox.Text = "";
                keyInputCheck(widgetTextBox, GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_15);
            }
        }

        /// <summary>
        /// 支持顺滑滚轮
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="e"></param>
        public void wheelToSetBackImage(TextBox tb, MouseWheelEventArgs e) {
            // Wheel recording is also gated by checkIsVip; a failed check leaves the widget image
            // and text untouched.
            if (AppCenterConstant.checkIsVip(m_setDlg)==false) {
                return;
            }
            if (tb.Parent is GameHotKeyForDefault) {
                GameHotKeyForDefault elem = tb.Parent as GameHotKeyForDefault;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
                // The box is emptied before the direction test, so a Delta of 0 leaves it empty
                // without recording any key.
                elem.c_InputBox.Text = "";
                // Delta is positive when the wheel turns away from the user and negative when it
                // turns toward them; a notch is usually 120, but smooth wheels send smaller
                // values, and any non-zero amount records the matching wheel code.
                if (e.Delta > 0) {  // 鼠标轮子向前滚
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_UP);
                } else if (e.Delta < 0) {   // 鼠标轮向后滚动
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_DOWN);
                }
            } else if (tb.Parent is GameHotKeyForTarget) {
                GameHotKeyForTarget elem = tb.Parent as GameHotKeyForTarget;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
                elem.c_InputBox.Text = "";
                if (e.Delta > 0) {  // 鼠标轮子向前滚
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_UP);
                } else if (e.Delta < 0) {   // 鼠标轮向后滚动
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_DOWN);
                }
            } else if (tb.Parent is GameHotKeyForMacro) {
                GameHotKeyForMacro elem = tb.Parent as GameHotKeyForMacro;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
                elem.c_InputBox.Text = "";
                if (e.Delta > 0) {  // 鼠标轮子向前滚
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_UP);
                } else if (e.Delta < 0) {   // 鼠标轮向后滚动
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_DOWN);
                }
            } else if (tb.Parent is GameHotKeyForContinuousClick) {
                GameHotKeyForContinuousClick elem = tb.Parent as GameHotKeyForContinuousClick;
                elem.c_ImageName.Source = Form_Control.BitmapToBitmapImage(Properties.Resources.icon_one_key_bg);
                elem.c_InputBox.Text = "";
                if (e.Delta > 0) {  // 鼠标轮子向前滚
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_UP);
                } else if (e.Delta < 0) {   // 鼠标轮向后滚动
                    keyInputCheck(elem.c_InputBox, GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_DOWN);
                }
            }
        }
        #endregion
    }
}
