/*
 * Builds a two-column grid of buttons, one per widget kind, each tagged with its ToolboxType and
 * labelled with its tip text. One shared click handler reads the tag back and rejects a second
 * copy of the single-instance kinds already held in the dialog's StorageImgs. Otherwise it creates
 * the matching widget for the owning dialog, gives it a size, and places it centred on the
 * dialog's HotKeySetPanel through addWidgetOnPanel, then marks the scheme as changed. DragDlg must
 * be set before any button is clicked, because the handler reads it without a null check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Widget.Toolbox
{
    /// <summary>
    /// 工具箱：每种按键控件一个按钮，点击后在画布中央加入一个新控件
    /// </summary>
    public class GameHotKeyToolbox : UserControl
    {
        /// <summary>
        /// The owning editor dialog, supplied through DragDlg after construction; GameHotKeyDragDlg
        /// assigns itself in its own constructor.
        /// </summary>
        private GameHotKeyDragDlg dragDlg = null;

        public GameHotKeyToolbox()
        {
            UniformGrid grid = new UniformGrid();
            // With two columns, buttons fill the grid row by row in the order addButton is called
            // below.
            grid.Columns = 2;
            // CUSTOM_SLIDE has no editor widget, so it gets no button.
            addButton(grid, GameHotkeyConstant.ToolboxType.DEFAULT, GameHotkeyConstant.BTN_TIP_10);
            addButton(grid, GameHotkeyConstant.ToolboxType.DIRECTION, GameHotkeyConstant.BTN_TIP_1);
            addButton(grid, GameHotkeyConstant.ToolboxType.AIM, GameHotkeyConstant.BTN_TIP_16);
            addButton(grid, GameHotkeyConstant.ToolboxType.FIRE, GameHotkeyConstant.BTN_TIP_3);
            addButton(grid, GameHotkeyConstant.ToolboxType.SLIDE, GameHotkeyConstant.BTN_TIP_4);
            addButton(grid, GameHotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL, GameHotkeyConstant.BTN_TIP_4_1);
            addButton(grid, GameHotkeyConstant.ToolboxType.MACRO, GameHotkeyConstant.BTN_TIP_11);
            addButton(grid, GameHotkeyConstant.ToolboxType.CONTINUOUS_CLICK, GameHotkeyConstant.BTN_TIP_13);
            addButton(grid, GameHotkeyConstant.ToolboxType.SMART_CASTING, GameHotkeyConstant.BTN_TIP_14);
            addButton(grid, GameHotkeyConstant.ToolboxType.RIGHT_MOUSE_CLICK_MOVE, GameHotkeyConstant.BTN_TIP_19);
            this.Content = grid;
        }

        public GameHotKeyDragDlg DragDlg
        {
            get { return dragDlg; }
            set { dragDlg = value; }
        }

        private void addButton(UniformGrid grid, GameHotkeyConstant.ToolboxType toolType, string tip)
        {
            Button btn = new Button();
            // The kind rides on Tag so that one Click handler can serve every button;
            // ToolboxBtn_Click casts it back.
            btn.Tag = toolType;
            btn.ToolTip = tip;
            btn.Margin = new Thickness(2);
            // The tip text doubles as the visible label, wrapped at font size 11 so longer tips
            // fit the narrow grid cell.
            btn.Content = new TextBlock() { Text = tip, TextWrapping = TextWrapping.Wrap, FontSize = 11 };
            btn.Click += ToolboxBtn_Click;
            grid.Children.Add(btn);
        }

        private void ToolboxBtn_Click(object sender, RoutedEventArgs e)
        {
            // The cast back from object; it matches because addButton always stores a ToolboxType
            // in Tag.
            GameHotkeyConstant.ToolboxType toolType = (GameHotkeyConstant.ToolboxType)((Button)sender).Tag;
            // These kinds are saved under one fixed key each (with their own option keys), so a
            // scheme holds one of them.
            if ((toolType == GameHotkeyConstant.ToolboxType.DIRECTION || toolType == GameHotkeyConstant.ToolboxType.AIM
                || toolType == GameHotkeyConstant.ToolboxType.FIRE || toolType == GameHotkeyConstant.ToolboxType.SLIDE
                || toolType == GameHotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL || toolType == GameHotkeyConstant.ToolboxType.RIGHT_MOUSE_CLICK_MOVE)
                && DragDlg.StorageImgs.ContainsKey(toolType.ToString()))
            {
                // A second widget of these six kinds is ignored without a message; DEFAULT, MACRO,
                // CONTINUOUS_CLICK and SMART_CASTING can be added any number of times.
                return;
            }

            // The smaller side of the canvas caps the 150x150 direction and right-mouse-move
            // widgets; for example, a panel of 800x360 gives 360.
            int maxWH = (int)Math.Min(DragDlg.HotKeySetPanel.Width, DragDlg.HotKeySetPanel.Height);
            // 55x55 is the footprint for DEFAULT, MACRO, CONTINUOUS_CLICK and SMART_CASTING, which
            // leave w and h untouched.
            int w = 55;
            int h = 55;
            GameHotKeyGridWidget widget = null;
            switch (toolType)
            {
                case GameHotkeyConstant.ToolboxType.DEFAULT:
                    widget = new GameHotKeyForDefault(DragDlg);
                    break;
                case GameHotkeyConstant.ToolboxType.DIRECTION:
                    GameHotKeyForDirection direction = new GameHotKeyForDirection(DragDlg);
                    direction.MaxWidth = maxWH;
                    direction.MaxHeight = maxWH;
                    // The switch's checked state is the inverse of the dialog's stored direction
                    // mode, and the visibility reload uses the same inverted value; shift-bind and
                    // sensitivity are copied from the dialog as well.
                    direction.c_SwitchButton.IsChecked = !DragDlg.getDirectionModeVal();
                    direction.c_ShiftBind.IsChecked = DragDlg.getDirectionRockModeShiftBind();
                    direction.setSpeed(DragDlg.getDirectionRockModeSensitivity());
                    direction.reLoadSwitchBtnVisableState(!DragDlg.getDirectionModeVal());
                    widget = direction;
                    w = 150;
                    h = 150;
                    break;
                case GameHotkeyConstant.ToolboxType.AIM:
                    GameHotKeyForTarget target = new GameHotKeyForTarget(DragDlg);
                    target.initSensitivityForX();
                    target.initSensitivityForY();
                    // Aiming is toggled by the right mouse button unless another key is set.
                    target.setInputText(GameHotkeyConstant.MOUSE_RIGHT_LABEL);
                    widget = target;
                    // The AIM widget keeps its own declared Width and Height, truncated to int,
                    // rather than a fixed size.
                    w = (int)target.Width;
                    h = (int)target.Height;
                    break;
                case GameHotkeyConstant.ToolboxType.FIRE:
                    widget = new GameHotKeyForFire(DragDlg);
                    w = 45;
                    h = 45;
                    break;
                case GameHotkeyConstant.ToolboxType.SLIDE:
                    widget = new GameHotKeyForFourViewSlide(DragDlg);
                    w = 150;
                    h = 150;
                    break;
                case GameHotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL:
                    GameHotKeyForViewSlide viewSlide = new GameHotKeyForViewSlide(DragDlg);
                    viewSlide.initSpeed();
                    widget = viewSlide;
                    w = (int)viewSlide.Width;
                    h = (int)viewSlide.Height;
                    break;
                case GameHotkeyConstant.ToolboxType.MACRO:
                    widget = new GameHotKeyForMacro(DragDlg);
                    break;
                case GameHotkeyConstant.ToolboxType.CONTINUOUS_CLICK:
                    GameHotKeyForContinuousClick continuousClick = new GameHotKeyForContinuousClick(DragDlg);
                    continuousClick.initSpeed();
                    widget = continuousClick;
                    break;
                case GameHotkeyConstant.ToolboxType.SMART_CASTING:
                    widget = new GameHotKeyForSmartCasting(DragDlg);
                    break;
                case GameHotkeyConstant.ToolboxType.RIGHT_MOUSE_CLICK_MOVE:
                    GameHotKeyForRightMouseMove rightMouseMove = new GameHotKeyForRightMouseMove(DragDlg);
                    rightMouseMove.MaxWidth = maxWH;
                    rightMouseMove.MaxHeight = maxWH;
                    widget = rightMouseMove;
                    w = 150;
                    h = 150;
                    break;
            }
            // Centres the widget: a panel of 800x360 and a 150x150 widget give x=(800-150)/2=325
            // and y=(360-150)/2=105.
            Rect rect = new Rect((DragDlg.HotKeySetPanel.Width - w) / 2, (DragDlg.HotKeySetPanel.Height - h) / 2, w, h);
            DragDlg.addWidgetOnPanel(widget, rect);
            // Flags the dialog as having unsaved edits after the widget is placed.
            DragDlg.setStateChanged();
            Log.UserInfo("Game hotkey setting - add the widget from toolbox: " + toolType);
        }
    }
}
