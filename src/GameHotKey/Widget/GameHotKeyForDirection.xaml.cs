/*
 * Lays out a direction-key widget on the hot-key setup canvas: four key boxes (top, bottom, left,
 * right), a switch between traditional and rock mode, and a rock-mode speed box with plus and
 * minus buttons. GameHotKeyWidgetControl handles dragging and stacking order, and turns middle or
 * right clicks into mouse-button bindings. Key text passes through the shared GameHotKeyDragDlg to
 * find conflicts. The speed is held both in m_speedValue and in the c_SpeedSlide text; updateText,
 * the key-up handler and setSpeed keep the two in step. Nearly every user edit ends in
 * m_setDlg.setStateChanged() so the dialog knows there are unsaved changes.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using Point = System.Windows.Point;
using EvlaZo.Common;
using EvlaZo.GameHotKey.DragControl;
using EvlaZo.Properties;

namespace EvlaZo.GameHotKey.Widget
{
    /// <summary>
    /// GameHotKeyForDirection.xaml 的交互逻辑
    /// </summary>

    public partial class GameHotKeyForDirection : GameHotKeyGridWidget
    {
        /// <summary>
        /// White one-pixel outline that is shown only while the pointer is over the widget.
        /// </summary>
        private Border m_br;
        /// <summary>
        /// One input control per direction box; each is created only when a parent dialog is given.
        /// </summary>
        private WidgetControl.GameHotKeyInputControl m_inputCtlTop, m_inputCtlBottom, m_inputCtlLeft, m_inputCtlRight;
        private GameHotKeyDragDlg m_setDlg;
        private GameHotKeyWidgetControl m_widgetCtl;


        /// <summary>
        /// Last accepted speed value; the plus and minus buttons step from this value, not from the
        /// box text.
        /// </summary>
        private int m_speedValue = GameHotkeyConstant.DIRECTION_ROCK_MODE_DEFAULT;

        public GameHotKeyForDirection(GameHotKeyDragDlg parent)
        {
            InitializeComponent();

            // The border starts hidden and takes the widget's size at construction; MouseEnter
            // resizes it again before showing it.
            m_br = new Border()
            {
                Width = this.Width,
                Height = this.Height,
                BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.White),
                BorderThickness = new System.Windows.Thickness(1),
                Visibility = System.Windows.Visibility.Hidden
            };

            this.Children.Add(m_br);

            // Without a parent dialog, no drag handling and no input controls are attached, so
            // only the visual parts work.
            if (parent != null)
            {
                m_setDlg = parent;

                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);

                m_inputCtlTop = new WidgetControl.GameHotKeyInputControl(this, parent, c_InputTop);
                m_inputCtlBottom = new WidgetControl.GameHotKeyInputControl(this, parent, c_InputBottom);
                m_inputCtlLeft = new WidgetControl.GameHotKeyInputControl(this, parent, c_InputLeft);
                m_inputCtlRight = new WidgetControl.GameHotKeyInputControl(this, parent, c_InputRight);
            }

            this.initCNOrEN();
        }
        public void initCNOrEN()
        {
            // Content holds the traditional-mode label and Tag holds the rock-mode label, so the
            // template can show either one.
            this.c_SwitchButton.Content = PropertiesValue.getMessage("tg.game.widget.direction.traditional.mode.text");
            this.c_SwitchButton.Tag = PropertiesValue.getMessage("tg.game.widget.direction.rock.mode.text");

            this.c_ShiftBind.Content = PropertiesValue.getMessage("tg.game.widget.direction.rock.mode.bind.shift"); ;

            this.c_GridToolTip.Text = PropertiesValue.getMessage("tg.game.hot.key.set.tooltip.set.key");
            this.c_ShiftBindToolTip.Text = PropertiesValue.getMessage("tg.game.hot.key.set.tooltip.check.shift.run"); ;
        }


        /// <summary>
        /// 重新加载按钮状态
        /// </summary>
        /// <param name="isShow"></param>
        public void reLoadSwitchBtnVisableState(bool isShow)
        {
            // Hidden keeps the layout space reserved, so the key boxes do not shift when rock mode
            // is toggled. This matches c_SwitchButton_Click but does not mark the dialog as
            // changed, so it suits restoring a saved state.
            if (isShow)
            {
                c_RockModeSpeedGrid.Visibility = System.Windows.Visibility.Visible;
                c_ShiftBind.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                c_RockModeSpeedGrid.Visibility = System.Windows.Visibility.Hidden;
                c_ShiftBind.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void gameHotKeyForDefault_MouseEnter(object sender, MouseEventArgs e)
        {
            // The size is read again on every hover, so the outline still fits if the widget was
            // resized after construction.
            m_br.Width = this.Width;
            m_br.Height = this.Height;

            Canvas.SetLeft(m_br, 0);
            Canvas.SetTop(m_br, 0);

            m_br.Visibility = System.Windows.Visibility.Visible;
            c_closeBtn.Visibility = System.Windows.Visibility.Visible;
        }

        private void gameHotKeyForDefault_MouseLeave(object sender, MouseEventArgs e)
        {
            m_br.Visibility = System.Windows.Visibility.Hidden;
            c_closeBtn.Visibility = System.Windows.Visibility.Hidden;
        }

        private void c_closeBtn_Click(object sender, RoutedEventArgs e)
        {
            // The dialog owns the widget list, so removal goes through it and not through
            // this.Children.
            m_setDlg.removeWidget(this);
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            var focusedElement = sender as FrameworkElement;
            var layer = AdornerLayer.GetAdornerLayer(focusedElement);
            // The adorner is attached once the element is loaded, because an adorner layer can
            // only be found for an element that is in the visual tree.
            layer.Add(new CanvasArrangementAdorner(focusedElement, ArrangementDirection.All));
        }

        private void c_SwitchButton_Click(object sender, RoutedEventArgs e)
        {
            //true    使用摇杆模式
            //false  使用传统模式

            if (this.c_SwitchButton.IsChecked == true)
            {
                // When checked, rock mode shows the speed controls and the shift binding. Either
                // branch marks the dialog as changed.
                c_RockModeSpeedGrid.Visibility = System.Windows.Visibility.Visible;
                c_ShiftBind.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                c_RockModeSpeedGrid.Visibility = System.Windows.Visibility.Hidden;
                c_ShiftBind.Visibility = System.Windows.Visibility.Hidden;
            }

            m_setDlg.setStateChanged();
        }

        private void c_ShiftBind_Click(object sender, RoutedEventArgs e)
        {
            m_setDlg.setStateChanged();
        }

        public void setTopText(string text)
        {
            // Conflicts are checked against the dialog before the text goes to the input control.
            checkKeyConflict(c_InputTop, text);
            m_inputCtlTop.setText(text, c_InputTop);
        }

        public void setBottomText(string text)
        {
            checkKeyConflict(c_InputBottom, text);
            m_inputCtlBottom.setText(text, c_InputBottom);
        }

        public void setLeftText(string text)
        {
            checkKeyConflict(c_InputLeft, text);
            m_inputCtlLeft.setText(text, c_InputLeft);
        }
        public void setRightText(string text)
        {
            checkKeyConflict(c_InputRight, text);
            m_inputCtlRight.setText(text, c_InputRight);
        }

        /// <summary>
        /// The getters return each input control's ShowText, not the raw TextBox text.
        /// </summary>
        public string getTopText()
        {
            return m_inputCtlTop.ShowText;
        }
        public string getBottomText()
        {

            return m_inputCtlBottom.ShowText;
        }
        public string getLeftText()
        {

            return m_inputCtlLeft.ShowText;
        }
        public string getRightText()
        {
            return m_inputCtlRight.ShowText;
        }
        private void checkKeyConflict(TextBox textBox, string text)
        {
            // If the key is already used, this box turns red along with every box the dialog lists
            // under the same key code. No branch here sets the color back.
            if (m_setDlg.isExistText(text))
            {
                textBox.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);

                int exentdedKey = KeyCodeMap.getKeyCode(text);
                // InputTextMap is indexed by the extended key code that KeyCodeMap returns for the
                // key text.
                List<TextBox> list = m_setDlg.InputTextMap[exentdedKey] as List<TextBox>;

                if (list != null && list.Count > 0)
                {
                    foreach (TextBox tb in list)
                    {
                        tb.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    }
                }
            }
        }


        /// <summary>
        /// 不允许输入非数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TB_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                Regex regex = new Regex("[^0-9]+");//不允许输入非数字

                // Setting Handled drops any input that contains a non-digit, such as "a" or "-".
                e.Handled = regex.IsMatch(e.Text);

                if (e.Handled)
                    return;


                TextBox textBox = sender as TextBox;
                int length = textBox.Text.Length;
                // When the box already holds two or more characters, everything is selected so the
                // typed digit replaces it. For example, "12" followed by "3" becomes "3", which
                // keeps the text to at most two digits.
                if (2 <= length)
                    textBox.SelectAll();
            }
        }

        /// <summary>
        /// 限制用户输入几种内容，禁用复制粘贴，最大支持两位数值，最小支持1位数值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TB_Preview_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //禁止快捷键以及退格、空格、回车键、中括号键
            if (((e.KeyStates == Keyboard.GetKeyStates(Key.LeftCtrl)
               || e.KeyStates == Keyboard.GetKeyStates(Key.RightCtrl))
               && e.KeyStates == Keyboard.GetKeyStates(Key.V)) || //禁用 Ctrl+V  
               e.KeyStates == Keyboard.GetKeyStates(Key.Back) ||//退格
               e.KeyStates == Keyboard.GetKeyStates(Key.Space) ||//空格
               e.KeyStates == Keyboard.GetKeyStates(Key.Delete) ||//Del
               e.KeyStates == Keyboard.GetKeyStates(Key.Oem4) ||//左中括号键
               e.KeyStates == Keyboard.GetKeyStates(Key.Oem6)||//右中括号键
               e.KeyStates == Keyboard.GetKeyStates(Key.Return))//屏蔽回车
                e.Handled = true;
            else
                this.m_setDlg.setStateChanged();
        }

        /// <summary>
        /// Runs after the key has changed the text. It clamps the value, stores it in m_speedValue
        /// and refreshes the button states.
        /// </summary>
        private void TB_Preview_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {


            if (sender is TextBox)
            {
                TextBox textBox = sender as TextBox;

                // Typed speed is kept within 1 to 30. Non-numeric text (a paste) becomes the
                // minimum. For example, "45" becomes "30" and "0" becomes "1".
                int max = 30;
                int min = 1;

                int value;
                // The value becomes min when parsing fails. Non-blank text is rewritten to "1";
                // blank text is left empty so the user can keep typing.
                if (!int.TryParse(textBox.Text, out value))
                {
                    value = min;
                    if (textBox.Text.Trim() != string.Empty)
                        textBox.Text = value + "";
                }
                if (value <= max && value >= min)
                {
                    e.Handled = false;
                }
                else
                {
                    if (value > max)
                        value = max;
                    else if (value < min)
                        value = min;

                    // Writing the clamped text back happens only when the value was out of range.
                    // For example, "99" is replaced with "30".
                    textBox.Text = value + "";
                    e.Handled = true;
                }

                string text = textBox.Text.Trim();

                if (text == string.Empty)
                {
                    // An empty box still stores the minimum constant in m_speedValue, even though
                    // the box shows nothing.
                    text = GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL_MIN + ""; ;
                }

                m_speedValue = int.Parse(text);

                if (this.m_setDlg != null)
                {
                    this.m_setDlg.setStateChanged();
                }

                // The order matters: the max check runs last, so its IsEnabled value for
                // c_SpeedSlide is the one that stays.
                this.checkMinStateToIcon();
                this.checkMaxStateToIcon();
            }
        }

        /// <summary>
        /// 设置移速
        /// </summary>
        /// <param name="value"></param>
        public void setSpeed(int value)
        {
            //判断取值
            if (value > GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL_MAX)
            {
                // The value is clamped to the min/max constants before display. For example, a
                // value above the maximum is stored as the maximum, and the plus button then turns
                // off.
                value = GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL_MAX;
            }
            else if (value < GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL_MIN)
            {
                value = GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL_MIN;
            }

            this.updateText(value);
        }

        /// <summary>
        /// 获取移速
        /// </summary>
        /// <returns></returns>
        public int getSpeed()
        {
            // Reads the box text, not m_speedValue, and falls back to the default constant when
            // the box is empty.
            int data = GameHotkeyConstant.DIRECTION_ROCK_MODE_DEFAULT;
            if (this.c_SpeedSlide.Text != string.Empty)
            {
                data = int.Parse(this.c_SpeedSlide.Text);
            }

            return data;
        }

        /// <summary>
        /// 初始化速度
        /// </summary>
        public void initSpeed()
        {
            // The guard skips the update when the named speed box has not been created.
            if (c_SpeedSlide != null)
            {
                this.updateText(GameHotkeyConstant.DIRECTION_ROCK_MODE_DEFAULT);
            }
        }

        public void updateText(object value)
        {
            // The value is formatted with string concatenation and then parsed, so the argument
            // must format as a whole number. For example, 5 gives "5" and sets m_speedValue to 5.
            m_speedValue = int.Parse(value + "");
            this.c_SpeedSlide.Text = value + "";

            this.checkMinStateToIcon();
            this.checkMaxStateToIcon();
        }
        /// <summary>
        /// 最小值时，减号图标状态改为不可用
        /// </summary>
        private void checkMinStateToIcon()
        {
            // At the minimum, the minus button and the speed box are disabled.
            if (GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL_MIN == m_speedValue)
            {
                this.c_SpeedSlide.IsEnabled = false;
                this.c_MinuBtn.IsEnabled = false;
            }
            else
            {
                this.c_SpeedSlide.IsEnabled = true;
                this.c_MinuBtn.IsEnabled = true;
            }
        }

        /// <summary>
        /// 最大值，加号图标状态改为不可用
        /// </summary>
        private void checkMaxStateToIcon()
        {
            // At the maximum, the plus button and the speed box are disabled. This runs after
            // checkMinStateToIcon, so its setting for c_SpeedSlide wins.
            if (GameHotkeyConstant.DIRECTION_ROCK_MODE_VAL_MAX == m_speedValue)
            {
                this.c_SpeedSlide.IsEnabled = false;
                this.c_PlusBtn.IsEnabled = false;
            }
            else
            {
                this.c_SpeedSlide.IsEnabled = true;
                this.c_PlusBtn.IsEnabled = true;
            }
        }

        private void c_PlusBtn_Click(object sender, RoutedEventArgs e)
        {
            // Steps the stored speed (KeyUp keeps one for an empty box too); setSpeed clamps the
            // result, so pressing plus at the maximum keeps the current value.
            this.setSpeed(this.m_speedValue + 1);
            this.m_setDlg.setStateChanged();
        }

        private void c_MinuBtn_Click(object sender, RoutedEventArgs e)
        {
            // Steps down from the stored speed; setSpeed stops at the minimum, as the plus button
            // stops at the maximum.
            this.setSpeed(this.m_speedValue - 1);
            this.m_setDlg.setStateChanged();
        }

        public void HotKeySaveStateChanged(bool isChanged)
        {
            // Passes a save-state flag from child controls on to the dialog.
            if (isChanged)
                m_setDlg.setStateChanged();
            else
                m_setDlg.setStateNoChanged();
        }
    }

    /// <summary>
    /// 拖动控件类
    /// </summary>
    class GameHotKeyWidgetControl
    {
        /// <summary>
        /// Pointer position in HotKeySetPanel coordinates. It is updated on every accepted move, so
        /// each MouseMove applies only the distance since the previous one.
        /// </summary>
        private System.Windows.Point clickPosition;
        private GameHotKeyDragDlg m_setDlg;
        private Point checkPosition;
        /// <summary>
        /// The widget whose Focusable flag is switched on hover.
        /// </summary>
        private UIElement m_control;

        public GameHotKeyWidgetControl(UIElement control, GameHotKeyDragDlg parent)
        {
            this.m_control = control;     // 拖动该控件进行移动
            // Handlers are attached to the same control that is stored, so the sender in each
            // handler is that widget.
            this.RegisterControl(control, parent);
        }

        /// <summary> 
        /// 功能 : 注入拖拽业务处理类
        /// 参数 : control    拖拽的控件对象
        /// 参数 : parent     热键设置窗口
        /// </summary> 
        public void RegisterControl(UIElement control, GameHotKeyDragDlg parent)
        {
            if (control != null)
            {
                this.m_setDlg = parent;

                // 添加事件
                control.MouseDown += Canvas_MouseDown;
                // All seven handlers are attached here and removed in UnRegisterControl; the two
                // lists must stay matched or detached widgets keep reacting.
                control.MouseMove += Canvas_MouseMove;
                control.MouseUp += Canvas_MouseUp;
                control.LostFocus += Canvas_LostFocus;
                control.GotFocus += Canvas_GotFocus;

                control.MouseEnter += Canvas_MouseEnter;
                control.MouseLeave += Canvas_MouseLeave;
            }
        }

        /// <summary> 
        /// 功能 : 取消注入拖拽业务处理类
        /// 参数 : control    拖拽的控件对象
        /// </summary> 
        public void UnRegisterControl(UIElement control)
        {
            if (control != null)
            {
                // 移除事件
                control.MouseDown -= Canvas_MouseDown;
                control.MouseMove -= Canvas_MouseMove;
                control.MouseUp -= Canvas_MouseUp;
                control.LostFocus -= Canvas_LostFocus;
                control.GotFocus -= Canvas_GotFocus;
                control.MouseEnter -= Canvas_MouseEnter;
                control.MouseLeave -= Canvas_MouseLeave;
            }
        }


        /// <summary>
        /// isPress is set only by a left-button press on this widget, so move events without that
        /// press are ignored. isDragging records whether any move happened, so a plain click does
        /// not mark the dialog as changed.
        /// </summary>
        private bool isDragging = false;
        private bool isPress = false;
        private void Canvas_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Pressing raises the widget above every sibling before the drag starts.
                this.check_ZIndex(sender, this.m_setDlg.HotKeySetPanel, true);
                e.Handled = true;
                isPress = true;
                var p = sender as UIElement;
                this.clickPosition = e.GetPosition(this.m_setDlg.HotKeySetPanel);
                this.checkPosition = e.GetPosition(p);
                // Capturing the mouse keeps MouseMove and MouseUp coming to this widget even when
                // the pointer moves past its edges.
                p.CaptureMouse();
            }
            else if (e.MiddleButton == MouseButtonState.Pressed ||
                e.RightButton == MouseButtonState.Pressed)
            {
                // A middle or right press is taken as a binding of that mouse button, not as a
                // drag.
                this.pressToSetBackImage(sender, e);
                this.m_setDlg.setStateChanged();
            }
        }

        private void Canvas_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
                var p = sender as UIElement;
                var element = sender as FrameworkElement;
                if (isPress && element != null && p != null)
                {
                    //当前鼠标在父容器中的位置
                    Point currentPoint = e.GetPosition(this.m_setDlg.HotKeySetPanel);
                    //获取当前控件位置
                    double left = Canvas.GetLeft(p);
                    double top = Canvas.GetTop(p);
                    //控件的宽高
                    double currentWidth = element.ActualWidth;
                    double currenHeight = element.ActualHeight;
                    //控件移动后在父容器中的位置
                    var backLeft = left + currentPoint.X - this.clickPosition.X;
                    var backTop = top + currentPoint.Y - this.clickPosition.Y;
                    //获取父容器的宽高
                    var parentWidth = this.m_setDlg.HotKeySetPanel.Width;
                    var parentHeight = this.m_setDlg.HotKeySetPanel.Height;
                    //极端值修正
                    //左边的极端值
                    if (left < 0)
                    {
                        backLeft = 0;
                    }
                    //右边的极端值
                    else if (left + currentWidth > parentWidth)
                    {
                        // Puts the widget flush with the right edge. For example, a panel width of
                        // 800 and a widget width of 120 give 680; the (int) cast drops any
                        // fraction.
                        backLeft = (int)(parentWidth - currentWidth);
                    }
                    //顶部的极端值
                    if (top < 0)
                    {
                        backTop = 0;
                    }
                    //底部的极端值
                    else if (top + currenHeight > parentHeight)
                    {
                        backTop = (int)(parentHeight - currenHeight);
                    }

                    //如果当前鼠标处于父容器中,按住鼠标并移动时 对控件进行偏移
                    if (currentPoint.X >= 0 && currentPoint.X <= parentWidth)
                    {
                        //拖动后重新定义改变后的鼠标坐标
                        this.clickPosition.X = currentPoint.X;
                        Canvas.SetLeft(p, backLeft);
                    }
                    if (currentPoint.Y >= 0 && currentPoint.Y <= parentHeight)
                    {
                        this.clickPosition.Y = currentPoint.Y;
                        Canvas.SetTop(p, backTop);
                    }

                    isDragging = true;
                }
            }
        }

        private void Canvas_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
            {
                e.Handled = true;
                isPress = false;
                var p = sender as UIElement;
                // Releasing capture lets other elements receive mouse input again.
                p.ReleaseMouseCapture();
                // The dialog is marked as changed only if the widget actually moved during this
                // press.
                if (isDragging)
                {
                    this.m_setDlg.setStateChanged();
                    isDragging = false;
                }
            }
        }

        private void Canvas_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Canvas_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus puts the widget's ZIndex back to 0, so the bring-to-front from
            // MouseDown lasts only while the widget has focus.
            this.check_ZIndex(sender, this.m_setDlg.HotKeySetPanel, false);
        }

        private void Canvas_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The widget can take focus only while the pointer is over it; leaving turns Focusable
            // off again.
            this.m_control.Focusable = true;
        }

        private void Canvas_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.m_control.Focusable = false;
        }

        public void pressToSetBackImage(object sender, MouseButtonEventArgs e)
        {
            // Each of the four widget types that has an image and an input box gets the same
            // treatment. The middle or right button picture is shown, the typed text is cleared,
            // and the mouse button's key code is passed to checkInputText for the conflict check.
            // A sender of any other type is left unchanged.
            if (sender is GameHotKeyForDefault)
            {
                var item = sender as GameHotKeyForDefault;

                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    // The bitmap resource is converted to a BitmapImage so it can be used as the
                    // Image source.
                    item.c_ImageName.Source = Form_Control.BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_middle_mouse_button_bg);

                    item.c_InputBox.Text = "";

                    int key = KeyCodeMap.getKeyCode(GameHotkeyConstant.MOUSE_MIDDLE_LABEL);
                    item.checkInputText(item.c_InputBox, key);
                }
                else if (e.RightButton == MouseButtonState.Pressed)
                {
                    item.c_ImageName.Source = Form_Control.BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_right_mouse_button_bg);
                    item.c_InputBox.Text = "";

                    int key = KeyCodeMap.getKeyCode(GameHotkeyConstant.MOUSE_RIGHT_LABEL);
                    item.checkInputText(item.c_InputBox, key);
                }
            }
            else if (sender is GameHotKeyForTarget)
            {
            
                var item = sender as GameHotKeyForTarget;

                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    item.c_ImageName.Source = Form_Control.BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_middle_mouse_button_bg);
                    item.c_InputBox.Text = "";

                    int key = KeyCodeMap.getKeyCode(GameHotkeyConstant.MOUSE_MIDDLE_LABEL);
                    item.checkInputText(item.c_InputBox, key);
                }
                else if (e.RightButton == MouseButtonState.Pressed)
                {
                    item.c_ImageName.Source = Form_Control.BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_right_mouse_button_bg);
                    item.c_InputBox.Text = "";

                    int key = KeyCodeMap.getKeyCode(GameHotkeyConstant.MOUSE_RIGHT_LABEL);
                    item.checkInputText(item.c_InputBox, key);
                }
            }
            else if (sender is GameHotKeyForContinuousClick)
            {
                var item = sender as GameHotKeyForContinuousClick;

                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    item.c_ImageName.Source = Form_Control.BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_middle_mouse_button_bg);
                    item.c_InputBox.Text = "";

                    int key = KeyCodeMap.getKeyCode(GameHotkeyConstant.MOUSE_MIDDLE_LABEL);
                    item.checkInputText(item.c_InputBox, key);
                }
                else if (e.RightButton == MouseButtonState.Pressed)
                {
                    item.c_ImageName.Source = Form_Control.BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_right_mouse_button_bg);
                    item.c_InputBox.Text = "";

                    int key = KeyCodeMap.getKeyCode(GameHotkeyConstant.MOUSE_RIGHT_LABEL);
                    item.checkInputText(item.c_InputBox, key);
                }
            }
            else if (sender is GameHotKeyForMacro)
            {
                var item = sender as GameHotKeyForMacro;

                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    item.c_ImageName.Source = Form_Control.BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_middle_mouse_button_bg);
                    item.c_InputBox.Text = "";

                    int key = KeyCodeMap.getKeyCode(GameHotkeyConstant.MOUSE_MIDDLE_LABEL);
                    item.checkInputText(item.c_InputBox, key);
                }
                else if (e.RightButton == MouseButtonState.Pressed)
                {
                    item.c_ImageName.Source = Form_Control.BitmapToBitmapImage(EvlaZo.Properties.Resources.icon_right_mouse_button_bg);
                    item.c_InputBox.Text = "";

                    int key = KeyCodeMap.getKeyCode(GameHotkeyConstant.MOUSE_RIGHT_LABEL);
                    item.checkInputText(item.c_InputBox, key);
                }
            }
        }

        //检测是否提到最前面或者回到本来的位置
        private void check_ZIndex(object sender, Canvas canvas, bool isTopOrBottom)
        {
            UIElement element = sender as UIElement;
            if (canvas != null)
            {
                if (isTopOrBottom)
                {
                    // Every other child counts, whatever its type as a UIElement. For example,
                    // siblings with ZIndex 0, 2 and 5 put the pressed widget at 6.
                    var r = (canvas.Children.OfType<UIElement>().Where(x => x != sender));
                    // With no siblings, the ZIndex is not changed.
                    if (r.Count() > 0)
                    {
                        var maxZindex = r.Select(x => Panel.GetZIndex(x)).Max();
                        Panel.SetZIndex(element, maxZindex + 1);
                    }
                }
                else
                {
                    // Resetting to 0 places the widget back with the default stacking order, not
                    // at its ZIndex before the press.
                    Panel.SetZIndex(element, 0);
                }
            }
        }
    }


}
