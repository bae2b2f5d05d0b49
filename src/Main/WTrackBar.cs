/*
 * Implements a custom-drawn WinForms slider whose value runs between Minimum and Maximum along a
 * horizontal or vertical track. The layout helpers turn the current value into a track length and
 * then a slider rectangle, and ChangeValue turns a mouse point back into a value. Painting, mouse
 * hit tests and value changes all share the same geometry fields (_sliderSize, offset,
 * ClientRectangle). The mouse handlers keep a small state machine in isMouseDown and
 * _controlState, which picks the slider colour or image. ISupportInitialize suspends the range
 * check on Value so designer code can set properties in any order, and EndInit clamps the value
 * afterwards.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace EvlaZo.Main
{
    /// <summary>
    /// Draws everything itself, including the track, the filled part, optional ButtonItem markers
    /// and the slider. The current value can be shown as a number or as a ButtonItem caption.
    /// </summary>
    [ToolboxBitmap(typeof(TrackBar))]
    public class WTrackBar : System.Windows.Forms.Control, ISupportInitialize
    {
        /// <summary>
        /// Set only between BeginInit and EndInit; while true, the Value setter accepts
        /// out-of-range values without throwing.
        /// </summary>
        bool initializing = false;
        /// <summary>
        /// Win32 call used only with index 3, to work out the default thickness of the control.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// 绘制滚动条时的样式
        /// </summary>
        public enum DrawTrackMode
        {
            /// <summary>
            /// 绘制
            /// </summary>
            Draw,
            /// <summary>
            /// 图片
            /// </summary>
            Image
        }

        /// <summary>
        /// Changing this through the Orientation property also swaps the control size and the
        /// slider size, so width and height keep their meaning along and across the track.
        /// </summary>
        private Orientation orientation = System.Windows.Forms.Orientation.Horizontal;
        private bool autoSize = true;

        /// <summary>
        /// 当滑块的值改变后触发此事件
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Description("当滑块的值改变后触发此事件")]
        public event EventHandler ValueChanged = null;
        
        /// <summary>
        /// Raised from OnMouseDown after a click lands on a ButtonItem; the sender is that item,
        /// not the control.
        /// </summary>
        public event EventHandler ButtonClick = null;
        // Keep track of the cached length - use this when the control is
        // resized to preserve the length and then reset it 
        private int originalLength = GetSystemMetrics(3) * 8 / 3;

        /// <summary>
        /// Range and current value. SetRange keeps _minValue &lt;= _maxValue and clamps _currValue
        /// into that range by writing the field directly, so that clamping raises no ValueChanged.
        /// </summary>
        private int _minValue = 0;
        private int _maxValue = 100;
        private int _currValue = 0;

        /// <summary>
        /// Chooses between DrawWork (solid colours) and DrawImageWork (images, with colour
        /// fallback) in OnPaint.
        /// </summary>
        private DrawTrackMode _trackStyle = DrawTrackMode.Draw;
        /// <summary>
        /// 滑动轨道的线宽
        /// </summary>
        private int _lineWidth = 2;
        /// <summary>
        /// 滑块单位大小
        /// </summary>
        private Size _sliderSize = new Size(8, 20);

        /// <summary>
        /// 滑轨底层颜色
        /// </summary>
        private Color _colorBackLine = Color.FromArgb(187, 188, 188);
        /// <summary>
        /// 滑轨表层颜色
        /// </summary>
        private Color _colorSurfaceLine = Color.FromArgb(0, 100, 182);
        /// <summary>
        /// 滑块正常状态颜色
        /// </summary>
        private Color _colorSliderNormal = Color.FromArgb(0, 100, 182);
        /// <summary>
        /// 滑块鼠标滑过颜色
        /// </summary>
        private Color _colorSliderOver = Color.FromArgb(72, 72, 73);
        /// <summary>
        /// 滑块鼠标按下颜色
        /// </summary>
        private Color _colorSliderDown = Color.FromArgb(121, 128, 134);

        private Color _markerTextColor = Color.Gray;

        /// <summary>
        /// 滑轨底层图片
        /// </summary>
        private Image _imageBackLine = null;
        /// <summary>
        /// 滑轨表层图片
        /// </summary>
        private Image _imageSurfaceLine = null;
        /// <summary>
        /// 滑块正常状态图片
        /// </summary>
        private Image _imageSliderNormal = null;
        /// <summary>
        /// 滑块鼠标滑过状态图片
        /// </summary>
        private Image _imageSliderOver = null;
        /// <summary>
        /// 滑块鼠标按下状态图片
        /// </summary>
        private Image _imageSliderDown = null;
        /// <summary>
        /// 滑轨偏移
        /// </summary>
        private int offset = 2;


        /// <summary>
        /// Uses user painting with double buffering and a transparent back colour, so OnPaint must
        /// draw the parent background itself before the track.
        /// </summary>
        public WTrackBar()
        {
            // ResizeRedraw is needed because every position is derived from ClientRectangle;
            // without it a resize would leave the old geometry on screen.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Needs SupportsTransparentBackColor, set above, or the base setter would reject
            // Color.Transparent.
            this.BackColor = Color.Transparent;
        }

        // Properties which are overriden (overloaded) from System.Windows.Forms.Control
        // which can not be marked as Browsable(false) but we don't need them in our
        // TrackBar control therefore we mark them as: Browsable(false), EditorBrowsable(EditorBrowsableState.Never)
        #region

        protected override Size DefaultSize
        {
            // The width is fixed at 104. The height is system metric 3 times 8/3 in integer
            // arithmetic, so a metric of 17 gives 136/3 = 45. AutoSize and SetBoundsCore reuse
            // this height as the thickness across the track in both orientations.
            get { return new Size(104, GetSystemMetrics(3) * 8 / 3); }
        }

        protected override ImeMode DefaultImeMode
        {
            // No input-method editor is wanted for a control that takes no text.
            get { return ImeMode.Disable; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color ForeColor
        {
            // Always reports the system window-text colour and ignores writes; marker and value
            // text use their own colours instead.
            get { return SystemColors.WindowText; }
            set { }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImeMode ImeMode
        {
            get { return base.ImeMode; }
            set { base.ImeMode = value; }
        }
        #endregion

        #region 属性重写
        /// <summary>
        /// 控件的方向
        /// </summary>
        [Category("Track")]
        [DefaultValue(Orientation.Horizontal)]
        [Browsable(true), Description("控件的方向"), Localizable(true)]
        public Orientation Orientation
        {
            get
            {
                return orientation;
            }
            set
            {
                // Returning early on an unchanged value avoids swapping the size twice and leaving
                // it in the wrong shape.
                if (this.orientation == value) return;
                // The field is set before Size is changed so that SetBoundsCore, which runs during
                // the resize, already applies autosizing to the new cross-axis. For example, a
                // 104x45 horizontal control becomes 45x104 vertical.
                this.orientation = value;
                this.Size = new Size(this.Height, this.Width);
                // The slider swaps as well, so the default 8x20 becomes 20x8 when vertical and
                // stays thin along the track.
                this._sliderSize = new Size(this._sliderSize.Height, this._sliderSize.Width);
                this.Invalidate();
            }
        }

        /// <summary>
        /// 滑动轨道的线宽
        /// </summary>
        [Category("Track")]
        [DefaultValue(2)]
        [Browsable(true), Description("滑动轨道的宽度")]
        public int TrackLineWidth
        {
            get { return _lineWidth; }
            set
            {
                if (this._lineWidth == value) return;
                // Zero or negative widths are rejected before the field changes, so a failed set
                // leaves the old width in place.
                if (value < 1) throw new ArgumentException("TrackLineWidth", "滑轨宽度设置有误");
                this._lineWidth = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 滑轨底层颜色
        /// </summary>
        [Category("Track")]
        [DefaultValue(typeof(Color), "187, 188, 188")]
        [Browsable(true), Description("滑轨底层颜色")]
        public Color ColorBackLine
        {
            get { return _colorBackLine; }
            set
            {
                if (this._colorBackLine == value) return;
                this._colorBackLine = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 滑轨表层颜色
        /// </summary>
        [Category("Track")]
        [DefaultValue(typeof(Color), "0, 100, 182")]
        [Browsable(true), Description("滑轨表层颜色")]
        public Color ColorSurfaceLine
        {
            get { return _colorSurfaceLine; }
            set
            {
                if (this._colorSurfaceLine == value) return;
                this._colorSurfaceLine = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 滑块正常状态颜色
        /// </summary>
        [Category("Track")]
        [DefaultValue(typeof(Color), "0, 100, 182")]
        [Browsable(true), Description("滑块正常状态颜色")]
        public Color ColorSliderNormal
        {
            get { return _colorSliderNormal; }
            set
            {
                if (this._colorSliderNormal == value)
                    return;
                this._colorSliderNormal = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 滑块鼠标滑过颜色
        /// </summary>
        [Category("Track")]
        [DefaultValue(typeof(Color), "72, 72, 73")]
        [Browsable(true), Description("滑块鼠标滑过颜色")]
        public Color ColorSliderOver
        {
            get { return _colorSliderOver; }
            set
            {
                if (this._colorSliderOver == value) return;
                this._colorSliderOver = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 滑块鼠标按下颜色
        /// </summary>
        [Category("Track")]
        [DefaultValue(typeof(Color), "121, 128, 134")]
        [Browsable(true), Description("滑块鼠标滑过颜色")]
        public Color ColorSliderDown
        {
            get { return _colorSliderDown; }
            set
            {
                if (this._colorSliderDown == value) return;
                this._colorSliderDown = value;
                this.Invalidate();
            }
        }

      

        /// <summary>
        /// The colour of each marker's text, passed to DrawText.
        /// </summary>
        public Color MarkerTextColor
        {
            get { return _markerTextColor; }
            set 
            {
                // Unlike the other colour setters there is no equality check, so every assignment
                // repaints.
                this._markerTextColor = value;
                this.Invalidate();
            }
        }


        private Color _ColorDrawBackgroundText = Color.FromArgb(187, 188, 188);
        public Color ColorDrawBackgroundText
        {
            get { return _ColorDrawBackgroundText; }
            set 
            {
                if (this._ColorDrawBackgroundText == value) return;
                this._ColorDrawBackgroundText = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// When true, DrawWork also paints every ButtonItem in Buttons as a marker at its value's
        /// position. The setter does not invalidate, so a change shows on the next repaint.
        /// </summary>
        bool isDrawBackgroundText = false;

        /// <summary>
        /// 滑块大小，这个值与绘制样式相关
        /// </summary>
        [Category("Track")]
        [DefaultValue(typeof(Size), "8,20")]
        [Browsable(true), Description("滑块大小，当TrackStyle为Image时,可配合使用")]
        public Size TrackSliderSize
        {
            get { return _sliderSize; }
            set
            {
                if (_sliderSize == value) return;
                _sliderSize = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 设置或获取AutoSize属性，用于指定是否自动设置控件大小
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get { return this.autoSize; }
            set
            {
                // Only a real change updates the fixed-size styles and the thickness, so repeated
                // assignments leave the cached length alone.
                if (this.autoSize != value)
                {
                    this.autoSize = value;
                    if (this.orientation == Orientation.Horizontal)
                    {
                        // The fixed style goes on the axis across the track only: height when
                        // horizontal, width when vertical. The other axis is always released.
                        this.SetStyle(ControlStyles.FixedHeight, this.autoSize);
                        this.SetStyle(ControlStyles.FixedWidth, false);
                    }
                    else
                    {
                        this.SetStyle(ControlStyles.FixedWidth, this.autoSize);
                        this.SetStyle(ControlStyles.FixedHeight, false);
                    }
                    // Keeps the cached length, because setting Height or Width below goes through
                    // SetBoundsCore, which overwrites originalLength with the clamped size.
                    int height = this.originalLength;
                    try
                    {
                        if (this.orientation == Orientation.Horizontal)
                        {
                            // Turning AutoSize on snaps to the default thickness. Turning it off
                            // restores the length the user last asked for before autosizing
                            // clamped it.
                            this.Height = this.autoSize ? this.DefaultSize.Height : height;
                        }
                        else
                        {
                            // A vertical control uses the default height value as its width,
                            // because DefaultSize.Height is the thickness across the track in both
                            // orientations.
                            this.Width = this.autoSize ? this.DefaultSize.Height : height;
                        }
                    }
                    finally
                    {
                        // Runs even if the resize throws, so the cached user length is never lost
                        // to the value SetBoundsCore wrote during this change.
                        this.originalLength = height;
                    }
                    // Raised only after the new size is applied, so handlers see the final bounds.
                    this.OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 轨道的最小值。
        /// </summary>
        [Category("Track")]
        [DefaultValue(0)]
        [Browsable(true), Description("轨道的最小值。")]
        [RefreshProperties(RefreshProperties.All)]
        public int Minimum
        {
            get { return _minValue; }
            set
            {
                // Nothing is done for an unchanged minimum, so no repaint happens.
                if (_minValue == value) return;
                // Raising the minimum above the maximum drags the maximum up with it. For example,
                // with a range of 0..100, setting Minimum = 150 first sets _maxValue to 150.
                if (value > _maxValue)
                {
                    // 这里对于Windows.Forms.TrackBar有一个BUG !
                    _maxValue = value;
                }
                // SetRange then stores the range and clamps the current value. In the 150 example
                // the range becomes 150..150 and Value becomes 150 without a ValueChanged event.
                SetRange(value, _maxValue);
            }
        }

        /// <summary>
        /// 轨道的最大值。
        /// </summary>
        [Category("Track")]
        [DefaultValue(100)]
        [Browsable(true), Description("轨道的最大值。")]
        [RefreshProperties(RefreshProperties.All)]
        public int Maximum
        {
            get { return _maxValue; }
            set
            {
                if (value == _maxValue) return;
               // This mirrors Minimum: lowering the maximum below the minimum drags the minimum
               // down. With 0..100, Maximum = -10 gives the range -10..-10.
               if (value < _minValue)
                {
                    // 这里对于Windows.Forms.TrackBar有一个BUG !
                    _minValue = value;
                }
                // Passing the possibly adjusted _minValue keeps SetRange from seeing an inverted
                // range.
                SetRange(_minValue, value);
            }
        }

        /// <summary>
        /// 当前滑块的位置
        /// </summary>
        [Category("Track")]
        [DefaultValue(0)]
        [Browsable(true), Description("当前滑块的值")]
        public int Value
        {
            get { return _currValue; }
            set
            {
                // Assigning the current value is a no-op and raises no event. Repeated ChangeValue
                // calls during a drag therefore only notify on real changes.
                if (_currValue == value) return;
                // Outside initialization, values below Minimum or above Maximum throw, and the
                // field is left as it was.
                if (!initializing && (value < Minimum || value > Maximum))
                {
                    throw new ArgumentOutOfRangeException("Value", "所设置的值超出范围");
                }
                // The value is stored and invalidated before the event is raised, so handlers
                // reading Value see the new value.
                this._currValue = value;
                this.Invalidate();
                this.OnValueChanged();
            }
        }

        /// <summary>
        /// 滑轨绘制类型：线条、图片，默认为线条
        /// </summary>
        [DefaultValue(DrawTrackMode.Draw)]
        [Browsable(true), Description("TrackBar的绘制方式")]
        [Category("Track")]
        public DrawTrackMode TrackStyle
        {
            get { return this._trackStyle; }
            set
            {
                if (this._trackStyle == value) return;
                this._trackStyle = value;
                this.Invalidate();
            }
        }
        #endregion

        #region 图片相关
        /// <summary>
        /// 滑轨底层图片，仅在TrackStyle为Image时有效
        /// </summary>
        [Category("Track")]
        [DefaultValue(null)]
        [Browsable(true), Description("滑轨底层图片")]
        public Image ImageBackLine
        {
            get { return this._imageBackLine; }
            set
            {
                if (this._imageBackLine == value) return;
                this._imageBackLine = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 滑轨表层图片，仅在TrackStyle为Image时有效
        /// </summary>
        [Category("Track")]
        [DefaultValue(null)]
        [Browsable(true), Description("滑轨表层图片")]
        public Image ImageSurfaceLine
        {
            get { return _imageSurfaceLine; }
            set
            {
                if (this._imageSurfaceLine == value) return;
                this._imageSurfaceLine = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 滑块正常状态的图像，仅在TrackStyle为Image时有效
        /// </summary>
        [Category("Track")]
        [DefaultValue(null)]
        [Browsable(true), Description("滑块正常状态的图像")]
        public Image ImageSliderNormal
        {
            get { return _imageSliderNormal; }
            set
            {
                if (this._imageSliderNormal == value) return;
                this._imageSliderNormal = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 滑块鼠标滑过时的图像，仅在TrackStyle为Image时有效
        /// </summary>
        [Category("Track")]
        [DefaultValue(null)]
        [Browsable(true), Description("滑块鼠标滑过时的图像")]
        public Image ImageSliderOver
        {
            get { return _imageSliderOver; }
            set
            {
                if (this._imageSliderOver == value) return;
                this._imageSliderOver = value;
            }
        }

        /// <summary>
        /// 滑块鼠标按下时的图像，仅在TrackStyle为Image时有效
        /// </summary>
        [Category("Track")]
        [DefaultValue(null)]
        [Browsable(true), Description("滑块鼠标按下时的图像")]
        public Image ImageSliderDown
        {
            get { return _imageSliderDown; }
            set
            {
                if (this._imageSliderDown == value) return;
                this._imageSliderDown = value;
            }
        }
        #endregion

        /// <summary>
        /// 控件整体状态
        /// </summary>
        private ControlState _controlState = ControlState.Normal;
        /// <summary>
        /// 鼠标状态
        /// </summary>
        private ControlState MouseState
        {
            get { return _controlState; }
            set
            {
                // Repaints only when the state really changes, so frequent mouse moves over the
                // slider do not redraw the control each time.
                if (this._controlState == value) return;
                this._controlState = value;
                this.Invalidate();
            }
        }


        bool vewSliderValueFont = false;
        public bool VewSliderValueFont
        {
            get { return vewSliderValueFont; }
            set { vewSliderValueFont = value; }
        }

        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonItemCollection Buttons
        {
            get { return buttonItems; }
        }

        public bool IsDrawBackgroundText
        {
            get { return isDrawBackgroundText; }
            set { isDrawBackgroundText = value; }
        }

        /// <summary>
        /// True while a press is being dragged. It is set by a left-button press on the slider or
        /// on a ButtonItem, or after a click on the track puts the slider under the pointer. It is
        /// cleared on mouse up and when capture is lost.
        /// </summary>
        protected bool isMouseDown = false;

        /// <summary>
        /// Marker items. They are drawn by DrawBackgroundText, hit-tested in OnMouseDown, and
        /// looked up by value for the slider caption in GetSliderValue.
        /// </summary>
        protected ButtonItemCollection buttonItems = new ButtonItemCollection();

        #region 鼠标事件

        /// <summary>
        /// 鼠标移动时切换状态
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // When not dragging, the move only switches between Hover and Normal, depending on
            // whether the pointer is over the slider rectangle.
            if (!isMouseDown)
            {
                MouseState = IsInSliderArea(e.Location) ? ControlState.Hover : ControlState.Normal;
            }
            else
            {
                // While dragging with the left button, every move maps the pointer straight to a
                // value. The pointer may leave the slider or the control and the value still
                // follows, clamped by ChangeValue.
                if (e.Button == MouseButtons.Left)
                {
                    MouseState = ControlState.Pressed;
                    ChangeValue(e.Location);
                }
            }
            base.OnMouseMove(e);
        }
        protected void ActivateButtonClickEvent(object sender, EventArgs e)
        {
            // Reads the delegate once, and raises nothing when no handler is attached.
            if (ButtonClick != null)
            {
                ButtonClick(sender, e);
            }
        }

        /// <summary>
        /// 鼠标按下时，如果在背景窗口上按下，则将滑块位置移动至，如果在滑块上按下，则进入拖拽状态
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Takes focus before anything else, so a press anywhere on the control focuses it.
            this.Focus();
            // Only single left clicks are handled. A double click's second press does not move the
            // value again.
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                // Markers are checked before the slider, so a press on a marker that overlaps the
                // slider selects the marker's value.
                ButtonItem item = buttonItems.IndexOf(e.Location);
                if (item != null)
                {
                    isMouseDown = true;

                    // This goes through the Value setter, so a marker whose value is outside the
                    // range throws here and ButtonClick is not raised.
                    this.Value = item.Value;
                    ActivateButtonClickEvent(item, e);
                }
                else
                {
                    // Pressing on the slider itself starts a drag without changing the value.
                    if (IsInSliderArea(e.Location))
                    {
                        // 已经点中了滑块
                        isMouseDown = true;
                        MouseState = ControlState.Pressed;
                        // Only this branch forwards to base, so the MouseDown event is raised only
                        // when the press lands on the slider.
                        base.OnMouseDown(e);
                    }
                    else
                    {
                        // Pressing on the bare track jumps the value to the pointer first. If the
                        // slider then sits under the pointer, the same press carries on as a drag.
                        ChangeValue(e.Location);

                        // 如果找到位置后点在滑块上，则转入拖拽状态
                        if (IsInSliderArea(e.Location))
                        {
                            isMouseDown = true;

                            MouseState = ControlState.Pressed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标松开时，判断是点中背景还是点中滑块弹起
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Any single left-button release ends the drag. The state then goes to Hover or Normal
            // depending on where the pointer ended up.
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                isMouseDown = false;
                MouseState = IsInSliderArea(e.Location) ? ControlState.Hover : ControlState.Normal;
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// 鼠标移出控件范围后应该归为正常状态
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // While dragging, leaving the control keeps the Pressed look, because the drag
            // continues outside it.
            if (!this.isMouseDown)
            {
                MouseState = ControlState.Normal;
            }

            base.OnMouseLeave(e);
        }

        /// <summary>
        /// 鼠标捕获状态
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseCaptureChanged(System.EventArgs e)
        {
            // 如果没有捕获到则将鼠标按下放置
            if (!this.Capture)
            {
                // Once the control loses mouse capture, later moves stop changing the value until
                // a new press.
                this.isMouseDown = false;
            }

            base.OnMouseCaptureChanged(e);
        }

      
        #endregion

        #region 绘制
        /// <summary>
        /// 绘制控件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The background is painted again here because AllPaintingInWmPaint with user painting
            // puts all drawing in this handler, and the transparent back colour needs the parent's
            // image behind the track.
            base.OnPaint(e);
         
        
                base.OnPaintBackground(e);
          

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // Values other than Draw and Image paint only the background.
            switch (_trackStyle)
            {
                case DrawTrackMode.Draw:
                    DrawWork(e.Graphics);
                    break;
                case DrawTrackMode.Image:
                    DrawImageWork(e.Graphics);
                    break;
            }
        }

        /// <summary>
        /// 释放图像资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The control disposes every image assigned through its properties. An image shared
            // with other code will be unusable after this control is disposed.
            if (disposing)
            {
                _imageBackLine?.Dispose();
                _imageSurfaceLine?.Dispose();
                _imageSliderNormal?.Dispose();
                _imageSliderOver?.Dispose();
                _imageSliderDown?.Dispose();
              
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Every bounds change passes through here, including the ones made by the Orientation and
        /// AutoSize setters.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Cache the original length for when we return to autosize
            // if we are being resized, so that we don't honour the resizing
            this.originalLength = (this.orientation == Orientation.Horizontal) ? height : width;

            // Honour the autosize property
            if (this.autoSize)
            {
                // With AutoSize on, only a requested cross-axis size is replaced by the default
                // thickness. The length along the track is kept as given.
                if (this.orientation == Orientation.Horizontal)
                {
                    // This only applies when the caller actually specified the height. Moves that
                    // specify only the location pass through unchanged.
                    if ((specified & BoundsSpecified.Height) != 0)
                    {
                        height = this.DefaultSize.Height;
                    }
                }
                else
                {
                    if ((specified & BoundsSpecified.Width) != 0)
                    {
                        width = this.DefaultSize.Height;
                    }
                }
            }
            // The base call gets the possibly overridden thickness. originalLength still holds the
            // size the caller asked for.
            base.SetBoundsCore(x, y, width, height, specified);
        }

        #region Methods

        /// <summary>
        /// 设定滑轨计数范围
        /// </summary>
        /// <param name="minValue">计数柄最小值</param>
        /// <param name="maxValue">计数柄最大值</param>
        private void SetRange(int minValue, int maxValue)
        {
            // An unchanged pair does nothing, so there is no repaint.
            if (_minValue != minValue || _maxValue != maxValue)
            {
                // An inverted pair is collapsed to a single point, min = max = minValue.
                if (minValue > maxValue)
                {
                    maxValue = minValue;
                }

                _minValue = minValue;
                _maxValue = maxValue;

                // The current value is clamped by field writes, bypassing the Value setter, so
                // neither the range check nor ValueChanged runs.
                if (_currValue < _minValue)
                {
                    _currValue = _minValue;
                }

                if (_currValue > _maxValue)
                {
                    _currValue = _maxValue;
                }

                // The repaint is needed because both the track fill and the slider position depend
                // on the range.
                this.Invalidate();
            }
        }

        #region 当前值及Rect绘制相关
        /// <summary>
        /// 获取滑块滑动的距离
        /// </summary>
        /// <returns></returns>
        private float GetValueLength()
        {
            // Returns the distance from the start of the track (left, or bottom when vertical) to
            // the slider centre for the current value. Example: width 104, slider 8, offset 2
            // gives wPara 12; value 50 in 0..100 gives (104 - 12) * 0.5 + 6 = 52.
            float interval = _maxValue - _minValue;
            float val = _currValue - _minValue;
            // An empty range (min == max) counts as zero percent, so the slider rests at the start
            // instead of dividing by zero.
            float percent = interval == 0 ? 0 : val / interval;
            float valLength = 1;
            switch (orientation)
            {
                case System.Windows.Forms.Orientation.Horizontal:
                    // wPara is the slider plus the inset on both sides. Half of it is the centre
                    // at the minimum, and the rest of the width is the span the centre can travel.
                    int wPara = _sliderSize.Width + 2 * offset;
                    valLength = (this.ClientRectangle.Width - wPara) * percent + wPara / 2f;

                    break;
                case System.Windows.Forms.Orientation.Vertical:
                    int hPara = _sliderSize.Height + 2 * offset;
                    valLength = (this.ClientRectangle.Height - hPara) * percent + hPara / 2f;

                    break;
                default:
                    valLength = _sliderSize.Width / 2f + offset;
                    break;
            }
            return valLength;
        }

        /// <summary>
        /// 获取滑块中点坐标（滑块不一定是矩形）
        /// </summary>
        /// <returns></returns>
        private PointF GetSliderPoint()
        {
            // Converts the centre distance into the slider's top-left corner in client
            // coordinates. DrawWork, DrawImageWork and IsInSliderArea all build the slider
            // rectangle from this point.
            float valLength = GetValueLength();
            float offsetX, offsetY;
            if (orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                // Continuing the example, a centre at 52 with slider width 8 gives X = 48. X is
                // kept within [offset, Width - sliderWidth - offset], which is [2, 94] here.
                offsetX = valLength - _sliderSize.Width / 2f;
                offsetY = (this.ClientRectangle.Height - _sliderSize.Height) / 2f;
                // These clamps keep the slider inside the control even when the client area is too
                // small for the computed position.
                if (offsetX < offset) offsetX = offset;
                if (offsetX > this.ClientRectangle.Width - _sliderSize.Width - offset)
                    offsetX = this.ClientRectangle.Width - _sliderSize.Width - offset;
                return new PointF(offsetX, offsetY);
            }
            else
            {
                // The slider is centred across the track.
                offsetX = (this.ClientRectangle.Width - _sliderSize.Width) / 2f;
                // Vertical distance is measured up from the bottom, so larger values sit higher.
                // The Y coordinate is flipped from the height.
                offsetY = this.ClientRectangle.Height - valLength - _sliderSize.Height / 2f;
                if (offsetY < offset) offsetY = offset;
                if (offsetY > this.ClientRectangle.Height - _sliderSize.Height - offset)
                    offsetY = this.ClientRectangle.Height - _sliderSize.Height - offset;
                return new PointF(offsetX, offsetY);
            }
        }

        /// <summary>
        /// 判断点是否在滑块的范围内
        /// </summary>
        /// <param name="point">坐标点</param>
        /// <returns></returns>
        private bool IsInSliderArea(Point point)
        {
            // This uses the same rectangle that DrawWork fills, so hover, press and drawing agree
            // on where the slider is.
            RectangleF Rect = new RectangleF(GetSliderPoint(), _sliderSize);
            return Rect.Contains(point);
        }

        /// <summary>
        /// 根据鼠标坐标拖动滑块
        /// </summary>
        /// <param name="point">坐标点</param>
        private void ChangeValue(Point point)
        {
            // Reverses GetValueLength. The point is mapped onto the span of centre positions,
            // scaled into the range, then assigned through Value.
            if (orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                // Points at or before the first centre position snap to the minimum. In the
                // 104-wide example that is X <= 6, and X >= 98 snaps to the maximum.
                if (point.X <= this.ClientRectangle.X + offset + _sliderSize.Width / 2f)
                {
                    this.Value = _minValue;
                }
                else if (point.X >= this.ClientRectangle.Right - offset - _sliderSize.Width / 2f)
                {
                    this.Value = _maxValue;
                }
                else
                {
                    // fz is the distance past the first centre and fm the length of the centre
                    // span. For X = 52, fz = 46 and fm = 92, so pt = 0.5 and the value is 50.
                    float fz = point.X - _sliderSize.Width / 2f - offset;
                    float fm = this.ClientRectangle.Width - _sliderSize.Width - 2 * offset;
                    float pt = fz/fm;
                    // The cast truncates toward zero, so a position between two values maps to the
                    // lower one when the range increases.
                    int ct = _minValue + (int)((_maxValue - _minValue) * pt);
                    // These clamps guard against rounding at the ends of the span.
                    if (ct > _maxValue) ct = _maxValue;
                    if (ct < _minValue) ct = _minValue;
                    this.Value = ct;
                }
            }
            else
            {
                // In vertical mode the top snaps to the maximum and the bottom to the minimum,
                // matching the flipped drawing.
                if (point.Y <= this.ClientRectangle.Y + offset + _sliderSize.Height / 2f)
                {
                    this.Value = _maxValue;
                }
                else if (point.Y >= this.ClientRectangle.Bottom - offset - _sliderSize.Height / 2f)
                {
                    this.Value = _minValue;
                }
                else
                {
                    // fz is measured up from the bottom's first centre position, so moving the
                    // pointer up increases the value.
                    float fz = this.ClientRectangle.Height - point.Y - offset - _sliderSize.Height / 2f;
                    float fm = this.ClientRectangle.Height - _sliderSize.Height - 2 * offset;
                    float pt= fz/fm;
                    int ct = _minValue + (int)((_maxValue - _minValue) * pt);
                    if (ct > _maxValue) ct = _maxValue;
                    if (ct < _minValue) ct = _minValue;
                    this.Value = ct;
                }
            }
        }
        #endregion

        #region 绘制
        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="g"></param>
        private void DrawWork(Graphics g)
        {
            // Order matters: the full back line first, then the value part over it, then markers,
            // and the slider last so it sits on top.
            DrawColorTrackLine(true, g);
            DrawColorTrackLine(false, g);
            // Markers also get their hit rectangles here, so they are only clickable after a paint
            // with this flag on.
            if (isDrawBackgroundText) DrawBackgroundText(g);

            RectangleF Rect = new RectangleF(GetSliderPoint(), _sliderSize);
            Color fileColor;
            // Focused draws like Normal. Only Hover and Pressed change the slider colour.
            switch (_controlState)
            {
                case ControlState.Normal:
                case ControlState.Focused:
                    fileColor = _colorSliderNormal;
                    break;
                case ControlState.Hover:
                    fileColor = _colorSliderOver;
                    break;
                case ControlState.Pressed:
                    fileColor = _colorSliderDown;
                    break;
                default:
                    fileColor = _colorSliderNormal;
                    break;
            }
            // A disabled control always paints the slider LightGray, whatever the mouse state.
            if (!this.Enabled)
            {
                fileColor = Color.LightGray;
            }
            // Half the slider's thickness across the track is passed to the round-path helper. The
            // default 8x20 horizontal slider and its 20x8 vertical swap both give 4.
            float rv=orientation == Orientation.Horizontal ? Rect.Width / 2f : Rect.Height / 2f;

            using (SolidBrush brush = new SolidBrush(fileColor))
            using (GraphicsPath path = RenderHelper.CreateRoundPath(Rect, (int)rv))
            {
                g.FillPath(brush, path);

                using (Pen p = new Pen(fileColor, 1f))
                {
                    g.DrawPath(p, path);
                    // The text is the marker caption when one applies, otherwise the number. It is
                    // drawn only when VewSliderValueFont is on.
                    string da = GetSliderValue();
                    DrawSliderValueFont(g, Rect, da);
                }
            }
        }

        /// <summary>
        /// Looks up the ButtonItem for the current value. A caption is returned only when that item
        /// is set to display its caption; otherwise the number is returned as text.
        /// </summary>
        private string GetSliderValue()
        {
            ButtonItem bt=  buttonItems.IndexOf(this.Value);
            if (bt != null)
            {
                if (bt.DisplayModule == ButtonDisplayModule.Caption) return bt.Caption;
            }
            return this.Value.ToString();
        }

        private void DrawBackgroundText(Graphics g) 
        {
            // Each marker is placed with the value overloads of the geometry helpers, so it lines
            // up exactly where the slider would sit at that value.
            for (int i = 0; i < buttonItems.Count; i++)
            {
                int val = buttonItems[i].Value;
               
                RectangleF Rect = new RectangleF(GetSliderPoint(val), _sliderSize);

                // Each paint gives the item the rectangle computed for its value, so moving or
                // resizing the control updates the marker rectangles used by the OnMouseDown
                // lookup.
                buttonItems[i].SetRect(Rect.X, Rect.Y, Rect.Width, Rect.Height);

                Color colorBar = ColorBackLine;
                // Markers strictly below the current value take the slider colour. A marker equal
                // to the value, or above it, takes the back line colour.
                if (this.Value > buttonItems[i].Value)
                    colorBar = _colorSliderNormal;

                float rv = orientation == Orientation.Horizontal ? Rect.Width / 2f : Rect.Height / 2f;
                buttonItems[i].Display(g, colorBar, (int)rv);

                // The marker label shares the VewSliderValueFont switch with the slider text. It
                // uses the caption when the item displays its caption, and is drawn in
                // MarkerTextColor.
                if (vewSliderValueFont)
                {
                    string va= buttonItems[i].Value.ToString();
                    if (buttonItems[i].DisplayModule == ButtonDisplayModule.Caption) va = buttonItems[i].Caption.ToString();
                    buttonItems[i].DrawText(g, this.Font, buttonItems[i].Rect, va, _markerTextColor);
                }
               
            }
        }
        
        /// <summary>
        /// Same calculation as GetValueLength() for any value. Values outside the range give
        /// positions beyond the ends, which GetSliderPoint(int) then clamps.
        /// </summary>
        private float GetValueLength(int curvalue)
        {
            float interval = _maxValue - _minValue;
            float val = curvalue - _minValue;
            float percent = interval == 0 ? 0 : val / interval;
            float valLength = 1;
            switch (orientation)
            {
                case System.Windows.Forms.Orientation.Horizontal:
                    int wPara = _sliderSize.Width + 2 * offset;
                    valLength = (this.ClientRectangle.Width - wPara) * percent + wPara / 2f;

                    break;
                case System.Windows.Forms.Orientation.Vertical:
                    int hPara = _sliderSize.Height + 2 * offset;
                    valLength = (this.ClientRectangle.Height - hPara) * percent + hPara / 2f;

                    break;
                default:
                    valLength = _sliderSize.Width / 2f + offset;
                    break;
            }
            return valLength;
        }

        /// <summary>
        /// Same calculation as GetSliderPoint() for an arbitrary value, including the clamping to
        /// the inset edges. Used to place markers.
        /// </summary>
        private PointF GetSliderPoint(int curvalue)
        {
            float valLength = GetValueLength(curvalue);
            float offsetX, offsetY;
            if (orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                offsetX = valLength - _sliderSize.Width / 2f;
                offsetY = (this.ClientRectangle.Height - _sliderSize.Height) / 2f;
                if (offsetX < offset) offsetX = offset;
                if (offsetX > this.ClientRectangle.Width - _sliderSize.Width - offset)
                    offsetX = this.ClientRectangle.Width - _sliderSize.Width - offset;
                return new PointF(offsetX, offsetY);
            }
            else
            {
                offsetX = (this.ClientRectangle.Width - _sliderSize.Width) / 2f;
                offsetY = this.ClientRectangle.Height - valLength - _sliderSize.Height / 2f;
                if (offsetY < offset) offsetY = offset;
                if (offsetY > this.ClientRectangle.Height - _sliderSize.Height - offset)
                    offsetY = this.ClientRectangle.Height - _sliderSize.Height - offset;
                return new PointF(offsetX, offsetY);
            }
        }

        /// <summary>
        /// When isBackLine is true it draws the whole track; otherwise it draws the value part.
        /// Both lines run between the extreme slider centre positions, so the slider covers the
        /// ends.
        /// </summary>
        private void DrawColorTrackLine(bool isBackLine, Graphics g)
        {
            // The caller's smoothing mode is saved and restored at the end, so the track lines are
            // drawn without antialiasing while the slider path keeps OnPaint's high-quality mode.
            SmoothingMode mode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.Default;
            if (isBackLine)
            {
                Color fileColor = this.Enabled ? _colorBackLine : Color.LightGray;
                using (Pen p = new Pen(fileColor, _lineWidth))
                {
                   
                    switch (orientation)
                    {
                        case System.Windows.Forms.Orientation.Horizontal:
                            g.DrawLine(p, offset +_sliderSize.Width / 2f, this.ClientRectangle.Height / 2f, 
                                this.ClientRectangle.Width - offset - _sliderSize.Width / 2f, this.ClientRectangle.Height / 2f);
                            break;
                        case System.Windows.Forms.Orientation.Vertical:
                            g.DrawLine(p, this.ClientRectangle.Width / 2f, offset + _sliderSize.Height / 2f, 
                                this.ClientRectangle.Width / 2f, this.ClientRectangle.Height - offset - _sliderSize.Height / 2f);
                            break;
                    }
                }
            }
            else
            {
                Color fileColor = this.Enabled ? _colorSurfaceLine : Color.LightGray;
                // The value part ends at the slider centre. At the minimum its length is zero,
                // because GetValueLength then returns offset plus half the slider.
                float valLength = GetValueLength();
                using (Pen p = new Pen(fileColor, _lineWidth))
                {
                    
                    
                    switch (orientation)
                    {
                        case System.Windows.Forms.Orientation.Horizontal:
                            g.DrawLine(p, offset + _sliderSize.Width / 2f, this.ClientRectangle.Height / 2f, 
                                valLength, this.ClientRectangle.Height / 2f);
                            break;
                        case System.Windows.Forms.Orientation.Vertical:
                            // Vertical fill runs from the slider centre down to the bottom end,
                            // because values grow upward.
                            g.DrawLine(p, this.ClientRectangle.Width / 2f, this.ClientRectangle.Height - valLength, 
                                this.ClientRectangle.Width / 2f, this.ClientRectangle.Height - offset - _sliderSize.Height / 2f);
                            break;
                    }
                }
            }
            g.SmoothingMode = mode;
        }

        /// <summary>
        /// 图像的滑动条绘制方式，分别填充背景（若无则填充前景），绘制滑块（若有）
        /// </summary>
        /// <param name="g"></param>
        private void DrawImageWork(Graphics g)
        {
            // Each missing image falls back to the matching colour line, so the Image style works
            // with only some images set.
            if (_imageBackLine == null) DrawColorTrackLine(true, g);
            else
            {
                RectangleF rect;

                if (orientation == System.Windows.Forms.Orientation.Horizontal)
                {
                    // The back image is stretched into a strip TrackLineWidth thick that spans the
                    // same range as the colour back line.
                    rect = new RectangleF(offset + _sliderSize.Width / 2f, (this.ClientRectangle.Height - _lineWidth) / 2f,
                        this.ClientRectangle.Width - offset * 2 - _sliderSize.Width, _lineWidth);
                }
                else
                {
                    rect = new RectangleF((this.ClientRectangle.Width - _lineWidth) / 2f, offset + _sliderSize.Height / 2f,
                        _lineWidth, this.ClientRectangle.Height - offset * 2 - _sliderSize.Height);
                }
                if (!this.Enabled)
                {
                    // When disabled, a clone is greyed and drawn so the stored image is never
                    // changed. GrayImage returns without changes when the clone is null or has
                    // fewer than 24 bits per pixel.
                    using (Bitmap bmGray = _imageBackLine.Clone() as Bitmap)
                    {
                        GrayImage(bmGray);
                        g.DrawImage(bmGray, rect);
                    }
                }
                else g.DrawImage(_imageBackLine, rect);
            }

            // The surface image gets the same fallback and greying as the back image.
            if (_imageSurfaceLine == null) DrawColorTrackLine(false, g);
            else
            {
                float valLength = GetValueLength();
                RectangleF rect;

                if (orientation == System.Windows.Forms.Orientation.Horizontal)
                {
                    // The strip's length is the distance from the first centre position to the
                    // current slider centre, so it is empty at the minimum.
                    rect = new RectangleF(offset + _sliderSize.Width / 2f, (this.ClientRectangle.Height - _lineWidth) / 2f,
                        valLength - offset - _sliderSize.Width / 2f, _lineWidth);
                }
                else
                {
                    // Vertical strips start at the slider centre and extend down to the bottom end
                    // of the track.
                    rect = new RectangleF((this.ClientRectangle.Width - _lineWidth) / 2f, this.ClientRectangle.Height - valLength,
                        _lineWidth, valLength - offset - _sliderSize.Height / 2f);
                }
                if (!this.Enabled)
                {
                    using (Bitmap bmGray = _imageSurfaceLine.Clone() as Bitmap)
                    {
                        GrayImage(bmGray);
                        g.DrawImage(bmGray, rect);
                    }
                }
                else g.DrawImage(_imageSurfaceLine, rect);
            }

            // 绘制桥头
            RectangleF Rect = new RectangleF(GetSliderPoint(), _sliderSize);

            // A disabled control always uses the greyed Normal image. With no Normal image, no
            // slider is drawn.
            if (!this.Enabled)
            {
                if (_imageSliderNormal != null)
                {
                    using (Bitmap bmGray = _imageSliderNormal.Clone() as Bitmap)
                    {
                        GrayImage(bmGray);
                        g.DrawImage(bmGray, Rect);
                    }
                }
            }
            else
            {
                Image image;
                // Focused and unknown states use the Normal image, as in DrawWork.
                switch (_controlState)
                {
                    case ControlState.Normal: image = _imageSliderNormal;
                        break;
                    case ControlState.Hover: image = _imageSliderOver;
                        break;
                    case ControlState.Pressed: image = _imageSliderDown;
                        break;
                    case ControlState.Focused: image = _imageSliderNormal;
                        break;
                    default: image = _imageSliderNormal;
                        break;
                }
                // A missing image for the current state draws no slider. There is no fallback to
                // the Normal image or to a colour.
                if (image != null)
                    g.DrawImage(image, Rect);
            }
            
        }
        /// <summary>
        /// Centres the text on the slider rectangle in YellowGreen using the control's Font. NoClip
        /// lets text wider than the slider spill past its edges.
        /// </summary>
        private void DrawSliderValueFont(Graphics g, RectangleF R, string text)
        {
            if (vewSliderValueFont)
            {
                SolidBrush br = new SolidBrush(Color.YellowGreen);
                // Does nothing unless VewSliderValueFont is set.
                StringFormat drawFormat = new StringFormat(StringFormatFlags.NoClip);
                drawFormat.Alignment = StringAlignment.Center;
                drawFormat.LineAlignment = StringAlignment.Center;
                g.DrawString(text, this.Font, br, R, drawFormat);
            }
        }

        #endregion

        /// <summary>
        /// 当滑块位置发挥改变后
        /// </summary>
        protected virtual void OnValueChanged()
        {
            // Raised from the Value setter only, after the field is stored and a repaint is
            // requested.
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Converts a bitmap to grey in place using the common luminance weights 0.299 R, 0.587 G,
        /// 0.114 B. Bytes are read through a pointer to the locked pixel memory.
        /// </summary>
        private static unsafe void GrayImage(Bitmap bmp)
        {
            if (bmp == null) return;
            // Returns without changes for formats below 24 bits per pixel, such as indexed images,
            // where each byte is not a colour channel.
            if (Image.GetPixelFormatSize(bmp.PixelFormat) < 24) return;

            Rectangle Rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // px is the byte step per pixel: 3 for 24-bit and 4 for 32-bit formats.
            int px = Image.GetPixelFormatSize(bmp.PixelFormat) / 8;

            // 锁定位图到系统内存中，并复制位图信息
            System.Drawing.Imaging.BitmapData srcData = bmp.LockBits(Rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, bmp.PixelFormat);

            int width = srcData.Width;
            int height = srcData.Height;
            // This local offset is the padding at the end of each row (stride minus used bytes),
            // not the track inset field. For a 10-pixel 24-bit row with stride 32, it is 32 - 30 =
            // 2.
            int offset = srcData.Stride - srcData.Width * px;

            // In GDI+ 24- and 32-bit layouts a pixel's bytes are blue, green, red (then alpha). So
            // index 2 is red and index 0 is blue.
            byte* srcPtr = (byte*)(void*)srcData.Scan0; //源图像的指针   
            byte gray;

            for (int i = 0; i < height; ++i)
            {
                for (int j = 0; j < width; ++j)
                {
                    // The grey value is written back to all three colour bytes. A fourth alpha
                    // byte, when present, is stepped over unchanged.
                    gray = (byte)(srcPtr[2] * .299 + srcPtr[1] * .587 + srcPtr[0] * .114);

                    *srcPtr = *(srcPtr + 1) = *(srcPtr + 2) = gray;
                    //这里不创建新内存，直接在原目标像素值上修改
                    srcPtr += px;
                }
                // Skips the row padding so the next row starts at the right address.
                srcPtr += offset;
            }
            // 解锁位图，释放内存空间
            bmp.UnlockBits(srcData);
        }


        #endregion

        #region ISupportInitialize 成员

        /// <summary>
        /// Called by designer-generated code before it sets properties. The range check on Value is
        /// paused so Value can be set before Minimum and Maximum.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            this.initializing = true;
        }

        /// <summary>
        /// Clears the flag and pulls an out-of-range Value back into range through the setter. That
        /// setter raises ValueChanged when the value actually moves.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            this.initializing = false;
            // Minimum is checked first. Since SetRange keeps Minimum <= Maximum, at most one of
            // the two corrections applies.
            if (this.Value < this.Minimum)
            {
                Value = Minimum;
            }
            if (this.Value > this.Maximum)
            {
                this.Value = this.Maximum;
            }
        }


        #endregion
    }
}
