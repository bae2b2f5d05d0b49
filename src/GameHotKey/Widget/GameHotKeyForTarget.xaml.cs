using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Widget.WidgetControl;
using System.Runtime.CompilerServices;

namespace EvlaZo.GameHotKey.Widget
{
    public partial class GameHotKeyForTarget : GameHotKeyGridWidget
    {
        private Border m_br;
        private Rect m_widgetRect;
        private GameHotKeyInputControl m_inputCtl;

        private GameHotKeyDragDlg m_setDlg;
        private GameHotKeyWidgetControl m_widgetCtl;

        /// <summary>
        /// These start at the default intervals until updateText or KeyUp set them.
        /// </summary>
        private int m_currentValueX = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X;
        private int m_currentValueY = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y;

        private bool isBackModeChecked = false;

        public GameHotKeyForTarget(GameHotKeyDragDlg parent)
        {
            InitializeComponent();
            // The input method is off for the trigger-key box so that keys arrive as plain key
            // events.
            InputMethod.SetIsInputMethodEnabled(c_InputBox, false);

            // The hover border is added last, so it draws above the other children. It stays
            // hidden until the mouse enters.
            m_br = new Border();
            m_br.Width = this.Width;
            m_br.Height = this.Height;
            m_br.BorderBrush = new SolidColorBrush(Colors.White);
            m_br.BorderThickness = new Thickness(1);
            m_br.Visibility = Visibility.Hidden;
            this.Children.Add(m_br);

            // With a null parent, no input or widget control is created. setInputText,
            // getInputText and checkInputText then have no m_inputCtl to use.
            if (parent != null)
            {
                m_setDlg = parent;

                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);
                m_inputCtl = new GameHotKeyInputControl(this, parent, c_InputBox);
            }
        }

        private void gameHotKeyForDefault_MouseEnter(object sender, MouseEventArgs e)
        {
            // The widget size is read again on each hover because Width and Height may have
            // changed since construction.
            m_br.Width = this.Width;
            m_br.Height = this.Height;
            System.Windows.Controls.Canvas.SetLeft(m_br, 0);
            System.Windows.Controls.Canvas.SetTop(m_br, 0);
            m_br.Visibility = Visibility.Visible;
            c_closeBtn.Visibility = Visibility.Visible;
        }

        private void gameHotKeyForDefault_MouseLeave(object sender, MouseEventArgs e)
        {
            m_br.Visibility = Visibility.Hidden;
            c_closeBtn.Visibility = Visibility.Hidden;
        }

        private void c_closeBtn_Click(object sender, RoutedEventArgs e)
        {
            m_setDlg.removeWidget(this);
        }

        public Rect WidgetRect
        {
            get
            {
                // The position is cut to whole units, so a left of 12.7 gives X = 12. Every get
                // rebuilds all four fields from the canvas and size, so a Rect given to the setter
                // is never read back.
                m_widgetRect.X = (int)System.Windows.Controls.Canvas.GetLeft(this);
                m_widgetRect.Y = (int)System.Windows.Controls.Canvas.GetTop(this);
                m_widgetRect.Width = this.Width;
                m_widgetRect.Height = this.Height;
                return m_widgetRect;
            }
            set
            {
                m_widgetRect = value;
            }
        }

        /// <summary>
        /// Digit typing into the two-character sensitivity boxes. A character the regex matches is
        /// swallowed. Once a box already holds two characters, the text is selected so the next
        /// digit replaces it instead of being blocked by MaxLength="2".
        /// </summary>
        private void AIM_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                Regex reg = new Regex("[^0-9]+"); //只能输入数字
                e.Handled = reg.IsMatch(e.Text);

                if (e.Handled != false)
                {
                    return;
                }

