/*
 * Implements a smart-casting widget inside the hot-key drag dialog: a key box, a range slider and
 * two check boxes. Given a parent, the constructor sets the largest range to the shorter side of
 * the dialog's panel and derives the step per slider notch from it. Slider moves and mouse hover
 * push the computed range to the dialog and reposition its range indicator, which is shown only
 * while the pointer is over the widget. Clicking a check box or finishing a slider drag marks the
 * dialog's settings as changed.
 */
using System;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Widget.WidgetControl;
using EvlaZo.GameHotKey;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EvlaZo.GameHotKey.Widget
{
    /// <summary>
    /// GameHotKeyForSmartCasting.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyForSmartCasting : GameHotKeyGridWidget
    {
        /// <summary>
        /// With these defaults the span is 500 - 150 = 350, the numerator of the initial step
        /// below; rangeValMax is replaced in the constructor when a parent is given.
        /// </summary>
        public int rangeValMax = 500;
        public int rangeValmin = 150;
        public int rangeValDefault = 150;
        public int rangeValAverage = 350 / (GameHotkeyConstant.SMART_CASTING_RANGE_VAL_SCALE_MAX - GameHotkeyConstant.SMART_CASTING_RANGE_VAL_SCALE_MIN);
        //外框   
        private Border m_br;
        private GameHotKeyDragDlg m_setDlg;
        private GameHotKeyInputControl m_inputCtl;
        private GameHotKeyWidgetControl m_widgetCtl;

        public GameHotKeyForSmartCasting(GameHotKeyDragDlg parent)
        {
            this.InitializeComponent();

            InitShowText();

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

            if (null != parent)
            {
                m_setDlg = parent;
                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);

                m_inputCtl = new GameHotKeyInputControl(this, parent, c_InputBox);
                // Picks the shorter side of the panel; for example, an 800 by 600 panel gives
                // rangeValMax 600. The step is then (600 - 150) divided by the slider scale span,
                // using integer division.
                if (parent.HotKeySetPanel.Width > parent.HotKeySetPanel.Height)
                {
                    rangeValMax = (int)parent.HotKeySetPanel.Height;
                }
                else
                {
                    rangeValMax = (int)parent.HotKeySetPanel.Width;
                    
                }
                rangeValAverage = (rangeValMax - rangeValmin) / (GameHotkeyConstant.SMART_CASTING_RANGE_VAL_SCALE_MAX - GameHotkeyConstant.SMART_CASTING_RANGE_VAL_SCALE_MIN);
            }
        }

        private void InitShowText()
        {
            //按施法键以当前鼠标位置为中心施法半径
            this.c_FastCasting.Content = PropertiesValue.getMessage("tg.hotkey.widget.smartcast.checkbox.lable");
            //释放技能后不改变角色移动方向
            this.c_CastStopMove.Content =PropertiesValue.getMessage("tg.hotkey.widget.smartcast.checkbox.lable1");

            //使用 （按下左键后再按键）
            c_GridToolTip.Text = PropertiesValue.getMessage("tg.game.hot.key.set.tooltip.set.key");
        }

        private void gameHotKeyForDefault_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_br.Width = this.Width;
            m_br.Height = this.Height;
            Canvas.SetLeft(m_br, 0);
            Canvas.SetTop(m_br, 0);
            m_br.Visibility = Visibility.Visible;
            c_closeBtn.Visibility = Visibility.Visible;
            // Hovering recomputes the real range from the slider before placing and showing the
            // dialog's range indicator, so the indicator reflects the current setting.
            m_setDlg.SmartCastRange = getCastingRangeRealValue();
            m_setDlg.setSmartCastRangeLocaton();
            m_setDlg.c_SmartCastRange.Visibility = Visibility.Visible;
        }

        private void gameHotKeyForDefault_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_br.Visibility = Visibility.Hidden;
            c_closeBtn.Visibility = Visibility.Hidden;
            m_setDlg.c_SmartCastRange.Visibility = Visibility.Hidden;

        }

        private void c_closeBtn_Click(object sender, RoutedEventArgs e)
        {
            //编辑模式
            m_setDlg.removeWidget(this);

        }

        private void c_setBtn_Click(object sender, RoutedEventArgs e)
        {
            menu.IsOpen = true;
        }

        public TextBox InputText
        {
            get { return this.c_InputBox; }
            set { this.c_InputBox = value; }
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

        //施法范围
        public int CastRange
        {
            get {
                return Convert.ToInt32(this.c_CastRangeSlider.Value);
            }
            set
            {
                this.c_CastRangeSlider.Value = value;
            }
        }

        //快速施法
        public bool FastCasting
        {
            get
            {
                // IsChecked is a nullable bool, so it is turned into a bool through its string
                // form.
                return bool.Parse(this.c_FastCasting.IsChecked.ToString());
            }
            set
            {
                this.c_FastCasting.IsChecked = value;
            }
        }
        //释放后停止移动
        public bool CastStopMove
        {
            get
            {
                return bool.Parse(this.c_CastStopMove.IsChecked.ToString());
            }
            set
            {
                this.c_CastStopMove.IsChecked = value;
            }
        }

        private void c_CastRangeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // These guards let the handler return quietly when no dialog or indicator is
            // available, such as for a widget built without a parent.
            if (m_setDlg != null && m_setDlg.c_SmartCastRange != null)
            {
                int newValue = Convert.ToInt32(this.c_CastRangeSlider.Value);
                m_setDlg.SmartCastRange = getCastingRangeRealValue();
                m_setDlg.setSmartCastRangeLocaton();
            }
        }

        public int getCastingRangeRealValue()
        {
            // This constant is returned when the slider has not been created yet.
            int rv = GameHotkeyConstant.SMART_CASTING_RANGE_VAL_SCALE_DEFAULT;
            if (this.c_CastRangeSlider != null)
            {
                // Slider value 1 maps to rangeValmin, and each further notch adds one step. For
                // example, with max 600, min 150 and a scale span of, say, 9, the step is 50, and
                // slider value 3 gives 150 + 50 * 2 = 250.
                rv = rangeValmin + rangeValAverage * (Convert.ToInt32(this.c_CastRangeSlider.Value) - 1);
            }
            return rv;
        }

        private void c_FastCasting_Clicked(object sender, RoutedEventArgs e)
        {
            m_setDlg.setStateChanged();
        }

        private void c_CastStopMove_Clicked(object sender, RoutedEventArgs e)
        {
            m_setDlg.setStateChanged();
        }

        /// <summary>
        /// The dialog is marked changed when a slider drag ends or a check box is clicked, not on
        /// every slider value change.
        /// </summary>
        private void c_CastRangeSlider_DragCompleted(object sender, RoutedEventArgs e)
        {
            m_setDlg.setStateChanged();
        }
    }
}
