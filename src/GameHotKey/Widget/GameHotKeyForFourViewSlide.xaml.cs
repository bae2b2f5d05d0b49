/*
 * Implements an editing widget with four text boxes, one per direction (top, bottom, left, right),
 * inside the hot-key drag dialog. The constructor builds a hidden white frame. When a parent
 * dialog is given, it also creates one input control per box and a widget control, all bound to
 * that dialog. Setters first mark key conflicts against the dialog's existing entries, then hand
 * the text to that box's input control, and getters read the text back from the same control.
 * Hovering shows the frame and close button, and closing asks the dialog to remove the widget.
 */
using System.Collections.Generic;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Widget.WidgetControl;
using EvlaZo.GameHotKey;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace EvlaZo.GameHotKey.Widget
{
    /// <summary>
    /// GameHotKeyForFourViewSlide.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyForFourViewSlide : GameHotKeyGridWidget
    {
        //外框   
        private Border m_br;
        /// <summary>
        /// One input control per direction box; each is created with the box it drives and serves
        /// both the matching setter and getter.
        /// </summary>
        private GameHotKeyInputControl m_inputCtlTop;
        private GameHotKeyInputControl m_inputCtlBottom;
        private GameHotKeyInputControl m_inputCtlLeft;
        private GameHotKeyInputControl m_inputCtlRight;
        private GameHotKeyDragDlg m_setDlg;
        private GameHotKeyWidgetControl m_widgetCtl;

        public GameHotKeyForFourViewSlide(GameHotKeyDragDlg parent)
        {
            this.InitializeComponent();

            InitText();

            //外边框
            m_br = new Border()
            {
                Width = this.Width,
                Height = this.Height,
                BorderBrush = new SolidColorBrush(Colors.White),
                BorderThickness = new Thickness(1),
                Visibility = Visibility.Hidden
            };
            this.Children.Add(m_br);

            // Without a parent, none of the controls or the dialog reference are created, so the
            // set, get and close members rely on a non-null parent.
            if (null != parent)
            {
                m_setDlg = parent;
                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);
                //设置4个方向的键盘输入的显示控件
                m_inputCtlTop = new GameHotKeyInputControl(this, parent, c_InputTop);
                m_inputCtlBottom = new GameHotKeyInputControl(this, parent, c_InputBottom);
                m_inputCtlLeft = new GameHotKeyInputControl(this, parent, c_InputLeft);
                m_inputCtlRight = new GameHotKeyInputControl(this, parent, c_InputRight);
            }

        }

        private void InitText()
        {
            //使用 （按下左键后再按键）
            c_GridToolTip.Text = PropertiesValue.getMessage("tg.game.hot.key.set.tooltip.set.key");
        }

        private void gameHotKeyForDefault_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The frame size is copied again on each enter so it matches the widget's current
            // Width and Height rather than those at construction, and the frame is pinned to the
            // widget's top-left corner.
            m_br.Width = this.Width;
            m_br.Height = this.Height;
            Canvas.SetLeft(m_br, 0);
            Canvas.SetTop(m_br, 0);
            m_br.Visibility = Visibility.Visible;
            c_closeBtn.Visibility = Visibility.Visible;
        }

        private void gameHotKeyForDefault_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_br.Visibility = Visibility.Hidden;
            c_closeBtn.Visibility = Visibility.Hidden;
        }

        private void c_closeBtn_Click(object sender, RoutedEventArgs e)
        {
            //编辑模式
            m_setDlg.removeWidget(this);

        }

        public void setTopText(string text)
        {
            // Each setter marks conflicts for its own box, then passes both the text and that same
            // box to its input control.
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
            m_inputCtlLeft.setText(text,c_InputLeft);
        }
        public void setRightText(string text)
        {
            checkKeyConflict(c_InputRight, text);
            m_inputCtlRight.setText(text, c_InputRight);
        }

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
        private void checkKeyConflict(TextBox textBox,string text)
        {
            // When the dialog already holds this text, this box turns red. The text is then mapped
            // to a key code, and every box the dialog lists under that code turns red too. A null
            // or empty list leaves only this box marked.
            if (m_setDlg.isExistText(text))
            {
                textBox.Foreground = new SolidColorBrush(Colors.Red);

                int keycode = KeyCodeMap.getKeyCode(text);
                List<TextBox> conflictList = m_setDlg.InputTextMap[keycode] as List<TextBox>;
                if(conflictList !=null && conflictList.Count>0)
                {
                    foreach(TextBox tb in conflictList)
                    {
                        tb.Foreground = new SolidColorBrush(Colors.Red);
                    }
                }
            }
        }
    }
}