                TextBox tb = sender as TextBox;
                int textlengh = tb.Text.Length;
                if (textlengh >= 2)
                {
                    tb.SelectAll();
                }
            }
        }

        private void AIM_Preview_KeyDown(object sender, KeyEventArgs e)
        {
            //ctrl+V、退格键、空格键、delete键等按键不触发状态改变
            if ((((e.KeyStates == Keyboard.GetKeyStates(Key.LeftCtrl))
                || (e.KeyStates == Keyboard.GetKeyStates(Key.RightCtrl)))
                && (e.KeyStates == Keyboard.GetKeyStates(Key.V)))
                || ((e.KeyStates == Keyboard.GetKeyStates(Key.Back))
                || (e.KeyStates == Keyboard.GetKeyStates(Key.Space))
                || (e.KeyStates == Keyboard.GetKeyStates(Key.Delete))
                || (e.KeyStates == Keyboard.GetKeyStates(Key.OemOpenBrackets))
                || (e.KeyStates == Keyboard.GetKeyStates(Key.OemCloseBrackets)))
                || (e.KeyStates == Keyboard.GetKeyStates(Key.Return))
                )
            {
                e.Handled = true;
            }
            else
            {
                m_setDlg.setStateChanged();
            }

            // This runs on every path, so the event always leaves here with Handled false. The
            // branch above only decides whether setStateChanged is called.
            e.Handled = false;
        }

        /// <summary>
        /// Runs after each key release in a sensitivity box. It forces the text into 1..30 and
        /// stores the result in m_currentValueX or m_currentValueY. It then reports a change to the
        /// editor and refreshes the button states. For example, typing "45" turns the text into
        /// "30".
        /// </summary>
        private void AIM_Preview_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox tb = sender as TextBox;

                int maxval = 30;
                int minval = 1;
                int value;
                // Unparsable text (a paste) counts as 1 and is replaced by it. An empty box is left
                // empty and reaches the empty-string branches below.
                if (!int.TryParse(tb.Text, out value))
                {
                    value = minval;
                    if (tb.Text.Trim() != string.Empty)
                    {
                        tb.Text = value.ToString();
                    }
                }

                //检查当前输入值是否超过1～30的范围
                if (value <= maxval && value >= minval)
                {
                    e.Handled = false;
                }
                else
                {
                    if (value > maxval)
                    {
                        value = maxval;
                    }
                    else if (value < minval)
                    {
                        value = minval;
                    }
                    tb.Text = value.ToString();

                    e.Handled = true;
                }

                //控制文本框显示内容范围
                string text = tb.Text.Trim();
                if (tb.Name.Equals("AIM_X"))
                {
                    // An empty box stores the minimum constant, but the box itself stays empty.
                    if (text == string.Empty)
                    {
                        text = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X_MIN + "";
                    }

                    m_currentValueX = int.Parse(text);
                    if (m_setDlg != null)
                    {
                        m_setDlg.setStateChanged();
                    }
                }
                else if (tb.Name.Equals("AIM_Y"))
                {
                    if (text == string.Empty)
                    {
                        text = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y_MIN + "";
                    }

                    m_currentValueY = int.Parse(text);
                    if (m_setDlg != null)
                    {
                        m_setDlg.setStateChanged();
                    }
                }

                // checkMaxStateToIcon runs after checkMinStateToIcon, so its setting of each text
                // box's IsEnabled is the one that stays.
                checkMinStateToIcon();
                checkMaxStateToIcon();
            }
        }

        /**
         * X灵敏度设置 辅助方法
         */
        public void setSensitivityForX(string name, int value)
        {
            // Out-of-range values are clamped to the X limits before updateText, so
            // m_currentValueX stays within MIN..MAX when set through here.
            if (value > GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X_MAX)
            {
                value = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X_MAX;
            }
            else if (value < GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X_MIN)
            {
                value = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X_MIN;
            }

            updateText(name, value);
        }

        /**
         * Y灵敏度设置 辅助方法
         */
        public void setSensitivityForY(string name, int value)
        {
            // The Y value is clamped to the Y limits in the same way.
            if (value > GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y_MAX)
            {
                value = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y_MAX;
            }
            else if (value < GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y_MIN)
            {
                value = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y_MIN;
            }

            updateText(name, value);
        }

        /**
         * X灵敏度获取 辅助方法
         */
        public int getSensitivityForX()
        {
            // An empty box returns the default interval, not the minimum that KeyUp stores for an
            // empty box.
            int value = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X;
            if (this.AIM_X.Text != string.Empty)
            {
                value = int.Parse(AIM_X.Text);
            }
            return value;
        }

        /**
         * Y灵敏度获取 辅助方法
         */
        public int getSensitivityForY()
        {
            int value = GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y;
            if (this.AIM_Y.Text != string.Empty)
            {
                value = int.Parse(AIM_Y.Text);
            }
            return value;
        }

        /**
         * X初始化灵敏度
         */
        public void initSensitivityForX()
        {
            if (this.AIM_X != null)
            {
                updateText(AIM_X.Name, GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X);
            }
        }

        /**
         * Y初始化灵敏度
         */
        public void initSensitivityForY()
        {
            if (this.AIM_Y != null)
            {
                updateText(AIM_Y.Name, GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y);
            }
        }

        /**
         * 当加减号按下的时候，触发文本刷新
         */
        public void updateText(string name, object value)
        {
            //改变AIM_X 文本
            if (name.Equals("AIM_X"))
            {
                // value + "" must give an integer string, or int.Parse throws. The stored value is
                // set before the text so that the state checks below see the new number.
                m_currentValueX = int.Parse(value + "");
                this.AIM_X.Text = value.ToString();
            }
            else if (name.Equals("AIM_Y"))
            {
                m_currentValueY = int.Parse(value + "");
                this.AIM_Y.Text = value.ToString();
            }
            //改变加减号的状态
            checkMinStateToIcon();
            checkMaxStateToIcon();
        }

        /**
         * 当刷新文本的时候，触发当前加减号状态的改变
         */
        private void checkMinStateToIcon()
        {
            //改变下限的状态
            if (GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X_MIN == m_currentValueX)
            {
                c_MinuBtn_X.IsEnabled = false;
                AIM_X.IsEnabled = false;
            }
            else
            {
                c_MinuBtn_X.IsEnabled = true;
                AIM_X.IsEnabled = true;
            }

            //改变下限的状态
            if (GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y_MIN == m_currentValueY)
            {
                c_MinuBtn_Y.IsEnabled = false;
                AIM_Y.IsEnabled = false;
            }
            else
            {
                c_MinuBtn_Y.IsEnabled = true;
                AIM_Y.IsEnabled = true;
            }
        }

        /**
         * 当刷新文本的时候，触发当前加减号状态的改变
         */
        private void checkMaxStateToIcon()
        {
            //改变上限的状态
            if (GameHotkeyConstant.MOUSE_MOVE_INTERVAL_X_MAX == m_currentValueX)
            {
                c_PlusBtn_X.IsEnabled = false;
                AIM_X.IsEnabled = false;
            }
            else
            {
                c_PlusBtn_X.IsEnabled = true;
                AIM_X.IsEnabled = true;
            }

            //改变上限的状态
            if (GameHotkeyConstant.MOUSE_MOVE_INTERVAL_Y_MAX == m_currentValueY)
            {
                c_PlusBtn_Y.IsEnabled = false;
                AIM_Y.IsEnabled = false;
            }
            else
            {
                c_PlusBtn_Y.IsEnabled = true;
                AIM_Y.IsEnabled = true;
            }
        }

        /**
         * Y加号按钮点击触发
         */
        private void c_PlusBtn_Y_Click(object sender, RoutedEventArgs e)
        {
            // This steps the stored value, which KeyUp keeps for an empty box too.
            // setSensitivityForY clamps the result, so pressing plus at the maximum keeps the
            // maximum.
            setSensitivityForY("AIM_Y", (m_currentValueY + 1));

            m_setDlg.setStateChanged();

        }

        /**
         * Y减号按钮点击触发
         */
        private void c_MinuBtn_Y_Click(object sender, RoutedEventArgs e)
        {
            setSensitivityForY("AIM_Y", (m_currentValueY - 1));

            m_setDlg.setStateChanged();

        }

        /**
         * X加号按钮点击触发
         */
        private void c_PlusBtn_X_Click(object sender, RoutedEventArgs e)
        {
            setSensitivityForX("AIM_X", (m_currentValueX + 1));

            m_setDlg.setStateChanged();

        }

        /**
         * X减号按钮点击触发
         */
        private void c_MinuBtn_X_Click(object sender, RoutedEventArgs e)
        {
            setSensitivityForX("AIM_X", (m_currentValueX - 1));

            m_setDlg.setStateChanged();

        }

        public bool BackModeIsChecked
        {
            get { return isBackModeChecked; }
            set { isBackModeChecked = value; }
        }

        private void c_BackMode_Click(object sender, RoutedEventArgs e)
        {
            // A change is reported only when the checkbox differs from the stored flag. This
            // handler never updates BackModeIsChecked, so the flag keeps the value last assigned
            // by its owner.
            if (c_BackMode.IsChecked != this.BackModeIsChecked)
            {
                m_setDlg.setStateChanged();
            }
        }

        public void setInputText(string text)
        {
            m_inputCtl.setText(text, c_InputBox);
        }

        public string getInputText()
        {
            return m_inputCtl.ShowText;
        }

        public void checkInputText(TextBox tb, int keycode)
        {
            m_inputCtl.keyInputCheck(tb, keycode);
        }
    }
}
