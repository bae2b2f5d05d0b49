/*
 * Builds a grid widget for the hot-key dialog that has no key input box. The constructor adds a
 * hidden white frame and, when a parent dialog is given, keeps it and creates a widget controller
 * for this widget and the dialog. Hovering shows the frame and the close button, leaving hides
 * them again, and the close button asks the dialog to remove this widget.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EvlaZo.GameHotKey.Widget.WidgetControl;

namespace EvlaZo.GameHotKey.Widget
{
    /// <summary>
    /// GameHotKeyForFire.xaml の相互作用ロジック
    /// </summary>
    public partial class GameHotKeyForFire : GameHotKeyGridWidget
    {
        private Border m_br;
        private GameHotKeyDragDlg m_setDlg;

        private GameHotKeyWidgetControl m_widgetCtl;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GameHotKeyForFire(GameHotKeyDragDlg parent)
        {
            InitializeComponent();
            m_br = new Border()
            {
                Width = Width,
                Height = Height,
                BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.White),
                BorderThickness = new Thickness(1),
                Visibility = Visibility.Hidden
            };
            Children.Add(m_br);

            // Without a parent m_setDlg stays null, so the close button handler needs a widget
            // built with a dialog.
            if (parent != null)
            {
                m_setDlg = parent;
                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);
            }
        }

        /// <summary>
        /// マウスオーバー
        /// </summary>
        private void gameHotKeyForDefault_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The frame is sized again on each enter because the constructor set it from Width
            // only once.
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

        private void gameHotKeyForDefault_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void gameHotKeyForDefault_LostFocus(object sender, RoutedEventArgs e)
        {

        }
        
    }
}
