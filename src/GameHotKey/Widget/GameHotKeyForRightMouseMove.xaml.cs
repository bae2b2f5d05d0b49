/*
 * Implements a right-mouse-move widget with one key box for the hot-key drag dialog. Construction
 * matches the macro widget: the input method is turned off and a hidden white frame is added.
 * Given a parent, it also creates a widget control and an input control bound to the box. On load,
 * an arrangement adorner covering all directions is attached, and save-state changes are forwarded
 * to the dialog.
 */
using EvlaZo.Common;
using EvlaZo.GameHotKey.Widget.WidgetControl;
using EvlaZo.GameHotKey.DragControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace EvlaZo.GameHotKey.Widget
{
    public partial class GameHotKeyForRightMouseMove : GameHotKeyGridWidget
    {
        //外框   
        private Border m_br;
        private GameHotKeyDragDlg m_setDlg;
        private GameHotKeyInputControl m_inputCtl;
        private GameHotKeyWidgetControl m_widgetCtl;

        public GameHotKeyForRightMouseMove(GameHotKeyDragDlg parent)
        {
            this.InitializeComponent();

            InitText();


            InputMethod.SetIsInputMethodEnabled(this.c_InputBox, false); 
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

            // With no parent, the dialog reference stays null, so HotKeySaveStateChanged and the
            // close button depend on a parent having been passed.
            if (parent != null)
            {
                m_setDlg = parent;
                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);

                m_inputCtl = new GameHotKeyInputControl(this, parent, c_InputBox);
            }

        }

        private void InitText()
        {
            //使用 （按下左键后再按键）
            c_GridToolTip.Text = PropertiesValue.getMessage("tg.game.hot.key.set.tooltip.set.key");
        }

        private void gameHotKeyForDefault_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Re-reads the widget's current size each time so the frame fits even if the widget
            // was resized after construction.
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

        public TextBox InputText
        {
            get { return this.c_InputBox; }
            set { this.c_InputBox = value; }
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Attaches a CanvasArrangementAdorner for all directions to the adorner layer that WPF
            // finds above the element that raised Loaded.
            FrameworkElement gridView = sender as FrameworkElement;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(gridView);
            layer.Add(new CanvasArrangementAdorner(gridView, ArrangementDirection.All));
        }

        public void setInputText(string text)
        {
            m_inputCtl.setText(text,c_InputBox);
        }
        public string getInputText()
        {
            return m_inputCtl.ShowText;
        }

        public void checkInputText(TextBox tb, int keycode)
        {
            // Checking a key code against a box is delegated to the input control.
            m_inputCtl.keyInputCheck(tb, keycode);
        }

        public void HotKeySaveStateChanged(bool isChanged)
        {
            // Maps the flag onto the dialog's two state methods: true marks the dialog changed,
            // false marks it unchanged.
            if (isChanged)
                m_setDlg.setStateChanged();
            else
                m_setDlg.setStateNoChanged();
        }
    }
}
