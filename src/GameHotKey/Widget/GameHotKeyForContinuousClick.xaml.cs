/*
 * A continuous-click hot-key widget hosted in a GameHotKeyDragDlg, holding a key input box and a
 * speed box with plus and minus buttons. Key text goes through a GameHotKeyInputControl. Speed
 * reaches m_speedValue and the speed box by typing, by the buttons, or by setSpeed and initSpeed
 * from outside. Typing is filtered to digits in PreviewTextInput and clamped in KeyUp, and the
 * buttons and setSpeed clamp to the MIN..MAX constants. Edits call the parent's setStateChanged.
 * Hovering shows a white outline and a close button, and closing removes the widget from the
 * parent.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Widget.WidgetControl;

namespace EvlaZo.GameHotKey.Widget
{
    /// <summary>
    /// GameHotKeyForContinuousClick.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyForContinuousClick : GameHotKeyGridWidget
    {
        /// <summary>
        /// Cached speed, kept in step with the box by KeyUp and updateText. It is the base for the
        /// plus and minus steps and decides which buttons are enabled.
        /// </summary>
        private int m_speedValue = GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED;

        #region Private Variables

        /// <summary>
        /// White one-pixel hover outline, added hidden and shown only while the mouse is over the
        /// widget.
        /// </summary>
        private Border m_br;
        private GameHotKeyDragDlg m_setDlg;
        private GameHotKeyWidgetControl m_widgetCtl;
        private GameHotKeyInputControl m_inputCtl;

        #endregion

        /// <summary>
        /// 连点控件
        /// </summary>
        public GameHotKeyForContinuousClick(GameHotKeyDragDlg parent)
        {
            InitializeComponent();
            
            InitText();

            // Turns off IME composition so key presses reach the input box as plain keystrokes.
            InputMethod.SetIsInputMethodEnabled(c_InputBox, false);
            m_br = new Border()
            {
                Width = Width,
                Height = Height,
                BorderBrush = new SolidColorBrush(Colors.White),
                BorderThickness = new Thickness(1),
                Visibility = Visibility.Hidden
            };
            Children.Add(m_br);

            // The input methods and the close, plus and minus handlers use these fields without
            // checks, so those paths need a non-null parent.
            if (parent != null)
            {
                m_setDlg = parent;

                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);
                m_inputCtl = new GameHotKeyInputControl(this, parent, c_InputBox);
            }
        }

        private void InitText()
        {
            c_GridToolTip.Text = PropertiesValue.getMessage("tg.game.hot.key.set.tooltip.set.key");
        }

        void gameHotKeyForDefault_MouseEnter(object sender, MouseEventArgs e)
        {
            // Re-reads the current size so the outline still fits if the widget was resized after
            // construction.
            m_br.Width = Width;
            m_br.Height = Height;
            Canvas.SetLeft(m_br, 0);
            Canvas.SetTop(m_br, 0);
            m_br.Visibility = Visibility.Visible;
            c_closeBtn.Visibility = Visibility.Visible;
        }
        void gameHotKeyForDefault_MouseLeave(object sender, MouseEventArgs e)
        {
            m_br.Visibility = Visibility.Hidden;
            c_closeBtn.Visibility = Visibility.Hidden;
        }

        private void c_closeBtn_Click(object sender, RoutedEventArgs e)
        {
            m_setDlg.removeWidget(this);
        }

        #region Input Text

        public TextBox InputText
        {
            get
            {
                return c_InputBox;
            }
            set
            {
                c_InputBox = value;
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

        #endregion

        #region 速度控制

        private void TB_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                // Rejects any text containing a non-digit, so typing "a" or "-" is swallowed
                // before it reaches the box.
                Regex re = new Regex("[^0-9]+");
                e.Handled = re.IsMatch(e.Text);
                if (e.Handled) return;

                TextBox tb = sender as TextBox;
                int length = tb.Text.Length;
                // With two or more characters already present, selecting all lets the incoming
                // digit replace them. For example, typing 5 into "10" gives "5", so the box never
                // grows past two digits by typing.
                if (length < 2) 
                    return;

                tb.SelectAll();
            }
        }

        private void TB_Preview_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys matching these checks are swallowed without marking a change; any other key
            // tells the parent dialog the settings changed.
            if (((e.KeyStates == Keyboard.GetKeyStates(Key.LeftCtrl) || e.KeyStates == Keyboard.GetKeyStates(Key.RightCtrl)) && e.KeyStates == Keyboard.GetKeyStates(Key.V))
                || e.KeyStates == Keyboard.GetKeyStates(Key.Back)
                || e.KeyStates == Keyboard.GetKeyStates(Key.Space)
                || e.KeyStates == Keyboard.GetKeyStates(Key.Delete)
                || e.KeyStates == Keyboard.GetKeyStates(Key.Oem4)
                || e.KeyStates == Keyboard.GetKeyStates(Key.Oem6) 
                || (e.KeyStates == Keyboard.GetKeyStates(Key.Return)))
            {
                e.Handled = true;
            }
            else
            {
                m_setDlg.setStateChanged();
            }
        }

        private void TB_Preview_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox tb = sender as TextBox;
                // Typed text is clamped to 1..10, and unparsable text (a paste) becomes 1. For
                // example, "25" becomes "10" and "0" becomes "1". Empty text counts as 1 and is left
                // empty.
                int count = GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED_MAX;
                int defaultValue = GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED_MIN;
                int value;
                if (!int.TryParse(tb.Text, out value))
                {
                    value = defaultValue;
                    if (tb.Text.Trim() != string.Empty)
                    {
                        tb.Text = value.ToString();
                    }
                }
                if (value <= count && value >= defaultValue)
                {
                    e.Handled = false;
                }
                else
                {
                    if (value > count)
                    {
                        value = count;
                    }
                    else if (value < defaultValue)
                    {
                        value = defaultValue;
                    }

                    tb.Text = value.ToString();
                    e.Handled = true;
                }

                // An empty box is stored as the minimum but left empty on screen.
                string newText = tb.Text.Trim();
                if (newText == string.Empty) 
                    newText = GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED_MIN + "";
                m_speedValue = int.Parse(newText);
                if (m_setDlg != null) m_setDlg.setStateChanged();

                // The minus button is disabled at the minimum and the plus button at the maximum.
                checkMinStateToIcon();
                checkMaxStateToIcon();
            }
        }

        /// <summary>
        /// 设置速度
        /// </summary>
        /// <param name="value"></param>
        public void setSpeed(int value)
        {
            // Clamps out-of-range input, so MAX + 1 becomes MAX and MIN - 1 becomes MIN before
            // display.
            if (value > GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED_MAX)
            {
                value = GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED_MAX;
            }
            else if (value < GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED_MIN)
            {
                value = GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED_MIN;
            }

            updateText(value);
        }

        /// <summary>
        /// 获得速度
        /// </summary>
        /// <returns></returns>
        public int getSpeed()
        {
            // Reads the box text rather than m_speedValue; an empty box yields the default speed
            // HOTKEY_CONTINUOUS_CLICK_SPEED.
            int result = GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED;
            if (c_SpeedSlide.Text != string.Empty)
            {
                result = int.Parse(c_SpeedSlide.Text);
            }

            return result;
        }

        /// <summary>
        /// Resets to the default speed. It does nothing if the speed box has not been created.
        /// </summary>
        public void initSpeed()
        {
            if (c_SpeedSlide != null)
            {
                updateText(GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED);
            }
        }

        public void updateText(object value)
        {
            // The value is parsed from its string form, so it must be an integer or a string
            // holding one, or int.Parse throws.
            m_speedValue = int.Parse(value + "");
            c_SpeedSlide.Text = value + "";

            checkMinStateToIcon();
            checkMaxStateToIcon();
        }

        private void checkMinStateToIcon()
        {
            if (GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED_MIN == m_speedValue)
            {
                c_SpeedSlide.IsEnabled = false;
                c_MinuBtn.IsEnabled = false;
            }
            else
            {
                c_SpeedSlide.IsEnabled = true;
                c_MinuBtn.IsEnabled = true;
            }
        }

        private void checkMaxStateToIcon()
        {
            if (GameHotkeyConstant.HOTKEY_CONTINUOUS_CLICK_SPEED_MAX == m_speedValue)
            {
                c_SpeedSlide.IsEnabled = false;
                c_PlusBtn.IsEnabled = false;
            }
            else
            {
                c_SpeedSlide.IsEnabled = true;
                c_PlusBtn.IsEnabled = true;
            }
        }

        private void c_PlusBtn_Click(object sender, RoutedEventArgs e)
        {
            // Steps the stored speed (KeyUp keeps one for an empty box too) through setSpeed, so
            // a step past either limit is clamped back to it.
            setSpeed(m_speedValue + 1);
            m_setDlg.setStateChanged();
        }

        private void c_MinuBtn_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the plus button: setSpeed clamps MIN - 1 back to MIN, and the parent is
            // marked changed.
            setSpeed(m_speedValue - 1);
            m_setDlg.setStateChanged();
        }

        #endregion
    }
}
