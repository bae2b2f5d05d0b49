/*
 * Builds the view-slide widget of the hot-key dialog: four key input boxes (top, bottom, left,
 * right), each bound to its own input controller, plus a speed value edited through a text box and
 * plus and minus buttons. Setting a direction's text first asks the parent dialog whether that key
 * is already used and colours conflicting boxes red, then hands the text to that direction's
 * controller. The speed is held twice, as m_speedValue and as the text of c_SpeedSlide. Typing,
 * the buttons, setSpeed and initSpeed each update m_speedValue and then re-evaluate which speed
 * controls are enabled. Most changes also call setStateChanged on the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EvlaZo.Common;
using System.Text.RegularExpressions;
using EvlaZo.GameHotKey.Widget.WidgetControl;
using System.Collections.Generic;

namespace EvlaZo.GameHotKey.Widget
{
    /// <summary>
    /// GameHotKeyForViewSlide.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyForViewSlide : GameHotKeyGridWidget
    {
        #region メンバ変数
        private Border m_br;                                        // 枠
        private Rect m_widgetRect;                                  // ウィジェットのサイズと位置
        /// <summary>
        /// Last speed accepted. The plus and minus buttons step from this value, not from the box's
        /// current text.
        /// </summary>
        private int m_speedValue = GameHotkeyConstant.SIDE_PERSPECTIVE_DEFAULT;      // スピード値
        private GameHotKeyInputControl m_inputCtlTop;
        private GameHotKeyInputControl m_inputCtlBottom;
        private GameHotKeyInputControl m_inputCtlLeft;
        private GameHotKeyInputControl m_inputCtlRight;
        private GameHotKeyDragDlg m_setDlg;

        private GameHotKeyWidgetControl m_widgetCtl;
        #endregion メンバ変数
        #region public メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GameHotKeyForViewSlide( GameHotKeyDragDlg parent )
        {
            InitializeComponent();
            InitText();
            m_br = new Border()
            {
                Width = Width,
                Height = Height,
                BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.White),
                BorderThickness = new Thickness(1),
                Visibility = Visibility.Hidden
            };
            Children.Add(m_br);

            // Without a parent, m_setDlg and the four input controllers stay null, so the text
            // setters and getters, checkKeyConflict and the speed buttons need a widget built with
            // a dialog.
            if (parent != null)
            {
                m_setDlg = parent;
                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);
                // Each controller is bound to one box, and each setter and getter below must use
                // the matching pair, for example m_inputCtlTop with c_InputTop.
                m_inputCtlTop = new GameHotKeyInputControl(this, parent, this.c_InputTop);
                m_inputCtlBottom = new GameHotKeyInputControl(this, parent, this.c_InputBottom);
                m_inputCtlLeft = new GameHotKeyInputControl(this, parent, this.c_InputLeft);
                m_inputCtlRight = new GameHotKeyInputControl(this, parent, this.c_InputRight);
            }
        }
        #endregion publicメソッド
        #region プライベートメソッド
        /// <summary>
        /// UIテキストの初期化
        /// </summary>
        private void InitText()
        {
            this.c_GridToolTip.Text = PropertiesValue.getMessage("tg.game.hot.key.set.tooltip.set.key");
        }
        /// <summary>
        /// マウスオーバー
        /// </summary>
        private void gameHotKeyForDefault_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_br.Width = this.Width;
            m_br.Height = this.Height;
            //ウィジェットの位置設定
            Canvas.SetLeft(m_br, 0);
            Canvas.SetTop(m_br, 0);
            m_br.Visibility = Visibility.Visible;

            //閉じるボタンの表示
            this.c_closeBtn.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// マウスオーバー離れる
        /// </summary>
        private void gameHotKeyForDefault_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_br.Visibility = Visibility.Hidden;

            //閉じるボタンの非表示
            this.c_closeBtn.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 閉じるボタン。ウィジェットを削除する。
        /// </summary>
        private void c_closeBtn_Click(object sender, RoutedEventArgs e)
        {
            m_setDlg.removeWidget(this);
        }
        /// <summary>
        /// 文字セット（上）
        /// </summary>
        public void setTopText(string text)
        {
            // Each of the four setters runs the conflict check first and only then passes the text
            // to its controller.
            checkKeyConflict(this.c_InputTop, text );
            m_inputCtlTop.setText(text, this.c_InputTop);

        }
        /// <summary>
        /// 文字セット（下）
        /// </summary>
        public void setBottomText(string text)
        {
            checkKeyConflict(this.c_InputBottom, text);
            m_inputCtlBottom.setText(text, this.c_InputBottom);

        }
        /// <summary>
        /// 文字セット（左）
        /// </summary>
        public void setLeftText(string text)
        {
            checkKeyConflict(this.c_InputLeft, text);
            m_inputCtlLeft.setText(text, this.c_InputLeft);

        }
        /// <summary>
        /// 文字セット（右）
        /// </summary>
        public void setRightText(string text)
        {
            checkKeyConflict(this.c_InputRight, text);
            m_inputCtlRight.setText(text, this.c_InputRight);

        }
        /// <summary>
        /// 上のキー入力されている文字を返却する。
        /// </summary>
        public string getTopText()
        {
            return m_inputCtlTop.ShowText;
        }
        /// <summary>
        /// 下のキー入力されている文字を返却する。
        /// </summary>
        public string getBottomText()
        {
            return m_inputCtlBottom.ShowText;
        }
        /// <summary>
        /// 左のキー入力されている文字を返却する。
        /// </summary>
        public string getLeftText()
        {
            return m_inputCtlLeft.ShowText;
        }
        /// <summary>
        /// 右のキー入力されている文字を返却する。
        /// </summary>
        public string getRightText()
        {
            return m_inputCtlRight.ShowText;
        }
        /// <summary>
        /// キーが既に使われている場合、重複しているテキストボックスを赤字にする
        /// </summary>
        private void checkKeyConflict(TextBox textBox, string text)
        {
            // Acts only when the dialog reports the text as already in use. In that case this box
            // and every box the dialog lists under the same key code turn red; nothing here turns
            // a box back from red.
            if (m_setDlg.isExistText(text))
            {
                textBox.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                int keyCode = KeyCodeMap.getKeyCode(text);
                // The map entry is cast with as, so an entry that is not a List<TextBox> becomes
                // null and is skipped below, as is an empty list.
                List<TextBox> conflictBoxes = m_setDlg.InputTextMap[keyCode] as List<TextBox>;
                if (conflictBoxes != null && conflictBoxes.Count > 0)
                {
                    foreach (TextBox conflictBox in conflictBoxes)
                    {
                        conflictBox.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    }
                }
            }
        }
        #endregion プライベートメソッド
        #region textbox入力
        /// <summary>
        ///  スピード値かの判定
        /// </summary>
        private void TB_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                // Any non-digit character marks the input as handled, which blocks it, so only
                // digits typed this way reach the box.
                Regex Rg = new Regex("[^0-9]+");
                e.Handled = Rg.IsMatch(e.Text);
                if (e.Handled)
                {
                    return;
                }
                //入力最大文字は2文字
                TextBox drawTxt = sender as TextBox;
                int intMumberOfTexts = drawTxt.Text.Length;
                // With two or more characters already present, the whole text is selected so that
                // the digit being typed replaces it: typing 7 into "12" leaves "7". This keeps
                // typed input to two characters.
                if (2 <= intMumberOfTexts)
                {
                    drawTxt.SelectAll();
                }
            }
        }
        /// <summary>
        /// 変化あり判定
        /// </summary>
        private void TB_Preview_KeyDown(object sender, KeyEventArgs e)
        {
            if (((e.KeyStates == Keyboard.GetKeyStates(Key.LeftCtrl)
                || e.KeyStates == Keyboard.GetKeyStates(Key.RightCtrl))
                && e.KeyStates == Keyboard.GetKeyStates(Key.V))

                || (e.KeyStates == Keyboard.GetKeyStates(Key.Back)
                || e.KeyStates == Keyboard.GetKeyStates(Key.Space)
                || e.KeyStates == Keyboard.GetKeyStates(Key.Delete)
                || e.KeyStates == Keyboard.GetKeyStates(Key.Oem4)
                || e.KeyStates == Keyboard.GetKeyStates(Key.Oem6))

                || e.KeyStates == Keyboard.GetKeyStates(Key.Return))
            {
                e.Handled = true;
            }
            else
            {
                m_setDlg.setStateChanged();
            }
            // Whichever branch ran, the event leaves this handler unhandled, so the key still
            // reaches the text box.
            e.Handled = false;
        }
        /// <summary>
        /// 変化あり判定(キーボード)
        /// </summary>
        private void TB_Preview_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox targetText = sender as TextBox;
                // The speed is clamped to 1..30 on each key release. For example, "45" becomes
                // "30", "0" becomes "1", and text that is not a number (a paste) becomes "1".
                int intMax = GameHotkeyConstant.SIDE_PERSPECTIVE_VAL_MAX;
                int intMin = GameHotkeyConstant.SIDE_PERSPECTIVE_VAL_MIN;
                int changeIntnum;
                // TryParse also fails on a number too large for int, so an overflowing paste such
                // as "99999999999" is set to the minimum, not the maximum.
                if (!int.TryParse(targetText.Text, out changeIntnum))
                {
                    changeIntnum = intMin;
                    // Blank or whitespace-only text is left as it is in the box; below, it maps to
                    // the minimum for m_speedValue only.
                    if (targetText.Text.Trim() != string.Empty)
                    {
                        targetText.Text = changeIntnum.ToString();
                    }
                }

                if (changeIntnum <= intMax && changeIntnum >= intMin)
                {
                    e.Handled = false;
                }
                else if (changeIntnum > intMax)
                {//テキストに入力した値が最大値を超えている場合
                    changeIntnum = intMax;
                    targetText.Text = changeIntnum.ToString();
                    e.Handled = true;
                }
                else if (changeIntnum < intMin)
                {//テキストに入力した値が最小値を超えている場合
                    changeIntnum = intMin;
                    targetText.Text = changeIntnum.ToString();
                    e.Handled = true;
                }

                string speedValueNullChack = targetText.Text.Trim();
                if (speedValueNullChack == string.Empty)
                {//値が指定範囲内にか入っていてもテキストが空の場合は最小値にする
                    speedValueNullChack = "" + GameHotkeyConstant.SIDE_PERSPECTIVE_VAL_MIN;
                }
                // By this point the text is either blank or an integer inside the range, so this
                // parse succeeds. For a blank box m_speedValue becomes the minimum while the box
                // still shows nothing.
                m_speedValue = int.Parse(speedValueNullChack);
                //変化判定
                if (this.m_setDlg != null)
                {
                    this.m_setDlg.setStateChanged();
                }
                // Both checks set c_SpeedSlide.IsEnabled, and the max check runs last. The text
                // box therefore ends disabled only at the maximum; at the minimum only the minus
                // button is disabled. updateText calls the two checks in the same order.
                checkMinStateToIcon();
                checkMaxStateToIcon();
            }
        }
        #endregion textbox入力
        #region スピード値
        /// <summary>
        /// ウィジェットのサイズと位置のgetter / setter
        /// </summary>
        public System.Windows.Rect WidgetRect
        {
            // Declared again here, this hides the base-class WidgetRect, so the version used
            // depends on the static type of the reference. Unlike the base version, it keeps Width
            // and Height without truncating them to int. Every read refreshes all four fields,
            // replacing whatever the setter stored.
            get
            {
                this.m_widgetRect.X = (int)Canvas.GetLeft(this);
                this.m_widgetRect.Y = (int)Canvas.GetTop(this);
                this.m_widgetRect.Width = this.Width;
                this.m_widgetRect.Height = this.Height;
                return this.m_widgetRect;
            }
            set { this.m_widgetRect = value; }
        }

        /// <summary>
        /// スピード値セット
        /// </summary>
        public void setSpeed(int value)
        {
            // Clamps before display: a value above the maximum becomes the maximum and one below
            // the minimum becomes the minimum, so the plus and minus buttons cannot move past
            // either end.
            if (value > GameHotkeyConstant.SIDE_PERSPECTIVE_VAL_MAX)
            {
                value = GameHotkeyConstant.SIDE_PERSPECTIVE_VAL_MAX;
            }
            else if (value < GameHotkeyConstant.SIDE_PERSPECTIVE_VAL_MIN)
            {
                value = GameHotkeyConstant.SIDE_PERSPECTIVE_VAL_MIN;
            }
            updateText(value);
        }
        /// <summary>
        /// スピード値の取得
        /// </summary>
        public int getSpeed()
        {
            // Reads the box text, not m_speedValue. Empty text gives the default; any other text
            // goes to int.Parse, which throws if the text is not an integer.
            int itemp = GameHotkeyConstant.SIDE_PERSPECTIVE_DEFAULT;
            if (this.c_SpeedSlide.Text != string.Empty)
            {
                itemp = int.Parse(this.c_SpeedSlide.Text);
            }
            return itemp;
        }
        /// <summary>
        /// 速度の初期化
        /// </summary>
        public void initSpeed()
        {
            // c_SpeedSlide is null until InitializeComponent has run, and in that case nothing is
            // updated.
            if (c_SpeedSlide != null)
            {
                updateText(GameHotkeyConstant.SIDE_PERSPECTIVE_DEFAULT);
            }
        }
        /// <summary>
        /// 値を変更した際に、テキスト変更
        /// </summary>
        public void updateText(object value)
        {
            // The value goes through its string form, so any object whose ToString gives an
            // integer is accepted. Unlike setSpeed, nothing is clamped here.
            m_speedValue = int.Parse(value.ToString());
            c_SpeedSlide.Text = value.ToString();
            checkMinStateToIcon();
            checkMaxStateToIcon();
        }

        /// <summary>
        /// プラスボタンを押したとき
        /// </summary>
        private void c_PlusBtn_Click(object sender, RoutedEventArgs e)
        {
            // One is added to the stored speed (KeyUp keeps one for an empty box too) and then
            // clamped by setSpeed, so pressing plus at the maximum keeps the maximum.
            setSpeed(this.m_speedValue + 1);
            this.m_setDlg.setStateChanged();
        }

        /// <summary>
        /// マイナスボタンを押したとき
        /// </summary>
        private void c_MinuBtn_Click(object sender, RoutedEventArgs e)
        {
            // Steps down from the stored speed; when the speed is already at the minimum, setSpeed
            // keeps it there.
            setSpeed(this.m_speedValue - 1);
            this.m_setDlg.setStateChanged();
        }

        /// <summary>
        /// スピード値が最小値の場合、マイナスボタンは閉じる
        /// </summary>
        private void checkMinStateToIcon()
        {
            // Compares against m_speedValue, so callers must update that field first, as
            // updateText and the KeyUp handler do.
            if (GameHotkeyConstant.SIDE_PERSPECTIVE_VAL_MIN == m_speedValue)
            {
                //テキストボックス閉じる
                c_SpeedSlide.IsEnabled = false;
                //マイナスボタン閉じる
                c_MinuBtn.IsEnabled = false;
            }
            else
            {
                //テキストボックス開く
                c_SpeedSlide.IsEnabled = true;
                //マイナスボタン開く
                c_MinuBtn.IsEnabled = true;
            }
        }
        /// <summary>
        /// スピード値が最大値の場合、プラスボタンは閉じる
        /// </summary>
        private void checkMaxStateToIcon()
        {

            if (GameHotkeyConstant.SIDE_PERSPECTIVE_VAL_MAX == m_speedValue)
            {
                //テキストボックス閉じる
                c_SpeedSlide.IsEnabled = false;
                //プラスボタン閉じる
                c_PlusBtn.IsEnabled = false;
            }
            else
            {
                //テキストボックス開く
                c_SpeedSlide.IsEnabled = true;
                //プラスボタン開く
                c_PlusBtn.IsEnabled = true;
            }
        }
        #endregion スピード値
    }
}
