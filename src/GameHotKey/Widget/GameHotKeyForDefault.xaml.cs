/*
 * Builds a grid widget for the hot-key dialog that holds one key input box. The constructor loads
 * the tooltip text from the message table, turns off the input method on the box, and adds a
 * hidden white frame. When given a parent dialog, it keeps that dialog and creates a widget
 * controller and an input controller bound to c_InputBox. setInputText, getInputText and
 * checkInputText all forward to that input controller. Hovering shows the frame and the close
 * button, leaving hides them, and the close button asks the dialog to remove this widget.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Widget.WidgetControl;

namespace EvlaZo.GameHotKey.Widget
{
    /// <summary>
    /// GameHotKeyForDefault.xaml の相互作用ロジック
    /// </summary>
    public partial class GameHotKeyForDefault : GameHotKeyGridWidget 
    {
        #region メンバ変数
        /// <summary>
        /// Hover frame. It is sized from the widget once at construction and sized again on every
        /// mouse enter, so it follows a widget whose Width changed later.
        /// </summary>
        private Border m_br;        // 枠
        private GameHotKeyDragDlg m_setDlg;
        private GameHotKeyInputControl m_inputCtl;

        private GameHotKeyWidgetControl m_widgetCtl;
        #endregion メンバ変数
        #region publicメソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GameHotKeyForDefault(GameHotKeyDragDlg parent)
        {
            InitializeComponent();
            InitText();
            //入力中の文字をセットするため、パスする
            InputMethod.SetIsInputMethodEnabled(this.c_InputBox, false);
            m_br = new Border()
            {
                Width = Width,
                Height = Height,
                BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.White),
                BorderThickness = new Thickness(1),
                Visibility = Visibility.Hidden
            };
            // Added after the XAML children, so it is the last child of the grid and is drawn
            // above them.
            Children.Add(m_br);

            // With a null parent the three fields below stay null, so the close button,
            // setInputText, getInputText and checkInputText need a widget built with a dialog.
            if (parent != null)
            {
                m_setDlg = parent;
                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);
                m_inputCtl = new GameHotKeyInputControl(this, parent, this.c_InputBox);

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
        /// 入力した文字のプロパティ
        /// </summary>
        public TextBox InputText
        {
            get { return c_InputBox; }
            set { c_InputBox = value; }
        }
        /// <summary>
        /// 文字セット
        /// </summary>
        public void setInputText(string text)
        {
            // The box is passed together with the text, while getInputText reads ShowText from the
            // same controller rather than the box's Text.
            m_inputCtl.setText(text, this.c_InputBox);
        }
        /// <summary>
        /// キー入力されている文字を返却する。
        /// </summary>
        public string getInputText()
        {
            return m_inputCtl.ShowText;
        }
        #endregion プライベートメソッド
        #region textbox入力
        /// <summary>
        /// テキストボックスのキー入力処理
        /// </summary>
        public void checkInputText(TextBox tb, int keycode)
        {
            // The key code is handed on unchanged with the box it came from; all checking happens
            // in the input controller.
            m_inputCtl.keyInputCheck(tb, keycode);
        }
        #endregion
    }
}
